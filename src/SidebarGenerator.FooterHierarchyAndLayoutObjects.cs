/*
 * Builds the HTML fragments shown in the sidebar for a selected BrowserItem. commonSidebarFooter
 * assembles the shared footer from three sources: metadata from the detail grid columns, a
 * hierarchy table built from the item's XML ancestors, and documentation text looked up by query
 * type. The layout-object methods each read one part of item.xmlNode (conditional formatting,
 * accessibility, placeholder text, local CSS, bounds) and return either a complete HTML document
 * string or "" when there is nothing to show. layoutObjectBounds hands its object and layout
 * rectangles to determineRegion to name the object's position. The metadata section also reads the
 * class-level tableColumns collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace PelriTia
{
    partial class SidebarGenerator
    {
        #region Common Section

        //MARK: ================ Common Section ================
        string commonSidebarFooter(BrowserItem item)
        {
            // The footer is built in a fixed order: metadata, then hierarchy, then documentation.
            // Each section is added only when its producer returns a non-empty string. Each added
            // section is preceded by two normal-styled carriage returns and followed by one, so
            // sections are separated by blank space. If all three are empty, the result is "".
            StringBuilder sb = new StringBuilder();

            // The metadata section is skipped for the query types that
            // suppressSidebarMetadataOutput flags. For those items, tableColumnContents_HTML is
            // never called.
            if (suppressSidebarMetadataOutput(item.code) == false)
            {
                string columnContents = tableColumnContents_HTML(item);
                if (columnContents.ToString() != "")
                {
                    // The spacing is added only around content that exists, so an empty metadata
                    // section leaves no stray breaks.
                    sb.Append(StringExtensionSidebar.style_Normal("\r\r"));
                    sb.Append(columnContents);
                    sb.Append(StringExtensionSidebar.style_Normal("\r"));
                }
            }

            XmlNode node = item.xmlNode;
            // An item with no XML node gets no hierarchy section, but it can still get metadata
            // and documentation.
            if (node != null)
            {
                string heirarchyText = hierarchyTextForNode_HTML(node, item);
                if (heirarchyText != "")
                {
                    sb.Append(StringExtensionSidebar.style_Normal("\r\r"));
                    sb.Append(heirarchyText);
                    sb.Append(StringExtensionSidebar.style_Normal("\r"));
                }
            }

            // Documentation is keyed only by the item's query type, so every item with the same
            // code shows the same text.
            string documentation = FileMakerSpecificLogicData.documentationByXMLQueryType(item.code);
            if (documentation != "")
            {
                sb.Append(StringExtensionSidebar.style_Normal("\r\r"));
                // Only the "Documentation" heading goes into a table. The documentation text is
                // appended after the table as separately styled HTML.
                string table = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Documentation")));
                sb.Append(table);
                sb.Append(StringExtensionSidebar.style_Normal_HTML(documentation));
                sb.Append(StringExtensionSidebar.style_Normal("\r"));
            }

            return sb.ToString();
        }

        string hierarchyTextForNode_HTML(XmlNode node, BrowserItem item)
        {
            // Collects the node and all its element ancestors. Each element in this sequence can
            // contribute at most one table row. The switch on element name below decides whether
            // that element adds a row and what the row says.
            var nodes = node.nodeArrayForPath("ancestor-or-self::*");
            string returnValue = "";
            // This flag stays true until a Step element is reached. After that, every later
            // element in the sequence adds no row at all.
            bool firstNode = true;

            foreach (var actualNode in nodes)
            {
                // multiColumn is reset for every element. An element whose case leaves it empty is
                // skipped by the check below.
                var multiColumn = "";
                if (firstNode)
                {
                    switch (actualNode.Name)
                    {
                        // These structural elements fall through with an empty multiColumn, so
                        // they never appear as rows in the hierarchy table.
                        case "FMPReport": { }; break;
                        case "ButtonObj": { }; break;
                        case "FieldList": { }; break;
                        case "LeftField": { }; break;
                        case "PortalObj": { }; break;
                        case "Chunk": { }; break;
                        case "DDRInfo": { }; break;
                        case "TextObj": { }; break;
                        case "Inbound": { }; break;
                        case "FieldCatalog": { }; break;
                        case "PrimaryField": { }; break;
                        case "SummaryField": { }; break;
                        case "MenuItemList": { }; break;
                        case "SlideControlObj": { }; break;
                        case "FieldObj": { }; break;
                        case "StepList": { }; break;
                        case "Outbound": { }; break;
                        case "GroupButtonObj": { }; break;
                        case "PopoverButtonObj": { }; break;
                        case "RelationshipList": { }; break;
                        case "PopoverObj": { }; break;
                        case "RightField": { }; break;
                        case "JoinPredicate": { }; break;
                        case "SlidePanelObj": { }; break;
                        case "Sort": { }; break;
                        case "TabPanelObj": { }; break;

                        // Catalog-level elements become a single double-width label cell with a
                        // friendly section name and no content cell.
                        case "LayoutCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Layouts:")); }; break;
                        case "BaseTableCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Field Definitions:")); }; break;
                        case "BaseDirectoryCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Base Directory: (Should never appear...)")); }; break;
                        case "RelationshipGraph": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Relationships:")); }; break;
                        case "ValueListCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Value Lists:")); }; break;
                        case "ScriptCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Scripts:")); }; break;
                        case "JoinPredicateList": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Relationship Predicate:")); }; break;
                        case "AccountCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Security / Accounts:")); }; break;
                        case "PrivilegesCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Security: Privilege Sets:")); }; break;
                        case "ExtendedPrivilegeCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Security / Extended Privileges:")); }; break;
                        case "AuthFileCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Security / File Access:")); }; break;
                        case "CustomFunctionCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Custom Functions: (Advanced Tools Only)")); }; break;
                        case "ExternalDataSourcesCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("External Data Sources:")); }; break;
                        case "CustomMenuSetCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Custom Menu Sets: (Advanced Tools Only)")); }; break;
                        case "CustomMenuCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Custom Menus: (Advanced Tools Only)")); }; break;
                        case "Options": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("File Options:")); }; break;
                        case "ThemeCatalog": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Themes:")); }; break;
                        case "SortList": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Label_HTML("Sort Order:")); }; break;

                        // Rows from here on are two cells: a label and a value taken from the
                        // element. The `?? ""` turns a null lookup result into an empty content
                        // cell rather than passing null into the styling call.
                        case "MenuItem": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Menu Item:")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(FileMakerSpecificLogicData.nameOfMenuItemNode(actualNode) ?? "")); }; break;
                        // Shows the relationship as its two table names joined by the right-arrow
                        // glyph, for example "Invoices → Customers".
                        case "Relationship": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Relationship:")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./LeftTable/@name") + " " + DisplayArrows.BasicRight + " " + actualNode.xmlStringByXPath("./RightTable/@name"))); }; break;
                        // A Step row ends the hierarchy. Clearing firstNode here means any element
                        // after the step in the sequence is ignored, so nothing below the script
                        // step is listed.
                        case "Step": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Step:")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./StepText") ?? "")); firstNode = false; }; break;
                        case "Trigger": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Trigger:")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@event") ?? "")); }; break;
                        case "OnWindowOpen":
                        case "OnWindowClose":
                        case "OnFileAVPlayerChange":
                        case "OnFirstWindowOpen":
                        case "OnLastWindowClose":
                        case "OnWindowTransaction":
                            {
                                // This rewrites text already in returnValue, so it only renames
                                // rows appended before this element. An ancestor WindowTriggers
                                // element would have reached the default case and been labelled
                                // "WindowTriggers:", and this changes that label.
                                returnValue = returnValue.Replace("WindowTriggers", "Script Triggers");
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Trigger:"));
                                // For window-level triggers the element name itself, such as
                                // OnWindowOpen, is the displayed value.
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.Name));
                            };
                            break;
                        case "DisplayCalculation": { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Calculation:")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@name") ?? "")); }; break;
                        case "InboundAuthorization":
                        case "OutboundAuthorization":
                            { multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(StringExtension.camelCaseToWords(actualNode.Name) + ":")); multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@filenames") ?? "")); }; break;
                        case "Field":
                            {
                                // When a table attribute is present, the field is shown qualified
                                // as "table::name". For example, table="Invoices" and name="Total"
                                // give "Invoices::Total ". Without a table, only the name is
                                // shown. Both forms carry a trailing space.
                                if (actualNode.xmlStringByXPath("./@table") != "")
                                {
                                    multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Field:"));
                                    multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@table") + "::" + actualNode.xmlStringByXPath("./@name") + " "));
                                }
                                else
                                {
                                    multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Field:"));
                                    multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@name") + " "));
                                }
                            }; break;
                        case "Object":
                            {
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Layout Object:"));
                                // The layout object's display name comes from the item's
                                // queryController, using a code generated from the node. If
                                // queryController is null, the cell is empty.
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(item.queryController?.generateNameFromNodeAndCode(actualNode, Toolbox.generateCodeFromNode(actualNode)) ?? ""));
                            }; break;

                        default:
                            {
                                // Any element not listed above uses its own tag name as the label
                                // and its name attribute as the value.
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(actualNode.Name + ":"));
                                multiColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(actualNode.xmlStringByXPath("./@name") ?? ""));
                                break;
                            }
                    }
                }

                // Only elements that produced cells become rows. This is what makes the empty
                // cases and the post-Step elements invisible.
                if (multiColumn != "")
                {
                    returnValue += StringExtensionSidebar.wrapHTMLInTableRow(multiColumn);
                }
            }

            if (returnValue != "")
            {
                // The rows are prefixed with a "Hierarchy" H1 header, wrapped in a table and then
                // in an HTML document. When no element produced a row, the method returns "" so
                // the footer omits the section.
                returnValue = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Hierarchy")) + returnValue);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(returnValue);
            }
            return "";
        }

        string tableColumnContents_HTML(BrowserItem item)
        {
            // Builds one label/value row per grid column that has a string value in
            // item.detailData. Columns are emitted in the iteration order of tableColumns.
            string htmlString = "";

            System.Diagnostics.Trace.WriteLine("MIGRATION ISSUE - tableColumnContents_HTML is incomplete.  **********************************************");
            foreach (KeyValuePair<string, DataGridColumn> column in tableColumns)
            {
                // These keys are skipped even when present, so long script text and calculation
                // definitions never appear in the metadata table.
                if (column.Key == "SCRIPT_CompleteText") { continue; }
                if (column.Key == "TABLEFIELD_CalcDef") { continue; }
                if (column.Key == "TABLEFIELD_AutoCalcDef") { continue; }
                if (column.Key == "TABLEFIELD_ValidationDef") { continue; }

                // Both conditions must hold. A missing key or a non-string value, including null,
                // adds no row.
                if (item.detailData.ContainsKey(column.Key) && item.detailData[column.Key] is string value)
                {
                    // The row label is the grid column's header text, so renaming a column header
                    // changes the sidebar label too.
                    var nodeName = column.Value.Header.ToString();
                    string theColumn = "";
                    if (nodeName is not null)
                    {
                        // The colon is appended after the label styling, so it sits outside the
                        // styled label text.
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(nodeName) + ":");
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(value));
                    }
                    else
                    {
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("UNDEFINED"));
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(value));
                    }
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                }
            }

            // With no qualifying columns, the method returns "" and commonSidebarFooter skips the
            // metadata block. Otherwise the rows get a "Metadata" H1 header and are wrapped as a
            // full HTML document.
            if (htmlString != "")
            {
                htmlString = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Metadata")) + htmlString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString);
            }
            return "";
        }

        bool suppressSidebarMetadataOutput(XMLQueryType theCode)
        {
            //Column generation is a performance hit, and some meta-data can't be generated properly yet, so suppress some of it.  Set to false to show it one way or the other.
            if ((theCode == XMLQueryType.CustomMenuSet)
                || (theCode == XMLQueryType.CustomMenu))
            {
                // Only CustomMenuSet and CustomMenu return true. Every other query type gets its
                // metadata built.
                return true;
            }

            return false;
        }

        #endregion

        #region Specialized Section
        //MARK: ================ Specialized Section ================

        string layoutObjectConditionalFormatting(BrowserItem currentItem)
        {
            // Produces a three-column table with an On/Off, Condition and Style header row,
            // followed by one row per ConditionalFormatting/Item under the object node. It returns
            // "" when the node is null or has no items.
            string htmlString = "";

            XmlNode node = currentItem.xmlNode;
            if (node != null)
            {
                //Conditional Formatting
                var formattingNodes = node.nodeArrayForPath("./ConditionalFormatting/Item");
                if (formattingNodes.Count > 0)
                {
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("On/Off"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Condition"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Style"));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    foreach (XmlNode contents in formattingNodes)
                    {
                        // Bit 0 of the item's flags decides the state. For example, flags "3"
                        // gives 3 & 1 = 1, which is "On", and flags "2" gives "Off". The attribute
                        // must hold an integer string, because Int32.Parse throws instead of
                        // defaulting.
                        string flag = (Int32.Parse(contents.attributeStringForName("flags")) & (1 << 0)) > 0 ? "On" : "Off";
                        string operation = contents.xmlStringByXPath("./Condition/@op");
                        string calcFormula = contents.xmlStringByXPath("./Condition/Calculation");
                        string rangeBegin = contents.xmlStringByXPath("./Condition/RangeBegin");
                        string rangeEnd = contents.xmlStringByXPath("./Condition/RangeEnd");
                        string calcOperationText = "";
                        string calcPhrase = "";
                        // The numeric op code selects how the condition is phrased. Only
                        // calcPhrase reaches the output; calcOperationText is just the operator
                        // word used to build it.
                        switch (operation)
                        {
                            // Op "0" shows the raw calculation formula, not a range.
                            case "0":
                                {
                                    calcOperationText = "Formula";
                                    calcPhrase = calcFormula;
                                }
                                break;

                            // Range ops use both bounds. For example, op "1" with RangeBegin 10
                            // and RangeEnd 20 gives "Between 10 and 20".
                            case "1":
                                {
                                    calcOperationText = "Between";
                                    calcPhrase = calcOperationText + " " + rangeBegin + " and " + rangeEnd;
                                }
                                break;

                            case "2":
                                {
                                    calcOperationText = "Not between";
                                    calcPhrase = calcOperationText + " " + rangeBegin + " and " + rangeEnd;
                                }
                                break;

                            // Ops 3 through 12 are single-value comparisons that use only
                            // RangeBegin. For example, op "5" with RangeBegin 100 gives "> 100".
                            case "3":
                                {
                                    calcOperationText = "=";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "4":
                                {
                                    calcOperationText = "≠";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "5":
                                {
                                    calcOperationText = ">";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "6":
                                {
                                    calcOperationText = "<";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "7":
                                {
                                    calcOperationText = "≥";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "8":
                                {
                                    calcOperationText = "≤";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;
                            case "9":
                                {
                                    calcOperationText = "Contains";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "10":
                                {
                                    calcOperationText = "Not contains";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "11":
                                {
                                    calcOperationText = "Starts with";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            case "12":
                                {
                                    calcOperationText = "Ends with";
                                    calcPhrase = calcOperationText + " " + rangeBegin;
                                }
                                break;

                            // Ops 13 through 16 need no operand, so the phrase is just the
                            // operation name.
                            case "13":
                                {
                                    calcOperationText = "Empty";
                                    calcPhrase = calcOperationText;
                                }
                                break;

                            case "14":
                                {
                                    calcOperationText = "Before today";
                                    calcPhrase = calcOperationText;
                                }
                                break;

                            case "15":
                                {
                                    calcOperationText = "Today";
                                    calcPhrase = calcOperationText;
                                }
                                break;

                            case "16":
                                {
                                    calcOperationText = "After today";
                                    calcPhrase = calcOperationText;
                                }
                                break;

                            // Ops 17 through 20 put RangeBegin in the middle of the sentence. For
                            // example, op "17" with RangeBegin 5 gives "More than 5 days passed".
                            case "17":
                                {
                                    calcOperationText = "More than X days passed";
                                    calcPhrase = "More than " + rangeBegin + " days passed";
                                }
                                break;

                            case "18":
                                {
                                    calcOperationText = "More than X days ahead";
                                    calcPhrase = "More than " + rangeBegin + " days ahead";
                                }
                                break;

                            case "19":
                                {
                                    calcOperationText = "Less than X days passed";
                                    calcPhrase = "Less than " + rangeBegin + " days passed";
                                }
                                break;

                            case "20":
                                {
                                    calcOperationText = "Less that X days ahead";
                                    calcPhrase = "Less than " + rangeBegin + " days ahead";
                                }
                                break;

                            // An unrecognised op still produces a row. It shows the formula and
                            // both range values separated by " / ", so no data is hidden.
                            default:
                                {
                                    calcOperationText = "UNKNOWN - " + operation;
                                    calcPhrase = calcFormula + " / " + rangeBegin + " / " + rangeEnd;
                                }
                                break;
                        }

                        // The style column shows the item's own LocalCSS text, trimmed of
                        // surrounding whitespace.
                        string styling = contents.xmlStringByXPath("./Format/Styles/LocalCSS").Trim();
                        theColumn = "";
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(flag));
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(calcPhrase));
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(styling));
                        htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                    }
                }
            }

            if (htmlString != "")
            {
                // The header cell spans three columns to match the three cells in each row. That
                // is why it is written inline here instead of using the shared header helper.
                htmlString = StringExtensionSidebar.wrapHTMLInTable("<tr><th class=\"h2\" colspan=\"3\">" + StringExtensionSidebar.style_H2_HTML("Conditional Formatting") + "</th></tr>" + htmlString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString);
            }
            return "";
        }

        string layoutObjectAccessibilityText(BrowserItem currentItem)
        {
            string htmlString = "";

            XmlNode node = currentItem.xmlNode;
            if (node != null)
            {
                //Accessibility
                string accTitle = node.xmlStringByXPath("./AccTitle/Calculation");
                string accHelp = node.xmlStringByXPath("./AccHelp/Calculation");
                // Both the Title and Help rows are emitted when either calculation is non-empty.
                // The missing one shows as an empty content cell.
                if ((accTitle != "") || (accHelp != ""))
                {
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Title"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(accTitle));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Help"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(accHelp));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                }
            }

            if (htmlString != "")
            {
                htmlString = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Accessibility")) + htmlString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString);
            }
            return "";
        }

        string layoutObjectPlaceholderText(BrowserItem currentItem)
        {
            string htmlString = "";

            XmlNode node = currentItem.xmlNode;
            if (node != null)
            {
                //Placeholder
                string text = node.xmlStringByXPath("./FieldObj/PlaceholderText/Calculation");
                // The findMode attribute is shown exactly as stored, with no translation.
                string display = node.xmlStringByXPath("./FieldObj/PlaceholderText/@findMode");
                // Only the placeholder text decides whether the section appears. A findMode value
                // with no text is never shown.
                if (text != "")
                {
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Text"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(text));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Display in Find?:"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(display));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                }
            }

            if (htmlString != "")
            {
                htmlString = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Placeholder Text")) + htmlString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString);
            }
            return "";
        }

        string layoutObjectLocalCSS(BrowserItem currentItem)
        {
            string htmlString = "";
            // css is declared outside the node check because the final return appends it after the
            // table.
            string css = "";
            XmlNode node = currentItem.xmlNode;
            if (node != null)
            {
                //LocalCSS
                css = node.xmlStringByXPath("./Styles/LocalCSS");
                if (css != "")
                {
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Overridden Nodes"));
                    // The table shows only how many CSS properties CSSScanner counts in the
                    // LocalCSS string, not the properties themselves.
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", CSSScanner.countCSSPropertiesInString(css))));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                }
            }

            if (htmlString != "")
            {
                htmlString = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Local CSS")) + htmlString);
                // The full CSS, trimmed, is appended after the HTML document in calculation
                // styling. Without LocalCSS, both the count and the CSS are omitted.
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString) + StringExtensionSidebar.style_Calculation(css.Trim());
            }
            return "";
        }

        string layoutObjectBounds(BrowserItem currentItem)
        {
            string htmlString = "";
            // Top and Left are fixed at 0, so object coordinates are used exactly as read from the
            // Bounds attributes.
            double Top = 0, Left = 0;

            XmlNode node = currentItem.xmlNode;
            if (node != null)
            {
                string heirarchyMention = "";
                // A missing or non-numeric flags attribute leaves heirarchyMention empty, so the
                // Region row falls back to determineRegion.
                if (Int32.TryParse(node.attributeStringForName("flags"), out Int32 flags))
                {
                    // Bit 12 (4096) picks the wording for such objects. For example, flags 4224
                    // (128 + 4096) reads "Available only in table view", and flags 128 alone reads
                    // "SUPPRESSED from the table view".
                    if ((flags & (1 << 7)) > 0) //128   ---   Object not physically on layout
                    {
                        heirarchyMention = (((flags & (1 << 12))) > 0 ? "Phantom Field (Not physically on layout.  Available only in table view)" : "Phantom Field (Not physically on layout.  SUPPRESSED from the table view)");
                    }
                    else
                    {
                        heirarchyMention = "";
                    }
                }
                else
                {
                    heirarchyMention = "";
                }

                //Measurements
                _ = Double.TryParse(node.xmlStringByXPath("./ancestor::Layout/@width"), out Double layoutWidth);

                //Layout Height
                var bottomSide = node.nodeArrayForPath("./ancestor::Layout//Bounds[number(@bottom) > 0]").ConvertAll(obj => Toolbox.TryParseDoubleOrZero(obj.attributeStringForName("bottom")));
                // The effective layout height is the largest positive bottom edge among all Bounds
                // in the enclosing Layout. If no Bounds qualify, it is 0.
                Double layoutHeightEffective = (bottomSide.Count() == 0 ? 0 : bottomSide.Max());

                //Layout Width
                var rightSide = node.nodeArrayForPath("./ancestor::Layout//Bounds[number(@right) > 0]").ConvertAll(obj => Toolbox.TryParseDoubleOrZero(obj.attributeStringForName("right")));
                // The effective width is computed the same way from the largest positive right
                // edge.
                Double layoutWidthEffective = (rightSide.Count() == 0 ? 0 : rightSide.Max());

                // Writes both widths to the trace output on every call.
                System.Diagnostics.Trace.WriteLine(String.Format("layoutWidthEffective-> {0} -----  layoutWidth-> {1}", layoutWidthEffective, layoutWidth));

                XmlNode objectBounds = node.xmlNodeByXPath("./Bounds");
                if (objectBounds != null)
                {
                    // The width is right minus left and the height is bottom minus top. Each must
                    // be non-negative, because System.Windows.Rect throws ArgumentException for a
                    // negative size.
                    Rect objectRect = new Rect(Left + Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("left")), Top + Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("top")), (Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("right")) - Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("left"))), (Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("bottom")) - Toolbox.TryParseDoubleOrZero(objectBounds.attributeStringForName("top"))));
                    // The layout width used for region detection is the smaller of the two widths.
                    // For example, a declared width of 800 with objects reaching 950 gives a width
                    // of 800. The height is always the effective height.
                    Rect layoutRect = new Rect(0, 0, (layoutWidthEffective > layoutWidth ? layoutWidth : layoutWidthEffective), layoutHeightEffective);

                    // Each row has four cells so it lines up under the header that spans four
                    // columns. Rows with only one measurement pad with two empty cells.
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Left"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.X)));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Right"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.X + objectRect.Width)));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Top"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.Y)));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn("");
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn("");
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Bottom"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.Y + objectRect.Height)));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn("");
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn("");
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Width"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.Width)));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Height"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(String.Format("{0}", objectRect.Height)));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);

                    theColumn = "";
                    // The Region row is written only when the declared layout width rounds to a
                    // non-zero integer. A missing or unparsable width attribute leaves layoutWidth
                    // at 0 and skips the row.
                    if (Convert.ToInt32(layoutWidth) != 0)
                    {
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Region"));
                        // Objects that are not physically on the layout show the phantom-field
                        // note instead of a computed region.
                        if (heirarchyMention == "")
                        {
                            theColumn += StringExtensionSidebar.wrapHTMLInTableColumnTriple(StringExtensionSidebar.style_Content_HTML(determineRegion(layoutRect, objectRect)));
                        }
                        else
                        {
                            theColumn += StringExtensionSidebar.wrapHTMLInTableColumnTriple(StringExtensionSidebar.style_Content_HTML(heirarchyMention));
                        }
                        theColumn += StringExtensionSidebar.wrapHTMLInTableColumn("");
                        htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                    }
                }
                else
                {
                    // With no Bounds child, a single ERROR row is shown in place of the
                    // measurements.
                    var theColumn = "";
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("ERROR"));
                    theColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML("Object Bounds Indeterminable"));
                    htmlString += StringExtensionSidebar.wrapHTMLInTableRow(theColumn);
                }
            }

            if (htmlString != "")
            {
                // The header spans four columns, matching the four cells in every measurement row.
                htmlString = StringExtensionSidebar.wrapHTMLInTable("<tr><th class=\"h2\" colspan=\"4\">" + StringExtensionSidebar.style_H2_HTML("Location / Size") + "</th></tr>" + htmlString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(htmlString);
            }
            return "";
        }

        string determineRegion(Rect layoutRect, Rect objectRect)
        {
            // Nine panes are derived from the layout rectangle. smallerRectHorizontal is called
            // with a count of 3 and indices 0 to 2, and smallerRectVertical is then applied to
            // each result the same way.
            var megaPane01 = smallerRectHorizontal(layoutRect, 3, 0);
            var megaPane02 = smallerRectHorizontal(layoutRect, 3, 1);
            var megaPane03 = smallerRectHorizontal(layoutRect, 3, 2);

            // The first index selects the column (Left, Center, Right in the labels below), and
            // the second selects the row (Upper, Middle, Lower).
            var pane001 = smallerRectVertical(megaPane01, 3, 0);
            var pane002 = smallerRectVertical(megaPane01, 3, 1);
            var pane003 = smallerRectVertical(megaPane01, 3, 2);
            var pane004 = smallerRectVertical(megaPane02, 3, 0);
            var pane005 = smallerRectVertical(megaPane02, 3, 1);
            var pane006 = smallerRectVertical(megaPane02, 3, 2);
            var pane007 = smallerRectVertical(megaPane03, 3, 0);
            var pane008 = smallerRectVertical(megaPane03, 3, 1);
            var pane009 = smallerRectVertical(megaPane03, 3, 2);

            // An object is placed in a pane when its intersection with that pane is at least 20%
            // of the object's area. For example, a 100 × 50 object needs an overlap of at least
            // 1000.
            Double minimumSize = objectRect.Width * objectRect.Height * 0.2;
            // Panes are tested in a fixed order, left column top to bottom, then center, then
            // right. An object that overlaps several panes enough is named after the first one in
            // that order. If the object has zero width or height, minimumSize is 0, so the first
            // pane whose intersection area is at least 0 is returned.
            if (rectIntersectArea(objectRect, pane001) >= minimumSize)
            {
                return "Upper-Left";
            }
            if (rectIntersectArea(objectRect, pane002) >= minimumSize)
            {
                return "Middle-Left";
            }
            if (rectIntersectArea(objectRect, pane003) >= minimumSize)
            {
                return "Lower-Left";
            }

            if (rectIntersectArea(objectRect, pane004) >= minimumSize)
            {
                return "Upper-Center";
            }
            if (rectIntersectArea(objectRect, pane005) >= minimumSize)
            {
                return "Center";
            }
            if (rectIntersectArea(objectRect, pane006) >= minimumSize)
            {
                return "Lower-Center";
            }

            if (rectIntersectArea(objectRect, pane007) >= minimumSize)
            {
                return "Upper-Right";
            }
            if (rectIntersectArea(objectRect, pane008) >= minimumSize)
            {
                return "Middle-Right";
            }
            if (rectIntersectArea(objectRect, pane009) >= minimumSize)
            {
                return "Lower-Right";
            }

            // An object that reaches the threshold in none of the nine panes is reported as
            // "Offscreen Right".
            return "Offscreen Right";
        }
        #endregion
    }
}
