using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace PelriTia
{
  /// <summary>A table occurrence of the relationship graph and the base table it shows.</summary>
  public class TableOccurrenceMapItem
  {
    public string toName = "";
    public string baseTable = "";
    public string fileRef = "";
    public string fileRefID = "";
  }

  /// <summary>A relationship between two table occurrences, with what each side allows.</summary>
  public class RelationshipMapItem
  {
    public string leftTOName = "";
    public string rightTOName = "";
    public bool leftCreate;
    public bool leftDelete;
    public bool leftSort;
    public bool rightCreate;
    public bool rightDelete;
    public bool rightSort;
    public int predicateCount;
  }

  /// <summary>An external data source of a file and the file it links to.</summary>
  public class FileReferenceMapItem
  {
    public string name = "";
    public string id = "";
    public string link = "";
    public string pathList = "";
  }

  /// <summary>The path found between two table occurrences and what it costs.</summary>
  public class RelationalStepsTuple
  {
    public bool success;
    public int stepDepth;
    public int predicateDepth;
    public int sortCount;
    public List<string> toNames = new List<string>();
  }

  /// <summary>The column and direction a query's grid was last sorted by.</summary>
  public class SortDescriptor
  {
    public DataGridColumn column;
    public ListSortDirection direction;
  }

  /// <summary>A file of a Summary.xml as the diff window lists it.</summary>
  public class FileListItem
  {
    public string filename { get; set; } = "";
    public string filepath { get; set; } = "";
    public string filelink { get; set; } = "";
    public bool processed { get; set; }
  }
}
