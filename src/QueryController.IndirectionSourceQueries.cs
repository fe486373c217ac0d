/*
 * Finds places in an FMPReport XML export where a database object is chosen at run time rather
 * than named directly: function calls such as Evaluate or GetField, script steps that pick a
 * layout, script or file by calculation, web viewers, and layout text holding calculations.
 * processANodeForACategoryForIndirectionSources receives a category key and picks one of several
 * XPath-based finders. Each finder gathers matching XmlNodes, turns each into a BrowserItem
 * through buildNewHeterogeneousBrowserItemFromNode, and drops nodes that come back null. The same
 * partial class also declares shared state for the controller: reference-tracking sets, a
 * script-reference pre-cache, the column map and the report card aggregator. Small holder types
 * for field maps, script call chains and JSON graph export sit beside it.
 */
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Runtime.Remoting.Lifetime;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows.Media.TextFormatting;
using Newtonsoft.Json;

namespace PelriTia
{
    /// <summary>
    /// Holds one file, table and field name triple; the constructor copies its three arguments into
    /// the public fields unchanged.
    /// </summary>
    public class GlobalFieldMapLine
    {
        public string fileName;
        public string tableName;
        public string fieldName;

        public GlobalFieldMapLine(string fileName, string tableName, string fieldName)
        {
            this.fileName = fileName;
            this.tableName = tableName;
            this.fieldName = fieldName;
        }
    }

    /// <summary>
    /// One flattened script-to-script reference, with the calling side (file, script ID, name,
    /// line, parameter and a full-access value) and the called side (file, script ID, name). String
    /// fields start as "" rather than null, and sourceScriptLine starts at 0 until it is assigned.
    /// </summary>
    public class ScriptCallChainPreCacheItem
    {
        public int sourceScriptLine;
        public string sourceFileName = "";
        public string sourceScriptID = "";
        public string sourceScriptName = "";
        public string sourceScriptFullAccess = "";
        public string sourceScriptParameter = "";

        public string destinationFileName = "";
        public string destinationScriptID = "";
        public string destinationScriptName = "";
    }

    public partial class QueryController
    {
        /// <summary>
        /// XML data derived from a standard FMPReport export.
        /// </summary>
        public List<XMLFileData> xmlFileDataArray { get; set; } = new List<XMLFileData>();

        /// <summary>
        /// The main browser items, merge from the individual FMPReport per-file data generated early in the import process
        /// split into main classes and sub-data as necessary. (For performance.)
        /// </summary>
        public ObservableCollection<BrowserItem> browserItemFileList = new ObservableCollection<BrowserItem>();

        /// <summary>
        /// Provides very topline stats on the FMPReport pieces of the report: dataSource, fields, layouts, sripts, valuelists, functions, custom functions
        /// </summary>
        public TopCallStatsProvider topCallStatsProvider = new TopCallStatsProvider();

        /// <summary>
        /// Set of script reference keys; as a HashSet, adding the same key twice leaves a single
        /// entry, so membership tests stay cheap however often a script is seen.
        /// </summary>
        private HashSet<string> universalScriptReferenceSet = new HashSet<string>();
        /// <summary>
        /// For optimization of raw XML, we track all the value list items names and ids as we process things. This allows us to
        /// Fiture out which valuelists are never used and which layouts are never referenced and subsequently which fields
        /// are never referenced and cannot be reached. We must do these things as post-processes after the full report has 
        /// been read with this individual mechanism for each conceptual "TO" we would normally use.
        /// </summary>
        private HashSet<string> universalValueListReferenceSet = new HashSet<string>();
        /// <summary>
        /// For optimization of raw XML, we track all the layouts and styles that are referenced as we process things. This allows us to
        /// Fiture out which themes are never used and which layouts are never referenced and subsequently which fields
        /// are never referenced and cannot be used. We must do these things as post-processes after the full report has 
        /// been read with this individual mechanism for each conceptual "TO" we would normally use.
        /// </summary>
        private HashSet<string> universalLayoutReferenceSet = new HashSet<string>();

        /// <summary>
        /// For optimization of raw XML, we track all the fields as we process things. This allows us to
        /// Fiture out which fields are never referenced or used as we do just the standard report.
        /// </summary>
        private HashSet<string> universalFieldReferenceSet = new HashSet<string>();
        /// <summary>
        /// Class that stores node graph info for script callj chains.
        /// </summary>
        private class NodeGraphRecursiveMemory
        {
            /// <summary>
            /// File name that recursive walks using this object carry along; it starts as "" until
            /// assigned.
            /// </summary>
            public string referenceFileName = "";
            /// <summary>
            /// Nodes already visited during a walk, kept as a List, so a membership check is a
            /// linear scan.
            /// </summary>
            public List<XmlNode> nodesChecked = new List<XmlNode>();
            public ObservableCollection<BrowserItem> flatBrowserItems = new ObservableCollection<BrowserItem>();
            /// <summary>
            /// A List rather than a set, so the same ID can appear more than once and repeats can
            /// be counted.
            /// </summary>
            public List<string> FMPIDs = new List<string>();
        }

        /// <summary>
        /// Class to export JSON accordint to prescribed nested recursive object
        /// </summary>
        private class JSONNodeStructure
        {
            public string name = "";
            public string fmpid = "";
            public string fileName = "";
            public string url = "";
            public int appearances = 2;
            public bool fullaccess = false;
            public bool remote = false;
            public bool recursive = false;
            public List<JSONNodeStructure> children = new List<JSONNodeStructure>();
            /// <summary>
            /// Builds a nested dictionary for JSON serialization, recursing into each child with
            /// the same FMPID_List. name, fmpid and fileName pass through encodeForSafeJSON, while
            /// url and the flags go out as stored. appearances is not taken from the field; it is
            /// the number of entries in FMPID_List equal to this node's fmpid. For example, with
            /// FMPID_List ["a","b","a"], a node whose fmpid is "a" reports 2 and one whose fmpid is
            /// "c" reports 0.
            /// </summary>
            public Dictionary<string, object> toJSON(List<string> FMPID_List)
            {
                return new Dictionary<string, object>() 
                { 
                    { "name", this.name.encodeForSafeJSON()},
                    { "fmpid", this.fmpid.encodeForSafeJSON()},
                    { "filename", this.fileName.encodeForSafeJSON()},
                    { "url", this.url},
                    { "fullaccess", this.fullaccess}, 
                    { "remote", this.remote},
                    { "recursive", this.recursive},
                    { "appearances", FMPID_List.FindAll((obj) => obj == this.fmpid).Count()},  
                    { "children", this.children.ConvertAll<Dictionary<string, object>>( (obj) => obj.toJSON(FMPID_List) )} 
                };
            }
        }

        /// <summary>
        /// For optimization of raw XML, we track all the tables as we process things. This allows us to
        /// Fiture out which tables are never referenced or used as we do just the standard report.
        /// </summary>
        private HashSet<string> universalTOReferenceSet = new HashSet<string>();

        /// <summary>
        /// Maps a string key to every XmlNode filed under it, so one key can collect several nodes.
        /// </summary>
        private Dictionary<string, List<XmlNode>> universalIndexForThemeStyles = new Dictionary<string, List<XmlNode>>();

        private SidebarGenerator sidebarGenerator = new SidebarGenerator();

        /// <summary>
        /// Stores the full list of tableColumns so that we can hide them one by one as needed
        /// from the column menu without clearing the map. Very interactive.
        /// </summary>
        public Dictionary<string, DataGridColumn> tableColumns = new Dictionary<string, DataGridColumn>();

        /// <summary>
        /// For optimization of raw XML, we track all the script references in a linearly-accessible array
        /// rather than constantly have to be rebuilding the same interrogation from XML.
        /// </summary>
        private List<ScriptCallChainPreCacheItem> scriptReferencesPreCache = new List<ScriptCallChainPreCacheItem>();


        /// <summary>
        /// A class that compiles meaningful info at the time the report is opening -- once -- to
        /// get topline number for all major ideas and build the report card. We call these
        /// subqueries and if they need to be called again we call them again otherwise we use
        /// what we get here.
        /// </summary>
        private ReportCardAggregator myReportCardAggregator = new ReportCardAggregator();

        /// <summary>
        /// Maps a category key to the finder and arguments for that kind of indirect reference and
        /// returns what the finder found. Function categories pass a list of names to match in
        /// FunctionRef chunks. Script-step categories pass a numeric step ID, sometimes with an
        /// extra condition on a child element. File and layout categories use finders with fixed
        /// paths. An unknown key falls through to the default branch and yields an empty list.
        /// </summary>
        private List<BrowserItem> processANodeForACategoryForIndirectionSources(XmlNode node, string cat)
        {
            List<BrowserItem> foundRefs = new List<BrowserItem>();
            switch (cat)
            {
                case "functionEvaluateItem":
                    // Every spelling in the list is searched separately, so a calculation written
                    // with any of the alternative names, several of them in other languages, is
                    // still found.
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "Evaluate", "Berechne", "Evaluation", "Valutazione", "Evalueren" });
                    break;

                case "functionExecuteSQLItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ExecuteSQL", "SQLAusführen", "ExecuterSQL", "EseguiSQL" });
                    break;

                case "functionExecuteSQLeItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ExecuteSQLe", "SQLeAusführen", "ExecuterSQLe", "EseguiSQLe" });
                    break;

                case "functionGetFieldItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "GetField", "HoleFeldwert", "ResultatRubrique", "RicavaCampo" });
                    break;

                case "functionGetFieldNameItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "GetFieldName", "HoleFeldname", "ObtenirNomRubrique", "RicavaNomeCampo" });
                    break;

                case "functionGetActiveFieldNameItem":
                    // The lists differ in length between categories; a spelling left out of a list
                    // will not be matched for that category.
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ActiveFieldName", "アクティブフィールド名", "AktivesFeldName", "NomRubriqueActive", "NomeCampoAttivo", "NaamActiefVeld", "활성화된 필드 이름", "AktivtFältnamn", "活动字段名" });
                    break;


                case "functionGetLayoutNameItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "LayoutName", "レイアウト名", "NomModèle", "NomeFormato", "LayoutNaam", "레이아웃 이름", "Layoutnamn", "布局名称" });
                    break;

                case "functionGetActiveFieldTableNameItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ActiveFieldTableName", "アクティブフィールドテーブル名", "AktivesFeldTabellenName", "NomTableRubriqueActive", "NomeTabellaCampoAttivo", "TabelnaamActiefVeld", "활성화된 필드 테이블 이름", "AktivtFältTabellnamn", "活动字段表名称" });
                    break;

                case "functionGetActiveRepetitionNumberItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ActiveRepetitionNumber", "アクティブ繰り返し位置番号", "AktivesFeldWiederholungNr", "NuméroRépétitionActive", "NumeroRipetizioneAttiva", "NummerActieveHerhaling", "활성화된 반복 숫자", "AktivtRepetitionsnummer", "活动重复项编号" });
                    break;

                case "functionGetLayoutNumberItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "LayoutNumber", "レイアウト番号", "LayoutNummer", "NuméroModèle", "NumeroFormato", "레이아웃 번호", "布局编号" });
                    break;

                case "functionGetLayoutTableNameItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "LayoutTableName", "レイアウトテーブル名", "LayoutTabellenname", "NomTableModèle", "NomeTabellaFormato", "LayoutTabelNaam", "레이아웃 테이블 이름", "LayoutTabellnamn", "布局表名称" });
                    break;

                case "functionGetScriptNameItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ScriptName", "ScriptNames", "スクリプト名", "ScriptNamen", "NomsScripts", "NomScript", "NomeScript", "ScriptNaam", "스크립트 이름", "Scriptnamn", "脚本名称" });
                    break;

                case "functionGetActiveFieldContentsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ActiveFieldContents", "アクティブフィールド内容", "AktivesFeldInhalt", "ContenuRubriqueActive", "ContenutoCampoAttivo", "InhoudActiefVeld", "활성화된 필드 콘텐츠", "AktivtFältinnehåll", "活动字段内容" });
                    break;

                case "functionValueListItemsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "ValueListItems", "WertelisteEinträge", "ElementsListeDeValeurs", "ElementiListeValori" });
                    break;

                case "functionDatabaseNamesItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "DatabaseNames", "DatenbankNamen", "NomsBases", "NomiDatabase" });
                    break;

                case "functionFieldBoundsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldBounds", "FeldLayoutPosition", "TailleRubrique", "LimitiCampo" });
                    break;

                case "functionFieldCommentsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldComment", "FeldKommentar", "CommentaireRubrique", "CommentoCampo" });
                    break;

                case "functionFieldIDsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldIDs", "FeldIDs", "IDRubrique", "IDCampo" });
                    break;

                case "functionFieldNamesItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldNames", "FeldNamen", "NomsRubriques", "NomeCampi" });
                    break;

                case "functionFieldRepetitionsItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldRepetitions", "FeldLayoutAnzahlWdh", "Valeurs Rubrique", "RipetizioniCampo" });
                    break;

                case "functionFieldStyleItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldStyle", "FeldLayoutStil", "StyleRubrique", "StileCampo" });
                    break;

                case "functionFieldTypeItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "FieldType", "FeldTyp", "TypeRubrique", "TipoCampo" });
                    break;

                case "functionLayoutObjectNamesItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "LayoutObjectNames", "LayoutobjektNamen", "NomsObjetsModèles", "NomiOggettoFormato" });
                    break;

                case "functionRelationInfoItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "RelationInfo", "BeziehungsInfo", "InfosLien", "InfoRelazione" });
                    break;

                case "functionGetFieldsOnLayoutItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "GetFieldsOnLayout", "RicavaCampiSuFormato" });
                    break;

                case "functionGetNextSerialValueItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "GetNextSerialValue", "HoleNächsteFortlNr", "ResultatValeurSerieSuivante", "RicavaProssimoValoreSerie" });
                    break;

                case "functionGetNthRecordItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "GetNthRecord", "HoleNtenDatensatz", "ObtenirEniemeEnreg", "RicavaEnnesimoRecord" });
                    break;

                case "functionLookupItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "Lookup", "ReferenzFeldwert", "ReferenceExterne", "Riferimento" });
                    break;

                case "functionLookupNextItem":
                    foundRefs = getStandardFunctionReferences(node, new List<string> { "LookupNext", "ReferenzFeldwertNächster", "ReferenceExterneSuivante", "RiferimentoSucc" });
                    break;

                case "stepSetFieldByNameItem":
                    // The number is compared as text with the Step element's id attribute, and
                    // only steps whose enable attribute is 'True' are returned.
                    foundRefs = getStandardScriptStepReferences(node, 147);
                    break;

                case "stepGoToObjectItem":
                    foundRefs = getStandardScriptStepReferences(node, 145);
                    break;

                case "stepGoToLayoutNumberItem":
                    // The number and name categories share step IDs and differ only in the
                    // LayoutDestination value they require, "LayoutNumberByCalc" or
                    // "LayoutNameByCalc", so one step is listed under only the category whose
                    // value it carries.
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 6 }, "LayoutNumberByCalc");
                    break;

                case "stepGTRRLayoutNumberItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 74 }, "LayoutNumberByCalc");
                    break;

                case "stepNewWindowLayoutNumberItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 122 }, "LayoutNumberByCalc");
                    break;

                case "stepGoToLayoutNameItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 6 }, "LayoutNameByCalc");
                    break;

                case "stepGTRRLayoutNameItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 74 }, "LayoutNameByCalc");
                    break;

                case "stepNewWindowLayoutNameItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 122 }, "LayoutNameByCalc");
                    break;

                case "stepPerformScriptByName":
                    // Three step IDs use this finder; it keeps only steps that have no Script
                    // child element.
                    foundRefs = getStandardScriptStepReferences_PerformScriptByName(node, new List<int> { 1 });
                    break;

                case "stepPerformScriptOnServerByName":
                    foundRefs = getStandardScriptStepReferences_PerformScriptByName(node, new List<int> { 164 });
                    break;

                case "stepPerformScriptOnServerWithCallbackByName":
                    foundRefs = getStandardScriptStepReferences_PerformScriptByName(node, new List<int> { 210 });
                    break;

                case "stepPerformScriptOnServerWithCallbackByName_callback":
                    // Uses the same step ID as the case above, but the filter looks at
                    // CallbackScript/ScriptName instead of Script, so one step can appear under
                    // both categories.
                    foundRefs = getCallbackScriptStepReferences_PerformScriptByName(node, new List<int> { 210 });
                    break;

                case "stepPerformJavascriptInWebViewer":
                    foundRefs = getStandardScriptStepReferences(node, 175);
                    break;

                case "stepExecuteFileMakerDataAPI":
                    foundRefs = getStandardScriptStepReferences(node, 203);
                    break;

                case "stepRefreshPortalObjectName":
                    foundRefs = getStandardScriptStepReferences(node, 180);

                    break;

                case "stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem":
                    // The three step-214 categories differ only in the child path read and the
                    // exact text it must equal; a value that differs in case or spacing will not
                    // match.
                    foundRefs = getStandardScriptStepReferences_ByXPathResult(node, new List<int> { 214 }, "./PerformSQLQuerybyNaturalLanguage/TablesSelectionType", "By Name");
                    break;

                case "stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem":
                    foundRefs = getStandardScriptStepReferences_ByXPathResult(node, new List<int> { 214 }, "./PerformSQLQuerybyNaturalLanguage/TablesSelectionType", "By Customized DDL");
                    break;

                case "stepPerformSQLQueryByNaturalLanguageOptionsByJSON":
                    foundRefs = getStandardScriptStepReferences_ByXPathResult(node, new List<int> { 214 }, "./PerformSQLQuerybyNaturalLanguage/OptionsSelectionType", "By JSON data");
                    break;

                case "stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem":
                    // These categories keep a step when the given child path yields a non-null
                    // result, regardless of its text.
                    foundRefs = getStandardScriptStepReferences_PresenceOfNode(node, new List<int> { 214 }, "./PerformSQLQuerybyNaturalLanguage/WebScript/ObjectName/Calculation");
                    break;

                case "stepGenerateResponseFromModelPerformJSInWebViewerItem":
                    foundRefs = getStandardScriptStepReferences_PresenceOfNode(node, new List<int> { 220 }, "./LLMRequestWithTools/WebScript/ObjectName/Calculation");
                    break;

                case "stepGenerateResponseFromModelToolDefinitionsItem":
                    foundRefs = getStandardScriptStepReferences_PresenceOfNode(node, new List<int> { 220 }, "./LLMRequestWithTools/ToolDefinitions/Calculation");
                    break;

                case "stepGoToListOfRecordsLayoutNameItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 228 }, "LayoutNameByCalc");
                    break;

                case "stepGoToListOfRecordsLayoutNumberItem":
                    foundRefs = getStandardScriptStepReferences_GoToLayoutByNumberOrName(node, new List<int> { 228 }, "LayoutNumberByCalc");
                    break;

                case "fileReferenceDefinedByVariable":
                    // These four categories ignore step IDs and function names and run fixed paths
                    // under /FMPReport/File.
                    foundRefs = getFileReferencesDefinedByVariable(node);
                    break;

                case "fileReferenceUniversalPathList":
                    foundRefs = getUniversalPathListDefinedByVariable(node);
                    break;

                case "layoutObjectWebViewer":
                    foundRefs = getLayoutObjectWebViewer(node);
                    break;

                case "layoutObjectLayoutCalc":
                    foundRefs = getLayoutObjecLayoutCalc(node);
                    break;

                default:
                    // The category is not recognised, so a trace line is written and foundRefs
                    // stays the empty list created at the top; a misspelled key therefore yields
                    // no results rather than an error.
                    Trace.WriteLine("generateIndirectionSourcesList - UNKNOWN INDIRECTION QUERY -> " + cat + "!!! ••••••••••••••••••••••••••••••••••••••••••••");
                    break;
            }

            return foundRefs;
        }

        /// <summary>
        /// Collects FunctionRef chunks whose text equals any of functionNames, then turns each into
        /// a BrowserItem. Nodes from every name are gathered first and converted afterwards.
        /// Because each chunk has one text value, a chunk can only match a name that appears more
        /// than once in the list.
        /// </summary>
        private List<BrowserItem> getStandardFunctionReferences(XmlNode node, List<string> functionNames )
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();

            foreach (string s in functionNames)
            {
                // The name is passed through sanitizedXPath before it goes into the concatenated
                // query, so names with non-ASCII letters or spaces are handled by that helper
                // rather than pasted in raw. The query starts with //, which in standard XPath
                // searches the whole document that node belongs to.
                node.nodeArrayForPath("//Chunk[@type='FunctionRef' and text()=" + s.sanitizedXPath() + "]").ForEach( (obj) => foundNodesAccumulator.Add(obj) );
                
            }

            // buildNewHeterogeneousBrowserItemFromNode can return null; those nodes are skipped,
            // so the result can be shorter than the node list.
            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add( bItem );
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Returns a BrowserItem for each enabled Step whose id attribute equals stepID, with no
        /// further condition on the step's contents.
        /// </summary>
        private List<BrowserItem> getStandardScriptStepReferences(XmlNode node, int stepID)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();

            // For stepID 147 the formatted query is //Step[@enable='True' and @id='147'], so
            // disabled copies of the step are not reported.
            foreach (XmlNode n in node.nodeArrayForPath(string.Format("//Step[@enable='True' and @id='{0}']", stepID)))
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Like the single-ID step finder, but takes several IDs and also requires the step's
        /// LayoutDestination child to have a value attribute equal to criteriaValue. Matches for
        /// all IDs are collected before any are converted, so results are grouped by ID in list
        /// order.
        /// </summary>
        private List<BrowserItem> getStandardScriptStepReferences_GoToLayoutByNumberOrName(XmlNode node, List<int> stepIDs, string criteriaValue)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();


            foreach (int stepID in stepIDs)
            {
                // With stepID 6 and criteriaValue "LayoutNameByCalc" the query is
                // //Step[@enable='True' and @id='6' and
                // LayoutDestination/@value='LayoutNameByCalc' ]. criteriaValue is placed inside
                // single quotes without escaping, so it must not contain a quote.
                node.nodeArrayForPath(String.Format("//Step[@enable='True' and @id='{0}' and LayoutDestination/@value='{1}' ]", stepID, criteriaValue) ).ForEach( (obj) => foundNodesAccumulator.Add(obj) );
            }

            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Selects enabled steps by ID, then filters them in memory by reading xPath relative to
        /// each step and keeping those whose text equals xPathResult exactly.
        /// </summary>
        private List<BrowserItem> getStandardScriptStepReferences_ByXPathResult(XmlNode node, List<int> stepIDs, string xPath, string xPathResult)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();

            foreach (int stepID in stepIDs)
            {
                // The xPath is evaluated per step and starts with ./, so it reads only that step's
                // own children; a step where the path finds nothing gives a value unequal to
                // xPathResult and is dropped.
                List<XmlNode> localFoundNodes = node.nodeArrayForPath( string.Format("//Step[@enable='True' and @id='{0}']", stepID) ).FindAll( (obj) => { return obj.xmlStringByXPath(xPath) == xPathResult; }  );
                foundNodesAccumulator.AddRange(localFoundNodes);
            }


            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Selects enabled steps by ID and keeps those for which xPath, read relative to the step,
        /// gives a non-null string from xmlStringByXPath.
        /// </summary>
        private List<BrowserItem> getStandardScriptStepReferences_PresenceOfNode(XmlNode node, List<int> stepIDs, string xPath)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();

            foreach (int stepID in stepIDs)
            {
                // Only null is tested here, so whether a step with an empty or missing node is
                // kept depends on what xmlStringByXPath returns in that case.
                List<XmlNode> localFoundNodes = node.nodeArrayForPath(string.Format("//Step[@enable='True' and @id='{0}']", stepID)).FindAll((obj) => { return obj.xmlStringByXPath(xPath) != null; });
                foundNodesAccumulator.AddRange(localFoundNodes);
            }


            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Returns enabled steps with the given IDs that have no Script child element, meaning the
        /// step does not name its target script with a fixed child reference.
        /// </summary>
        private List<BrowserItem> getStandardScriptStepReferences_PerformScriptByName(XmlNode node, List<int> stepIDs)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();

            foreach (int stepID in stepIDs)
            {
                // not(Script) looks only for a direct child named Script; a Script element deeper
                // inside the step does not exclude it.
                List<XmlNode> localFoundNodes = node.nodeArrayForPath(string.Format("//Step[@enable='True' and @id='{0}' and not(Script) ]", stepID));
                // Concat followed by ToList builds a new list on each pass; the end result is the
                // same ordered sequence that AddRange would give.
                foundNodesAccumulator = foundNodesAccumulator.Concat(localFoundNodes).ToList();
            }

            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }




        /// <summary>
        /// Returns enabled steps with the given IDs that lack a CallbackScript/ScriptName path.
        /// This inspects the callback part of a step rather than its main Script child.
        /// </summary>
        private List<BrowserItem> getCallbackScriptStepReferences_PerformScriptByName(XmlNode node, List<int> stepIDs)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();
            List<XmlNode> foundNodesAccumulator = new List<XmlNode>();

            foreach (int stepID in stepIDs)
            {
                // A step with no CallbackScript element at all also satisfies
                // not(CallbackScript/ScriptName) and is included.
                foundNodesAccumulator.AddRange(node.nodeArrayForPath( string.Format("//Step[@enable='True' and @id='{0}' and not(CallbackScript/ScriptName) ]", stepID)) );
            }

            foreach (XmlNode n in foundNodesAccumulator)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }




        /// <summary>
        /// Returns file references whose pathList attribute starts with '$', ignoring the node
        /// argument's position by using an absolute path from /FMPReport.
        /// </summary>
        private List<BrowserItem> getFileReferencesDefinedByVariable(XmlNode node)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();

            // The path is absolute, so the result covers every FileReference in the
            // FileReferenceCatalog of the document node belongs to, not just those below node.
            List<XmlNode> fileReferenceNodeArray = node.nodeArrayForPath("/FMPReport/File/FileReferenceCatalog/FileReference[starts-with(./@pathList, '$')]");

            foreach (XmlNode n in fileReferenceNodeArray)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Returns enabled steps that contain, at any depth, a UniversalPathList element whose text
        /// starts with '$'.
        /// </summary>
        private List<BrowserItem> getUniversalPathListDefinedByVariable(XmlNode node)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();

            // The .// inside the predicate searches every descendant of the step, so nesting depth
            // does not matter; the step itself is what is returned, not the path element.
            List<XmlNode> scriptStepNodeArray = node.nodeArrayForPath("//Step[@enable='True' and .//UniversalPathList[starts-with(text(),'$')]]");

            foreach (XmlNode n in scriptStepNodeArray)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Returns web viewer objects (ExternalObj with typeID 'WEBV') anywhere in the
        /// LayoutCatalog whose externalFlagSet attribute has the bit with value 64 set.
        /// </summary>
        private List<BrowserItem> getLayoutObjectWebViewer(XmlNode node)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();

            List<XmlNode> externalObjNodeArray = node.nodeArrayForPath("/FMPReport/File/LayoutCatalog//ExternalObj[@typeID='WEBV']");
            foreach (XmlNode n in externalObjNodeArray)
            {
                // A missing or empty attribute is read as "0", which parses to 0 and fails the bit
                // test below, so such objects are left out.
                string externalFlagSet = n.xmlStringByXPath("@externalFlagSet") == "" ? "0" : n.xmlStringByXPath("@externalFlagSet");
                int externalFlagSetNumber = 0;
                // If any object's flag text is not an integer, the method stops and returns a new
                // empty list, dropping objects already gathered from earlier nodes.
                if( !(int.TryParse(externalFlagSet, out externalFlagSetNumber)) )
                {
                    return new List<BrowserItem>();
                }

                // The item is built before the flag check, so
                // buildNewHeterogeneousBrowserItemFromNode runs for every parsed object, including
                // those that are then discarded.
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                // With externalFlagSet "72", 72 & 64 is 64, so the object is kept; with "8", 8 &
                // 64 is 0, so it is dropped.
                if( (externalFlagSetNumber & 64) != 0 && bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

        /// <summary>
        /// Returns character-style Data elements under the LayoutCatalog whose text contains the
        /// two characters 'ƒ:'.
        /// </summary>
        private List<BrowserItem> getLayoutObjecLayoutCalc(XmlNode node)
        {
            List<BrowserItem> foundItemsAccumulator = new List<BrowserItem>();

            // text()[contains(.,'ƒ:')] tests each text node separately, so the two characters must
            // appear together within a single text node to match.
            List<XmlNode> externalObjNodeArray = node.nodeArrayForPath("/FMPReport/File/LayoutCatalog//CharacterStyleVector/Style/Data[text()[contains(.,'ƒ:')]]");

            foreach (XmlNode n in externalObjNodeArray)
            {
                BrowserItem bItem = buildNewHeterogeneousBrowserItemFromNode(n);

                if (bItem != null)
                {
                    foundItemsAccumulator.Add(bItem);
                }
            }

            return foundItemsAccumulator;
        }

    }


    /// <summary>
    /// Class used to contain either a standard query IndirectionSourceData
    /// or a subquery where it is using the approprirate XML file for an outlying
    /// XML file. (Eg cross-reference.)
    /// </summary>
    public class IndirectionSourceData
    {
        /// <summary>
        /// File name the results belong to; starts as "" until assigned.
        /// </summary>
        public string fileName = "";
        /// <summary>
        /// Category key of the same kind as those accepted by
        /// processANodeForACategoryForIndirectionSources.
        /// </summary>
        public string category = "";
        /// <summary>
        /// BrowserItems found for this file and category; starts empty rather than null, so callers
        /// can enumerate it without a null check.
        /// </summary>
        public List<BrowserItem> results = new List<BrowserItem>();
    }

}
