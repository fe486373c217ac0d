/*
 * Builds the ObservableCollection<BrowserItem> lists the browser shows for parsed FMPReport XML
 * documents: table occurrences with layout and relationship counts, global variables grouped
 * across documents, search results, flattened layout objects, theme sections and indented script
 * steps. Most builders run XPath queries over an XmlNode, wrap each hit in a BrowserItem tied to
 * this controller, and fill its detailData; several of them turn an empty result into a single
 * nothing-found item. generateChildrenFromAggregateCode is the multi-document path. It takes the
 * loaded documents from documentNodeList, smallest first, and either calls a dedicated
 * multi-document builder or runs the single-document builder on each document. In most of these
 * branches it tags items with AGGREGATE_FileName before combining the results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml;

namespace PelriTia
{
    public partial class QueryController
    {
        /// <summary>
        /// Builds one item per table occurrence in the relationship graph, with counts of how often
        /// its name appears as a layout's table and as either side of a relationship. All name
        /// lists are gathered up front, so each occurrence needs only a dictionary lookup rather
        /// than a fresh query.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForTableOccurrences(XmlNode baseNode)
        {
            // Table occurrences come from RelationshipGraph/TableList in document order, which is
            // also the order of the returned items.
            List<XmlNode> tableOccurrences = new List<XmlNode>(baseNode?.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table"));
            // The second branch of the union picks up layouts nested in groups at any depth, so a
            // table used by a grouped layout still counts. The list keeps one entry per layout, so
            // repeated names are expected and become counts.
            List<string> usedTOs = new List<string>(baseNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog/Layout/Table | " +
                                                                              "/FMPReport/File/LayoutCatalog//Group/Layout/Table")
                                                            .ConvertAll(a => a.attributeStringForName("name")));
            // Left and right table names are collected separately and merged at 28, so a
            // relationship whose two sides name the same occurrence adds two to that occurrence's
            // count.
            List<string> leftRelationships = new List<string>(baseNode?.nodeArrayForPath("/FMPReport/File/RelationshipGraph/RelationshipList/" +
                                                                                         "Relationship/LeftTable")
                                                                       .ConvertAll(a => a.attributeStringForName("name")));
            List<string> rightRelationships = new List<string>(baseNode?.nodeArrayForPath("/FMPReport/File/RelationshipGraph/RelationshipList/" +
                                                                                          "Relationship/RightTable")
                                                                        .ConvertAll(a => a.attributeStringForName("name")));
            // The counted sets turn the repeated names into name-to-count maps; for example, three
            // layouts on "Invoices" give layoutCountedSet.contents["Invoices"] == 3.
            SYTERIACountedSet layoutCountedSet = new SYTERIACountedSet(usedTOs);
            SYTERIACountedSet relationshipCountedSet = new SYTERIACountedSet(leftRelationships.Merge(rightRelationships));
            ObservableCollection<BrowserItem> retObjects = new ObservableCollection<BrowserItem>();

            // With no occurrences at all, the list holds just the nothing-found item instead of
            // being empty.
            if (tableOccurrences.Count == 0)
            {
                retObjects.Add(Toolbox.nothingFoundBrowserItem());
            }
            else
            {
                foreach (XmlNode tableOccurrence in tableOccurrences)
                {
                    string tableOccurrenceName = tableOccurrence.attributeStringForName("name");

                    BrowserItem browserItem = new BrowserItem(tableOccurrenceName, XMLQueryType.TableOccurrence, tableOccurrence, this);

                    // A name missing from a counted set stays at zero instead of failing on an
                    // absent dictionary key.
                    int layoutCount = 0;
                    if (layoutCountedSet.contents.ContainsKey(tableOccurrenceName))
                    {
                        layoutCount = layoutCountedSet.contents[tableOccurrenceName];
                    }

                    int relationshipCount = 0;
                    if (relationshipCountedSet.contents.ContainsKey(tableOccurrenceName))
                    {
                        relationshipCount = relationshipCountedSet.contents[tableOccurrenceName];
                    }
                    // Both the name and the id of the occurrence's FileReference are read; an
                    // occurrence without a FileReference gets empty strings for both.
                    string remoteFileRaw = tableOccurrence.xmlStringByXPath("./FileReference/@name");
                    string referenceID = tableOccurrence.xmlStringByXPath("./FileReference/@id");
                    // The catalog entry must match both id and name, and the name is quoted
                    // through sanitizedXPath so quotes inside it cannot break the expression. In
                    // the link attribute, "_fmp12.xml" is then replaced with ".fmp12"; for
                    // example, "Sales_fmp12.xml" becomes "Sales.fmp12".
                    string remoteFile = tableOccurrence.xmlStringByXPath("/FMPReport/File/ExternalDataSourcesCatalog/" +
                                                                   $"FileReference[@id='{referenceID}' and " +
                                                                      $"@name={remoteFileRaw.sanitizedXPath()}]/@link").Replace("_fmp12.xml", ".fmp12");

                    // detailData is cleared before the union, so only the keys below are present
                    // afterwards.
                    browserItem.detailData.Clear();

                    // TABLEOCCURRENCE_Remote depends only on whether the occurrence carries a
                    // FileReference name, not on whether the catalog lookup at 56 found a link.
                    browserItem.detailData.union(new Dictionary<string, string>
                    {
                        {"COMMON_FMPID",  tableOccurrence.attributeStringForName("id")},
                        {"TABLEOCCURRENCE_LayoutCount", $"{layoutCount}"},
                        {"TABLEOCCURRENCE_BaseTable", tableOccurrence.attributeStringForName("baseTable")},
                        {"TABLEOCCURRENCE_Color", tableOccurrence.attributeStringForName("color")},
                        {"TABLEOCCURRENCE_RelationshipCount", $"{relationshipCount}"},
                        {"TABLEOCCURRENCE_Remote", remoteFileRaw.Length == 0 ? "False" : "True"},
                        {"TABLEOCCURRENCE_RemoteFile", remoteFile}
                    });

                    // Children are built here eagerly and detailsPulled is set, so each item
                    // leaves this method with both its children and its details already filled.
                    browserItem.children = generateChildrenFromNodeAndCode(tableOccurrence, XMLQueryType.TableOccurrence);
                    browserItem.detailsPulled = true;
                    retObjects.Add(browserItem);
                }
            }

            return retObjects;
        }

        /// <summary>
        /// Gathers every $$ variable reference across the given documents, grouped without regard
        /// to case, with one child item per match the scanner returns. With one document the groups
        /// point at that document. With several, each child is tagged with its file name, and the
        /// groups get the aggregate code and no node.
        /// </summary>
        public ObservableCollection<BrowserItem> buildBrowserItemListForGlobalVariables(List<XmlNode> baseNodes)
        {
            // this is a simple intentional dictionary that we append to over and over until we're finished
            Dictionary<string, ObservableCollection<BrowserItem>> retDictionary =
                new Dictionary<string, ObservableCollection<BrowserItem>>();

            // Keyed the same way as retDictionary, it counts each spelling of a variable so the
            // most used spelling can name the group.
            Dictionary<string, SYTERIACountedSet> retDictSet = new Dictionary<string, SYTERIACountedSet>();

            foreach (XmlNode node in baseNodes)
            {
                // Read once per document, to tag the children when several documents are scanned.
                string aggregateFileName = node.xmlStringByXPath("/FMPReport/File/@name");

                List<string> searchStrings = new List<string>();
                // A single union query finds every place a $$ name can appear: calculation chunks,
                // the Name of steps with id 141, step field targets, input fields, text object
                // style data that also contains "<<", file reference paths, universal path lists
                // and find criteria. The contains filters only narrow the candidates; the scanner
                // decides which names are returned.
                searchStrings.Add("//Chunk[@type='NoRef' and contains(.,'$$')] | " +
                                    "//Step[@id='141']/Name[contains(.,'$$')] | " +
                                    "//Step/Field[contains(.,'$$')] | " +
                                    "//Step/InputFields/InputField/Field[contains(.,'$$')] | " +
                                    "//TextObj/CharacterStyleVector/Style/Data[contains(.,'<<') and contains(.,'$$')] | " +
                                    "/FMPReport/File/ExternalDataSourcesCatalog/FileReference/@pathList[contains(.,'$$')] | " +
                                    "//UniversalPathList[contains(.,'$$')] | " +
                                    "//Step//Criteria/Text[contains(.,'$$')]");
                foreach (XmlNode chunk in node.nodeArrayForPath(searchStrings[0]))
                {
                    // Hits inside a step whose enable attribute is "False" are skipped. Hits
                    // outside any step read an empty string and are kept.
                    if (chunk.xmlStringByXPath("ancestor-or-self::Step/@enable") != "False")
                    {
                        // Each backslash-quote pair in the text is replaced by a space. The text
                        // then passes through fmpDeStringAndDeComment before
                        // locateFMPVariableReferences extracts the names.
                        List<string> globalVariablesInScript =
                            FMPVariableScanner.locateFMPVariableReferences(FMPVariableScanner
                                                                            .fmpDeStringAndDeComment(chunk.GetInnerText()
                                                                                                            .Replace(@"\""", " ")));

                        foreach (string globalVariableMatch in globalVariablesInScript)
                        {
                            // Lowercasing groups spellings together; for example, "$$Total" and
                            // "$$TOTAL" share the key "$$total".
                            string newKey = globalVariableMatch.ToLower();

                            // A fresh item is built for every match in globalVariablesInScript, so
                            // a chunk that yields the same name twice contributes two children and
                            // raises Appearances by two.
                            ObservableCollection<BrowserItem> newObservableColection =
                                convertNodeArrayToBrowserItemArray(new List<XmlNode> { chunk });

                            // File names are stamped only when several documents are scanned, so a
                            // single-document list has no AGGREGATE_FileName key.
                            if (baseNodes.Count > 1)
                            {
                                foreach (BrowserItem browserItem in newObservableColection)
                                {
                                    browserItem.detailData["AGGREGATE_FileName"] = aggregateFileName;
                                }
                            }

                            if (!retDictionary.ContainsKey(newKey))
                            {
                                retDictionary[newKey] = newObservableColection;
                            }
                            else
                            {
                                // An existing group is rebuilt as a new collection that holds its
                                // old items followed by the new ones, which keeps discovery order.
                                retDictionary[newKey] =
                                    new ObservableCollection<BrowserItem>(retDictionary[newKey].Concat(newObservableColection));
                            }

                            if (!retDictSet.ContainsKey(newKey))
                            {
                                // The first spelling seeds a new counted set; later spellings of
                                // any case are appended to it at 143.
                                retDictSet[newKey] = new SYTERIACountedSet(new List<string>() { globalVariableMatch });
                            }
                            else
                            {
                                retDictSet[newKey].Append(globalVariableMatch);
                            }
                        }
                    }
                }
            }

            XMLQueryType passBrowserCode;
            XmlNode passBrowserXMLNode;
            // An empty baseNodes list also takes the aggregate branch, with no node.
            if (baseNodes.Count == 1)
            {
                passBrowserCode = XMLQueryType.GlobalVariable;
                passBrowserXMLNode = baseNodes[0];
            }
            else
            {
                passBrowserCode = XMLQueryType.GlobalVariable_AGGREGATE;
                passBrowserXMLNode = null;
            }

            ObservableCollection<BrowserItem> retObservableCollection = new ObservableCollection<BrowserItem>();
            // If no document has any match, the list holds one nothing-found item.
            if (retDictionary.Count == 0)
            {
                retObservableCollection.Add(Toolbox.nothingFoundBrowserItem());
            }
            else
            {
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> pair in retDictionary)
                {
                    var key = pair.Key;
                    var value = pair.Value;

                    var newName = key;
                    var xcFriendlyAlternateCase = "";

                    SYTERIACountedSet currentCountedSet = retDictSet[key];
                    // When the counted set reports one, its only key names the item and no case
                    // variants are listed.
                    if (currentCountedSet.Count() == 1)
                    {
                        newName = currentCountedSet.AllKeys()[0];
                    }
                    else if (currentCountedSet.Count() > 1)
                    {
                        // Otherwise the keys are sorted by count, highest first, so the most used
                        // spelling names the group and every spelling is listed with its count,
                        // separated by "\r". For example, $$Total twice and $$total once give the
                        // name "$$Total" and the variants "$$Total (2)\r$$total (1)".
                        List<string> array = currentCountedSet.AllKeys().OrderByDescending(obj => currentCountedSet.CountForKey(obj)).ToList();
                        newName = array[0];

                        List<string> xcFAAArray = new List<string>();
                        foreach (string alternateCase in array)
                        {
                            xcFAAArray.Add($"{alternateCase} ({currentCountedSet.CountForKey(alternateCase)})");
                        }
                        xcFriendlyAlternateCase = xcFAAArray.joinWithSeparator("\r");
                    }

                    BrowserItem browserItem = new BrowserItem(newName,
                                                              passBrowserCode,
                                                              passBrowserXMLNode,
                                                              this);

                    // The group's collected chunk items become its children, and their number is
                    // the Appearances value.
                    browserItem.children = value;
                    int appearances = value.Count;
                    browserItem.detailData.Clear();
                    browserItem.detailData["GLOBALVARIABLE_Appearances"] = $"{appearances}";
                    browserItem.detailData["GLOBALVARIABLE_NameCaseVariants"] = xcFriendlyAlternateCase;
                    browserItem.detailsPulled = true;

                    retObservableCollection.Add(browserItem);
                }
            }

            // Groups are returned sorted by name without regard to case, so the order does not
            // depend on where each variable was first seen.
            retObservableCollection = new ObservableCollection<BrowserItem>(retObservableCollection.OrderBy(obj => obj.name.ToLower()));

            return retObservableCollection;
        }

        /// <summary>
        /// Translates the hit nodes, removes duplicates and wraps each node in an item of the kind
        /// that node calls for. Nodes for which no item is built are dropped, so an empty result
        /// stays an empty collection.
        /// </summary>
        private ObservableCollection<BrowserItem> buildNewSearchResultsArrayFromNodeArray(List<XmlNode> nodeArray,
                                                                                          XMLQueryType reference)
        {
            ObservableCollection<BrowserItem> newChildren = new ObservableCollection<BrowserItem>();

            List<XmlNode> translatedNodeArray = translateNodeArray(nodeArray);
            foreach (XmlNode node in dedupeNodeArray(translatedNodeArray))
            {
                BrowserItem browserItemForNode = buildNewHeterogeneousBrowserItemFromNode(node);
                if (browserItemForNode != null)
                {
                    newChildren.Add(browserItemForNode);
                }
            }

            return newChildren;
        }

        /// <summary>
        /// Works like buildNewSearchResultsArrayFromNodeArray, except that nodes go through
        /// dereferenceNodeArray instead of translateNodeArray before deduplication.
        /// </summary>
        private ObservableCollection<BrowserItem> buildNewSearchResultsArrayFromDereferencedNodeArray(List<XmlNode> nodeArray,
                                                                                                       XMLQueryType reference)
        {
            ObservableCollection<BrowserItem> newChildren = new ObservableCollection<BrowserItem>();

            List<XmlNode> translatedNodeArray = dereferenceNodeArray(nodeArray);
            foreach (XmlNode node in dedupeNodeArray(translatedNodeArray))
            {
                BrowserItem browserItemForNode = buildNewHeterogeneousBrowserItemFromNode(node);
                if (browserItemForNode != null)
                {
                    newChildren.Add(browserItemForNode);
                }
            }

            return newChildren;
        }

        /// <summary>
        /// Collects layout Objects, leaving out those whose parent is ParameterValues, then fills
        /// the details of all of them in one detailDataGenerator call.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForFlattenedLayoutObjects(XmlNode baseNode, bool wholeDocument)
        {
            List<XmlNode> layoutObjects = new List<XmlNode>();
            // The whole-document path is absolute, so it covers every layout in the document
            // baseNode belongs to; otherwise only Objects below baseNode are taken.
            if (wholeDocument)
            {
                layoutObjects = baseNode.nodeArrayForPath("/FMPReport/File/LayoutCatalog//Object[not(parent::ParameterValues)]");
            }
            else
            {
                layoutObjects = baseNode.nodeArrayForPath(".//Object[not(parent::ParameterValues)]");
            }

            ObservableCollection<BrowserItem> returnArray = buildBrowserItemArrayForFoundLayoutObjects(layoutObjects);

            detailDataGenerator.layoutObjectArrayDetails(returnArray);
            return returnArray;
        }

        /// <summary>
        /// Each node gets the query type Toolbox derives from it and a name generated from that
        /// type. No details or children are filled here.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemArrayForFoundLayoutObjects(List<XmlNode> nodeArray)
        {
            ObservableCollection<BrowserItem> retObject = new ObservableCollection<BrowserItem>();
            foreach (XmlNode node in nodeArray)
            {
                XMLQueryType nodeCode = Toolbox.generateCodeFromNode(node);
                BrowserItem newItem = new BrowserItem(generateNameFromNodeAndCode(node, nodeCode), nodeCode, node, this);
                retObject.Add(newItem);
            }

            return retObject;
        }

        /// <summary>
        /// Returns fixed sections for a theme, all sharing the theme node. Default Styles and
        /// Layout References are always present; Custom Styles appears only when the theme has at
        /// least one CustomStyles/Style.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemArrayForTheme(XmlNode theNode)
        {
            Trace.WriteLine("buildBrowserItemArrayForTheme: - Start '" + theNode.Name + "'");

            var retObject = new ObservableCollection<BrowserItem>
            {
                new BrowserItem("Default Styles", XMLQueryType.ThemeDefaultStyle, theNode, this)
            };
            if (theNode.nodeArrayForPath("./CustomStyles/Style").Count != 0)
            {
                retObject.Add(new BrowserItem("Custom Styles", XMLQueryType.ThemeCustomStyles, theNode, this));
            }

            retObject.Add(new BrowserItem("Layout References", XMLQueryType.References, theNode, this));

            return retObject;
        }

        /// <summary>
        /// Lists a script's steps as items whose names are the step text, indented four spaces for
        /// each open block, with the block depth tracked from step ids.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemArrayForScriptSteps(XmlNode theNode)
        {
            //these steps increase the whitespace indent
            List<string> indentPlusStartSteps = new List<string>()
            {
                "68",
                "71",
                "69",
                "125",
            };

            //these steps decrease the whitespace indent
            List<string> indentMinusStartSteps = new List<string>()
            {
                "69",
                "125",
                "73",
                "70"
            };

            List<XmlNode> stepList = theNode.nodeArrayForPath("./StepList/Step");

            ObservableCollection<BrowserItem> retObject = new ObservableCollection<BrowserItem>();
            // A script with no steps gets a single "Empty Script" item with the nothing-found code
            // and no node, and the method returns early.
            if (stepList.Count == 0)
            {
                retObject.Add(new BrowserItem("Empty Script", XMLQueryType.NOTHINGFOUNDINDICATOR, null, this));
                return retObject;
            }

            // whitespaceIndentCount is the current block depth. It is lowered before a step is
            // drawn and raised after, so a closing step lines up with its opener. An id in both
            // lists, such as 69, sits one level out while the steps after it stay indented.
            int whitespaceIndentCount = 0;
            int whitespaceIndentMultiplier = 4;
            foreach (XmlNode step in stepList)
            {
                var stepCode = step.attributeStringForName("id");

                // For the ids 68, A, 69, B, 70: 68 is drawn at depth 0 and raises the depth to 1,
                // and A gets four spaces. 69 drops the depth to 0, is drawn flush and raises it
                // back to 1, so B gets four spaces. 70 drops the depth to 0 and is drawn flush.
                if (indentMinusStartSteps.Contains(stepCode))
                {
                    //this step, whatever it is, has a negative offset if it starts a line
                    whitespaceIndentCount--;
                }

                var fullStep = step.xmlStringByXPath("./StepText").returnlessString();

                // Depth is clamped at zero only for drawing. The counter itself can go negative
                // when closers outnumber openers, and later openers then start from below zero.
                int whiteSpaceIndents = whitespaceIndentCount < 0 ? 0 : whitespaceIndentCount;

                // Padding to the text length plus the indent width adds exactly depth × 4 spaces;
                // for example, depth 2 adds eight.
                var paddedStep = fullStep.PadLeft(whiteSpaceIndents * whitespaceIndentMultiplier + fullStep.Length);

                retObject.Add(new BrowserItem(paddedStep, XMLQueryType.Step, step, this));

                if (indentPlusStartSteps.Contains(stepCode))
                    //this step has a positive offset if it starts a line
                    whitespaceIndentCount++;
            }

            return retObject;
        }

        /// <summary>
        /// Returns the loaded XML documents ordered by byteSize, smallest first, and skips entries
        /// whose xmlDocument is null.
        /// </summary>
        public List<XmlNode> documentNodeList()
        {
            var retObject = new List<XmlNode>();

            // we sort by size (smallest first)
            xmlFileDataArray.Sort((x, y) => x.byteSize.CompareTo(y.byteSize));
            // The Sort above reorders xmlFileDataArray itself, so the new order stays in place for
            // every later user of that field.
            foreach (var singleFileObject in xmlFileDataArray)
            {
                var tempDocument = singleFileObject.xmlDocument;

                if (tempDocument != null)
                {
                    retObject.Add(tempDocument);
                }
            }

            return retObject;
        }

        /// <summary>
        /// Builds children for a multi-document code. Grouping codes return fixed sub-items, some
        /// codes call a dedicated multi-document builder, and the rest run the matching
        /// single-document builder on every loaded document and combine the results.
        /// </summary>
        public ObservableCollection<BrowserItem> generateChildrenFromAggregateCode(XMLQueryType theCode)
        {
            switch (theCode)
            {
                // The sub-items carry no node. Each has its own aggregate code, which the
                // remapping branch below handles.
                case XMLQueryType.UnreferencedObjects_AGGREGATE:
                    return new ObservableCollection<BrowserItem>()
                    {
                        new BrowserItem("Fields", XMLQueryType.UnreferencedObjects_Fields_AGGREGATE, null, this),
                        new BrowserItem("Layouts", XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE, null, this),
                        new BrowserItem("Custom Functions", XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE, null, this),
                        new BrowserItem("Scripts", XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE, null, this),
                        new BrowserItem("Value Lists", XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE, null, this),
                        new BrowserItem("Table Occurrences", XMLQueryType.UnreferencedObjects_TOs_AGGREGATE, null, this),
                    };

                // Free text search gets no children here; it returns an empty list.
                case XMLQueryType.FreeformTextSearch_AGGREGATE:
                    return new ObservableCollection<BrowserItem>();

                case XMLQueryType.Calculations_AGGREGATE:
                    return buildBrowserItemListForCalculations(documentNodeList(), true);

                case XMLQueryType.IndirectionSources_AGGREGATE:
                    return generateIndirectionSourcesList(documentNodeList());

                case XMLQueryType.StandardFunctions_AGGREGATE:
                    return buildBrowserItemListForStandardFunctions(documentNodeList());

                case XMLQueryType.PluginFunctions_AGGREGATE:
                    return buildBrowserItemListForPluginFunctions(documentNodeList());

                case XMLQueryType.PluginScriptSteps_AGGREGATE:
                    return buildBrowserItemListForPluginScriptSteps(documentNodeList());

                case XMLQueryType.StandardSteps_AGGREGATE:
                    return buildBrowserItemListForStandardScriptSteps(documentNodeList());

                case XMLQueryType.GlobalVariables_AGGREGATE:
                    return buildBrowserItemListForGlobalVariables(documentNodeList());

                case XMLQueryType.BrokenReferences_AGGREGATE:
                    return buildBrowserItemListForBrokenReferences(documentNodeList());
                
                // Each of these sub-codes returns the same single placeholder item.
                case XMLQueryType.BrokenReferencesFields_AGGREGATE:
                case XMLQueryType.BrokenReferencesScripts_AGGREGATE:
                case XMLQueryType.BrokenReferencesLayouts_AGGREGATE:
                case XMLQueryType.BrokenReferencesTableOccurrences_AGGREGATE:
                case XMLQueryType.BrokenReferencesPrivilegeSets_AGGREGATE:
                case XMLQueryType.BrokenReferencesCustomFunctions_AGGREGATE:
                case XMLQueryType.BrokenReferencesAll_AGGREGATE:
                    return new ObservableCollection<BrowserItem>() { Toolbox.toBeImplementedBrowserItem(null, "NOT IMPLEMENTED YET") };

                case XMLQueryType.LayoutObjectsFlat_AGGREGATE:

                    return buildBrowserItemListForFlattenedLayoutObjectsForNodeArray(documentNodeList());
                    
                // Runs the indexed fields builder on each document through one proxy item whose
                // xmlNode is swapped per document. A lone nothing-found result is dropped, so a
                // document without hits adds nothing.
                case XMLQueryType.IndexedFields_AGGREGATE:
                    List<XmlNode> nodeList = documentNodeList();
                    XMLQueryType nonAggregateCode = XMLQueryType.IndexedFields;
                    BrowserItem proxyBrowserItem = new BrowserItem("PROXY BROWSER ITEM", nonAggregateCode, null, this);
                    ObservableCollection<BrowserItem> collectionObject = new ObservableCollection<BrowserItem>();
                    foreach (var node in nodeList)
                    {
                        var baseName = node.xmlStringByXPath("/FMPReport/File/@name");
                        proxyBrowserItem.xmlNode = node;
                        ObservableCollection<BrowserItem> checkBrowserItems = generateChildrenFromNodeAndCode(proxyBrowserItem.xmlNode, proxyBrowserItem.code);
                        
                        if (checkBrowserItems.Count == 1 && checkBrowserItems[0].code == XMLQueryType.NOTHINGFOUNDINDICATOR)
                        {
                            checkBrowserItems = new ObservableCollection<BrowserItem>();
                        }

                        foreach (BrowserItem item in checkBrowserItems)
                        {
                            item.detailData["AGGREGATE_FileName"] = baseName;
                        }

                        collectionObject = collectionObject.Merge(checkBrowserItems);
                    }
                    return collectionObject;

                case XMLQueryType.Tables_AGGREGATE:
                case XMLQueryType.FieldsFlat_AGGREGATE:
                case XMLQueryType.SerializedFields_AGGREGATE:
                case XMLQueryType.Layouts_AGGREGATE:
                case XMLQueryType.LayoutsFlat_AGGREGATE:
                case XMLQueryType.Scripts_AGGREGATE:
                case XMLQueryType.ScriptsFlat_AGGREGATE:
                case XMLQueryType.StepsFlat_AGGREGATE:
                case XMLQueryType.CustomFunctions_AGGREGATE:
                case XMLQueryType.Relationships_AGGREGATE:
                case XMLQueryType.TableOccurrences_AGGREGATE:
                case XMLQueryType.FileReferences_AGGREGATE:
                case XMLQueryType.Accounts_AGGREGATE:
                case XMLQueryType.PrivilegeSets_AGGREGATE:
                case XMLQueryType.ExtendedPrivileges_AGGREGATE:
                case XMLQueryType.CustomMenuSets_AGGREGATE:
                case XMLQueryType.CustomMenus_AGGREGATE:
                case XMLQueryType.ValueLists_AGGREGATE:
                case XMLQueryType.AuthorizedFileAccess_AGGREGATE:
                case XMLQueryType.Themes_AGGREGATE:
                case XMLQueryType.ExternalReferencesOUT_AGGREGATE:
                case XMLQueryType.ExternalReferencesIN_AGGREGATE:
                case XMLQueryType.CustomMenuItems_AGGREGATE:

                case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
                case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
                case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
                case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
                case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
                case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
                case XMLQueryType.Predicates_AGGREGATE:

                    // The aggregate code is remapped to its single-document counterpart, which is
                    // the code the per-document builder receives.
                    List<XmlNode> flatNodeList = documentNodeList();
                    nonAggregateCode = FileMakerSpecificLogicData.remapAggregateToNonAggregate(theCode);

                    ObservableCollection<BrowserItem> mutThreadCollection = new ObservableCollection<BrowserItem>();
                    // One empty slot per document is made up front, and each parallel iteration
                    // writes only its own index. No list is shared between threads, and the output
                    // keeps document order whatever order the threads finish in.
                    List<List<BrowserItem>> browserItemListThreads = flatNodeList.ConvertAll(obj => new List<BrowserItem>());
                    // Some codes need a cross-document index or reference list; it is built once
                    // here, before the parallel loop starts, rather than per document.
                    switch (theCode)
                    {
                        case XMLQueryType.Themes_AGGREGATE:
                            buildUniversalIndexForThemeStyles();
                            break;
                        case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
                            buildUniversalFieldReferenceList();
                            break;
                        case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
                            buildUniversalLayoutReferenceList();
                            break;
                        case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
                            buildUniversalScriptReferenceList();
                            break;
                        case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
                            buildUniversalValueListReferenceList();
                            break;
                        case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
                            buildUniversalTOReferenceList();
                            break;
                        case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
                            break;
                    }                   

                    // Documents are processed concurrently. A lone nothing-found item is replaced
                    // by an empty list, so only documents with hits contribute items.
                    Parallel.For(0, flatNodeList.Count, index =>
                    {
                        var node = flatNodeList[index];
                        var baseName = node.xmlStringByXPath("/FMPReport/File/@name");
                        ObservableCollection<BrowserItem> itemsFromNode = generateChildrenFromNodeAndCode(node, nonAggregateCode);
                        if (itemsFromNode.Count==1 && itemsFromNode[0].code == XMLQueryType.NOTHINGFOUNDINDICATOR)
                        {
                            itemsFromNode = new ObservableCollection<BrowserItem>();
                        }

                        foreach (BrowserItem item in itemsFromNode)
                        {
                            // Items whose builder left detailData empty get it filled from
                            // detailDataForBrowserItem before the file name is added. Items that
                            // already have details are not refilled.
                            if (item.detailData.Count == 0)
                            {
                                item.detailData.union(detailDataForBrowserItem(item));
                            }

                            item.detailData["AGGREGATE_FileName"] = baseName;
                        }

                        browserItemListThreads[index] = new List<BrowserItem>(itemsFromNode);
                    });
                    
                    List<BrowserItem> retList = new List<BrowserItem>();

                    // Slots are appended in index order, which is the smallest-first order
                    // returned by documentNodeList.
                    foreach (List<BrowserItem> threadListItem in browserItemListThreads)
                    {
                        retList.AddRange(threadListItem);
                    }

                    var retCollection = new ObservableCollection<BrowserItem>(retList);
                    
                    return retCollection;
                default:
                    // Any code not listed above yields a single error item instead of an
                    // exception.
                    return new ObservableCollection<BrowserItem>() { new BrowserItem("SHOULD NEVER HAPPEN", XMLQueryType.ERROR, null, this) };
            }
        }

        /// <summary>
        /// Runs the whole-document flattened layout object builder on each document and tags every
        /// object with its file name before combining the results.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForFlattenedLayoutObjectsForNodeArray(List<XmlNode> nodes)
        {
            ObservableCollection<BrowserItem> returnCollection = new ObservableCollection<BrowserItem>();

            foreach (XmlNode node in nodes)
            {
                ObservableCollection<BrowserItem> retArray = buildBrowserItemListForFlattenedLayoutObjects(node, true);

                var baseFileName = node.xmlStringByXPath("/FMPReport/File/@name");
                foreach (BrowserItem item in retArray)
                {
                    item.detailData["AGGREGATE_FileName"] = baseFileName;
                }

                returnCollection = returnCollection.Merge(retArray);

            }

            return returnCollection;
        }
    }
}
