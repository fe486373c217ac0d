/*
 * Builds browser lists of the calculation functions used in FileMaker XML reports, and of a base
 * table's indexed fields together with the objects that reference them. For functions, every
 * DisplayCalculation in each report is grouped by the text of its FunctionRef chunks. The per-file
 * groups are merged by name, and one top-level item per name goes into either the standard or the
 * plugin cache. For indexed fields, reference lists keyed "table::field" are collected from every
 * loaded file, merged, and attached as children of each indexed field. The three node-array
 * helpers at the end filter or normalise lists of XmlNodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Xml;







namespace PelriTia {
    public partial class QueryController {
        /// <summary>
        /// Fills both cachedStandardFunctionsResultArray and cachedPluginFunctionsResultArray in
        /// one pass, replacing any earlier contents. Every function name found becomes one item
        /// whose children are the calculation items that use it. With one base node the items are
        /// tied to that node; with several they are aggregate items tagged with their source file.
        /// </summary>
        private void buildBrowserItemListForStandardAndPluginFunctions(List<XmlNode> baseNodes) {
            cachedStandardFunctionsResultArray = new ObservableCollection<BrowserItem>();
            cachedPluginFunctionsResultArray = new ObservableCollection<BrowserItem>();

            // Only this list decides the standard/plugin split further down: a key found in it is
            // standard, and every other key goes to the plugin cache.
            List<string> validPluginPrefixes = FileMakerSpecificLogicData.fmpStandardCalculationFunctionsArray();
            List<string> subFunctionsFR = FileMakerSpecificLogicData.fmpStandardSubFunctionsFrench();
            List<string> subFunctionsDE = FileMakerSpecificLogicData.fmpStandardSubFunctionsGerman();
            List<string> subFunctionsOther = FileMakerSpecificLogicData.fmpStandardSubFunctionsOther();

            // Holds one function-name dictionary per base node, so each file is grouped on its own
            // before the merge below.
            List <Dictionary<string, ObservableCollection<BrowserItem>>> referenceDictionary = new List<Dictionary<string, ObservableCollection<BrowserItem>>>();

            foreach (var tmpBaseNode in baseNodes) {
                Dictionary<string, ObservableCollection<BrowserItem>> tmpDic = new Dictionary<string, ObservableCollection<BrowserItem>>();

                // The file name is used only to tag items when more than one report is being
                // aggregated.
                string baseNodeFileName = tmpBaseNode.xmlStringByXPath("/FMPReport/File/@name");
                // An XPath starting with "//" searches the whole document that owns tmpBaseNode,
                // not just the subtree under it.
                List<XmlNode> baseNodeResultArray = tmpBaseNode.nodeArrayForPath("//DisplayCalculation");
                foreach (XmlNode node in baseNodeResultArray) {
                    // The navigable node serves only as a filter here: calculations it cannot
                    // translate are skipped, but the item itself is still built from the original
                    // node.
                    XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(node, true);
                    if (navigableNode==null) { continue; }

                    BrowserItem heterogeneousBrowserItem = buildNewHeterogeneousBrowserItemFromNode(node);
                    if (heterogeneousBrowserItem==null) { continue;}
                    // Only aggregate runs get the file name, because a single-file list has no
                    // need to tell sources apart.
                    if (baseNodes.Count>1) { heterogeneousBrowserItem.detailData["AGGREGATE_FileName"] = baseNodeFileName; } /// This is the AGGREGATE prep!
                                                                                                                
                    List<XmlNode> nodeArrayOfStandardCalculations = node.nodeArrayForPath(".//Chunk[@type='FunctionRef']");
                    foreach (XmlNode tmpNode in nodeArrayOfStandardCalculations) {
                        string chunkValue = tmpNode.GetInnerText().Trim();

                        if (chunkValue.StartsWith("//")) { continue; } // Built-in FileMaker custom function 

                        // The same calculation item is added once per FunctionRef chunk. A
                        // calculation that calls a function twice therefore appears twice in that
                        // function's collection, and the appearance count below counts calls, not
                        // calculations.
                        if (tmpDic.ContainsKey(chunkValue)) {
                            tmpDic[chunkValue].Add(heterogeneousBrowserItem);
                        } else {
                            tmpDic[chunkValue] = new ObservableCollection<BrowserItem>() { heterogeneousBrowserItem };
                        }
                    }
                }

                referenceDictionary.Add(tmpDic);
            }

            // Combines the per-file dictionaries by function name. A name used in several files
            // ends up with one collection holding items from all of them.
            Dictionary<string, ObservableCollection<BrowserItem>> integratedDictionary = new Dictionary<string, ObservableCollection<BrowserItem>>();
            foreach (Dictionary<string, ObservableCollection<BrowserItem>> dict in referenceDictionary) {
#pragma warning disable IDE0018 // Inline variable declaration
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> kVP in dict) {
#pragma warning restore IDE0018 // Inline variable declaration
                    string key = kVP.Key;
                    ObservableCollection<BrowserItem> browserItemCollection = kVP.Value;

                    // Diagnostic tracing for the "If" key only; it has no effect on the result.
                    if (key=="If") { Trace.WriteLine($"IF found -> {browserItemCollection.Count}"); }

                    if (integratedDictionary.ContainsKey(key)) {
                        // When a key is already present, its collection is replaced by the result
                        // of the Merge extension applied to it and the new file's collection.
                        integratedDictionary[key] = integratedDictionary[key].Merge(browserItemCollection);
                        if (key=="If") { Trace.WriteLine($"Adding {browserItemCollection.Count} items for a total of {integratedDictionary[key].Count}"); }
                    } else {
                        integratedDictionary[key] = browserItemCollection;
                        if (key=="If") { Trace.WriteLine($"Starting {browserItemCollection.Count} items for a total of {integratedDictionary[key].Count}"); }
                    }
                }
            }


            string getKey;
            // The wrapper used for sub-function names follows the language of the calculations. If
            // any calculation uses "Obtenir", French names are wrapped. Otherwise the presence of
            // "Hole" selects German. Otherwise the default is "Get".
            if (integratedDictionary.ContainsKey("Obtenir")) { getKey="Obtenir"; } else if (integratedDictionary.ContainsKey("Hole")) { getKey="Hole"; } else { getKey="Get"; }

            XMLQueryType standardFunctionQueryType;
            XmlNode parentNode;
            // A single report produces plain StandardFunction items parented to that report's
            // node. Several reports produce aggregate items with no parent node.
            if (baseNodes.Count == 1) {
                standardFunctionQueryType = XMLQueryType.StandardFunction;
                parentNode = baseNodes[0];
            } else {
                standardFunctionQueryType = XMLQueryType.StandardFunction_AGGREGATE;
                parentNode = null;
            }

            foreach (string key in integratedDictionary.Keys) {
                BrowserItem browserItem = new BrowserItem("WDSTEMP", standardFunctionQueryType, parentNode, this);
                int appearanceCount = 0;

                string functionNameToUse;
                // A key K that appears in the sub-function list for the chosen language is shown
                // as Wrapper(K), for example Get(K). Keys not in that list keep their bare name.
                // The raw key, not this display name, is still what gets matched against the note
                // lists and the standard list below.
                if (getKey=="Obtenir" && subFunctionsFR.Contains(key)) { functionNameToUse = $"Obtenir({key})"; } else
                if (getKey=="Hole" && subFunctionsDE.Contains(key)) { functionNameToUse = $"Hole({key})"; } else
                if (getKey=="Get" && subFunctionsOther.Contains(key)) { functionNameToUse = $"Get({key})"; } else 
                { functionNameToUse = key; }

                if (integratedDictionary.TryGetValue(key, out ObservableCollection<BrowserItem> browserItemCollection)) {
                    appearanceCount = browserItemCollection.Count;
                    browserItem.children = browserItemCollection;
                    // The constructor's name argument is overwritten here with the display name,
                    // and the merged collection becomes this item's children.
                    browserItem.name = functionNameToUse;
                } else {
                    appearanceCount = 0;
                }

                browserItem.detailData.Clear(); // ** By putting this here, we prevent "child" data -- such as the appearance count -- from "piggybacking" on the Calc we're making at the top level
                // The appearance count is the number of children. With the duplication noted
                // above, a calculation that calls If twice contributes 2.
                browserItem.detailData["STANDARDFUNCTION_Appearances"] = string.Format("{0}",appearanceCount);
                browserItem.detailData["STANDARDFUNCTION_ChangeNote"] = "";
                // The three note lists are checked in order, and any match overwrites the empty
                // note. Keys are compared exactly, which is why every localized spelling has to be
                // listed.
                if (new List<string>() {
                    "ApplicationVersion","ProgrammVersion","VersionApplication","VersioneApplicazione","アプリケーションバージョン","응용 프로그램 버전","ApplicatieVersie","Programversion","应用程序版本",
                    "SystemAppearance","SystemDarstellung","ApparenceSystème","システムの外観","운영 체제 모양","SysteemUiterlijk","Systemutseende","系统外观",
                    "YearName","JahresNameJap","NomAnnee","NomeAnno",
                    "CryptAuthCode","CryptDigest","CryptGenerateSignature","CryptVerifySignature"
                }.Contains(key)) { browserItem.detailData["STANDARDFUNCTION_ChangeNote"] = "Functionality change in FileMaker Pro 19"; }

                if (new List<string>() {
                    "NetworkProtocol","Netzwerkprotokoll","ProtocoleRéseau","ProtocolloRete","ネットワークプロトコル","네트워크 프로토콜","NetwerkProtocol","Nätverksprotokoll","网络协议"
                }.Contains(key)) { browserItem.detailData["STANDARDFUNCTION_ChangeNote"] = "Functionality change in FileMaker Pro 20.3.1"; }

                if (new List<string>() {
                    "FindPersistentData","GetPersistentData","SetPersistentData"
                }.Contains(key)) { browserItem.detailData["STANDARDFUNCTION_ChangeNote"] = "DO NOT USE – See release notes for FileMaker Pro 19.3.1"; }

                browserItem.detailsPulled = true;

                // The split uses the raw function name. A sub-function key such as K (shown as
                // Get(K)) goes to the standard cache only if K itself is in the standard list.
                if (validPluginPrefixes.Contains(key)) {
                    cachedStandardFunctionsResultArray.Add(browserItem);
                } else {
                    cachedPluginFunctionsResultArray.Add(browserItem);
                }

            }

            // The sort is case-insensitive on the display name, so wrapped names such as Get(K)
            // sort under their wrapper, not under K.
            cachedStandardFunctionsResultArray = new ObservableCollection<BrowserItem>(cachedStandardFunctionsResultArray.OrderBy(obj => obj.name.ToLower()));
            cachedPluginFunctionsResultArray = new ObservableCollection<BrowserItem>(cachedPluginFunctionsResultArray.OrderBy(obj => obj.name.ToLower()));

            // This runs after sorting, so an empty list ends up holding exactly one nothing-found
            // item, and callers never receive an empty collection.
            if (cachedStandardFunctionsResultArray.Count == 0) { cachedStandardFunctionsResultArray.Add(Toolbox.nothingFoundBrowserItem()); }
            if (cachedPluginFunctionsResultArray.Count == 0) { cachedPluginFunctionsResultArray.Add(Toolbox.nothingFoundBrowserItem()); }
        }
        /// <summary>
        /// Rebuilds both caches on every call and returns only the standard one.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForStandardFunctions(List<XmlNode> baseNodes) {
            buildBrowserItemListForStandardAndPluginFunctions(baseNodes);
            return cachedStandardFunctionsResultArray;
        }
        /// <summary>
        /// Rebuilds both caches on every call and returns only the plugin one, repeating the work
        /// of the standard-function builder.
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForPluginFunctions(List<XmlNode> baseNodes) {
            buildBrowserItemListForStandardAndPluginFunctions(baseNodes);
            return cachedPluginFunctionsResultArray;
        }


        /// <summary>
        /// Lists the indexed fields of the base-table node baseNode. Each field's children are the
        /// references that locateReferencesIndicatingIndexingShouldBeOn finds across all loaded
        /// files. A null node yields a single item named "No Indexed Fields".
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForIndexedFields_SYNC(XmlNode baseNode) {
            ObservableCollection<BrowserItem> returnArray = new ObservableCollection<BrowserItem>(); if (baseNode==null) { 
                BrowserItem browserItem = Toolbox.nothingFoundBrowserItem();
                browserItem.name = "No Indexed Fields";
                returnArray.Add(browserItem);
                return returnArray;
            }

            // Selects Field elements whose Storage index attribute is anything other than 'None',
            // then steps back up to the Field element itself.
            List<XmlNode> indexedFieldNodes = baseNode.nodeArrayForPath("./FieldCatalog/Field/Storage[@index != 'None']/..");
            Dictionary<string, ObservableCollection<BrowserItem>> cachedBrowserItemListForIndexRelevantIndicators = new Dictionary<string, ObservableCollection<BrowserItem>>();

            // This next bit is going to find *other* FMPXMLRESULTs involved ... and their layout/script/etc. references to our fields of interest
            string currentFileName = baseNode.xmlStringByXPath("/FMPReport/File/@name");
            // Derives the name the loaded files use for this report. For example, a file named
            // "Invoices.fmp12" gives ".//Invoices_fmp12.xml". Both the file-reference lookup and
            // the local-file match below compare against this exact string.
            string targetSourceFileName = (@".//" + currentFileName.Replace(".","_") + ".xml");

            // The list holds exactly one table name, so each loop over it below runs once.
            List<string> baseTableNameArray = new List<string>() { baseNode.attributeStringForName("name") };

            List<Dictionary <string,ObservableCollection<BrowserItem>>> referenceDictionary = new List<Dictionary<string, ObservableCollection<BrowserItem>>>();

            // In every loaded file, the search looks for file references that point at this
            // report, then at each table occurrence of this base table reached through that
            // reference. Each occurrence is searched with a fresh dictionary.
            foreach (XMLFileData xmlFileData in xmlFileDataArray) {
                foreach (string fileReferenceName in xmlFileData.tableOccurrenceRelationshipMap.fileReferenceNamesForXMLFileName(targetSourceFileName)) {
                    foreach (string baseTableName in baseTableNameArray) {
                        foreach (string toName in xmlFileData.tableOccurrenceRelationshipMap.namesOfTOsForBaseTableNameAndFileReferenceName(baseTableName, fileReferenceName)) {
                            Dictionary<string, ObservableCollection<BrowserItem>> tmpDefReferenceDictionary = locateReferencesIndicatingIndexingShouldBeOn(xmlFileData, toName, baseTableName, new Dictionary<string, ObservableCollection<BrowserItem>>());
                            referenceDictionary.Add(tmpDefReferenceDictionary);
                        }
                    }
                }
            }

            // The report's own file is found by its fileLink. Its local table occurrences are
            // looked up under an empty file-reference name.
            XMLFileData localFileData = xmlFileDataArray.Find(obj => obj.fileLink==targetSourceFileName);
            if (localFileData!=null) {
                string fileReferenceName = "";
                foreach (string baseTableName in baseTableNameArray) {
                    List<string> toNames = localFileData.tableOccurrenceRelationshipMap.namesOfTOsForBaseTableNameAndFileReferenceName(baseTableName, fileReferenceName);
                    Trace.WriteLine($"Local base table '{baseTableName}' has {toNames.Count} TOs");
                    foreach (string toName in toNames) {
                        Dictionary<string, ObservableCollection<BrowserItem>> tmpDefReferenceDictionary = locateReferencesIndicatingIndexingShouldBeOn(localFileData, toName, baseTableName, cachedBrowserItemListForIndexRelevantIndicators);
                        referenceDictionary.Add(tmpDefReferenceDictionary);
                    }
                }
            }

            foreach (Dictionary<string, ObservableCollection<BrowserItem>> dictionary in referenceDictionary) {
#pragma warning disable IDE0018 // Inline variable declaration
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> kVP in new Dictionary<string, ObservableCollection<BrowserItem>>(dictionary)) {
#pragma warning restore IDE0018 // Inline variable declaration
                    // Every occurrence of the same base table produces "table::field" keys for
                    // that table, so results from different occurrences and files collide here and
                    // are merged into one collection per field.
                    if (cachedBrowserItemListForIndexRelevantIndicators.ContainsKey(kVP.Key)) {
                        cachedBrowserItemListForIndexRelevantIndicators[kVP.Key] = cachedBrowserItemListForIndexRelevantIndicators[kVP.Key].Merge(kVP.Value);
                    } else {
                        cachedBrowserItemListForIndexRelevantIndicators[kVP.Key] = kVP.Value;
                    }
                }
            }

            foreach (XmlNode tmpIndexedFieldNode in indexedFieldNodes) {
                string fieldName = tmpIndexedFieldNode.attributeStringForName("name");
                // Climbs from Field through FieldCatalog to the base table's name attribute. This
                // forms the same "table::field" key that the reference search builds, for example
                // "Contacts::Email".
                string baseTableName = tmpIndexedFieldNode.xmlStringByXPath("./../../@name");

                string combinationKeyToLookupChildren = baseTableName + "::" + fieldName;
                BrowserItem brwsrItem = new BrowserItem(fieldName,XMLQueryType.TableFieldIndexed,tmpIndexedFieldNode,this);
                if (cachedBrowserItemListForIndexRelevantIndicators.ContainsKey(combinationKeyToLookupChildren)) {
                    brwsrItem.children = cachedBrowserItemListForIndexRelevantIndicators[combinationKeyToLookupChildren];
                } else {
                    brwsrItem.children = new ObservableCollection<BrowserItem>();
                }

                string fieldRawType = tmpIndexedFieldNode.attributeStringForName("dataType");
                string fieldType = tmpIndexedFieldNode.attributeStringForName("fieldType");
                string fmFieldType = FileMakerSpecificLogicData.fileMakerMetaFieldType(fieldRawType, fieldType);

                // The Indicators count is taken here, before the fallback children below are
                // assigned.
                Dictionary<string, string> temporaryDictionary = new Dictionary<string, string>() {
                    { "TABLEFIELD_TableName",baseTableName},
                    { "TABLEFIELD_FMPFieldType",fmFieldType},
                    { "TABLEFIELD_Comment", tmpIndexedFieldNode.xmlStringByXPath("./Comment") },
                    { "TABLEFIELD_Indexed", tmpIndexedFieldNode.xmlStringByXPath("./Storage/@index") },
                    { "TABLEFIELD_IndexStored", tmpIndexedFieldNode.xmlStringByXPath("./Storage/@autoIndex") },
                    { "TABLEFIELD_Indicators",string.Format("{0}",brwsrItem.browserItemChildCount)}
                };

                brwsrItem.code = Toolbox.generateCodeFromNode(tmpIndexedFieldNode);
                // The union extension adds these entries to the item's existing detailData.
                brwsrItem.detailData.union(temporaryDictionary);
                brwsrItem.detailsPulled = true;

                // A field with no indexing indicators falls back to the general child query for
                // its code and node, so it can still show related objects.
                if (brwsrItem.children.Count == 0) {
                    brwsrItem.children = batchChildrenForXMLQuery(brwsrItem.code, brwsrItem.xmlNode);
                }

                returnArray.Add(brwsrItem);
            }

            return returnArray;
        }

        /// <summary>
        /// Runs a set of XPath queries against currentFile's document for fields on table
        /// occurrence toName. The queries cover step references in layouts, scripts and custom
        /// menus, relationship join predicates, value lists, and some layout field objects. Results
        /// are keyed as baseTableName::fieldName, so every occurrence of one base table feeds the
        /// same keys. Each value holds items for the translatable matches.
        /// </summary>
        private Dictionary<string, ObservableCollection<BrowserItem>> locateReferencesIndicatingIndexingShouldBeOn(XMLFileData currentFile, string toName, string baseTableName, Dictionary<string, ObservableCollection<BrowserItem>> indexedFieldDictionarySource) {
            Trace.WriteLine($"locateReferencesIndicatingIndexingShouldBeOn(currentFile: , toName:'{toName}', baseTableName:'{baseTableName}', indexedFieldDictionarySource: )");
            Dictionary<string, ObservableCollection<BrowserItem>> returnDictionary = new Dictionary<string, ObservableCollection<BrowserItem>>();

            // This value is spliced into the predicates without quotes, so it must already be a
            // complete XPath string expression.
            string toNameAsXPathString = toName.sanitizedXPath();

            /*
             * Edge Case 1: OBJECT FINDING
             * The FMP engine turns on indexing for fields if they're found in a Find Performed in a script or used as the target of an object on a layout
             */
            string edgeCase1_LayoutsXPath = $"/FMPReport/File/LayoutCatalog//Step[@enable='True' and @id='11']/Field[@table={toNameAsXPathString}]";
            // The same step predicate is applied to each of the three catalogs. Only steps with
            // enable='True' are counted.
            string edgeCase1_ScriptsXPath = $"/FMPReport/File/ScriptCatalog//Step[@enable='True' and @id='11']/Field[@table={toNameAsXPathString}]";
            string edgeCase1_CustomMenuLayoutsXPath = $"/FMPReport/File/CustomMenuCatalog//Step[@enable='True' and @id='11']/Field[@table={toNameAsXPathString}]";
            /*
             * Edge Case 2: MATCHED TARGET FIELDS
             */
            string edgeCase2_ScriptsXPath = $"/FMPReport/File/ScriptCatalog//Step[@enable='True' and @id='35' and Table/@name={toNameAsXPathString}]/TargetFields/Field[@map='Match']";
            string edgeCase2_LayoutsXPath = $"/FMPReport/File/LayoutCatalog//Step[@enable='True' and @id='35' and Table/@name={toNameAsXPathString}]/TargetFields/Field[@map='Match']";
            string edgeCase2_CustomMenuXPath = $"/FMPReport/File/CustomMenuCatalog//Step[@enable='True' and @id='35' and Table/@name={toNameAsXPathString}]/TargetFields/Field[@map='Match']";


            // The six paths are combined with the XPath union operator. A node matched by more
            // than one path is returned once, in document order.
            foreach (XmlNode tmpXMLNode in currentFile.xmlDocument.nodeArrayForPath($"{edgeCase1_LayoutsXPath} | {edgeCase2_LayoutsXPath} | {edgeCase1_ScriptsXPath} | {edgeCase2_ScriptsXPath} | {edgeCase1_CustomMenuLayoutsXPath} | {edgeCase2_CustomMenuXPath}")) {
                // As a field name can appear more than once in a script or layout, we have to support multiple enumerators of a given name ... hence the use of List<BrowserItem> to store the array of fields referenced
                string objectName = tmpXMLNode.attributeStringForName("name");

                string combinationKey = baseTableName + "::" + objectName;

                // The key is created before translation, so a field whose only matches cannot be
                // made navigable still appears, with an empty collection.
                if (!returnDictionary.ContainsKey(combinationKey)) {
                    returnDictionary[combinationKey] = new ObservableCollection<BrowserItem>();
                }

                XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpXMLNode, false);
                if (navigableNode!=null) {
                    XMLQueryType queryType = Toolbox.generateCodeFromNode(navigableNode);
                    returnDictionary[combinationKey].Add(new BrowserItem(generateNameFromNodeAndCode(navigableNode,queryType),queryType,navigableNode,this));
                }
            }
            /*
             * Edge Case 3a: FIELD IS UNIQUE/MANDATORY VALIDATION
             * The FMP engine turns on indexing on a field if it is set to 'unique' or 'mandatory' validation.
             * We use the presence of a Set|Replace Field with Restore state="True" as an indicator that a field may have one of these validations
             */
            string restoreStateXPath = "(@id='28' or @id='126' or @id='121' or @id='22')";
            // restoreStateXPath is a predicate fragment accepting any of four step ids. It is
            // combined with Restore/@state='True', and fields are matched anywhere under the
            // step's Query element.
            string edgeCase3a_LayoutsXPath = $"/FMPReport/File/LayoutCatalog//Step[@enable='True' and {restoreStateXPath} and Restore/@state='True']/Query//Field[@table={toNameAsXPathString}]";
            string edgeCase3a_ScriptsXPath = $"/FMPReport/File/ScriptCatalog//Step[@enable='True' and {restoreStateXPath} and Restore/@state='True']/Query//Field[@table={toNameAsXPathString}]";
            string edgeCase3a_CustomMenuLayoutsXPath = $"/FMPReport/File/CustomMenuCatalog//Step[@enable='True' and {restoreStateXPath} and Restore/@state='True']/Query//Field[@table={toNameAsXPathString}]";
            /*
             * Edge Case 3b: FIELD IS AUTOENTRY, LOOKUP AND COPY NEXT PREVIOUS
             * 
             * NOTE: Not testing for a formula step here
             */
            string edgeCase3b_ScriptsXPath = $"/FMPReport/File/ScriptCatalog//Step[@enable='True' and @id='155']/Field[@table={toNameAsXPathString}]";
            // Like the first group, these paths match a Field child of an enabled step, here for a
            // single step id in each of the three catalogs.
            string edgeCase3b_LayoutsXPath = $"/FMPReport/File/LayoutCatalog//Step[@enable='True' and @id='155']/Field[@table={toNameAsXPathString}]";
            string edgeCase3b_CustomMenuLayoutsXPath = $"/FMPReport/File/CustomMenuCatalog//Step[@enable='True' and @id='155']/Field[@table={toNameAsXPathString}]";

            foreach (XmlNode tmpNode in currentFile.xmlDocument.nodeArrayForPath($"{edgeCase3a_LayoutsXPath} | {edgeCase3a_ScriptsXPath} | {edgeCase3a_CustomMenuLayoutsXPath} | {edgeCase3b_ScriptsXPath} | {edgeCase3b_LayoutsXPath} | {edgeCase3b_CustomMenuLayoutsXPath}")) {
                // As a field name can appear more than once in a script or layout, we have to support multiple enumerators of a given name ... hence the use of List<BrowserItem> to store the array of fields referenced

                string objectName = tmpNode.attributeStringForName("name");
                // The keys built here share the same format, and therefore the same collections,
                // as those from the first query group.
                string combinationKey = baseTableName + "::" + objectName;

                if (!returnDictionary.ContainsKey(combinationKey)) {
                    returnDictionary[combinationKey] = new ObservableCollection<BrowserItem>();
                }

                XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpNode, false);
                if (navigableNode!=null) {
                    XMLQueryType queryType = Toolbox.generateCodeFromNode(navigableNode);
                    returnDictionary[combinationKey].Add(new BrowserItem(generateNameFromNodeAndCode(navigableNode, queryType), queryType, navigableNode, this));
                }



            }

            /*
             * Edge Case 4a: SYNTHETIC FIELD - RELATIONSHIPS
             * Match Relationships on a particular table occurrence against both the baseTableName and the TO name
             */
            foreach (XmlNode tmpNode in currentFile.xmlDocument.nodeArrayForPath($"/FMPReport/File/RelationshipGraph/RelationshipList/Relationship/JoinPredicateList/JoinPredicate//Field[@table={toNameAsXPathString}]")) {
                // A field on either side of any join predicate that names this occurrence is
                // counted. Results are keyed by base table just like the step matches.
                string objectName = tmpNode.attributeStringForName("name");
                string combinationKey = baseTableName + "::" + objectName;

                if (!returnDictionary.ContainsKey(combinationKey)) {
                    returnDictionary[combinationKey] = new ObservableCollection<BrowserItem>();
                }

                XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpNode, false);
                if (navigableNode!=null) {
                    XMLQueryType queryType = Toolbox.generateCodeFromNode(navigableNode);
                    returnDictionary[combinationKey].Add(new BrowserItem(generateNameFromNodeAndCode(navigableNode, queryType), queryType, navigableNode, this));
                }
            }
                
            // Add'l: SYNTHETIC FIELD - VALUELISTS
            foreach (XmlNode tmpNode in currentFile.xmlDocument.nodeArrayForPath($"/FMPReport/File/ValueListCatalog//Field[@table={toNameAsXPathString}]")) {
                // Any Field with this occurrence as its table, anywhere under the value list
                // catalog, is counted.
                string objectName = tmpNode.attributeStringForName("name");
                string combinationKey = baseTableName + "::" + objectName;

                if (!returnDictionary.ContainsKey(combinationKey)) {
                    returnDictionary[combinationKey] = new ObservableCollection<BrowserItem>();
                }

                XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpNode, false);
                if (navigableNode!=null) {
                    XMLQueryType queryType = Toolbox.generateCodeFromNode(navigableNode);
                    returnDictionary[combinationKey].Add(new BrowserItem(generateNameFromNodeAndCode(navigableNode, queryType), queryType, navigableNode, this));
                }
            }

            // ADD'L: SYETHETIC FIELD - FIELD FORMAT DIALOG
            // Find all field objects associated with fields

            foreach (XmlNode tmpNode in currentFile.xmlDocument.nodeArrayForPath($"/FMPReport/File/LayoutCatalog//FieldObj[floor(number(@flags) div 2048) mod 2 = 1 and @displayType='0']//Field[@table={toNameAsXPathString}]")) {
                // The flags test keeps field objects whose 2048 bit is set. For example, flags
                // 2050 gives floor(2050/2048)=1 and 1 mod 2 = 1, so it matches, while 4096 gives 2
                // mod 2 = 0, so it does not. Only objects with displayType '0' are kept.
                string objectName = tmpNode.attributeStringForName("name");
                string combinationKey = baseTableName + "::" + objectName;

                if (!returnDictionary.ContainsKey(combinationKey)) {
                    returnDictionary[combinationKey] = new ObservableCollection<BrowserItem>();
                }

                XmlNode navigableNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpNode, false);
                if (navigableNode!=null) {
                    XMLQueryType queryType = Toolbox.generateCodeFromNode(navigableNode);
                    returnDictionary[combinationKey].Add(new BrowserItem(generateNameFromNodeAndCode(navigableNode, queryType), queryType, navigableNode, this));
                }
            }

            return returnDictionary;
        }
            
        /// <summary>
        /// Keeps the first occurrence of each node and preserves the input order. Contains compares
        /// XmlNode instances by reference, so two separate nodes with identical content are both
        /// kept.
        /// </summary>
        private List<XmlNode> dedupeNodeArray(List<XmlNode> nodeArray) {
            List<XmlNode> tmpResultArray = new List<XmlNode>();

            foreach (XmlNode tmpNode in nodeArray) {
                if (!tmpResultArray.Contains(tmpNode)) { tmpResultArray.Add(tmpNode); }
            }

            return tmpResultArray;
        }
       
        /// <summary>
        /// Translates each node with the flag set to true, as the function scan does. Nodes that
        /// cannot be translated are dropped, so the result may be shorter than the input.
        /// </summary>
        private List<XmlNode> translateNodeArray(List<XmlNode> nodeArray) {
            List<XmlNode> returnArray = new List<XmlNode>();

            foreach (XmlNode tmpNode in nodeArray) {
                XmlNode xmlNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(tmpNode, true);
                if (xmlNode!=null) { returnArray.Add(xmlNode); }
            }

            return returnArray;
        }

        /// <summary>
        /// Maps each node through dereferenceNodeToNavigableNode, keeping order and dropping null
        /// results.
        /// </summary>
        private List<XmlNode> dereferenceNodeArray(List<XmlNode> nodeArray) {
            List<XmlNode> returnArray = new List<XmlNode>();

            foreach (XmlNode tmpNode in nodeArray) {
                XmlNode xmlNode = dereferenceNodeToNavigableNode(tmpNode);
                if (xmlNode!=null) { returnArray.Add(xmlNode); }
            }

            return returnArray;
        }
    }
}
