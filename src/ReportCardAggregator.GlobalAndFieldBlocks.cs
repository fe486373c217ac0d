/*
 * Builds two report-card blocks, one for global variables and one for fields, from one or more
 * parsed XML report documents. Each generator wraps every document in a DatumCommon and fills that
 * datum's keyValueStore in parallel with result collections that currentQueryMemory returns for
 * the document's file name. It then stamps each item with that file name, sorts the data by file
 * name and merges the per-file stores with aggregateKeyValueStore. Rows are appended in a fixed
 * order through the blockRowFor helpers, each naming a store key and, for ratio rows, a second key
 * used as the comparison base. For globals, determineAffectedDatabaseSection maps each reference
 * node to a section and an owning element, and filterItemsByNode keeps only the items whose node
 * is one of those owners.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace PelriTia
{
    partial class ReportCardAggregator
    {
        /// <summary>
        /// Produces the "Global Variables" block: per-file totals for every element kind, the
        /// subset of each kind that global variables touch, and the rows comparing the two.
        /// </summary>
        private Block generateGlobalBlock(List<XmlNode> targetNodes)
        {
            Block outputBlock = new Block("Global Variables");

            // One DatumCommon per input document, in targetNodes order until the sort after the
            // parallel loop reorders them.
            List<DatumCommon> processedGlobalsDataList = targetNodes.ConvertAll(obj => new DatumCommon(obj));


            // Documents are processed independently; the body writes only to its own datum's
            // fileName and keyValueStore, plus the detailData of items retrieved for this file.
            Parallel.ForEach(processedGlobalsDataList, obj => {

                XmlNode globalNode = obj.node;
                DatumCommon passthroughGlobal = obj;


                // The XPath is absolute, so it reads the file name of the whole document that
                // contains the node, and that name keys every lookup below.
                string localFileName = globalNode.xmlStringByXPath("/FMPReport/File/@name");
                passthroughGlobal.fileName = localFileName;


                //how this value is mapped into globalVariables - and indeed if its broken up at all - depends heavily on how the query engine handled the globalVariables query
                var userEntryGlobalResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.GlobalVariables, localFileName);
                // Full per-file result lists; each serves as the total for a percentage row and as
                // the pool that the contact filter narrows down.
                var allScriptsResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.ScriptsFlat, localFileName);
                var allFieldsResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.FieldsFlat, localFileName);
                var allCustomFunctionResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomFunctions, localFileName);
                var allLayoutResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.Layouts, localFileName);
                var allLayoutObjectResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutObjectsFlat, localFileName);
                var allMenuResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomMenus, localFileName);
                var allPrivilegeResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.PrivilegeSets, localFileName);


                // A zero count is replaced by a fresh empty collection, so the loops, the case
                // filter and the store write below all work on an empty collection.
                if (userEntryGlobalResults.correctedCount() == 0)
                {
                    userEntryGlobalResults = new ObservableCollection<BrowserItem>();
                }
                // Folds the children of every global into one collection, starting from an empty
                // seed; with two globals holding 3 and 2 children, Merge runs twice, first on the
                // seed, and its return value becomes the accumulator.
                var contactPoints = userEntryGlobalResults.ToList().Aggregate(new ObservableCollection<BrowserItem>(), (acc, x) => acc.Merge(x.children));


                //Need to tally up all the visited


                Dictionary<DatabaseSection, List<XmlNode>> contactBySection = new Dictionary<DatabaseSection, List<XmlNode>>();

                // Every section gets an empty list up front, so the indexer writes in the loop
                // below and the reads in filterItemsByNode find a key for each section in
                // databaseSectionArray.
                foreach (DatabaseSection val in databaseSectionArray)
                {
                    contactBySection[val] = new List<XmlNode>();
                }

                // Each child of a global is one reference to it; each is classified by the part of
                // the document it sits in.
                foreach (BrowserItem bi in userEntryGlobalResults)
                {
                    foreach (BrowserItem child in bi.children)
                    {
                        XmlNode node = child.xmlNode;
                        // Children without an XML node cannot be classified and are skipped.
                        if (node != null)
                        {
                            Tuple<DatabaseSection, XmlNode> sectData = determineAffectedDatabaseSection(node);
                            DatabaseSection theKey = sectData.Item1;
                            XmlNode theValue = sectData.Item2;

                            // Several references inside the same element resolve to the same owner
                            // node, so this check keeps one entry per element; a script that uses
                            // a global in three steps is counted once.
                            if (!contactBySection[theKey].Contains(theValue))
                            {
                                contactBySection[theKey].Add(theValue);
                            }
                        }

                    }
                }


                // Each full list is narrowed to the items whose own node is one of the collected
                // owner nodes; List.Contains compares XmlNode by reference, so the owner must be
                // the same node object the query produced.
                ObservableCollection<BrowserItem> contactScripts = filterItemsByNode(allScriptsResults, DatabaseSection.Script, contactBySection);
                ObservableCollection<BrowserItem> contactFields = filterItemsByNode(allFieldsResults, DatabaseSection.Field, contactBySection);
                ObservableCollection<BrowserItem> contactCustomFunctions = filterItemsByNode(allCustomFunctionResults, DatabaseSection.CustomFunction, contactBySection);
                ObservableCollection<BrowserItem> contactLayouts = filterItemsByNode(allLayoutResults, DatabaseSection.Layout, contactBySection);
                ObservableCollection<BrowserItem> contactLayoutObjects = filterItemsByNode(allLayoutObjectResults, DatabaseSection.LayoutObject, contactBySection);
                ObservableCollection<BrowserItem> contactCustomMenus = filterItemsByNode(allMenuResults, DatabaseSection.Menu, contactBySection);
                ObservableCollection<BrowserItem> contactAccessPrivileges = filterItemsByNode(allPrivilegeResults, DatabaseSection.AccessPrivilege, contactBySection);



                // References outside every recognised section have no full list to filter, so
                // their owner nodes are turned into browser items directly.
                List<XmlNode> contactsOtherNodeList = contactBySection[DatabaseSection.UNDEFINED];
                ObservableCollection<BrowserItem> contactsOtherBits;
                if (contactsOtherNodeList != null)
                {
                    contactsOtherBits = myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(contactsOtherNodeList);
                }
                else
                {
                    contactsOtherBits = new ObservableCollection<BrowserItem>();
                }

                // Globals whose case-variant detail is non-empty are the ones written with more
                // than one casing.
                var globalsWithCaseVariants = userEntryGlobalResults.Where(filt => filt.detailData["GLOBALVARIABLE_NameCaseVariants"] != "");



                // These key strings are what aggregateKeyValueStore merges and what the rows below
                // look up; renaming one means changing the matching row argument too.
                passthroughGlobal.keyValueStore["GLOB_globalVariables"] = userEntryGlobalResults;

                passthroughGlobal.keyValueStore["GLOB_globalVariablesWithInconsistentCase"] = new ObservableCollection<BrowserItem>(globalsWithCaseVariants);
                passthroughGlobal.keyValueStore["GLOB_scripts"] = allScriptsResults;
                passthroughGlobal.keyValueStore["GLOB_fields"] = allFieldsResults;
                passthroughGlobal.keyValueStore["GLOB_customFunctions"] = allCustomFunctionResults;
                passthroughGlobal.keyValueStore["GLOB_layouts"] = allLayoutResults;
                passthroughGlobal.keyValueStore["GLOB_layoutObjects"] = allLayoutObjectResults;
                passthroughGlobal.keyValueStore["GLOB_menus"] = allMenuResults;
                passthroughGlobal.keyValueStore["GLOB_privilegeSets"] = allPrivilegeResults;

                passthroughGlobal.keyValueStore["GLOB_contactPoints"] = contactPoints;

                passthroughGlobal.keyValueStore["GLOB_contactScripts"] = contactScripts;
                passthroughGlobal.keyValueStore["GLOB_contactFields"] = contactFields;
                passthroughGlobal.keyValueStore["GLOB_contactCustomFunctions"] = contactCustomFunctions;
                passthroughGlobal.keyValueStore["GLOB_contactLayouts"] = contactLayouts;
                passthroughGlobal.keyValueStore["GLOB_contactLayoutObjects"] = contactLayoutObjects;
                passthroughGlobal.keyValueStore["GLOB_contactCustomMenus"] = contactCustomMenus;
                passthroughGlobal.keyValueStore["GLOB_contactAccessPrivileges"] = contactAccessPrivileges;
                passthroughGlobal.keyValueStore["GLOB_contactOther"] = contactsOtherBits;


                //Now that the information is assembled, portion off the filenames for easier tooltip generation.
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> obsKeyVal in passthroughGlobal.keyValueStore)
                {
                    obsKeyVal.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                }



            });

            // Sorting after the parallel loop gives the per-file detail rows a stable order by
            // file name, independent of the order in which the threads finished.
            processedGlobalsDataList.Sort((x, y) => x.fileName.CompareTo(y.fileName));

            string multiFileFileName = null;
            XmlNode multiFileRepresentativeNode = null;

            // With a single document, its node and file name go to every row; with several, both
            // stay null and the rows describe all files together.
            if (targetNodes.Count == 1)
            {
                multiFileRepresentativeNode = targetNodes[0];
                multiFileFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }



            //After the fact we need to re-aggregate everything back together because we can't perform the dictionary write from the parallel branch
            //for globals - we need to manually create it (or just perform the alternate aggregation step)

            var combinedKeyValueStore = aggregateKeyValueStore(processedGlobalsDataList);

            // With several documents, the global list is rebuilt by the query controller from all
            // documents instead of keeping the merged per-file lists; with one document, the
            // per-item file tag is cleared on the globals.
            if (targetNodes.Count != 1)
            {
                combinedKeyValueStore["GLOB_globalVariables"] = myQueryController.buildBrowserItemListForGlobalVariables(targetNodes);
            } else
            {
                combinedKeyValueStore["GLOB_globalVariables"].ToList().ForEach(obj => obj.detailData["AGGREGATE_FileName"] = null);
            }

            // Top row: the global count per file, using only the global list with no comparison
            // base.
            outputBlock.rows.Add(blockRowForCountPerFile("Global Variables",
                "GLOB_globalVariables", "Global Variables",
                multiFileRepresentativeNode, XMLQueryType.GlobalVariables,
                combinedKeyValueStore, processedGlobalsDataList,
                "A high number of global variables can result in a system that is difficult to debug, as tracing contact points (reads and edits) of global variables can be difficult.",
                "global variables per file",
                multiFileFileName
                ));


            // Ratio row: the inconsistent-case globals are compared against GLOB_globalVariables,
            // the key passed after the data list.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "with Inconsistent Case",
                "GLOB_globalVariablesWithInconsistentCase", "Global Variable Names with Inconsistent Case",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_globalVariables",
                "FileMaker is not case-sensitive for variable names, so $$VNAME, $$vname, and $$vName are all treated the same. However, " +
                "inconsistency in global variable names should generally be avoided to aid long-term support and compliance with naming conventions.",
                "of global variables are referenced with inconsistent case",
                multiFileFileName
                ));

            // Compares all merged contact points with the number of globals, giving contact points
            // per global variable.
            outputBlock.rows.Add(blockRowForBasicComparison(
                "Contact Points",
                "GLOB_contactPoints", "Global Variable Contact Points",
                multiFileRepresentativeNode, XMLQueryType.References,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_globalVariables",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "contact points per global variable",
                multiFileFileName
                ));

            // The indented rows split the contact points by section, each compared with the full
            // list of that section stored earlier under the GLOB_ key.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Fields",
                "GLOB_contactFields", "Contact Points - Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_fields",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of fields affected by global variables",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Scripts",
                "GLOB_contactScripts", "Contact Points - Scripts",
                multiFileRepresentativeNode, XMLQueryType.ScriptsFlat,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_scripts",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of scripts affected by global variables",
                multiFileFileName
                ));

            // Layout contacts are only references owned by the layout element itself; anything
            // inside an Object is counted in the layout objects row, because
            // determineAffectedDatabaseSection checks Object before LayoutCatalog.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Layouts",
                "GLOB_contactLayouts", "Contact Points - Layouts",
                multiFileRepresentativeNode, XMLQueryType.LayoutsFlat,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_layouts",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality.  This is basically just the layouts themselves (primarily layout triggers).  Everything further down the hierarchy is covered by the Layout Objects below",
                "of layouts affected by global variables",
                multiFileFileName));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Layout Objects",
                "GLOB_contactLayoutObjects", "Contact Points - Layout Objects",
                multiFileRepresentativeNode, XMLQueryType.LayoutObjectsFlat,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_layoutObjects",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of layout objects affected by global variables",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Custom Functions",
                "GLOB_contactCustomFunctions", "Contact Points - Custom Functions",
                multiFileRepresentativeNode, XMLQueryType.PrivilegeSets,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_customFunctions",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of custom functions affected by global variables",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Privilege Sets",
                "GLOB_contactAccessPrivileges", "Contact Points - Privilege Sets",
                multiFileRepresentativeNode, XMLQueryType.PrivilegeSets,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_privilegeSets",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of privilege sets affected by global variables",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Impacted Custom Menus",
                "GLOB_contactCustomMenus", "Contact Points - Custom Menus",
                multiFileRepresentativeNode, XMLQueryType.PrivilegeSets,
                combinedKeyValueStore, processedGlobalsDataList,
                "GLOB_menus",
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality",
                "of custom menus affected by global variables",
                multiFileFileName
                ));

            // Unclassified contacts have no total to compare against, so this row reports a count
            // per file instead of a percentage.
            outputBlock.rows.Add(blockRowForCountPerFile(indentSpaces + "Other Impacted Elements",
                "GLOB_contactOther", "Contact Points - Other",
                multiFileRepresentativeNode, XMLQueryType.References,
                combinedKeyValueStore, processedGlobalsDataList,
                "The more places in the code that touch global variables, the harder it can be to trace certain kinds of functionality.",
                "other elements touched by global variables per file",
                multiFileFileName
                ));


            return outputBlock;
        }


        /// <summary>
        /// Returns the items from the full list whose node appears among the owner nodes recorded
        /// for theKey, or an empty collection when either side is empty; theKey must already be
        /// present in contactBySection, or the dictionary indexer throws.
        /// </summary>
        private ObservableCollection<BrowserItem> filterItemsByNode(ObservableCollection<BrowserItem> items, DatabaseSection theKey, Dictionary<DatabaseSection, List<XmlNode>> contactBySection)
        {
            if (items.correctedCount() == 0)
            {
                // A fresh empty collection is returned rather than items, so callers always get a
                // separate collection to store and tag.
                return new ObservableCollection<BrowserItem>();
            }


            List<XmlNode> batch = contactBySection[theKey];
            if (batch != null)
            {
                // Each item costs a linear Contains over the batch, so the work grows with items
                // times contact owners.
                return new ObservableCollection<BrowserItem>(items.Where(obj => batch.Contains(obj.xmlNode)));
            }

            return new ObservableCollection<BrowserItem>();
        }


        /// <summary>
        /// Classifies a reference node by the names of its ancestors and returns the section plus
        /// the element that owns it, which is the node that filterItemsByNode later matches
        /// against.
        /// </summary>
        private Tuple<DatabaseSection, XmlNode> determineAffectedDatabaseSection (XmlNode node)
        {


            // Collects the element names on the path from the root down to the node itself; only
            // membership is tested, so the order does not matter here.
            List<string> nodeArray = node.nodeArrayForPath("./ancestor-or-self::*").ConvertAll(obj => (obj.Name == null) ? "" : obj.Name);
            


            DatabaseSection databaseSection = DatabaseSection.UNDEFINED;
            // The node itself is the owner unless an enclosing element of the expected name is
            // found below.
            XmlNode rootNode = node;

            // The branch order decides overlaps: the first catalog name found on the path wins, so
            // a node under both StepList and Object is treated as a script.
            if (nodeArray.Contains("BaseTableCatalog"))
            {
                //Could be coming from the 'BaseTable' or the 'Fields' node
                databaseSection = DatabaseSection.Field;

                // A field reference resolves to its Field element; a node under BaseTableCatalog
                // with no Field ancestor keeps itself as the owner.
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::Field").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }


                
            } else if (nodeArray.Contains("StepList"))
            {
                //Could be coming from the Script Step list or the Script List

                databaseSection = DatabaseSection.Script;
                // A reference anywhere inside a script's steps resolves to the enclosing Script
                // element.
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::Script").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }

            } else if (nodeArray.Contains("CustomFunctionCatalog"))
            {
                databaseSection = DatabaseSection.CustomFunction;
                // Resolves to the enclosing CustomFunction element, or the node itself when there
                // is none.
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::CustomFunction").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }

                
            } else if (nodeArray.Contains("Object"))
            {
                //This is a tricky one,,, because the top level section is 'Layout' but then it does immediately 'Object' indented below.  So I need to simply trap the lowest Object in the chain.

                List<XmlNode> multiplyNestedObjects = node.nodeArrayForPath("./ancestor-or-self::Object");
                // When objects nest, several Object elements match; Last is taken as the
                // innermost, which holds when the list is in document order.
                if (multiplyNestedObjects.Count != 0)
                {
                    rootNode = multiplyNestedObjects.Last();
                }
                

                // Object is tested before LayoutCatalog, so a reference inside any layout object
                // is credited to that object and not to its layout.
                databaseSection = DatabaseSection.LayoutObject;
            } else if (nodeArray.Contains("LayoutCatalog"))
            {
                // Reached only without an Object ancestor, so this covers references on the layout
                // element itself.
                databaseSection = DatabaseSection.Layout;
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::Layout").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }

            }
            else if (nodeArray.Contains("CustomMenuSetCatalog"))
            {
                databaseSection = DatabaseSection.Menu;
                // Resolves to the CustomMenu element inside the menu set catalog.
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::CustomMenu").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }

            } else if (nodeArray.Contains("PrivilegesCatalog"))
            {
                databaseSection = DatabaseSection.AccessPrivilege;
                // Resolves to the enclosing PrivilegeSet element.
                XmlNode targetNode = node.nodeArrayForPath("./ancestor-or-self::PrivilegeSet").FirstOrDefault();
                if (targetNode != null)
                {
                    rootNode = targetNode;
                }

            } else
            {
                // Anything outside the listed catalogs ends up in the UNDEFINED list, with the
                // node itself as owner.
                databaseSection = DatabaseSection.UNDEFINED;
            }


            return new Tuple<DatabaseSection, XmlNode>(databaseSection, rootNode);
        }


        /// <summary>
        /// Produces the "Fields" block: total field count with per-file and per-table tooltips,
        /// then the share of fields with each property.
        /// </summary>
        private Block generateFieldBlock(List<XmlNode> targetNodes)
        {
            Block outputBlock = new Block("Fields");


            // One DatumCommon per document, filled independently in the parallel loop below.
            List<DatumCommon> processedFieldsDataList = targetNodes.ConvertAll(obj => new DatumCommon(obj));


            Parallel.ForEach(processedFieldsDataList, obj => {

                XmlNode fieldNode = obj.node;
                DatumCommon passthroughField = obj;



                string localFileName = fieldNode.xmlStringByXPath("/FMPReport/File/@name");
                passthroughField.fileName = localFileName;


                var tableResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.Tables, localFileName);
                var possibleFieldResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.FieldsFlat, localFileName);
                var serializedFieldResults = currentQueryMemory.retrieveResultsFor(XMLQueryType.SerializedFields, localFileName);


                // The Where queries here are lazy; each runs only when it is wrapped in a new
                // ObservableCollection below, which takes the snapshot stored for the row.
                var globalFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_Global"] == "True");


                var containerFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_DataType"] == "Binary");
                var repeatingFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_Repetitions"] != "");
                // A field counts as indexed only when the value is neither "None" nor empty.
                var indexedFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_Indexed"] != "None" && filt.detailData["TABLEFIELD_Indexed"] != "");

                // Calculated fields are found from the XML attribute rather than detailData; an
                // item with no node yields null and is left out.
                var allCalcFields = possibleFieldResults.Where(filt => filt.xmlNode?.attributeStringForName("fieldType") == "Calculated");
                // Stored and unstored split allCalcFields with no overlap: a value of exactly
                // "True" is stored and any other value is unstored, so the two rows add up to all
                // calculation fields.
                var calcFieldsStored = allCalcFields.Where(filt => filt.xmlNode?.xmlStringByXPath("./Storage/@storeCalculationResults") == "True");
                var calcFieldsUnstored = allCalcFields.Where(filt => filt.xmlNode != null && filt.xmlNode.xmlStringByXPath("./Storage/@storeCalculationResults") != "True");

                var autoEntryCalcFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_AutoEntry"] == "Calculation");
                var lookupFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_AutoEntry"] == "Lookup");


                var validatedFields = possibleFieldResults.Where(filt => filt.detailData["TABLEFIELD_Validation"] != "");








                // The FLD_ keys must match the strings passed to the rows below, including the
                // comparison-base keys FLD_fields and FLD_calcFields.
                passthroughField.keyValueStore["FLD_tables"] = tableResults;
                passthroughField.keyValueStore["FLD_fields"] = possibleFieldResults;
                passthroughField.keyValueStore["FLD_serializedFields"] = serializedFieldResults;


                passthroughField.keyValueStore["FLD_globalFields"] = new ObservableCollection<BrowserItem>(globalFields);
                passthroughField.keyValueStore["FLD_containerFields"] = new ObservableCollection<BrowserItem>(containerFields);
                passthroughField.keyValueStore["FLD_repeatingFields"] = new ObservableCollection<BrowserItem>(repeatingFields);
                passthroughField.keyValueStore["FLD_indexedFields"] = new ObservableCollection<BrowserItem>(indexedFields);
                passthroughField.keyValueStore["FLD_calcFields"] = new ObservableCollection<BrowserItem>(allCalcFields);
                passthroughField.keyValueStore["FLD_storedCalcFields"] = new ObservableCollection<BrowserItem>(calcFieldsStored);
                passthroughField.keyValueStore["FLD_unstoredCalcFields"] = new ObservableCollection<BrowserItem>(calcFieldsUnstored);
                passthroughField.keyValueStore["FLD_autoEntryCalcFieldNodes"] = new ObservableCollection<BrowserItem>(autoEntryCalcFields);
                passthroughField.keyValueStore["FLD_lookupFieldNodes"] = new ObservableCollection<BrowserItem>(lookupFields);
                passthroughField.keyValueStore["FLD_validatedFieldNodes"] = new ObservableCollection<BrowserItem>(validatedFields);

                //Now that the information is assembled, portion off the filenames for easier tooltip generation.
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> obsKeyVal in passthroughField.keyValueStore)
                {
                    // Tags each item with its file name for tooltips, as in the globals block.
                    obsKeyVal.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                }




            });

            // Sorts by file name so the tooltip rows appear in file-name order whatever order the
            // threads finished in.
            processedFieldsDataList.Sort((x, y) => x.fileName.CompareTo(y.fileName));

            string multiFileFileName = null;
            XmlNode multiFileRepresentativeNode = null;

            if (targetNodes.Count == 1)
            {
                multiFileRepresentativeNode = targetNodes[0];
                multiFileFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }




            //After the fact we need to re-aggregate everything back together because we can't perform the dictionary write from the parallel branch
            //for fields - we need to manually create it (or just perform the alternate aggregation step)

            var fldKeyValueStore = aggregateKeyValueStore(processedFieldsDataList);


            // The top row is built by hand so that it can carry per-table tooltips; 300 fields
            // over 2 files gives 150 fields per file, formatted by basicNumberFormatter2.
            ObservableCollection<BrowserItem> allFields = fldKeyValueStore["FLD_fields"];
            int fileCount = targetNodes.Count;
            string fieldCountTitle = "Field Count";
            string fieldCountDescription = "A high number of fields may suggest tables that may benefit for normalization.";
            string fieldCountValue = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(allFields.Count);
            string fieldCountComparison = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2((double)allFields.Count / (double)fileCount) + " fields per file";
            Row fieldCountRow = new Row(fieldCountTitle, "FLD_fields", fieldCountValue, fieldCountComparison, fieldCountDescription,
                new BrowserItem("Fields", "FLD_fields", XMLQueryType.FieldsFlat, multiFileRepresentativeNode, myQueryController, allFields));

            // The per-file breakdown is added only when several documents were given, since
            // multiFileFileName is set only for a single document.
            if (multiFileFileName == null)
            {
                foreach (DatumCommon datum in processedFieldsDataList)
                {
                    ObservableCollection<BrowserItem> fileTables = datum.keyValueStore["FLD_tables"];
                    ObservableCollection<BrowserItem> fileFields = datum.keyValueStore["FLD_fields"];
                    // A null from the formatter becomes an empty string in the tooltip.
                    string fileFieldCount = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(fileFields.Count) ?? "";
                    // Fields per table is computed only when the file has tables; 40 fields in 8
                    // tables gives 5, while zero tables leaves the comparison empty instead of
                    // showing an infinite ratio.
                    if (fileTables.Count != 0)
                    {
                        string fieldsPerTable = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2((double)fileFields.Count / (double)fileTables.Count) + " fields per table";
                        fieldCountRow.tooltipRows.Add(new DetailRow(datum.fileName, fileFieldCount, fieldsPerTable));
                    }
                    else
                    {
                        string fieldsPerTable = "";
                        fieldCountRow.tooltipRows.Add(new DetailRow(datum.fileName, fileFieldCount, fieldsPerTable));
                    }
                }
            }

            outputBlock.rows.Add(fieldCountRow);


            // Serialized fields are reported as a count per file and are not compared with the
            // total.
            outputBlock.rows.Add(blockRowForCountPerFile(indentSpaces + "Serialized Fields",
                "FLD_serializedFields", "Serialized Fields",
                multiFileRepresentativeNode, XMLQueryType.SerializedFields,
                fldKeyValueStore, processedFieldsDataList,
                "Special care must be taken when migrating data into a system with serialized fields.",
                "serialized fields per file",
                multiFileFileName
                ));


            // Percentage rows default to FLD_fields as the comparison base.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Global Fields",
                "FLD_globalFields", "Global Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "When global fields are present, there may be a behavioral difference between deleting all data from a system and creating a clone.",
                "of fields are global",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Container Fields",
                "FLD_containerFields", "Container Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Container fields may be used for media/file storage or for interface control.",
                "of fields are container fields",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Repeating Fields",
                "FLD_repeatingFields", "Repeating Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "While there are valid uses for repeating fields, excessive use of them may be an indicator of a design " +
                "problem, or a system that was originally designed in a much older version FileMaker Pro.",
                "of fields are repeating fields",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Indexed Fields",
                "FLD_indexedFields", "Indexed Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Indexed fields can speed search, but can slow record update, especially in a table with lots of indexed fields and/or over a network.",
                "of fields are indexed",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Calculated Fields",
                "FLD_calcFields", "Calculated Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Calculation fields have different perfomance characteristics depending upon if they are stored or unstored.",
                "of fields are calculation fields",
                multiFileFileName
                ));

            // This row and the stored one use FLD_calcFields as the base, so they show shares of
            // the calculation fields rather than of all fields.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Unstored Calculation Fields",
                "FLD_unstoredCalcFields", "Unstored Calculation Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_calcFields",
                "Unstored calculations can slow display when they are placed on layouts, as their update occurs when there are displayed or referenced.",
                "of calculation fields are unstored",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Stored Calculation Fields",
                "FLD_storedCalcFields", "Stored Calculation Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_calcFields",
                "Stored calculations are recalculated when their dependent data is changed, even if the value is not immediately needed.",
                "of calculation fields are stored",
                multiFileFileName
                ));

            // Auto-entry and lookup are matched on the same detail value, so a field is counted in
            // at most one of these two rows.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Auto-Entry Calc Fields",
                "FLD_autoEntryCalcFieldNodes", "Auto-Entry Calc Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Fields with auto-entry calculations can have a performance impact similar to stored calculations.  Their ability to store calculations " +
                "that would otherwise cause them to be unstored, however, means that the performance on update is generally slightly slower.",
                "of fields have auto-entry calculations",
                multiFileFileName
                ));

            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Lookup Fields",
                "FLD_lookupFieldNodes", "Lookup Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Lookup fields can cause significant performance impact, especially since they are often used in batches.  Additionally, " +
                "this indicates that data is being snapped off at particular times, which means that functionality changes to the source fields " +
                "will likely need to be propagated to the lookup fields that reference them.",
                "of fields are lookups",
                multiFileFileName
                ));

            // A field counts as validated whenever its validation detail is non-empty.
            outputBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "Validated Fields",
                "FLD_validatedFieldNodes", "Validated Fields",
                multiFileRepresentativeNode, XMLQueryType.FieldsFlat,
                fldKeyValueStore, processedFieldsDataList,
                "FLD_fields",
                "Validated fields, while periodically critical, can have both a performance impact and a user " +
                "experience impact.",
                "of fields are validated",
                multiFileFileName
                ));


            return outputBlock;

        }
    }
}
