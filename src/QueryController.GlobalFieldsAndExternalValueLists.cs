/*
 * Builds lookup structures from the loaded XML reports: an index of external value lists grouped
 * by the catalog link of the file they point to, browser items for custom functions with use
 * counts and detail data, and sets of global field names across all loaded files. The external
 * value list index is stored in a field after the first build, and later calls return that stored
 * table without reading any document again. Global fields are gathered per file in parallel, with
 * each iteration writing its result into its own slot before the results are flattened in order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;

namespace PelriTia
{
    public partial class QueryController
    {
        /// <summary>
        /// Groups every value list whose Source is External, across all documents from
        /// documentNodeList, under the link attribute of the matching FileReference in that same
        /// document's ExternalDataSourcesCatalog.
        /// </summary>
        public Dictionary<string, List<XmlNode>> buildUniversalExternalValueListReferenceList()
        {
            // The stored table is returned as is, and nothing in this method rebuilds it.
            if (universalExternalValueListReferenceList != null)
            {
                return universalExternalValueListReferenceList;
            }

            Dictionary<string, List<XmlNode>> lookupTable = new Dictionary<string, List<XmlNode>>();
            foreach (var xmlDoc in documentNodeList())
            {
                foreach (var valueListNode in xmlDoc.nodeArrayForPath("//ValueList[Source/@value='External']"))
                {
                    string externalReferenceFileID = valueListNode.xmlStringByXPath("./External/FileReference/@id");
                    string externalReferenceFileName = valueListNode.xmlStringByXPath("./External/FileReference/@name");
                    // The FileReference must match both the id and the name of the value list's
                    // reference, and it is looked up only in the value list's own document; value
                    // lists whose references resolve to the same link share one bucket.
                    string thisFileSelfReferenceLink = xmlDoc.xmlStringByXPath("FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='" + externalReferenceFileID + "' and @name=" + externalReferenceFileName.sanitizedXPath() + "]/@link");

                    // Either appends to an existing bucket or starts a one-element list, so every
                    // key maps to a non-empty list.
                    if (lookupTable.ContainsKey(thisFileSelfReferenceLink))
                    {
                        lookupTable[thisFileSelfReferenceLink].Add(valueListNode);
                    }
                    else
                    {
                        lookupTable[thisFileSelfReferenceLink] = new List<XmlNode>
                        {
                            valueListNode
                        };
                    }

                }
            }
            universalExternalValueListReferenceList = lookupTable;
            return lookupTable;
        }

        /// <summary>
        /// Turns each custom function catalog entry into a browser item, marking it as a function
        /// when it has a DisplayCalculation and as a folder otherwise.
        /// </summary>
        ObservableCollection<BrowserItem> buildBrowserItemListForCustomFunctions(XmlNode currentNode)
        {
            // An entry with no DisplayCalculation that is named "--" is dropped, while one with
            // any other name is kept and becomes a folder item.
            List<XmlNode> customFunctionListSourceMinusEmptyNameFolder = currentNode.nodeArrayForPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction").FindAll(obj =>
            {
                string thisName = obj.attributeStringForName("name");
                if (obj.xmlNodeByXPath("./DisplayCalculation") == null && thisName == "--")
                {
                    return false;
                }
                return true;
            });

            // The appearance count of a function is the number of CustomFunctionRef chunks whose
            // inner text equals its name, so three chunks reading "Max2" give Max2 a count of 3.
            List<XmlNode> customFunctionRefs = currentNode.nodeArrayForPath("//Chunk[@type='CustomFunctionRef']");
            List<string> customFunctionRefNames = customFunctionRefs.ConvertAll(obj =>
            {
                return obj.InnerText;
            });
            var customFunctionUseCountedSet = new SYTERIACountedSet(customFunctionRefNames);

            return new ObservableCollection<BrowserItem>(customFunctionListSourceMinusEmptyNameFolder.ConvertAll<BrowserItem>(obj =>
            {
                XmlNode xmlNodeForItem = obj;
                string nodeName = xmlNodeForItem.attributeStringForName("name");
                XMLQueryType xmlQuery = xmlNodeForItem.xmlNodeByXPath("./DisplayCalculation") != null ? XMLQueryType.CustomFunction : XMLQueryType.CustomFunctionFolder;
                BrowserItem customFunctionBrowserItem = new BrowserItem(xmlNodeForItem.attributeStringForName("name"), xmlQuery, xmlNodeForItem, this);
                // A function that no chunk refers to gets a count of 0.
                int catalogUseCount = customFunctionUseCountedSet.contents.ContainsKey(nodeName) ? customFunctionUseCountedSet.contents[nodeName] : 0;

                // Folder items get empty strings for every function-specific key, and Availability
                // reads "All Accounts" only when visible is exactly "True".
                Dictionary<string, string> additionalDetailDataForCustomFunctions = new Dictionary<string, string>
                {
                    {"COMMON_FMPID", xmlNodeForItem.attributeStringForName("id")},
                    {"CUSTOMFUNCTION_Parameters", xmlQuery == XMLQueryType.CustomFunctionFolder ? "" : xmlNodeForItem.attributeStringForName("parameters").fmpSemicolonSpace()},
                    {"CUSTOMFUNCTION_ParameterCount", xmlQuery == XMLQueryType.CustomFunctionFolder ? "" : xmlNodeForItem.attributeStringForName("functionArity") },
                    {"CUSTOMFUNCTION_Calculation", xmlQuery == XMLQueryType.CustomFunctionFolder ? "" : xmlNodeForItem.xmlStringByXPath("./Calculation") },
                    {"CUSTOMFUNCTION_Availability", xmlQuery == XMLQueryType.CustomFunctionFolder ? "" : xmlNodeForItem.attributeStringForName("visible") == "True" ? "All Accounts" : "Full Access Only" },
                    {"STANDARDFUNCTION_Appearances", xmlQuery == XMLQueryType.CustomFunctionFolder ? "" : String.Format("{0}",catalogUseCount) },
                };

                customFunctionBrowserItem.detailData = customFunctionBrowserItem.detailData.union(additionalDetailDataForCustomFunctions);
                customFunctionBrowserItem.detailData = customFunctionBrowserItem.detailData.union(this.detailDataGenerator.detailDataForWatchedFunctions(xmlNodeForItem));

                customFunctionBrowserItem.children = batchChildrenForXMLQuery(XMLQueryType.CustomFunction, xmlNodeForItem);
                // Children and detail data are filled in eagerly here, so the item is marked as
                // already pulled.
                customFunctionBrowserItem.detailsPulled = true;

                return customFunctionBrowserItem;
            }));
        }

        /// <summary>
        /// Returns a pair of sets: the first holds bare global field names and the second holds
        /// fileName//tableName//fieldName keys, so a name used in two tables appears once in the
        /// first set and twice in the second.
        /// </summary>
        public Tuple<HashSet<string>, HashSet<string>> compileListOfAllGlobalFields()
        {
            // Creates one empty list per file so that parallel iterations each write to their own
            // index, and a file whose document is null keeps its empty list.
            var globalFieldListOfLists = xmlFileDataArray.ConvertAll(obj =>
            {
                List<GlobalFieldMapLine> filledList = new List<GlobalFieldMapLine>();
                return filledList;
            });
            System.Threading.Tasks.Parallel.For(0, xmlFileDataArray.Count, index =>
            {
                var localFileData = xmlFileDataArray[index];
                var localFileDoc = localFileData.xmlDocument;
                if (localFileDoc != null)
                {
                    var localCapturedFileName = localFileData.fileName;
                    var catalogNodeArray = localFileDoc.nodeArrayForPath("/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field[Storage/@global = 'True']");
                    var filledList = catalogNodeArray.ConvertAll(obj =>
                    {
                        // The path ./../../@name climbs from Field through FieldCatalog to
                        // BaseTable to read the table name.
                        return new GlobalFieldMapLine(localCapturedFileName, obj.xmlStringByXPath("./../../@name"), obj.attributeStringForName("name"));
                    });

                    globalFieldListOfLists[index] = filledList;
                };

            });

            var buildableList = new List<GlobalFieldMapLine>();
            // Flattening follows file order rather than the order in which the parallel iterations
            // finished.
            foreach (var fieldMapList in globalFieldListOfLists)
            {
                buildableList.AddRange(fieldMapList);
            }

            HashSet<string> fieldCatalogHash = new HashSet<string>(buildableList.ConvertAll(obj =>
            {
                return obj.fieldName;
            }));

            HashSet<string> globalFieldHash = new HashSet<string>(buildableList.ConvertAll(obj =>
            {
                return obj.fileName + "//" + obj.tableName + "//" + obj.fieldName;
            }));
            return Tuple.Create(fieldCatalogHash, globalFieldHash);
        }
    }
}
