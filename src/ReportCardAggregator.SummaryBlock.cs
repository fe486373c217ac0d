/*
 * Collects per-file results from currentQueryMemory into a "Summary" BlockSummary of numeric
 * counts, with one SummaryRow per report node. For each node it reads the file name, fetches 31
 * result sets under that name, derives three composite counts, and attaches 26 BrowserItems so
 * each count can be opened through myQueryController. The per-file work runs inside
 * Parallel.ForEach, and everything after it runs on one thread: the name sort, the summing and the
 * row assembly. With two or more files, the sums and averages are computed from the already filled
 * per-file rows, so they depend on that loop having completed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelriTia;
using System.Xml;
using Microsoft.Win32;

namespace PelriTia
{
    internal partial class ReportCardAggregator
    {
        /// <summary>
        /// Builds the "Summary" block with one row per analysed file node. With more than one file,
        /// a "Total" row and an "Average by File" row are put ahead of the per-file rows. With
        /// exactly one file, only that row is returned. With no nodes, the block gets an empty row
        /// list.
        /// </summary>
        private BlockSummary generateSummaryBlock(List<XmlNode> targetNodes)
        {
            // The block gets its title here, but its summaryRows are assigned only at the very
            // end. Until the return, the block holds no rows, whichever branch is taken.
            BlockSummary outputSummaryBlock = new BlockSummary("Summary");

            // Rows are created up front from the nodes, so the parallel loop fills existing
            // objects in place and the list keeps the input order until the sort.
            List<SummaryRow> list_conversion = targetNodes.ConvertAll(obj => new SummaryRow(obj));

            // Each iteration writes only to its own row and its own local lists. Parallel.ForEach
            // returns only after every iteration has finished, so the sort and the totals below
            // always see fully filled rows. Anything added here that writes to state shared
            // between rows would run concurrently with other files.
            Parallel.ForEach(list_conversion, obj => {
                // The alias refers to the same object held in list_conversion. Every assignment
                // through it changes the element that is later sorted and returned, and no copy is
                // made.
                SummaryRow summaryRow = obj;

                // The node was stored by the SummaryRow constructor. Here it serves two purposes:
                // the XPath read of the file name, and the node argument of each per-file
                // BrowserItem below.
                XmlNode obj_node = summaryRow.node;

                // The file name read from the report is the key for every query-memory lookup
                // below, and it is also used for the id suffix and the sort order.
                summaryRow.fileName = obj_node.xmlStringByXPath("/FMPReport/File/@name");

                // Every retrieval in this iteration calls the shared currentQueryMemory with this
                // row's file name. Because the loop is parallel, these calls happen on several
                // threads at once, one file name per thread. The query type passed here matches
                // the one given to the "Tables" browser item, so the count and the browsable list
                // come from the same kind of query.
                ObservableCollection<BrowserItem> list_Tables = currentQueryMemory.retrieveResultsFor(XMLQueryType.Tables, summaryRow.fileName);
                // The flat query types are used for fields, scripts, steps, layouts and layout
                // objects. The per-file browser items below use the same flat types, so each count
                // lines up with what its item opens.
                ObservableCollection<BrowserItem> list_Fields = currentQueryMemory.retrieveResultsFor(XMLQueryType.FieldsFlat, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Scripts = currentQueryMemory.retrieveResultsFor(XMLQueryType.ScriptsFlat, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Steps = currentQueryMemory.retrieveResultsFor(XMLQueryType.StepsFlat, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Layouts = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutsFlat, summaryRow.fileName);
                // This result feeds layoutObjectsCount. Its browser item uses the same
                // LayoutObjectsFlat type with the label "Layout Objects".
                ObservableCollection<BrowserItem> list_LayoutObjects = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutObjectsFlat, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Themes = currentQueryMemory.retrieveResultsFor(XMLQueryType.Themes, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_CustomFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomFunctions, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_PluginFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.PluginFunctions, summaryRow.fileName);
                // Despite the variable name, this retrieves PluginScriptSteps results. They become
                // pluginScriptStepCount and back the "Plugin Script Steps" browser item.
                ObservableCollection<BrowserItem> list_ScriptStepPlugin = currentQueryMemory.retrieveResultsFor(XMLQueryType.PluginScriptSteps, summaryRow.fileName);
                
                // The next three retrievals cover privilege sets, accounts and extended
                // privileges. Each one is counted directly, with no filtering or merging, unlike
                // the broken-reference, unreferenced and indirection counts further down.
                ObservableCollection<BrowserItem> list_PrivilegeSets = currentQueryMemory.retrieveResultsFor(XMLQueryType.PrivilegeSets, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Accounts = currentQueryMemory.retrieveResultsFor(XMLQueryType.Accounts, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_ExtendedPrivileges = currentQueryMemory.retrieveResultsFor(XMLQueryType.ExtendedPrivileges, summaryRow.fileName);
                // Custom menu sets, custom menus and custom menu items are three separate
                // retrievals with separate counts. The CustomMenuItems results are shown under the
                // shorter label "Menu Items".
                ObservableCollection<BrowserItem> list_CustomMenuSets = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenuSets, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_CustomMenus = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenus, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_CustomMenuItems = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenuItems, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_ValueLists = currentQueryMemory.retrieveResultsFor(XMLQueryType.ValueLists, summaryRow.fileName);
                // Table occurrences are counted here in full. A separate UnreferencedObjects_TOs
                // retrieval below feeds only the pooled unreferenced count.
                ObservableCollection<BrowserItem> list_TableOccurrences = currentQueryMemory.retrieveResultsFor(XMLQueryType.TableOccurrences, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_Relationships = currentQueryMemory.retrieveResultsFor(XMLQueryType.Relationships, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_SerializedFields = currentQueryMemory.retrieveResultsFor(XMLQueryType.SerializedFields, summaryRow.fileName);
                // FileReferences results are counted as fileReferenceCount. Their browser item is
                // labelled "External Data Sources" rather than after the query type.
                ObservableCollection<BrowserItem> list_FileReferences = currentQueryMemory.retrieveResultsFor(XMLQueryType.FileReferences, summaryRow.fileName);
                // AuthorizedFileAccess results appear under the label "File Access" and set
                // authorizedFileAccessCount.
                ObservableCollection<BrowserItem> list_AuthorizedFileAccess = currentQueryMemory.retrieveResultsFor(XMLQueryType.AuthorizedFileAccess, summaryRow.fileName);
                // Global variables are the last of the directly counted categories. The three
                // retrievals that follow all reshape their results before counting.
                ObservableCollection<BrowserItem> list_GlobalVariables = currentQueryMemory.retrieveResultsFor(XMLQueryType.GlobalVariables, summaryRow.fileName);
                // Broken references are counted one level down. Each top-level result is treated
                // as a group, and only its children are kept. A group whose children count as zero
                // adds nothing. All kept children are then merged into one flat list. For example,
                // groups with 3, 0 and 2 children give a count of 5, not 3.
                ObservableCollection<BrowserItem> list_BrokenReferences = new ObservableCollection<BrowserItem>(new List<BrowserItem>(currentQueryMemory.retrieveResultsFor(XMLQueryType.BrokenReferences, summaryRow.fileName))
                                                                                                                .ConvertAll(item =>
                                                                                                                {
                                                                                                                    // The zero test uses correctedCount, the same
                                                                                                                    // measure applied to every final count. When the
                                                                                                                    // group is kept, its children are copied into a new
                                                                                                                    // List, so the merge below builds a separate list
                                                                                                                    // instead of adding to the group's own child
                                                                                                                    // collection.
                                                                                                                    return
                                                                                                                    (item.children.correctedCount() == 0) ?
                                                                                                                    new List<BrowserItem>() :
                                                                                                                    new List<BrowserItem>(item.children);
                                                                                                                }
                                                                                                                ).Aggregate(new List<BrowserItem>(), (acc, x) => {
                                                                                                                    // Whatever Merge returns becomes the accumulator for
                                                                                                                    // the next group. The seed is a new empty list, so
                                                                                                                    // when there are no broken-reference groups the
                                                                                                                    // wrapped collection is empty and the count is zero.
                                                                                                                    return
                                                                                                                    acc.Merge(x);
                                                                                                                }
                                                                                                                ));
                // Each of the six unreferenced-object categories is fetched on its own, so that
                // each can pass its own correctedCount test before it joins the pool.
                ObservableCollection<BrowserItem> list_UnreferencedObjects_Fields = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Fields, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_UnreferencedObjects_Scripts = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Scripts, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_UnreferencedObjects_Layouts = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Layouts, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_UnreferencedObjects_ValueLists = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_ValueLists, summaryRow.fileName);
                ObservableCollection<BrowserItem> list_UnreferencedObjects_CustomFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_CustomFunctions, summaryRow.fileName);
                // This table-occurrence subset is used only for pooling. The "Unreferenced
                // Objects" browser item below uses the combined UnreferencedObjects query type,
                // not these six.
                ObservableCollection<BrowserItem> list_UnreferencedObjects_TOs = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_TOs, summaryRow.fileName);
                // Unreferenced objects are pooled from six categories: fields, scripts, layouts,
                // value lists, custom functions and table occurrences. The pooled count is the
                // size of that merged collection, not a per-category figure.
                ObservableCollection<BrowserItem> list_UnreferencedObjectsCount = new ObservableCollection<BrowserItem>();
                // A category whose corrected count is zero is swapped for a fresh empty collection
                // before merging, so it contributes nothing to the pool.
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_Fields.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_Fields);
                // The merges run in a fixed order, so fields come first in the pool, then scripts
                // and the rest. Only the pool's size is used here, so the order does not change
                // any number.
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_Scripts.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_Scripts);
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_Layouts.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_Layouts);
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_ValueLists.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_ValueLists);
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_CustomFunctions.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_CustomFunctions);
                // After this last merge, the pool holds the items of every category whose
                // corrected count was non-zero. For example, categories with 2, 0, 1, 0, 0 and 4
                // items give a pool of 7.
                list_UnreferencedObjectsCount.Merge(list_UnreferencedObjects_TOs.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : list_UnreferencedObjects_TOs);
                // This is a second name for the same pooled collection, not a copy. The count
                // below reads the pool directly.
                ObservableCollection<BrowserItem> list_UnreferencedObjects = list_UnreferencedObjectsCount;
                // Only the children of each indirection-source entry are counted, never the
                // entries themselves. The entry named exactly "All Indirection Sources" is skipped
                // entirely, so its children are never added to the count. Entries with no children
                // add nothing. For example, entries "All Indirection Sources" (7 children), A (2)
                // and B (3) give 5.
                List<List<BrowserItem>> list_IndirectionSourcesCount_Prep = currentQueryMemory
                                    .retrieveResultsFor(XMLQueryType.IndirectionSources, summaryRow.fileName)
                                    .ToList()
                                    .ConvertAll(objInner => {
                                        // ToList copies the children, so the list returned for a
                                        // kept entry is separate from the entry's own child
                                        // collection. The name comparison is an exact,
                                        // case-sensitive string equality, so any variation of the
                                        // name is counted like an ordinary entry.
                                        List<BrowserItem> subClasses = objInner.children.ToList();
                                        return
                                        (objInner.name == "All Indirection Sources") ? new List<BrowserItem>() :
                                        (subClasses.Count == 0) ? new List<BrowserItem>() :
                                        subClasses;
                                    });
                // Flattens the per-entry child lists into one collection, so the count below is
                // the total number of kept children across all entries.
                ObservableCollection<BrowserItem> list_IndirectionSourcesCount = new ObservableCollection<BrowserItem>();
                // List.ForEach runs sequentially within this iteration. The target collection is
                // local to the iteration, so no other file's loop touches it.
                list_IndirectionSourcesCount_Prep.ForEach(objInner =>
                {
                    // Children are added one by one in entry order. An entry mapped to an empty
                    // list adds nothing, so only the kept children reach the count.
                    objInner.ForEach(item => list_IndirectionSourcesCount.Add(item));
                });
                // The file name doubles as the id suffix, so every browser item id in this row has
                // the form "<Category>__<fileName>", for example "Tables__Sales". Two files with
                // the same name would produce the same ids.
                summaryRow.idSuffix = summaryRow.fileName;
                // Per-file browser items carry this file's node and the non-aggregate query type.
                // The total and average rows instead use the _AGGREGATE query types with a null
                // node.
                summaryRow.browserItems.Add(new BrowserItem("Tables", $"Tables__{summaryRow.idSuffix}", XMLQueryType.Tables, obj_node, myQueryController));
                // The Add calls fix the order of items in browserItems: tables first and
                // indirection sources last, 26 items in all. The total and average rows add items
                // with the same labels in the same order, so a given position refers to the same
                // category in every row.
                summaryRow.browserItems.Add(new BrowserItem("Fields", $"Fields__{summaryRow.idSuffix}", XMLQueryType.FieldsFlat, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Scripts", $"Scripts__{summaryRow.idSuffix}", XMLQueryType.ScriptsFlat, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Steps", $"Steps__{summaryRow.idSuffix}", XMLQueryType.StepsFlat, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Layouts", $"Layouts__{summaryRow.idSuffix}", XMLQueryType.LayoutsFlat, obj_node, myQueryController));
                // The id part "LayoutObjects" drops the space that appears in the label. The same
                // id prefix is repeated in both aggregate rows.
                summaryRow.browserItems.Add(new BrowserItem("Layout Objects", $"LayoutObjects__{summaryRow.idSuffix}", XMLQueryType.LayoutObjectsFlat, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Themes", $"Themes__{summaryRow.idSuffix}", XMLQueryType.Themes, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Custom Functions", $"CustomFunctions__{summaryRow.idSuffix}", XMLQueryType.CustomFunctions, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Plugin Functions", $"PluginFunctions__{summaryRow.idSuffix}", XMLQueryType.PluginFunctions, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Plugin Script Steps", $"PluginScriptSteps__{summaryRow.idSuffix}", XMLQueryType.PluginScriptSteps, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Privilege Sets", $"PrivilegeSets__{summaryRow.idSuffix}", XMLQueryType.PrivilegeSets, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Accounts", $"Accounts__{summaryRow.idSuffix}", XMLQueryType.Accounts, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Extended Privileges", $"ExtendedPrivileges__{summaryRow.idSuffix}", XMLQueryType.ExtendedPrivileges, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Custom Menu Sets", $"CustomMenuSets__{summaryRow.idSuffix}", XMLQueryType.CustomMenuSets, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Custom Menus", $"CustomMenus__{summaryRow.idSuffix}", XMLQueryType.CustomMenus, obj_node, myQueryController));
                // The CustomMenuItems query type is exposed with the label "Menu Items" and the id
                // prefix "MenuItems", and both aggregate rows follow the same naming.
                summaryRow.browserItems.Add(new BrowserItem("Menu Items", $"MenuItems__{summaryRow.idSuffix}", XMLQueryType.CustomMenuItems, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Value Lists", $"ValueLists__{summaryRow.idSuffix}", XMLQueryType.ValueLists, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Table Occurrences", $"TableOccurrences__{summaryRow.idSuffix}", XMLQueryType.TableOccurrences, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Relationships", $"Relationships__{summaryRow.idSuffix}", XMLQueryType.Relationships, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Serialized Fields", $"SerializedFields__{summaryRow.idSuffix}", XMLQueryType.SerializedFields, obj_node, myQueryController));
                // The label and id prefix say "External Data Sources", while the query type is
                // FileReferences. The count shown beside it is fileReferenceCount.
                summaryRow.browserItems.Add(new BrowserItem("External Data Sources", $"ExternalDataSources__{summaryRow.idSuffix}", XMLQueryType.FileReferences, obj_node, myQueryController));
                // The "File Access" item opens AuthorizedFileAccess results, which are the same
                // results counted in authorizedFileAccessCount.
                summaryRow.browserItems.Add(new BrowserItem("File Access", $"FileAccess__{summaryRow.idSuffix}", XMLQueryType.AuthorizedFileAccess, obj_node, myQueryController));
                summaryRow.browserItems.Add(new BrowserItem("Global Variables", $"GlobalVariables__{summaryRow.idSuffix}", XMLQueryType.GlobalVariables, obj_node, myQueryController));
                // This item uses the BrokenReferences query type as retrieved. The displayed count
                // instead reflects the flattened children built above, so the item's top-level
                // entries can be fewer than that number.
                summaryRow.browserItems.Add(new BrowserItem("Broken References", $"BrokenReferences__{summaryRow.idSuffix}", XMLQueryType.BrokenReferences, obj_node, myQueryController));
                // The item points at the combined UnreferencedObjects query type. The count beside
                // it was pooled from the six separate unreferenced categories.
                summaryRow.browserItems.Add(new BrowserItem("Unreferenced Objects", $"UnreferencedObjects__{summaryRow.idSuffix}", XMLQueryType.UnreferencedObjects, obj_node, myQueryController));
                // This item uses the unfiltered IndirectionSources type, so it can still show the
                // "All Indirection Sources" entry that the count leaves out.
                summaryRow.browserItems.Add(new BrowserItem("Indirection Sources", $"IndirectionSources__{summaryRow.idSuffix}", XMLQueryType.IndirectionSources, obj_node, myQueryController));
                


                // Every count comes from correctedCount on the retrieved collection, the same
                // measure used for the zero checks above, so the displayed numbers match what was
                // merged.
                summaryRow.tableCount = list_Tables.correctedCount();
                // The same row fields later receive fractional values in the average row, so these
                // per-file counts are stored in fields that can hold non-integer numbers.
                summaryRow.fieldCount = list_Fields.correctedCount();
                summaryRow.scriptsCount = list_Scripts.correctedCount();
                // scriptStepCount comes from the StepsFlat results, matching the "Steps" browser
                // item.
                summaryRow.scriptStepCount = list_Steps.correctedCount();
                summaryRow.layoutCount = list_Layouts.correctedCount();
                summaryRow.layoutObjectsCount = list_LayoutObjects.correctedCount();
                summaryRow.themeCount = list_Themes.correctedCount();
                summaryRow.customFunctionCount = list_CustomFunctions.correctedCount();
                summaryRow.pluginFunctionCount = list_PluginFunctions.correctedCount();
                // This assignment takes its value from the PluginScriptSteps retrieval stored
                // under the name list_ScriptStepPlugin.
                summaryRow.pluginScriptStepCount = list_ScriptStepPlugin.correctedCount();

                summaryRow.privilegeSetCount = list_PrivilegeSets.correctedCount();
                summaryRow.accountCount = list_Accounts.correctedCount();
                // The three security counts are the plain corrected sizes of their retrieved
                // collections.
                summaryRow.extendedPrivilegeCount = list_ExtendedPrivileges.correctedCount();
                summaryRow.customMenuSetCount = list_CustomMenuSets.correctedCount();
                summaryRow.customMenuCount = list_CustomMenus.correctedCount();
                summaryRow.menuItemCount = list_CustomMenuItems.correctedCount();
                summaryRow.valueListCount = list_ValueLists.correctedCount();
                // tableOccurrenceCount comes from the full TableOccurrences retrieval, not from
                // the unreferenced table-occurrence subset.
                summaryRow.tableOccurrenceCount = list_TableOccurrences.correctedCount();
                summaryRow.relationshipCount = list_Relationships.correctedCount();
                summaryRow.serializedFieldCount = list_SerializedFields.correctedCount();
                // fileReferenceCount is the number shown for the "External Data Sources" item.
                summaryRow.fileReferenceCount = list_FileReferences.correctedCount();
                summaryRow.authorizedFileAccessCount = list_AuthorizedFileAccess.correctedCount();
                // globalVariableCount is the last of the 23 directly counted values. The three
                // that follow come from the reshaped collections.
                summaryRow.globalVariableCount = list_GlobalVariables.correctedCount();
                // This is the size of the pooled collection built from the six unreferenced-object
                // categories above.
                summaryRow.unreferencedObjectsCount = list_UnreferencedObjects.correctedCount();
                // This is the number of flattened children, not the number of top-level
                // broken-reference groups.
                summaryRow.brokenReferencesCount = list_BrokenReferences.correctedCount();
                // This excludes the "All Indirection Sources" entry and counts only the children
                // of the other entries.
                summaryRow.indirectionSourcesCount = list_IndirectionSourcesCount.correctedCount();
                
            });

            // This sort runs before the Total and Average rows exist, so only the per-file rows
            // are ordered by name. string.CompareTo uses the current culture's comparison. Every
            // row needs a non-null fileName here: a null on the left-hand side throws.
            list_conversion.Sort((x, y) => x.fileName.CompareTo(y.fileName));

            // The count is taken before any aggregate row is added, so it equals the number of
            // input nodes. This value is the divisor for every average below.
            int targetNodesCount = list_conversion.Count;
            // Aggregate rows are added only when there are at least two files. For a single file,
            // a total and an average would just repeat its own row.
            if (targetNodesCount > 1)
            {
                // Sums are accumulated as double rather than int, so the divisions in the average
                // row give fractional results. For example, table counts 4, 5 and 7 give a total
                // of 16 and an average of 5.333…, where integer division would give 5.
                double FILE_TABLE_COUNT = list_conversion.ConvertAll(obj => obj.tableCount).Aggregate(0.0, (acc, x) => acc + x);
                // ConvertAll copies each row's value into a new list, and Aggregate then adds the
                // values from left to right in file-name order. Each of the 26 sums makes its own
                // pass over the rows.
                double FILE_FIELD_COUNT = list_conversion.ConvertAll(obj => obj.fieldCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_SCRIPTS_COUNT = list_conversion.ConvertAll(obj => obj.scriptsCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_STEP_COUNT = list_conversion.ConvertAll(obj => obj.scriptStepCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_LAYOUT_COUNT = list_conversion.ConvertAll(obj => obj.layoutCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_LAYOUT_OBJECTS_COUNT = list_conversion.ConvertAll(obj => obj.layoutObjectsCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_THEME_COUNT = list_conversion.ConvertAll(obj => obj.themeCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_CUSTOM_FUNCTION_COUNT = list_conversion.ConvertAll(obj => obj.customFunctionCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_PLUGIN_FUNCTION_COUNT = list_conversion.ConvertAll(obj => obj.pluginFunctionCount).Aggregate(0.0, (acc, x) => acc + x);
                // The plugin script step total feeds both pluginScriptStepCount assignments below,
                // the total and the average.
                double FILE_PLUGIN_SCIPT_STEP_COUNT = list_conversion.ConvertAll(obj => obj.pluginScriptStepCount).Aggregate(0.0, (acc, x) => acc + x);

                // The sums for the security and menu categories follow the same pattern and use
                // the same 0.0 seed as the ones above.
                double FILE_PRIVILEGE_SET_COUNT = list_conversion.ConvertAll(obj => obj.privilegeSetCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_ACCOUNT_COUNT = list_conversion.ConvertAll(obj => obj.accountCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_EXTENDED_PRIVILEGE_COUNT = list_conversion.ConvertAll(obj => obj.extendedPrivilegeCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_CUSTOM_MENU_SET_COUNT = list_conversion.ConvertAll(obj => obj.customMenuSetCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_CUSTOM_MENU_COUNT = list_conversion.ConvertAll(obj => obj.customMenuCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_MENU_ITEM_COUNT = list_conversion.ConvertAll(obj => obj.menuItemCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_VALUE_LIST_COUNT = list_conversion.ConvertAll(obj => obj.valueListCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_TABLE_OCCURRENCES_COUNT = list_conversion.ConvertAll(obj => obj.tableOccurrenceCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_RELATIONSHIP_COUNT = list_conversion.ConvertAll(obj => obj.relationshipCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_SERIALIZED_FIELD_COUNT = list_conversion.ConvertAll(obj => obj.serializedFieldCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_FILE_REFERENCE_COUNT = list_conversion.ConvertAll(obj => obj.fileReferenceCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_AUTHORIZED_FILE_ACCESS_COUNT = list_conversion.ConvertAll(obj => obj.authorizedFileAccessCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_GLOBAL_VARIABLE_COUNT = list_conversion.ConvertAll(obj => obj.globalVariableCount).Aggregate(0.0, (acc, x) => acc + x);
                // The last three sums are of the composite counts. Each adds the per-file derived
                // figures, not a fresh pass over the underlying results.
                double FILE_BROKEN_REFERENCES_COUNT = list_conversion.ConvertAll(obj => obj.brokenReferencesCount).Aggregate(0.0, (acc, x) => acc + x);
                double FILE_UNREFERENCED_OBJECTS_COUNT = list_conversion.ConvertAll(obj => obj.unreferencedObjectsCount).Aggregate(0.0, (acc, x) => acc + x);
                // The indirection total adds the already filtered per-file counts. The "All
                // Indirection Sources" children therefore stay excluded from the total as well.
                double FILE_INDIRECTION_SOURCES_COUNT = list_conversion.ConvertAll(obj => obj.indirectionSourcesCount).Aggregate(0.0, (acc, x) => acc + x);



                // The total row has no backing XML node. Its values come only from the per-file
                // sums computed above.
                SummaryRow breakdown_overallTotal = new SummaryRow(null);
                // This label is what appears in the file-name column for the grand-total row.
                breakdown_overallTotal.fileName = "Total";
                // Each total field takes its sum exactly as computed, unrounded. With per-file
                // field counts of 12 and 30, fieldCount here is 42.
                breakdown_overallTotal.tableCount = FILE_TABLE_COUNT;
                breakdown_overallTotal.fieldCount = FILE_FIELD_COUNT;
                breakdown_overallTotal.scriptsCount = FILE_SCRIPTS_COUNT;
                breakdown_overallTotal.scriptStepCount = FILE_STEP_COUNT;
                breakdown_overallTotal.layoutCount = FILE_LAYOUT_COUNT;
                breakdown_overallTotal.layoutObjectsCount = FILE_LAYOUT_OBJECTS_COUNT;
                breakdown_overallTotal.themeCount = FILE_THEME_COUNT;
                breakdown_overallTotal.customFunctionCount = FILE_CUSTOM_FUNCTION_COUNT;
                breakdown_overallTotal.pluginFunctionCount = FILE_PLUGIN_FUNCTION_COUNT;
                // The pluginScriptStepCount of the total row is the sum of the per-file plugin
                // script step counts.
                breakdown_overallTotal.pluginScriptStepCount = FILE_PLUGIN_SCIPT_STEP_COUNT;

                // The security and menu totals repeat the same direct copy of the sums.
                breakdown_overallTotal.privilegeSetCount = FILE_PRIVILEGE_SET_COUNT;
                breakdown_overallTotal.accountCount = FILE_ACCOUNT_COUNT;
                breakdown_overallTotal.extendedPrivilegeCount = FILE_EXTENDED_PRIVILEGE_COUNT;
                breakdown_overallTotal.customMenuSetCount = FILE_CUSTOM_MENU_SET_COUNT;
                breakdown_overallTotal.customMenuCount = FILE_CUSTOM_MENU_COUNT;
                breakdown_overallTotal.menuItemCount = FILE_MENU_ITEM_COUNT;
                breakdown_overallTotal.valueListCount = FILE_VALUE_LIST_COUNT;
                breakdown_overallTotal.tableOccurrenceCount = FILE_TABLE_OCCURRENCES_COUNT;
                breakdown_overallTotal.relationshipCount = FILE_RELATIONSHIP_COUNT;
                breakdown_overallTotal.serializedFieldCount = FILE_SERIALIZED_FIELD_COUNT;
                breakdown_overallTotal.fileReferenceCount = FILE_FILE_REFERENCE_COUNT;
                breakdown_overallTotal.authorizedFileAccessCount = FILE_AUTHORIZED_FILE_ACCESS_COUNT;
                breakdown_overallTotal.globalVariableCount = FILE_GLOBAL_VARIABLE_COUNT;
                // This total is the sum of flattened broken-reference children across files. For
                // example, per-file counts of 5 and 2 give 7.
                breakdown_overallTotal.brokenReferencesCount = FILE_BROKEN_REFERENCES_COUNT;
                breakdown_overallTotal.unreferencedObjectsCount = FILE_UNREFERENCED_OBJECTS_COUNT;
                // This is the last of the 26 total fields. Every count field of this row is set
                // exactly once.
                breakdown_overallTotal.indirectionSourcesCount = FILE_INDIRECTION_SOURCES_COUNT;

                // This fixed suffix keeps the total row's item ids apart from the per-file ids, as
                // long as no analysed file carries the same name.
                breakdown_overallTotal.idSuffix = "FMPERCEPTIONGRANDTOTAL";
                // Aggregate rows pass a null node and rely on the _AGGREGATE query types. The cast
                // to XmlNode selects the constructor overload that takes a node.
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Tables", $"Tables__{breakdown_overallTotal.idSuffix}", XMLQueryType.Tables_AGGREGATE, (XmlNode)null, myQueryController));
                // Apart from the first, each item of the total row repeats the per-file label and
                // id prefix and swaps the query type for its _AGGREGATE counterpart. The total row
                // has no node of its own, so the node argument is null for every item.
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Fields", $"Fields__{breakdown_overallTotal.idSuffix}", XMLQueryType.FieldsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Scripts", $"Scripts__{breakdown_overallTotal.idSuffix}", XMLQueryType.ScriptsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Steps", $"Steps__{breakdown_overallTotal.idSuffix}", XMLQueryType.StepsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Layouts", $"Layouts__{breakdown_overallTotal.idSuffix}", XMLQueryType.LayoutsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Layout Objects", $"LayoutObjects__{breakdown_overallTotal.idSuffix}", XMLQueryType.LayoutObjectsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Themes", $"Themes__{breakdown_overallTotal.idSuffix}", XMLQueryType.Themes_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Custom Functions", $"CustomFunctions__{breakdown_overallTotal.idSuffix}", XMLQueryType.CustomFunctions_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Plugin Functions", $"PluginFunctions__{breakdown_overallTotal.idSuffix}", XMLQueryType.PluginFunctions_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Plugin Script Steps", $"PluginScriptSteps__{breakdown_overallTotal.idSuffix}", XMLQueryType.PluginScriptSteps_AGGREGATE, (XmlNode)null, myQueryController));
                // The security items of the total row follow the same pattern, each using the
                // _AGGREGATE version of the per-file type.
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Privilege Sets", $"PrivilegeSets__{breakdown_overallTotal.idSuffix}", XMLQueryType.PrivilegeSets_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Accounts", $"Accounts__{breakdown_overallTotal.idSuffix}", XMLQueryType.Accounts_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Extended Privileges", $"ExtendedPrivileges__{breakdown_overallTotal.idSuffix}", XMLQueryType.ExtendedPrivileges_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Custom Menu Sets", $"CustomMenuSets__{breakdown_overallTotal.idSuffix}", XMLQueryType.CustomMenuSets_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Custom Menus", $"CustomMenus__{breakdown_overallTotal.idSuffix}", XMLQueryType.CustomMenus_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Menu Items", $"MenuItems__{breakdown_overallTotal.idSuffix}", XMLQueryType.CustomMenuItems_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Value Lists", $"ValueLists__{breakdown_overallTotal.idSuffix}", XMLQueryType.ValueLists_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Table Occurrences", $"TableOccurrences__{breakdown_overallTotal.idSuffix}", XMLQueryType.TableOccurrences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Relationships", $"Relationships__{breakdown_overallTotal.idSuffix}", XMLQueryType.Relationships_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Serialized Fields", $"SerializedFields__{breakdown_overallTotal.idSuffix}", XMLQueryType.SerializedFields_AGGREGATE, (XmlNode)null, myQueryController));
                // The "External Data Sources" label again maps to FileReferences, here in its
                // _AGGREGATE form.
                breakdown_overallTotal.browserItems.Add(new BrowserItem("External Data Sources", $"ExternalDataSources__{breakdown_overallTotal.idSuffix}", XMLQueryType.FileReferences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("File Access", $"FileAccess__{breakdown_overallTotal.idSuffix}", XMLQueryType.AuthorizedFileAccess_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Global Variables", $"GlobalVariables__{breakdown_overallTotal.idSuffix}", XMLQueryType.GlobalVariables_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Broken References", $"BrokenReferences__{breakdown_overallTotal.idSuffix}", XMLQueryType.BrokenReferences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Unreferenced Objects", $"UnreferencedObjects__{breakdown_overallTotal.idSuffix}", XMLQueryType.UnreferencedObjects_AGGREGATE, (XmlNode)null, myQueryController));
                // After this line the total row holds 26 items, matching each per-file row in
                // count, label and order.
                breakdown_overallTotal.browserItems.Add(new BrowserItem("Indirection Sources", $"IndirectionSources__{breakdown_overallTotal.idSuffix}", XMLQueryType.IndirectionSources_AGGREGATE, (XmlNode)null, myQueryController));


                // The average row is built from the same sums, each divided by the number of
                // per-file rows. For example, 16 tables over 3 files gives 5.333….
                SummaryRow breakdown_overallAVG = new SummaryRow(null);
                // Only this row has its kind set. The total row and the per-file rows leave it
                // unchanged.
                breakdown_overallAVG.kind = "Average";
                // This label fills the file-name column for the average row. Like "Total", it is
                // set after the sort, so it has no effect on the ordering.
                breakdown_overallAVG.fileName = "Average by File";
                // targetNodesCount is at least 2 inside this branch, so the division is never by
                // zero.
                breakdown_overallAVG.tableCount = FILE_TABLE_COUNT / targetNodesCount;
                // Each division is done in double. For example, field totals of 10 over 2 files
                // give 5, and 15 over 2 give 7.5.
                breakdown_overallAVG.fieldCount = FILE_FIELD_COUNT / targetNodesCount;
                breakdown_overallAVG.scriptsCount = FILE_SCRIPTS_COUNT / targetNodesCount;
                breakdown_overallAVG.scriptStepCount = FILE_STEP_COUNT / targetNodesCount;
                breakdown_overallAVG.layoutCount = FILE_LAYOUT_COUNT / targetNodesCount;
                breakdown_overallAVG.layoutObjectsCount = FILE_LAYOUT_OBJECTS_COUNT / targetNodesCount;
                breakdown_overallAVG.themeCount = FILE_THEME_COUNT / targetNodesCount;
                breakdown_overallAVG.customFunctionCount = FILE_CUSTOM_FUNCTION_COUNT / targetNodesCount;
                breakdown_overallAVG.pluginFunctionCount = FILE_PLUGIN_FUNCTION_COUNT / targetNodesCount;
                // The plugin script step average uses the same total as the total row's plugin
                // script step value.
                breakdown_overallAVG.pluginScriptStepCount = FILE_PLUGIN_SCIPT_STEP_COUNT / targetNodesCount;

                // The security and menu averages divide their sums by the same number of files.
                breakdown_overallAVG.privilegeSetCount = FILE_PRIVILEGE_SET_COUNT / targetNodesCount;
                breakdown_overallAVG.accountCount = FILE_ACCOUNT_COUNT / targetNodesCount;
                breakdown_overallAVG.extendedPrivilegeCount = FILE_EXTENDED_PRIVILEGE_COUNT / targetNodesCount;
                breakdown_overallAVG.customMenuSetCount = FILE_CUSTOM_MENU_SET_COUNT / targetNodesCount;
                breakdown_overallAVG.customMenuCount = FILE_CUSTOM_MENU_COUNT / targetNodesCount;
                breakdown_overallAVG.menuItemCount = FILE_MENU_ITEM_COUNT / targetNodesCount;
                breakdown_overallAVG.valueListCount = FILE_VALUE_LIST_COUNT / targetNodesCount;
                breakdown_overallAVG.tableOccurrenceCount = FILE_TABLE_OCCURRENCES_COUNT / targetNodesCount;
                breakdown_overallAVG.relationshipCount = FILE_RELATIONSHIP_COUNT / targetNodesCount;
                breakdown_overallAVG.serializedFieldCount = FILE_SERIALIZED_FIELD_COUNT / targetNodesCount;
                breakdown_overallAVG.fileReferenceCount = FILE_FILE_REFERENCE_COUNT / targetNodesCount;
                breakdown_overallAVG.authorizedFileAccessCount = FILE_AUTHORIZED_FILE_ACCESS_COUNT / targetNodesCount;
                breakdown_overallAVG.globalVariableCount = FILE_GLOBAL_VARIABLE_COUNT / targetNodesCount;
                // These three fields are assigned in a different order from the total row. Each
                // field is still set exactly once from its own sum, so the order does not change
                // the result.
                breakdown_overallAVG.unreferencedObjectsCount = FILE_UNREFERENCED_OBJECTS_COUNT / targetNodesCount;
                breakdown_overallAVG.brokenReferencesCount = FILE_BROKEN_REFERENCES_COUNT / targetNodesCount;
                // This is the last of the 26 average fields. For example, filtered indirection
                // counts of 5 and 0 give 2.5.
                breakdown_overallAVG.indirectionSourcesCount = FILE_INDIRECTION_SOURCES_COUNT / targetNodesCount;

                // This is a separate fixed suffix for the average row's item ids.
                breakdown_overallAVG.idSuffix = "FMPERCEPTIONAVERAGE";
                // The average row's items use the same _AGGREGATE query types and null node as the
                // total row's items. Only the id suffix tells them apart.
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Tables", $"Tables__{breakdown_overallAVG.idSuffix}", XMLQueryType.Tables_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Fields", $"Fields__{breakdown_overallAVG.idSuffix}", XMLQueryType.FieldsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Scripts", $"Scripts__{breakdown_overallAVG.idSuffix}", XMLQueryType.ScriptsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Steps", $"Steps__{breakdown_overallAVG.idSuffix}", XMLQueryType.StepsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Layouts", $"Layouts__{breakdown_overallAVG.idSuffix}", XMLQueryType.LayoutsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Layout Objects", $"LayoutObjects__{breakdown_overallAVG.idSuffix}", XMLQueryType.LayoutObjectsFlat_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Themes", $"Themes__{breakdown_overallAVG.idSuffix}", XMLQueryType.Themes_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Custom Functions", $"CustomFunctions__{breakdown_overallAVG.idSuffix}", XMLQueryType.CustomFunctions_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Plugin Functions", $"PluginFunctions__{breakdown_overallAVG.idSuffix}", XMLQueryType.PluginFunctions_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Plugin Script Steps", $"PluginScriptSteps__{breakdown_overallAVG.idSuffix}", XMLQueryType.PluginScriptSteps_AGGREGATE, (XmlNode)null, myQueryController));
                // The security items of the average row repeat the total row's types.
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Privilege Sets", $"PrivilegeSets__{breakdown_overallAVG.idSuffix}", XMLQueryType.PrivilegeSets_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Accounts", $"Accounts__{breakdown_overallAVG.idSuffix}", XMLQueryType.Accounts_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Extended Privileges", $"ExtendedPrivileges__{breakdown_overallAVG.idSuffix}", XMLQueryType.ExtendedPrivileges_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Custom Menu Sets", $"CustomMenuSets__{breakdown_overallAVG.idSuffix}", XMLQueryType.CustomMenuSets_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Custom Menus", $"CustomMenus__{breakdown_overallAVG.idSuffix}", XMLQueryType.CustomMenus_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Menu Items", $"MenuItems__{breakdown_overallAVG.idSuffix}", XMLQueryType.CustomMenuItems_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Value Lists", $"ValueLists__{breakdown_overallAVG.idSuffix}", XMLQueryType.ValueLists_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Table Occurrences", $"TableOccurrences__{breakdown_overallAVG.idSuffix}", XMLQueryType.TableOccurrences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Relationships", $"Relationships__{breakdown_overallAVG.idSuffix}", XMLQueryType.Relationships_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Serialized Fields", $"SerializedFields__{breakdown_overallAVG.idSuffix}", XMLQueryType.SerializedFields_AGGREGATE, (XmlNode)null, myQueryController));
                // The label and query type match the total row's "External Data Sources" item.
                breakdown_overallAVG.browserItems.Add(new BrowserItem("External Data Sources", $"ExternalDataSources__{breakdown_overallAVG.idSuffix}", XMLQueryType.FileReferences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("File Access", $"FileAccess__{breakdown_overallAVG.idSuffix}", XMLQueryType.AuthorizedFileAccess_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Global Variables", $"GlobalVariables__{breakdown_overallAVG.idSuffix}", XMLQueryType.GlobalVariables_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Broken References", $"BrokenReferences__{breakdown_overallAVG.idSuffix}", XMLQueryType.BrokenReferences_AGGREGATE, (XmlNode)null, myQueryController));
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Unreferenced Objects", $"UnreferencedObjects__{breakdown_overallAVG.idSuffix}", XMLQueryType.UnreferencedObjects_AGGREGATE, (XmlNode)null, myQueryController));
                // After this line the average row also holds 26 items, in the same order as every
                // other row.
                breakdown_overallAVG.browserItems.Add(new BrowserItem("Indirection Sources", $"IndirectionSources__{breakdown_overallAVG.idSuffix}", XMLQueryType.IndirectionSources_AGGREGATE, (XmlNode)null, myQueryController));


                // The final order is Total first, then Average, then the per-file rows in the name
                // order set by the sort above.
                List<SummaryRow> post_list_conversion = new List<SummaryRow>();

                // Total is added first and Average second, so they come before every file row
                // regardless of the file names.
                post_list_conversion.Add(breakdown_overallTotal);
                post_list_conversion.Add(breakdown_overallAVG);
                // The per-file rows are added as references, in the sorted order they already
                // have. The same SummaryRow objects filled in the parallel loop end up in the
                // returned block.
                foreach (SummaryRow item in list_conversion)
                    post_list_conversion.Add(item);

                // The variable is rebound to the new list, so the block below receives the
                // aggregate rows as well. Without this assignment only the per-file rows would be
                // returned.
                list_conversion = post_list_conversion;
            }

            

            // The rows are stored in their final order. Single-file and empty inputs reach this
            // point with the list unchanged after sorting.
            outputSummaryBlock.summaryRows = list_conversion;
            // Every row and every browser item in the returned block is created during this call,
            // and nothing from a previous call is reused.
            return outputSummaryBlock;
        }

        
    }

}
