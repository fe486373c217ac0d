/*
 * Holds the data kept for one file: its name, path, link, byte size, parsed document, detail pairs
 * and relationship map. XmlNodeListEmpty is an XmlNodeList that is always empty, so callers can
 * iterate it even when there are no nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelriTia
{
  public class XMLFileData
  {
    public Dictionary<string, string> detailData { get; set; } = new Dictionary<string, string>();
    public String fileName = "";
    public String filePath = "";
    public String fileLink = "";
    public XmlDocument xmlDocument;
    public int byteSize = 0;
    public TableOccurrenceRelationshipMap tableOccurrenceRelationshipMap = new TableOccurrenceRelationshipMap();
  }

  public class XmlNodeListEmpty : XmlNodeList
  {
    public override XmlNode Item(int index)
    {
      // Any index, including 0, gives null because the list holds nothing.
      return null;
    }

    public override System.Collections.IEnumerator GetEnumerator()
    {
      return new EmptyNodeListEnumerator();
    }

    public override int Count
    {
      get { return 0; }
    }

    public class EmptyNodeListEnumerator : System.Collections.IEnumerator
    {
      public bool MoveNext()
      {
        return false;
      }

      public void Reset()
      {
      }

      public object Current
      {
        // MoveNext never succeeds, so there is never a current item and reading Current always
        // throws.
        get { throw new InvalidOperationException(); }
      }
    }
  }
}
