/*
 * Builds flat string-to-string detail maps for items of an XML report, with each item kind getting
 * its own set of prefixed keys. detailDataForBrowserItem switches on an item's query type and
 * reads attributes and XPath results from the item's node. Along the way it consults the optional
 * query controller, the static helper classes and detailDataForWatchedFunctions, whose six SCRIPT_
 * keys are merged into the results for scripts, steps, layouts and table fields. Layout objects go
 * through layoutObjectArrayDetails instead, which refills each item's detailData from a blank
 * template, a type-specific part, a common part and the watched-function part.
 * generateDetailsForSearchResult gives a short label and the file name for a node matched by a
 * search.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;

namespace PelriTia
{
    /// <summary>
    /// Keeps no per-item state: each call builds a fresh dictionary from the node it is given, so
    /// the same instance can serve many items in turn. The three fields are the only shared inputs:
    /// the controller for cross-file and theme lookups, and the file-data list together with the
    /// crawler for relationship paths.
    /// </summary>
    class DetailDataGenerator {
        
        /// <summary>
        /// Assigned from outside after construction and may still be null. The Theme case checks it
        /// before its first index lookup. The Table case calls it directly. Relationship predicate
        /// tests and script text gathering receive it as an argument, so those paths depend on it
        /// being set first.
        /// </summary>
        public QueryController myQueryController;
        /// <summary>
        /// Handed to relationshipCrawler immediately before every crawl in
        /// detailsForSpecificLayoutObjectType. The crawler therefore always sees the list this
        /// field refers to at that moment, even if the field was replaced after construction.
        /// </summary>
        public List<XMLFileData> xmlFileDataArray = new List<XMLFileData>();
        /// <summary>
        /// One crawler is created per generator and reused for every field, portal and text object.
        /// Its xmlFileDataArray is overwritten before each relationalStepsBetween call rather than
        /// once at construction.
        /// </summary>
        RelationshipCrawler relationshipCrawler = new RelationshipCrawler();

        public DetailDataGenerator() {}
        
        /// <summary>
        /// Returns an empty dictionary when the item has no node, when its type has no case, or
        /// when the case only writes a trace line. Otherwise the result is the dictionary built by
        /// the matching case. Some cases also have watched-function keys merged in before the
        /// method returns.
        /// </summary>
        internal Dictionary<string, string> detailDataForBrowserItem(BrowserItem item) {


            XMLQueryType type = item.code;
            Dictionary<string, string> mergeData = new Dictionary<string, string>();


            XmlNode node = item.xmlNode;
            if (node != null) {

                // Read once for every type, but only the Table and CustomMenuSet cases use them.
                // Both are spliced into XPath predicates there, which ties those lookups to the
                // exact id and name text of this node.
                string fmpid = node.attributeStringForName("id");
                string fmpname = node.attributeStringForName("name");
                

                switch(type) {

                case XMLQueryType.Predicate:
                    
                    // From a JoinPredicate, "./../.." climbs past the predicate list to the owning
                    // relationship element, and [0] takes that element. Its LeftTable and
                    // RightTable are then ordered by name, so the pair does not depend on which
                    // side the XML calls left. Example: Left "Orders" and Right "Customers" give
                    // toNode0 = Customers and toNode1 = Orders.
                    List<XmlNode> tableOccurrenceArray = ((node.nodeArrayForPath("./../..") [0]).nodeArrayForPath("./LeftTable | ./RightTable")).OrderBy((obj) => {
                        return obj.attributeStringForName("name");
                    }).ToList();

                    // With fewer than two table elements, the missing slot stays null. Its name
                    // becomes "", and later its output fields read "[ERROR]" instead of failing.
                    XmlNode toNode0 = (tableOccurrenceArray.Count > 0) ? tableOccurrenceArray[0] : null;
                    XmlNode toNode1 = (tableOccurrenceArray.Count > 1) ? tableOccurrenceArray[1] : null;

                    string toNode0Name = (toNode0 == null) ? "" : toNode0.xmlStringByXPath("./@name");
                    string toNode1Name = (toNode1 == null) ? "" : toNode1.xmlStringByXPath("./@name");

                    string parameter1 = "", parameter2 = "";
                    bool opposite = false;

                    // Decides the orientation of the output. If the XML's left field belongs to
                    // toNode0, the fields are reported as written and opposite stays false.
                    // Otherwise they are swapped so parameter1 always belongs to the
                    // alphabetically first table, and opposite=true tells the condition converter
                    // that the sides were exchanged. Example: LeftField table "Orders" against
                    // toNode0 "Customers" takes the else branch.
                    if (node.xmlStringByXPath("./LeftField/Field/@table") == toNode0Name) {
                        parameter1 = node.xmlStringByXPath("./LeftField/Field/@name");
                        parameter2 = node.xmlStringByXPath("./RightField/Field/@name");
                        opposite = false;
                    } else {
                        parameter1 = node.xmlStringByXPath("./RightField/Field/@name");
                        parameter2 = node.xmlStringByXPath("./LeftField/Field/@name");
                        opposite = true;
                    }

                    // The remote file name is resolved only when a table node exists and yields a
                    // name. Otherwise it stays "", which also feeds the self-join comparison
                    // below.
                    string toname0FileName = "";
                    string toNode0AttributeName = (toNode0 != null) ? toNode0.attributeStringForName("name") : null;
                    if (toNode0AttributeName != null) {
                        toname0FileName = FileMakerSpecificLogicData.getFileNameForTOName(toNode0, toNode0AttributeName);
                    }

                    string toname1FileName = "";
                    string toNode1AttributeName = (toNode1 != null) ? toNode1.attributeStringForName("name") : null;
                    if (toNode1AttributeName != null) {
                        toname1FileName = FileMakerSpecificLogicData.getFileNameForTOName(toNode1, toNode1AttributeName);
                    }
                    
                    // The condition text is turned into a display character. The opposite flag
                    // from the orientation step is passed along, so the converter can account for
                    // the field swap when it picks the character.
                    string parameter3 = FileMakerSpecificLogicData.convertJoinConditionStringToCharacter(node.attributeStringForName("type"), opposite);

                    bool leftEqualsRight = false, leftIterOneTooSmall = false;
                    // The helper returns two independent tests for this predicate. Item1 maps to
                    // "Red" and Item2 to "Yellow". Because the if/else chain checks Red first, a
                    // predicate that trips both tests is reported as Red.
                    Tuple<bool, bool> testedPredicatePair = FileMakerSpecificLogicData.testRelationshipPredicate(node, myQueryController);
                    if (testedPredicatePair.Item1) {
                        leftEqualsRight = true;
                    }
                    if (testedPredicatePair.Item2) {
                        leftIterOneTooSmall = true;
                    }

                    string predicateFlag = "";
                    if (leftEqualsRight) {
                        predicateFlag = "Red";
                    } else if (leftIterOneTooSmall) {
                        predicateFlag = "Yellow";
                    } else {
                        predicateFlag = "";
                    }
                    



                    // "UNKNOWN" survives when no TableList entry has the occurrence's name, or
                    // when the name is empty because the table node was missing.
                    string baseTable0 = "UNKNOWN";
                    string baseTable1 = "UNKNOWN";
                    // The sanitized value is concatenated straight after "@name=" with no
                    // surrounding quotes, so the helper's output must itself be a complete XPath
                    // string literal. That keeps names containing quotes from breaking the
                    // expression.
                    string sanitizedXPath0 = StringExtension.sanitizedXPath(toNode0Name);
                    string sanitizedXPath1 = StringExtension.sanitizedXPath(toNode1Name);
                    XmlNode tableNode0 = node.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + sanitizedXPath0 + "]");
                    XmlNode tableNode1 = node.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + sanitizedXPath1 + "]");
                    if (tableNode0 != null) {
                         baseTable0 = tableNode0.attributeStringForName("baseTable");
                    }
                   if (tableNode1 != null) {
                         baseTable1 = tableNode1.attributeStringForName("baseTable");
                    }

                    // PREDICATE_SelfJoin is "True" when both remote file names and both base table
                    // names match. Example: two occurrences of base table "Invoices" in the same
                    // file give True. If neither table node is found, both sides keep "" and
                    // "UNKNOWN", so they also compare equal.
                    mergeData = new Dictionary<string, string> {
                         {"PREDICATE_LeftTable", (toNode0 == null) ? "[ERROR]" : toNode0.attributeStringForName("name")},
                         {"PREDICATE_LeftBaseTable", baseTable0},
                         {"PREDICATE_LeftTableRemoteFile", toname0FileName},
                         {"PREDICATE_LeftFieldName", parameter1},
                         {"PREDICATE_Condition", parameter3},
                         {"PREDICATE_RightFieldName", parameter2},
                         {"PREDICATE_RightTable", (toNode1 == null) ? "[ERROR]" : toNode1.attributeStringForName("name")},
                         {"PREDICATE_RightBaseTable", baseTable1},
                         {"PREDICATE_RightTableRemoteFile", toname1FileName},
                         {"PREDICATE_SelfJoin", (toname0FileName == toname1FileName && baseTable0 == baseTable1) ? "True" : "False"},
                         {"PREDICATE_BrokenPredicate", predicateFlag} };

                    break;
                    


                case XMLQueryType.Table:
                        
                    // Collects local occurrences of this base table: entries in this file's
                    // TableList whose baseTableId and baseTable both match this node and that have
                    // no FileReference child. The name goes through cleanForXPath because it sits
                    // inside single quotes in the expression.
                    List<XmlNode> tableOccurrenceNodesReferencingBaseTable = node.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table[@baseTableId='" + fmpid + "' and @baseTable='" + fmpname.cleanForXPath() + "' and not(child::*[local-name() = 'FileReference'])]");
                    
                    string callerName = node.xmlStringByXPath("/FMPReport/File/@name");
                    // Occurrences in other files that reach this base table through a file
                    // reference come from the controller. They are keyed by this file's name plus
                    // the table's name and id. A null result becomes an empty list, so the
                    // concatenation below always has two lists to join.
                    List<XmlNode> tableOccurrenceNodesReferencingBaseTableViaFileReference = myQueryController.tableOccurrenceNodesWithFileReferenceThatReferenceTable(callerName, fmpname, fmpid) ?? new List<XmlNode>();

                    // Local and remote occurrences are simply appended without removing
                    // duplicates. TABLE_TableOccurrenceCount is the combined length, e.g. 3 local
                    // plus 2 remote gives "5".
                    List<XmlNode> unifiedTableOccurrenceArray = tableOccurrenceNodesReferencingBaseTable.Concat(tableOccurrenceNodesReferencingBaseTableViaFileReference).ToList();
                    

                    // The occurrence names are sorted with the default string ordering before
                    // joining, so the listing is stable regardless of catalog or controller order.
                    List<string> tablenames = new List<string>(unifiedTableOccurrenceArray.ConvertAll<string>((obj) => {
                        return obj.xmlStringByXPath("./@name");
                    }).OrderBy(obj => obj));
                    
                    
                    // TABLE_FieldCount counts the Field children of FieldCatalog; the spaces
                    // inside that XPath are allowed by XPath syntax. TABLE_Source reports "ODBC"
                    // only when the shadow attribute is exactly "True" and "FileMaker" otherwise.
                    // The ODBC_ keys read DataSourceRef and stay empty when that element is
                    // absent.
                    mergeData = new Dictionary<string, string>{
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"TABLE_RecordCount", node.xmlStringByXPath("./@records")},
                        {"TABLE_Comment", node.xmlStringByXPath("./@comment")},
                        {"TABLE_FieldCount", String.Format("{0}", node.nodeArrayForPath("./ FieldCatalog / Field").Count)},
                        {"TABLE_Source", (node.xmlStringByXPath("./@shadow") == "True") ? "ODBC" : "FileMaker"},
                        {"TABLE_TableOccurrenceCount", String.Format("{0}", unifiedTableOccurrenceArray.Count)},
                        {"TABLE_TableOccurrenceNames", tablenames.joinWithSeparator(", ")},
                        {"TABLE_ODBC_DataSource", node.xmlStringByXPath("./DataSourceRef/@name")},
                        {"TABLE_ODBC_Catalog", node.xmlStringByXPath("./DataSourceRef/@catalogName")},
                        {"TABLE_ODBC_Schema", node.xmlStringByXPath("./DataSourceRef/@schemaName")},
                        {"TABLE_ODBC_Table", node.xmlStringByXPath("./DataSourceRef/@tableName")},
                    };
                    
                    
                    break;


                case XMLQueryType.Script:
                case XMLQueryType.ScriptSeparator:

                    // Only steps with enable='True' are counted as active. Disabled steps are
                    // counted separately for SCRIPT_StepCountInactive, so the two counts together
                    // cover steps whose enable attribute is either True or False.
                    List<XmlNode> scriptNodeArray = node.nodeArrayForPath("./StepList/Step[@enable='True']");
                    // Enabled steps whose id is in this fixed list are treated as script-calling
                    // steps. The list drives two flags: SCRIPT_CallsScripts is True when any such
                    // step exists, and SCRIPT_CallsRemoteScripts is True when any of them carries
                    // a FileReference id, either directly or inside CallbackScript.
                    List<XmlNode> scriptNodeArray_CallsScripts = node.nodeArrayForPath("./StepList/Step[@enable='True' and ( @id='1' or @id='164' or @id='148' or @id='185' or @id='187' or @id='201' or @id='210' )]");
                    
                    // Both values are computed before the dictionary is built. The complete script
                    // text depends on the controller, which is passed along unchecked.
                    int cyclomaticValue = CyclomaticComplexity.calculateCyclomaticComplexity(node);
                    string completeScriptText = FileMakerSpecificLogicData.gatherCompleteScriptText_TEXT(node, myQueryController);
                    
                    // Most count values are formatted as decimal strings. The Boolean-like entries
                    // are produced as the literal strings "True" or "False" by comparing node
                    // counts with zero. SCRIPT_HaltStep is True when an enabled step with id 90
                    // exists, or when an enabled step with id 210 has a CallbackScriptState value
                    // of Halt.
                    mergeData = new Dictionary<string, string>{
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"SCRIPT_IncludeInMenu", node.attributeStringForName("includeInMenu")},
                        {"SCRIPT_FullAccess", node.attributeStringForName("runFullAccess")},
                        {"SCRIPT_SiriShortcutVisible", node.attributeStringForName("SiriShortcutVisible")},
                        {"SCRIPT_StepCountActive", String.Format("{0}", scriptNodeArray.Count)},
                        {"SCRIPT_StepCountInactive", String.Format("{0}", node.nodeArrayForPath("./StepList/Step[@enable = 'False']").Count)},
                        {"SCRIPT_StepCountComment", String.Format("{0}", node.nodeArrayForPath("./StepList/Step[@enable = 'True' and @id = '89']/Text").Count)},
                        {"SCRIPT_ReturnsResults", node.nodeArrayForPath("./StepList/Step[@enable = 'True' and @id = '103']//DisplayCalculation/Chunk").Count > 0 ? "True" : "False"},
                        {"SCRIPT_PSOS", node.nodeArrayForPath("./StepList/Step[@enable = 'True' and (@id = '164' or @id='210')]").Count > 0 ? "True" : "False"},
                        {"SCRIPT_HaltStep", node.nodeArrayForPath("./StepList/Step[@enable = 'True' and @id = '90'] | ./StepList/Step[@enable = 'True' and @id = '210' and ./CallbackScriptState/@value='Halt']").Count > 0 ? "True" : "False"},
                        {"SCRIPT_CallsScripts", (scriptNodeArray_CallsScripts.Count == 0) ? ("False") : ("True")},
                        {"SCRIPT_CallsRemoteScripts", (scriptNodeArray_CallsScripts.FindAll(obj => obj.xmlStringByXPath("./FileReference/@id | ./CallbackScript/FileReference/@id") != "").Count == 0) ? ("False") : ("True")},
                        {"SCRIPT_Path", node.nodeArrayForPath("./ancestor::Group").ConvertAll<string>((obj) => {
                            // Ancestor Group names are joined with "/", outermost group first as
                            // the axis is returned, so a script two folders deep reads like
                            // "Admin/Utilities". A script with no group yields an empty path.
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator("/") },
                        {"SCRIPT_CyclomaticComplexity", String.Format("{0}", cyclomaticValue)},
                        {"SCRIPT_CompleteText", completeScriptText},
                    };

                    // Adds the six watched-function keys (TakesParameters, TakesResults,
                    // ExecuteSQL, Evaluate, UserDefined1, UserDefined2). None of them appear in
                    // the dictionary above, so the merge adds keys without any collision.
                    mergeData = mergeData.union<string>(detailDataForWatchedFunctions(node));



                    break;

                // Groups and separators of the script tree reuse the script key names so that rows
                // line up. Only the id, menu flag and group path carry values, and the
                // watched-function keys are written as blanks directly instead of being computed.
                // SCRIPT_Evaluate, SCRIPT_CyclomaticComplexity, SCRIPT_CompleteText and
                // SCRIPT_SiriShortcutVisible are not part of this set.
                case XMLQueryType.ScriptGroup:

                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"SCRIPT_IncludeInMenu", node.attributeStringForName("includeInMenu")},
                        {"SCRIPT_FullAccess", ""},
                        {"SCRIPT_StepCountActive", ""},
                        {"SCRIPT_StepCountInactive", ""},
                        {"SCRIPT_StepCountComment", ""},
                        {"SCRIPT_ReturnsResults", ""},
                        {"SCRIPT_TakesParameters", ""},
                        {"SCRIPT_TakesResults", ""},
                        {"SCRIPT_ExecuteSQL", ""},
                        {"SCRIPT_CallsScripts", ""},
                        {"SCRIPT_CallsRemoteScripts", ""},
                        {"SCRIPT_PSOS", ""},
                        {"SCRIPT_HaltStep", ""},
                        {"SCRIPT_Path", node.nodeArrayForPath("./ancestor::Group").ConvertAll<string>((obj) => {
                            // Built the same way as the script path: ancestor Group names joined
                            // with "/".
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator("/") },
                        {"SCRIPT_UserDefined1", ""},
                        {"SCRIPT_UserDefined2", ""}
                    };

                    break;

                case XMLQueryType.Step:

                    // STEP_StepNumber comes from indexCorrected rather than from a raw sibling
                    // index. STEP_Disabled inverts the enable attribute, so enable="True" is
                    // reported as disabled "False". The group path here reads names through
                    // attributeStringForName rather than an XPath string.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"STEP_StepNumber", String.Format("{0}", node.indexCorrected())},
                        {"STEP_Disabled", node.attributeStringForName("enable").fmpTrueFalseInverted()},
                        {"STEP_RawText", node.xmlStringByXPath("./StepText")},
                        {"STEP_ScriptName", node.xmlStringByXPath("./../../@name")},
                        {"STEP_GroupPath", node.nodeArrayForPath("./ancestor::Group").ConvertAll<string>((obj) => {
                            return obj.attributeStringForName("name");
                        }).joinWithSeparator("/") },
                        {"STEP_VerifySSLDisabled", node.xmlStringByXPath("./VerifySSLCertificates/@state").fmpTrueFalseInverted()},
                        {"STEP_PluginStep", node.attributeStringForName("id") == "186"? "True" : "False"}
                     };
                    
                    // The watched-function scan looks at every Chunk below this step, so
                    // calculations nested anywhere in its parameters count toward these flags.
                    mergeData = mergeData.union<string>(detailDataForWatchedFunctions(node));
                    
                    break;

                // No dictionary is built for this type: a trace line is written and the empty
                // dictionary created at the top is returned.
                case XMLQueryType.StandardStep:
                    Trace.WriteLine("••••••••••••••••••••••••••  THIS SHOULDN'T BE RUNNING ANYMORE •••••••••••••••••••••••••• - DetailDataGenerator - detailDataForBrowserItem - StandardStep");

                    break;

                // Same handling as StandardStep: a trace line is written and nothing is added to
                // the result.
                case XMLQueryType.StandardFunction:
                    Trace.WriteLine("••••••••••••••••••••••••••  THIS SHOULDN'T BE RUNNING ANYMORE •••••••••••••••••••••••••• - DetailDataGenerator - detailDataForBrowserItem - StandardFunction");

                    break;

                case XMLQueryType.Layout:
                case XMLQueryType.LayoutSeparator:

                    // A layout without a CustomMenuSet element produces "", which the dictionary
                    // below replaces with a fixed label for the standard menus.
                    string menuSetName = node.xmlStringByXPath("./CustomMenuSet/@name");

                    // LAYOUT_ObjectCount counts Object elements at any depth except those whose
                    // parent is ParameterValues. LAYOUT_ScriptTriggers joins the event names with
                    // ", ", and the "?? """ ensures the value is never null. LAYOUT_Path joins
                    // ancestor Group names with "/", as scripts do.
                    mergeData = new Dictionary<string, string>{
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"LAYOUT_ObjectCount", String.Format("{0}", node.nodeArrayForPath(".//Object[not(parent::ParameterValues)]").Count)},
                        {"LAYOUT_ScriptTriggers", node.nodeArrayForPath("./ScriptTriggers/Trigger").ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@event");
                        }).joinWithSeparator(", ") ?? ""},
                        {"LAYOUT_Theme", node.xmlStringByXPath("./Theme/@name")},
                        {"LAYOUT_CustomStyleCount", String.Format("{0}", node.nodeArrayForPath("./ LocalTheme / CustomStyles / Style").Count)},
                        {"LAYOUT_CustomMenuSet", menuSetName == "" ? "[Standard FileMaker Menus]" : menuSetName},
                        {"LAYOUT_BaseTO", node.xmlStringByXPath("./Table/@name")},
                        {"LAYOUT_Width", node.attributeStringForName("width")},
                        {"LAYOUT_Quickfind", node.attributeStringForName("quickFind")},
                        {"LAYOUT_IncludeInMenu", node.attributeStringForName("includeInMenu")},
                        {"LAYOUT_Indicator", node.xmlStringByXPath("./Options/@showRecordIndicator")},
                        {"LAYOUT_FieldFramesCurrent", node.xmlStringByXPath("./Options/@showFieldFramesCurrentRecord")},
                        {"LAYOUT_FieldFrames", node.xmlStringByXPath("./Options/@showFieldFrames")},
                        {"LAYOUT_SaveRecord", node.xmlStringByXPath("./Options/@saveRecord")},
                        {"LAYOUT_Path", node.nodeArrayForPath("./ancestor::Group").ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator("/")},
                    };

                    // Watched functions are collected from every Chunk anywhere inside the layout,
                    // including all of its objects, so a single use deep in one object flags the
                    // whole layout.
                    mergeData = mergeData.union<string>(detailDataForWatchedFunctions(node));


                    break;

                case XMLQueryType.LayoutGroup:
                    
                    // Layout folders get every LAYOUT_ key left blank except the id, the menu flag
                    // and the path. The six watched-function keys are also written blank, so
                    // folder rows have the same columns as layout rows without scanning anything.
                    mergeData = new Dictionary<string, string>{
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"LAYOUT_ObjectCount", ""},
                        {"LAYOUT_ScriptTriggers", ""},
                        {"LAYOUT_Theme", ""},
                        {"LAYOUT_CustomStyleCount", ""},
                        {"LAYOUT_CustomMenuSet", ""},
                        {"LAYOUT_BaseTO", ""},
                        {"LAYOUT_Width", ""},
                        {"LAYOUT_Quickfind", ""},
                        {"LAYOUT_IncludeInMenu", node.attributeStringForName("includeInMenu")},
                        {"LAYOUT_Indicator", ""},
                        {"LAYOUT_FieldFramesCurrent", ""},
                        {"LAYOUT_FieldFrames", ""},
                        {"LAYOUT_SaveRecord", ""},
                        {"LAYOUT_Path", node.nodeArrayForPath("./ancestor::Group").ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator("/")},
                        {"SCRIPT_TakesParameters", ""},
                        {"SCRIPT_TakesResults", ""},
                        {"SCRIPT_ExecuteSQL", ""},
                        {"SCRIPT_Evaluate", ""},
                        {"SCRIPT_UserDefined1", ""},
                        {"SCRIPT_UserDefined2", ""},
                      
                    };

                    break;

                case XMLQueryType.Theme:
                    // The theme id is kept as the XML gives it, which this case treats as
                    // hexadecimal text. The file name forms the first segment of every style-index
                    // key used below.
                    string themeID = node.xmlStringByXPath("./@id");
                    string fileName = node.xmlStringByXPath("/FMPReport/File/@name");

                    int defaultStylesObjectCount = 0;

                    // Style-index keys take the form "file//themeId//style", and default style
                    // objects sit under a fixed sentinel third segment. The count stays 0 when the
                    // controller is null, the key is missing or its list is null.
                    if (myQueryController != null && myQueryController.buildUniversalIndexForThemeStyles().ContainsKey(fileName + "//" + themeID + "//" + "XYZ_SYTERIA_DEFAULT_ZYX")) {
                        List<XmlNode> defaultStyleObjectsAssociatedWithTheme = myQueryController.buildUniversalIndexForThemeStyles()[fileName + "//" + themeID + "//" + "XYZ_SYTERIA_DEFAULT_ZYX"];
                        if (defaultStyleObjectsAssociatedWithTheme != null) {
                            defaultStylesObjectCount = defaultStyleObjectsAssociatedWithTheme.Count;                    
                        }
                    }

                    int nonDefaultStyleObjectCount = 0;

                    // Sums the lists of every other key with the same "file//theme//" prefix.
                    // Example: lists of 4 under the sentinel key, 2 under "Title" and 3 under
                    // "Body" give a default count of 4 and a custom count of 5. The trailing "//"
                    // in the prefix stops theme "1A" from matching keys for theme "1AB".
                    foreach (KeyValuePair<string, List<XmlNode>> object_array_int in myQueryController?.buildUniversalIndexForThemeStyles()) {
                        if ((object_array_int.Key != fileName + "//" + themeID + "//" + "XYZ_SYTERIA_DEFAULT_ZYX") && object_array_int.Key.StartsWith(fileName + "//" + themeID + "//")) {
                            nonDefaultStyleObjectCount += object_array_int.Value.Count;
                        }
                    }

                    
                    // make Dictionary<string, string> mergedData
                    Dictionary<string, string> mergedData = new Dictionary<string, string>();
                    // Convert.ToInt32 with base 16 turns the hex id into decimal for COMMON_FMPID;
                    // for example "1A" becomes "26". The raw hex text is kept separately under
                    // COMMON_FMPID_HEXADECIMAL. Text that is not valid hexadecimal makes
                    // Convert.ToInt32 throw a FormatException.
                    mergedData.Add("COMMON_FMPID", string.Format("{0}", Convert.ToInt32(themeID, 16)));
                    mergedData.Add("COMMON_FMPID_HEXADECIMAL", themeID);
                    mergedData.Add("THEME_CustomStyleCount", string.Format("{0}", node.nodeArrayForPath("./CustomStyles/Style").Count));  
                    // Counts layouts that use this theme, whether they sit directly in
                    // LayoutCatalog or inside a Group at any depth. The XPath union returns each
                    // matching node once, so a layout is not counted twice.
                    mergedData.Add("THEME_LayoutCount", string.Format("{0}", node.nodeArrayForPath("/FMPReport/File/LayoutCatalog/Layout/Theme[@id='" + themeID + "'] | /FMPReport/File/LayoutCatalog//Group/Layout/Theme[@id='" + themeID + "']").Count));
                    mergedData.Add("THEME_DefaultStyleObjectCount", string.Format("{0}", defaultStylesObjectCount));
                    mergedData.Add("THEME_CustomStyleObjectCount", string.Format("{0}", nonDefaultStyleObjectCount));
                    mergedData.Add("THEME_Locale", node.attributeStringForName("locale"));
                    mergedData.Add("THEME_Group", node.attributeStringForName("group"));
                    mergedData.Add("THEME_Version", node.attributeStringForName("version"));
                    mergedData.Add("THEME_InternalName", node.attributeStringForName("internalName"));

                    // binding dictionary
                    mergeData = mergedData;

                    break;

                
                case XMLQueryType.Relationship:
                case XMLQueryType.RelationshipA:

                    // Same ordering as in the Predicate case: the relationship's two table
                    // elements are sorted by name, so the "left" and "right" reported below are
                    // alphabetical rather than as written in the XML.
                    List<XmlNode> relationshipTableOccurrences = node.nodeArrayForPath("./LeftTable | ./RightTable").OrderBy((obj) => {
                        return obj.attributeStringForName("name");
                    }).ToList();

                    XmlNode toNode0____ = (relationshipTableOccurrences.Count > 0) ? relationshipTableOccurrences[0] : null;
                    XmlNode toNode1____ = (relationshipTableOccurrences.Count > 1) ? relationshipTableOccurrences[1] : null;

                    string toNode0Name____ = (toNode0____ == null) ? "" : toNode0____.xmlStringByXPath("./@name");
                    string toNode1Name____ = (toNode1____ == null) ? "" : toNode1____.xmlStringByXPath("./@name");

                    string toname0FileName____ = "";
                    string toNode0AttributeName____ = (toNode0____ != null) ? toNode0____.attributeStringForName("name") : null;
                    if (toNode0AttributeName____ != null) {
                        toname0FileName____ = FileMakerSpecificLogicData.getFileNameForTOName(toNode0____, toNode0AttributeName____);
                    }

                    string toname1FileName____ = "";
                    string toNode1AttributeName____ = (toNode1____ != null) ? toNode1____.attributeStringForName("name") : null;
                    if (toNode1AttributeName____ != null) {
                        toname1FileName____ = FileMakerSpecificLogicData.getFileNameForTOName(toNode1____, toNode1AttributeName____);
                    }
                    
                    // Every join predicate of the relationship is tested with the same helper the
                    // Predicate case uses. Any predicate whose Item1 is set makes the whole
                    // relationship Red, which wins over any Item2 (Yellow) result. With no
                    // predicates, the flag stays "".
                    List<XmlNode> predicatesOfTheRelationship = node.nodeArrayForPath("./JoinPredicateList/JoinPredicate");

                    bool fishyPredicatePair = false, jiggyPredicatePair = false;

                    foreach (XmlNode predicate in predicatesOfTheRelationship) {
                        Tuple<bool, bool> testedPredicatePair____ = FileMakerSpecificLogicData.testRelationshipPredicate(predicate , myQueryController);
                        if (testedPredicatePair____.Item1) {
                            fishyPredicatePair = true;
                        }
                        if (testedPredicatePair____.Item2) {
                            jiggyPredicatePair = true;
                        }
                    }
                    
                    
                    string relationshipFlag = "";
                    if (fishyPredicatePair) {
                        relationshipFlag = "Red";
                    } else if (jiggyPredicatePair) {
                        relationshipFlag = "Yellow";
                    } else {
                        relationshipFlag = "";
                    }
                    



                    // Base tables are resolved exactly as in the Predicate case. They default to
                    // "UNKNOWN" when the occurrence name is missing from the TableList.
                    string baseTable0____ = "UNKNOWN";
                    string baseTable1____ = "UNKNOWN";
                    string sanitizedXPath0____ = StringExtension.sanitizedXPath(toNode0Name____);
                    string sanitizedXPath1____ = StringExtension.sanitizedXPath(toNode1Name____);
                    XmlNode xmlNodeForTO0 = node.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + sanitizedXPath0____ + "]");
                    XmlNode xmlNodeForTO1 = node.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + sanitizedXPath1____ + "]");
                    if (xmlNodeForTO0 != null) {
                         baseTable0____ = xmlNodeForTO0.attributeStringForName("baseTable");
                    }
                   if (xmlNodeForTO1 != null) {
                         baseTable1____ = xmlNodeForTO1.attributeStringForName("baseTable");
                    }

                    // The cascade and sort entries come from the sorted table nodes, so they
                    // follow the alphabetical sides. RELATIONSHIP_SelfJoin uses the same rule as
                    // PREDICATE_SelfJoin: equal remote file names and equal base tables.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"RELATIONSHIP_LeftTable", (toNode0____ == null) ? "[ERROR]" : toNode0____.attributeStringForName("name")},
                        {"RELATIONSHIP_LeftBaseTable", baseTable0____},
                        {"RELATIONSHIP_LeftTableRemoteFile", toname0FileName____},
                        {"RELATIONSHIP_LeftTableDelete", (toNode0____ == null) ? "[ERROR]" : toNode0____.attributeStringForName("cascadeDelete")},
                        {"RELATIONSHIP_LeftTableCreate", (toNode0____ == null) ? "[ERROR]" : toNode0____.attributeStringForName("cascadeCreate")},
                        {"RELATIONSHIP_LeftTableSort", (toNode0____ == null) ? "[ERROR]" : toNode0____.xmlStringByXPath("./SortList/@value")},
                        {"RELATIONSHIP_RightTable", (toNode1____ == null) ? "[ERROR]" : toNode1____.attributeStringForName("name")},
                        {"RELATIONSHIP_RightBaseTable", baseTable1____},
                        {"RELATIONSHIP_RightTableRemoteFile", toname1FileName____},
                        {"RELATIONSHIP_RightTableDelete", (toNode1____ == null) ? "[ERROR]" : toNode1____.attributeStringForName("cascadeDelete")},
                        {"RELATIONSHIP_RightTableCreate", (toNode1____ == null) ? "[ERROR]" : toNode1____.attributeStringForName("cascadeCreate")},
                        {"RELATIONSHIP_RightTableSort", (toNode1____ == null) ? "[ERROR]" : toNode1____.xmlStringByXPath("./SortList/@value")},
                        {"RELATIONSHIP_Predicates", String.Format("{0}", node.nodeArrayForPath("./JoinPredicateList/JoinPredicate").Count)},
                        {"RELATIONSHIP_SelfJoin", toname0FileName____ == toname1FileName____ && baseTable0____ == baseTable1____ ? "True" : "False"},
                        {"RELATIONSHIP_BrokenPredicates", relationshipFlag} };

                    break;

                
                
                // This variant reads the XML directly without sorting. It deliberately reports the
                // XML's LeftTable under the Right keys and RightTable under the Left keys. It
                // computes no base tables, remote files, self-join or predicate flags, so those
                // keys are absent from the result.
                case XMLQueryType.RelationshipB:
                
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"RELATIONSHIP_RightTable", node.xmlStringByXPath("./LeftTable/@name")},
                        {"RELATIONSHIP_RightTableDelete", node.xmlStringByXPath("./LeftTable/@cascadeDelete")},
                        {"RELATIONSHIP_RightTableCreate", node.xmlStringByXPath("./LeftTable/@cascadeCreate")},
                        {"RELATIONSHIP_RightTableSort", node.xmlStringByXPath("./LeftTable/SortList/@value")},
                        {"RELATIONSHIP_LeftTable", node.xmlStringByXPath("./RightTable/@name")},
                        {"RELATIONSHIP_LeftTableDelete", node.xmlStringByXPath("./RightTable/@cascadeDelete")},
                        {"RELATIONSHIP_LeftTableCreate", node.xmlStringByXPath("./RightTable/@cascadeCreate")},
                        {"RELATIONSHIP_LeftTableSort", node.xmlStringByXPath("./RightTable/SortList/@value")},
                        {"RELATIONSHIP_Predicates", String.Format("{0}", node.nodeArrayForPath("./JoinPredicateList/JoinPredicate").Count)} };
                   break;



                case XMLQueryType.FileReference:

                    // The path list holds one path per carriage-return-separated line. Each line
                    // is classified by the text before its first colon.
                    string pathList = node.attributeStringForName("pathList");
                    string[] pathArray = pathList.Split( new char[] {'\r'});
                    List<string> pathTypes = new List<string>();
                    foreach (string path in pathArray) {
                        string[] split = path.Split(new char[] {':'});

                        // Maps each path's prefix to a kind: "file" becomes Relative, "filemac"
                        // and "filewin" become Absolute, and "fmnet" becomes Remote. Anything
                        // else, including an empty line, becomes "[Unknown]". A list with a
                        // "file:" entry followed by an "fmnet:" entry yields Relative then Remote.
                        switch (split?[0]) {
                            case "file":
                                pathTypes.Add("Relative");
                                break;
                            case "filemac":
                            case "filewin":
                                pathTypes.Add("Absolute");
                                break;
                            case "fmnet":
                                pathTypes.Add("Remote");
                                break;
                            default:
                                pathTypes.Add("[Unknown]");
                                break;
                        }
                    }

                    // make Dictionary<string, string> mergedData
                    Dictionary<string, string> mergedData____ = new Dictionary<string, string>();
                    mergedData____.Add("COMMON_FMPID", node.attributeStringForName("id"));
                    // The same case serves every node routed here. Only an element named exactly
                    // "FileReference" is typed as FileMaker; any other element name is reported as
                    // ODBC.
                    mergedData____.Add("FILEREF_Type", (node.Name == "FileReference") ? "FileMaker" : "ODBC");
                    mergedData____.Add("FILEREF_Link", node.attributeStringForName("link"));
                    mergedData____.Add("FILEREF_PathList", pathList.returnlessString());
                    mergedData____.Add("FILEREF_PathRelative", pathTypes.Contains("Relative") ? "True" : "False");
                    mergedData____.Add("FILEREF_PathAbsolute", pathTypes.Contains("Absolute") ? "True" : "False");
                    mergedData____.Add("FILEREF_PathRemote", pathTypes.Contains("Remote") ? "True" : "False");
                    // Variable detection scans the raw, unsplit path list, so a variable reference
                    // in any of its lines sets the flag.
                    mergedData____.Add("FILEREF_PathVariable", FMPVariableScanner.locateFMPVariableReferences(pathList).Count > 0 ? "True" : "False");
                    mergedData____.Add("FILEREF_PathUNKNOWN", pathTypes.Contains("[Unknown]") ? "True" : "False");
                    // string.Split always returns at least one element, so pathTypes has at least
                    // one entry for any non-null path list and index 0 exists. FILEREF_PathPrimary
                    // is the kind of the first listed path.
                    mergedData____.Add("FILEREF_PathPrimary", pathTypes[0]);
                    mergedData____.Add("FILEREF_DSN", node.attributeStringForName("DSN"));
                    mergedData____.Add("FILEREF_PromptForLogin", node.attributeStringForName("promptForLogin"));
                    mergedData____.Add("FILEREF_UseSso", node.attributeStringForName("useSso"));
                    mergedData____.Add("FILEREF_SsoSPn", node.xmlStringByXPath("./ssoSpn"));
                    mergedData____.Add("FILEREF_Username", node.xmlStringByXPath("./Username/Calculation").returnlessString());
                    mergedData____.Add("FILEREF_Password", node.xmlStringByXPath("./Password/Calculation").returnlessString()); 
                    mergedData____.Add("FILEREF_filterTableName", node.xmlStringByXPath("./FilterTables/@tableName"));
                    mergedData____.Add("FILEREF_filterSchemaName", node.xmlStringByXPath("./FilterTables/@schemaName"));
                    mergedData____.Add("FILEREF_filterCatalogName", node.xmlStringByXPath("./FilterTables/@catalogName"));
                    mergedData____.Add("FILEREF_filterTypeBasedFilter", node.xmlStringByXPath("./FilterTables/@typeBasedFilter"));
                    mergedData____.Add("FILEREF_filterRetrieveTables", node.xmlStringByXPath("./FilterTables/@retrieveTables"));
                    mergedData____.Add("FILEREF_filterRetrieveViews", node.xmlStringByXPath("./FilterTables/@retrieveViews"));
                    mergedData____.Add("FILEREF_filterRetrieveSystemTables", node.xmlStringByXPath("./FilterTables/@retrieveSystemTables"));

                    // binding dictionary
                    mergeData = mergedData____;


                    break;

                // Table occurrences get no detail data here: a trace line is written and the empty
                // dictionary is returned.
                case XMLQueryType.TableOccurrence:
                    Trace.WriteLine("••••••••••••••••••••••••••  THIS SHOULDN'T BE RUNNING ANYMORE •••••••••••••••••••••••••• - DetailDataGenerator - detailDataForBrowserItem - TableOccurrence");
                    break;

                // Individual layout-object types are only traced here and return an empty
                // dictionary. Their detail data is built through layoutObjectArrayDetails instead.
                case XMLQueryType.LayoutObject:
                case XMLQueryType.LayoutObjectOther:
                case XMLQueryType.LayoutObjectField:
                case XMLQueryType.LayoutObjectGroupButton:
                case XMLQueryType.LayoutObjectLine:
                case XMLQueryType.LayoutObjectRect:
                case XMLQueryType.LayoutObjectRRect:
                case XMLQueryType.LayoutObjectOval:
                case XMLQueryType.LayoutObjectText:
                case XMLQueryType.LayoutObjectPortal:
                case XMLQueryType.LayoutObjectExternalObject:
                case XMLQueryType.LayoutObjectTabControl:
                case XMLQueryType.LayoutObjectTabPanel:
                case XMLQueryType.LayoutObjectSlideControl:
                case XMLQueryType.LayoutObjectSlidePanel:
                case XMLQueryType.LayoutObjectButtonObj:
                case XMLQueryType.LayoutObjectPopover:
                case XMLQueryType.LayoutObjectPopoverButton:
                case XMLQueryType.LayoutObjectButtonBar:
                case XMLQueryType.LayoutObjectGraphic:
                case XMLQueryType.LayoutObjectChart:
                case XMLQueryType.LayoutObjectWebViewer:
                    Trace.WriteLine("••••••••••••••••••••••••••  THIS SHOULDN'T BE RUNNING ANYMORE •••••••••••••••••••••••••• - DetailDataGenerator - detailDataForBrowserItem - LayoutObject");
                    break;

                // Custom theme styles receive fixed placeholder values: a zero object count and an
                // empty warning.
                case XMLQueryType.ThemeCustomStyle:
                    mergeData = new Dictionary<string, string>() {
                        {"THEMECUSTOMSTYLE_LayoutObjectCount", "0"}, 
                        {"THEMECUSTOMSTYLE_LayoutPartWarning", ""}
                       
                    }; 

                    break;

                // These types have no case body, so the result stays the empty dictionary created
                // at the top.
                case XMLQueryType.ThemeDefaultStyle:
                      
                    break;

                case XMLQueryType.StandardFunctions:
                     
                    break;
                    
                case XMLQueryType.PluginFunctions:
                      
                    break;

                // Custom functions get a new empty dictionary, which is equivalent to the initial
                // empty result.
                case XMLQueryType.CustomFunction:
                    
                    mergeData = new Dictionary<string, string>(){        
                    };

                    break;
 
                 case XMLQueryType.ScriptRules:
 
                     break;


                case XMLQueryType.Account:

                    // ACCOUNT_Active is "True" only when status is exactly "Active". Every other
                    // status, or no status at all, reports "False". The other values are copied
                    // from attributes and the Description child.
                    mergeData = new Dictionary<string, string>{
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"ACCOUNT_Active", (node.attributeStringForName("status") == "Active") ? ("True") : ("False")},
                        {"ACCOUNT_Type", node.attributeStringForName("managedBy")},
                        {"ACCOUNT_PrivilegeSet", node.attributeStringForName("privilegeSet")},
                        {"ACCOUNT_Description", node.xmlStringByXPath("./Description")},
                        {"ACCOUNT_EmptyPassword", node.attributeStringForName("emptyPassword")},
                        {"ACCOUNT_ChangePassword", node.attributeStringForName("changePasswordOnNextLogin")},

                    };

                    break;

                case XMLQueryType.PrivilegeSet:
                
                    string privilegeSetId = node.attributeStringForName("id");
                    string privilegeSetName = node.attributeStringForName("name");
                    // Finds active accounts by privilege-set name, not by id, using a sanitized
                    // XPath literal for the name. Extended privileges are found the other way
                    // round: matching PrivilegeSet entries by id, then climbing two levels from
                    // the entry to its ExtendedPrivilege element.
                    List<XmlNode> activeAccountArray = node.nodeArrayForPath("/FMPReport/File/AccountCatalog/Account[@privilegeSet=" + privilegeSetName.sanitizedXPath() + " and @status='Active']");
                    List<XmlNode> extendedPrivilegeArray = node.nodeArrayForPath("/FMPReport/File/ExtendedPrivilegeCatalog/ExtendedPrivilege/PrivilegeSetList/PrivilegeSet[@id='" + privilegeSetId + "']/../..");

                    // The menu setting and the record, script, layout and value-list access values
                    // are converted from camelCase to separate words. The creation flags, password
                    // and other attributes are copied as written.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"PRIVILEGESET_Description", node.attributeStringForName("comment")},
                        {"PRIVILEGESET_ActiveAccounts", activeAccountArray.ConvertAll<string>((obj) => {
                            return obj.attributeStringForName("name");
                        }).joinWithSeparator(", ")},
                        {"PRIVILEGESET_ActiveAccountsCount", String.Format("{0}", activeAccountArray.Count)},
                        {"PRIVILEGESET_AllowModifyPassword", node.attributeStringForName("allowModifyPassword")},
                        {"PRIVILEGESET_ManageExtended", node.attributeStringForName("managedExtended")},
                        {"PRIVILEGESET_IdleDisconnect", node.attributeStringForName("idleDisconnect")},
                        {"PRIVILEGESET_OverrideValidation", node.attributeStringForName("overrideValidationWarning")},
                        {"PRIVILEGESET_Exporting", node.attributeStringForName("exporting")},
                        {"PRIVILEGESET_Printing", node.attributeStringForName("printing")},
                        {"PRIVILEGESET_Menu", node.attributeStringForName("menu").camelCaseToWords()},
                        {"PRIVILEGESET_ManageAccounts", node.attributeStringForName("manageAccounts")},
                        {"PRIVILEGESET_RecordValue", node.xmlStringByXPath("./Records/@value").camelCaseToWords()},
                        {"PRIVILEGESET_ScriptValue", node.xmlStringByXPath("./Scripts/@value").camelCaseToWords()},
                        {"PRIVILEGESET_ScriptCreation", node.xmlStringByXPath("./Scripts/@allowCreation")},
                        {"PRIVILEGESET_LayoutValue", node.xmlStringByXPath("./Layouts/@value").camelCaseToWords()},
                        {"PRIVILEGESET_LayoutCreation", node.xmlStringByXPath("./Layouts/@allowCreation")},
                        {"PRIVILEGESET_ValueListValue", node.xmlStringByXPath("./ValueLists/@value").camelCaseToWords()},
                        {"PRIVILEGESET_ValueListCreation", node.xmlStringByXPath("./ValueLists/@allowCreation")},
                        {"PRIVILEGESET_DaysToPasswordExpire", node.attributeStringForName("passwordExpiry")},
                        {"PRIVILEGESET_PasswordMinLength", node.attributeStringForName("passwordMinLength")},
                        {"PRIVILEGESET_ExtendedPrivileges", extendedPrivilegeArray.ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator(", ")},
                    };
                    break;


                case XMLQueryType.ExtendedPrivilege:
                    
                    // The description comes from a helper that reads the node. The privilege-set
                    // names listed under this privilege are joined with ", ".
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"EXTENDEDPRIVILEGE_Description", FileMakerSpecificLogicData.descriptionForExtendedPrivilege(node)},
                        {"EXTENDEDPRIVILEGE_PrivilegeSets", node.nodeArrayForPath("./PrivilegeSetList/PrivilegeSet").ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator(", ")},
                    };
                    break;


                 case XMLQueryType.InboundAuthorization :     // so far identical code
                 case XMLQueryType.OutboundAuthorization:

                    // Inbound and outbound authorizations share this dictionary and differ only in
                    // AUTHFILES_Type, which is chosen from the query type rather than from the
                    // node.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"AUTHFILES_Type", (type == XMLQueryType.OutboundAuthorization) ? ("Outbound") : ("Inbound")}, 
                        {"AUTHFILES_AuthorizedBy", node.attributeStringForName("user")}, 
                        {"AUTHFILES_DateAuthorized", node.attributeStringForName("date")}, 
                        };
                      break;


                case XMLQueryType.CustomMenuSet:
                
                    // The same menu list feeds both the count and the ", "-joined names, so the
                    // two values always agree.
                    List<XmlNode> customMenuNodeArray = node.nodeArrayForPath("./CustomMenuList/CustomMenu");

                    // CUSTOMMENUSET_Default is "True" when the file's default custom menu set
                    // entry has this set's id and a non-empty name.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},    
                        {"CUSTOMMENUSET_Comment", node.xmlStringByXPath("./Comment")},
                        {"CUSTOMMENUSET_MenuCount", String.Format("{0}", customMenuNodeArray.Count)},
                        {"CUSTOMMENUSET_Menus", customMenuNodeArray.ConvertAll<string>((obj) => {
                            return obj.attributeStringForName("name");
                        }).joinWithSeparator(", ")},
                        {"CUSTOMMENUSET_Default", node.xmlStringByXPath("/FMPReport/File/Options/DefaultCustomMenuSet/CustomMenuSet[@id='" + fmpid + "']/@name") != "" ? ("True") : ("False")},
                    };

                    break;

                case XMLQueryType.MenuItem:

                    string subMenuItems = "";
                    string itemType = "";
                    // The separator test runs first, so an item flagged as both separator and
                    // submenu is reported as a Separator. Only submenu items look up the
                    // referenced menu and list its items' names.
                    if (node.attributeStringForName("isSeparatorItem") == "True") {
                        itemType = "Separator";
                    } else if (node.attributeStringForName("isSubMenuItem") == "True") {
                        itemType = "Submenu";

                        string referencedCustomMenuID = node.xmlStringByXPath("./CustomMenu/@id");
                        subMenuItems = node.nodeArrayForPath("/FMPReport/File/CustomMenuCatalog/CustomMenu[@id='" + referencedCustomMenuID + "']/MenuItemList/MenuItem").ConvertAll<string>((obj) => {
                            return FileMakerSpecificLogicData.nameOfMenuItemNode(obj);
                        }).joinWithSeparator(", ");
                    } else {
                        itemType = "Command";
                    }

                    // int.TryParse leaves 0 when the key or modifier attribute is missing or not
                    // numeric. A key of 0 means no shortcut, so the shortcut value stays "".
                    int hotnumber = 0;
                    int.TryParse(node.xmlStringByXPath("./Shortcut/@key"), out hotnumber);
                    int modifiernumber = 0;
                    int.TryParse(node.xmlStringByXPath("./Shortcut/@modifier"), out modifiernumber);

                    string hotkey = "";
                    if (hotnumber == 0) {
                        hotkey = "";
                    } else {
                        // The modifier is a bit mask, tested bit by bit in a fixed order. Example:
                        // modifier 5 (1 + 4) gives "Shift+Ctrl", followed by " + " and the key.
                        if (modifiernumber != 0) {
                            List<string> addendum = new List<string>();
                            if ((modifiernumber & 1) > 0) {
                                addendum.Add("Shift");
                            }
                            if ((modifiernumber & 2) > 0) {
                                addendum.Add("Caps Lock");
                            }
                            if ((modifiernumber & 4) > 0) {
                                addendum.Add("Ctrl");
                            }
                            if ((modifiernumber & 8) > 0) {
                                addendum.Add("Alt/Option");
                            }
                            if ((modifiernumber & 16) > 0) {
                                addendum.Add("Command");
                            }
                            hotkey += addendum.joinWithSeparator("+") + " + ";
                        }
                        // The key number is wrapped in a numeric character reference and
                        // HTML-decoded, which yields the character with that code. Example: key 65
                        // with modifier 5 becomes "Shift+Ctrl + A".
                        hotkey += WebUtility.HtmlDecode(String.Format( "&#{0};", hotnumber));
                    }

                 

                    // This dictionary has no COMMON_FMPID entry. The step text and install
                    // condition are copied as written, and the submenu item list is "" for
                    // anything but submenus.
                    mergeData = new Dictionary<string, string> {
                        {"CUSTOMMENUITEM_Type", itemType},
                        {"CUSTOMMENUITEM_InstallWhen", node.xmlStringByXPath("./Conditions/Install/Calculation")},
                        {"CUSTOMMENUITEM_SubMenuItems", subMenuItems},
                        {"CUSTOMMENUITEM_Shortcut", hotkey},  
                        {"CUSTOMMENUITEM_Step", node.xmlStringByXPath("./Step/StepText")},  

                    };

                                



                    break;

                case XMLQueryType.CustomMenu:

                    string customMenuID = node.attributeStringForName("id");

                    // Finds the menu sets that use this menu by matching CustomMenu references by
                    // id and then climbing two levels to each CustomMenuSet.
                    List<XmlNode> usingMenuSetArray = node.nodeArrayForPath("/FMPReport/File/CustomMenuSetCatalog/CustomMenuSet/CustomMenuList/CustomMenu[@id='" + customMenuID + "']/../..");

                    List<XmlNode> menuItemsArray = node.nodeArrayForPath("./MenuItemList/MenuItem");

                    // The mode and platform lists are built in a fixed order, Browse, Find,
                    // Preview and then Mac, Windows. Each entry is included only when its option
                    // is exactly "True".
                    List<string> validatingModesArray = new List<string>();
                    if (node.xmlStringByXPath("./Options/@browseMode") == "True") {
                        validatingModesArray.Add("Browse");
                    }
                    if (node.xmlStringByXPath("./Options/@findMode") == "True") {
                        validatingModesArray.Add("Find");
                    }
                    if (node.xmlStringByXPath("./Options/@previewMode") == "True") {
                        validatingModesArray.Add("Preview");
                    }


                    List<string> platformsArray = new List<string>();
                    if (node.xmlStringByXPath("./Options/@macPlatform") == "True") {
                        platformsArray.Add("Mac");
                    }
                    if (node.xmlStringByXPath("./Options/@winPlatform") == "True") {
                        platformsArray.Add("Windows");
                    }


                    // The menu item names come from the same helper the MenuItem case uses for
                    // submenus, so both listings name items the same way.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},    
                        {"CUSTOMMENU_Comment", node.xmlStringByXPath("./Comment")},
                        {"CUSTOMMENU_BaseMenuName", node.xmlStringByXPath("./BaseMenu/@name")},
                        {"CUSTOMMENU_DisplayTitle", node.xmlStringByXPath("./Title/Calculation")},
                        {"CUSTOMMENU_MenuSets", usingMenuSetArray.ConvertAll<string>((obj) => {
                            return obj.xmlStringByXPath("./@name");
                        }).joinWithSeparator(", ")},
                        {"CUSTOMMENU_MenuItems", menuItemsArray.ConvertAll<string>((obj) => {
                            return FileMakerSpecificLogicData.nameOfMenuItemNode(obj);
                        }).joinWithSeparator(", ")},
                        {"CUSTOMMENU_MenuItemCount", String.Format("{0}", menuItemsArray.Count)},
                        {"CUSTOMMENU_Modes", validatingModesArray.joinWithSeparator(", ")},
                        {"CUSTOMMENU_Platforms", platformsArray.joinWithSeparator(", ")},
                       
                    
                        {"CUSTOMMENU_InstallCalc", node.xmlStringByXPath("./Conditions/Install/Calculation")}

                    };

                    break;

                case XMLQueryType.ValueList:
                case XMLQueryType.ValueListField:
                case XMLQueryType.ValueListRemote:

                    string valueListSource = node.xmlStringByXPath("./Source/@value");
                    // Custom values are quoted and every CR or LF becomes a quoted ", " separator.
                    // Example: "Yes" CR "No" becomes "Yes", "No" with each value in quotes.
                    string valueListValues = "\"" + (node.xmlStringByXPath("./CustomValues/Text")).Replace("\r", "\", \"").Replace("\n", "\", \"") + "\"";
                                
                    string valueListReference = "";
                    // The presence of a SecondaryField element switches the text to the two-field
                    // form "Fields: "T::a" and "T::b"". Otherwise only the primary field is shown.
                    if (node.xmlNodeByXPath("./SecondaryField") != null) {
                        valueListReference = "Fields: " + "\"" + node.xmlStringByXPath("./PrimaryField/Field/@table") + "::" + node.xmlStringByXPath("./PrimaryField/Field/@name") + "\"" + " and " + "\"" + node.xmlStringByXPath("./SecondaryField/Field/@table") + "::" + node.xmlStringByXPath("./SecondaryField/Field/@name") + "\"";
                    } else {
                        valueListReference = "Field: " + "\"" + node.xmlStringByXPath("./PrimaryField/Field/@table") + "::" + node.xmlStringByXPath("./PrimaryField/Field/@name") + "\"";
                    }
                
                
   
                    string valueListName = node.xmlStringByXPath("./External/ValueList/@name");
                    // A missing external list name is shown as a placeholder so the external
                    // description never shows an empty pair of quotes for the list.
                    string valueListName2 = valueListName == "" ? " < Value List Missing> " : valueListName;
                    string valueListFilename = node.xmlStringByXPath("./ External / FileReference / @name");
                    string valueListExternal = "List: " + "\"" + valueListName2 + "\"" + ", " + "File: " + "\"" + valueListFilename + "\"";
                    

                
                    
                    // All three descriptions are computed, but each one is emitted only when the
                    // source value matches: Custom values, Field reference or External list. The
                    // other two keys hold "".
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"VALUELIST_Source", node.xmlStringByXPath("./Source/@value")},                          
                        {"VALUELIST_Values", (valueListSource == "Custom") ? (valueListValues) : ("")}, 
                        {"VALUELIST_Reference", (valueListSource == "Field") ? (valueListReference) : ("")},
                        {"VALUELIST_External", (valueListSource == "External") ? (valueListExternal) : ("")},
                    };

                    break;

                


                // Every field-like type, shadow or not, goes through one handler. The handler
                // reads type, storage, validation and auto-enter details from the Field element.
                case XMLQueryType.TableFieldTextSHADOW:
                case XMLQueryType.TableFieldNumberSHADOW:
                case XMLQueryType.TableFieldDateSHADOW:
                case XMLQueryType.TableFieldTimeSHADOW:
                case XMLQueryType.TableFieldTimeStampSHADOW:
                case XMLQueryType.TableFieldCalculationSHADOW:
                case XMLQueryType.TableFieldSummarySHADOW:
                case XMLQueryType.TableFieldContainerSHADOW:
                case XMLQueryType.TableFieldSHADOW:
                case XMLQueryType.TableFieldText:
                case XMLQueryType.TableFieldNumber:
                case XMLQueryType.TableFieldDate:
                case XMLQueryType.TableFieldTime:
                case XMLQueryType.TableFieldTimeStamp:
                case XMLQueryType.TableFieldCalculation:
                case XMLQueryType.TableFieldSummary:
                case XMLQueryType.TableFieldContainer:
                case XMLQueryType.FieldReference:
                case XMLQueryType.TableFields_RelationshipGraphReferences:
                case XMLQueryType.TableField: 

                    string fieldDataType = node.attributeStringForName("dataType");
                    string fieldType = node.attributeStringForName("fieldType");
                    // The table name is taken two levels up, from the element that contains this
                    // field's catalog.
                    string fieldTableName = node.xmlStringByXPath("./../../@name");
                    string fieldDataTypeFMPaccurate = FileMakerSpecificLogicData.fileMakerMetaFieldType(fieldDataType, fieldType);
                    string shadowType = node.xmlStringByXPath("./@shadowType");

                    // Auto-entry kinds are collected in a fixed order and joined with "/". A
                    // serial field with an auto-enter calculation reads "Serial/Calculation". An
                    // AutoEnter value attribute is inserted as its raw text.
                    List<string> autoEnterTypeArray = new List<string>();
                    if (node.xmlStringByXPath("./AutoEnter/Serial/@generate") != "") {
                        autoEnterTypeArray.Add("Serial");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@value") != "") {
                        autoEnterTypeArray.Add(node.xmlStringByXPath("./AutoEnter/@value"));
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@lookup") == "True") {
                        autoEnterTypeArray.Add("Lookup");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@calculation") == "True") {
                        autoEnterTypeArray.Add("Calculation");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@furigana") == "True") {
                        autoEnterTypeArray.Add("Furigana");
                    }

                    // Validation kinds follow the same pattern. A strict data type is added as
                    // "Strictly " plus its value, for example "Strictly Numeric".
                    List<string> validationTypeArray = new List<string>();
                    if (node.xmlStringByXPath("./Validation/@maxLength") == "True") {
                        validationTypeArray.Add("Max Length");
                    }
                    if (node.xmlStringByXPath("./Validation/@valuelist") == "True") {
                        validationTypeArray.Add("Value List");
                    }
                    if (node.xmlStringByXPath("./Validation/@calculation") == "True") {
                        validationTypeArray.Add("Calculation");
                    }
                    if (node.xmlStringByXPath("./Validation/StrictDataType/@value") != "") {
                        validationTypeArray.Add("Strictly " + node.xmlStringByXPath("./Validation/StrictDataType/@value"));
                    }
                    if (node.xmlStringByXPath("./Validation/NotEmpty/@value") == "True") {
                        validationTypeArray.Add("Not Empty");
                    }
                    if (node.xmlStringByXPath("./Validation/Unique/@value") == "True") {
                        validationTypeArray.Add("Unique");
                    }
                    if (node.xmlStringByXPath("./Validation/Existing/@value") == "True") {
                        validationTypeArray.Add("Existing");
                    }
                
                    // Storage is described only for Binary fields: no remote storage type means
                    // "Internal", otherwise the type text is shown. Non-binary fields get "".
                    string containerStorageType = node.xmlStringByXPath("./Storage/Remote/@type"); 
                    string containerStorageDesc = "";
                    if (fieldDataType == "Binary") {
                        containerStorageDesc = (containerStorageType == String.Empty) ? ("Internal") : (containerStorageType);
                    }

                    // The fewer-folders option is rated only when it is set and the file has an
                    // Options element. The file's minimum allowed version is compared with 21.1: a
                    // value that converts to 20 gives "Red", and 21.1 or higher gives "Purple".
                    string containerFewerFolders = node.xmlStringByXPath("./Storage/Remote/@withFewerFolders"); 
                    string containerFewerFoldersFlag = "";
                    if (containerFewerFolders == "True") {
                        XmlNode optionsNodeForContainerFewerFolders = node.xmlNodeByXPath("/FMPReport/File/Options");
                        if (optionsNodeForContainerFewerFolders != null) {
                            string minimumAllowed = optionsNodeForContainerFewerFolders.xmlStringByXPath("./OnOpen/MinimumAllowedVersion/@name");

                            Double minAsDouble = minimumAllowed.castToDouble();

                            containerFewerFoldersFlag = (minimumAllowed.castToDouble() < 21.1) ? "Red" : "Purple";

                        }
                    }

                    // TABLEFIELD_Repetitions is blank for a single repetition and shows the count
                    // otherwise. TABLEFIELD_UnstoredCalc is "False" when results are stored or the
                    // field is not Calculated, and "True" only for a calculated field without
                    // stored results.
                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"TABLEFIELD_TableName", fieldTableName},
                        {"TABLEFIELD_FMPFieldType", fieldDataTypeFMPaccurate},
                        {"TABLEFIELD_FieldType", FileMakerSpecificLogicData.fileMakerBaseFieldType(fieldType, shadowType)},
                        {"TABLEFIELD_DataType", fieldDataType},
                        {"TABLEFIELD_Comment", node.xmlStringByXPath("./Comment")},
                        {"TABLEFIELD_HasDisplayNames", node.xmlStringByXPath("./DisplayNames/@enable")},
                        {"TABLEFIELD_DisplayNamesCalc", node.xmlStringByXPath("./DisplayNames/Calculation")},
                        {"TABLEFIELD_DDLAnnotation", node.xmlStringByXPath("./Annotation/Text")},
                        {"TABLEFIELD_Indexed", node.xmlStringByXPath("./Storage/@index")},
                        {"TABLEFIELD_IndexStored", node.xmlStringByXPath("./Storage/@autoIndex")},
                        {"TABLEFIELD_IndexLanguage", node.xmlStringByXPath("./Storage/@indexLanguage")},
                        {"TABLEFIELD_Serial", (node.xmlNodeByXPath("./AutoEnter/Serial") != null) ? ("True") : ("False")},
                        {"TABLEFIELD_AutoEntry", autoEnterTypeArray.joinWithSeparator("/")},                         
                        {"TABLEFIELD_Validation", validationTypeArray.joinWithSeparator("/")},                       
                        {"TABLEFIELD_Global", node.xmlStringByXPath("./Storage/@global")},
                        {"TABLEFIELD_Repetitions", node.xmlStringByXPath("./Storage/@maxRepetition") == "1" ? "" : node.xmlStringByXPath("./Storage/@maxRepetition")},
                        {"TABLEFIELD_UnstoredCalc", node.xmlStringByXPath("./Storage/@storeCalculationResults") == "True" ? "False" : fieldType != "Calculated" ? "False" : "True"},
                        {"TABLEFIELD_CalcDef", node.xmlStringByXPath("./Calculation")},
                        {"TABLEFIELD_AutoCalcDef", node.xmlStringByXPath("./AutoEnter/Calculation")},
                        {"TABLEFIELD_ValidationDef", node.xmlStringByXPath("./Validation/Calculation")},
                        {"TABLEFIELD_Container_Storage", containerStorageDesc},
                        {"TABLEFIELD_Container_FewerFiles", containerFewerFoldersFlag}                       
                        
                    };

                    // Watched functions are scanned across every Chunk in the field, covering its
                    // calculation, auto-enter and validation formulas together.
                    mergeData = mergeData.union<string>(detailDataForWatchedFunctions(node));

                    break;

                 // The switch body forms one scope, so the locals declared in the previous section
                 // are visible here and are only reassigned. Each one must be assigned in this
                 // section before it is read. The result is a smaller key set plus the serial's
                 // next value, increment and generate mode, with no watched-function merge.
                 case XMLQueryType.SerializedField:

                    fieldDataType = node.attributeStringForName("dataType");
                    fieldType = node.attributeStringForName("fieldType");
                    fieldTableName = node.xmlStringByXPath("./../../@name");
                    fieldDataTypeFMPaccurate = FileMakerSpecificLogicData.fileMakerMetaFieldType(fieldDataType, fieldType);
                    
                    autoEnterTypeArray = new List<string>();
                    if (node.xmlStringByXPath("./AutoEnter/Serial/@generate") != "") {
                        autoEnterTypeArray.Add("Serial");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@value") != "") {
                        autoEnterTypeArray.Add(node.xmlStringByXPath("./AutoEnter/@value"));
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@lookup") == "True") {
                        autoEnterTypeArray.Add("Lookup");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@calculation") == "True") {
                        autoEnterTypeArray.Add("Calculation");
                    }
                    if (node.xmlStringByXPath("./AutoEnter/@furigana") == "True") {
                        autoEnterTypeArray.Add("Furigana");
                    }

                  

                    mergeData = new Dictionary<string, string> {
                        {"COMMON_FMPID", node.attributeStringForName("id")},
                        {"TABLEFIELD_TableName", fieldTableName},
                        {"TABLEFIELD_FMPFieldType", fieldDataTypeFMPaccurate},                     
                        {"TABLEFIELD_Comment", node.xmlStringByXPath("./Comment")},
                       
                        {"TABLEFIELD_Indexed", node.xmlStringByXPath("./Storage/@index")},
                        {"TABLEFIELD_IndexStored", node.xmlStringByXPath("./Storage/@autoIndex")},
                      
                        {"TABLEFIELD_Global", node.xmlStringByXPath("./Storage/@global")},
                        {"TABLEFIELD_Repetitions", node.xmlStringByXPath("./Storage/@maxRepetition") == "1" ? "" : node.xmlStringByXPath("./Storage/@maxRepetition")},

                        {"TABLEFIELD_SerialNext", node.xmlStringByXPath("./AutoEnter/Serial/@nextValue")},
                        {"TABLEFIELD_SerialIncrement", node.xmlStringByXPath("./AutoEnter/Serial/@increment")},
                        {"TABLEFIELD_SerialGenerate", node.xmlStringByXPath("./AutoEnter/Serial/@generate")},
                        {"TABLEFIELD_AutoEntry", autoEnterTypeArray.joinWithSeparator("/")},                         

                    };

                
                    break;

                
                case XMLQueryType.Reference:

                    // A generic reference is described by its file name, a full element path and
                    // the nearest recognised ancestor kind.
                    mergeData = new Dictionary<string, string>{
                       {"TABLEFIELDREFERENCE_File", node.xmlStringByXPath("/FMPReport/File/@name")},
                        {"TABLEFIELDREFERENCE_Location", locationForGenericReference(node)},  
                        {"TABLEFIELDREFERENCE_Description", descriptionForGenericReference(node)}, 
                    };
                    break;

                case XMLQueryType.TableField_Reference:
                    
                    // Table-field references use the catalog-aware helpers for both entries. These
                    // produce labels such as "Script: name" instead of raw element paths.
                    mergeData = new Dictionary<string, string>{
                       {"TABLEFIELDREFERENCE_File", node.xmlStringByXPath("/FMPReport/File/@name")},
                        {"TABLEFIELDREFERENCE_Location", locationForTableFieldReference(node)},  
                        {"TABLEFIELDREFERENCE_Description", descriptionForTableFieldReference(node)}, 
                    };

                    break;


               
                
                
                

                 
                default:
                    break;


                }
            }


            // Cases that only trace or have empty bodies leave mergeData as the empty dictionary
            // created before the switch.
            return mergeData;

        }
        
        /// <summary>
        /// Returns the element name of the closest node, starting from the node itself, that is one
        /// of the recognised kinds, or "" when none is found.
        /// </summary>
        string descriptionForGenericReference(XmlNode node) {

            List<XmlNode> ancestorNodeArray = node.nodeArrayForPath("ancestor-or-self::*");
            // The ancestor list is reversed so the nearest element is checked first. Example: a
            // Chunk inside a Field inside a BaseTable returns "Field", not "BaseTable".
            ancestorNodeArray.Reverse();
            foreach (XmlNode obj_node in ancestorNodeArray) {
                string obj_node_name = obj_node.Name;
                switch (obj_node_name) {
                    
                    case "Layout":
                    case "Object":
                    case "BaseTable":
                    case "MenuItem":
                    case "CustomMenu":
                    case "CustomMenuSet":
                    case "PrivilegeSet":
                    case "Relationship":
                    case "Account":
                    case "Options":
                    case "ExtendedPrivilegeSet":
                    case "Theme":
                    case "Style":
                    case "Table":
                        return obj_node_name;
                    



                    // Field is handled in its own case but returns the name like the others.
                    case "Field":
                        return obj_node_name;
                    default:
                        break;
                    }

            }
            return "";
        }

        string locationForGenericReference(XmlNode node) {

            // Builds a path from the root down to the node itself. Each step is the element name,
            // with ":" and the name attribute added when present. Example:
            // "FMPReport/File:Sales/ScriptCatalog/Script:Start/StepList/Step".
            List<XmlNode> ancestorNodeArray = node.nodeArrayForPath("ancestor-or-self::*");
            List<string> elementStringArray = new List<string>();
            foreach (XmlNode obj_node in ancestorNodeArray) {
                string obj_node_name = obj_node.xmlStringByXPath("./@name");
                if (obj_node_name == "") {
                    elementStringArray.Add(obj_node.Name);
                } else {
                    elementStringArray.Add(obj_node.Name + ":" + obj_node_name);
                }
            }
            return elementStringArray.joinWithSeparator("/");
        }

        /// <summary>
        /// Picks a label by the first catalog found among the node's ancestors, checked in a fixed
        /// priority order: scripts, layouts, relationships, base tables, custom menus, privileges,
        /// value lists. The label then names the owning item inside that catalog.
        /// </summary>
        String descriptionForTableFieldReference(XmlNode node) {

            // The sentinel text doubles as the fallback: if it survives every branch, the ancestor
            // element names are appended in brackets so the row still shows where the reference
            // lives.
            String descriptionForGenericReference = "location...";

            List<XmlNode> ancestorNodeArray = node.nodeArrayForPath("ancestor::*");
            List<string> ancestorNameArray = new List<string>();
            foreach (XmlNode obj_node in ancestorNodeArray) {
                ancestorNameArray.Add(obj_node.Name);
            }

            if (ancestorNameArray.Contains("ScriptCatalog")) {    // ancestor of step

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Script")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Script: " + ancestorNode.xmlStringByXPath("./@name");
                }

            } else if (ancestorNameArray.Contains("LayoutCatalog")) {

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Layout")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Layout: " + ancestorNode.xmlStringByXPath("./@name");
                }
              
            } else if (ancestorNameArray.Contains("RelationshipGraph")) {

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Relationship")?[0];
                if (ancestorNode != null) {
                    // Relationships are labelled by their two table names joined by an arrow
                    // symbol, in the order the XML writes them.
                    descriptionForGenericReference = "Relationship: " + ancestorNode.xmlStringByXPath("./LeftTable/@name") + " " + DisplayArrows.BasicRight + " " + ancestorNode.xmlStringByXPath("./RightTable/@name");
                }
            
            } else if (ancestorNameArray.Contains("BaseTableCatalog")) {
    
                XmlNode ancestorNodeBaseTable = node.nodeArrayForPath("ancestor::BaseTable")?[0];
                XmlNode ancestorNodeField = node.nodeArrayForPath("ancestor::Field")?[0];
                // The base-table label is set only when both the BaseTable and the Field ancestors
                // are found. It reads "Field Definitions: Table::Field".
                if (ancestorNodeBaseTable != null && ancestorNodeField != null) {
                    descriptionForGenericReference = "Field Definitions: " + ancestorNodeBaseTable.xmlStringByXPath("./@name") + "::" + ancestorNodeField.xmlStringByXPath("./@name");
                }
                
            } else if (ancestorNameArray.Contains("CustomMenuCatalog")) {
            
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::CustomMenu")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Custom Menu: " + ancestorNode.xmlStringByXPath("./@name");
                }
            
            } else if (ancestorNameArray.Contains("PrivilegesCatalog")) {
                
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::PrivilegeSet")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Privilege Set: " + ancestorNode.xmlStringByXPath("./@name");
                }
                
            } else if (ancestorNameArray.Contains("ValueListCatalog")) {
                
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::ValueList")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Value List: " + ancestorNode.xmlStringByXPath("./@name");
                }
            }
            
            // Example fallback: "location...     ( FMPReport / File / OptionsCatalog )" — the
            // ancestor names joined with " / ".
            if (descriptionForGenericReference == "location...") {
                descriptionForGenericReference += "     ( " + ancestorNameArray.joinWithSeparator(" / ") + " )";
            }            
            
            return descriptionForGenericReference;
         
        }


        /// <summary>
        /// Same catalog priority and labels as descriptionForTableFieldReference. The only
        /// difference is the fallback, which joins ancestor names with "/" without spaces.
        /// </summary>
        String locationForTableFieldReference(XmlNode node) {

            String descriptionForGenericReference = "location...";

            List<XmlNode> ancestorNodeArray = node.nodeArrayForPath("ancestor::*");
            List<string> ancestorNameArray = new List<string>();
            foreach (XmlNode obj_node in ancestorNodeArray) {
                ancestorNameArray.Add(obj_node.Name);
            }

            if (ancestorNameArray.Contains("ScriptCatalog")) {    // ancestor of step

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Script")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Script: " + ancestorNode.xmlStringByXPath("./@name");
                }

            } else if (ancestorNameArray.Contains("LayoutCatalog")) {

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Layout")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Layout: " + ancestorNode.xmlStringByXPath("./@name");
                }
              
            } else if (ancestorNameArray.Contains("RelationshipGraph")) {

                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::Relationship")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Relationship: " + ancestorNode.xmlStringByXPath("./LeftTable/@name") + " " + DisplayArrows.BasicRight + " " + ancestorNode.xmlStringByXPath("./RightTable/@name");
                }
            
            } else if (ancestorNameArray.Contains("BaseTableCatalog")) {
    
                XmlNode ancestorNodeBaseTable = node.nodeArrayForPath("ancestor::BaseTable")?[0];
                XmlNode ancestorNodeField = node.nodeArrayForPath("ancestor::Field")?[0];
                if (ancestorNodeBaseTable != null && ancestorNodeField != null) {
                    descriptionForGenericReference = "Field Definitions: " + ancestorNodeBaseTable.xmlStringByXPath("./@name") + "::" + ancestorNodeField.xmlStringByXPath("./@name");
                }
                
            } else if (ancestorNameArray.Contains("CustomMenuCatalog")) {
            
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::CustomMenu")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Custom Menu: " + ancestorNode.xmlStringByXPath("./@name");
                }
            
            } else if (ancestorNameArray.Contains("PrivilegesCatalog")) {
                
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::PrivilegeSet")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Privilege Set: " + ancestorNode.xmlStringByXPath("./@name");
                }
                
            } else if (ancestorNameArray.Contains("ValueListCatalog")) {
                
                XmlNode ancestorNode = node.nodeArrayForPath("ancestor::ValueList")?[0];
                if (ancestorNode != null) {
                    descriptionForGenericReference = "Value List: " + ancestorNode.xmlStringByXPath("./@name");
                }
            }
            
            // Unchanged sentinel means no catalog branch produced a label; the ancestor chain is
            // appended with a plain "/" separator.
            if (descriptionForGenericReference == "location...") {
                descriptionForGenericReference += "     ( " + ancestorNameArray.joinWithSeparator("/") + " )";
            }            
            
            return descriptionForGenericReference;
        }

        /// <summary>
        /// Reports whether the node's calculations use any function in each of six
        /// preference-defined lists. It returns "True" or "False" per list when function chunks
        /// exist, and "" for all six when there are none.
        /// </summary>
        public Dictionary<string, string> detailDataForWatchedFunctions(XmlNode node) {
            
            Dictionary<string, string> mergeData = new Dictionary<string, string>();


            // Collects both built-in and custom function reference chunks anywhere under the node.
            List<XmlNode> functionRefChunksInThisStep = node.nodeArrayForPath(".//Chunk[@type='FunctionRef'] | .//Chunk[@type='CustomFunctionRef']");
            if (functionRefChunksInThisStep.Count > 0) {
                
                // Chunk texts go into a set, so repeated uses of the same function count once
                // before the intersection tests.
                HashSet<string> setOfStringsFromFunctionRefChunks = new HashSet<string>((functionRefChunksInThisStep.ConvertAll((obj) => {
                    return obj.GetInnerText();
                })));



                // The preference lists are prepared lazily on first need: an empty prepared
                // dictionary triggers preparation. A list that is still missing afterwards simply
                // reports "False".
                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.Count == 0) {
                    PreferenceManager.prepFunctionPreferences();
                }

                string flag1 = "";
                string flag2 = "";
                string flag3 = "";
                string flag4 = "";
                string flag5 = "";
                string flag6 = "";
                // Each flag is "True" when at least one referenced function name is also in that
                // preference list. Example: a step using Get ( ScriptParameter ) matches when that
                // name is in the GetScriptParameter list.
                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.UserDefined1)) {

                    flag1 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.UserDefined1]));
                } else {
                    flag1 = "False";
                }

                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.UserDefined2)) {

                    flag2 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.UserDefined2]));
                } else {
                    flag2 = "False";
                }

                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.GetScriptResult)) {

                    flag3 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.GetScriptResult]));
                } else {
                    flag3 = "False";
                }

                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.GetScriptParameter)) {

                    flag4 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.GetScriptParameter]));
                } else {
                    flag4 = "False";
                }

                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.ExecuteSQL)) {

                    flag5 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.ExecuteSQL]));
                } else {
                    flag5 = "False";
                }

                if (PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag.ContainsKey(PrefKey.Evaluate)) {

                    flag6 = compareSets(setOfStringsFromFunctionRefChunks, new HashSet<string>(PreferenceManager.preferencesPreppedAdditionalFunctionsToFlag[PrefKey.Evaluate]));
                } else {
                    flag6 = "False";
                }
                

                // make Dictionary<string, string> mergedData
                String functionRefChunksInThisStepCount = String.Format("{0}", functionRefChunksInThisStep.Count);
                // Flag order does not follow key order: flag4, from the GetScriptParameter list,
                // feeds TakesParameters, and flag3, from the GetScriptResult list, feeds
                // TakesResults.
                Dictionary<string, string> mergedData = new Dictionary<string, string>(){
                    {"SCRIPT_TakesParameters", flag4},  
                    {"SCRIPT_TakesResults", flag3},  
                    {"SCRIPT_ExecuteSQL", flag5},
                    {"SCRIPT_Evaluate", flag6},  
                    {"SCRIPT_UserDefined1", flag1},
                    {"SCRIPT_UserDefined2", flag2},
                    };

                // binding dictionary
                mergeData = mergedData;
            } else {
                // Blank values, rather than "False", mark nodes with no function references at
                // all. This keeps them apart from nodes whose references match no watched list.
                mergeData = new Dictionary<string, string>(){
                    {"SCRIPT_TakesParameters", ""}, 
                    {"SCRIPT_TakesResults", ""}, 
                    {"SCRIPT_ExecuteSQL", ""},
                    {"SCRIPT_Evaluate", ""}, 
                    {"SCRIPT_UserDefined1", ""},
                    {"SCRIPT_UserDefined2", ""},
                    };


            }

            return mergeData;
        }

        /// <summary>
        /// Returns "True" when the two sets share at least one element and "False" otherwise.
        /// </summary>
        String compareSets ( HashSet<string> set1, HashSet<string> set2) {
            
            // IntersectWith changes the set it is called on, so the first set is copied first.
            // This leaves the caller's set of chunk texts intact for the next comparison.
            HashSet<string> newSet = new HashSet<string>(set1);
            newSet.IntersectWith(set2);

            if (newSet.Count > 0) { 
                return "True";
            }
            return "False";

  
        }

        /// <summary>
        /// Every result has the same three keys. "detail" starts as the element name and is
        /// replaced by a friendlier label for known elements. "location" is filled only for
        /// file-level triggers, and "AGGREGATE_FileName" is always set at the end.
        /// </summary>
        internal Dictionary<string, string> generateDetailsForSearchResult(XmlNode node) {
           
            Dictionary<string, string> mergedDictionary = new Dictionary<string, string>() {
                {"detail", ""}, 
                {"location", ""},
                {"AGGREGATE_FileName", ""},
            };

            string nodeName = node.Name;

            if (nodeName != null) {
                mergedDictionary["detail"] = nodeName;
            }

            switch (nodeName) {
                case "Object":

                    string objectLayoutType = node.xmlStringByXPath("./@type");
                    string objectExternalType = node.xmlStringByXPath("./ExternalObj/@typeID");
                    // The layout object label is derived from the object type, plus the external
                    // object type id for external objects.
                    mergedDictionary["detail"] = "Layout Object: " + FileMakerSpecificLogicData.layoutObjectDescriptionForLayoutObjectType(objectLayoutType, objectExternalType);
                    break;

                case "HideCondition":
                    mergedDictionary["detail"] = "Hide Condition: " + node.xmlStringByXPath("./DisplayCalculation").returnlessString();
                    break;

                case "NumFormat":
                    mergedDictionary["detail"] = "Number Formatting";
                    break; 

                case "Condition":

                    // The item number is the index of the parent element, which is the
                    // conditional-formatting item that holds this condition.
                    mergedDictionary["detail"] = String.Format("Conditional Formatting: Item {0}", node.SYTERIAParent().Index());
                    break;

                case "Step":
                    // A step whose parent is a button object is a button action and is shown with
                    // its step text. Any other step is labelled by its corrected position in its
                    // script.
                    if (node.SYTERIAParent().Name == "ButtonObj") {
                        mergedDictionary["detail"] = "Button Action: " + node.xmlStringByXPath("./ StepText");
                    } else {
                        mergedDictionary["detail"] = String.Format("Script Step: Step {0}", node.indexCorrected());
                    }
                    break;

                case "Script":
                    // A Script element under a Trigger is labelled as a trigger script; elsewhere
                    // it keeps its element name.
                    if (node.SYTERIAParent().Name == "Trigger") {
                        mergedDictionary["detail"] = "Script Trigger Script / Parameter";
                    } else {
                        mergedDictionary["detail"] = nodeName;
                    }
                    break;

                case "Calculation":
                    // A Calculation directly under a Condition gets the same trigger label as
                    // scripts under triggers; any other calculation keeps its element name.
                    if (node.SYTERIAParent().Name == "Condition") {
                        mergedDictionary["detail"] = "Script Trigger Script / Parameter";
                    } else {
                        mergedDictionary["detail"] = nodeName;
                    }
                    break;

                case "AutoEnter":
                    mergedDictionary["detail"] = "Auto-Enter";
                    break;

                case "ActiveSegmentCalc":
                    mergedDictionary["detail"] = "Active Segment Calculation";
                    break;

                case "Data":
                    mergedDictionary["detail"] = "Text Label";
                    break;

                case "LabelCalc":
                    mergedDictionary["detail"] = "Button Label";
                    break;

                case "PlaceholderText":
                    mergedDictionary["detail"] = "Placeholder Text";
                    break;

                case "TriggerText":
                    mergedDictionary["detail"] = "Script Trigger Script / Parameter";
                    break;

                // These file-level trigger events also set "location", the only case that fills
                // it.
                case "OnWindowClose":
                case "OnFirstWindowOpen":
                case "OnLastWindowClose":
                case "OnWindowOpen":
                case "OnFileAVPlayerChange":
                case "OnWindowTransaction":
                    mergedDictionary["detail"] = "Trigger";
                    mergedDictionary["location"] = "File Options: Script Triggers";
                    break;

                case "CustomFunction":
                    mergedDictionary["detail"] = "Custom Function";
                    break;

                case "Chunk":
                    if (node.SYTERIAParent().Name == "Condition") {
                        // A chunk inside a condition climbs three parents from its direct parent
                        // to reach the conditional-formatting item whose index is shown.
                        mergedDictionary["detail"] = String.Format("Conditional Formatting: Item {0}", node.SYTERIAParent().SYTERIAParent().SYTERIAParent().Index());
                    } else {
                        mergedDictionary["detail"] = "Calculation";
                    }
                        
                    break;

                case "Table":
                    mergedDictionary["detail"] = "Table Occurrence";
                    break;

                

                case "Layout":
                    // A Layout element is relabelled only when it is the target of a step;
                    // otherwise "detail" keeps the plain element name.
                    if (node.SYTERIAParent().Name == "Step") {
                        mergedDictionary["detail"] = "Target Layout";
                    }
                    break;


                case "MenuItem":
                    mergedDictionary["detail"] = "Custom Menu Item";

                    break;

                case "CustomMenu":
                    mergedDictionary["detail"] = "Custom Menu";
                    break;

                
                default:
                        break;
            }

            // Runs after the switch, so every result carries the report's file name whatever the
            // node type.
            mergedDictionary["AGGREGATE_FileName"] = node.xmlStringByXPath("/FMPReport/File/@name");

            
            return mergedDictionary;
        }

        
        /// <summary>
        /// Refills the detail data of every item in place. Each item's map is cleared, then merged
        /// with four dictionaries in a fixed order: the blank template, the type-specific values,
        /// the values common to all objects, and the watched-function flags.
        /// </summary>
        public void layoutObjectArrayDetails(ObservableCollection<BrowserItem> itemArray) {
            foreach (BrowserItem item in itemArray) {

                XmlNode layoutObjNode = item.xmlNode;
                // Clearing first means values left over from an earlier pass, or from an item of
                // another type, cannot survive into this one.
                item.detailData.Clear();

                item.detailData.union<string>(prepopDetailsForLayoutObjectsWithBlank());
                item.detailData.union<string>(detailsForSpecificLayoutObjectType(layoutObjNode));
                item.detailData.union<string>(commonDataDetailsForLayoutObject(layoutObjNode));
                item.detailData.union<string>(detailDataForWatchedFunctions(layoutObjNode));
                

            }
        }


        /// <summary>
        /// Collects values every layout object can have: layout name, local CSS, style, conditional
        /// formatting, flag bits, triggers, field entry rules and script option.
        /// </summary>
        Dictionary<string, string> commonDataDetailsForLayoutObject(XmlNode node) {

            Dictionary<string, string> mergeData = new Dictionary<string, string>();

            string flagsString = node.xmlStringByXPath("./@flags");

            mergeData["LAYOUTOBJECT_LayoutName"] = node.xmlStringByXPath("./ancestor::Layout/@name");

            // Local CSS is gathered from the object's own Styles and from one child level below,
            // joined with CR and counted as a single text. Any gathered CSS makes
            // LAYOUTOBJECT_LocalCSS "True".
            string localCSS = ((node.nodeArrayForPath("./Styles/LocalCSS | ./*/Styles/LocalCSS"))
                                .ConvertAll<string>((obj) => {
                                return obj.InnerText;
                                })).joinWithSeparator("\r");
            int propertyCount = CSSScanner.countCSSPropertiesInString(localCSS);

            mergeData["LAYOUTOBJECT_LocalCSS"] = (localCSS != "") ? "True" : "False";
            // A zero property count is shown as "" rather than "0". The conditional-formatting
            // count below follows the same convention.
            mergeData["LAYOUTOBJECT_LocalCSSCount"] = (propertyCount != 0) ? String.Format("{0}", propertyCount) : ("");

            string styleName = node.xmlStringByXPath("./Styles/CustomStyles/Name | ./*/Styles/CustomStyles/Name");
            // Objects without a custom style name report "Default"; otherwise line breaks are
            // removed and the name is trimmed.
            mergeData["LAYOUTOBJECT_Style"] = (styleName == "") ? "Default" : styleName.returnlessString().Trim();
            mergeData["LAYOUTOBJECT_ConditionalFormattingCount"] = (node.nodeArrayForPath("./ConditionalFormatting/Item").Count > 0) ? String.Format("{0}", node.nodeArrayForPath("./ConditionalFormatting/Item").Count) : ("");
            mergeData["LAYOUTOBJECT_ObjectName"] = node.xmlStringByXPath("./@name");


            int parsedFlag = 0;
            
            // The four flag keys are written only when the flags attribute parses as an integer.
            // Otherwise this dictionary leaves them out.
            if (Int32.TryParse(flagsString, out parsedFlag)) {

                mergeData["LAYOUTOBJECT_ConditionalFormattingFlag"] = ((parsedFlag & 1) > 0) ? "True" : "False";

                mergeData["LAYOUTOBJECT_HideConditionFlag"] = ((parsedFlag & 4) > 0) ? "True" : "False";

                // The flags are a bit mask. Example: 516 = 512 + 4 gives HideCondition True and
                // NonPrinting True, while ConditionalFormatting (bit 1) and Tooltip (bit 16384)
                // stay False.
                mergeData["LAYOUTOBJECT_TooltipFlag"] = ((parsedFlag & 16384) > 0) ? "True" : "False";

                mergeData["LAYOUTOBJECT_NonPrintingFlag"] = ((parsedFlag & 512) > 0) ? "True" : "False";
            }

            mergeData["LAYOUTOBJECT_ScriptTriggers"] = node.nodeArrayForPath("./ScriptTriggers/Trigger").ConvertAll<string>((obj) => {
                return obj.attributeStringForName("event");
            }).joinWithSeparator(", ");



            int parsedFieldFlag = 0;

            // The field-object flags hold a lower and an upper bit for browse mode and for find
            // mode. Each pair is turned into one entry rule; this block runs only when the field
            // flags parse.
            if (Int32.TryParse(node.xmlStringByXPath("./FieldObj/@flags"), out parsedFieldFlag)) {
                bool browseLowerFlag = (parsedFieldFlag & 4) > 0;
                bool findLowerFlag = (parsedFieldFlag & 16) > 0;
                bool browseUpperFlag = (parsedFieldFlag & 16777216) > 0;
                bool findUpperFlag = (parsedFieldFlag & 33554432) > 0;

                mergeData["LAYOUTOBJECT_EnterableBrowse"] = determineLayoutFieldEntryRule(browseLowerFlag, browseUpperFlag);
                mergeData["LAYOUTOBJECT_EnterableFind"] = determineLayoutFieldEntryRule(findLowerFlag, findUpperFlag);

                string asOfVersionString = node.xmlStringByXPath("/FMPReport/@version");

                // Report versions from 26.0.1 upward accept an entry calculation together with
                // both bits set. An unparsable version string counts as older.
                System.Version minimumVersionFor2026Changes = new System.Version(26, 0, 1);

                System.Version asOfVersion;
                bool ipad = false;
                if (System.Version.TryParse(asOfVersionString, out asOfVersion) && asOfVersion >= minimumVersionFor2026Changes) {
                    ipad = true;
                }       

                mergeData["LAYOUTOBJECT_EnterableCalc"] = node.xmlStringByXPath("./CanEntryCalc/Calculation");

                // For older reports, an object whose browse or find pair has both bits set shows a
                // fixed not-available note instead of the calculation text.
                if (!ipad) {
                    if ((browseLowerFlag && browseUpperFlag) || (findLowerFlag && findUpperFlag)) {
                        mergeData["LAYOUTOBJECT_EnterableCalc"] = "[N/A BEFORE FILEMAKER 2026]";
                    }
                } 
 

                

            }
            
            // Reads the current-script option of a step held one level below the object, which is
            // "" when there is none.
            mergeData["LAYOUTOBJECT_ScriptOption"] = node.xmlStringByXPath("./*/Step/CurrentScript/@value");


            return mergeData;
        }




        /// <summary>
        /// Maps the two bits to a rule: both set gives Calculation, lower only gives View Only,
        /// upper only gives Select Only, and neither gives Edit. Example: field flags 4 and
        /// 16777216 in browse mode give "Calculation".
        /// </summary>
        string determineLayoutFieldEntryRule(bool lowerFlag, bool upperFlag) {
            if (lowerFlag && upperFlag) {
                return ("Calculation");
            }
            if (lowerFlag) {
                return ("View Only");
            }
            if (upperFlag) {
                return ("Select Only");
            }

            return ("Edit");
        }


        /// <summary>
        /// Returns extra values for field, button bar, button group, slide, tab, portal and text
        /// objects. Every other type gets an empty dictionary.
        /// </summary>
        Dictionary<string, string> detailsForSpecificLayoutObjectType(XmlNode node) {


            Dictionary<string, string> newDict = new Dictionary<string, string>();
            
            // External objects are first resolved by their type id, so an external object can be
            // handled as a more specific type below.
            XMLQueryType layoutObjectType = FileMakerSpecificLogicData.layoutObjectEnumerationForLayoutObjectType(node.attributeStringForName("type"));


            //get type
            if (layoutObjectType == XMLQueryType.LayoutObjectExternalObject) {
                layoutObjectType = FileMakerSpecificLogicData.layoutObjectEnumerationForExternalObjectType(node.xmlStringByXPath("./ExternalObj/@typeID"));
            }


            switch (layoutObjectType) {

                case XMLQueryType.LayoutObjectField:

                    string fieldRefTableOccurrenceName = node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@table");
                    // The field's base table is found by looking up its occurrence name in the
                    // TableList. The field definition is then located by base table and field
                    // name, and stays null when either lookup fails.
                    string fieldRefBaseTableName__FM = node.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + fieldRefTableOccurrenceName.sanitizedXPath() + "]/@baseTable");
                    string fieldRefFieldName__FM = node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@name");

                
                    XmlNode strict__baseTableEvaluationNode = node.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + fieldRefBaseTableName__FM.sanitizedXPath() + "]/FieldCatalog/Field[@name=" + fieldRefFieldName__FM.sanitizedXPath() + "]");
 

                    string file_name = node.xmlStringByXPath("/FMPReport/File/@name");
                    string layout_base_table_name = node.xmlStringByXPath("./ancestor::Layout/Table/@name");


                    // The crawler receives the current file list just before measuring the path
                    // from the layout's own occurrence to the field's occurrence.
                    relationshipCrawler.xmlFileDataArray = xmlFileDataArray;
                    RelationalStepsTuple stepsTuple = relationshipCrawler.relationalStepsBetween(file_name, layout_base_table_name, fieldRefTableOccurrenceName);
                    


                    // Occurrence names along the path are reduced to unique values and joined with
                    // CR, one per line. The ConvertAll step is an identity copy.
                    string strict__relationshipString = ListExtensionForTCS.uniqueValues(stepsTuple.toNames).ConvertAll((obj) => {
                        return obj;
                    }).joinWithSeparator("\r");


                     



                    string strict__displayType = node.xmlStringByXPath("./FieldObj/@displayType");
                    string strict__displayType_string = "";
                    // Maps the numeric display type text to a label. Code "5" and any unlisted or
                    // missing code give "UNDEFINED".
                    switch (strict__displayType) {
                        case "0":
                            strict__displayType_string = "Edit Box";
                            break;
                        case "1":
                            strict__displayType_string = "Drop-down List";
                            break;
                        case "2":
                            strict__displayType_string = "Pop-up Menu";
                            break;
                        case "3":
                            strict__displayType_string = "Checkbox Set";
                            break;
                        case "4":
                            strict__displayType_string = "Radio Button Set";
                            break;
                        case "5":
                            strict__displayType_string = "UNDEFINED";
                            break;
                        case "6":
                            strict__displayType_string = "Drop-down Calendar";
                            break;
                        case "7":
                            strict__displayType_string = "Concealed Edit Box";
                            break;

                        default:
                            strict__displayType_string = "UNDEFINED";
                            break;
                    }

                    string strict__keyboardType = node.xmlStringByXPath("./FieldObj/@keyboardType");
                    string strict__keyboardType_string = "";
                    // Keyboard codes "0" to "8" map to labels; anything else, including a missing
                    // attribute, gives "UNDEFINED".
                    switch (strict__keyboardType) {
                        case "0":
                            strict__keyboardType_string = "System Default";
                            break;
                        case "1":
                            strict__keyboardType_string = "Default for Data Type";
                            break;
                        case "2":
                            strict__keyboardType_string = "ASCII";
                            break;
                        case "3":
                            strict__keyboardType_string = "URL";
                            break;
                        case "4":
                            strict__keyboardType_string = "Email";
                            break;
                        case "5":
                            strict__keyboardType_string = "Numeric 10-Key";
                            break;
                        case "6":
                            strict__keyboardType_string = "Numeric Keypad";
                            break;
                        case "7":
                            strict__keyboardType_string = "Number and Punctuation";
                            break;
                        case "8":
                            strict__keyboardType_string = "Phone";
                            break;

                        default:
                            strict__keyboardType_string = "UNDEFINED";
                            break;
                    }



                    string stict__valueListName = node.xmlStringByXPath("./FieldObj/DDRInfo/ValueList/@name");



                    // "True" means the field definition does not store calculation results. The
                    // value is "" when the definition could not be found.
                    string strictUnstoredFieldFlag = (strict__baseTableEvaluationNode == null) ? "" : strict__baseTableEvaluationNode.xmlStringByXPath("./Storage/@storeCalculationResults").fmpTrueFalseInverted();


                    // quick find flag color
                    string strict_quickFindColorFlag = "";
                    // The quick-find rating runs only when quickFind is "1": unstored fields give
                    // Red, a field on the layout's own occurrence (depth 0) gives Green, and a
                    // related field gives Yellow.
                    if (node.xmlStringByXPath("./FieldObj/@quickFind") != "1") {
                        strict_quickFindColorFlag = "";
                    } else if (strictUnstoredFieldFlag == "True") {
                        strict_quickFindColorFlag = "Red";
                    } else if (stepsTuple.stepDepth == 0) {
                        strict_quickFindColorFlag = "Green";
                    } else {
                        strict_quickFindColorFlag = "Yellow";
                    }



                    newDict = new Dictionary<string, string>{
                        {"LAYOUTOBJECT_TableOccurrence", node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@table")},
                        {"LAYOUTOBJECT_FieldName", node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@name")},
                        {"LAYOUTOBJECT_BaseTable", fieldRefBaseTableName__FM},
                        {"LAYOUTOBJECT_UnstoredFlag", strictUnstoredFieldFlag},
                        {"LAYOUTOBJECT_RelationalSteps", String.Format("{0}", stepsTuple.stepDepth)},
                        {"LAYOUTOBJECT_PredicateSteps", String.Format("{0}", stepsTuple.predicateDepth)},
                        {"LAYOUTOBJECT_SortSteps", String.Format("{0}", stepsTuple.sortCount)},
                        {"LAYOUTOBJECT_TOChain", strict__relationshipString ?? ""},
                        {"LAYOUTOBJECT_QuickFind", strict_quickFindColorFlag},
                        {"LAYOUTOBJECT_DisplayType", strict__displayType_string},
                        {"LAYOUTOBJECT_Keyboard", strict__keyboardType_string},
                        {"LAYOUTOBJECT_ValueList", stict__valueListName},
                    };


                    break;
                case XMLQueryType.LayoutObjectButtonBar:

                    // For button bars, button groups, slide controls and tab controls, the element
                    // count is the number of Object children of the control's own element.
                    newDict = new Dictionary<string, string>{
                       {"LAYOUTOBJECT_ElementCount", String.Format("{0}", node.nodeArrayForPath("./ButtonBarObj/Object").Count)},  

                    };
                    break;

                case XMLQueryType.LayoutObjectGroupButton:

                    newDict = new Dictionary<string, string>{
                       {"LAYOUTOBJECT_ElementCount", String.Format("{0}", node.nodeArrayForPath("./GroupButtonObj/Object").Count)},  

                    };
                    break;
                
                case XMLQueryType.LayoutObjectSlideControl:

                    newDict = new Dictionary<string, string>{
                       {"LAYOUTOBJECT_ElementCount", String.Format("{0}", node.nodeArrayForPath("./SlideControlObj/Object").Count)},  

                    };
                    break;
                
                case XMLQueryType.LayoutObjectTabControl:

                    newDict = new Dictionary<string, string>{
                       {"LAYOUTOBJECT_ElementCount", String.Format("{0}", node.nodeArrayForPath("./TabControlObj/Object").Count)},  

                    };
                    break;



                case XMLQueryType.LayoutObjectPortal:

                    // The portal's occurrence name is stripped of line breaks and trimmed for
                    // lookups and the crawl, while the untrimmed value is reported as
                    // LAYOUTOBJECT_TableOccurrence.
                    string strict_portalTableOccurrenceName = StringExtension.returnlessString(node.xmlStringByXPath("./PortalObj/TableAliasKey")).Trim();
                    string strict_portalBaseTableName__FM = node.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + strict_portalTableOccurrenceName.sanitizedXPath() + "]/@baseTable");
                    string file__name = node.xmlStringByXPath("/FMPReport/File/@name");
                    string layout__base_table_name = node.xmlStringByXPath("./ancestor::Layout/Table/@name");




                    relationshipCrawler.xmlFileDataArray = xmlFileDataArray;
                    RelationalStepsTuple portalTuple = relationshipCrawler.relationalStepsBetween(file__name, layout__base_table_name, strict_portalTableOccurrenceName);
                    



                    strict__relationshipString = ListExtensionForTCS.uniqueValues(portalTuple.toNames).ConvertAll((obj) => {
                        return obj;
                    }).joinWithSeparator("\r");
                  

                    // Portal rows report the path depths from the crawler and whether a sort list
                    // or filter calculation exists. The element count is the number of rows shown.
                    newDict = new Dictionary<string, string>{
                            {"LAYOUTOBJECT_TableOccurrence", node.xmlStringByXPath("./PortalObj/TableAliasKey")},
                            {"LAYOUTOBJECT_BaseTable", strict_portalBaseTableName__FM},
                            {"LAYOUTOBJECT_RelationalSteps", String.Format("{0}", portalTuple.stepDepth)},
                            {"LAYOUTOBJECT_PredicateSteps", String.Format("{0}", portalTuple.predicateDepth)},
                            {"LAYOUTOBJECT_SortSteps", String.Format("{0}", portalTuple.sortCount)},

                            {"LAYOUTOBJECT_PortalSort", node.xmlNodeByXPath("./PortalObj/SortList") != null ? "True" : "False"},
                            {"LAYOUTOBJECT_PortalFilter", node.xmlNodeByXPath("./PortalObj/FilterCalc") != null ? "True" : "False"},
                            {"LAYOUTOBJECT_ElementCount", node.xmlStringByXPath("./PortalObj/@numOfRows")},
                            {"LAYOUTOBJECT_TOChain", strict__relationshipString},
                        };
                    break;

                case XMLQueryType.LayoutObjectText:

                    string quickFindText = node.xmlStringByXPath("./TextObj/FieldList/@quickFind");
                    string overallTextQuickfindflag = "";

                    List<string> allFieldReferenceRelationshipStrings = new List<string>();
                    // The text object is rated only when its field list enables quick find.
                    // Otherwise the flag stays "" and the occurrence chain comes out empty,
                    // because no names are collected.
                    if (quickFindText == "True") {
                        List<XmlNode> fieldReferenceChunkNodeArray = node.nodeArrayForPath("./TextObj/FieldList/Field");

                        // Starts at Green and can only rise, so the result is the worst rating
                        // among the referenced fields, or Green when the list is empty.
                        string highestQuickFindSeverity = "Green";

                        foreach (XmlNode fieldReferenceChunkNode in fieldReferenceChunkNodeArray) {

                            string fieldRefTableOccurrenceName__text = fieldReferenceChunkNode.xmlStringByXPath("./@table");
                            string fieldRefBaseTableName__FM__text = fieldReferenceChunkNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + fieldRefTableOccurrenceName__text.sanitizedXPath() + "]/@baseTable");
                            string fieldRefFieldName__FM__text = fieldReferenceChunkNode.xmlStringByXPath("./@name");

                        
                            XmlNode strict__baseTableEvaluationNode__text = fieldReferenceChunkNode.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + fieldRefBaseTableName__FM__text.sanitizedXPath() + "]/FieldCatalog/Field[@name=" + fieldRefFieldName__FM__text.sanitizedXPath() + "]");
        

                            string file_name__text = fieldReferenceChunkNode.xmlStringByXPath("/FMPReport/File/@name");
                            string layout_base_table_name__text = fieldReferenceChunkNode.xmlStringByXPath("./ancestor::Layout/Table/@name");


                            relationshipCrawler.xmlFileDataArray = xmlFileDataArray;
                            // Each merge field inside the text is crawled separately from the
                            // layout's occurrence, and every occurrence name found is appended for
                            // the combined chain.
                            RelationalStepsTuple textStepsTuple = relationshipCrawler.relationalStepsBetween(file_name__text, layout_base_table_name__text, fieldRefTableOccurrenceName__text);


                            allFieldReferenceRelationshipStrings.AddRange(textStepsTuple.toNames);

                    
                    
                            string strictUnstoredFieldFlag__text = (strict__baseTableEvaluationNode__text == null) ? "" : strict__baseTableEvaluationNode__text.xmlStringByXPath("./Storage/@storeCalculationResults").fmpTrueFalseInverted();


                            // quick find flag color
                            string singleTextItemQuickFindColor = "";
                            if (strictUnstoredFieldFlag__text == "True") {
                                singleTextItemQuickFindColor = "Red";
                            } else if (textStepsTuple.stepDepth == 0) {
                                singleTextItemQuickFindColor = "Green";
                            } else {
                                singleTextItemQuickFindColor = "Yellow";
                            }

                            // Red always replaces the running rating, and Yellow replaces only
                            // Green. Example: fields rated Green, Yellow, Green end as Yellow; any
                            // Red field ends as Red.
                            if (singleTextItemQuickFindColor == "Red" && highestQuickFindSeverity != "Red") {
                                highestQuickFindSeverity = "Red";
                            } else if (singleTextItemQuickFindColor == "Yellow" && highestQuickFindSeverity == "Green") {
                                highestQuickFindSeverity = "Yellow";
                            } 

                        }

                        overallTextQuickfindflag = highestQuickFindSeverity;

                    }


                    // Occurrence names from all merge fields are de-duplicated and joined with CR,
                    // so an occurrence reached by several fields appears once.
                    string strict__relationshipString__UPDATED = ListExtensionForTCS.uniqueValues(allFieldReferenceRelationshipStrings).ConvertAll((obj) => {
                            return obj;
                        }).joinWithSeparator("\r");



                    // LAYOUTOBJECT_HasTextCalc is "True" when any character-style Data text
                    // contains the marker 'ƒ:'.
                    newDict = new Dictionary<string, string>{
                            {"LAYOUTOBJECT_QuickFind", overallTextQuickfindflag},  
                            {"LAYOUTOBJECT_TOChain", strict__relationshipString__UPDATED},
                            {"LAYOUTOBJECT_HasTextCalc", node.nodeArrayForPath(".//CharacterStyleVector/Style/Data[text()[contains(.,'ƒ:')]]").Count == 0 ? "False" : "True"},
                             
                        };
                    break;

                default:
                    break;
            }


            return newDict;


        }

        /// <summary>
        /// Lists every layout-object key with a blank value so each object starts from the same key
        /// set before its actual values are merged in.
        /// </summary>
        Dictionary<string, string> prepopDetailsForLayoutObjectsWithBlank() {
            return new Dictionary<string, string>{
                {"LAYOUTOBJECT_LayoutName", ""},
                {"LAYOUTOBJECT_TableOccurrence", ""},
                {"LAYOUTOBJECT_FieldName", ""},
                {"LAYOUTOBJECT_BaseTable", ""},
                {"LAYOUTOBJECT_UnstoredFlag", ""},
                {"LAYOUTOBJECT_RelationalSteps", ""},
                {"LAYOUTOBJECT_PredicateSteps", ""},
                {"LAYOUTOBJECT_SortSteps", ""},
                {"LAYOUTOBJECT_PortalSort", ""},
                {"LAYOUTOBJECT_PortalFilter", ""},
                {"LAYOUTOBJECT_LocalCSS", ""},
                {"LAYOUTOBJECT_ConditionalFormattingCount", ""},
                {"LAYOUTOBJECT_ConditionalFormattingFlag", ""},
                {"LAYOUTOBJECT_HideConditionFlag", ""},
                {"LAYOUTOBJECT_TooltipFlag", ""},
                {"LAYOUTOBJECT_NonPrintingFlag", ""},
                {"LAYOUTOBJECT_ScriptTriggers", ""},
                {"LAYOUTOBJECT_ObjectName", ""},
                {"LAYOUTOBJECT_EnterableBrowse", ""},
                {"LAYOUTOBJECT_EnterableFind", ""},
                {"LAYOUTOBJECT_EnterableCalc", ""},
                {"LAYOUTOBJECT_QuickFind", ""},
                {"LAYOUTOBJECT_DisplayType", ""},
                {"LAYOUTOBJECT_Keyboard", ""},
                {"LAYOUTOBJECT_ValueList", ""},
                {"LAYOUTOBJECT_Style", ""},
                {"LAYOUTOBJECT_TOChain", ""},
                {"LAYOUTOBJECT_ScriptOption", ""},
                {"LAYOUTOBJECT_HasTextCalc", ""},

            };
        }
    }


}
