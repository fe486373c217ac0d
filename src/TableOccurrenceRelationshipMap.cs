/*
 * Holds three public lists describing table occurrences, relationships and file references, and
 * answers lookups by linear scans over them. The lists are filled elsewhere. Every query returns a
 * new list, and that list is empty when nothing matches. File reference names can be fed into the
 * table occurrence search together with a base table name.
 */
namespace PelriTia
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;

  public class TableOccurrenceRelationshipMap
  {
    public List<TableOccurrenceMapItem> tableOccurrenceMapArray = new List<TableOccurrenceMapItem>();
    public List<RelationshipMapItem> relationshipMapArray = new List<RelationshipMapItem>();
    public List<FileReferenceMapItem> fileReferenceMapArray = new List<FileReferenceMapItem>();

    /// <summary>
    /// Matching is exact after prefixing ".//" to each link. For example, a link of "Data.xml"
    /// matches a fileName of ".//Data.xml". Every matching item contributes its name, so duplicates
    /// are possible.
    /// </summary>
    public List<string> fileReferenceNamesForXMLFileName(string fileName)
    {
      if (fileReferenceMapArray.Count == 0)
      {
        return new List<string>();
      }
      Trace.WriteLine("     Looking for FileReferences -> " + fileName + " in " + fileReferenceMapArray.Count + " item array");
      List<string> returnNames = new List<string>();
      foreach (FileReferenceMapItem item in fileReferenceMapArray)
      {
        Trace.WriteLine("      " + item.link);
        if (".//" + item.link == fileName)
        {
          returnNames.Add(item.name);
        }
      }
      return returnNames;
    }

    /// <summary>
    /// An occurrence is returned only when both its base table and its file reference match.
    /// </summary>
    internal List<string> namesOfTOsForBaseTableNameAndFileReferenceName(string baseTableName, string fileReferenceName)
    {
      List<string> returnNames = new List<string>();
      Trace.WriteLine(string.Format("     Looking for TOs -> {0} in {1} item array", baseTableName,tableOccurrenceMapArray.Count));
      foreach (TableOccurrenceMapItem tomi in tableOccurrenceMapArray)
      {
        if (tomi.baseTable == baseTableName && tomi.fileRef == fileReferenceName) returnNames.Add(tomi.toName);
      }
      return returnNames;
    }

    /// <summary>
    /// A relationship matches when the name is on either side, so a self-join is returned once.
    /// </summary>
    internal List<RelationshipMapItem> relationshipMapItemsOfTOsConnectedToTOName(string toName)
    {
      return relationshipMapArray.FindAll(item => item.leftTOName == toName || item.rightTOName == toName);
    }
  }
}
