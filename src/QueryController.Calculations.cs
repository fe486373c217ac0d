/*
 * Builds a browsable list of every calculation found in one or more parsed XML report files. Each
 * base node (one per file) is handled in its own Parallel.For iteration. Each iteration gathers
 * Calculation nodes and layout style text containing "ƒ:", skips disabled or non-calculated ones,
 * and turns the rest into BrowserItems. Their detailData gets table context, length, comment
 * highlights, relationship path figures from a RelationshipCrawler, option columns by calculation
 * type, and watched-function results. Items go into per-file lists by catalog ancestor, which are
 * flattened in file order into category parents. Depending on displayGrouped, the method returns
 * either those parents or a flat list of all items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Collections.ObjectModel;

namespace PelriTia
{
    public partial class QueryController
    {
        // MARK: Dynamic Element Building
        private ObservableCollection<BrowserItem> buildBrowserItemListForCalculations(List<XmlNode> baseNodes, Boolean displayGrouped)
        {
            // The crawler gets the controller's xmlFileDataArray so it can resolve relationship
            // paths in any loaded file. This one instance is called from every parallel iteration
            // below.
            RelationshipCrawler relationshipCrawler = new RelationshipCrawler();
            relationshipCrawler.xmlFileDataArray = this.xmlFileDataArray;
            XMLQueryType targetCode = XMLQueryType.Calculation;
            XmlNode baseNode = null;
            // One base node makes a single-file query with that node as context. Any other count,
            // zero included, makes an aggregate query with a null base node, and every item then
            // also gets AGGREGATE_FileName.
            if (baseNodes.Count() == 1)
            {
                targetCode = XMLQueryType.Calculation;
                baseNode = baseNodes[0];
            }
            else
            {
                targetCode = XMLQueryType.Calculation_AGGREGATE;
                baseNode = null;
            }
            // The category parents share targetCode and baseNode. Their empty child collections
            // are replaced once the parallel loop has finished.
            BrowserItem tableFieldBItem = new BrowserItem("Table Field Calculations", "Calc_TableField", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem externalDataSourceFieldBItem = new BrowserItem("External Data Source Calculations", "Calc_TableField", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem layoutCalcBItem = new BrowserItem("Layout Calculations", "Calc_Layout", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem scriptStepCalcBItem = new BrowserItem("Script Step Calculations", "Calc_ScriptStep", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem privilegeSetCalcBItem = new BrowserItem("Privilege Set Calculations", "Calc_PrivilegeSet", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem customFunctionCalcBItem = new BrowserItem("Custom Function Calculations", "Calc_CustomFunction", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem menuItemCalcBItem = new BrowserItem("Menu Item Calculations", "Calc_MenuItem", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem fileOptionCalcBItem = new BrowserItem("File Option Calculations", "Calc_FileOption", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem otherCalcBItem = new BrowserItem("Other Calculations", "Calc_Other", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            BrowserItem allCalcBItem = new BrowserItem("All Calculations", "Calc_All", targetCode, baseNode, this, new ObservableCollection<BrowserItem>());
            // Each category holds one inner list per base node, at the same index as in baseNodes.
            // A parallel iteration only appends to the slot at its own index, so no two iterations
            // share a list. Flattening later keeps file order whatever order the threads finish
            // in. For example, three files give three empty lists per category.
            List<List<BrowserItem>> tableFieldCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> externalDataSourceFieldCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> layoutCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> scriptStepCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> privilegeSetCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> customFunctionCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> menuItemCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> fileOptionCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> otherCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());
            List<List<BrowserItem>> allCalcBrowserItemChildLists = baseNodes.ConvertAll(obj => new List<BrowserItem>());

            // The global field sets are computed once, before the loop. Item1 holds bare field
            // names and serves as a cheap precheck. Item2 holds keys of the form
            // file//baseTable//field, which decide eligibility further down.
            var globalFieldSets = compileListOfAllGlobalFields();
            HashSet<string> globalFieldNameSet = globalFieldSets.Item1;
            HashSet<string> globalFieldMapSet = globalFieldSets.Item2;

            // processedFieldLookup is created inside the iteration, so cached eligibility for one
            // file never carries over into another.
            Parallel.For(0, baseNodes.Count(), index =>
            {
                XmlNode fileBaseNode = baseNodes[index];
                // The file name is used in global-field keys, in relationship crawling and in the
                // aggregate file-name column.
                string fileName = fileBaseNode.xmlStringByXPath("/FMPReport/File/@name");
                // The union takes every Calculation element under the base node. It adds layout
                // character style Data nodes whose text contains "ƒ:", and that second path is
                // absolute from the document root.
                List<XmlNode> calcNodes = fileBaseNode.nodeArrayForPath(".//Calculation | /FMPReport/File/LayoutCatalog//CharacterStyleVector/Style/Data[text()[contains(.,'ƒ:')]]");
                Dictionary<string, Boolean> processedFieldLookup = new Dictionary<string, Boolean>();
                foreach (XmlNode calcNode in calcNodes)
                {
                    // Skips empty text, calculations inside a script step with enable="False", and
                    // nodes whose parent has calculation="False".
                    String calcNodeString = calcNode.xmlStringByXPath(".");
                    if ((calcNodeString == "") ||
                        (calcNode.xmlStringByXPath("ancestor-or-self::Step/@enable")) == "False" ||
                        ((calcNode.SYTERIAParent()?.attributeStringForName("calculation")) == "False"))
                    {
                        continue;
                    }
                    // Only parents whose fieldType is empty or "Calculated" pass. If the parent is
                    // missing, the null-conditional yields null, which differs from both strings,
                    // so the node is skipped.
                    string fieldTypeAttribute = calcNode.SYTERIAParent()?.attributeStringForName("fieldType");
                    if (fieldTypeAttribute != "" && fieldTypeAttribute != "Calculated")
                    {
                        continue;
                    }
                    // Calculations under a DisplayNames element with enable="False" are dropped.
                    if ((calcNode.xmlStringByXPath("ancestor-or-self::DisplayNames/@enable")) == "False")
                    {
                        continue;
                    }
                    // When the grandparent is an Item, its flags attribute is parsed, and the node
                    // is skipped when bit 0x01 is clear. For example, "6" gives 6 & 1 = 0 and the
                    // node is skipped, while "5" gives 1 and it is kept. A null or unparseable
                    // flags value keeps the node.
                    if (calcNode.SYTERIAParent().SYTERIAParent().Name == "Item")
                    {
                        string valueListHeadersOnly = calcNode.SYTERIAParent().SYTERIAParent().attributeStringForName("flags");
                        if (valueListHeadersOnly != null)
                        {
                            int flags = 0;
                            if (Int32.TryParse(valueListHeadersOnly, out flags))
                            {
                                string flagState = (flags & 0x01) > 0 ? "On" : "Off";
                                if (flagState == "Off")
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    // A null result from the builder means the node adds nothing to any category.
                    BrowserItem calculationItem = buildNewHeterogeneousBrowserItemFromNode(calcNode);
                    if (calculationItem != null)
                    {
                        // These are the element names from the root down to the node itself, and
                        // they later pick the category.
                        List<string> ancestors = calcNode.nodeArrayForPath("ancestor-or-self::*").ConvertAll(obj => obj.Name ?? "");
                        // Table context comes from the node's own table attribute first, then from
                        // the enclosing Layout's Table name.
                        string baseTableNameInheritedAttrString = calcNode.attributeStringForName("table");
                        if (baseTableNameInheritedAttrString == "")
                        {
                            baseTableNameInheritedAttrString = calcNode.xmlStringByXPath("ancestor-or-self::Layout/Table/@name");
                        }
                        // With no table found, a node whose grandparent is OdbcDataSource is
                        // marked "[CONTEXT INDEPENDENT]"; every other node is marked "[DEFINED AT
                        // RUNTIME]".
                        if (baseTableNameInheritedAttrString == "")
                        {
                            calculationItem.detailData["CALC_TableOccurrence"] = calcNode.SYTERIAParent()?.SYTERIAParent()?.Name == "OdbcDataSource" ? "[CONTEXT INDEPENDENT]" : "[DEFINED AT RUNTIME]";
                        }
                        else
                        {
                            calculationItem.detailData["CALC_TableOccurrence"] = baseTableNameInheritedAttrString;
                        }
                        string calculationDisplayString = calcNode.xmlStringByXPath(".");
                        calculationItem.detailData["CALC_Display"] = calculationDisplayString;
                        // The length counts every character of the text, comments included.
                        calculationItem.detailData["CALC_Length"] = String.Format("{0}", calculationDisplayString.Length);
                        string flagCalcDisplay = calculationDisplayString.Contains("ƒ:") ? "Yellow" : "";
                        calculationItem.detailData["CALC_FlagLayoutCalcs"] = flagCalcDisplay;

                        // Block comments are stripped first, then line comments up to a newline,
                        // and the result is trimmed. If nothing remains, the calculation is only
                        // comments and is flagged "Yellow".
                        string calculationDisplayStringNoComments = calculationDisplayString.removeTextBetweenDelimiters("/*", "*/").removeTextBetweenDelimiters("//", "\n").Trim();
                        calculationItem.detailData["CALC_AllComment"] = calculationDisplayStringNoComments == "" ? "Yellow" : "";

                        if (calculationDisplayStringNoComments != "")
                        {
                            Int32 quote1 = (calculationDisplayString[0] == '\"') && (calculationDisplayString[calculationDisplayString.Length - 1] == '\"') ? 1 : 0;
                            String startingComment = calculationDisplayString.Length >= 3 ? calculationDisplayString.Substring(1, 2) : "";
                            var comment1 = ((startingComment == "//") || (startingComment == "/*")) ? 1 : 0;
                            var looksLikeCommentOnly1 = (comment1 != 0);
                            var noQuotedStrings = calculationDisplayString.removeTextBetweenDelimiters("\"", "\"");
                            if ((quote1 != 0) && looksLikeCommentOnly1 && (noQuotedStrings.Trim() == ""))
                            {
                                calculationItem.detailData["CALC_AllComment"] = "Red";
                            }
                        }

                        // Reference figures are gathered only when a sibling DisplayCalculation
                        // exists. Otherwise they stay at not busted, not sorted, depth 0 and no
                        // touched table occurrences.
                        var calcItemBustsReferences = false;
                        var calcItemSortsReferences = false;
                        var calcItemMaxDepthUsed = 0;
                        List<string> touchedFieldsNames = new List<string>();
                        var displayCalculation = calcNode.xmlNodeByXPath("./../DisplayCalculation");
                        if (displayCalculation != null)
                        {
                            // lets work with the displayCalculation text from now on
                            List<XmlNode> allReferences = displayCalculation.nodeArrayForPath(".//Field");
                            // The starting table occurrence for path searches is the inherited
                            // table, else the table of the first Field reference, else empty. An
                            // empty start skips all reference analysis.
                            String queryTOName;
                            if (baseTableNameInheritedAttrString != "") {
                                queryTOName = baseTableNameInheritedAttrString;
                            }
                            else if (allReferences.Count() != 0) {
                                queryTOName = allReferences[0].attributeStringForName("table");
                            }
                            else {
                                queryTOName = "";
                            }
                            if (queryTOName != "") {
                                foreach (var reference in allReferences) {
                                    string fieldName = reference.attributeStringForName("name");
                                    string toName = reference.attributeStringForName("table");
                                    // The key TO//field caches eligibility per file, so repeated
                                    // references to one field skip the XPath lookups.
                                    string mapUniqueName = toName + "//" + fieldName;

                                    bool isFieldEligible = false;
                                    if (processedFieldLookup.ContainsKey(mapUniqueName)) {
                                        isFieldEligible = processedFieldLookup[mapUniqueName];
                                    }
                                    else {
                                        // A reference is eligible when its name is in the name set
                                        // and file//baseTable//field is in the map set. The base
                                        // table comes from the TO's baseTable attribute. For a TO
                                        // with a FileReference, the file is the XMLFileData whose
                                        // fileLink equals the reference's link; otherwise it is
                                        // the current file. Example: TO "Invoices" with base
                                        // "Invoice", field "gToday", file "Sales" gives
                                        // "Sales//Invoice//gToday".
                                        if(globalFieldNameSet.Contains(fieldName)) {
                                            // toName is passed through sanitizedXPath before it is
                                            // put into the XPath predicate.
                                            var toNode1 = reference.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + toName.sanitizedXPath() + "]");
                                            if (toNode1 != null) {
                                                var resultBase = toNode1.attributeStringForName("baseTable");
                                                var toNode2 = toNode1.xmlNodeByXPath("./FileReference/@id");
                                                if (toNode2 != null) {
                                                    // This is an EDS reference, we must use standard file ref
                                                    var toNode3 = toNode1.xmlNodeByXPath(String.Format("/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='{0}']", toNode2.Value));
                                                    if (toNode3 != null) {
                                                        String fileRefLink = toNode3.attributeStringForName("link");
                                                        XMLFileData lookup = xmlFileDataArray.Find(obj => obj.fileLink == fileRefLink);
                                                        if (lookup != null) {
                                                            var fileName2 = lookup.fileName;
                                                            var mapName2 = fileName2 + "//" + resultBase + "//" + fieldName;
                                                            if (globalFieldMapSet.Contains(mapName2)) {
                                                                isFieldEligible = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                else {
                                                    var mapName3 = fileName + "//" + resultBase + "//" + fieldName;
                                                    if (globalFieldMapSet.Contains(mapName3)) {
                                                        isFieldEligible = true;
                                                    }
                                                }
                                            }
                                        }
                                        // False results are cached as well, so ineligible fields
                                        // are also looked up only once per file.
                                        processedFieldLookup[mapUniqueName] = isFieldEligible;
                                    }

                                    // An eligible field counts its own TO as touched but needs no
                                    // relationship path, so the crawler is not called for it.
                                    if (isFieldEligible) {
                                        touchedFieldsNames.Add(toName);
                                        continue;
                                    } 
                                    // Each crawl adds to the item's figures. A failed path marks
                                    // the calculation as busting references. The greatest step
                                    // depth across references is kept. Any nonzero sort count
                                    // marks it sorted. Every TO along the path is added to the
                                    // touched list.
                                    var sequenceResults = relationshipCrawler.relationalStepsBetween(fileName, queryTOName, toName);
                                    if (!sequenceResults.success) {
                                        calcItemBustsReferences = true;
                                    }
                                    if (sequenceResults.stepDepth > calcItemMaxDepthUsed) {
                                        calcItemMaxDepthUsed = sequenceResults.stepDepth;
                                    }
                                    if (sequenceResults.sortCount != 0) {
                                        calcItemSortsReferences = true;
                                    }
                                    touchedFieldsNames.AddRange(sequenceResults.toNames);
                                }
                            }
                        }
                        // Duplicates are removed and the rest joined with carriage returns. The
                        // count leaves out the calculation's own inherited table when it appears.
                        // Example: Invoices, Customers, Invoices with base Invoices gives two
                        // unique names and a count of 1.
                        touchedFieldsNames = touchedFieldsNames.uniqueValues();
                        var calculationTouchedTOsList = touchedFieldsNames.joinWithSeparator("\r");
                        int touchedTOsCount = touchedFieldsNames.Count();
                        if (touchedFieldsNames.Contains(baseTableNameInheritedAttrString) && baseTableNameInheritedAttrString != "") {
                            touchedTOsCount--;
                        }

                        calculationItem.detailData["CALC_BustedReference"] = calcItemBustsReferences ? "True" : "False";
                        calculationItem.detailData["CALC_Sorted"] = calcItemSortsReferences ? "True" : "False";
                        calculationItem.detailData["CALC_MaxLength"] = String.Format("{0}", calcItemMaxDepthUsed);
                        calculationItem.detailData["CALC_TouchedTOsList"] = calculationTouchedTOsList;
                        calculationItem.detailData["CALC_TouchedTOsCount"] = String.Format("{0}", touchedTOsCount);
                        calculationItem.detailData["CALC_Sorted"] = calcItemSortsReferences ? "True" : "False";

                        // The calculation type picks which option columns get values. All three
                        // are cleared first, so other types show blanks. Auto-enter options come
                        // from the parent's attributes. Calc field definitions read the sibling
                        // AutoEnter's alwaysEvaluate. Validation reads the parent's
                        // alwaysValidateCalculation, and each value is passed through
                        // fmpTrueFalseInverted.
                        String calculationType = deriveCalculationType(calcNode);
                        calculationItem.detailData["CALC_CalculationType"] = calculationType;

                        calculationItem.detailData["CALC_AE_DoNotReplace"] = "";
                        calculationItem.detailData["CALC_DoNotEvaluateIfEmpty"] = "";
                        calculationItem.detailData["CALC_VAL_OnlyIfModified"] = "";
                        switch (calculationType) {
                        case "Auto-Enter Calc Definition":
                            calculationItem.detailData["CALC_AE_DoNotReplace"] = calcNode.SYTERIAParent()?.attributeStringForName("overwriteExistingValue").fmpTrueFalseInverted();
                            calculationItem.detailData["CALC_DoNotEvaluateIfEmpty"] = calcNode.SYTERIAParent()?.attributeStringForName("alwaysEvaluate").fmpTrueFalseInverted();
                            break;
                        case "Calc Field Definition":
                            calculationItem.detailData["CALC_DoNotEvaluateIfEmpty"] = calcNode.xmlStringByXPath("./../AutoEnter/@alwaysEvaluate").fmpTrueFalseInverted();
                            break;
                        case "Field Validation Calc":
                            // defines the "Perform only when record is modified" setting of a field validation. When true the attribute "alwaysValidateCalculation" is missing.
                            calculationItem.detailData["CALC_VAL_OnlyIfModified"] = calcNode.xmlStringByXPath("./../@alwaysValidateCalculation").fmpTrueFalseInverted();
                            break;
                        default:
                            break;
                        }

                        // The watched-function scan uses DisplayCalculation when present and the
                        // raw node otherwise. Its results are merged into detailData with union.
                        if (displayCalculation == null) { displayCalculation = calcNode; }
                        var watchedFunctionResults = detailDataGenerator.detailDataForWatchedFunctions(displayCalculation);
                        calculationItem.detailData.union(watchedFunctionResults);
                        if (targetCode == XMLQueryType.Calculation_AGGREGATE) {
                            calculationItem.detailData["AGGREGATE_FileName"] = fileName;
                        }
                        // The first matching ancestor wins, in this order. A node under
                        // LayoutCatalog that also has an Options ancestor therefore lands in
                        // Layout. Every item is also added to the All list, so All holds every
                        // item placed in the other categories.
                        if (ancestors.Contains("BaseTableCatalog")) {
                            tableFieldCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("ExternalDataSourcesCatalog")) {
                            externalDataSourceFieldCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("LayoutCatalog")) {
                            layoutCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("ScriptCatalog")) {
                            scriptStepCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("PrivilegesCatalog")) {
                            privilegeSetCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("CustomFunctionCatalog")) {
                            customFunctionCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("CustomMenuCatalog")) {
                            menuItemCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else if (ancestors.Contains("Options")) {
                            fileOptionCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        else {
                            otherCalcBrowserItemChildLists[index].Add(calculationItem);
                        }
                        allCalcBrowserItemChildLists[index].Add(calculationItem);
                    }
                }
                return;
            });

            // Parallel.For has returned, so every iteration is done. SelectMany joins the per-file
            // lists in baseNodes order.
            tableFieldBItem.children = new ObservableCollection<BrowserItem>(tableFieldCalcBrowserItemChildLists.SelectMany(obj => obj));
            externalDataSourceFieldBItem.children = new ObservableCollection<BrowserItem>(externalDataSourceFieldCalcBrowserItemChildLists.SelectMany(obj => obj));
            layoutCalcBItem.children = new ObservableCollection<BrowserItem>(layoutCalcBrowserItemChildLists.SelectMany(obj => obj));
            scriptStepCalcBItem.children = new ObservableCollection<BrowserItem>(scriptStepCalcBrowserItemChildLists.SelectMany(obj => obj));
            privilegeSetCalcBItem.children = new ObservableCollection<BrowserItem>(privilegeSetCalcBrowserItemChildLists.SelectMany(obj => obj));
            customFunctionCalcBItem.children = new ObservableCollection<BrowserItem>(customFunctionCalcBrowserItemChildLists.SelectMany(obj => obj));
            menuItemCalcBItem.children = new ObservableCollection<BrowserItem>(menuItemCalcBrowserItemChildLists.SelectMany(obj => obj));
            fileOptionCalcBItem.children = new ObservableCollection<BrowserItem>(fileOptionCalcBrowserItemChildLists.SelectMany(obj => obj));
            otherCalcBItem.children = new ObservableCollection<BrowserItem>(otherCalcBrowserItemChildLists.SelectMany(obj => obj));
            allCalcBItem.children = new ObservableCollection<BrowserItem>(allCalcBrowserItemChildLists.SelectMany(obj => obj));
            
            // Each parent stores its child count as a string under FIELDREFERENCES_ReferenceCount.
            tableFieldBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", tableFieldBItem.children.Count());
            externalDataSourceFieldBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", externalDataSourceFieldBItem.children.Count());
            layoutCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", layoutCalcBItem.children.Count());
            scriptStepCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", scriptStepCalcBItem.children.Count());
            privilegeSetCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", privilegeSetCalcBItem.children.Count());
            customFunctionCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", customFunctionCalcBItem.children.Count());
            menuItemCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", menuItemCalcBItem.children.Count());
            fileOptionCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", fileOptionCalcBItem.children.Count());
            otherCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", otherCalcBItem.children.Count());
            allCalcBItem.detailData["FIELDREFERENCES_ReferenceCount"] = string.Format("{0}", allCalcBItem.children.Count());

            // The parents are marked as having their details pulled, because counts and children
            // are already filled in here.
            tableFieldBItem.detailsPulled = true;
            externalDataSourceFieldBItem.detailsPulled = true;
            layoutCalcBItem.detailsPulled = true;
            scriptStepCalcBItem.detailsPulled = true;
            privilegeSetCalcBItem.detailsPulled = true;
            customFunctionCalcBItem.detailsPulled = true;
            menuItemCalcBItem.detailsPulled = true;
            fileOptionCalcBItem.detailsPulled = true;
            otherCalcBItem.detailsPulled = true;
            allCalcBItem.detailsPulled = true;

            // Grouped output is the ten parents in a fixed order, with External Data Source after
            // File Option and All last. Ungrouped output is the flat list of calculation items,
            // and the parents are not returned.
            List<BrowserItem> groupedItems = new List<BrowserItem>();
            if (displayGrouped)
            {
                groupedItems.Add(tableFieldBItem);
                groupedItems.Add(layoutCalcBItem);
                groupedItems.Add(scriptStepCalcBItem);
                groupedItems.Add(privilegeSetCalcBItem);
                groupedItems.Add(customFunctionCalcBItem);
                groupedItems.Add(menuItemCalcBItem);
                groupedItems.Add(fileOptionCalcBItem);
                groupedItems.Add(externalDataSourceFieldBItem);
                groupedItems.Add(otherCalcBItem);
                groupedItems.Add(allCalcBItem);
            }
            else
            {
                groupedItems.AddRange(allCalcBItem.children);
            }
            return new ObservableCollection<BrowserItem>(groupedItems);
        }
    }
}
