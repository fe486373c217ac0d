/*
 * Builds sidebar HTML, runs freeform text searches, builds a two-way script call graph and
 * produces a report card for the query controller. For the call graph, buildScriptCallNodeTree
 * fills scriptReferencesPreCache the first time it is empty. It then walks the start script's
 * callees and then its callers with processSingleNodeForGraph. Both walks share one
 * NodeGraphRecursiveMemory, which collects visited nodes, flat browser items and FMPIDs. The
 * result is a name-sorted item list plus a JSON string describing both directions.
 */
namespace PelriTia {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Web.Script.Serialization;
    using System.Windows.Controls;
    using System.Xml;

    public partial class QueryController {

        #region Sidebar Methods

        /// <summary>
        /// The generator gets this controller and the current tableColumns before every call, so it
        /// never works from stale state. Its HTML fragment is then wrapped into a full document.
        /// </summary>
        internal string sidebarTextForBrowserItem(BrowserItem summaryBrowserItem) {
            this.sidebarGenerator.myQueryController = this;
            this.sidebarGenerator.tableColumns = this.tableColumns;
            return this.sidebarGenerator.sidebarTextForBrowserItem(summaryBrowserItem).wrapHTMLInHTMLDocument_FINAL();
        }

        #endregion

        #region Freeform Search

        /// <summary>
        /// A null item, or a code other than the two freeform search codes, yields an empty
        /// collection. The single search looks only inside the item's own node. The aggregate
        /// search runs over every document from documentNodeList and merges the hits from each
        /// file.
        /// </summary>
        internal ObservableCollection<BrowserItem> freeformSearchUpdated(BrowserItem item, string criteria) {
            var newItems = new ObservableCollection<BrowserItem>();
            if (item == null) {
                return newItems;
            }
            if (item.code == XMLQueryType.FreeformTextSearch) {
                var node = item.xmlNode;
                if (node != null) {
                    var foundNodes = item.textSearchController.searchByString(node, criteria);
                    var itemsToAdd = buildNewSearchResultsArrayFromNodeArray(foundNodes, XMLQueryType.Reference);

                    foreach (var foundItem in itemsToAdd) {
                        // Results come back tagged Reference, so each code is regenerated from its
                        // own node. This relies on every result carrying a non-null xmlNode.
                        foundItem.code = foundItem.xmlNode.generateCodeFromNode();
                    }

                    newItems = itemsToAdd;
                }
            } else if (item.code == XMLQueryType.FreeformTextSearch_AGGREGATE) {
                foreach (var fileNode in this.documentNodeList()) {
                    var foundNodes = item.textSearchController.searchNodeInNodeArrayByString(fileNode, criteria);
                    var itemsToAdd = buildNewSearchResultsArrayFromNodeArray(foundNodes, XMLQueryType.Reference);

                    foreach (var foundItem in itemsToAdd) {
                        foundItem.code = foundItem.xmlNode.generateCodeFromNode();
                    }

                    Trace.WriteLine($"\t-- FOUND NEW ITEMS -> {itemsToAdd.Count} items");

                    // newItems starts empty, so after the loop it holds the union of all files'
                    // hits.
                    newItems = newItems.Merge(itemsToAdd);
                }
            }
            Trace.WriteLine($"••••••••••••••••••••••••••••••••••• freeformSearchUpdated - DONE -> {newItems.Count}");


            return newItems;
        }

        /// <summary>
        /// An empty node list, or a result that is only the NOTHINGFOUNDINDICATOR item, maps to an
        /// empty collection. The file name comes from the first node's document and is stamped on
        /// every item, so the nodes are expected to share one file.
        /// </summary>
        private ObservableCollection<BrowserItem> cleanupFreeformTextSearchResults(List<XmlNode> foundNodes) {
            if (foundNodes.Count == 0) {
                return new ObservableCollection<BrowserItem>();
            }

            var newItemsArray = buildNewSearchResultsArrayFromNodeArray(foundNodes, XMLQueryType.Reference);

            if (newItemsArray.Count == 1 && newItemsArray[0].code == XMLQueryType.NOTHINGFOUNDINDICATOR) {
                return new ObservableCollection<BrowserItem>();
            }

            var fileName = foundNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            foreach (var item in newItemsArray) {
                // Adds the item's detail data to what it already has, before the file name key is
                // set.
                item.detailData.union(detailDataForBrowserItem(item));
                item.detailData["AGGREGATE_FileName"] = fileName;
            }

            return newItemsArray;
        }
        #endregion

        #region Script Call Chain

        /// <summary>
        /// For every loaded document, each enabled Step with one of the listed step ids in the
        /// ScriptCatalog becomes a source-to-destination entry. A step with a CallbackScript child
        /// adds a second entry.
        /// </summary>
        private void populateScriptReferencesPreCache() {
            var xmlFileDataArray = this.xmlFileDataArray;

            foreach (var fileData in xmlFileDataArray) {
                var tempCacheArray = new List<ScriptCallChainPreCacheItem>();
                var xmlDocument = fileData.xmlDocument;
                // Documents that have no parsed XML contribute nothing.
                if (xmlDocument == null) { continue; }
                var sourceFileName = fileData.fileName;
                foreach (var node in xmlDocument.nodeArrayForPath("/FMPReport/File/ScriptCatalog//Step[@enable='True' and (@id='1' or @id='164' or @id='185' or @id='148' or @id='187' or @id='201' or @id='210')]")) {



                    var activeSourceFileName = sourceFileName;

                    var sourceScriptID = "";
                    var sourceScriptName = "";
                    var sourceScriptFullAccess = "";

                    int sourceScriptLine = 0;
                    string sourceScriptParameter = "";


                    string destinationFileName = "";
                    string destinationScriptID = "";
                    string destinationScriptName = "";

                    // A step's grandparent is its script element, so the source id, name and
                    // runFullAccess come from the calling script, not the step.
                    var sourceScriptNode = node.xmlNodeByXPath("./../..");
                    sourceScriptID = sourceScriptNode.attributeStringForName("id");
                    sourceScriptName = sourceScriptNode.attributeStringForName("name");
                    sourceScriptFullAccess = sourceScriptNode.attributeStringForName("runFullAccess");
                    sourceScriptParameter = node.xmlStringByXPath("./Calculation");
                    sourceScriptLine = node.indexCorrected();

                    destinationScriptID = node.xmlStringByXPath("./Script/@id");
                    destinationScriptName = node.xmlStringByXPath("./Script/@name");

                    // An empty FileReference id means the call stays in the same file. Otherwise
                    // the id is resolved to a link through ExternalDataSourcesCatalog and matched
                    // against each file's fileLink with ".//" prefixed. When nothing matches, the
                    // name stays "".
                    var fileLinkID = node.xmlStringByXPath("./FileReference/@id");
                    if (fileLinkID == "") {
                        destinationFileName = sourceFileName;
                    } else {
                        // The absolute path is evaluated against the step's own document, so the
                        // reference id is looked up in that file's catalog.
                        var fileReferenceLink = node.xmlStringByXPath("/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='" + fileLinkID + "']/@link");
                        var filteredResults = xmlFileDataArray.FindAll(obj => obj.fileLink == ".//" + fileReferenceLink);
                        if (filteredResults.Count() != 0) {
                            destinationFileName = filteredResults.First().fileName;
                        }
                    }

                    var cacheItem = new ScriptCallChainPreCacheItem() {
                        sourceFileName = activeSourceFileName,
                        sourceScriptID = sourceScriptID,
                        sourceScriptName = sourceScriptName,
                        sourceScriptFullAccess = sourceScriptFullAccess,
                        sourceScriptLine = sourceScriptLine,
                        sourceScriptParameter = sourceScriptParameter,

                        destinationFileName = destinationFileName,
                        destinationScriptID = destinationScriptID,
                        destinationScriptName = destinationScriptName
                    };

                    tempCacheArray.Add(cacheItem);


                    // The callback entry keeps the source fields but swaps in the callback's
                    // parameter, script and file reference. The destination variables are reused
                    // from the main entry, which has already been added.
                    if (node.xmlNodeByXPath("./CallbackScript") != null) {
                        sourceScriptParameter = node.xmlStringByXPath("./CallbackScript/ScriptParameter/Calculation");

                        destinationScriptID = node.xmlStringByXPath("./CallbackScript/ScriptName/@id");
                        destinationScriptName = node.xmlStringByXPath("./CallbackScript/ScriptName/@name");

                        var fileLinkIDBonus = node.xmlStringByXPath("./CallbackScript/FileReference/@id");
                        if (fileLinkIDBonus == "") {
                            destinationFileName = sourceFileName;
                        } else {
                            var fileReferenceLink = node.xmlStringByXPath("/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='" + fileLinkIDBonus + "']/@link");

                            var filteredResults = xmlFileDataArray.FindAll(obj => obj.fileLink == ".//" + fileReferenceLink);

                            var firstItem = filteredResults.FirstOrDefault();
                            if (firstItem != null) {
                                destinationFileName = firstItem.fileName;
                            }
                        }

                        var gotoCacheItem = new ScriptCallChainPreCacheItem() {
                            sourceFileName = activeSourceFileName,
                            sourceScriptID = sourceScriptID,
                            sourceScriptName = sourceScriptName,
                            sourceScriptFullAccess = sourceScriptFullAccess,
                            sourceScriptLine = sourceScriptLine,
                            sourceScriptParameter = sourceScriptParameter,

                            destinationFileName = destinationFileName,
                            destinationScriptID = destinationScriptID,
                            destinationScriptName = destinationScriptName
                        };

                        tempCacheArray.Add(gotoCacheItem);
                    }

                }

                // Entries are buffered per document and then appended to the shared cache.
                foreach (var item in tempCacheArray) {
                    this.scriptReferencesPreCache.Add(item);
                }
            }
            Trace.WriteLine("Done");
        }

        /// <summary>
        /// The cache is built lazily here. After that it is filled again only if it is found empty.
        /// The start item goes first in the flat list, and referenceFileName lets child nodes tell
        /// whether they are in another file.
        /// </summary>
        public Tuple<ObservableCollection<BrowserItem>, string> buildScriptCallNodeTree(XmlNode startNode) {
            if (this.scriptReferencesPreCache.Count() == 0) {
                Trace.WriteLine("Pre-Cache Script Call Chain References");
                this.populateScriptReferencesPreCache();
                Trace.WriteLine("Pre-Cache Script Call Chain References -- DONE");
            }

            var recursiveMemory = new NodeGraphRecursiveMemory();
            recursiveMemory.referenceFileName = startNode.xmlStringByXPath("/FMPReport/File/@name");
            var firstBrowserItem = buildNewHomogenousBrowserItemFromNode(startNode);
            if (firstBrowserItem != null) {
                recursiveMemory.flatBrowserItems.Add(firstBrowserItem);
            }

            var generatedJSONNode = processSingleNodeForGraph(startNode, XMLQueryType.CallsScripts, true, recursiveMemory);

            // nodesChecked is reset so the upward walk can revisit scripts already seen going
            // downward. flatBrowserItems and FMPIDs are not cleared and keep accumulating across
            // both passes.
            recursiveMemory.nodesChecked = new List<XmlNode>();

            var generatedJSONNode2 = processSingleNodeForGraph(startNode, XMLQueryType.CalledByScripts, true, recursiveMemory);

            var fmpid = this.generateFMPID(startNode);
            // The start node's FMPID is taken out of the collected set before the children are
            // converted with toJSON.
            recursiveMemory.FMPIDs.Remove(fmpid);

            var callsChildren = generatedJSONNode.children.ConvertAll(obj => obj.toJSON(recursiveMemory.FMPIDs));
            var calledByChildre = generatedJSONNode2.children.ConvertAll(obj => obj.toJSON(recursiveMemory.FMPIDs));

            var finalChildrenString = "";
            var serializer = new JavaScriptSerializer();
            finalChildrenString = serializer.Serialize(callsChildren);

            var finalChildrenString2 = "";
            finalChildrenString2 = serializer.Serialize(calledByChildre);

            var rootNodeName = startNode.xmlStringByXPath("./@name").encodeForSafeJSON();

            // The children arrays come from JavaScriptSerializer, but the envelope is concatenated
            // by hand. Only the title goes through encodeForSafeJSON. The shape is {"title":...,
            // "downward":{"direction":"downward","name":"origin","children":[...]},
            // "upward":{...}}.
            var finalFinalJSONString = "{ \"title\":\"" + rootNodeName + "\", \"downward\":{ \"direction\":\"downward\", \"name\":\"origin\", \"children\":" + finalChildrenString + "},\"upward\":{ \"direction\":\"upward\", \"name\":\"origin\", \"children\": " + finalChildrenString2 + "}}";

            // The flat list is sorted case-insensitively by name.
            return Tuple.Create<ObservableCollection<BrowserItem>, string>(new ObservableCollection<BrowserItem>(recursiveMemory.flatBrowserItems.OrderBy(obj => obj.name.ToLower())), finalFinalJSONString);
        }

        /// <summary>
        /// Records this node's FMPID and remote flag. When goDeeper is true, it also recurses into
        /// the children that generateChildrenFromNodeAndCode returns for targetCode. A child
        /// already in nodesChecked is still attached, but as a leaf that is not expanded. For
        /// example, if A calls B and B calls A, the result is A→B→A, where the inner A has no
        /// children. This is what stops cycles from recursing forever.
        /// </summary>
        private JSONNodeStructure processSingleNodeForGraph(XmlNode currentTarget, XMLQueryType targetCode, bool goDeeper, NodeGraphRecursiveMemory recursiveMemory) {

            var rootNode = new JSONNodeStructure();

            var name = currentTarget.xmlStringByXPath("./@name");
            var id = currentTarget.xmlStringByXPath("./@id");
            var fullaccess = currentTarget.xmlStringByXPath("./@runFullAccess") == "True" ? true : false;
            var node_FileName = (currentTarget.xmlStringByXPath($"/FMPReport/File/@name"));

            rootNode.name = name;
            rootNode.fileName = node_FileName;
            rootNode.fmpid = this.generateFMPID(currentTarget);
            recursiveMemory.FMPIDs.Add(rootNode.fmpid);
            rootNode.url = "http://scriptreference/" + rootNode.fmpid;
            rootNode.fullaccess = fullaccess;
            // The node is remote when its document's file name differs from the start script's
            // file.
            rootNode.remote = node_FileName != recursiveMemory.referenceFileName;

            if (goDeeper) {
                var nodeTracker = new List<XmlNode>();

                var children = this.generateChildrenFromNodeAndCode(currentTarget, targetCode);
                recursiveMemory.nodesChecked.Add(currentTarget);

                // nodeTracker is local to this call, so a script that appears twice under the same
                // parent is attached only once.
                if (children.Count() != 0) {
                    foreach (BrowserItem child in children) {
                        var childXMLNode = child.xmlNode;

                        if (childXMLNode != null && !nodeTracker.Contains(childXMLNode)) {
                            // Only scripts not seen before in this pass are added to the flat
                            // result list.
                            if (!recursiveMemory.nodesChecked.Contains(childXMLNode)) {
                                recursiveMemory.flatBrowserItems.Add(child);
                            }

                            // This must be read before the Add below; otherwise every child would
                            // look already checked and nothing would be expanded.
                            var goDeeper2 = !(recursiveMemory.nodesChecked.Contains(childXMLNode));

                            recursiveMemory.nodesChecked.Add(childXMLNode);
                            var childJSONNode = this.processSingleNodeForGraph(childXMLNode, targetCode, goDeeper2, recursiveMemory);
                            rootNode.children.Add(childJSONNode);
                            nodeTracker.Add(childXMLNode);
                        }
                    }
                }
            }

            return rootNode;
        }

        /// <summary>
        /// Joins the document's file name and the node id with "__", then replaces spaces, dots,
        /// parentheses and square brackets with underscores. For example, file "Sales.fmp12" with
        /// id "7" gives "Sales_fmp12__7". Other characters pass through unchanged.
        /// </summary>
        public string generateFMPID(XmlNode currentTarget) {
            var id = currentTarget.xmlStringByXPath("./@id");
            
            return (currentTarget.xmlStringByXPath($"/FMPReport/File/@name") + "__" + id).Replace(" ", "_").Replace(".", "_").Replace("(", "_").Replace(")", "_").Replace("]", "_").Replace("[", "_");
        }

        #endregion



        /// <summary>
        /// Gives the aggregator its back-reference to this controller first. The aggregator's items
        /// and HTML are then returned unchanged in a new tuple.
        /// </summary>
        public Tuple<ObservableCollection<BrowserItem>, string> buildReportCard(List<XmlNode> nodes) {
           this.myReportCardAggregator.myQueryController = this;
            var reportCardData_ = this.myReportCardAggregator.generateReportCardData(nodes);
            var reportCardItems = reportCardData_.Item1;
            var reportCardHTML = reportCardData_.Item2;

            
            return new Tuple<ObservableCollection<BrowserItem>, string>(reportCardItems, reportCardHTML);
        }

    }
}
