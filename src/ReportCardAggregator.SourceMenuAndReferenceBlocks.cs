/*
 * Builds five report-card blocks (external data sources, file access authorizations, custom menus,
 * unreferenced objects and broken references) from cached query results for one or more report
 * files. Each generator follows the same path: wrap every XmlNode in a DatumCommon, fill each
 * one's keyValueStore in parallel from currentQueryMemory under a block-specific key prefix, and
 * tag every stored item with its file name. After that it sorts the data by file name, merges the
 * stores with aggregateKeyValueStore, and adds rows that read counts from those keys. The row
 * helpers receive the per-file list and the merged store, plus a node and file name only when a
 * single file is being reported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;

namespace PelriTia
{
    partial class ReportCardAggregator
    {

        /// <summary>
        /// Builds the external-data-sources block, with one total row and one sub-row for sources
        /// whose pathList holds more than one entry.
        /// </summary>
        private Block generateExternalDataSourcesBlock(List<XmlNode> targetNodes)
        {
            Block topLevelBlock = new Block("External Data Sources");
            // Gives each report file its own DatumCommon so the parallel loop can write to
            // separate stores without sharing state.
            List<DatumCommon> targetData = targetNodes.ConvertAll(new Converter<XmlNode, DatumCommon>(obj => new DatumCommon(obj)));
            // Each iteration reads and writes only the DatumCommon it receives, so iterations can
            // finish in any order; the sort after the loop puts the final order back.
            Parallel.ForEach(targetData, obj =>
            {
                XmlNode currentNode = obj.node;
                DatumCommon sender = obj;
                // The file name read from the report root is both the cache key for
                // currentQueryMemory and the sort key used once the loop ends.
                var fileName = currentNode.xmlStringByXPath("/FMPReport/File/@name");
                sender.fileName = fileName;
                // Reuses results already held in currentQueryMemory for this file rather than
                // re-running the query over the XML.
                ObservableCollection<BrowserItem> storedItems = currentQueryMemory.retrieveResultsFor(XMLQueryType.FileReferences, fileName);
                // Keeps items whose pathList attribute splits on carriage returns into a piece
                // count other than one, so a value with two paths on two lines counts as
                // multi-target; items with no XML node are skipped before the attribute is read.
                var multiPathItems = storedItems.ToList().FindAll(fin => { var datum = fin.xmlNode; return datum != null && (datum.attributeStringForName("pathList").componentsSeparatedByString("\r").Length != 1); });
                // The EDS_ keys must match the key arguments in the row calls below, or those rows
                // will find no data under them.
                sender.keyValueStore["EDS_externalDataSources"] = storedItems;
                sender.keyValueStore["EDS_multiRef"] = new ObservableCollection<BrowserItem>(multiPathItems);
                // Runs after every key is set so that each stored item, in every collection, gets
                // an AGGREGATE_FileName entry naming the file it came from.
                foreach (var innerObj in sender.keyValueStore)
                {
                    (innerObj.Value.ToList()).ForEach((filt) => filt.detailData["AGGREGATE_FileName"] = fileName);
                }
            }
            );
            // Parallel.ForEach gives no fixed order, so sorting by file name makes the per-file
            // row data come out the same on every run.
            targetData.Sort((x, y) => x.fileName.CompareTo(y.fileName));
            string targetFileName = null;
            XmlNode targetNode = null;
            // When exactly one file is reported, its node and name go to the row builders; with
            // several files, or with none, both stay null.
            if (targetNodes.Count == 1)
            {
                targetNode = targetNodes[0];
                targetFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            // Merges the per-file stores into one dictionary that uses the same keys, so the rows
            // can read totals across all files.
            var bigStore = aggregateKeyValueStore(targetData);
            // The top row counts EDS_externalDataSources per file.
            topLevelBlock.rows.Add(blockRowForCountPerFile("External Data Sources", "EDS_externalDataSources", "External Data Sources", targetNode, XMLQueryType.Themes, bigStore, targetData, "Large numbers of external data sources suggest a wide-ranging network of interconnected databases."
                                                            , "External Data Sources per file", targetFileName));
            // The indentSpaces prefix shows this row as a sub-row of the one above; it sets the
            // EDS_multiRef counts against the EDS_externalDataSources key passed as the base.
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Multi - Target", "EDS_multiRef", "Multi-Target External Data Sources", targetNode, XMLQueryType.Accounts, bigStore, targetData, "EDS_externalDataSources"
                                                                , "Multi-target external data sources are very powerful, but can be indications of either improperly maintained data sources, or the potential for confusion about exactly which copy of an external data source is currently being referenced.", "of external data sources have more than one path", targetFileName));
            return topLevelBlock;
        }


        /// <summary>
        /// Builds the file-access-authorization block, with a total row plus outbound and inbound
        /// sub-rows, all based on one cached result set.
        /// </summary>
        private Block generateFileAccessAuthorizationsBlock(List<XmlNode> targetNodes)
        {
            Block topLevelBlock = new Block("File Access Authorizations");
            List<DatumCommon> targetData = targetNodes.ConvertAll(new Converter<XmlNode, DatumCommon>(obj => new DatumCommon(obj)));
            Parallel.ForEach(targetData, obj =>
            {
                XmlNode currentNode = obj.node;
                DatumCommon sender = obj;
                var fileName = currentNode.xmlStringByXPath("/FMPReport/File/@name");
                sender.fileName = fileName;
                // A single AuthorizedFileAccess query gives the full set, and the two subsets
                // below are split out of it by item code.
                ObservableCollection<BrowserItem> storedItems = currentQueryMemory.retrieveResultsFor(XMLQueryType.AuthorizedFileAccess, fileName);
                // Items are sorted into inbound or outbound only by their code; an item with any
                // other code is counted in the total alone.
                var inboundAuthItems = storedItems.ToList().FindAll(fin => fin.code == XMLQueryType.InboundAuthorization);
                var outboundAuthItems = storedItems.ToList().FindAll(fin => fin.code == XMLQueryType.OutboundAuthorization);
                // The FAA_authorizedFileAccess key holds the full set and serves as the base for
                // both percentage rows below.
                sender.keyValueStore["FAA_authorizedFileAccess"] = storedItems;
                sender.keyValueStore["FAA_inboundAuthorizations"] = new ObservableCollection<BrowserItem>(inboundAuthItems);
                sender.keyValueStore["FAA_outboundAuthorizations"] = new ObservableCollection<BrowserItem>(outboundAuthItems);
                // Tags every item under every FAA_ key with its file name; an item found in both
                // the full set and a subset is simply given the same value twice.
                foreach (var innerObj in sender.keyValueStore)
                {
                    (innerObj.Value.ToList()).ForEach((filt) => filt.detailData["AGGREGATE_FileName"] = fileName);
                }
            }
            );
            targetData.Sort((x, y) => x.fileName.CompareTo(y.fileName));
            string targetFileName = null;
            XmlNode targetNode = null;
            if (targetNodes.Count == 1)
            {
                targetNode = targetNodes[0];
                targetFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            // Merged store keyed by the three FAA_ keys, summed across all sorted files.
            Dictionary<string, ObservableCollection<BrowserItem>> bigStore = aggregateKeyValueStore(targetData);

            // The top row counts authorizations per file.
            topLevelBlock.rows.Add(blockRowForCountPerFile("File Access Authorizations", "FAA_authorizedFileAccess", "File Access Authorizations", targetNode, XMLQueryType.AuthorizedFileAccess, bigStore, targetData, "File access authorizations are powerful for restricting access to particular files, but can lead to a development challenge when trying to do something necessary which nonetheless violates those restrictions."
                                                            , "file access authorizations per file", targetFileName)
                                                            );
            // Outbound share, measured against FAA_authorizedFileAccess.
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Outbound","FAA_outboundAuthorizations","Outbound File Access Authorizations",targetNode,XMLQueryType.OutboundAuthorization,bigStore,targetData,"FAA_authorizedFileAccess"
                                                                ,"If you have both relevant databases in your database design report, each designated access authorization should appear twice.  Once as an outbound authorization in the file where it was defined, and once as an inbound authorization in the external file that was referenced."
                                                                ,"of file access authorizations are outbound", targetFileName));
            // Inbound share, based on the same full set as the outbound row.
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Inbound", "FAA_inboundAuthorizations", "Inbound File Access Authorizations", targetNode, XMLQueryType.InboundAuthorization, bigStore, targetData, "FAA_authorizedFileAccess"
                                                                , "If you have both relevant databases in your database design report, each designated access authorization should appear twice.  Once as an outbound authorization in the file where it was defined, and once as an inbound authorization in the external file that was referenced."
                                                                , "of file access authorizations are inbound", targetFileName));
            return topLevelBlock;
        }


        /// <summary>
        /// Builds the custom-menu block as a chain of ratios: menu sets per file, menus per set,
        /// and menu items per menu.
        /// </summary>
        private Block generateCustomMenuBlock(List<XmlNode> targetNodes)
        {
            Block topLevelBlock = new Block("Custom Menus");
            List<DatumCommon> targetData = targetNodes.ConvertAll(new Converter<XmlNode, DatumCommon>(obj => new DatumCommon(obj)));
            Parallel.ForEach(targetData, obj =>
            {
                XmlNode currentNode = obj.node;
                DatumCommon sender = obj;
                var fileName = currentNode.xmlStringByXPath("/FMPReport/File/@name");
                sender.fileName = fileName;
                // Menu sets, menus and menu items are three separate cached queries per file, not
                // subsets of one query.
                ObservableCollection<BrowserItem> storedItems = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenuSets, fileName);
                ObservableCollection<BrowserItem> customMenus = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenus, fileName);
                ObservableCollection<BrowserItem> customMenuItems = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenuItems, fileName);
                // These three keys link the rows together: each basic-comparison row below uses
                // the key above it as its base.
                sender.keyValueStore["CM_customMenuSets"] = storedItems;
                sender.keyValueStore["CM_customMenus"] = customMenus;
                sender.keyValueStore["CM_customMenuItems"] = customMenuItems;

                // Tags each menu set, menu and menu item with the file it was read from.
                foreach (var innerObj in sender.keyValueStore)
                {
                    (innerObj.Value.ToList()).ForEach((filt) => filt.detailData["AGGREGATE_FileName"] = fileName);
                }
            }
            );
            targetData.Sort((x, y) => x.fileName.CompareTo(y.fileName));
            string targetFileName = null;
            XmlNode targetNode = null;
            if (targetNodes.Count == 1)
            {
                targetNode = targetNodes[0];
                targetFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            Dictionary<string, ObservableCollection<BrowserItem>> bigStore = aggregateKeyValueStore(targetData);

            // Only the set count is a plain per-file count; the two rows below are ratios built on
            // it.
            topLevelBlock.rows.Add(blockRowForCountPerFile("Custom Menu Sets", "CM_customMenuSets", "Custom Menu Sets", targetNode, XMLQueryType.CustomMenuSets, bigStore, targetData, "Large numbers of custom menu sets can pose a support issue when trying to make sure that each user has the oppropriate menu items for their current context.  The more granular this becomes, the greater the total number of menu sets to be maintained."
                                                            , "custom menu sets per file", targetFileName)
                                                            );
            // Compares CM_customMenus with CM_customMenuSets to give menus per menu set; this is a
            // basic comparison, not a percentage, so it carries no indent.
            topLevelBlock.rows.Add(blockRowForBasicComparison("Custom Menus", "CM_customMenus", "Custom Menus", targetNode, XMLQueryType.CustomMenus, bigStore, targetData, "CM_customMenuSets"
                                                                , "Large numbers of custom menus can pose a support issue when trying to make sure that each user has the oppropriate menu items for their current context.  The more granular this becomes, the greater the total number of menus to be maintained."
                                                                , "custom menus per menu set", targetFileName));
            // Uses CM_customMenus as the base, so the figure is menu items per custom menu.
            topLevelBlock.rows.Add(blockRowForBasicComparison("Custom Menu Items", "CM_customMenuItems", "Custom Menu Items", targetNode, XMLQueryType.CustomMenus, bigStore, targetData, "CM_customMenus"
                                                                , "As the count of custom menu items increase, so too does complexity."
                                                                , "custom menu items per custom menu", targetFileName));
            return topLevelBlock;
        }

        /// <summary>
        /// Builds the unreferenced-objects block: one combined count per file, then each object
        /// kind's share of that combined total.
        /// </summary>
        private Block generateUnreferencedObjectsBlock(List<XmlNode> targetNodes)
        {
            Block topLevelBlock = new Block("Unreferenced Objects");
            List<DatumCommon> targetData = targetNodes.ConvertAll(new Converter<XmlNode, DatumCommon>(obj => new DatumCommon(obj)));
            Parallel.ForEach(targetData, obj =>
            {
                XmlNode currentNode = obj.node;
                DatumCommon sender = obj;
                var fileName = currentNode.xmlStringByXPath("/FMPReport/File/@name");
                sender.fileName = fileName;
                // Six cached query results, one for each object kind that is checked for
                // references.
                ObservableCollection<BrowserItem> fields = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Fields, fileName);
                ObservableCollection<BrowserItem> TOs = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_TOs, fileName);
                ObservableCollection<BrowserItem> customFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_CustomFunctions, fileName);
                ObservableCollection<BrowserItem> valueLists = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_ValueLists, fileName);
                ObservableCollection<BrowserItem> layouts = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Layouts, fileName);
                ObservableCollection<BrowserItem> scripts = currentQueryMemory.retrieveResultsFor(XMLQueryType.UnreferencedObjects_Scripts, fileName);

                // A new collection is built for the combined total so that merging into it leaves
                // the six per-kind collections as they are.
                ObservableCollection<BrowserItem> combo = new ObservableCollection<BrowserItem>();
                combo.Merge(fields);
                combo.Merge(TOs);
                combo.Merge(customFunctions);
                combo.Merge(valueLists);
                combo.Merge(layouts);
                combo.Merge(scripts);

                // UNREF_combo is the base for every percentage sub-row below; the six per-kind
                // keys are the numerators.
                sender.keyValueStore["UNREF_combo"] = combo;
                sender.keyValueStore["UNREF_fields"] = fields;
                sender.keyValueStore["UNREF_tableOccurrences"] = TOs;
                sender.keyValueStore["UNREF_customFunctions"] = customFunctions;
                sender.keyValueStore["UNREF_valueLists"] = valueLists;
                sender.keyValueStore["UNREF_layouts"] = layouts;
                sender.keyValueStore["UNREF_scripts"] = scripts;

                // Items under both UNREF_combo and a per-kind key are tagged twice with the same
                // file name.
                foreach (var innerObj in sender.keyValueStore)
                {
                    (innerObj.Value.ToList()).ForEach((filt) => filt.detailData["AGGREGATE_FileName"] = fileName);
                }
            }
            );
            targetData.Sort((x, y) => x.fileName.CompareTo(y.fileName));
            string targetFileName = null;
            XmlNode targetNode = null;
            if (targetNodes.Count == 1)
            {
                targetNode = targetNodes[0];
                targetFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            Dictionary<string, ObservableCollection<BrowserItem>> bigStore = aggregateKeyValueStore(targetData);

            // The top row counts the merged set of unreferenced objects per file.
            topLevelBlock.rows.Add(blockRowForCountPerFile("Unreferenced Objects", "UNREF_combo", "Unreferenced Objects", targetNode, XMLQueryType.UnreferencedObjects, bigStore, targetData, "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                            , "unreferenced objects per file", targetFileName)
                                                            );
            // Each sub-row below sets one per-kind key against UNREF_combo, giving that kind's
            // share of all unreferenced objects.
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Fields", "UNREF_fields", "Unreferenced Fields", targetNode, XMLQueryType.UnreferencedObjects_Fields, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are fields", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Scripts", "UNREF_scripts", "Unreferenced Scripts", targetNode, XMLQueryType.UnreferencedObjects_Scripts, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are scripts", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Layouts", "UNREF_layouts", "Unreferenced Layouts", targetNode, XMLQueryType.UnreferencedObjects_Layouts, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are layouts", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Custom Functions", "UNREF_customFunctions", "Unreferenced Custom Functions", targetNode, XMLQueryType.UnreferencedObjects_CustomFunctions, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are custom functions", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Value Lists", "UNREF_valueLists", "Unreferenced Value Lists", targetNode, XMLQueryType.UnreferencedObjects_ValueLists, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are value lists", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Table Occurrences", "UNREF_tableOccurrences", "Unreferenced Table Occurrences", targetNode, XMLQueryType.UnreferencedObjects_TOs, bigStore, targetData, "UNREF_combo"
                                                                , "Unreferenced objects provide an expression for deprecated code still present in a system.  Before deleting unreferenced objects, always bear in mind it is often possible to use an object through indirection, without generating an valid, usable reference."
                                                                , "of unreferenced objects are table occurrences", targetFileName));
            return topLevelBlock;
        }

        /// <summary>
        /// Builds the broken-references block: a count of broken references, then for each kind of
        /// design element the share that a broken reference touches, plus a count of touched
        /// elements that match no known kind.
        /// </summary>
        private Block generateBrokenReferencesBlock(List<XmlNode> targetNodes)
        {
            Block topLevelBlock = new Block("Broken References");
            List<DatumCommon> targetData = targetNodes.ConvertAll(new Converter<XmlNode, DatumCommon>(obj => new DatumCommon(obj)));
            Parallel.ForEach(targetData, obj =>
            {
                XmlNode currentNode = obj.node;
                DatumCommon sender = obj;
                var fileName = currentNode.xmlStringByXPath("/FMPReport/File/@name");
                sender.fileName = fileName;
                // Flattens the cached BrokenReferences results into one collection of their
                // children; each entry's children are kept only when correctedCount is non-zero,
                // and an empty collection is used otherwise. Aggregate then merges these into a
                // single starting collection, so three entries with 2, 0 and 4 children give 6
                // items.
                ObservableCollection<BrowserItem> brokenReferences = currentQueryMemory.retrieveResultsFor(XMLQueryType.BrokenReferences, fileName).ToList()
                .ConvertAll(new Converter<BrowserItem, ObservableCollection<BrowserItem>>(conv =>
                {
                    ObservableCollection<BrowserItem> child = conv.children;
                    // An entry whose correctedCount is zero adds nothing to the flattened list.
                    if (child.correctedCount() != 0)
                    {
                        return child;
                    }
                    else
                    {
                        return new ObservableCollection<BrowserItem>();
                    }
                })).Aggregate(new ObservableCollection<BrowserItem>(), (agg, x) => agg.Merge(x));

                // Full per-file element lists: these act as the bases for the impacted-element
                // percentages and as the source that filterItemsByNode picks from.
                ObservableCollection<BrowserItem> scripts = currentQueryMemory.retrieveResultsFor(XMLQueryType.ScriptsFlat, fileName);
                ObservableCollection<BrowserItem> fields = currentQueryMemory.retrieveResultsFor(XMLQueryType.FieldsFlat, fileName);
                ObservableCollection<BrowserItem> customFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomFunctions, fileName);
                ObservableCollection<BrowserItem> layouts = currentQueryMemory.retrieveResultsFor(XMLQueryType.Layouts, fileName);
                ObservableCollection<BrowserItem> layoutObjects = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutObjectsFlat, fileName);
                ObservableCollection<BrowserItem> customMenus = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenus, fileName);
                ObservableCollection<BrowserItem> privilegeSets = currentQueryMemory.retrieveResultsFor(XMLQueryType.PrivilegeSets, fileName);

                // Maps each database section to the distinct nodes a broken reference lands in
                // within that section.
                Dictionary<DatabaseSection, List<XmlNode>> correspondingNodes = new Dictionary<DatabaseSection, List<XmlNode>>();
                // Every section in databaseSectionArray gets an empty list first, so the indexer
                // lookups below find a key for any section it contains, including UNDEFINED.
                foreach (DatabaseSection currentSection in databaseSectionArray)
                {
                    correspondingNodes[currentSection] = new List<XmlNode>();
                }

                // Walks the flattened broken-reference children, sorting each reference's affected
                // node into its section.
                foreach (var brokenRef in brokenReferences)
                {
                    var targetNode = brokenRef.xmlNode;
                    // A child with no XML node cannot be placed in a section, so it is skipped.
                    if (targetNode != null)
                    {
                        // Item1 is the section and Item2 is the node within it that the reference
                        // touches.
                        var discovery = determineAffectedDatabaseSection(targetNode);
                        // The Contains check stops a node with several broken references from
                        // being counted more than once, so two broken references in one script
                        // still count as one impacted script.
                        if (!correspondingNodes[discovery.Item1].Contains(discovery.Item2))
                        {
                            correspondingNodes[discovery.Item1].Add(discovery.Item2);
                        }
                    }
                }
                // Each call picks from one full element list the items that match nodes gathered
                // for that section, giving the touched elements of that kind.
                var relevantScripts = filterItemsByNode(scripts, DatabaseSection.Script, correspondingNodes);
                var relevantFields = filterItemsByNode(fields, DatabaseSection.Field, correspondingNodes);
                var relevantFunctions = filterItemsByNode(customFunctions, DatabaseSection.CustomFunction, correspondingNodes);
                var relevantLayouts = filterItemsByNode(layouts, DatabaseSection.Layout, correspondingNodes);
                var relevantLayoutObjects = filterItemsByNode(layoutObjects, DatabaseSection.LayoutObject, correspondingNodes);
                var relevantMenus = filterItemsByNode(customMenus, DatabaseSection.Menu, correspondingNodes);
                var relevantPrivilegeSets = filterItemsByNode(privilegeSets, DatabaseSection.AccessPrivilege, correspondingNodes);
                ObservableCollection<BrowserItem> others = null;
                // Nodes placed in UNDEFINED fit none of the seven sections above; they become a
                // separate "other" collection built directly from those nodes.
                var unrelevantNodes = correspondingNodes[DatabaseSection.UNDEFINED];
                if (unrelevantNodes != null)
                {
                    others = myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(unrelevantNodes);
                }
                else
                {
                    others = new ObservableCollection<BrowserItem>();
                }

                // BR_brokenReferences holds the flattened children rather than the raw query
                // entries, so the top row counts individual broken references.
                sender.keyValueStore["BR_brokenReferences"] = brokenReferences;
                // The BR_ keys for full lists are the bases for the percentage rows; the
                // BR_contact keys below are their numerators.
                sender.keyValueStore["BR_scripts"] = scripts;
                sender.keyValueStore["BR_fields"] = fields;
                sender.keyValueStore["BR_customFunctions"] = customFunctions;
                sender.keyValueStore["BR_layouts"] = layouts;
                sender.keyValueStore["BR_layoutObjects"] = layoutObjects;
                sender.keyValueStore["BR_menus"] = customMenus;
                sender.keyValueStore["BR_privilegeSets"] = privilegeSets;

                // Touched-element subsets, one per section, plus BR_contactOther for nodes in no
                // known section.
                sender.keyValueStore["BR_contactScripts"] = relevantScripts;
                sender.keyValueStore["BR_contactFields"] = relevantFields;
                sender.keyValueStore["BR_contactCustomFunctions"] = relevantFunctions;
                sender.keyValueStore["BR_contactLayouts"] = relevantLayouts;
                sender.keyValueStore["BR_contactLayoutObjects"] = relevantLayoutObjects;
                sender.keyValueStore["BR_contactCustomMenus"] = relevantMenus;
                sender.keyValueStore["BR_contactAccessPrivileges"] = relevantPrivilegeSets;
                sender.keyValueStore["BR_contactOther"] = others;

                // Tags items in all sixteen BR_ collections with the file they came from.
                foreach (var innerObj in sender.keyValueStore)
                {
                    (innerObj.Value.ToList()).ForEach((filt) => filt.detailData["AGGREGATE_FileName"] = fileName);
                }


            }
            );
            // Same ordering step as in the other blocks: parallel filling finishes in any order,
            // and sorting by file name fixes the row order.
            targetData.Sort((x, y) => x.fileName.CompareTo(y.fileName));
            string targetFileName = null;
            XmlNode targetNode = null;
            if (targetNodes.Count == 1)
            {
                targetNode = targetNodes[0];
                targetFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            Dictionary<string, ObservableCollection<BrowserItem>> bigStore = aggregateKeyValueStore(targetData);

            // The top row counts the flattened broken references per file.
            topLevelBlock.rows.Add(blockRowForCountPerFile("Broken References", "BR_brokenReferences", "Broken References", targetNode, XMLQueryType.BrokenReferences, bigStore, targetData, "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                            , "broken references per file", targetFileName)
                                                            );
            // Each impacted row sets a BR_contact key against the matching full-list key, for
            // example BR_contactFields against BR_fields, for that kind's share of affected
            // elements.
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Fields", "BR_contactFields", "Broken References - Fields", targetNode, XMLQueryType.FieldsFlat, bigStore, targetData, "BR_fields"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of fields affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Scripts", "BR_contactScripts", "Broken References - Scripts", targetNode, XMLQueryType.ScriptsFlat, bigStore, targetData, "BR_scripts"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of scripts affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Layouts", "BR_contactLayouts", "Broken References - Layouts", targetNode, XMLQueryType.LayoutsFlat, bigStore, targetData, "BR_layouts"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of layouts affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Layout Objects", "BR_contactLayoutObjects", "Broken References - Layout Objects", targetNode, XMLQueryType.LayoutObjectsFlat, bigStore, targetData, "BR_layoutObjects"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of layout objects affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Custom Functions", "BR_contactCustomFunctions", "Broken References - Custom Functions", targetNode, XMLQueryType.PrivilegeSets, bigStore, targetData, "BR_customFunctions"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of custom functions affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Privilege Sets", "BR_contactAccessPrivileges", "Broken References - Privilege Sets", targetNode, XMLQueryType.PrivilegeSets, bigStore, targetData, "BR_privilegeSets"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of privilege sets affected by broken references", targetFileName));
            topLevelBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Impacted Custom Menus", "BR_contactCustomMenus", "Broken References - Custom Menus", targetNode, XMLQueryType.PrivilegeSets, bigStore, targetData, "BR_menus"
                                                                , "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "of custom menus affected by broken references", targetFileName));
            // "Other" elements have no full list to measure against, so this sub-row is a plain
            // per-file count rather than a percentage.
            topLevelBlock.rows.Add(blockRowForCountPerFile(indentSpaces + "Other Impacted Elements", "BR_contactOther", "Broken References - Other", targetNode, XMLQueryType.References, bigStore, targetData, "Code that touches broken references will either break or perform inconsistently.  They should be repaired or removed."
                                                                , "other elements touched by broken references per file", targetFileName));
            return topLevelBlock;
        }
    }
}
