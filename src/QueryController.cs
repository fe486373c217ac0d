/*
 * Resolves references inside a set of loaded XML report documents and turns the matching nodes
 * into BrowserItem entries for browsing. Reference nodes such as fields, scripts, value lists and
 * layouts are mapped back to their catalog definitions; where a reference carries a file reference
 * id, the lookup hops into another loaded document found through the table-occurrence relationship
 * map. Item builders first translate a node into a navigable substitute, recode it from that node,
 * merge detail data and add a "location" entry naming the enclosing major section. The script-step
 * builders group steps into parent items that each carry their children, an appearance count and a
 * case-insensitive sort order. The field-reference search runs over the field's own document first
 * and then over every other loaded document, merging all hits into one list.
 */
namespace PelriTia
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Handles a query request to an XMLFileData object and, where applicable, recodes the results as some sort of BrowserItem.
    /// </summary>
    public partial class QueryController
    {
        private ObservableCollection<BrowserItem> cachedStandardFunctionsResultArray;

        private ObservableCollection<BrowserItem> cachedPluginFunctionsResultArray;

        /// <summary>
        /// Starts as null rather than an empty dictionary, so any code reading it must handle the
        /// null case.
        /// </summary>
        private Dictionary<string, List<XmlNode>> universalExternalValueListReferenceList = null;

        #region old method
        /// <summary>
        /// Scans every loaded document that holds a file reference to the named file and gathers
        /// the places that call the script with this id and name through that reference: the owning
        /// Script of matching steps, layout objects and menu items. Nothing is de-duplicated, so a
        /// Script with two matching steps is added twice.
        /// </summary>
        private List<XmlNode> nodesWithFileReferenceThatReferenceScript(string fileName, string forScript, string withID)
        {
            List<XmlNode> resultList = new List<XmlNode>();

            // Builds the link form that the relationship map stores for a file, with dots in the
            // name turned into underscores; for example "Orders.v1" becomes ".//Orders_v1.xml".
            string targetFileReference = "." + "//" + fileName.Replace(".", "_") + ".xml";

            //Iterate all files
            foreach (XMLFileData currentXMLData in xmlFileDataArray)
            {
                var currentFile = currentXMLData.xmlDocument;
                if (currentFile != null)
                {
                    // Names of this document's file references that point at the target file; an
                    // empty list means the document cannot call into it, so the document is
                    // skipped.
                    var referenceNameList = currentXMLData.tableOccurrenceRelationshipMap.fileReferenceNamesForXMLFileName(targetFileReference);
                    if (referenceNameList.Count > 0)
                    {

                        //Iterate all Contexts that reference the given ScriptName using a FileReference
                        foreach (var nodeOfContextType in currentFile.nodeArrayForPath("/FMPReport/File/ScriptCatalog//Step[@id='1' or @id='148' or @id='164' or @id='185' or @id='187' or @id='201' or @id='210']").FindAll(obj => obj.xmlNodeByXPath(".//Script[@id='" + withID + "' and @name=" + forScript.sanitizedXPath() + "] | .//ScriptName[@id='" + withID + "' and @name=" + forScript.sanitizedXPath() + "]") != null))
                        {
                            // Only steps whose own FileReference is one of the names pointing at
                            // the target count, so a call to a same-named local script in this
                            // document is not picked up. The candidate steps are those with the
                            // listed step ids that hold a Script or ScriptName child with the
                            // requested id and name.
                            string contextFileRefName = nodeOfContextType.xmlStringByXPath("./FileReference/@name");
                            if (contextFileRefName != "" && referenceNameList.Contains(contextFileRefName))
                            {
                                XmlNode parentScriptForStep = nodeOfContextType.xmlNodeByXPath("./ancestor::Script");
                                if (parentScriptForStep != null)
                                {
                                    resultList.Add(parentScriptForStep);
                                }
                            }
                        }

                        //Iterate all Script Command Contexts
                        foreach (var scriptCommandContext in currentFile.nodeArrayForPath("/FMPReport/File/LayoutCatalog//Script[@id='" + withID + "' and @name=" + forScript.sanitizedXPath() + "]"))
                        {
                            // The DataSourceReference is checked first; on a hit the resolved node
                            // is added and the loop moves on, so the same context is never also
                            // added through the FileReference check below.
                            string contextFileRefName = scriptCommandContext.xmlStringByXPath("./DataSourceReference/@name");

                            if (contextFileRefName != "" && referenceNameList.Contains(contextFileRefName))
                            {
                                // Always non-null for a non-null input, because
                                // dereferenceNodeToNavigableNode returns the input node whenever
                                // it finds no definition.
                                XmlNode node = dereferenceNodeToNavigableNode(scriptCommandContext);
                                if (node != null)
                                {
                                    resultList.Add(node);
                                    continue;
                                }
                            }

                            // Fallback: a FileReference beside the Script makes the enclosing
                            // layout Object the result instead of the script definition.
                            contextFileRefName = scriptCommandContext.xmlStringByXPath("./../FileReference/@name");
                            if (contextFileRefName != "" && referenceNameList.Contains(contextFileRefName))
                            {
                                XmlNode node = scriptCommandContext.xmlNodeByXPath("./ancestor::Object");
                                if (node != null)
                                {
                                    resultList.Add(node);
                                }
                            }
                        }

                        //Iterate all Script Menu Command Contexts
                        foreach (var menuCommandContext in currentFile.nodeArrayForPath("/FMPReport/File/CustomMenuCatalog//Script[@id='" + withID + "' and @name=" + forScript.sanitizedXPath() + "]"))
                        {
                            // Menu commands only carry a sibling FileReference; a match yields the
                            // enclosing MenuItem.
                            string contextFileRefName = menuCommandContext.xmlStringByXPath("./../FileReference/@name");
                            if (contextFileRefName != "" && referenceNameList.Contains(contextFileRefName))
                            {
                                XmlNode node = menuCommandContext.xmlNodeByXPath("./ancestor::MenuItem");
                                if (node != null)
                                {
                                    resultList.Add(node);
                                }
                            }
                        }
                    }
                }
            }


            return resultList;
        }
        #endregion

        /// <summary>
        /// Converts a list of XmlNodes into a collection of BrowserItems and recodes each item from its node.
        /// </summary>
        /// <param name="nodeArray"></param>
        /// <returns></returns>
        private ObservableCollection<BrowserItem> convertNodeArrayToBrowserItemArray(List<XmlNode> nodeArray)
        {
            // Every entry starts out as a Reference item, and the loop below overwrites each code
            // with the one derived from that entry's own node.
            var resultsArray = this.buildNewSearchResultsArrayFromNodeArray(nodeArray, XMLQueryType.Reference);

            foreach (var entry in resultsArray)
            {
                entry.code = Toolbox.generateCodeFromNode(entry.xmlNode);
            }

            return resultsArray;
        }

        public ObservableCollection<BrowserItem> buildNewHomogenousBrowseritemArrayFromNodeArray(List<XmlNode> nodeArray)
        {
            // Nodes with no navigable substitute give a null item and are dropped, so the result
            // can be shorter than the input and positions do not line up with nodeArray.
            var resultArray = new ObservableCollection<BrowserItem>();

            //Iterate the nodes
            foreach (XmlNode node in nodeArray)
            {
                var buildItem = buildNewHomogenousBrowserItemFromNode(node);
                if (buildItem != null)
                {
                    resultArray.Add(buildItem);
                }
            }

            return resultArray;
        }

        private BrowserItem buildNewHomogenousBrowserItemFromNode(XmlNode node)
        {
            // The item describes the substitute node, not the node passed in; a null substitute
            // makes the whole result null.
            var substituteNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(node, true);

            if (substituteNode != null)
            {
                XMLQueryType queryType = Toolbox.generateCodeFromNode(substituteNode);

                var resultItem = new BrowserItem(generateNameFromNodeAndCode(substituteNode, queryType).returnlessString(), queryType, substituteNode, this);
                // Details come from the item itself here, while
                // buildNewHeterogeneousBrowserItemFromNode asks for details of the substitute
                // node; the two builders differ only in this step.
                resultItem.detailData.union(this.detailDataGenerator.detailDataForBrowserItem(resultItem));

                // When an enclosing major section exists, "location" is set to "<type>: <name>" of
                // that section. For example, a section of type T named N gives "T: N". This
                // assignment comes after the union, so it replaces any "location" the detail data
                // already held.
                XmlNode majorSectionNode = FileMakerSpecificLogicData.translateNodeToNavigableNodeInMajorSection(substituteNode, false);
                if (majorSectionNode != null)
                {
                    XMLQueryType majorQueryType = Toolbox.generateCodeFromNode(majorSectionNode);
                    resultItem.detailData["location"] = $"{majorQueryType}: " + generateNameFromNodeAndCode(majorSectionNode, Toolbox.generateCodeFromNode(majorSectionNode));
                }

                return resultItem;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Items whose node is null keep whatever code they already had.
        /// </summary>
        private void batchRecodeBrowserItemArray(ObservableCollection<BrowserItem> itemArray)
        {
            foreach (var entry in itemArray)
            {
                var entryNode = entry.xmlNode;
                if (entryNode != null)
                {
                    entry.code = Toolbox.generateCodeFromNode(entryNode);
                }
            }
        }


        /// <summary>
        /// Returns the nodes matching xpath, with every Group match replaced by the matches of the
        /// same xpath evaluated with that Group as context. Groups nested at any depth are
        /// flattened into their leaf nodes, and Group nodes themselves never appear in the result.
        /// </summary>
        private List<XmlNode> buildFlatArrayOfGroupedNodes(XmlNode baseNode, string xpath)
        {
            List<XmlNode> rawNodes = baseNode.nodeArrayForPath(xpath);
            List<XmlNode> resultArray = new List<XmlNode>();
            foreach (XmlNode node in rawNodes)
            {
                if (node.Name == "Group")
                {
                    resultArray = resultArray.Merge(buildFlatArrayOfGroupedNodes(node, xpath));
                }
                else
                {
                    resultArray.Add(node);
                }
            }

            return resultArray;
        }

        /// <summary>
        /// Maps a reference node to the catalog definition it names, picking the lookup by element
        /// name. Each branch matches on id and name, except ValueList, which uses the name only.
        /// Every path returns either the definition found or the input node itself, so the result
        /// is non-null whenever the input is.
        /// </summary>
        public XmlNode dereferenceNodeToNavigableNode(XmlNode node)
        {
            string nodeName = node.Name;

            //Determine type
            switch (nodeName)
            {
                case "Field":
                    {
                        var retVal = node;
                        XmlNode result = null;
                        string localRefID = null;
                        string localRefName = null;
                        string targetTable = null;
                        string fileRefName = "";
                        string fileRefID = "";
                        string localBaseTable;
                        // Needed to tell catalog definitions and calculation contexts apart from
                        // references, both in the table-less field case and in the script and
                        // value-list cases.
                        XmlNode syteriaParent = node.SYTERIAParent();

                        localRefID = node.attributeStringForName("id");
                        localRefName = node.attributeStringForName("name");
                        targetTable = node.attributeStringForName("table");
                        localBaseTable = "";

                        // field reference has no table attribute is
                        // attribute / field list reference is a calculation or summary field def or neither => no table is fine
                        if (targetTable == "")
                        {
                            // A field with neither table nor name cannot be located; the empty
                            // table makes the relationship-graph lookups below come back empty, so
                            // the node itself is returned.
                            if (node.attributeStringForName("name") == "")
                            {
                                //OK Field ref is nowhere - target object does not exist anywhere
                                //Proceed, but no results will be found
                                targetTable = "";
                                localBaseTable = "";
                            }
                            else if (syteriaParent != null && (syteriaParent.Name == "SummaryField" || syteriaParent.Name == "AdditionalField" || syteriaParent.Name == "Furigana"))
                            {
                                //OK - Within calculation or Summary
                                targetTable = "";
                                // Inside these parents the field belongs to the enclosing
                                // BaseTable, so a local base table is set and the direct catalog
                                // lookup further down is used instead of the table-occurrence
                                // route.
                                localBaseTable = node.xmlStringByXPath("./ancestor::BaseTable/@name");
                            }
                            else if (syteriaParent != null && syteriaParent.Name == "TargetFields")
                            {
                                //OK - Within a FormatStep reference
                                targetTable = node.xmlStringByXPath("./../../Table/@name");
                                // In a TargetFields list the table name sits on a sibling Table
                                // element two levels up, and it is resolved through the
                                // relationship graph like any other table occurrence.
                                localBaseTable = "";
                            }
                            else
                            {
                                // Logs the full ancestor path as "Name( nameAttr)" segments joined
                                // by "/", then carries on like the nameless case, so the node is
                                // normally returned unresolved.
                                System.Diagnostics.Trace.WriteLine("BAD FIELD REFERENCE - " + node.nodeArrayForPath("ancestor-or-self::*").ConvertAll(obj => obj.Name + "( " + obj.attributeStringForName("name") + ")").joinWithSeparator("/"));
                                targetTable = "";
                                localBaseTable = "";
                            }
                        }

                        // Table-occurrence route. The occurrence named by the field gives the base
                        // table and, if it points elsewhere, a file reference. For example,
                        // occurrence "Inv_Customers" with baseTable "Customers" and no
                        // FileReference gives an empty fileRefID, so the Customers field catalog
                        // of this same document is searched.
                        if (localBaseTable == "")
                        {
                            string fieldRefBaseTable = node.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + targetTable.sanitizedXPath() + "]/@baseTable");
                            fileRefName = node.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + targetTable.sanitizedXPath() + "]/FileReference/@name");
                            fileRefID = node.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + targetTable.sanitizedXPath() + "]/FileReference/@id");

                            //Catch Remote Fields
                            if (fileRefID != "")
                            {
                                // Switches the search root to the referenced document; if that
                                // document is not loaded, the node comes back unchanged and the
                                // search stays local.
                                retVal = documentNodeByLocalFileReferenceNameAndID(node, fileRefID, fileRefName);
                            }
                            // Absolute paths are evaluated against retVal's own document, so
                            // swapping retVal for another document is exactly what redirects this
                            // lookup there.
                            result = retVal.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + fieldRefBaseTable.sanitizedXPath() + "]/FieldCatalog/Field[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                            if (result != null)
                            {
                                return result;
                            }
                            else
                            {
                                return node;
                            }
                        }
                        else
                        {
                            // Local base table: the same lookup is repeated to return the match. A
                            // miss leaves the switch through break and returns the node at the
                            // end.
                            if (node.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + localBaseTable.sanitizedXPath() + "]/FieldCatalog/Field[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]") != null)
                            {
                                return node.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + localBaseTable.sanitizedXPath() + "]/FieldCatalog/Field[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                            }
                        }

                        break;
                    }
                case "Script":
                case "ScriptName":
                    {
                        var retVal = node;
                        string localRefID = null;
                        string localRefName = null;
                        string fileRefName;
                        string fileRefID;
                        localRefID = node.attributeStringForName("id");
                        localRefName = node.attributeStringForName("name");
                        XmlNode syteriaParent = node.SYTERIAParent();
                        // A parent of Group or ScriptCatalog means the node is itself a catalog
                        // entry; any other parent may have a sibling FileReference that sends the
                        // lookup to another document.
                        string syteriaParentName = syteriaParent.Name;
                        if (syteriaParentName != "Group" && syteriaParentName != "ScriptCatalog") //If not local object
                        {
                            fileRefName = node.xmlStringByXPath("./../FileReference/@name");
                            fileRefID = node.xmlStringByXPath("./../FileReference/@id");
                            if (fileRefID != "")
                            {
                                retVal = documentNodeByLocalFileReferenceNameAndID(node, fileRefID, fileRefName);
                            }
                        }

                        //Could be a Script or a ScriptName node...
                        XmlNode result = retVal.xmlNodeByXPath("/FMPReport/File/ScriptCatalog/Script[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "] | "
                                                             + "/FMPReport/File/ScriptCatalog//Group/Script[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        // The lookup just above unions top-level catalog scripts with scripts
                        // inside Groups at any depth, since "//Group" descends through nested
                        // groups.
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "Layout":
                    {
                        var localRefID = node.attributeStringForName("id");
                        var localRefName = node.attributeStringForName("name");

                        // Layouts are always resolved in the node's own document, with no
                        // file-reference hop, and are searched at the top level and inside groups.
                        XmlNode result = node.xmlNodeByXPath("/FMPReport/File/LayoutCatalog/Layout[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "] | "
                                                           + "/FMPReport/File/LayoutCatalog//Group/Layout[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "PrivilegeSet":
                    {
                        string localRefID = null;
                        string localRefName = null;
                        localRefID = node.attributeStringForName("id");
                        localRefName = node.attributeStringForName("name");

                        System.Diagnostics.Trace.WriteLine("DEREFERENCING Privilege Set - " + localRefName);

                        // Privilege sets are looked up only at the top level of the local catalog.
                        XmlNode result = node.xmlNodeByXPath("/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "ValueList":
                    {
                        var localRefName = node.attributeStringForName("name");
                        var retVal = node;
                        string syteriaParentName = node.SYTERIAParent().Name;
                        // A ValueList outside the catalog is a reference, and a sibling
                        // FileReference with an id moves the lookup into that file.
                        if (syteriaParentName != "ValueListCatalog")
                        {
                            var fileRefName = node.xmlStringByXPath("./../FileReference/@name");
                            var fileRefID = node.xmlStringByXPath("./../FileReference/@id");
                            if (fileRefID != "")
                            {
                                retVal = documentNodeByLocalFileReferenceNameAndID(node, fileRefID, fileRefName);
                            }
                        }

                        // Matched on name alone, so the first value list with that name wins.
                        var result = retVal.xmlNodeByXPath("/FMPReport/File/ValueListCatalog/ValueList[@name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "Theme":
                    {
                        var localRefID = node.attributeStringForName("id");
                        var localRefName = node.attributeStringForName("name");

                        // Themes, table occurrences and base tables each resolve locally by id and
                        // name in their own catalog.
                        XmlNode result = node.xmlNodeByXPath("/FMPReport/File/ThemeCatalog/Theme[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "Table":
                    {
                        var localRefID = node.attributeStringForName("id");
                        var localRefName = node.attributeStringForName("name");

                        XmlNode result = node.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                case "BaseTable":
                    {
                        var localRefID = node.attributeStringForName("id");
                        var localRefName = node.attributeStringForName("name");

                        XmlNode result = node.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@id='" + localRefID + "' and @name=" + localRefName.sanitizedXPath() + "]");
                        if (result != null)
                        {
                            return result;
                        }
                        else
                        {
                            return node;
                        }
                    }
                // Other element kinds have no definition to follow and are returned as they are.
                default:
                    {
                        //Just return the node
                        return node;
                    }
            }

            // Only the Field branch reaches this point, when its local base-table lookup misses.
            return node;
        }

        /// <summary>
        /// Finds the document that a file reference points to. First it finds the loaded data for
        /// the node's own file by name. Next it finds a map entry with the same reference name and
        /// id, then the loaded data whose fileLink equals ".//" plus that entry's link. Only the
        /// first match is used at each stage, and any miss returns the input node so callers keep
        /// searching the original document.
        /// </summary>
        private XmlNode documentNodeByLocalFileReferenceNameAndID(XmlNode node, string fileRefID, string fileRefName)
        {
            //Remote File node
            var retVal = node;
            var currentFileName = node.xmlStringByXPath("/FMPReport/File/@name");

            List<XMLFileData> currentXMLData = xmlFileDataArray.FindAll(obj => obj.fileName == currentFileName);
            if (currentXMLData.Count > 0)
            {
                List<FileReferenceMapItem> theFileReferenceMapItem = currentXMLData[0].tableOccurrenceRelationshipMap.fileReferenceMapArray.FindAll(obj => obj.name == fileRefName && obj.id == fileRefID);
                if (theFileReferenceMapItem.Count > 0)
                {
                    var theLink = theFileReferenceMapItem[0].link;
                    List<XMLFileData> refXMLDataSearch = xmlFileDataArray.FindAll(obj => obj.fileLink == "." + "//" + theLink);
                    if (refXMLDataSearch.Count > 0)
                    {
                        XmlDocument refXML = refXMLDataSearch[0].xmlDocument;
                        if (refXML != null)
                        {
                            retVal = refXML;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Public counterpart of buildNewHomogenousBrowserItemFromNode; it returns null when no
        /// navigable substitute exists.
        /// </summary>
        public BrowserItem buildNewHeterogeneousBrowserItemFromNode(XmlNode node)
        {
            var substituteNode = FileMakerSpecificLogicData.translateNodeToNavigableNode(node, true);

            if (substituteNode != null)
            {
                XMLQueryType queryType = Toolbox.generateCodeFromNode(substituteNode);

                var resultItem = new BrowserItem(generateNameFromNodeAndCode(substituteNode, queryType).returnlessString(), queryType, substituteNode, this);
                resultItem.detailData.union(this.detailDataGenerator.generateDetailsForSearchResult(substituteNode));

                XmlNode majorSectionNode = FileMakerSpecificLogicData.translateNodeToNavigableNodeInMajorSection(substituteNode, false);
                if (majorSectionNode != null)
                {
                    XMLQueryType majorQueryType = Toolbox.generateCodeFromNode(majorSectionNode);
                    resultItem.detailData["location"] = $"{majorQueryType}: " + generateNameFromNodeAndCode(majorSectionNode, Toolbox.generateCodeFromNode(majorSectionNode));
                }

                return resultItem;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Collects every step except those with id 186 in each base node's document, keeps them as
        /// items and groups them by step name. Each group becomes one parent item whose children
        /// are the step items and whose appearance count is the group size. For example, two "Set
        /// Field" steps and one "If" give parents "If" (1) and "Set Field" (2).
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForStandardScriptSteps(List<XmlNode> baseNodes)
        {
            FileMakerSpecificLogicData.fmpStandardScriptStepNamesArray();
            var stepDictionary = new Dictionary<string, List<BrowserItem>>();

            foreach (var currentBaseNode in baseNodes)
            {
                // The path is absolute, so each base node stands for its whole document rather
                // than the subtree below it.
                foreach (XmlNode stepNode in currentBaseNode.nodeArrayForPath("/FMPReport/File//Step[@id != '186']"))
                {
                    string documentName = stepNode.xmlStringByXPath("/FMPReport/File/@name");

                    string stepName = stepNode.attributeStringForName("name");
                    // Comment steps are kept only when they carry step text; every other step is
                    // always kept.
                    if (stepName != "comment" || stepNode.xmlStringByXPath("./StepText") != "")
                    {
                        BrowserItem buildItem = buildNewHeterogeneousBrowserItemFromNode(stepNode);
                        // With several documents, each item records its document's name so hits
                        // from different files can be told apart.
                        if (baseNodes.Count > 1 && buildItem != null)
                        {
                            buildItem.detailData["AGGREGATE_FileName"] = documentName;
                        }

                        if (buildItem != null)
                        {
                            if (stepDictionary.ContainsKey(stepName))
                            {
                                stepDictionary[stepName].Add(buildItem);
                            }
                            else
                            {
                                stepDictionary[stepName] = new List<BrowserItem>() { buildItem };
                            }
                        }
                    }
                }
            }

            XMLQueryType queryType = default;
            XmlNode queryNode = default;
            // One document gives parents of the plain type tied to that base node. Several
            // documents, or none, give the aggregate type with no node; an empty list simply
            // produces no parents.
            if (baseNodes.Count == 1)
            {
                queryType = XMLQueryType.StandardStep;
                queryNode = baseNodes[0];
            }
            else
            {
                queryType = XMLQueryType.StandardStep_AGGREGATE;
                queryNode = null;
            }

            var results = new ObservableCollection<BrowserItem>();
            foreach (var entry in stepDictionary)
            {
                var stepArray = new BrowserItem(entry.Key, queryType, queryNode, this);

                stepArray.children = new ObservableCollection<BrowserItem>(entry.Value);
                var count = entry.Value.Count;

                stepArray.detailData["STANDARDSTEP_Appearances"] = $"{count}";
                stepArray.detailsPulled = true;

                results.Add(stepArray);
            }
            // Parents are ordered by lower-cased name, so "if" and "If" sort together whatever
            // their case.
            results = new ObservableCollection<BrowserItem>(results.OrderBy(obj => obj.name.ToLower()));

            return results;
        }

        /// <summary>
        /// Same flow as the standard-step builder, but only for steps with id 186. These are
        /// grouped by "source|index" instead of name; for example, source "X" and index "3" give
        /// the key "X|3".
        /// </summary>
        private ObservableCollection<BrowserItem> buildBrowserItemListForPluginScriptSteps(List<XmlNode> baseNodes)
        {
            FileMakerSpecificLogicData.fmpStandardScriptStepNamesArray();
            var stepDictionary = new Dictionary<string, List<BrowserItem>>();

            foreach (var currentBaseNode in baseNodes)
            {
                foreach (XmlNode stepNode in currentBaseNode.nodeArrayForPath("/FMPReport/File//Step[@id = '186']"))
                {
                    string documentName = stepNode.xmlStringByXPath("/FMPReport/File/@name");

                    string stepName = stepNode.attributeStringForName("name");
                    string dictionaryKey = $"{stepNode.attributeStringForName("source")}|{stepNode.attributeStringForName("index")}";
                    if (stepName != "comment" || stepNode.xmlStringByXPath("./StepText") != "")
                    {
                        BrowserItem buildItem = buildNewHeterogeneousBrowserItemFromNode(stepNode);
                        if (baseNodes.Count > 1 && buildItem != null)
                        {
                            buildItem.detailData["AGGREGATE_FileName"] = documentName;
                        }

                        if (buildItem != null)
                        {
                            if (stepDictionary.ContainsKey(dictionaryKey))
                            {
                                stepDictionary[dictionaryKey].Add(buildItem);
                            }
                            else
                            {
                                stepDictionary[dictionaryKey] = new List<BrowserItem>() { buildItem };
                            }
                        }
                    }
                }
            }

            XMLQueryType queryType = default;
            XmlNode queryNode = default;
            if (baseNodes.Count == 1)
            {
                queryType = XMLQueryType.PluginScriptStep;
                queryNode = baseNodes[0];
            }
            else
            {
                queryType = XMLQueryType.PluginScriptStep_AGGREGATE;
                queryNode = null;
            }

            var results = new ObservableCollection<BrowserItem>();
            foreach (var entry in stepDictionary)
            {
                var title = "[UNDEFINED]";
                var count = entry.Value.Count;
                // Every group is created holding one item, so count is at least one here.
                if (count != 0)
                {
                    XmlNode node = entry.Value[0].xmlNode;
                    if (node != null)
                    {
                        // The first child's node is its navigable substitute, which need not be
                        // the Step itself, so a descendant Step name is also accepted;
                        // "[UNDEFINED]" remains if neither is found.
                        string nameTest = node.xmlStringByXPath("self::Step/@name | .//Step/@name");
                        if (nameTest != "")
                        {
                            title = nameTest;
                        }
                    }
                }


                var stepArray = new BrowserItem(title, queryType, queryNode, this);

                stepArray.children = new ObservableCollection<BrowserItem>(entry.Value);

                // Reuses the standard-step appearances key, so both kinds of parent expose their
                // count under the same detail name.
                stepArray.detailData["STANDARDSTEP_Appearances"] = $"{count}";
                stepArray.detailsPulled = true;

                results.Add(stepArray);
            }
            // Two keys whose steps share a name produce two parents with the same title, kept next
            // to each other by this sort.
            results = new ObservableCollection<BrowserItem>(results.OrderBy(obj => obj.name.ToLower()));

            return results;
        }
        #region old method
        /// <summary>
        /// For each loaded document that holds file references to the named file, collects the
        /// relationship-graph table occurrences that use the given base table id and name through
        /// one of those references, merged across references and documents.
        /// </summary>
        public List<XmlNode> tableOccurrenceNodesWithFileReferenceThatReferenceTable(string fileName, string forTable, string withID)
        {
            List<XmlNode> resultArray = new List<XmlNode>();

            string targetFileReference = "." + "//" + fileName.Replace(".", "_") + ".xml";

            foreach (XMLFileData currentFileData in xmlFileDataArray)
            {
                var currentFile = currentFileData.xmlDocument;
                if (currentFile != null)
                {
                    var referenceNameList = currentFileData.tableOccurrenceRelationshipMap.fileReferenceNamesForXMLFileName(targetFileReference);
                    if (referenceNameList.Count > 0)
                    {
                        foreach (string referenceName in referenceNameList)
                        {
                            var results = currentFile.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table[@baseTableId='" + withID + "' and @baseTable=" + forTable.sanitizedXPath() + " and ./FileReference/@name=" + referenceName.sanitizedXPath() + "]");
                            resultArray = resultArray.Merge(results);
                        }
                    }
                }
            }
            return resultArray;
        }
        #endregion

        /// <summary>
        /// Finds nodes that refer to the given field. The field's base table name is derived first,
        /// then its own document is searched through the single-file helpers, and finally every
        /// other loaded document is searched; local results come first in the merged list.
        /// </summary>
        private List<XmlNode> retrieveNodeArrayForFieldReferencesToFieldNode(XmlNode fieldNode, XMLQueryType queryType)
        {
            Console.WriteLine("retrieveNodeArrayForFieldReferencesToFieldNode: START");

            //Derive Field Name
            var fieldName = fieldNode.xmlStringByXPath("./@name");

            //Derive BaseTable
            //Easy case: A BaseTable was defined!
            var baseTable = fieldNode.xmlStringByXPath("./@table");
            // For a Field inside FieldCatalog inside BaseTable this is the base table name; for
            // example, BaseTable "Customers" gives "Customers".
            var targetTableName = fieldNode.xmlStringByXPath("./../../@name");
            var targetBaseTableName = "";

            if (baseTable != "")
            {
                // A table attribute names a table occurrence, so the base table behind it is read
                // from the relationship graph.
                targetBaseTableName = fieldNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + baseTable.sanitizedXPath() + "]/@baseTable");
                Console.WriteLine("Derived a base table name " + DisplayArrows.BasicRight + " " + targetBaseTableName);
            }
            else if (targetTableName != "")
            {
                //Retrieved the name of the Target
                targetBaseTableName = targetTableName;
            }
            else
            {
                Console.WriteLine("ERROR - Could not locate a Base Table or TO");
                targetBaseTableName = "";
            }

            string fileNameString = fieldNode.xmlStringByXPath("/FMPReport/File/@name");
            // Same ".//Name_ext.xml" link form the relationship map uses, so "Orders.v1" gives
            // ".//Orders_v1.xml".
            var targetSourceFileName = "./" + "/" + fileNameString.Replace(".", "_") + ".xml";

            List<XmlNode> retVal = new List<XmlNode>();

            //Find the current local file...
            Console.WriteLine("Looking for references to '" + targetSourceFileName + "'");

            // Only the first loaded entry with this link is searched as the local file.
            List<XMLFileData> XMLDataArray = xmlFileDataArray.FindAll(xmlData => xmlData.fileLink == targetSourceFileName);
            if (XMLDataArray != null && XMLDataArray.Count != 0)
            {
                XMLFileData currentXMLData = XMLDataArray[0];
                if (currentXMLData != null)
                {
                    retVal = retVal.Merge(fieldReferencesForSingleLocalFile(currentXMLData, fieldName, targetBaseTableName, targetSourceFileName, queryType));
                    // The remote helper on the local file finds matches only through references in
                    // that file that point back to its own link.
                    retVal = retVal.Merge(fieldReferencesForSingleRemoteFile(currentXMLData, fieldName, targetBaseTableName, targetSourceFileName, queryType));
                }
            }

            //Iterate the remote files
            foreach (XMLFileData currentXMLData in xmlFileDataArray.FindAll(xmlData => xmlData.fileLink != targetSourceFileName))
            {
                retVal = retVal.Merge(fieldReferencesForSingleRemoteFile(currentXMLData, fieldName, targetBaseTableName, targetSourceFileName, queryType));
            }

            Console.WriteLine("retrieveNodeArrayForFieldReferences: END");

            return retVal;
        }

        /// <summary>
        /// Finds field references in one document that reach the source file through file
        /// references. The names of references pointing at the source are collected, then the table
        /// occurrences each of them uses for the target base table. Each occurrence is then queried
        /// with an XPath built for the query type, and all hits are merged.
        /// </summary>
        private List<XmlNode> fieldReferencesForSingleRemoteFile(XMLFileData currentFile, string targetFieldName, string targetBaseTableName, string targetSourceFileName, XMLQueryType queryType)
        {
            Console.WriteLine("   fieldReferencesForSingleRemoteFile: " + currentFile.fileName);

            List<XmlNode> retVal = new List<XmlNode>();

            string documentName = currentFile.fileName;
            var referenceNameList = currentFile.tableOccurrenceRelationshipMap.fileReferenceNamesForXMLFileName(targetSourceFileName);
            if (referenceNameList.Count != 0)
            {
                Console.WriteLine("We found a related file - " + currentFile.fileName);
                List<string> TONameArray = new List<string>();
                foreach (string referenceName in referenceNameList)
                {
                    // Occurrence names from all matching references are merged before querying, so
                    // one document may be queried for several occurrences.
                    TONameArray = TONameArray.Merge(currentFile.tableOccurrenceRelationshipMap.namesOfTOsForBaseTableNameAndFileReferenceName(targetBaseTableName, referenceName));
                }

                if (TONameArray.Count != 0)
                {
                    foreach (string TOName in TONameArray)
                    {
                        // Falls back to an empty string if sanitizing yields null, so the query
                        // builder always receives a string.
                        string sanitizedTOName = TOName.sanitizedXPath() ?? "";

                        var remoteFile = currentFile.xmlDocument;
                        // A document that is not loaded is skipped for that occurrence, adding no
                        // results.
                        if (remoteFile != null)
                        {
                            var nonNullCurrentFile = remoteFile;

                            var retrieveXPath = getQueryForFieldReferences(queryType, targetFieldName, sanitizedTOName);
                            var results = nonNullCurrentFile.nodeArrayForPath(retrieveXPath);
                            retVal = retVal.Merge(results);
                            Console.WriteLine(string.Format("   --- in file {0} found {1} reference nodes {2} {3}", documentName, results.Count, DisplayArrows.BasicRight, retrieveXPath));
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
