/*
 * Builds cached, solution-wide sets of reference keys for scripts, value lists, layouts, fields
 * and table occurrences, plus an index of layout objects grouped by theme custom style, and uses
 * that index to fill detail data for custom-style browser items. Each builder walks every document
 * node from documentNodeList, builds slash-joined keys that start with a document name, and stores
 * the result in a shared field that it returns on later calls. Keys that point into another file
 * are resolved through documentNodeByLocalFileReferenceNameAndID, so the document part names the
 * host file. The last two methods turn XPath results into BrowserItem collections for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;


namespace PelriTia
{
    /// <summary>
    /// 
    /// Holds the logic for searching for information throughout the indexed reports. 
    /// </summary>
    public partial class QueryController
    {
        #region Detail Special-Access Methods

        /// <summary>
        /// Fills detail data for each custom-style item in place: merges the generic detail data,
        /// records the theme name and layout object type, and counts how many layout objects use
        /// the style. It then loads the children and marks the item as pulled.
        /// </summary>
        public void detailDataOverrideForCustomStyleArray(ObservableCollection<BrowserItem> items)
        {
            foreach (var item in items)
            {
                // Generic detail data is merged in first, so the THEMECUSTOMSTYLE_ entries written
                // below replace any keys with the same name.
                item.detailData.union(this.detailDataForBrowserItem(item));

                XmlNode node = item.xmlNode;

                if (node != null)
                {
                    string documentName = node.xmlStringByXPath("/FMPReport/File/@name");
                    // The style node's grandparent is read as the theme, so its id and name come
                    // from two levels up.
                    string themeID = node.xmlStringByXPath("./../../@id");
                    string themeName = node.xmlStringByXPath("./../../@name");
                    string styleName = node.xmlStringByXPath("./@name");
                    // This key has the same document//themeID//style shape that
                    // buildUniversalIndexForThemeStyles builds at its key step, so it can look up
                    // the layout objects that use this style.
                    string docuThemeIDStyle = (documentName + "//" + themeID + "//" + styleName);

                    item.detailData["THEMECUSTOMSTYLE_ThemeName"] = themeName;
                    // The warning starts empty on every item and is only set in the layout-part
                    // branch below.
                    item.detailData["THEMECUSTOMSTYLE_LayoutPartWarning"] = "";
                    // The index is cached after its first non-empty build, so calling it once per
                    // item only rescans the documents if the index is still empty.
                    Dictionary<string, List<XmlNode>> universalIndex = this.buildUniversalIndexForThemeStyles();

                    // The node's text value is split on dots and the first piece, trimmed, becomes
                    // the layout object type; for example, text "edit_box.self" gives "edit_box".
                    string[] layoutObjectPath = node.xmlStringByXPath(".").Split('.');
                    var layoutType = (layoutObjectPath.Count() > 0 ? layoutObjectPath[0].Trim() : "");
                    item.detailData["THEMECUSTOMSTYLE_LayoutObjectType"] = layoutType;

                    // A style with no matching key gets no LayoutObjectCount entry at all unless
                    // its text is recognised as a layout part, in which case the count is blanked
                    // and the warning is set.
                    if (universalIndex.ContainsKey(docuThemeIDStyle))
                    {
                        var layoutForStyle = universalIndex[docuThemeIDStyle];
                        item.detailData["THEMECUSTOMSTYLE_LayoutObjectCount"] = string.Format("{0}", layoutForStyle.Count);
                    }
                    else if (node.xmlStringByXPath(".").cssContainsPartNode())
                    {
                        item.detailData["THEMECUSTOMSTYLE_LayoutObjectCount"] = "";
                        item.detailData["THEMECUSTOMSTYLE_LayoutPartWarning"] = "Layout Part Style";
                    }
                }

                // Children are loaded last, so they are built from the item's code and node after
                // the detail data has been filled.
                item.children = this.batchChildrenForXMLQuery(item.code, item.xmlNode);
                item.detailsPulled = true;
            }
        }

        #endregion


        #region Linking Cascades

        /// <summary>
        /// Collects the Step nodes, in every loaded XML file, that go to the given layout id and
        /// name through a table occurrence whose file reference links back to fileName. Only XML
        /// files whose relationship map reports at least one file reference to fileName are
        /// searched.
        /// </summary>
        private List<XmlNode> nodesWithFileReferenceThatReferenceLayout(string fileName, string forLayout, string withID)
        {
            List<XmlNode> nodeCollection = new List<XmlNode>();

            // Dots in the file name become underscores and ".xml" is added; for example,
            // "Sales.fmp12" becomes "Sales_fmp12.xml". The same string is later compared with the
            // external reference's link attribute.
            var formattedFileName = fileName.Replace(".", "_") + ".xml";
            var otherFileReferenceXPathString = ".//" + formattedFileName;

            foreach (XMLFileData xmlFile in xmlFileDataArray)
            {
                XmlDocument doc = xmlFile.xmlDocument;

                if (doc != null && xmlFile.tableOccurrenceRelationshipMap.fileReferenceNamesForXMLFileName(otherFileReferenceXPathString).Count > 0)
                {
                    // Matches Layout children of Step elements with id 74 that also have an Option
                    // whose state is True, filtered by the layout id and the sanitized layout
                    // name.
                    foreach (var scriptNode in doc.nodeArrayForPath("//Step[@id='74']/Option[@state='True']/../Layout[@id='" +
                        withID + "' and @name=" + forLayout.sanitizedXPath() + "]"))
                    {
                        // The Step's Table child is the table occurrence used to resolve which
                        // file the layout belongs to. Without it the step is skipped.
                        var tableOccurrence = scriptNode.xmlNodeByXPath("./ancestor::Step/Table");

                        if (tableOccurrence != null)
                        {
                            var toID = tableOccurrence.attributeStringForName("id");
                            var toName = tableOccurrence.attributeStringForName("name");
                            // The absolute path resolves within the document that owns the node.
                            // The table occurrence is matched on both id and name to find its
                            // FileReference in the relationship graph.
                            var toFileReference = tableOccurrence.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@id='" + toID + "' and @name=" + toName.sanitizedXPath() + "]/FileReference");
                            if (toFileReference != null)
                            {
                                var toFileReferenceID = toFileReference.attributeStringForName("id");
                                var toFileReferenceName = toFileReference.attributeStringForName("name");
                                // The local FileReference is then matched by id and name against
                                // the ExternalDataSourcesCatalog entry, whose link attribute names
                                // the target file.
                                var toExternalFileReference = toFileReference.xmlNodeByXPath("/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='"
                                    + toFileReferenceID + "' and @name=" + toFileReferenceName.sanitizedXPath() + "]");
                                if (toExternalFileReference != null)
                                {
                                    var toExternalFileLink = toExternalFileReference.attributeStringForName("link");
                                    // Only steps whose external link equals the formatted file
                                    // name exactly are kept. Other links, including ones with
                                    // different text for the same file, are left out.
                                    if (formattedFileName == toExternalFileLink)
                                    {
                                        var parentStep = scriptNode.xmlNodeByXPath("./ancestor::Step");
                                        if (parentStep != null)
                                        {
                                            nodeCollection.Add(parentStep);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return nodeCollection;
        }

        #endregion


        #region Universal Reference Lists

        /// <summary>
        /// Returns the cached set of script reference keys "document//id//name", building it on
        /// first use. Script elements under ScriptCatalog, Group or ScriptList are left out.
        /// </summary>
        public HashSet<string> buildUniversalScriptReferenceList()
        {
            // An empty set counts as not built, so if no script references are found the documents
            // are rescanned on the next call.
            if (universalScriptReferenceSet.Count == 0)
            {
                List<string> referenceList = new List<string>();

                foreach (var docNode in this.documentNodeList())
                {
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    foreach (var theNode in docNode.nodeArrayForPath("//Script").FindAll(obj => obj.SYTERIAParent()?.Name != "ScriptCatalog" &&
                    obj.SYTERIAParent()?.Name != "Group" && obj.SYTERIAParent()?.Name != "ScriptList"))
                    {
                        string theID = theNode.attributeStringForName("id");
                        string theName = theNode.attributeStringForName("name");

                        // A sibling FileReference means the script lives in another file. The key
                        // then uses the host document's name, so a call into file "Other" for
                        // script 12 "Print" gives "Other//12//Print".
                        var theReference = theNode.xmlNodeByXPath("../FileReference");
                        if (theReference != null)
                        {
                            string fileReferenceName = theReference.attributeStringForName("name");
                            string fileReferenceID = theReference.attributeStringForName("id");

                            var hostDocument = this.documentNodeByLocalFileReferenceNameAndID(theNode, fileReferenceID, fileReferenceName);
                            var hostDocName = hostDocument.xmlStringByXPath("/FMPReport/File/@name");

                            var referenceFestival = hostDocName + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }
                        else
                        {
                            var referenceFestival = documentName + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }

                    }
                }

                // The list is turned into a HashSet, so duplicate keys from repeated references
                // are collapsed.
                universalScriptReferenceSet = new HashSet<string>(referenceList);
            }

            return universalScriptReferenceSet;
        }

        /// <summary>
        /// Returns the cached set of value list reference keys "document//id//name", built the same
        /// way as the script set. ValueList elements under ValueListCatalog or ValueListList are
        /// left out.
        /// </summary>
        public HashSet<string> buildUniversalValueListReferenceList()
        {
            if (universalValueListReferenceSet.Count == 0)
            {
                List<string> referenceList = new List<string>();

                foreach (var docNode in this.documentNodeList())
                {
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    foreach (var theNode in docNode.nodeArrayForPath("//ValueList").FindAll(obj => obj.SYTERIAParent()?.Name != "ValueListCatalog" &&
                     obj.SYTERIAParent()?.Name != "ValueListList"))
                    {
                        string theID = theNode.attributeStringForName("id");
                        string theName = theNode.attributeStringForName("name");

                        // As with scripts, a sibling FileReference switches the document part of
                        // the key to the referenced host file.
                        var theReference = theNode.xmlNodeByXPath("../FileReference");
                        if (theReference != null)
                        {
                            string fileReferenceName = theReference.attributeStringForName("name");
                            string fileReferenceID = theReference.attributeStringForName("id");

                            var hostDocument = this.documentNodeByLocalFileReferenceNameAndID(theNode, fileReferenceID, fileReferenceName);
                            var hostDocName = hostDocument.xmlStringByXPath("/FMPReport/File/@name");

                            var referenceFestival = hostDocName + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }
                        else
                        {
                            var referenceFestival = documentName + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }

                    }
                }

                universalValueListReferenceSet = new HashSet<string>(referenceList);
            }

            return universalValueListReferenceSet;
        }

        /// <summary>
        /// Returns the cached set of layout reference keys "document//id//name". Layout elements
        /// under LayoutCatalog, Group or LayoutList are left out.
        /// </summary>
        public HashSet<string> buildUniversalLayoutReferenceList()
        {
            if (universalLayoutReferenceSet.Count == 0)
            {
                List<string> referenceList = new List<string>();

                foreach (var docNode in this.documentNodeList())
                {
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    foreach (var theNode in docNode.nodeArrayForPath("//Layout").FindAll(obj =>
                        obj.SYTERIAParent()?.Name != "LayoutCatalog" &&
                        obj.SYTERIAParent()?.Name != "Group" && obj.SYTERIAParent()?.Name != "LayoutList"))
                    {
                        string theID = theNode.attributeStringForName("id");
                        string theName = theNode.attributeStringForName("name");

                        // Only a Layout inside a Step with id 74 can name a layout in another
                        // file. Every other Layout is keyed to the document it appears in.
                        if (theNode.SYTERIAParent()?.Name == "Step" && theNode.SYTERIAParent()?.attributeStringForName("id") == "74")
                        {
                            var associatedTO = theNode.xmlNodeByXPath("../Table");
                            if (associatedTO != null)
                            {
                                var associatedTOName = associatedTO.attributeStringForName("name");
                                var associatedTOID = associatedTO.attributeStringForName("id");

                                // The host file is looked up only when the step's Option state is
                                // the string "True". Any other state keeps the current document
                                // name.
                                var selectionOptionState = theNode.xmlStringByXPath("../Option/@state");
                                if (selectionOptionState == "True")
                                {
                                    // The Step's table occurrence is looked up by id alone in the
                                    // relationship graph. If it has a FileReference, the layout
                                    // key uses the host file's name.
                                    var theFileReference = docNode.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@id='" + associatedTOID + "']/FileReference");
                                    if (theFileReference != null)
                                    {
                                        var fileReferenceName = theFileReference.attributeStringForName("name");
                                        var fileReferenceID = theFileReference.attributeStringForName("id");

                                        var hostDocument = this.documentNodeByLocalFileReferenceNameAndID(theNode, fileReferenceID, fileReferenceName);
                                        var hostDocName = hostDocument.xmlStringByXPath("/FMPReport/File/@name");

                                        var referenceFestival = hostDocName + "//" + theID + "//" + theName;
                                        referenceList.Add(referenceFestival);
                                    }
                                    else
                                    {
                                        var referenceFestival = documentName + "//" + theID + "//" + theName;
                                        referenceList.Add(referenceFestival);
                                    }

                                }
                                else
                                {
                                    var referenceFestival = documentName + "//" + theID + "//" + theName;
                                    referenceList.Add(referenceFestival);
                                }
                            }
                            else
                            {
                                var referenceFestival = documentName + "//" + theID + "//" + theName;
                                referenceList.Add(referenceFestival);
                            }
                        }
                        else
                        {
                            var referenceFestival = documentName + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }

                    }
                }

                universalLayoutReferenceSet = new HashSet<string>(referenceList);
            }

            return universalLayoutReferenceSet;
        }

        /// <summary>
        /// Returns the cached set of field reference keys "document//table//id//name", where table
        /// is a base table name. The filter drops fields with id "0", catalog definitions,
        /// FieldList entries under FieldAccess, and TargetFields entries mapped DoNotImport.
        /// </summary>
        public HashSet<string> buildUniversalFieldReferenceList()
        {
            if (universalFieldReferenceSet.Count == 0)
            {

                List<string> referenceList = new List<string>();

                foreach (var docNode in this.documentNodeList())
                {
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    // The filter returns true for any field that passes the checks, including one
                    // with no parent.
                    foreach (var theNode in docNode.nodeArrayForPath("//Field").FindAll(obj =>
                    {
                        var theParent = obj.SYTERIAParent();
                        if (obj.attributeStringForName("id") == "0")
                        {
                            return false;
                        }
                        else if (theParent != null)
                        {
                            if (theParent.Name == "FieldCatalog")
                            {
                                return false;
                            }
                            else if (theParent.Name == "FieldList" && theParent.SYTERIAParent()?.Name == "FieldAccess")
                            {
                                return false;
                            }
                            else if (theParent.Name == "TargetFields")
                            {
                                if (obj.attributeStringForName("map") == "DoNotImport")
                                {
                                    return false;
                                }
                            }

                            return true;
                        }

                        return true;

                    }))
                    {
                        string theID = theNode.attributeStringForName("id");
                        string theName = theNode.attributeStringForName("name");
                        var theTable = theNode.attributeStringForName("table");
                        var tableOccurrenceID = "";

                        // A field without a table attribute gets its table from its context:
                        // summary, additional and Furigana fields take the enclosing BaseTable
                        // name as tableOccurrenceID, and TargetFields take the sibling Table's
                        // name.
                        if (theTable == "")
                        {
                            if (theNode.attributeStringForName("name") == ""){
                                theTable = "";
                                tableOccurrenceID = "";
                            }
                            else if (theNode.SYTERIAParent() != null)
                            {
                                if (theNode.SYTERIAParent().Name == "SummaryField" || theNode.SYTERIAParent().Name == "AdditionalField" ||
                                    theNode.SYTERIAParent().Name == "Furigana")
                                {
                                    theTable = "";
                                    tableOccurrenceID = theNode.xmlStringByXPath("./ancestor::BaseTable/@name");
                                }
                                else if (theNode.SYTERIAParent().Name == "TargetFields")
                                {
                                    theTable = theNode.xmlStringByXPath("./../../Table/@name");
                                    tableOccurrenceID = "";
                                }
                                else
                                {
                                    // Any other parent is traced with the full ancestor path,
                                    // written as Name( name ) pairs joined by "/", and the table
                                    // stays unresolved.
                                    Trace.WriteLine("BAD FIELD REFERENCE - " +
                                        theNode.nodeArrayForPath("ancestor-or-self::*").ConvertAll(obj => obj.Name + "( " + obj.attributeStringForName("name") + ")").joinWithSeparator("/"));
                                    theTable = "";
                                    tableOccurrenceID = "";
                                }
                            }
                            else
                            {
                                Trace.WriteLine("BAD FIELD REFERENCE - " +
                                    theNode.nodeArrayForPath("ancestor-or-self::*").ConvertAll(obj => obj.Name + "( " + obj.attributeStringForName("name") + ")").joinWithSeparator("/"));
                                theTable = "";
                                tableOccurrenceID = "";
                            }
                        }

                        // The table occurrence is looked up by name. Its baseTable attribute
                        // supplies the table part of the key, so fields reached through different
                        // occurrences of one base table share a key.
                        var theTableNode = docNode.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + theTable.sanitizedXPath() + "]");

                        // A tableOccurrenceID from the BaseTable branch is already a base table
                        // name, so it is used directly and the TableList lookup is skipped.
                        if (tableOccurrenceID != "")
                        {
                            var thisDocumentName = theNode.xmlStringByXPath("/FMPReport/File/@name");
                            var referenceFestival = thisDocumentName + "//" + tableOccurrenceID + "//" + theID + "//" + theName;
                            referenceList.Add(referenceFestival);
                        }
                        else if (theTableNode != null)
                        {
                            var baseTableName = theTableNode.attributeStringForName("baseTable");

                            // When the occurrence has a FileReference, the key is built in the
                            // host file's namespace. For example, field 5 "Total" through an
                            // occurrence of base table "Orders" in file "Data" gives
                            // "Data//Orders//5//Total".
                            var checkTheOcc = docNode.xmlNodeByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + theTable.sanitizedXPath() + "]/FileReference");

                            if (checkTheOcc != null)
                            {
                                var targetFileReferenceName = checkTheOcc.attributeStringForName("name");
                                var targetFileReferenceID = checkTheOcc.attributeStringForName("id");

                                var hostDocument = this.documentNodeByLocalFileReferenceNameAndID(theNode, targetFileReferenceID, targetFileReferenceName);
                                var hostDocName = hostDocument.xmlStringByXPath("/FMPReport/File/@name");

                                var referenceFestival = hostDocName + "//" + baseTableName + "//" + theID + "//" + theName;
                                referenceList.Add(referenceFestival);
                            }
                            else
                            {
                                // A field whose table resolves to neither a tableOccurrenceID nor
                                // a TableList entry adds no key.
                                var referenceFestival = documentName + "//" + baseTableName + "//" +
                                                            theID + "//" + theName;
                                referenceList.Add(referenceFestival);
                            }
                        }
                    }
                }

                universalFieldReferenceSet = new HashSet<string>(referenceList);
            }

            return universalFieldReferenceSet;
        }

        /// <summary>
        /// Returns the cached set of table occurrence reference keys "document//name". Keys come
        /// from Table elements outside TableList, from relationship LeftTable and RightTable
        /// elements, and from the table attribute of any element.
        /// </summary>
        public HashSet<string> buildUniversalTOReferenceList()
        {
            if (universalTOReferenceSet.Count == 0)
            {
                List<string> referenceList = new List<string>();

                foreach (var docNode in this.documentNodeList())
                {
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    // The relationship paths are united with //Table, and the TableList filter
                    // drops only the occurrence definitions themselves.
                    foreach (var theNode in docNode.nodeArrayForPath("//Table | /FMPReport/File/RelationshipGraph/RelationshipList/Relationship/LeftTable " +
                        "| /FMPReport/File/RelationshipGraph/RelationshipList/Relationship/RightTable").FindAll(obj => obj.SYTERIAParent()?.Name != "TableList"))
                    {
                        var theName = theNode.attributeStringForName("name");
                        var referenceFestival = documentName + "//" + theName;
                        referenceList.Add(referenceFestival);
                    }

                    // Selects the parent of every table attribute, so any element with a table
                    // attribute adds a key for that occurrence name.
                    foreach (var theNode in docNode.nodeArrayForPath("//@table/.."))
                    {
                        var referenceTOName = theNode.attributeStringForName("table");
                        var referenceFestival = documentName + "//" + referenceTOName;
                        referenceList.Add(referenceFestival);
                    }
                }

                universalTOReferenceSet = new HashSet<string>(referenceList);
            }

            return universalTOReferenceSet;
        }

        /// <summary>
        /// Returns the cached index from "document//themeID//customStyleName" to the layout objects
        /// using that style, building it on first use.
        /// </summary>
        public Dictionary<string, List<XmlNode>> buildUniversalIndexForThemeStyles()
        {
            if (universalIndexForThemeStyles.Count == 0)
            {
                // One dictionary is built for each document, and all of them are merged
                // afterwards.
                List<Dictionary<string, List<XmlNode>>> threadCollection = new List<Dictionary<string, List<XmlNode>>>();

                foreach (var docNode in this.documentNodeList())
                {
                    Dictionary<string, List<XmlNode>> referenceDict = new Dictionary<string, List<XmlNode>>();
                    string documentName = docNode.xmlStringByXPath("/FMPReport/File/@name");

                    // Covers layouts directly in LayoutCatalog and layouts nested at any depth of
                    // Group under it.
                    foreach (var theNode in docNode.nodeArrayForPath("/FMPReport/File/LayoutCatalog/Layout | /FMPReport/File/LayoutCatalog//Group/Layout"))
                    {
                        string styleID = theNode.xmlStringByXPath("./Theme/@id");

                        // Objects directly under ParameterValues are excluded; every other Object
                        // at any depth in the layout is indexed.
                        foreach (var layoutObject in theNode.nodeArrayForPath(".//Object[not(parent::ParameterValues)]"))
                        {
                            // The style name is read first from a child element's Styles and then
                            // from the object's own Styles. An object with neither is grouped
                            // under the fixed default name.
                            var customStyleName1 = layoutObject.xmlStringByXPath("./*/Styles/CustomStyles/Name");
                            var customStyleName2 = layoutObject.xmlStringByXPath("./Styles/CustomStyles/Name");
                            string nameForCustomStyle;
                            if (customStyleName1 != "")
                            {
                                nameForCustomStyle = customStyleName1;
                            }
                            else if (customStyleName2 != "")
                            {
                                nameForCustomStyle = customStyleName2;
                            }
                            else
                            {
                                nameForCustomStyle = "XYZ_SYTERIA_DEFAULT_ZYX";
                            }

                            var referenceFestival = documentName + "//" + styleID + "//" + nameForCustomStyle;

                            if (referenceDict.ContainsKey(referenceFestival))
                            {
                                referenceDict[referenceFestival].Add(layoutObject);
                            }
                            else
                            {
                                referenceDict[referenceFestival] = new List<XmlNode> { layoutObject };
                            }
                        }
                    }

                    threadCollection.Add(referenceDict);
                }

                Trace.WriteLine(string.Format("     -- Gathered threads - {0}", threadCollection.Count));

                var flatDict = new Dictionary<string, List<XmlNode>>();
                foreach (var compressedDict in threadCollection)
                {
                    foreach (var kv in compressedDict)
                    {
                        // The merge assigns whole lists, so if a key appears in more than one
                        // document's dictionary, the list from the later document replaces the
                        // earlier one.
                        flatDict[kv.Key] = kv.Value;
                    }
                }

                Trace.WriteLine(string.Format("     -- Flattened threads - {0}", flatDict.Count));

                universalIndexForThemeStyles = flatDict;
            }

            return universalIndexForThemeStyles;
        }

        #endregion


        #region Reference Search and Highlight

        /// <summary>
        /// Runs the XPath against the node and wraps the matches as browser items. A null node
        /// gives an empty collection, not the nothing-found item.
        /// </summary>
        private ObservableCollection<BrowserItem> buildNewBrowserItemArrayWithXPath(XmlNode node, string xpathString, XMLQueryType theCode)
        {
            if (node != null)
            {
                var newNodeArrayResult = node.nodeArrayForPath(xpathString);
                return this.buildNewArrayFromNodeArray(newNodeArrayResult, theCode);
            }
            else
            {
                return new ObservableCollection<BrowserItem>();
            }
        }

        /// <summary>
        /// Wraps each node in a BrowserItem named by generateNameFromNodeAndCode. An empty node
        /// list gives a collection holding only the nothing-found item.
        /// </summary>
        private ObservableCollection<BrowserItem> buildNewArrayFromNodeArray(List<XmlNode> nodeArray, XMLQueryType theCode)
        {
            ObservableCollection<BrowserItem> browseArray = new ObservableCollection<BrowserItem>();
            if (nodeArray.Count == 0)
            {
                browseArray.Add(Toolbox.nothingFoundBrowserItem());
                return browseArray; //Might as well return here if there's nothing to find.
            }

            // For TableField queries each item's code comes from its own node through
            // Toolbox.generateCodeFromNode. For all other queries every item gets the code that
            // was passed in.
            if (theCode == XMLQueryType.TableField)
            {
                foreach (var theNode in nodeArray)
                {
                    browseArray.Add(new BrowserItem(this.generateNameFromNodeAndCode(theNode, theCode),
                        Toolbox.generateCodeFromNode(theNode), theNode, this));
                }
            }
            else
            {
                foreach (var theNode in nodeArray)
                {
                    browseArray.Add(new BrowserItem(this.generateNameFromNodeAndCode(theNode, theCode), theCode, theNode, this));
                }
            }

            return browseArray;

        }

        #endregion
    }

}
