/*
 * Reads a summary XML document into XMLFileData records, resolves linked file paths and sizes,
 * resets the browser tree to a single root, and drives the data grid's context menu. When the menu
 * opens, each selected item's query type decides which copy entries stay visible. When Copy is
 * clicked, the selected BrowserItems are serialized into an fmxmlsnippet or FMObjectTransfer XML
 * string with a clipboard format name and pushed to the clipboard. Layout objects are filtered to
 * top-level selections, stripped of StepText, shifted, and restyled by walking the edited copy and
 * the source node trees in parallel. Linked file paths are resolved against the directory of the
 * shared fileFolderTargetPath.
 */
using System;
using MessageBox = System.Windows.MessageBox;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Threading;
using System.Web.UI;

namespace PelriTia {
    public partial class MainWindow: Window {

        //
        // FileReferenceNode extractFileReferenceMapItemFromNode
        //
        private FileReferenceMapItem fileReferenceNodeAsFileReferenceMapItem(XmlNode node) {
            // Copies the name, id, link and pathList attributes of the node as
            // attributeStringForName returns them, with no checks or defaults added here.
            FileReferenceMapItem data = new FileReferenceMapItem {
                name = node.attributeStringForName("name"),
                id = node.attributeStringForName("id"),
                link = node.attributeStringForName("link"),
                pathList = node.attributeStringForName("pathList")
            };
            return data;
        }


        //
        // long getFileSizeOfFileAtPath
        //
        private long getFileSizeOfFileAtPath(string targetFilePath) {
            // Zero is returned both for a missing path and for an empty file, so a caller cannot
            // tell the two apart from the result.
            long fileSize = 0;  // output variable
            // File.Exists returns false rather than throwing for a null, empty or unreachable
            // path, so such input falls through to the zero result.
            if (System.IO.File.Exists(targetFilePath)) {
                FileInfo fileInfo = new System.IO.FileInfo(targetFilePath);
                if (fileInfo != null) {
                    // Length is the file size in bytes at the moment it is read.
                    fileSize = fileInfo.Length;
                } else {
                    Trace.WriteLine("Error in getFileSizeOfFileAtPath when making fileInfo.  Returning a filesize of zero for file: " + targetFilePath);
                }
            }
            return fileSize;
        }


        //
        // XmlDocument getXMLDocumentFromFileDictionary
        //
        // 1. gets the file's link from the dictionary
        // 2. gets the directory of the target file path (summary.xml)
        // 3. assembles a new path for the external file reference
        // 4. returns an xmlDocument based on the new path
        private XmlDocument getXMLDocumentFromFileDictionary(XMLFileData theFileData) {
            // A document already held by theFileData is returned as is; otherwise it is loaded
            // from the linked path, and this method does not store the loaded document back on
            // theFileData, so a later call loads it again.
            XmlDocument maybeXMLDoc = theFileData.xmlDocument;
            if (maybeXMLDoc == null) {
                string filePath = getFilePathFromFileData(theFileData);
                maybeXMLDoc = xmlDocumentForPath(filePath);
            }
            return maybeXMLDoc;
        }


        //
        // string getFilePathFromFileData
        // 
        private string getFilePathFromFileData(XMLFileData theFileData) {
            // Every ".//" in the link is removed, not just a leading one: a link of ".//Sub.xml"
            // becomes "Sub.xml".
            string fileLink = theFileData.fileLink.Replace(".//", "");
            // The link is resolved next to the summary file: with fileFolderTargetPath
            // "C:\out\summary.xml", the directory "C:\out" gives "C:\out\Sub.xml".
            string path = Path.GetDirectoryName(fileFolderTargetPath) + "\\" + fileLink;
            return path;
        }


        //
        // int sumOfArrayOfIntegerStrings
        //
        private int sumOfArrayOfIntegerStrings(List<XMLFileData> xmlFileDataArray, string theKey) {
            // Totals one detailData key across all records, so a grand total can be built from the
            // per-file FILE_ count strings.
            int sum = 0;
            foreach (XMLFileData datum in xmlFileDataArray) {
                string valueAsString = datum.detailData[theKey];
                if (valueAsString != null) {
                    int valueAsInt = 0;
                    // Values that fail to parse, such as "", "n/a" or a number too large for
                    // Int32, add nothing: values "3", "" and "5" give a sum of 8.
                    if (Int32.TryParse(valueAsString, out valueAsInt)) {
                        sum += valueAsInt;
                    }
                }
            }
            return sum;
        }


        //
        // List<XMLFileData> fileArrayFromSummaryXMLDocument
        //
        private List<XMLFileData> fileArrayFromSummaryXMLDocument(XmlDocument summaryXMLDoc) {
            // ".//File" matches File elements at any depth under the document, and each match
            // becomes one record, in document order.
            List<XmlNode> nodeArray = summaryXMLDoc.nodeArrayForPath(".//File");
            List<XMLFileData> fileArray = new List<XMLFileData>();

            foreach (XmlNode node in nodeArray) {
                string fileName = node.attributeStringForName("name");
                string fileLink = node.attributeStringForName("link");
                string filePath = node.attributeStringForName("path");

                // Each count is read relative to this File node, so "./Tables/@count" is the count
                // attribute of this File's own Tables child. The FILE_ keys are the keys passed to
                // sumOfArrayOfIntegerStrings for totals.
                Dictionary<string, string> dictionary = new Dictionary<string, string> {
                    ["FILE_BaseTablesCount"] = node.xmlStringByXPath("./BaseTables/@count"),
                    ["FILE_TablesCount"] = node.xmlStringByXPath("./Tables/@count"),
                    ["FILE_RelationshipsCount"] = node.xmlStringByXPath("./Relationships/@count"),
                    ["FILE_AccountsCount"] = node.xmlStringByXPath("./Accounts/@count"),
                    ["FILE_PrivilegesCount"] = node.xmlStringByXPath("./Privileges/@count"),
                    ["FILE_ExtendedPrivilegesCount"] = node.xmlStringByXPath("./ExtendedPrivileges/@count"),
                    ["FILE_FileAccessCount"] = node.xmlStringByXPath("./FileAccess/@count"),
                    ["FILE_LayoutsCount"] = node.xmlStringByXPath("./Layouts/@count"),
                    ["FILE_ScriptsCount"] = node.xmlStringByXPath("./Scripts/@count"),
                    ["FILE_ValueListsCount"] = node.xmlStringByXPath("./ValueLists/@count"),
                    ["FILE_CustomFunctionsCount"] = node.xmlStringByXPath("./CustomFunctions/@count"),
                    ["FILE_FileReferencesCount"] = node.xmlStringByXPath("./FileReferences/@count"),
                    ["FILE_CustomMenuSetsCount"] = node.xmlStringByXPath("./CustomMenuSets/@count"),
                    ["FILE_CustomMenusCount"] = node.xmlStringByXPath("./CustomMenus/@count")
                };

                // The name, link and path attributes go into plain fields; the counts go into
                // detailData through the union below.
                XMLFileData xmlFileData = new XMLFileData {
                    fileName = fileName,
                    fileLink = fileLink,
                    filePath = filePath
                };
                // The count dictionary is merged into the record's detailData; how duplicate keys
                // are handled is decided by union.
                xmlFileData.detailData.union(dictionary);
                fileArray.Add(xmlFileData);
            }
            return fileArray;
        }


        //
        // prepareBrowserItemsRoot
        //
        private void prepareBrowserItemsRoot() {
            // The root items are copied into a separate list first, because removing from
            // treeView.Items while enumerating it would invalidate the enumerator and throw.
            List<BrowserItem> copiedRootBrowserItems = new List<BrowserItem>();
            foreach (var browserItem in this.treeView.Items) {
                BrowserItem copiedItem = browserItem as BrowserItem;
                copiedRootBrowserItems.Add(copiedItem);
            }
            foreach (BrowserItem copiedItem in copiedRootBrowserItems) {
                this.treeView.Items.Remove(copiedItem);
            }
            copiedRootBrowserItems = null;

            // After the removals, the tree holds only this new root of type Files; every earlier
            // root is gone together with its subtree.
            BrowserItem singleBrowserItem = new BrowserItem("Single Files", XMLQueryType.Files, null, myQueryController);
            // The flag is set before the item is added to the tree, so it already holds true when
            // the tree first sees the item.
            singleBrowserItem.detailsPulled = true;
            this.treeView.Items.Add(singleBrowserItem);
        }


        //
        // datagridContextMenuOpening
        //
        //   Called when user wants to right click on a browser object to open up the contextual menu
        //      We use this callback to hide/show specific menu items depending on the type of object clicked
        //
        private void datagridContextMenuOpening(object sender, ContextMenuEventArgs e) {
            Trace.WriteLine("datagridContextMenuOpening");

            // With nothing selected, marking the event handled keeps the menu from opening; the
            // visibility updates below still run, with no effect.
            if (dataGrid.SelectedItems.Count == 0) {
                e.Handled = true;
            }

            // All three entries are reset to visible on every opening, because visibility carries
            // over from the last opening and the loop below can only collapse entries.
            contextMenuCopyForFileMaker.Visibility = Visibility.Visible; 
            contextMenuCopyXMLText.Visibility = Visibility.Visible; 
            contextMenuExplore.Visibility = Visibility.Visible;

            // Each selected item can only collapse entries, so a mixed selection shows only the
            // entries that every selected type allows. contextMenuExplore is never collapsed here.
            // Any selected item that is not a BrowserItem throws InvalidCastException in this
            // foreach.
            foreach (BrowserItem browserItem in dataGrid.SelectedItems) {
                switch (browserItem.code) {
                    // Single objects of these types keep Copy XML Text but lose Copy for
                    // FileMaker.
                    case XMLQueryType.File:
                    case XMLQueryType.Layout:
                    case XMLQueryType.LayoutGroup:
                    case XMLQueryType.LayoutSeparator:
                    case XMLQueryType.LayoutTrigger:
                    case XMLQueryType.LayoutObjectTrigger:
                    case XMLQueryType.Theme:
                    case XMLQueryType.ThemeDefaultStyle:
                    case XMLQueryType.ThemeCustomStyle:
                    case XMLQueryType.Account:
                    case XMLQueryType.PrivilegeSet:
                    case XMLQueryType.Rules:
                    case XMLQueryType.TableRules:
                    case XMLQueryType.LayoutRules:
                    case XMLQueryType.ScriptRules:
                    case XMLQueryType.ValueListRules:
                    case XMLQueryType.TableRule:
                    case XMLQueryType.LayoutRule:
                    case XMLQueryType.ScriptRule:
                    case XMLQueryType.ValueListRule:
                    case XMLQueryType.ExtendedPrivilege:
                    case XMLQueryType.Relationship:
                    case XMLQueryType.RelationshipA:
                    case XMLQueryType.RelationshipB:
                    case XMLQueryType.TableOccurrence:
                    case XMLQueryType.FileReference:
                    case XMLQueryType.InboundAuthorization:
                    case XMLQueryType.OutboundAuthorization:
                    case XMLQueryType.LayoutFlat:
                    case XMLQueryType.LayoutObjectFlat:
                    case XMLQueryType.Predicates:
                    case XMLQueryType.Predicates_AGGREGATE:
                    case XMLQueryType.Predicate:
                    case XMLQueryType.Predicate_AGGREGATE:
                    case XMLQueryType.Predicate_SubReferences:
                    case XMLQueryType.Predicate_Hierarchy:
                        contextMenuCopyForFileMaker.Visibility = Visibility.Collapsed; 
                        break;

                    // Reference rows also lose only Copy for FileMaker.
                    case XMLQueryType.Reference:
                    case XMLQueryType.FieldReference:
                    case XMLQueryType.ScriptReference:
                    case XMLQueryType.OptionReference:
                        contextMenuCopyForFileMaker.Visibility = Visibility.Collapsed; 
                        break;

                    // Aggregates, grouping and list nodes, flat listings, placeholders and
                    // searches lose both copy entries.
                    case XMLQueryType.Aggregates:

                    case XMLQueryType.Tables_AGGREGATE:
                    case XMLQueryType.FieldsFlat_AGGREGATE:

                    case XMLQueryType.SerializedFields_AGGREGATE:
                    case XMLQueryType.IndexedFields_AGGREGATE:

                    case XMLQueryType.Layouts_AGGREGATE:
                    case XMLQueryType.LayoutsFlat_AGGREGATE:
                    case XMLQueryType.LayoutObjectsFlat_AGGREGATE:

                    case XMLQueryType.Scripts_AGGREGATE:
                    case XMLQueryType.ScriptsFlat_AGGREGATE:
                    case XMLQueryType.StepsFlat_AGGREGATE:
                    case XMLQueryType.StandardSteps_AGGREGATE:
                    case XMLQueryType.StandardFunctions_AGGREGATE:
                    case XMLQueryType.PluginFunctions_AGGREGATE:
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
                    case XMLQueryType.BrokenReferences_AGGREGATE:
                    case XMLQueryType.FreeformTextSearch_AGGREGATE:

                    case XMLQueryType.StandardFunction_AGGREGATE:
                    case XMLQueryType.StandardStep_AGGREGATE:
                    case XMLQueryType.PluginFunction_AGGREGATE:

                    case XMLQueryType.BrokenReferencesFields_AGGREGATE:
                    case XMLQueryType.BrokenReferencesScripts_AGGREGATE:
                    case XMLQueryType.BrokenReferencesLayouts_AGGREGATE:
                    case XMLQueryType.BrokenReferencesTableOccurrences_AGGREGATE:
                    case XMLQueryType.BrokenReferencesPrivilegeSets_AGGREGATE:
                    case XMLQueryType.BrokenReferencesCustomFunctions_AGGREGATE:
                    case XMLQueryType.BrokenReferencesAll_AGGREGATE:

                    case XMLQueryType.Files:
                    case XMLQueryType.File_DAMAGED:
                    case XMLQueryType.File_GRANDTOTAL:

                    case XMLQueryType.Tables:
                    case XMLQueryType.Tables_Grey:
                    case XMLQueryType.TableFields:
                    case XMLQueryType.TableField_Reference:

                    case XMLQueryType.Layouts:
                    case XMLQueryType.Layouts_Grey:
                    case XMLQueryType.LayoutObjects:
                    case XMLQueryType.LayoutFieldReferences:
                    case XMLQueryType.LayoutScriptReferences:
                    case XMLQueryType.LayoutTableOccurrences:
                    case XMLQueryType.LayoutTableOccurrence:
                    case XMLQueryType.LayoutTriggers:

                    case XMLQueryType.Themes:
                    case XMLQueryType.Themes_Grey:
                    case XMLQueryType.ThemeCustomStyles:

                    case XMLQueryType.Scripts:
                    case XMLQueryType.Scripts_Grey:

                    case XMLQueryType.Steps:
                    case XMLQueryType.StepsFlat:
                    case XMLQueryType.StepsFlat_Grey:
                    case XMLQueryType.StandardSteps:
                    case XMLQueryType.StandardStep:
                    case XMLQueryType.CallsScripts:
                    case XMLQueryType.CalledByScripts:

                    case XMLQueryType.CustomFunctions:
                    case XMLQueryType.CustomFunctions_Grey:
                    case XMLQueryType.StandardFunctions:
                    case XMLQueryType.StandardFunction:
                    case XMLQueryType.PluginFunctions:
                    case XMLQueryType.PluginFunction:

                    case XMLQueryType.CallsFunctions:
                    case XMLQueryType.CalledByFunctions:
                    case XMLQueryType.FamilyFunctions:

                    case XMLQueryType.Accounts:
                    case XMLQueryType.Accounts_Grey:
                    case XMLQueryType.PrivilegeSets:
                    case XMLQueryType.PrivilegeSets_Grey:
                    case XMLQueryType.ExtendedPrivileges:
                    case XMLQueryType.ExtendedPrivileges_Grey:
                    case XMLQueryType.PrivilegeSetExtendedPrivileges:

                    case XMLQueryType.CustomMenuSets:
                    case XMLQueryType.CustomMenuSets_Grey:
                    case XMLQueryType.CustomMenus:
                    case XMLQueryType.CustomMenus_Grey:
                    case XMLQueryType.MenuItems:

                    case XMLQueryType.ValueLists:
                    case XMLQueryType.ValueLists_Grey:

                    case XMLQueryType.Relationships:
                    case XMLQueryType.Relationships_Grey:
                    case XMLQueryType.TableOccurrences:
                    case XMLQueryType.TableOccurrences_Grey:
                    case XMLQueryType.TableSpecificTableOccurrences:
                    case XMLQueryType.SerializedFields:
                    case XMLQueryType.SerializedFields_Grey:
                    case XMLQueryType.IndexedFields:
                    case XMLQueryType.IndexedFields_Grey:

                    case XMLQueryType.FileReferences:
                    case XMLQueryType.FileReferences_Grey:

                    case XMLQueryType.AuthorizedFileAccess:
                    case XMLQueryType.AuthorizedFileAccess_Grey:

                    case XMLQueryType.ExternalReferencesOUT:
                    case XMLQueryType.ExternalReferencesIN:
                    case XMLQueryType.BrokenReferences:

                    case XMLQueryType.References:
                    case XMLQueryType.FieldReferences:
                    case XMLQueryType.TableFields_OnLayouts:
                    case XMLQueryType.TableFields_LayoutReferences:
                    case XMLQueryType.TableFields_ScriptReferences:
                    case XMLQueryType.TableFields_FieldReferences:
                    case XMLQueryType.TableFields_ValueListReferences:
                    case XMLQueryType.TableFields_RelationshipGraphReferences:
                    case XMLQueryType.TableFields_OtherReferences:
                    case XMLQueryType.TableFields_AllReferences:
                    case XMLQueryType.TableFields_IndexingReferences:

                    case XMLQueryType.BrokenReferencesFields:
                    case XMLQueryType.BrokenReferencesScripts:
                    case XMLQueryType.BrokenReferencesLayouts:
                    case XMLQueryType.BrokenReferencesTableOccurrences:
                    case XMLQueryType.BrokenReferencesPrivilegeSets:
                    case XMLQueryType.BrokenReferencesCustomFunctions:
                    case XMLQueryType.BrokenReferencesAll:

                    case XMLQueryType.NOTHINGFOUNDINDICATOR:
                    case XMLQueryType.LOADINGPLACEHOLDER:
                    case XMLQueryType.TOBEIMPLEMENTED:
                    case XMLQueryType.ERROR:
                    case XMLQueryType.UNDEFINED:
                    case XMLQueryType.COMMENT:

                    case XMLQueryType.ScriptsFlat:
                    case XMLQueryType.ScriptsFlat_Grey:

                    case XMLQueryType.LayoutsFlat:
                    case XMLQueryType.LayoutsFlat_Grey:
                    case XMLQueryType.LayoutObjectsFlat:
                    case XMLQueryType.LayoutObjectsFlat_Grey:
                    case XMLQueryType.FieldsFlat:
                    case XMLQueryType.FieldsFlat_Grey:

                    case XMLQueryType.FreeformTextSearch:
                        contextMenuCopyForFileMaker.Visibility = Visibility.Collapsed; 
                        contextMenuCopyXMLText.Visibility = Visibility.Collapsed; 
                        break;

                    // Types not listed, such as Table, Script, Step, LayoutObject, CustomFunction,
                    // ValueList, CustomMenuSet, CustomMenu and MenuItem, keep both copy entries;
                    // these are the types the copy handler below can serialize.
                    default:
                        break;
                }
            }
        }


        //
        // ContextMenuItem_Click_CopyForFileMakerPro
        //
        private void ContextMenuItem_Click_CopyForFileMakerPro(object sender, RoutedEventArgs e) {
            Trace.WriteLine($"ContextMenuItem_Click_CopyForFileMakerPro - count: {this.dataGrid.SelectedItems.Count}");

            var selected = this.dataGrid.SelectedItems;
            // With nothing selected there is nothing to copy, and selectedArray[0] below would
            // otherwise be out of range.
            if (selected.Count == 0) { return; }

            var selectedArray = new List<BrowserItem>();
            foreach (var item in selected) {
                // The "as" cast stores null for any selected object that is not a BrowserItem,
                // rather than throwing.
                selectedArray.Add(item as BrowserItem);
            }
            string xmlOut = "";
            string doc = null;
            string pasteboardFlavorName = "";

            // Only the first selected item's type picks the wrapper and clipboard format, so a
            // mixed selection is serialized entirely in that type's format.
            switch (selectedArray[0].code) {
                case XMLQueryType.Table:
                case XMLQueryType.TableField:
                case XMLQueryType.TableFieldText:
                case XMLQueryType.TableFieldNumber:
                case XMLQueryType.TableFieldDate:
                case XMLQueryType.TableFieldTime:
                case XMLQueryType.TableFieldTimeStamp:
                case XMLQueryType.TableFieldCalculation:
                case XMLQueryType.TableFieldSummary:
                case XMLQueryType.TableFieldContainer:
                case XMLQueryType.TableFieldTextSHADOW:
                case XMLQueryType.TableFieldNumberSHADOW:
                case XMLQueryType.TableFieldDateSHADOW:
                case XMLQueryType.TableFieldTimeSHADOW:
                case XMLQueryType.TableFieldTimeStampSHADOW:
                case XMLQueryType.TableFieldCalculationSHADOW:
                case XMLQueryType.TableFieldSummarySHADOW:
                case XMLQueryType.TableFieldContainerSHADOW:
                case XMLQueryType.TableFieldSHADOW:
                case XMLQueryType.FieldFlat:

                case XMLQueryType.Script:
                case XMLQueryType.ScriptGroup:
                case XMLQueryType.ScriptSeparator:
                case XMLQueryType.Step:
                case XMLQueryType.ScriptFlat:
                    // The XML of all selected items is gathered by getOuterXMLFromBrowserItemList
                    // and wrapped in an FMObjectList fmxmlsnippet root.
                    xmlOut = getOuterXMLFromBrowserItemList(selectedArray);
                    doc = "<fmxmlsnippet type=\"FMObjectList\">" + xmlOut + "</fmxmlsnippet>";

                    // The format name follows the first item's type: Table gives Mac-XMTB, Step
                    // gives Mac-XMSS, the script kinds give Mac-XMSC, and every field kind gives
                    // Mac-XMFD.
                    if (selectedArray[0].code == XMLQueryType.Table) {
                        // Remove the wrapping components
                        doc = doc.Replace("<FieldCatalog>", "").Replace("</FieldCatalog>", "");
                        pasteboardFlavorName = "Mac-XMTB";
                    } else if (selectedArray[0].code == XMLQueryType.Step) {
                        pasteboardFlavorName = "Mac-XMSS";
                    } else if (selectedArray[0].code == XMLQueryType.Script || selectedArray[0].code == XMLQueryType.ScriptGroup || selectedArray[0].code == XMLQueryType.ScriptSeparator || selectedArray[0].code == XMLQueryType.ScriptFlat) {
                        // Remove the wrapping components
                        doc = doc.Replace("<StepList>", "").Replace("</StepList>", "");
                        pasteboardFlavorName = "Mac-XMSC";
                    } else {
                        pasteboardFlavorName = "Mac-XMFD";
                    }
                    // These snippets go to the clipboard as data under the chosen format name, not
                    // as plain text.
                    injectTextAsDataToClipboard(doc, pasteboardFlavorName);
                    break;

                case XMLQueryType.LayoutObject:
                case XMLQueryType.LayoutObjectOther:
                case XMLQueryType.LayoutObjectField:
                case XMLQueryType.LayoutObjectGroupButton:
                case XMLQueryType.LayoutObjectLine:
                case XMLQueryType.LayoutObjectRect:
                case XMLQueryType.LayoutObjectRRect:
                case XMLQueryType.LayoutObjectOval:
                case XMLQueryType.LayoutObjectText:
                case XMLQueryType.LayoutObjectPortal:
                case XMLQueryType.LayoutObjectExternalObject:
                case XMLQueryType.LayoutObjectTabControl:
                case XMLQueryType.LayoutObjectTabPanel:
                case XMLQueryType.LayoutObjectSlideControl:
                case XMLQueryType.LayoutObjectSlidePanel:
                case XMLQueryType.LayoutObjectButtonObj:
                case XMLQueryType.LayoutObjectPopover:
                case XMLQueryType.LayoutObjectPopoverButton:
                case XMLQueryType.LayoutObjectButtonBar:
                case XMLQueryType.LayoutObjectGraphic:
                case XMLQueryType.LayoutObjectChart:
                case XMLQueryType.LayoutObjectWebViewer:
                case XMLQueryType.LayoutObjectFlat:
                    List<string> objectsXML = new List<string>();
                    // Items without an xmlNode are dropped, so fewer objects than selected rows
                    // can be copied.
                    List<XmlNode> containerNodes = selectedArray.ConvertAll(x => x.xmlNode).FindAll(x => x != null);
                    
                    // Every Object element nested at any depth inside any selected node is
                    // collected, to find selections that are already inside another selection.
                    var containedObjectsAccumulated = new List<XmlNode>();
                    foreach (var containerLayoutNode in containerNodes) {
                        var containedObjectsInContainerLayout = containerLayoutNode?.nodeArrayForPath(".//Object");
                        if (containedObjectsInContainerLayout != null) {
                            containedObjectsAccumulated.AddRange(containedObjectsInContainerLayout);
                        }
                    }
                    // Only selected nodes that are not nested in another selected node are kept.
                    // Selecting a group and one object inside it yields just the group, because
                    // the inner object is found among the group's descendants. Contains compares
                    // node references.
                    var containersFound = containerNodes.FindAll(x => !containedObjectsAccumulated.Contains(x));
                    foreach (var theNode in containersFound) {
                        var xml = theNode?.OuterXml;
                        if (xml != null) {
                            // The edits below apply to the document built from the node's OuterXml
                            // string, not to the document that theNode belongs to.
                            var xmlDocument = EditableXMLHelper.getEditableXMLDocument(xml);
                            // Every StepText element, at any depth in the copy, is removed before
                            // output.
                            var stepTextNodes = xmlDocument.nodeArrayForPath("//StepText");
                            foreach (XmlNode stepTextNode in stepTextNodes) {
                                stepTextNode.ParentNode.RemoveChild(stepTextNode);
                            }
                            if (xmlDocument != null) {
                                // The coordinate and style steps run only when the copy's root
                                // element is Object.
                                var xmlOutNode = xmlDocument.xmlNodeByXPath("/Object");
                                if (xmlOutNode != null) {
                                    // Adjust the coordinates of TOP LEVEL objects
                                    EditableXMLHelper.adjustLayoutObjectCoodinatesOneLevelDeep(new List<XmlNode>(){xmlOutNode}, "", 0, 0);
                                    if (theNode != null) {
                                        // The edited root is paired with its source node so that
                                        // style names found in the source can be written into the
                                        // copy, level by level.
                                        this.remapStyleRecursive(new List<XmlNode>{xmlOutNode}, new List<XmlNode>{theNode});
                                    }
                                }
                                var outerString = xmlDocument.OuterXml;

                                // The root is read again after the edits, and only its OuterXml is
                                // kept, without any XML declaration the document may carry.
                                var outputXMLNode = xmlDocument.xmlNodeByXPath("/Object");
                                if (outputXMLNode != null) {
                                    objectsXML.Add(outputXMLNode.OuterXml);
                                }
                            }
                        } else {
                            // Not found - just add the original node
                            objectsXML.Add(theNode?.OuterXml ?? "");
                        }
                    }

                    // The objects are joined with a carriage return and wrapped in one Layout
                    // inside a LayoutObjectList snippet with an XML declaration, under the
                    // Mac-XML2 format.
                    xmlOut = String.Join("\r", objectsXML);
                    doc = @"<?xml version=""1.0"" encoding=""UTF-8""?><fmxmlsnippet type=""LayoutObjectList""><Layout>" + xmlOut + @"</Layout></fmxmlsnippet>";
                    pasteboardFlavorName = "Mac-XML2";
                    injectTextAsDataToClipboard(doc, pasteboardFlavorName);
                    break;
                case XMLQueryType.CustomFunction:
                case XMLQueryType.ValueList:
                case XMLQueryType.ValueListField:
                case XMLQueryType.ValueListRemote:
                    xmlOut = getOuterXMLFromBrowserItemList(selectedArray);
                    doc = "<fmxmlsnippet type=\"FMObjectList\">" + xmlOut + "</fmxmlsnippet>";
                    // Mac-XMVL is the default for the value list kinds; a CustomFunction as first
                    // item switches it to Mac-XMFN.
                    pasteboardFlavorName = "Mac-XMVL";
                    if (selectedArray[0].code == XMLQueryType.CustomFunction) {
                        pasteboardFlavorName = "Mac-XMFN";
                    }

                    injectTextAsDataToClipboard(doc, pasteboardFlavorName);
                    break;
                case XMLQueryType.CustomMenuSet:
                    // Item1 holds the gathered menu set XML and Item2 the number written as the
                    // catalog's membercount.
                    var menuSetOutTuple = gatherAllXMLForMenuSets(selectedArray);
                    var allMenuSetsXMLOut = menuSetOutTuple.Item1;
                    var menuSetDepthMax = menuSetOutTuple.Item2;
                    // Menu sets, menus and menu items go to the clipboard as plain text in an
                    // FMObjectTransfer wrapper, not as data under a format name.
                    doc = String.Format(@"<?xml version=""1.0"" encoding=""utf-16""?><FMObjectTransfer version=""1"" source=""17.0.1"" membercount=""1""><CustomMenuSetCatalog membercount=""{0}"">{1}</CustomMenuSetCatalog></FMObjectTransfer>", menuSetDepthMax, allMenuSetsXMLOut);
                    injectTextAsTextToClipboard(doc);
                    break;
                case XMLQueryType.CustomMenu:
                    var menuOutTuple = gatherAllXMLForMenus(selectedArray);
                    var allMenusXMLOut = menuOutTuple.Item1;
                    var menusDepthMax = menuOutTuple.Item2;
                    var menuPasteIndexList = menuOutTuple.Item3;
                    // Each paste index is turned into its ToString form, and the forms are joined
                    // with no separator.
                    var menuPasteIndexArray = menuPasteIndexList.ConvertAll(x => x.ToString());
                    var menusPasteIndexString = String.Join(String.Empty, menuPasteIndexArray);

                    // The paste index list reuses the Item2 count as its membercount, the same
                    // value as the CustomMenuCatalog's membercount.
                    var strPasteIndexList = String.Format(@"<PasteIndexList membercount=""{0}"">{1}</PasteIndexList>", menusDepthMax, menusPasteIndexString);
                    doc = String.Format(@"<?xml version=""1.0"" encoding=""utf-16""?><FMObjectTransfer version=""1"" source=""17.0.1"" membercount=""1""><CustomMenuCatalog membercount=""{0}"">{1}</CustomMenuCatalog>{2}</FMObjectTransfer>", menusDepthMax, allMenusXMLOut, strPasteIndexList);
                    injectTextAsTextToClipboard(doc);
                    break;
                case XMLQueryType.MenuItem:
                    var menuItemOutTuple = gatherAllXMLForMenuItems(selectedArray);
                    var allMenuItemsXMLOut = menuItemOutTuple.Item1;
                    var menuItemDepthMax = menuItemOutTuple.Item2;
                    doc = String.Format(@"<?xml version=""1.0"" encoding=""utf-16""?><FMObjectTransfer version=""1"" source=""17.0.1"" membercount=""1""><MenuItemList membercount=""{0}"">{1}</MenuItemList></FMObjectTransfer>", menuItemDepthMax, allMenuItemsXMLOut);
                    injectTextAsTextToClipboard(doc);
                    break;
                // Any other first-item type copies nothing and shows no message.
                default:
                    break;
            }
        }

        /// <summary>
        /// Walks two trees in step: appleXMLNodes are the edited copies and cxmlNodes the matching
        /// source nodes, paired by index. If the counts differ at a level, that whole level and
        /// everything under it is skipped with a trace line. Style changes already made at earlier
        /// levels stay in place.
        /// </summary>
        void remapStyleRecursive(List<XmlNode> appleXMLNodes, List<XmlNode> cxmlNodes) {
            if (appleXMLNodes.Count != cxmlNodes.Count) {
                Trace.WriteLine("NODE COUNT DOES NOT MATCH!");
                return;
            }
            var count = appleXMLNodes.Count;
            for (int i = 0; i < count; i++) {
                var cxmlNode = cxmlNodes[i];
                var appleXMLNode = appleXMLNodes[i];
                // The style category and the remapped style name both come from the source node;
                // the name is written into the edited node only when it is neither null nor empty,
                // so otherwise the existing style is kept.
                var targetCSSStyleCategory = EditableXMLHelper.getTargetCSSStyleCategory(cxmlNode);
                var remappedStyleName = EditableXMLHelper.getRemappedStyleNameFromThemes(cxmlNode, targetCSSStyleCategory);
                if (remappedStyleName != "" && remappedStyleName != null ) {
                    EditableXMLHelper.replaceStyleNameInLayoutObjectXML(appleXMLNode, remappedStyleName);
                }
                // Descends to Object elements that sit one element below each node, such as
                // Object, then any child element, then Object. The recursion ends where a node has
                // none, since two empty lists match and the loop does not run.
                var appleXMLNodes2 = appleXMLNode.nodeArrayForPath("./*/Object");
                var cxmlNodes2 = cxmlNode.nodeArrayForPath("./*/Object");
                remapStyleRecursive(appleXMLNodes2, cxmlNodes2);
            }

        }

    }
}
