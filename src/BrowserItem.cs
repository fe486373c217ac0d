using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;

namespace PelriTia
{
  /// <summary>
  /// One entry of the browser: a node of the tree and a row of the grid. It carries the report
  /// node it stands for, the kind of query it is, its children once they are pulled, and the
  /// detail columns the grid shows.
  /// </summary>
  public class BrowserItem : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public string name { get; set; }
    /// <summary>
    /// Identifies the item across rebuilds of the tree, so a selection can be restored: the id
    /// given to the constructor, else one built from the node's ancestry, the code and the name.
    /// </summary>
    public string id { get; set; }
    /// <summary>The id given to the constructor, as report card links name it; "" otherwise.</summary>
    public string idManual { get; set; } = "";
    public XMLQueryType code { get; set; }
    public XmlNode xmlNode { get; set; }
    public QueryController queryController { get; set; }
    public ObservableCollection<BrowserItem> children { get; set; }
    public Dictionary<string, string> detailData { get; set; } = new Dictionary<string, string>();
    public string detailText { get; set; } = "";
    public bool detailsPulled { get; set; } = false;
    public string filterSetting { get; set; } = "";
    public string filterText { get; set; } = "";
    public string freeformSearchText { get; set; } = "";
    public string resultsJSONContent { get; set; } = "";
    public string tooltip { get; set; } = "";
    /// <summary>Set for text search items only; it keeps the previous search of its item.</summary>
    public TextSearchController textSearchController { get; set; }

    private bool _isExpanded;
    private bool _isSelected;

    public bool IsExpanded
    {
      get { return _isExpanded; }
      set { _isExpanded = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded))); }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { _isSelected = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected))); }
    }

    /// <summary>Children as the sidebar counts them: a lone nothing-found marker counts as none.</summary>
    public int browserItemChildCount
    {
      get { return children == null ? 0 : children.correctedCount(); }
    }

    /// <summary>Items of these kinds have no children, so the browser does not drill into them.</summary>
    public bool isLeaf
    {
      get
      {
        switch (code)
        {
          case XMLQueryType.File_DAMAGED:
          case XMLQueryType.File_GRANDTOTAL:
          case XMLQueryType.MenuItem:
          case XMLQueryType.InboundAuthorization:
          case XMLQueryType.OutboundAuthorization:
          case XMLQueryType.NOTHINGFOUNDINDICATOR:
          case XMLQueryType.LOADINGPLACEHOLDER:
          case XMLQueryType.TOBEIMPLEMENTED:
          case XMLQueryType.COMMENT:
            return true;
          default:
            return false;
        }
      }
    }

    public BrowserItem(string name, XMLQueryType code) : this(name, code, null, null) { }

    public BrowserItem(string name, XMLQueryType code, XmlNode node) : this(name, code, node, null) { }

    public BrowserItem(string name, XMLQueryType code, XmlNode node, QueryController queryController)
      : this(name, null, code, node, queryController, null) { }

    public BrowserItem(string name, string id, XMLQueryType code, XmlNode node, QueryController queryController)
      : this(name, id, code, node, queryController, null) { }

    public BrowserItem(string name, string id, XMLQueryType code, XmlNode node, QueryController queryController, ObservableCollection<BrowserItem> children)
    {
      this.name = name;
      this.code = code;
      this.xmlNode = node;
      this.queryController = queryController;
      this.children = children ?? new ObservableCollection<BrowserItem>();
      // An item handed its children list is already pulled; the browser must not rebuild it.
      this.detailsPulled = children != null;
      this.idManual = id ?? "";
      // Items with no node (the file entries) are told apart by their names.
      this.id = id ?? (node == null ? "/" + name : "") + Toolbox.idStringForXMLNode(node, code, name);
      if (code == XMLQueryType.FreeformTextSearch || code == XMLQueryType.FreeformTextSearch_AGGREGATE)
      {
        textSearchController = new TextSearchController();
      }
    }
  }
}
