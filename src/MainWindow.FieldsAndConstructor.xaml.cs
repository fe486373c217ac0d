/*
 * Sets up the main window's starting state: it creates the shared result collection, makes it
 * usable from other threads, binds the data grid to the window and resets the results web view so
 * it starts hidden. It then fills a map from string ids to every named data grid column, plus a
 * list of the columns treated as numeric, and gives the map to the query controller. Finally it
 * reads the hierarchy display preference to pick a left panel width. It queues handlers on Loaded
 * that resize the two panel columns and then either open the import dialog or import straight from
 * a supplied path. Every step after InitializeComponent relies on the XAML-created elements
 * already existing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace PelriTia {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window {
    /// <summary>
    /// Result rows for the grid. The initializer's instance is replaced in the constructor before
    /// thread synchronization is registered, so the registered instance is the one that counts.
    /// Replacing it again later would drop that registration.
    /// </summary>
    private ObservableCollection<BrowserItem> ListViewContents { get; set; } =
      new ObservableCollection<BrowserItem>();
    
    /// <summary>
    /// Query controller owned by this window. The constructor assigns it the filled column map
    /// through its tableColumns member, after every entry has been added.
    /// </summary>
    private QueryController myQueryController = new QueryController();
    /// <summary>
    /// Maps a string id to a DataGrid column created by the XAML. Each key is spelled exactly like
    /// the column's field name. Lookups use the default case-sensitive comparer, so an id that
    /// differs only in capitalization will not match.
    /// </summary>
    private Dictionary<string, DataGridColumn> columnReference = new Dictionary<string, DataGridColumn>();
    /// <summary>
    /// The field initializer's empty list is replaced in the constructor by a fixed list of columns
    /// that are a subset of those in columnReference. Nothing in this constructor adds to it later.
    /// </summary>
    private List<DataGridColumn> columnsNumeric = new List<DataGridColumn>();
    
    #region internal variables for query behavior


    /// <summary>
    /// Starts as an empty string rather than null, so code can read it before any HTML has been
    /// stored.
    /// </summary>
    public string webBrowserHTMLContents { get; set; }  = "";
    
    /// <summary>
    /// Backing text for the results web view. It starts empty, and the constructor also passes an
    /// empty string to setResultsWebViewContents.
    /// </summary>
    private string resultsWebViewContent = "";

    /// <summary>
    /// Keyed by query type, so each query type holds at most one stored sort descriptor. Assigning
    /// to a type that already has one replaces it. The dictionary is empty at construction.
    /// </summary>
    private Dictionary<XMLQueryType, SortDescriptor> sortDescriptorMemory = new Dictionary<XMLQueryType, SortDescriptor>();
    /// <summary>
    /// Like the sort memory, this holds at most one name column width per query type, and it starts
    /// empty.
    /// </summary>
    private Dictionary<XMLQueryType, double> nameColumnWidthMemory = new Dictionary<XMLQueryType, double>();

    /// <summary>
    /// Starts true and is paired with freeformSearchCriteriaPrevious, which starts empty. Nothing
    /// in the constructor changes either value.
    /// </summary>
    public bool forceRerunOfFreeformTextSearchFlag { get; set; } = true;
    /// <summary>
    /// Holds the last freeform criteria. The empty initial value means no earlier criteria exist
    /// when the window opens.
    /// </summary>
    public string freeformSearchCriteriaPrevious { get; set; } = "";

    #endregion
    
    #region main window handling
    /// <summary>
    /// withPath defaults to an empty string, and only that exact value selects the interactive
    /// import at load. Any other value, including null, falls to the else branch and is passed on
    /// unchanged to completeImportProcess.
    /// </summary>
    public MainWindow( string withPath = "" ) {
      // Must come first, because it creates the XAML-named elements (dataGrid, the columns,
      // SearchFieldFreeform, GridColumn1, GridColumn3). Before this call those fields are null and
      // every following line would fail.
      InitializeComponent();

      
      // Creates the instance that the synchronization below is tied to. Any code that modifies the
      // result list must go through this same object.
      ListViewContents = new ObservableCollection<BrowserItem>();
      // Once this is registered, WPF takes ItemsLock whenever it reads the collection for binding.
      // Other threads may then change the collection, provided they lock the same ItemsLock object
      // around each change.
      BindingOperations.EnableCollectionSynchronization(ListViewContents , ItemsLock);
      // Grid bindings resolve their paths against the window's own properties rather than against
      // an inherited context.
      dataGrid.DataContext = this;
      // Runs after the grid's DataContext is set but before the column map is filled, so
      // columnReference is still empty at this point.
      preferencesUpdatedMessage();
      // Also runs while columnReference and columnsNumeric are still empty. Both are filled later
      // in this constructor.
      updateVisibleColumns();
      // The freeform search field is made visible from the start, whatever the XAML sets.
      SearchFieldFreeform.Visibility = Visibility.Visible;
      // These three calls run in order: show the view, set its content to an empty string, then
      // hide it. The window therefore starts with the results web view hidden and holding empty
      // content.
      showResultsWebView();
      // The empty string clears any content the view may hold before it is hidden again.
      setResultsWebViewContents("");
      // Hiding comes last, so the visible state at startup is hidden regardless of the XAML
      // default.
      hideResultsWebView();
      // Create a column reference dictionary based on listed ids
      columnReference[ "STEP_StepNumber" ] = STEP_StepNumber;
      // The indexer assigns instead of throwing, so a repeated key would silently overwrite the
      // earlier column. Each key here is distinct, which gives one entry per named column.
      columnReference["COMMON_FMPID"] = COMMON_FMPID;
      // The hexadecimal FMPID column is in this map but not in columnsNumeric, while the plain
      // COMMON_FMPID column is in both.
      columnReference["COMMON_FMPID_HEXADECIMAL"] = COMMON_FMPID_HEXADECIMAL;
      columnReference["AGGREGATE_FileName"] = AGGREGATE_FileName;
      columnReference["detail"] = detail;
      columnReference["location"] = location;
      columnReference["FILE_Size"] = FILE_Size;
      columnReference["FILE_BaseTablesCount"] = FILE_BaseTablesCount;
      columnReference["FILE_TablesCount"] = FILE_TablesCount;
      columnReference["FILE_RelationshipsCount"] = FILE_RelationshipsCount;
      columnReference["FILE_AccountsCount"] = FILE_AccountsCount;
      columnReference["FILE_PrivilegesCount"] = FILE_PrivilegesCount;
      columnReference["FILE_ExtendedPrivilegesCount"] = FILE_ExtendedPrivilegesCount;
      columnReference["FILE_FileAccessCount"] = FILE_FileAccessCount;
      columnReference["FILE_LayoutsCount"] = FILE_LayoutsCount;
      columnReference["FILE_ScriptsCount"] = FILE_ScriptsCount;
      columnReference["FILE_ValueListsCount"] = FILE_ValueListsCount;
      columnReference["FILE_CustomFunctionsCount"] = FILE_CustomFunctionsCount;
      columnReference["FILE_FileReferencesCount"] = FILE_FileReferencesCount;
      columnReference["FILE_CustomMenuSetsCount"] = FILE_CustomMenuSetsCount;
      columnReference["FILE_CustomMenusCount"] = FILE_CustomMenusCount;
      columnReference["TABLE_FieldCount"] = TABLE_FieldCount;
      columnReference["TABLE_RecordCount"] = TABLE_RecordCount;
      columnReference["TABLEFIELD_TableName"] = TABLEFIELD_TableName;
      columnReference["TABLE_Comment"] = TABLE_Comment;
      columnReference["TABLEFIELD_FMPFieldType"] = TABLEFIELD_FMPFieldType;
      columnReference["TABLE_Source"] = TABLE_Source;
      columnReference["TABLEFIELD_FieldType"] = TABLEFIELD_FieldType;
      columnReference["TABLEFIELD_DataType"] = TABLEFIELD_DataType;
      columnReference["TABLEFIELD_Comment"] = TABLEFIELD_Comment;
      columnReference["TABLE_TableOccurrenceCount"] = TABLE_TableOccurrenceCount;
      columnReference["TABLEFIELD_HasDisplayNames"] = TABLEFIELD_HasDisplayNames;
      columnReference["TABLEFIELD_DisplayNamesCalc"] = TABLEFIELD_DisplayNamesCalc;
      columnReference["TABLEFIELD_DDLAnnotation"] = TABLEFIELD_DDLAnnotation;
      columnReference["TABLE_TableOccurrenceNames"] = TABLE_TableOccurrenceNames;
      columnReference["TABLEFIELD_UnstoredCalc"] = TABLEFIELD_UnstoredCalc;
      columnReference["TABLEFIELD_Indexed"] = TABLEFIELD_Indexed;
      columnReference["TABLE_ODBC_DataSource"] = TABLE_ODBC_DataSource;
      columnReference["TABLEFIELD_IndexLanguage"] = TABLEFIELD_IndexLanguage;
      columnReference["TABLEFIELD_Indicators"] = TABLEFIELD_Indicators;
      columnReference["TABLEFIELD_IndexStored"] = TABLEFIELD_IndexStored;
      columnReference["TABLEFIELD_AutoEntry"] = TABLEFIELD_AutoEntry;
      columnReference["TABLEFIELD_Validation"] = TABLEFIELD_Validation;
      columnReference["TABLEFIELD_Serial"] = TABLEFIELD_Serial;
      columnReference["TABLE_ODBC_Catalog"] = TABLE_ODBC_Catalog;
      columnReference["TABLEFIELD_Global"] = TABLEFIELD_Global;
      columnReference["TABLE_ODBC_Schema"] = TABLE_ODBC_Schema;
      columnReference["TABLEFIELD_Repetitions"] = TABLEFIELD_Repetitions;
      columnReference["TABLE_ODBC_Table"] = TABLE_ODBC_Table;
      columnReference["LAYOUTOBJECT_LayoutName"] = LAYOUTOBJECT_LayoutName;
      columnReference["LAYOUTOBJECT_TableOccurrence"] = LAYOUTOBJECT_TableOccurrence;
      columnReference["LAYOUTOBJECT_FieldName"] = LAYOUTOBJECT_FieldName;
      columnReference["LAYOUTOBJECT_BaseTable"] = LAYOUTOBJECT_BaseTable;
      columnReference["LAYOUTOBJECT_ElementCount"] = LAYOUTOBJECT_ElementCount;
      columnReference["LAYOUTOBJECT_UnstoredFlag"] = LAYOUTOBJECT_UnstoredFlag;
      columnReference["LAYOUTOBJECT_RelationalSteps"] = LAYOUTOBJECT_RelationalSteps;
      columnReference["LAYOUTOBJECT_PredicateSteps"] = LAYOUTOBJECT_PredicateSteps;
      columnReference["LAYOUTOBJECT_SortSteps"] = LAYOUTOBJECT_SortSteps;
      columnReference["LAYOUTOBJECT_TOChain"] = LAYOUTOBJECT_TOChain;
      columnReference["LAYOUTOBJECT_EnterableBrowse"] = LAYOUTOBJECT_EnterableBrowse;
      columnReference["LAYOUTOBJECT_EnterableFind"] = LAYOUTOBJECT_EnterableFind;
      columnReference["LAYOUTOBJECT_EnterableCalc"] = LAYOUTOBJECT_EnterableCalc;
      columnReference["LAYOUTOBJECT_DisplayType"] = LAYOUTOBJECT_DisplayType;
      columnReference["LAYOUTOBJECT_Keyboard"] = LAYOUTOBJECT_Keyboard;
      columnReference["LAYOUTOBJECT_ValueList"] = LAYOUTOBJECT_ValueList;
      // This key is spelled with a capital F. The layout key LAYOUT_Quickfind further down uses a
      // lower-case f, and the case-sensitive comparer keeps the two ids apart.
      columnReference["LAYOUTOBJECT_QuickFind"] = LAYOUTOBJECT_QuickFind;
      columnReference["LAYOUTOBJECT_ScriptTriggers"] = LAYOUTOBJECT_ScriptTriggers;
      columnReference["LAYOUTOBJECT_LocalCSSCount"] = LAYOUTOBJECT_LocalCSSCount;
      columnReference["LAYOUTOBJECT_Style"] = LAYOUTOBJECT_Style;
      columnReference["LAYOUTOBJECT_ConditionalFormattingCount"] = LAYOUTOBJECT_ConditionalFormattingCount;
      columnReference["LAYOUTOBJECT_HideConditionFlag"] = LAYOUTOBJECT_HideConditionFlag;
      columnReference["LAYOUTOBJECT_TooltipFlag"] = LAYOUTOBJECT_TooltipFlag;
      columnReference["LAYOUTOBJECT_NonPrintingFlag"] = LAYOUTOBJECT_NonPrintingFlag;
      columnReference["LAYOUTOBJECT_PortalSort"] = LAYOUTOBJECT_PortalSort;
      columnReference["LAYOUTOBJECT_PortalFilter"] = LAYOUTOBJECT_PortalFilter;
      columnReference["THEME_CustomStyles"] = THEME_CustomStyles;
      columnReference["TABLEFIELDREFERENCE_File"] = TABLEFIELDREFERENCE_File;
      columnReference["TABLEFIELDREFERENCE_Location"] = TABLEFIELDREFERENCE_Location;
      columnReference["TABLEFIELDREFERENCE_Description"] = TABLEFIELDREFERENCE_Description;
      columnReference["SCRIPT_IncludeInMenu"] = SCRIPT_IncludeInMenu;
      columnReference["SCRIPT_FullAccess"] = SCRIPT_FullAccess;
      columnReference["SCRIPT_SiriShortcutVisible"] = SCRIPT_SiriShortcutVisible;
      columnReference["SCRIPT_StepCount"] = SCRIPT_StepCount;
      columnReference["SCRIPT_StepCountActive"] = SCRIPT_StepCountActive;
      columnReference["SCRIPT_StepCountInactive"] = SCRIPT_StepCountInactive;
      columnReference["SCRIPT_StepCountComment"] = SCRIPT_StepCountComment;
      columnReference["SCRIPT_CallsScripts"] = SCRIPT_CallsScripts;
      columnReference["SCRIPT_CallsRemoteScripts"] = SCRIPT_CallsRemoteScripts;
      columnReference["SCRIPT_PSOS"] = SCRIPT_PSOS;
      columnReference["SCRIPT_HaltStep"] = SCRIPT_HaltStep;
      columnReference["SCRIPT_Path"] = SCRIPT_Path;
      columnReference["SCRIPT_CyclomaticComplexity"] = SCRIPT_CyclomaticComplexity;
      columnReference["SCRIPT_CompleteText"] = SCRIPT_CompleteText;
      columnReference["LAYOUT_ObjectCount"] = LAYOUT_ObjectCount;
      columnReference["LAYOUT_ScriptTriggers"] = LAYOUT_ScriptTriggers;
      columnReference["LAYOUT_Theme"] = LAYOUT_Theme;
      columnReference["LAYOUT_CustomStyleCount"] = LAYOUT_CustomStyleCount;
      columnReference["LAYOUT_CustomMenuSet"] = LAYOUT_CustomMenuSet;
      columnReference["LAYOUT_BaseTO"] = LAYOUT_BaseTO;
      columnReference["LAYOUT_Width"] = LAYOUT_Width;
      // Differs from LAYOUTOBJECT_QuickFind in more than the prefix: the lower-case f must be
      // matched exactly by anything that looks this id up.
      columnReference["LAYOUT_Quickfind"] = LAYOUT_Quickfind;
      columnReference["LAYOUT_IncludeInMenu"] = LAYOUT_IncludeInMenu;
      columnReference["LAYOUT_Indicator"] = LAYOUT_Indicator;
      columnReference["LAYOUT_FieldFramesCurrent"] = LAYOUT_FieldFramesCurrent;
      columnReference["LAYOUT_FieldFrames"] = LAYOUT_FieldFrames;
      columnReference["LAYOUT_SaveRecord"] = LAYOUT_SaveRecord;
      columnReference["LAYOUT_Path"] = LAYOUT_Path;
      columnReference["THEME_CustomStyleCount"] = THEME_CustomStyleCount;
      columnReference["THEME_LayoutCount"] = THEME_LayoutCount;
      columnReference["THEME_DefaultStyleObjectCount"] = THEME_DefaultStyleObjectCount;
      columnReference["THEME_CustomStyleObjectCount"] = THEME_CustomStyleObjectCount;
      columnReference["THEME_Group"] = THEME_Group;
      columnReference["THEME_Locale"] = THEME_Locale;
      columnReference["THEME_Version"] = THEME_Version;
      columnReference["THEME_InternalName"] = THEME_InternalName;
      columnReference["THEMECUSTOMSTYLE_ThemeName"] = THEMECUSTOMSTYLE_ThemeName;
      columnReference["THEMECUSTOMSTYLE_LayoutObjectType"] = THEMECUSTOMSTYLE_LayoutObjectType;
      columnReference["THEMECUSTOMSTYLE_LayoutObjectCount"] = THEMECUSTOMSTYLE_LayoutObjectCount;
      columnReference["THEMECUSTOMSTYLE_LayoutPartWarning"] = THEMECUSTOMSTYLE_LayoutPartWarning;
      columnReference["CUSTOMFUNCTION_Parameters"] = CUSTOMFUNCTION_Parameters;
      columnReference["CUSTOMFUNCTION_ParameterCount"] = CUSTOMFUNCTION_ParameterCount;
      columnReference["CUSTOMFUNCTION_Calculation"] = CUSTOMFUNCTION_Calculation;
      columnReference["CUSTOMFUNCTION_Availability"] = CUSTOMFUNCTION_Availability;
      columnReference["ACCOUNT_Active"] = ACCOUNT_Active;
      columnReference["ACCOUNT_Type"] = ACCOUNT_Type;
      columnReference["ACCOUNT_PrivilegeSet"] = ACCOUNT_PrivilegeSet;
      columnReference["ACCOUNT_Description"] = ACCOUNT_Description;
      columnReference["ACCOUNT_EmptyPassword"] = ACCOUNT_EmptyPassword;
      columnReference["ACCOUNT_ChangePassword"] = ACCOUNT_ChangePassword;
      columnReference["PRIVILEGESET_Description"] = PRIVILEGESET_Description;
      columnReference["PRIVILEGESET_ActiveAccountsCount"] = PRIVILEGESET_ActiveAccountsCount;
      columnReference["PRIVILEGESET_ActiveAccounts"] = PRIVILEGESET_ActiveAccounts;
      columnReference["PRIVILEGESET_Menu"] = PRIVILEGESET_Menu;
      columnReference["PRIVILEGESET_ManageAccounts"] = PRIVILEGESET_ManageAccounts;
      columnReference["PRIVILEGESET_RecordValue"] = PRIVILEGESET_RecordValue;
      columnReference["PRIVILEGESET_ScriptValue"] = PRIVILEGESET_ScriptValue;
      columnReference["PRIVILEGESET_ScriptCreation"] = PRIVILEGESET_ScriptCreation;
      columnReference["PRIVILEGESET_LayoutValue"] = PRIVILEGESET_LayoutValue;
      columnReference["PRIVILEGESET_LayoutCreation"] = PRIVILEGESET_LayoutCreation;
      columnReference["PRIVILEGESET_ValueListValue"] = PRIVILEGESET_ValueListValue;
      columnReference["PRIVILEGESET_ValueListCreation"] = PRIVILEGESET_ValueListCreation;
      columnReference["PRIVILEGESET_AllowModifyPassword"] = PRIVILEGESET_AllowModifyPassword;
      columnReference["PRIVILEGESET_DaysToPasswordExpire"] = PRIVILEGESET_DaysToPasswordExpire;
      columnReference["PRIVILEGESET_PasswordMinLength"] = PRIVILEGESET_PasswordMinLength;
      columnReference["PRIVILEGESET_ManageExtended"] = PRIVILEGESET_ManageExtended;
      columnReference["PRIVILEGESET_IdleDisconnect"] = PRIVILEGESET_IdleDisconnect;
      columnReference["PRIVILEGESET_OverrideValidation"] = PRIVILEGESET_OverrideValidation;
      columnReference["PRIVILEGESET_Exporting"] = PRIVILEGESET_Exporting;
      columnReference["PRIVILEGESET_Printing"] = PRIVILEGESET_Printing;
      columnReference["PRIVILEGESET_ExtendedPrivileges"] = PRIVILEGESET_ExtendedPrivileges;
      columnReference["EXTENDEDPRIVILEGE_Description"] = EXTENDEDPRIVILEGE_Description;
      columnReference["EXTENDEDPRIVILEGE_PrivilegeSets"] = EXTENDEDPRIVILEGE_PrivilegeSets;
      columnReference["AUTHFILES_Type"] = AUTHFILES_Type;
      columnReference["AUTHFILES_AuthorizedBy"] = AUTHFILES_AuthorizedBy;
      columnReference["AUTHFILES_DateAuthorized"] = AUTHFILES_DateAuthorized;
      columnReference["AUTHFILESACCESS_IncomingCount"] = AUTHFILESACCESS_IncomingCount;
      columnReference["AUTHFILESACCESS_OutgoingCount"] = AUTHFILESACCESS_OutgoingCount;
      columnReference["CUSTOMMENUSET_Comment"] = CUSTOMMENUSET_Comment;
      columnReference["CUSTOMMENUSET_MenuCount"] = CUSTOMMENUSET_MenuCount;
      columnReference["CUSTOMMENUSET_Menus"] = CUSTOMMENUSET_Menus;
      columnReference["CUSTOMMENU_Comment"] = CUSTOMMENU_Comment;
      columnReference["CUSTOMMENU_BaseMenuName"] = CUSTOMMENU_BaseMenuName;
      columnReference["CUSTOMMENU_DisplayTitle"] = CUSTOMMENU_DisplayTitle;
      columnReference["CUSTOMMENU_MenuSets"] = CUSTOMMENU_MenuSets;
      columnReference["CUSTOMMENU_MenuItems"] = CUSTOMMENU_MenuItems;
      columnReference["CUSTOMMENU_MenuItemCount"] = CUSTOMMENU_MenuItemCount;
      columnReference["CUSTOMMENU_Modes"] = CUSTOMMENU_Modes;
      columnReference["CUSTOMMENU_Platforms"] = CUSTOMMENU_Platforms;
      columnReference["CUSTOMMENU_InstallCalc"] = CUSTOMMENU_InstallCalc;
      columnReference["VALUELIST_Source"] = VALUELIST_Source;
      columnReference["VALUELIST_Values"] = VALUELIST_Values;
      columnReference["VALUELIST_Reference"] = VALUELIST_Reference;
      columnReference["VALUELIST_External"] = VALUELIST_External;
      columnReference["CUSTOMMENUITEM_Type"] = CUSTOMMENUITEM_Type;
      columnReference["CUSTOMMENUITEM_InstallWhen"] = CUSTOMMENUITEM_InstallWhen;
      columnReference["CUSTOMMENUITEM_SubMenuItems"] = CUSTOMMENUITEM_SubMenuItems;
      columnReference["CUSTOMMENUITEM_Shortcut"] = CUSTOMMENUITEM_Shortcut;
      columnReference["CUSTOMMENUITEM_Step"] = CUSTOMMENUITEM_Step;
      columnReference["RELATIONSHIP_LeftTableSort"] = RELATIONSHIP_LeftTableSort;
      columnReference["RELATIONSHIP_LeftTableCreate"] = RELATIONSHIP_LeftTableCreate;
      columnReference["RELATIONSHIP_LeftTableDelete"] = RELATIONSHIP_LeftTableDelete;
      columnReference["RELATIONSHIP_LeftTableRemoteFile"] = RELATIONSHIP_LeftTableRemoteFile;
      columnReference["RELATIONSHIP_LeftTable"] = RELATIONSHIP_LeftTable;
      columnReference["RELATIONSHIP_LeftBaseTable"] = RELATIONSHIP_LeftBaseTable;
      columnReference["RELATIONSHIP_Predicates"] = RELATIONSHIP_Predicates;
      columnReference["RELATIONSHIP_SelfJoin"] = RELATIONSHIP_SelfJoin;
      columnReference["RELATIONSHIP_BrokenPredicates"] = RELATIONSHIP_BrokenPredicates;
      columnReference["RELATIONSHIP_RightBaseTable"] = RELATIONSHIP_RightBaseTable;
      columnReference["RELATIONSHIP_RightTable"] = RELATIONSHIP_RightTable;
      columnReference["RELATIONSHIP_RightTableRemoteFile"] = RELATIONSHIP_RightTableRemoteFile;
      columnReference["RELATIONSHIP_RightTableDelete"] = RELATIONSHIP_RightTableDelete;
      columnReference["RELATIONSHIP_RightTableCreate"] = RELATIONSHIP_RightTableCreate;
      columnReference["RELATIONSHIP_RightTableSort"] = RELATIONSHIP_RightTableSort;
      columnReference["TABLEOCCURRENCE_BaseTable"] = TABLEOCCURRENCE_BaseTable;
      columnReference["TABLEOCCURRENCE_Remote"] = TABLEOCCURRENCE_Remote;
      columnReference["TABLEOCCURRENCE_RemoteFile"] = TABLEOCCURRENCE_RemoteFile;
      columnReference["TABLEOCCURRENCE_Color"] = TABLEOCCURRENCE_Color;
      columnReference["TABLEOCCURRENCE_RelationshipCount"] = TABLEOCCURRENCE_RelationshipCount;
      columnReference["TABLEOCCURRENCE_LayoutCount"] = TABLEOCCURRENCE_LayoutCount;
      columnReference["STANDARDSTEP_Appearances"] = STANDARDSTEP_Appearances;
      columnReference["STANDARDSTEP_Scripts"] = STANDARDSTEP_Scripts;
      columnReference["STANDARDFUNCTION_Appearances"] = STANDARDFUNCTION_Appearances;
      columnReference["STANDARDFUNCTION_ChangeNote"] = STANDARDFUNCTION_ChangeNote;
      columnReference["STEP_Disabled"] = STEP_Disabled;
      columnReference["STEP_RawText"] = STEP_RawText;
      columnReference["STEP_ScriptName"] = STEP_ScriptName;
      columnReference["STEP_GroupPath"] = STEP_GroupPath;
      columnReference["STEP_PluginStep"] = STEP_PluginStep;
      columnReference["STEP_VerifySSLDisabled"] = STEP_VerifySSLDisabled;
      columnReference["SUMMARY_FileCount"] = SUMMARY_FileCount;
      columnReference["SUMMARY_CreationDate"] = SUMMARY_CreationDate;
      columnReference["SUMMARY_CreationTime"] = SUMMARY_CreationTime;
      columnReference["SUMMARY_Version"] = SUMMARY_Version;
      columnReference["SUMMARY_Type"] = SUMMARY_Type;
      columnReference["FILE_CreationDate"] = FILE_CreationDate;
      columnReference["FILE_CreationTime"] = FILE_CreationTime;
      columnReference["FILE_Type"] = FILE_Type;
      columnReference["FILE_Version"] = FILE_Version;
      columnReference["FIELDREFERENCES_ReferenceCount"] = FIELDREFERENCES_ReferenceCount;
      columnReference["LAYOUTOBJECT_AccessibilityTitle"] = LAYOUTOBJECT_AccessibilityTitle;
      columnReference["LAYOUTOBJECT_AccessibilityHelp"] = LAYOUTOBJECT_AccessibilityHelp;
      columnReference["LAYOUTOBJECT_ScriptStep"] = LAYOUTOBJECT_ScriptStep;
      columnReference["LAYOUTOBJECT_TextLabel"] = LAYOUTOBJECT_TextLabel;
      columnReference["LAYOUTOBJECT_HasTextCalc"] = LAYOUTOBJECT_HasTextCalc;
      columnReference["LAYOUTOBJECT_ObjectName"] = LAYOUTOBJECT_ObjectName;
      columnReference["PLUGINFUNCTION_Appearances"] = PLUGINFUNCTION_Appearances;
      columnReference["GLOBALVARIABLE_Appearances"] = GLOBALVARIABLE_Appearances;
      columnReference["GLOBALVARIABLE_NameCaseVariants"] = GLOBALVARIABLE_NameCaseVariants;
      columnReference["FILEREF_Type"] = FILEREF_Type;
      columnReference["FILEREF_Link"] = FILEREF_Link;
      columnReference["FILEREF_PathList"] = FILEREF_PathList;
      columnReference["FILEREF_PathRelative"] = FILEREF_PathRelative;
      columnReference["FILEREF_PathAbsolute"] = FILEREF_PathAbsolute;
      columnReference["FILEREF_PathRemote"] = FILEREF_PathRemote;
      columnReference["FILEREF_PathVariable"] = FILEREF_PathVariable;
      columnReference["FILEREF_PathUNKNOWN"] = FILEREF_PathUNKNOWN;
      columnReference["FILEREF_PathPrimary"] = FILEREF_PathPrimary;
      columnReference["FILEREF_DSN"] = FILEREF_DSN;
      columnReference["FILEREF_PromptForLogin"] = FILEREF_PromptForLogin;
      columnReference["FILEREF_UseSso"] = FILEREF_UseSso;
      columnReference["FILEREF_SsoSPn"] = FILEREF_SsoSPn;
      columnReference["FILEREF_Username"] = FILEREF_Username;
      columnReference["FILEREF_Password"] = FILEREF_Password;
      columnReference["FILEREF_filterTableName"] = FILEREF_filterTableName;
      columnReference["FILEREF_filterSchemaName"] = FILEREF_filterSchemaName;
      columnReference["FILEREF_filterCatalogName"] = FILEREF_filterCatalogName;
      columnReference["FILEREF_filterTypeBasedFilter"] = FILEREF_filterTypeBasedFilter;
      columnReference["FILEREF_filterRetrieveTables"] = FILEREF_filterRetrieveTables;
      columnReference["FILEREF_filterRetrieveViews"] = FILEREF_filterRetrieveViews;
      columnReference["FILEREF_filterRetrieveSystemTables"] = FILEREF_filterRetrieveSystemTables;
      columnReference["TABLEFIELD_SerialNext"] = TABLEFIELD_SerialNext;
      columnReference["TABLEFIELD_SerialIncrement"] = TABLEFIELD_SerialIncrement;
      columnReference["TABLEFIELD_SerialGenerate"] = TABLEFIELD_SerialGenerate;
      columnReference["CUSTOMMENUSET_Default"] = CUSTOMMENUSET_Default;
      columnReference["FILE_OptionsEncryption"] = FILE_OptionsEncryption;
      columnReference["FILE_OptionsMinimumFMPVersion"] = FILE_OptionsMinimumFMPVersion;
      columnReference["FILE_RequireAdminToConnect"] = FILE_RequireAdminToConnect;
      columnReference["FILE_OptionsOnOpenAccountName"] = FILE_OptionsOnOpenAccountName;
      columnReference["FILE_OptionsAllowKeychainAccess"] = FILE_OptionsAllowKeychainAccess;
      columnReference["FILE_OptionsRequireIOSPasscode"] = FILE_OptionsRequireIOSPasscode;
      columnReference["FILE_OptionsHideAllToolbars"] = FILE_OptionsHideAllToolbars;
      columnReference["FILE_OptionsDefaultLayout"] = FILE_OptionsDefaultLayout;
      columnReference["FILE_OptionsDefaultMenuSet"] = FILE_OptionsDefaultMenuSet;
      columnReference["FILE_OptionsOnFirstWindowOpenScript"] = FILE_OptionsOnFirstWindowOpenScript;
      columnReference["FILE_OptionsOnLastWindowClosedScript"] = FILE_OptionsOnLastWindowClosedScript;
      columnReference["FILE_OptionsOnWindowOpenScript"] = FILE_OptionsOnWindowOpenScript;
      columnReference["FILE_OptionsOnWindowCloseScript"] = FILE_OptionsOnWindowCloseScript;
      columnReference["FILE_OptionsOnFileAVPlayerChangeScript"] = FILE_OptionsOnFileAVPlayerChangeScript;
      columnReference["FILE_OptionsOnWindowTransaction"] = FILE_OptionsOnWindowTransaction;
      // REPORTRESULT_Result is also listed in columnsNumeric below, so its id maps to a column
      // that is treated as numeric.
      columnReference["REPORTRESULT_Result"] = REPORTRESULT_Result;
      columnReference["TCS_Timestamp"] = TCS_Timestamp;
      columnReference["TCS_TopItem"] = TCS_TopItem;
      columnReference["TCS_AppearanceCount"] = TCS_AppearanceCount;
      columnReference["TCS_TopItemCount"] = TCS_TopItemCount;
      columnReference["TCS_Operation"] = TCS_Operation;
      columnReference["TCS_TargetMapDereferenced"] = TCS_TargetMapDereferenced;
      columnReference["TCS_TimeElapsed"] = TCS_TimeElapsed;
      columnReference["TCS_TimeElapsedMax"] = TCS_TimeElapsedMax;
      columnReference["TCS_TimeElapsedSum"] = TCS_TimeElapsedSum;
      columnReference["TCS_NetworkBytesIn"] = TCS_NetworkBytesIn;
      columnReference["TCS_NetworkBytesInMax"] = TCS_NetworkBytesInMax;
      columnReference["TCS_NetworkBytesInSum"] = TCS_NetworkBytesInSum;
      columnReference["TCS_NetworkBytesOut"] = TCS_NetworkBytesOut;
      columnReference["TCS_NetworkBytesOutMax"] = TCS_NetworkBytesOutMax;
      columnReference["TCS_NetworkBytesOutSum"] = TCS_NetworkBytesOutSum;
      columnReference["TCS_TimeIO"] = TCS_TimeIO;
      columnReference["TCS_TimeIOMax"] = TCS_TimeIOMax;
      columnReference["TCS_TimeIOSum"] = TCS_TimeIOSum;
      columnReference["TCS_TimeWait"] = TCS_TimeWait;
      columnReference["TCS_TimeWaitMax"] = TCS_TimeWaitMax;
      columnReference["TCS_TimeWaitSum"] = TCS_TimeWaitSum;
      columnReference["TCS_TotalElapsed"] = TCS_TotalElapsed;
      columnReference["TCS_TotalElapsedMax"] = TCS_TotalElapsedMax;
      columnReference["TCS_TotalElapsedSum"] = TCS_TotalElapsedSum;
      columnReference["TCS_ipAddress"] = TCS_ipAddress;
      columnReference["TCS_machineName"] = TCS_machineName;
      columnReference["TCS_userName"] = TCS_userName;
      columnReference["CALC_CalculationType"] = CALC_CalculationType;
      columnReference["CALC_TableOccurrence"] = CALC_TableOccurrence;
      columnReference["CALC_Display"] = CALC_Display;
      // CALC_Length and CALC_MaxLength are among the columns listed as numeric. CALC_Display and
      // CALC_CalculationType are mapped here but not listed as numeric.
      columnReference["CALC_Length"] = CALC_Length;
      columnReference["CALC_FlagLayoutCalcs"] = CALC_FlagLayoutCalcs;
      columnReference["CALC_AllComment"] = CALC_AllComment;
      columnReference["CALC_BustedReference"] = CALC_BustedReference;
      columnReference["CALC_Sorted"] = CALC_Sorted;
      columnReference["CALC_TouchedTOsList"] = CALC_TouchedTOsList;
      columnReference["CALC_TouchedTOsCount"] = CALC_TouchedTOsCount;
      columnReference["CALC_MaxLength"] = CALC_MaxLength;
      columnReference["CALC_DoNotEvaluateIfEmpty"] = CALC_DoNotEvaluateIfEmpty;
      columnReference["CALC_AE_DoNotReplace"] = CALC_AE_DoNotReplace;
      columnReference["CALC_VAL_OnlyIfModified"] = CALC_VAL_OnlyIfModified;
      columnReference["TABLEFIELD_CalcDef"] = TABLEFIELD_CalcDef;
      columnReference["TABLEFIELD_AutoCalcDef"] = TABLEFIELD_AutoCalcDef;
      columnReference["TABLEFIELD_ValidationDef"] = TABLEFIELD_ValidationDef;
      columnReference["PREDICATE_LeftTableRemoteFile"] = PREDICATE_LeftTableRemoteFile;
      columnReference["PREDICATE_LeftTable"] = PREDICATE_LeftTable;
      columnReference["PREDICATE_LeftBaseTable"] = PREDICATE_LeftBaseTable;
      columnReference["PREDICATE_LeftFieldName"] = PREDICATE_LeftFieldName;
      columnReference["PREDICATE_Condition"] = PREDICATE_Condition;
      columnReference["PREDICATE_RightFieldName"] = PREDICATE_RightFieldName;
      columnReference["PREDICATE_RightBaseTable"] = PREDICATE_RightBaseTable;
      columnReference["PREDICATE_RightTable"] = PREDICATE_RightTable;
      columnReference["PREDICATE_RightTableRemoteFile"] = PREDICATE_RightTableRemoteFile;
      columnReference["PREDICATE_BrokenPredicate"] = PREDICATE_BrokenPredicate;
      columnReference["PREDICATE_SelfJoin"] = PREDICATE_SelfJoin;
      columnReference["TCS_Target"] = TCS_Target;
      columnReference["TCS_clientName"] = TCS_clientName;
      // TCS_TimeStart and TCS_TimeEnd are in the numeric list alongside the elapsed and byte
      // counters. TCS_Target and TCS_clientName are mapped only here.
      columnReference["TCS_TimeStart"] = TCS_TimeStart;
      columnReference["TCS_TimeEnd"] = TCS_TimeEnd;
      columnReference["TABLEFIELD_Container_Storage"] = TABLEFIELD_Container_Storage;
      columnReference["TABLEFIELD_Container_FewerFiles"] = TABLEFIELD_Container_FewerFiles;
      columnReference["LAYOUTOBJECT_ScriptOption"] = LAYOUTOBJECT_ScriptOption;
      columnReference["SCRIPT_ReturnsResults"] = SCRIPT_ReturnsResults;
      columnReference["SCRIPT_TakesParameters"] = SCRIPT_TakesParameters;
      columnReference["SCRIPT_TakesResults"] = SCRIPT_TakesResults;
      columnReference["SCRIPT_Evaluate"] = SCRIPT_Evaluate;
      columnReference["SCRIPT_ExecuteSQL"] = SCRIPT_ExecuteSQL;
      columnReference["SCRIPT_UserDefined1"] = SCRIPT_UserDefined1;
      columnReference["SCRIPT_UserDefined2"] = SCRIPT_UserDefined2;
      columnReference["LAYOUTOBJECT_GhostField"] = LAYOUTOBJECT_GhostField;
      // The DEBUGGING ids are mapped like any other column, so a lookup by these ids returns their
      // grid columns.
      columnReference["DEBUGGING_1"] = DEBUGGING_1;
      // COMMON_ImportOrdinal is the last entry in the numeric list below.
      columnReference["COMMON_ImportOrdinal"] = COMMON_ImportOrdinal;
      columnReference["DEBUGGING_2"] = DEBUGGING_2;

      // mirror columns called out as numeric in query construction -comparison handling
      columnsNumeric = new List<DataGridColumn>() {
        STEP_StepNumber,
        COMMON_FMPID,
        FILE_Size,
        FILE_BaseTablesCount,
        FILE_TablesCount,
        FILE_RelationshipsCount,
        FILE_AccountsCount,
        FILE_PrivilegesCount,
        FILE_ExtendedPrivilegesCount,
        FILE_FileAccessCount,
        FILE_LayoutsCount,
        FILE_ScriptsCount,
        FILE_ValueListsCount,
        FILE_CustomFunctionsCount,
        FILE_FileReferencesCount,
        FILE_CustomMenuSetsCount,
        FILE_CustomMenusCount,
        TABLE_FieldCount,
        TABLE_RecordCount,
        TABLE_TableOccurrenceCount,
        TABLEFIELD_Indicators,
        TABLEFIELD_Repetitions,
        LAYOUTOBJECT_ElementCount,
        LAYOUTOBJECT_RelationalSteps,
        LAYOUTOBJECT_PredicateSteps,
        LAYOUTOBJECT_SortSteps,
        LAYOUTOBJECT_LocalCSSCount,
        LAYOUTOBJECT_ConditionalFormattingCount,
        THEME_CustomStyles,
        SCRIPT_StepCount,
        SCRIPT_StepCountActive,
        SCRIPT_StepCountInactive,
        SCRIPT_StepCountComment,
        SCRIPT_CyclomaticComplexity,
        LAYOUT_ObjectCount,
        LAYOUT_CustomStyleCount,
        LAYOUT_Width,
        THEME_CustomStyleCount,
        THEME_LayoutCount,
        THEME_DefaultStyleObjectCount,
        THEME_CustomStyleObjectCount,
        THEMECUSTOMSTYLE_LayoutObjectCount,
        CUSTOMFUNCTION_ParameterCount,
        PRIVILEGESET_ActiveAccountsCount,
        PRIVILEGESET_DaysToPasswordExpire,
        PRIVILEGESET_PasswordMinLength,
        AUTHFILESACCESS_IncomingCount,
        AUTHFILESACCESS_OutgoingCount,
        CUSTOMMENUSET_MenuCount,
        CUSTOMMENU_MenuItemCount,
        RELATIONSHIP_Predicates,
        TABLEOCCURRENCE_RelationshipCount,
        TABLEOCCURRENCE_LayoutCount,
        STANDARDSTEP_Appearances,
        STANDARDSTEP_Scripts,
        STANDARDFUNCTION_Appearances,
        SUMMARY_FileCount,
        FIELDREFERENCES_ReferenceCount,
        PLUGINFUNCTION_Appearances,
        GLOBALVARIABLE_Appearances,
        REPORTRESULT_Result,
        TCS_AppearanceCount,
        TCS_TopItemCount,
        TCS_TimeElapsed,
        TCS_TimeElapsedMax,
        TCS_TimeElapsedSum,
        TCS_NetworkBytesIn,
        TCS_NetworkBytesInMax,
        TCS_NetworkBytesInSum,
        TCS_NetworkBytesOut,
        TCS_NetworkBytesOutMax,
        TCS_NetworkBytesOutSum,
        TCS_TimeIO,
        TCS_TimeIOMax,
        TCS_TimeIOSum,
        TCS_TimeWait,
        TCS_TimeWaitMax,
        TCS_TimeWaitSum,
        TCS_TotalElapsed,
        TCS_TotalElapsedMax,
        TCS_TotalElapsedSum,
        CALC_Length,
        CALC_TouchedTOsCount,
        CALC_MaxLength,
        TCS_TimeStart,
        TCS_TimeEnd,
        COMMON_ImportOrdinal
      };
      
      // Assign reference to column to query controller 
      myQueryController.tableColumns = columnReference;
      

      // Update the UI with the preferences-defined setting for the width of the left column
      int targetWidth = 120;
      // Exact string comparison on the preference value. Every branch assigns, so the initial 120
      // is always overwritten. "Results Only" gives 0, and every other value gives 120, including
      // "Outline Style", different capitalization or an empty string.
      switch ( PreferenceManager.hierarchyDisplay ) {
        // Same value as the default branch, listed explicitly.
        case "Outline Style":
          targetWidth = 120;
          break;
        // A zero star value gives the left column no share of the star space when the Loaded
        // handler applies it.
        case "Results Only":
          targetWidth = 0;
          break;
        // Covers unknown or misspelled preference values, for example "results only" in lower
        // case, which gets 120.
        default:
          targetWidth = 120;
          break;
      }

      // Subscribed before the import handler below. Loaded handlers on the same element run in the
      // order they were added, so the panel width is set before any import starts. ActualWidth is
      // read here because it only holds measured sizes after layout has run.
      Loaded += ( s , e ) => {
        // Determine combined width presently present between cells, assign it to grid column count in correct configuration
        double totalUsedWidth = GridColumn1.ActualWidth + GridColumn3.ActualWidth;
        // targetWidth is captured from the switch above and used as a star weight, not as pixels.
        // Example: with measured widths of 200 and 800, the total is 1000, so the columns become
        // 120* and 880*. For "Results Only" they become 0* and 1000*.
        GridColumn1.Width = new GridLength(targetWidth, GridUnitType.Star);
        // The two star values always add up to the combined width measured at load. The combined
        // width must be at least targetWidth here, because a negative value passed to GridLength
        // makes the constructor throw.
        GridColumn3.Width = new GridLength(totalUsedWidth - targetWidth, GridUnitType.Star);
      };

      //Check to see if the main window was started with a path to a directory containing fmp12 xml files.  Load it it, if it was.
      if ( withPath == "" ) {
        // Deferred to Loaded so the import starts only after the window and its column sizes are
        // in place.
        Loaded += ( s , e ) => {
          // The click handler is called directly with a null sender and null event data rather
          // than from a real click.
          MenuImport_Clicked( null , null );
        };      
      } else {
        // Used for any non-empty or null withPath. The import runs at load time with the value
        // captured from the constructor argument.
        Loaded += ( s , e ) => {
          // This path skips the import dialog and passes the supplied path directly.
          completeImportProcess( withPath );
        };
      }
    }
    #endregion
  } // close class MainWindow

} // close namespace PelriTia
