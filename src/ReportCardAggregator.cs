/*
 * Builds a report card for one or more XML report documents and returns it both as a flat list of
 * browser items and as a JSON string. generateReportCardData first has the query controller build
 * its shared cross-file reference indices. It then runs the basic count queries for each document
 * in parallel and merges the per-file results into currentQueryMemory on the calling thread. Next
 * it generates the summary block, the fixed series of standard blocks and the header metadata, and
 * serializes them together. The per-query work in generateGenericStat fills in detail data so the
 * stored results carry more than bare item lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace PelriTia {
    partial class ReportCardAggregator {
        /// <summary>
        /// Shared by every method here, including the parallel workers, and must be set before
        /// generateReportCardData is called, since it is dereferenced without a null check.
        /// </summary>
        public QueryController myQueryController;

        ~ReportCardAggregator() {
            myQueryController = null;
        }

        /// <summary>
        /// Returns the browser items from the summary rows followed by those from the standard
        /// blocks, paired with the JSON of all blocks plus header metadata. The summary is
        /// generated only after currentQueryMemory has been rebuilt from this run's results.
        /// </summary>
        public Tuple<ObservableCollection<BrowserItem>, string> generateReportCardData(List<XmlNode> targetNodes) {
            ObservableCollection<BrowserItem> browserItems = new ObservableCollection<BrowserItem>();
            List<Block> blocks = new List<Block>();

            //Apply the universal indices for source files across all reports in this run
            myQueryController.buildUniversalIndexForThemeStyles();
            // The universal indices are built once per run, before any per-file query runs, so
            // every file in the run sees the same indices.
            myQueryController.buildUniversalScriptReferenceList();
            myQueryController.buildUniversalValueListReferenceList();
            myQueryController.buildUniversalLayoutReferenceList();
            myQueryController.buildUniversalFieldReferenceList();
            myQueryController.buildUniversalTOReferenceList();
            myQueryController.buildUniversalExternalValueListReferenceList();

            // Each node is wrapped in its own ResultStorage so that each parallel worker writes
            // only to its own object's results field.
            List<ResultStorage> transformedTargetNodes = targetNodes.ConvertAll(obj => new ResultStorage(obj));
            System.Diagnostics.Trace.WriteLine("Process Prepped");


            // Trace lines from different files can interleave because documents are processed
            // concurrently; only the collected results keep input order.
            System.Threading.Tasks.Parallel.ForEach(transformedTargetNodes, obj => {
                XmlNode node = obj.node;
                System.Diagnostics.Trace.WriteLine(" --generateBasicCountStats - Start - " + node.xmlStringByXPath("/FMPReport/File/@name"));
                obj.results = generateBasicCountStats(node);
                System.Diagnostics.Trace.WriteLine(" --generateBasicCountStats - Done - " + node.xmlStringByXPath("/FMPReport/File/@name"));
            });
            System.Diagnostics.Trace.WriteLine("generateBasicCountStats - Done");


            // Merging into currentQueryMemory happens after Parallel.ForEach has returned, on this
            // thread, so the shared memory list is never appended to concurrently. Files are added
            // in the order of targetNodes, not in the order they finished. Each run starts from an
            // empty memory, so an earlier report card's results are not counted again.
            currentQueryMemory = new QueryMemory();
            foreach (ResultStorage results in transformedTargetNodes) {
                foreach (QueryMemoryNode arrayItem in results.results) {
                    currentQueryMemory.memory.Add(arrayItem);
                }
            }
            System.Diagnostics.Trace.WriteLine("Flattened - Done");


            // Summary browser items are added before any standard block's items, so they lead the
            // returned collection.
            BlockSummary summary = generateSummaryBlock(targetNodes);
            foreach (SummaryRow arrayItem in summary.summaryRows) {
                foreach (BrowserItem individualBrowserItem in arrayItem.browserItems) {
                    browserItems.Add(individualBrowserItem);
                }
            }
            blocks.Add(summary);
            System.Diagnostics.Trace.WriteLine("Summary - Done");


            // This order sets both the order of the blocks in the JSON and the order of their
            // browser items in the returned collection.
            List<Block> standardBlocks = new List<Block>();
            standardBlocks.Add(generateTableBlock(targetNodes));
            standardBlocks.Add(generateFieldBlock(targetNodes));
            standardBlocks.Add(generateLayoutBlock(targetNodes));
            standardBlocks.Add(generateScriptBlock(targetNodes));
            standardBlocks.Add(generateCustomFunctionsBlock(targetNodes));
            standardBlocks.Add(generatePluginsBlock(targetNodes));
            standardBlocks.Add(generateGlobalBlock(targetNodes));
            standardBlocks.Add(generateRelationshipGraphBlock(targetNodes));
            standardBlocks.Add(generateExternalDataSourcesBlock(targetNodes));
            standardBlocks.Add(generateAccountsBlock(targetNodes));
            standardBlocks.Add(generatePrivilegeSetsBlock(targetNodes));
            standardBlocks.Add(generateExtendedPrivilegesBlock(targetNodes));
            standardBlocks.Add(generateCustomMenuBlock(targetNodes));
            standardBlocks.Add(generateValueListsBlock(targetNodes));
            standardBlocks.Add(generateFileAccessAuthorizationsBlock(targetNodes));
            standardBlocks.Add(generateThemesBlock(targetNodes));
            standardBlocks.Add(generateUnreferencedObjectsBlock(targetNodes));
            standardBlocks.Add(generateBrokenReferencesBlock(targetNodes));
            standardBlocks.Add(generateIndirectionBlock(targetNodes));
            System.Diagnostics.Trace.WriteLine("Standards - Done");


            //flatten the data into browserItems structure
            foreach (Block standardBlock in standardBlocks) {
                foreach (Row arrayItem in standardBlock.rows) {
                    // Rows without a browser item still go into the JSON through their block but
                    // are left out of the flat collection.
                    if (arrayItem.browserItem != null) {
                        browserItems.Add(arrayItem.browserItem);
                    }
                }
            }
            System.Diagnostics.Trace.WriteLine("Flattened - Done");
            // The standard blocks are appended after the summary, which was added to blocks first.
            foreach (Block standardBlock in standardBlocks) {
                blocks.Add(standardBlock);
            }

            HeaderMetadata headerMetadata = prepHeaderMetadata(targetNodes);

            AllData overallWrapper = new AllData(blocks, headerMetadata);

            string JSONStringToDelivery = overallWrapper.toJSON();

            Tuple<ObservableCollection<BrowserItem>, string> output = new Tuple<ObservableCollection<BrowserItem>, string>(browserItems, JSONStringToDelivery);
            System.Diagnostics.Trace.WriteLine("Result Prepped - Done");

            return output;
        }

        /// <summary>
        /// Header text comes entirely from the first node. For example, one file named Sales gives
        /// the title "Report Card: Sales", and three files give "Report Card: 3 Files". The version
        /// and the export date and time of the other files are not consulted.
        /// </summary>
        HeaderMetadata prepHeaderMetadata(List<XmlNode> nodeList) {
            if (nodeList.Count > 0) {
                XmlNode firstNode = nodeList[0];

                int numberOfFilesAnalyzed = nodeList.Count;
                String reportTitle = "";
                if (numberOfFilesAnalyzed == 1) {
                    string fileName = firstNode.xmlStringByXPath("/FMPReport/File/@name");
                    reportTitle = "Report Card: " + fileName;
                }
                else {
                    reportTitle = String.Format("Report Card: {0} Files", numberOfFilesAnalyzed);
                }

                string fileMakerVersion = firstNode.xmlStringByXPath("/FMPReport/@version");
                string fileMakerDateExportDate = firstNode.xmlStringByXPath("/FMPReport/@creationDate");
                string fileMakerDateExportTime = firstNode.xmlStringByXPath("/FMPReport/@creationTime");
                string exportLine = "Metadata exported from FileMaker Pro version " + fileMakerVersion + " on " + fileMakerDateExportDate + " at " + fileMakerDateExportTime;

                string fmpErceptionVersion = InfoPListReader.getVersionNumber();
                string aggregationLine = "Data aggregated by FMPerception version " + fmpErceptionVersion;
                return new HeaderMetadata(reportTitle, exportLine, aggregationLine);
            }
            // An empty list yields a HeaderMetadata built with its parameterless constructor
            // instead of reading index 0.
            return new HeaderMetadata();
        }

        /// <summary>
        /// Runs on a parallel worker thread and returns one QueryMemoryNode per entry of
        /// basicCountStatsNodes, in that list's order.
        /// </summary>
        List<QueryMemoryNode> generateBasicCountStats(XmlNode targetNode) {
            List<QueryMemoryNode> results = new List<QueryMemoryNode>();

            string currentFile = targetNode.xmlStringByXPath("/FMPReport/File/@name");

            for (int i = 0; i < basicCountStatsNodes.Count; i++) {
                System.Diagnostics.Trace.WriteLine("     -- Starting " + basicCountStatsNodes[i].label + " in file " + currentFile);
                results.Add(generateGenericStat(targetNode, basicCountStatsNodes[i].query));
                System.Diagnostics.Trace.WriteLine("         -- Done - " + basicCountStatsNodes[i].label + " in file " + currentFile);
            }

            return results;
        }

        /// <summary>
        /// Always returns a node tagged with the file name and query, even when the query finds
        /// nothing, so each query leaves a result for its file.
        /// </summary>
        QueryMemoryNode generateGenericStat(XmlNode targetNode, XMLQueryType query) {
            string currentFile = targetNode.xmlStringByXPath("/FMPReport/File/@name");

            ObservableCollection<BrowserItem> specifiedItems = myQueryController.generateChildrenFromNodeAndCode(targetNode, query);
            // A null result or a zero corrected count both lead to the empty-collection branch
            // below.
            if (specifiedItems != null && specifiedItems.correctedCount() != 0) {
                if (query != XMLQueryType.LayoutObjectsFlat) { //Skipped for Layout Object Flat; pulling details there slows it down by at least a factor of 8 and burns far more RAM
                    foreach (BrowserItem browserItem in specifiedItems) {
                        // Items whose details were already pulled keep their existing detailData
                        // instead of fetching it again.
                        if (!browserItem.detailsPulled) {
                            //fetch details data with the function in question
                            browserItem.detailData = myQueryController.detailDataForBrowserItem(browserItem);
                        }
                    }
                }

                return new QueryMemoryNode(currentFile, query, specifiedItems);
            }
            else {
                // A fresh empty collection stands in for a null or empty query result, so code
                // reading the memory later does not need a null check.
                return new QueryMemoryNode(currentFile, query, new ObservableCollection<BrowserItem>());
            }
        }
    }
}
