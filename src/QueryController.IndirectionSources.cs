/*
 * Builds a tree of "indirection sources" for the browser from one or more parsed XML report
 * documents, one top-level item per category plus a combined item. The method first creates an
 * empty IndirectionSourceData slot for every category and file-name pair. It then processes the
 * nodes in parallel, and each worker stores the list returned by
 * processANodeForACategoryForIndirectionSources into the slot that belongs to its node and
 * category. Once every worker has finished, flattenedIndirectionChildren joins each category's
 * slots into the children of its top-level BrowserItem. The category strings must match the keys
 * passed to flattenedIndirectionChildren exactly, because that is the only link between a
 * category's results and the item that shows them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.RightsManagement;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Xml;
using System.Xml.XPath;


namespace PelriTia
{
    public partial class QueryController
    {
        /// <summary>
        /// Returns the category items in the order they are added to results, with an "All
        /// Indirection Sources" item inserted in front. If nodeArray is empty, no slots are created
        /// and no parallel work runs. Every category item then gets an empty children collection
        /// and a reference count taken from browserItemChildCount.
        /// </summary>
        public ObservableCollection<BrowserItem> generateIndirectionSourcesList(
            List<XmlNode> nodeArray
            )
        {

            // Category keys, used three ways: to create the aggregator slots, as the cat argument
            // in the parallel pass, and as the keys matched in the flattenedIndirectionChildren
            // calls further down. Their order here sets the order of slots, not the order of items
            // on screen, which comes from the results.Add sequence.
            List<String> indirectionSourceCategories = new List<string>() {
                "functionEvaluateItem",
                "functionExecuteSQLItem",
                "functionExecuteSQLeItem",
                "functionGetFieldItem",
                "functionGetFieldNameItem",
                "functionGetLayoutNameItem",
                "functionGetActiveFieldNameItem",
                "functionGetActiveFieldTableNameItem",
                "functionGetActiveRepetitionNumberItem",
                "functionGetLayoutNumberItem",
                "functionGetLayoutTableNameItem",
                "functionGetScriptNameItem",
                "functionGetActiveFieldContentsItem",
                "stepSetFieldByNameItem",
                "stepGoToObjectItem",
                "stepGoToLayoutNumberItem",
                "stepGTRRLayoutNumberItem",
                "stepNewWindowLayoutNumberItem",
                "stepGoToLayoutNameItem",
                "stepGTRRLayoutNameItem",
                "stepNewWindowLayoutNameItem",
                "stepPerformScriptByName",
                "stepPerformScriptOnServerByName",
                "stepPerformScriptOnServerWithCallbackByName",
                "stepPerformScriptOnServerWithCallbackByName_callback",
                "stepPerformJavascriptInWebViewer",
                "stepExecuteFileMakerDataAPI",
                "stepRefreshPortalObjectName",
                "fileReferenceDefinedByVariable",
                "fileReferenceUniversalPathList",
                "functionValueListItemsItem",
                "functionDatabaseNamesItem",
                "functionFieldBoundsItem",
                "functionFieldCommentsItem",
                "functionFieldIDsItem",
                "functionFieldNamesItem",
                "functionFieldRepetitionsItem",
                "functionFieldStyleItem",
                "functionFieldTypeItem",
                "functionLayoutObjectNamesItem",
                "functionRelationInfoItem",
                "functionGetNextSerialValueItem",
                "functionGetNthRecordItem",
                "functionLookupItem",
                "functionLookupNextItem",
                "layoutObjectWebViewer",
                "layoutObjectLayoutCalc",
                "functionGetFieldsOnLayoutItem",
                "stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem",
                "stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem",
                "stepPerformSQLQueryByNaturalLanguageOptionsByJSON",
                "stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem",
                "stepGenerateResponseFromModelPerformJSInWebViewerItem",
                "stepGenerateResponseFromModelToolDefinitionsItem",
                "stepGoToListOfRecordsLayoutNameItem",
                "stepGoToListOfRecordsLayoutNumberItem"
            };

            // The XPath starts with "/", so it is evaluated from the document root of each node.
            // The same expression is used again inside the parallel loop. filenames[i] therefore
            // always corresponds to nodeArray[i], which the slot lookup relies on.
            List<string> filenames = nodeArray.ConvertAll(
                    node => XmlNodeExtension.xmlStringByXPath(node, "/FMPReport/File/@name")
                    );


            // All slots are created here, before the parallel pass. The workers then only assign
            // to the results property of slots that already exist, and the list itself is only
            // read concurrently, never added to.
            List<IndirectionSourceData> indirectionSourcesAggregator = new List<IndirectionSourceData>();
            // Slots are ordered by category first and file second. For categories C1, C2 and files
            // [A, B], the order is C1/A, C1/B, C2/A, C2/B. This is also the order in which
            // flattenedIndirectionChildren later concatenates one category's results.
            foreach(string category in indirectionSourceCategories)
            {
                // A file name that occurs more than once in filenames gets one slot per
                // occurrence, in the same order as the nodes. The ordinal lookup in the parallel
                // pass depends on this.
                foreach(string filename in filenames)
                {
                    // Only the file name and category are set now. results is assigned later, when
                    // the parallel pass reaches this slot.
                    indirectionSourcesAggregator.Add(new IndirectionSourceData()
                    {
                        fileName = filename,
                        category = category
                    });
                }
            }


            // Top-level items, one per category. Each takes a display label, a query type, null
            // and this controller. The variable names match the category keys, but the labels are
            // free text and can be changed without affecting which results an item gets.
            List<BrowserItem> results = new List<BrowserItem>();
            var functionEvaluateItem = new BrowserItem("Function: Evaluate()", XMLQueryType.StandardFunction, null, this);
            var functionExecuteSQLItem = new BrowserItem("Function: ExecuteSQL()", XMLQueryType.StandardFunction, null, this);
            var functionExecuteSQLeItem = new BrowserItem("Function: ExecuteSQLe()", XMLQueryType.StandardFunction, null, this);
            var functionGetFieldItem = new BrowserItem("Function: GetField()", XMLQueryType.StandardFunction, null, this);
            var functionGetFieldNameItem = new BrowserItem("Function: GetFieldName()", XMLQueryType.StandardFunction, null, this);
            var functionGetActiveFieldNameItem = new BrowserItem("Function: Get(ActiveFieldName)", XMLQueryType.StandardFunction, null, this);
            var functionGetLayoutNameItem = new BrowserItem("Function: Get(LayoutName)", XMLQueryType.StandardFunction, null, this);
            var functionGetActiveFieldTableNameItem = new BrowserItem("Function: Get(ActiveFieldTableName)", XMLQueryType.StandardFunction, null, this);
            var functionGetActiveRepetitionNumberItem = new BrowserItem("Function: Get(ActiveRepetitionNumber)", XMLQueryType.StandardFunction, null, this);
            var functionGetLayoutNumberItem = new BrowserItem("Function: Get(LayoutNumber)", XMLQueryType.StandardFunction, null, this);
            var functionGetLayoutTableNameItem = new BrowserItem("Function: Get(LayoutTableName)", XMLQueryType.StandardFunction, null, this);
            var functionGetScriptNameItem = new BrowserItem("Function: Get(ScriptName)", XMLQueryType.StandardFunction, null, this);
            var functionGetActiveFieldContentsItem = new BrowserItem("Function: Get(ActiveFieldContents)", XMLQueryType.StandardFunction, null, this);
            // The "Design Function" items use the same StandardFunction query type as the plain
            // functions; only their labels differ.
            var functionValueListItemsItem = new BrowserItem("Design Function: ValueListItems()", XMLQueryType.StandardFunction, null, this);
            var functionDatabaseNamesItem = new BrowserItem("Design Function: DatabaseNames()", XMLQueryType.StandardFunction, null, this);
            var functionFieldBoundsItem = new BrowserItem("Design Function: FieldBounds()", XMLQueryType.StandardFunction, null, this);
            var functionFieldCommentsItem = new BrowserItem("Design Function: FieldComment()", XMLQueryType.StandardFunction, null, this);
            var functionFieldIDsItem = new BrowserItem("Design Function: FieldIDs()", XMLQueryType.StandardFunction, null, this);
            var functionFieldNamesItem = new BrowserItem("Design Function: FieldNames()", XMLQueryType.StandardFunction, null, this);
            var functionFieldRepetitionsItem = new BrowserItem("Design Function: FieldRepetitions()", XMLQueryType.StandardFunction, null, this);
            var functionFieldStyleItem = new BrowserItem("Design Function: FieldStyle()", XMLQueryType.StandardFunction, null, this);
            var functionFieldTypeItem = new BrowserItem("Design Function: FieldType()", XMLQueryType.StandardFunction, null, this);
            var functionLayoutObjectNamesItem = new BrowserItem("Design Function: LayoutObjectNames()", XMLQueryType.StandardFunction, null, this);
            var functionRelationInfoItem = new BrowserItem("Design Function: RelationInfo()", XMLQueryType.StandardFunction, null, this);
            var functionGetNextSerialValueItem = new BrowserItem("Function: GetNextSerialValue()", XMLQueryType.StandardFunction, null, this);
            var functionGetNthRecordItem = new BrowserItem("Function: GetNthRecord()", XMLQueryType.StandardFunction, null, this);
            var functionLookupItem = new BrowserItem("Function: Lookup()", XMLQueryType.StandardFunction, null, this);
            var functionLookupNextItem = new BrowserItem("Function: LookupNext()", XMLQueryType.StandardFunction, null, this);
            var functionGetFieldsOnLayoutItem = new BrowserItem("Function: GetFieldsOnLayout()", XMLQueryType.StandardFunction, null, this);
            var stepSetFieldByNameItem = new BrowserItem("Script Step: Set Field By Name", XMLQueryType.StandardStep, null, this);
            var stepGoToObjectItem = new BrowserItem("Script Step: Go To Object", XMLQueryType.StandardStep, null, this);
            var stepGoToLayoutNumberItem = new BrowserItem("Script Step: Go To Layout (by number)", XMLQueryType.StandardStep, null, this);
            var stepGTRRLayoutNumberItem = new BrowserItem("Script Step: Go To Related Record with Layout (by number)", XMLQueryType.StandardStep, null, this);
            var stepNewWindowLayoutNumberItem = new BrowserItem("Script Step: New Window with Layout (by number)", XMLQueryType.StandardStep, null, this);
            var stepGoToLayoutNameItem = new BrowserItem("Script Step: Go To Layout (by name)", XMLQueryType.StandardStep, null, this);
            var stepGTRRLayoutNameItem = new BrowserItem("Script Step: Go To Related Record with Layout (by name)", XMLQueryType.StandardStep, null, this);
            var stepNewWindowLayoutNameItem = new BrowserItem("Script Step: New Window with Layout (by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformScriptByName = new BrowserItem("Script Step: Perform Script (by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformScriptOnServerByName = new BrowserItem("Script Step: Perform Script On Server (by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformScriptOnServerWithCallbackByName = new BrowserItem("Script Step: Perform Script On Server with Callback (script by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformScriptOnServerWithCallbackByName_callback = new BrowserItem("Script Step: Perform Script On Server with Callback (callback script by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformJavascriptInWebViewer = new BrowserItem("Script Step: Perform JavaScript in Web Viewer", XMLQueryType.StandardStep, null, this);
            var stepExecuteFileMakerDataAPI = new BrowserItem("Script Step: Execute FileMaker Data API", XMLQueryType.StandardStep, null, this);
            var stepRefreshPortalObjectName = new BrowserItem("Script Step: Refresh Portal [Object Name]", XMLQueryType.StandardStep, null, this);
            var stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem = new BrowserItem("Script Step: Perform SQL by Natural Language (data tables by name)", XMLQueryType.StandardStep, null, this);
            var stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem = new BrowserItem("Script Step: Perform SQL by Natural Language (data tables by DDL)", XMLQueryType.StandardStep, null, this);
            var stepPerformSQLQueryByNaturalLanguageOptionsByJSONItem = new BrowserItem("Script Step: Perform SQL by Natural Language (options by JSON)", XMLQueryType.StandardStep, null, this);
            var stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem = new BrowserItem("Script Step: Perform SQL by Natural Language (perform JS in webviewer)", XMLQueryType.StandardStep, null, this);
            var stepGenerateResponseFromModelPerformJSInWebViewerItem = new BrowserItem("Script Step: Generate Response from Model (perform JS in webviewer)", XMLQueryType.StandardStep, null, this);
            var stepGenerateResponseFromModelToolDefinitionsItem = new BrowserItem("Script Step: Generate Response from Model (tool definitions)", XMLQueryType.StandardStep, null, this);
            var stepGoToListOfRecordsLayoutNameItem = new BrowserItem("Script Step: Go to List of Records (layout by name)", XMLQueryType.StandardStep, null, this);
            var stepGoToListOfRecordsLayoutNumberItem = new BrowserItem("Script Step: Go to List of Records (layout by number)", XMLQueryType.StandardStep, null, this);
            // The file reference items use different query types from each other: FileReference
            // for the first and StandardStep for the second.
            var fileReferenceDefinedByVariable = new BrowserItem("External Data Source (by variable)", XMLQueryType.FileReference, null, this);
            var fileReferenceUniversalPathList = new BrowserItem("External File Reference (by variable)", XMLQueryType.StandardStep, null, this);
            // The two layout object items each have their own query type rather than the function
            // or step types.
            var layoutObjectWebViewer = new BrowserItem("Layout Object: Web Viewer can call FileMaker Scripts", XMLQueryType.layoutObjectWebViewerWithJS, null, this);
            var layoutObjectLayoutCalc = new BrowserItem("Layout Object: Text Calculations", XMLQueryType.layoutObjectLayoutCalc, null, this);
            // This Add order is the display order of the returned collection. Functions come
            // first, then design functions, script steps, file references and layout objects. It
            // is also the order in which the combined item collects children.
            results.Add(functionEvaluateItem);
            results.Add(functionExecuteSQLItem);
            results.Add(functionExecuteSQLeItem);
            results.Add(functionGetFieldItem);
            results.Add(functionGetFieldNameItem);
            results.Add(functionGetActiveFieldContentsItem);
            results.Add(functionGetActiveFieldNameItem);
            results.Add(functionGetActiveFieldTableNameItem);
            results.Add(functionGetActiveRepetitionNumberItem);
            results.Add(functionGetLayoutNameItem);
            results.Add(functionGetLayoutNumberItem);
            results.Add(functionGetLayoutTableNameItem);
            results.Add(functionGetScriptNameItem);
            results.Add(functionGetFieldsOnLayoutItem);
            results.Add(functionGetNextSerialValueItem);
            results.Add(functionGetNthRecordItem);
            results.Add(functionLookupItem);
            results.Add(functionLookupNextItem);
            results.Add(functionDatabaseNamesItem);
            results.Add(functionFieldBoundsItem);
            results.Add(functionFieldCommentsItem);
            results.Add(functionFieldIDsItem);
            results.Add(functionFieldNamesItem);
            results.Add(functionFieldRepetitionsItem);
            results.Add(functionFieldStyleItem);
            results.Add(functionFieldTypeItem);
            results.Add(functionLayoutObjectNamesItem);
            results.Add(functionRelationInfoItem);
            results.Add(functionValueListItemsItem);
            results.Add(stepExecuteFileMakerDataAPI);
            results.Add(stepGenerateResponseFromModelPerformJSInWebViewerItem);
            results.Add(stepGenerateResponseFromModelToolDefinitionsItem);
            results.Add(stepGoToLayoutNameItem);
            results.Add(stepGoToLayoutNumberItem);
            results.Add(stepGoToListOfRecordsLayoutNameItem);
            results.Add(stepGoToListOfRecordsLayoutNumberItem);
            results.Add(stepGoToObjectItem);
            results.Add(stepGTRRLayoutNameItem);
            results.Add(stepGTRRLayoutNumberItem);
            results.Add(stepNewWindowLayoutNameItem);
            results.Add(stepNewWindowLayoutNumberItem);
            results.Add(stepPerformJavascriptInWebViewer);
            results.Add(stepPerformScriptByName);
            results.Add(stepPerformScriptOnServerByName);
            results.Add(stepPerformScriptOnServerWithCallbackByName);
            results.Add(stepPerformScriptOnServerWithCallbackByName_callback);
            results.Add(stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem);
            results.Add(stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem);
            results.Add(stepPerformSQLQueryByNaturalLanguageOptionsByJSONItem);
            results.Add(stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem);
            results.Add(stepRefreshPortalObjectName);
            results.Add(stepSetFieldByNameItem);
            results.Add(fileReferenceDefinedByVariable);
            results.Add(fileReferenceUniversalPathList);
            results.Add(layoutObjectWebViewer);
            results.Add(layoutObjectLayoutCalc);

            // Uses the overload that also passes the loop index, which is the position of the node
            // in nodeArray. Nodes may run on different threads at once. Within one worker, the
            // categories are processed one after another. Parallel.ForEach blocks until every node
            // is done, so all slots are filled before the flattening below begins.
            Parallel.ForEach(nodeArray, (node, state, index) => {

                // This is the same value as filenames[index], recomputed from the node with the
                // same XPath.
                string fileName = XmlNodeExtension.xmlStringByXPath(node, "/FMPReport/File/@name");

                foreach(string cat in indirectionSourceCategories) {
                    
                    // Gets the result items for this one node and category. Each call returns its
                    // own list, which is then stored in exactly one slot.
                    List<BrowserItem> temp = processANodeForACategoryForIndirectionSources(node, cat);
                    // Only when more than one document is loaded is each result tagged with the
                    // name of its source file. With a single document, the AGGREGATE_FileName
                    // entry is never set.
                    if(nodeArray.Count > 1)
                    {
                        // Writes into each result item's own detailData. Different workers handle
                        // different result lists, so this worker only touches the items returned
                        // for its own call.
                        temp.ForEach((obj) => {
                            obj.detailData["AGGREGATE_FileName"] = fileName;
                        });
                    }
                    // Finds this node's slot. FindAll returns the slots for this file and category
                    // in node order. The ordinal is the number of earlier nodes with the same file
                    // name. Example: for names [A, B, A] at index 2, Take(2) gives [A, B], which
                    // contains one A, so the second A slot is chosen. For unique names the ordinal
                    // is always 0. ElementAtOrDefault returns null if the ordinal has no matching
                    // slot.
                    var item = indirectionSourcesAggregator.FindAll(
                            (value) => value.fileName == fileName && value.category == cat
                        ).ElementAtOrDefault(filenames.Take((int)index).Count((n) => n == fileName));

                    // Each pair of node position and category maps to a different slot object, so
                    // no two workers assign the same slot. When no slot is found, the results are
                    // dropped and only a trace line is written.
                    if(item != null) item.results = temp;
                    else Trace.WriteLine($"generateIndirectionSourcesList - COULDN'T GRAB THE RESULTS ITEM FOR THE CURRENT CATEGORY ({cat}) AND FILENAME ({fileName})!!!");

                }
            });
            


            // Each call collects one category's results from every file, in slot order, into a new
            // collection. The string key is what connects a top-level item to its category.
            functionEvaluateItem.children = flattenedIndirectionChildren("functionEvaluateItem", indirectionSourcesAggregator);
            functionExecuteSQLItem.children = flattenedIndirectionChildren("functionExecuteSQLItem", indirectionSourcesAggregator);
            functionExecuteSQLeItem.children = flattenedIndirectionChildren("functionExecuteSQLeItem", indirectionSourcesAggregator);
            functionGetFieldItem.children = flattenedIndirectionChildren("functionGetFieldItem", indirectionSourcesAggregator);
            functionGetFieldNameItem.children = flattenedIndirectionChildren("functionGetFieldNameItem", indirectionSourcesAggregator);
            functionGetActiveFieldNameItem.children = flattenedIndirectionChildren("functionGetActiveFieldNameItem", indirectionSourcesAggregator);
            functionGetLayoutNameItem.children = flattenedIndirectionChildren("functionGetLayoutNameItem", indirectionSourcesAggregator);
            functionGetActiveFieldTableNameItem.children = flattenedIndirectionChildren("functionGetActiveFieldTableNameItem", indirectionSourcesAggregator);
            functionGetActiveRepetitionNumberItem.children = flattenedIndirectionChildren("functionGetActiveRepetitionNumberItem", indirectionSourcesAggregator);
            functionGetLayoutNumberItem.children = flattenedIndirectionChildren("functionGetLayoutNumberItem", indirectionSourcesAggregator);
            functionGetLayoutTableNameItem.children = flattenedIndirectionChildren("functionGetLayoutTableNameItem", indirectionSourcesAggregator);
            functionGetScriptNameItem.children = flattenedIndirectionChildren("functionGetScriptNameItem", indirectionSourcesAggregator);
            functionGetActiveFieldContentsItem.children = flattenedIndirectionChildren("functionGetActiveFieldContentsItem", indirectionSourcesAggregator);
            // Assigning children here replaces whatever collection the constructor may have set.
            // Items that share a key would receive the same results.
            functionGetFieldsOnLayoutItem.children = flattenedIndirectionChildren("functionGetFieldsOnLayoutItem", indirectionSourcesAggregator);
            stepSetFieldByNameItem.children = flattenedIndirectionChildren("stepSetFieldByNameItem", indirectionSourcesAggregator);
            stepGoToObjectItem.children = flattenedIndirectionChildren("stepGoToObjectItem", indirectionSourcesAggregator);
            stepGoToLayoutNumberItem.children = flattenedIndirectionChildren("stepGoToLayoutNumberItem", indirectionSourcesAggregator);
            stepGTRRLayoutNumberItem.children = flattenedIndirectionChildren("stepGTRRLayoutNumberItem", indirectionSourcesAggregator);
            stepNewWindowLayoutNumberItem.children = flattenedIndirectionChildren("stepNewWindowLayoutNumberItem", indirectionSourcesAggregator);
            stepGoToLayoutNameItem.children = flattenedIndirectionChildren("stepGoToLayoutNameItem", indirectionSourcesAggregator);
            stepGTRRLayoutNameItem.children = flattenedIndirectionChildren("stepGTRRLayoutNameItem", indirectionSourcesAggregator);
            stepNewWindowLayoutNameItem.children = flattenedIndirectionChildren("stepNewWindowLayoutNameItem", indirectionSourcesAggregator);
            stepPerformScriptByName.children = flattenedIndirectionChildren("stepPerformScriptByName", indirectionSourcesAggregator);
            stepPerformScriptOnServerByName.children = flattenedIndirectionChildren("stepPerformScriptOnServerByName", indirectionSourcesAggregator);
            stepPerformScriptOnServerWithCallbackByName.children = flattenedIndirectionChildren("stepPerformScriptOnServerWithCallbackByName", indirectionSourcesAggregator);
            stepPerformScriptOnServerWithCallbackByName_callback.children = flattenedIndirectionChildren("stepPerformScriptOnServerWithCallbackByName_callback", indirectionSourcesAggregator);
            stepExecuteFileMakerDataAPI.children = flattenedIndirectionChildren("stepExecuteFileMakerDataAPI", indirectionSourcesAggregator);
            stepPerformJavascriptInWebViewer.children = flattenedIndirectionChildren("stepPerformJavascriptInWebViewer", indirectionSourcesAggregator);
            stepRefreshPortalObjectName.children = flattenedIndirectionChildren("stepRefreshPortalObjectName", indirectionSourcesAggregator);
            stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem.children = flattenedIndirectionChildren("stepPerformSQLQueryByNaturalLanguageDataTablesByNameItem", indirectionSourcesAggregator);
            stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem.children = flattenedIndirectionChildren("stepPerformSQLQueryByNaturalLanguageDataTablesByDDLItemItem", indirectionSourcesAggregator);
            // The key here does not end in "Item", unlike the variable name. It matches the entry
            // in the category list exactly, which is what flattenedIndirectionChildren needs.
            stepPerformSQLQueryByNaturalLanguageOptionsByJSONItem.children = flattenedIndirectionChildren("stepPerformSQLQueryByNaturalLanguageOptionsByJSON", indirectionSourcesAggregator);
            stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem.children = flattenedIndirectionChildren("stepPerformSQLQueryByNaturalLanguagePerformJSInWebViewerItem", indirectionSourcesAggregator);
            stepGenerateResponseFromModelPerformJSInWebViewerItem.children = flattenedIndirectionChildren("stepGenerateResponseFromModelPerformJSInWebViewerItem", indirectionSourcesAggregator);
            stepGenerateResponseFromModelToolDefinitionsItem.children = flattenedIndirectionChildren("stepGenerateResponseFromModelToolDefinitionsItem", indirectionSourcesAggregator);
            stepGoToListOfRecordsLayoutNameItem.children = flattenedIndirectionChildren("stepGoToListOfRecordsLayoutNameItem", indirectionSourcesAggregator);
            stepGoToListOfRecordsLayoutNumberItem.children = flattenedIndirectionChildren("stepGoToListOfRecordsLayoutNumberItem", indirectionSourcesAggregator);
            // File reference categories are gathered in the same way; the different query types do
            // not affect flattening.
            fileReferenceDefinedByVariable.children = flattenedIndirectionChildren("fileReferenceDefinedByVariable", indirectionSourcesAggregator);
            fileReferenceUniversalPathList.children = flattenedIndirectionChildren("fileReferenceUniversalPathList", indirectionSourcesAggregator);
            functionDatabaseNamesItem.children = flattenedIndirectionChildren("functionDatabaseNamesItem", indirectionSourcesAggregator);
            functionFieldBoundsItem.children = flattenedIndirectionChildren("functionFieldBoundsItem", indirectionSourcesAggregator);
            functionFieldCommentsItem.children = flattenedIndirectionChildren("functionFieldCommentsItem", indirectionSourcesAggregator);
            functionFieldIDsItem.children = flattenedIndirectionChildren("functionFieldIDsItem", indirectionSourcesAggregator);
            functionFieldNamesItem.children = flattenedIndirectionChildren("functionFieldNamesItem", indirectionSourcesAggregator);
            functionFieldRepetitionsItem.children = flattenedIndirectionChildren("functionFieldRepetitionsItem", indirectionSourcesAggregator);
            functionFieldStyleItem.children = flattenedIndirectionChildren("functionFieldStyleItem", indirectionSourcesAggregator);
            functionFieldTypeItem.children = flattenedIndirectionChildren("functionFieldTypeItem", indirectionSourcesAggregator);
            functionLayoutObjectNamesItem.children = flattenedIndirectionChildren("functionLayoutObjectNamesItem", indirectionSourcesAggregator);
            functionRelationInfoItem.children = flattenedIndirectionChildren("functionRelationInfoItem", indirectionSourcesAggregator);
            functionValueListItemsItem.children = flattenedIndirectionChildren("functionValueListItemsItem", indirectionSourcesAggregator);
            functionGetNextSerialValueItem.children = flattenedIndirectionChildren("functionGetNextSerialValueItem", indirectionSourcesAggregator);
            functionGetNthRecordItem.children = flattenedIndirectionChildren("functionGetNthRecordItem", indirectionSourcesAggregator);
            functionLookupItem.children = flattenedIndirectionChildren("functionLookupItem", indirectionSourcesAggregator);
            functionLookupNextItem.children = flattenedIndirectionChildren("functionLookupNextItem", indirectionSourcesAggregator);
            // The layout object categories are flattened last. This changes nothing, because every
            // call only reads slots that were already filled.
            layoutObjectWebViewer.children = flattenedIndirectionChildren("layoutObjectWebViewer", indirectionSourcesAggregator);
            layoutObjectLayoutCalc.children = flattenedIndirectionChildren("layoutObjectLayoutCalc", indirectionSourcesAggregator);

            // The combined item uses the StandardFunction query type. Its children collection is
            // built by hand below instead of by flattenedIndirectionChildren.
            var allAggregated = new BrowserItem($"All Indirection Sources", XMLQueryType.StandardFunction, null, this);
            // Starts empty and is filled from every category item's children. Until then it is the
            // only top-level item whose children were not set by flattening.
            allAggregated.children = new ObservableCollection<BrowserItem>();

            // Runs before the combined item is inserted into results, so it never collects from
            // itself. Children are appended in results order. The same BrowserItem objects are
            // therefore shared between their own category and the combined list, not copied.
            results.ForEach((obj) =>
            {
                // The children are copied into a List because List has ForEach and
                // ObservableCollection does not. The copy only holds references, so the child
                // objects are the same ones.
                new List<BrowserItem>(obj.children).ForEach((item) => {
                    allAggregated.children.Add(item);
                });
            });
            // Inserting at index 0 puts the combined item first in the returned collection. It
            // comes after the gathering loop so the item does not collect its own children.
            results.Insert(0, allAggregated);

            // Applies to every top-level item, including the combined one. The count is whatever
            // browserItemChildCount reports, stored as a string in detailData. detailsPulled is
            // set to true on each item.
            results.ForEach((value) => {
                value.detailData["FIELDREFERENCES_ReferenceCount"] = $"{value.browserItemChildCount}";
                value.detailsPulled = true;
            });

            // Wraps the finished list, with the combined item first and the categories after it in
            // Add order.
            return new ObservableCollection<BrowserItem>(results);
        }


        /// <summary>
        /// Joins the results of every slot whose category equals key into one new collection.
        /// Matching uses ordinary string equality, so it is case-sensitive. A key that matches no
        /// slot gives an empty collection. Slots are read in aggregator order, so for one category
        /// the results appear grouped by file, in the order of nodeArray.
        /// </summary>
        public ObservableCollection<BrowserItem> flattenedIndirectionChildren(String key, List<IndirectionSourceData> aggregatorArray)
        {

            // A fresh list is built on every call, so the returned collection is never shared with
            // another category item.
            var theArray = new List<BrowserItem>();
            aggregatorArray.FindAll(
                    (value) => value.category == key
                ).ForEach((obj) =>
                {
                    // Items keep the order in which processANodeForACategoryForIndirectionSources
                    // returned them within each slot. Slots are appended one after another, with
                    // no sorting or removal of duplicates.
                    obj.results.ForEach((item) => {
                        theArray.Add(item);
                    });
                });

            // Wrapped as an ObservableCollection so it can be assigned directly to a BrowserItem's
            // children.
            return new ObservableCollection<BrowserItem>(theArray);

        }

    }

}
