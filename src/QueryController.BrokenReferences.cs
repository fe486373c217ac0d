/*
 * Scans one or more FileMaker XML report documents for broken references and groups the hits into
 * one browser item per problem type. Group keys come from the language-specific error strings read
 * from the first document plus five fixed category names, and each key starts with an empty
 * collection so every category appears even with no hits. For each document, several XPath passes
 * collect suspect nodes, filter them, run them through translateNodeArray and dedupeNodeArray,
 * turn them into browser items and file them in a per-pass dictionary. Those dictionaries are
 * merged into the shared groups only after all documents are scanned, and the result type and
 * context node depend on whether one or several documents were given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using Newtonsoft.Json;
using System.Runtime.Remoting.Contexts;

namespace PelriTia
{
    public partial class QueryController
    {
        // MARK: - Query Chamber: These Queries Have Non-Obvious Results
        private ObservableCollection<BrowserItem> buildBrowserItemListForBrokenReferences(List<XmlNode> baseNodes) {
            // Final groups keyed by error string or category name, shared by all documents and by
            // the window-trigger pass, which writes into it directly.
            var collectedBrowserItemGroups = new Dictionary<String, ObservableCollection<BrowserItem>>();
            // Holds one dictionary per pass per document; they are merged into
            // collectedBrowserItemGroups only after the document loop ends.
            var componentArraysByCategory = new List<Dictionary<String, ObservableCollection<BrowserItem>>>();
            var finalCompiledBrowserItemArray = new ObservableCollection<BrowserItem>();
            // baseNodes must hold at least one node: the error strings are read from the first
            // document only and applied to every document, and an empty list throws here.
            var relevantStepNames = getLanguageAppropriateErrorStrings(baseNodes[0]);
            var otherErrorNames = new List<String> {
                "Empty Field Reference",
                "Empty Layout Reference",
                "Missing External Value List",
                "Calculation Context From Missing Table Occurrence",
                "Layout Missing Backing Table Occurrence"
            };
            var allRequiredKeys = relevantStepNames.Merge(otherErrorNames);
            // Seeding every key up front means the final merge always finds an existing entry for
            // each key, and categories with no hits still come out as groups.
            foreach (String keyString in allRequiredKeys) { collectedBrowserItemGroups[keyString] = new ObservableCollection<BrowserItem>(); }
            // From here on allRequiredKeys holds only the error strings, so the text scan below
            // matches those and never the five fixed category names; the fixed categories are
            // filled by their own passes further down.
            allRequiredKeys = relevantStepNames;
            foreach (XmlNode baseNode in baseNodes) {
                string baseNodeFileName = baseNode.xmlStringByXPath("/FMPReport/File/@name");

                // Script Steps, Triggers
                var squatReferenceTypeArray = new Dictionary<String, ObservableCollection<BrowserItem>>();
                var stepsBeingRecorded = relevantStepNames;
                var xPathQuery = stepsBeingRecorded.ConvertAll(obj => "//*[contains(text(),'" + obj + "')]").joinWithSeparator(" | ");
                List<XmlNode> flatMatchingXPathNodes = baseNode.nodeArrayForPath(xPathQuery);
                var triggerPathPart2 = "/FMPReport/File/Options/WindowTriggers//*["
                    + stepsBeingRecorded.ConvertAll(obj => "*[contains(@name, '" + obj + "')]").joinWithSeparator(" or ") + "]";
                var triggerStepNodes = baseNode.nodeArrayForPath(triggerPathPart2);   // Add window trigger hits
                flatMatchingXPathNodes.AddRange(triggerStepNodes);
                // Calculation nodes whose parent has calculation="False" are dropped before the
                // text scan, so their text is never reported.
                flatMatchingXPathNodes = flatMatchingXPathNodes.FindAll((obj) => {
                    if (obj.Name == "Calculation" && obj.xmlStringByXPath("./../@calculation") == "False") { return false; }
                    return true;
                });
                flatMatchingXPathNodes = translateNodeArray(flatMatchingXPathNodes);
                flatMatchingXPathNodes = dedupeNodeArray(flatMatchingXPathNodes);
                foreach (var relevantNode in flatMatchingXPathNodes) {
                    // Nodes inside a disabled script step are skipped.
                    if (relevantNode.xmlStringByXPath("ancestor-or-self::Step/@enable") == "False") { continue; }
                    // Escaped quotes become spaces before fmpDeStringAndDeComment runs, and the
                    // error strings are then searched in what remains; a node containing two error
                    // strings is filed under both keys.
                    string blob = FMPVariableScanner.fmpDeStringAndDeComment(relevantNode.GetInnerText().Replace("\\\"", " "));
                    foreach (var stepName in allRequiredKeys) {
                        if (blob.Contains(stepName)) {
                            var wherefrom = stepName;
                            ObservableCollection<BrowserItem> browserItems = convertNodeArrayToBrowserItemArray(new List<XmlNode> { relevantNode });
                            // The file-name tag is added only when several documents are scanned,
                            // so aggregate results can show which document each hit came from.
                            if (baseNodes.Count > 1) { foreach (var bi in browserItems) { bi.detailData["AGGREGATE_FileName"] = baseNodeFileName; } }
                            if (squatReferenceTypeArray.ContainsKey(wherefrom)) {
                                squatReferenceTypeArray[wherefrom] = squatReferenceTypeArray[wherefrom].Merge(browserItems);
                            } else { squatReferenceTypeArray[wherefrom] = browserItems; }
                        }
                    }
                } componentArraysByCategory.Add(squatReferenceTypeArray);   // That takes care of broken script references...

                // But there could be broken window triggers, including triples with errors
                squatReferenceTypeArray = new Dictionary<String, ObservableCollection<BrowserItem>>();
                // Second pass over the same translated nodes: Trigger nodes whose raw inner text
                // contains the fifth error string, and any node whose parent element is
                // WindowTriggers, are filed under that string. These items go straight into
                // collectedBrowserItemGroups without the file-name tag, and the disabled-step
                // check of the first loop is not applied here.
                foreach (var node in flatMatchingXPathNodes) { // take a squiz at them from the reverse direction
                    if (node.Name == "Trigger") {
                        string blob = node.InnerText?.Replace("\\\"", " ");
                        if (blob != null) {
                            var triggerFlavoredKey = blob;
                            // Index 4 requires the error string list to hold at least five
                            // entries; both trigger checks file under that fifth string.
                            var relevantWhole = allRequiredKeys[4];
                            var browserItems = convertNodeArrayToBrowserItemArray(new List<XmlNode> { node });
                            if (triggerFlavoredKey.Contains(relevantWhole)) {
                                if (collectedBrowserItemGroups[relevantWhole] == null) {
                                    collectedBrowserItemGroups[relevantWhole] = browserItems;
                                } else {
                                    collectedBrowserItemGroups[relevantWhole] = collectedBrowserItemGroups[relevantWhole].Merge(browserItems);
                                }
                                // Filed already, so the WindowTriggers check below does not add it again.
                                continue;
                            }
                        }
                    }
                    // This check runs for every node, not only Trigger nodes.
                    if (node.SYTERIAParent().Name == "WindowTriggers") {
                        var browserItems = convertNodeArrayToBrowserItemArray(new List<XmlNode> { node });
                        var dictKey = allRequiredKeys[4];
                        if (collectedBrowserItemGroups[dictKey] == null) {
                            collectedBrowserItemGroups[dictKey] = browserItems;
                        } else {
                            collectedBrowserItemGroups[dictKey] = collectedBrowserItemGroups[dictKey].Merge(browserItems);
                        }
                    }
                }

                // Empty Fields
                flatMatchingXPathNodes = baseNode.nodeArrayForPath("//Field[@name='']");
                flatMatchingXPathNodes = flatMatchingXPathNodes.FindAll((obj) => {
                    // An id of 0 is kept only as the field of a lookup switched on (grandparent
                    // lookup="True"); any other id 0 falls through to the id check further down
                    // and is dropped.
                    if(obj.attributeStringForName("id") == "0") {   // Dummy, serial
                        if (obj.SYTERIAParent()?.Name == "Lookup" && obj.xmlStringByXPath("./../../@lookup") == "True") { return true;  }
                    }
                    // Empty fields under a lookup set to False, under a DisplayCalculation whose
                    // parent has calculation="False", or under a PrimaryField or SummaryField
                    // whose great-grandparent has value="False" are not counted.
                    if (obj.SYTERIAParent()?.Name == "Lookup" && obj.xmlStringByXPath("./../../@lookup") == "False") { return false; }
                    if (obj.SYTERIAParent()?.SYTERIAParent()?.Name == "DisplayCalculation" && obj.xmlStringByXPath("./../../../@calculation") == "False") { return false; }
                    if(obj.SYTERIAParent()?.Name == "PrimaryField" || obj.SYTERIAParent()?.Name == "SummaryField") {
                        if(obj.xmlStringByXPath("./../../../@value") == "False") { return false; }
                    }
                    if(obj.attributeStringForName("id") == "0") { return false; }
                    // Fields inside a value list whose Source is External or Custom are not
                    // counted.
                    if (obj.xmlNodeByXPath("./ancestor-or-self::ValueList[Source/@value='External' or Source/@value='Custom']") != null) { return false; }
                    return true;
                    });
                flatMatchingXPathNodes = translateNodeArray(flatMatchingXPathNodes);
                flatMatchingXPathNodes = dedupeNodeArray(flatMatchingXPathNodes);
                foreach (var node in flatMatchingXPathNodes) {
                    if (node.xmlStringByXPath("ancestor-or-self::Step/@enable") == "False") { continue; }
                    // The same value-list check runs again, this time on the nodes
                    // translateNodeArray returned rather than the ones the filter saw.
                    if (node.xmlNodeByXPath("./ancestor-or-self::ValueList[Source/@value='External' or Source/@value='Custom']") != null) { continue; }
                    var key = "Empty Field Reference";
                    var browserItems = convertNodeArrayToBrowserItemArray(new List<XmlNode> { node });
                    if (baseNodes.Count > 1) { foreach (var bi in browserItems) { bi.detailData["AGGREGATE_FileName"] = baseNodeFileName; } }
                    if (squatReferenceTypeArray.ContainsKey(key)) {
                        squatReferenceTypeArray[key] = squatReferenceTypeArray[key].Merge(browserItems);
                    }
                    else { squatReferenceTypeArray[key] = browserItems; }
                }
                
                // Value Lists from External (Missing)
                componentArraysByCategory.Add(squatReferenceTypeArray);
                // The empty-field results were stored just above; a fresh dictionary now starts
                // the missing external value list pass.
                squatReferenceTypeArray = new Dictionary<String, ObservableCollection<BrowserItem>>();
                // An External value list source counts as missing when it has no ValueList child
                // or that child's name attribute is empty.
                flatMatchingXPathNodes = baseNode.nodeArrayForPath("/FMPReport/File/ValueListCatalog/ValueList/External").FindAll(obj =>  obj.xmlNodeByXPath("./ValueList") == null
                    || obj.xmlStringByXPath("./ValueList/@name") == "");
                flatMatchingXPathNodes = translateNodeArray(flatMatchingXPathNodes);
                flatMatchingXPathNodes = dedupeNodeArray(flatMatchingXPathNodes);
                foreach (var node in flatMatchingXPathNodes) {
                    if (node.xmlStringByXPath("ancestor-or-self::Step/@enable") == "False") { continue; }
                    var key = "Missing External Value List";
                    var browserItems = convertNodeArrayToBrowserItemArray(new List<XmlNode> { node });
                    if (baseNodes.Count > 1) { foreach (var bi in browserItems) { bi.detailData["AGGREGATE_FileName"] = baseNodeFileName; } }
                    if (squatReferenceTypeArray.ContainsKey(key)) {
                        squatReferenceTypeArray[key] = squatReferenceTypeArray[key].Merge(browserItems);
                    }
                    else { squatReferenceTypeArray[key] = browserItems; }
                }
                componentArraysByCategory.Add(squatReferenceTypeArray);
                squatReferenceTypeArray = new Dictionary<String, ObservableCollection<BrowserItem>>();
                
                // Calcs with empty referring table (?)
                flatMatchingXPathNodes = baseNode.nodeArrayForPath(""
                    + "/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field/Calculation[@table=''] | "
                    + "/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field/AutoEnter/"
                        + "Calculation[@table=''] | "
                    + "/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field/Validation/"
                        + "Calculation[@table='']"
                    );
                // Covers calculations directly on a field and those in auto-enter and validation
                // options, all with an empty table attribute.
                flatMatchingXPathNodes = translateNodeArray(flatMatchingXPathNodes);
                flatMatchingXPathNodes = dedupeNodeArray(flatMatchingXPathNodes);
                foreach (var node in flatMatchingXPathNodes) {
                    var key = "Calculation Context From Missing Table Occurrence";
                    // Calculation and layout hits are built with buildNewArrayFromNodeArray under
                    // a specific query type, and their detail data is then extended by
                    // detailDataForBrowserItem, unlike the earlier passes which use
                    // convertNodeArrayToBrowserItemArray. Neither pass applies the disabled-step
                    // check.
                    var browserItems = buildNewArrayFromNodeArray(new List<XmlNode> { node }, XMLQueryType.TableField);
                    foreach (var bi in browserItems) { bi.detailData.union(detailDataForBrowserItem(bi)); }
                    if (baseNodes.Count > 1) { foreach (var bi in browserItems) { bi.detailData["AGGREGATE_FileName"] = baseNodeFileName; } }
                    if (squatReferenceTypeArray.ContainsKey(key)) {
                        squatReferenceTypeArray[key] = squatReferenceTypeArray[key].Merge(browserItems);
                    }
                    else { squatReferenceTypeArray[key] = browserItems; }
                }
                componentArraysByCategory.Add(squatReferenceTypeArray);
                squatReferenceTypeArray = new Dictionary<String, ObservableCollection<BrowserItem>>();
                
                // similar: Layouts with empty referring table
                flatMatchingXPathNodes = baseNode.nodeArrayForPath(""
                    + "/FMPReport/File/LayoutCatalog/Layout/Table[@name=''] | "
                    + "/FMPReport/File/LayoutCatalog//Group/Layout/Table[@name='']"
                    );
                // The XPath above picks up layouts at the top of LayoutCatalog and those nested
                // inside any Group.
                flatMatchingXPathNodes = translateNodeArray(flatMatchingXPathNodes);
                flatMatchingXPathNodes = dedupeNodeArray(flatMatchingXPathNodes);
                foreach (var node in flatMatchingXPathNodes) {
                    var key = "Layout Missing Backing Table Occurrence";
                    var browserItems = buildNewArrayFromNodeArray(new List<XmlNode> { node }, XMLQueryType.Layout);
                    foreach (var bi in browserItems) { bi.detailData.union(detailDataForBrowserItem(bi)); }
                    if (baseNodes.Count > 1) { foreach (var bi in browserItems) { bi.detailData["AGGREGATE_FileName"] = baseNodeFileName; } }
                    if (squatReferenceTypeArray.ContainsKey(key)) {
                        squatReferenceTypeArray[key] = squatReferenceTypeArray[key].Merge(browserItems);
                    }
                    else { squatReferenceTypeArray[key] = browserItems; }
                }
                componentArraysByCategory.Add(squatReferenceTypeArray);
            }
            // Every key found here is one of the seeded keys, since each pass writes either an
            // error string or a fixed category name, so the lookup into collectedBrowserItemGroups
            // does not miss.
            foreach (Dictionary<String, ObservableCollection<BrowserItem>> squatReferenceTypeArray in componentArraysByCategory) {
                foreach (var keyValuePair in squatReferenceTypeArray) {
                    String key = keyValuePair.Key;
                    var browserItemArray = keyValuePair.Value;
                    if (collectedBrowserItemGroups[key] == null) {
                        collectedBrowserItemGroups[key] = browserItemArray;
                    } else {
                        collectedBrowserItemGroups[key] = collectedBrowserItemGroups[key].Merge(browserItemArray);
                    }
                }
            }
            XMLQueryType resultType;
            XmlNode contextNode;
            // With one document the groups keep that document as context; with several the
            // aggregate type is used and the context node is null, which is why hits carry their
            // file name in that case.
            if (baseNodes.Count == 1) { resultType = XMLQueryType.BrokenReference; contextNode = baseNodes[0]; }
            else { resultType = XMLQueryType.BrokenReference_AGGREGATE; contextNode = null; }
            foreach (var keyValuePair in collectedBrowserItemGroups) {
                BrowserItem bi = new BrowserItem(keyValuePair.Key, resultType, contextNode, this);
                var children = keyValuePair.Value;
                // An empty group gets a placeholder nothing-found child but reports 0 appearances,
                // so the count reflects real hits only. Example: a category with 3 hits reports
                // "3" and lists those 3 items; one with none reports "0" and shows a single
                // placeholder child.
                if (children.Count == 0) {
                    children.Add(Toolbox.nothingFoundBrowserItem());
                    bi.detailData.Clear();
                    bi.detailData["GLOBALVARIABLE_Appearances"] = "0";
                    bi.detailsPulled = true;
                    bi.children = children;
                } else {
                    bi.children = children;
                    // The count is taken from the group itself, so it includes items from every
                    // document and every pass filed under this key.
                    int count = keyValuePair.Value.Count;
                    bi.detailData.Clear();
                    bi.detailData["GLOBALVARIABLE_Appearances"] = String.Format("{0}", count);
                    bi.detailsPulled = true;
                }
                finalCompiledBrowserItemArray.Add(bi);
            }
            return finalCompiledBrowserItemArray;
        }
    }
}
