/*
 * Builds the HTML and styled-text fragments that a sidebar shows for a FileMaker DDR export, plus
 * three small Rect helpers for splitting a rectangle and measuring overlap. Each fragment is
 * assembled by plain string or StringBuilder concatenation of StringExtensionSidebar wrappers, so
 * the order of the append calls is the order in which the parts appear on screen. The conditional
 * row helpers return an empty string when their value is empty, which lets callers add them
 * unconditionally and have missing attributes drop out. detailTextForTableField is the largest
 * consumer: it reads one field node and chains those helpers into sections chosen by the field's
 * fieldType. Script triggers, sort orders, join predicates, privilege rules and missing-catalog
 * warnings each get their own builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace PelriTia
{
    internal partial class SidebarGenerator
    {

        /// <summary>
        /// Returns slice number `segment` of `segments` equal vertical strips of theRect, keeping Y
        /// and Height. For example, Rect(10, 20, 100, 50) with segments 4 and segment 2 gives a
        /// width of 100 / 4 = 25 and X = 10 + 25 * 2 = 60, so Rect(60, 20, 25, 50). Segment indexes
        /// 0 to segments - 1 stay inside the source rectangle; larger indexes run past its right
        /// edge. A negative segments count gives a negative width, which the Rect constructor
        /// rejects.
        /// </summary>
        Rect smallerRectHorizontal(Rect theRect, int segments, int segment)
        {
            return new Rect(theRect.X + ((theRect.Width / segments) * segment), theRect.Y, (theRect.Width / segments), theRect.Height);
        }

        /// <summary>
        /// Counterpart of smallerRectHorizontal that slices along Y into horizontal bands and keeps
        /// X and Width. Rect(0, 0, 80, 90) with segments 3 and segment 1 gives a height of 30 and Y
        /// = 0 + 30 * 1 = 30, so Rect(0, 30, 80, 30).
        /// </summary>
        Rect smallerRectVertical(Rect theRect, int segments, int segment)
        {
            return new Rect(theRect.X, theRect.Y + ((theRect.Height / segments) * segment), theRect.Width, (theRect.Height / segments));
        }

        /// <summary>
        /// Returns the area shared by two rectangles, or 0 when they do not overlap. Rect(0, 0, 10,
        /// 10) and Rect(5, 5, 10, 10) intersect in Rect(5, 5, 5, 5), giving 25. Rectangles that
        /// only touch along an edge produce a zero-width intersection and also yield 0.
        /// </summary>
        Double rectIntersectArea(Rect objectRect, Rect rect2)
        {
            // Rect is a struct, so intersecting this local copy leaves the caller's objectRect
            // unchanged.
            Rect rect1 = objectRect;
            rect1.Intersect(rect2);
            // When there is no overlap, Intersect turns the rectangle into Rect.Empty, whose width
            // and height are negative infinity. The IsEmpty check keeps that product from being
            // returned as an area.
            return rect1.IsEmpty ? 0 : rect1.Width * rect1.Height;
        }


        /// <summary>
        /// Produces a five-column Script Triggers table for the item's XML node: a header row of
        /// labels, then one row per Trigger element filled by sidebarSingleScriptTrigger. It
        /// returns an empty string when the item has no node or no triggers, so callers can append
        /// the result without checking.
        /// </summary>
        private string layoutObjectTriggers(BrowserItem currentItem)
        {
            string attribString = "";
            XmlNode itemNode = currentItem.xmlNode;
            // attribString stays empty unless a node with at least one trigger exists, and that
            // emptiness decides the return value further down.
            if (itemNode != null)
            {
                List<XmlNode> arrayNodeList = itemNode.nodeArrayForPath("./ScriptTriggers/Trigger");
                if (arrayNodeList.Count > 0)
                {
                    // The column order here (event, script name, parameter, file, modes) must stay
                    // in step with the column order that sidebarSingleScriptTrigger writes.
                    string rowHTML = "";
                    rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Trigger Event"));
                    rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Script Name"));
                    rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Parameter"));
                    rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("File"));
                    rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Modes"));
                    attribString += StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
                    foreach (XmlNode currentXMLNode in arrayNodeList)
                    {
                        rowHTML = this.sidebarSingleScriptTrigger(currentXMLNode);
                        attribString += StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
                    }
                }
            }
            // Only wrap in a table and document when at least the header row was added. Otherwise
            // the caller would get an empty titled table.
            if (attribString != "")
            {
                // The colspan of 5 makes the H2 title span all five columns; adding or removing a
                // column means changing this number too.
                string tableString = StringExtensionSidebar.wrapHTMLInTable(
                    "<tr><th class=\"h2\" colspan=\"5\">"+
                    StringExtensionSidebar.style_H2_HTML("Script Triggers") +
                    "</th></tr>" +
                    attribString);
                return StringExtensionSidebar.wrapHTMLInHTMLDocument(tableString);
            }
            return "";
        }


        /// <summary>
        /// Formats one privilege-set table rule as styled text using "\r" line breaks: the
        /// underlined rule name, then View, Edit, Create, Delete and Field Access values. View,
        /// Edit and Delete are followed by their starting table occurrence and calculation only
        /// when a Calculation child has text. Create never shows a calculation.
        /// </summary>
        private string outputForBaseTableRule(XmlNode currentNode)
        {
            StringBuilder returnString = new StringBuilder();
            // The "<br>" sits inside the underlined text, so the break comes right after the name.
            returnString.Append((currentNode.xmlStringByXPath("./@name") + "<br>").underlineText());
            returnString.Append("\tView: ".style_Label());
            returnString.Append((currentNode.xmlStringByXPath("./View/@value") + "\r").style_Content());
            // A non-empty Calculation text is what triggers the two extra lines. An element
            // without text is treated the same as an absent one.
            if (currentNode.xmlStringByXPath("./View/Calculation") != "")
            {
                returnString.Append(("Starting from table occurrence: " + currentNode.xmlStringByXPath("./View/Calculation/@table") + "\r").style_Label());
                returnString.Append((currentNode.xmlStringByXPath("./View/Calculation") + "\r").style_Calculation());
            }
            returnString.Append("\tEdit: ".style_Label());
            returnString.Append((currentNode.xmlStringByXPath("./Edit/@value") + "\r").style_Content());
            if (currentNode.xmlStringByXPath("./Edit/Calculation") != "")
            {
                returnString.Append(("Starting from table occurrence: " + currentNode.xmlStringByXPath("./Edit/Calculation/@table") + "\r").style_Label());
                returnString.Append((currentNode.xmlStringByXPath("./Edit/Calculation") + "\r").style_Calculation());
            }
            // Create is the one action with no calculation check here, so it always renders as a
            // single value line.
            returnString.Append("\tCreate: ".style_Label());
            returnString.Append((currentNode.xmlStringByXPath("./Create/@value") + "\r").style_Content());
            returnString.Append("\tDelete: ".style_Label());
            returnString.Append((currentNode.xmlStringByXPath("./Delete/@value") + "\r").style_Content());
            if (currentNode.xmlStringByXPath("./Delete/Calculation") != "")
            {
                returnString.Append(("Starting from table occurrence: " + currentNode.xmlStringByXPath("./Delete/Calculation/@table") + "\r").style_Label());
                returnString.Append((currentNode.xmlStringByXPath("./Delete/Calculation") + "\r").style_Calculation());
            }
            returnString.Append("\tField Access: ".style_Label());
            returnString.Append((currentNode.xmlStringByXPath("./FieldAccess/@value") + "\r").style_Content());
            // Each listed field becomes one line that is indented by two tabs, with its access
            // restriction in brackets. An empty FieldList adds nothing after the Field Access
            // line.
            List<XmlNode> fieldListNodeList = currentNode.nodeArrayForPath("./FieldAccess/FieldList/Field");
            foreach (XmlNode currentField in fieldListNodeList)
            {
                returnString.Append(("\t\t" + currentField.xmlStringByXPath("./@name") + "  ").style_Content());
                returnString.Append(("[" + currentField.xmlStringByXPath("./@accessRestriction") + "]\r").style_Label());
            }

            return returnString.ToString();
        }


        #region Generic HTML Tag-Level Wrapping Functions

        /// <summary>
        /// Builds a complete HTML document that holds only a one-cell H2 header table.
        /// detailTextForTableField uses it as a section heading between styled-text blocks.
        /// </summary>
        private string header2SectionOnlyHTMLTable(string title)
        {
            return StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML(title))));
        }

        /// <summary>
        /// Builds a one-line description of a sort rule: the field, a direction marker, and
        /// optional SUMMARY and LANGUAGE suffixes. For example, a field named Date in table
        /// Invoices with type Descending and language English yields "Invoices::Date", then the
        /// DownRight arrow padded with spaces, then "LANGUAGE:English ".
        /// </summary>
        private string buildSortOrderLine(XmlNode sortNode, bool suppressTable)
        {
            string tableAndField;
            // When suppressTable is true, only the field name is shown, without the "table::"
            // prefix.
            if (suppressTable)
            {
                tableAndField = sortNode.xmlStringByXPath("./PrimaryField/Field/@name");
            }
            else
            {
                tableAndField = sortNode.xmlStringByXPath("./PrimaryField/Field/@table") + "::" + sortNode.xmlStringByXPath("./PrimaryField/Field/@name");
            }
            string summaryField = sortNode.xmlStringByXPath("./SummaryField/Field/@name");
            string languageOverride = sortNode.xmlStringByXPath("./OverrideLanguage/@language");
            string orderType = sortNode.attributeStringForName("type");
            string orderText = "";
            // The type attribute is matched exactly. Any spelling other than the three cases below
            // falls through to "[UNKNOWN] ".
            switch (orderType)
            {
                case "Ascending":
                    orderText = " "+DisplayArrows.UpRight+" ";
                    break;
                case "Descending":
                    orderText = " "+DisplayArrows.DownRight+" ";
                    break;
                case "Custom":
                    string valueList = sortNode.xmlStringByXPath("./ValueList/@name");
                    orderText = " (list:" + valueList + ") ";
                    break;
                // Unlike the other branches, this marker has no leading space, so it follows the
                // field name directly.
                default:
                    orderText = "[UNKNOWN] ";
                    break;
            }
            // Each optional suffix is added only when its attribute text is non-empty, and each
            // ends with a space so several suffixes stay separated.
            return tableAndField + orderText + (summaryField == "" ? "" : "SUMMARY:" + summaryField + " ") + (languageOverride == "" ? "" : "LANGUAGE:" + languageOverride + " ");
        }
        /// <summary>
        /// Maps a relationship predicate type name to the symbol drawn between the joined fields.
        /// Matching is exact and case-sensitive: "Equal" gives "=", and "equal" or any other string
        /// gives "[UNKNOWN]". The empty-string prefix on each label leaves it equal to the bare
        /// word.
        /// </summary>
        private string remapJoinPredicateType(string type)
        {
            switch (type)
            {
                case "" + "Equal":
                    return "=";
                case "" + "NotEqual":
                    return "≠";
                case "" + "LessThan":
                    return "<";
                case "" + "LessThanOrEqualTo":
                    return "≤";
                case "" + "GreaterThan":
                    return ">";
                case "" + "GreaterThanOrEqualTo":
                    return "≥";
                case "" + "CartesianProduct":
                    return "x";
                default:
                    return "[UNKNOWN]";
            }
        }

        /// <summary>
        /// Builds one table row for a single Trigger element. Its five columns follow the header
        /// order in layoutObjectTriggers, and the last column lists the modes the trigger runs in.
        /// </summary>
        private string sidebarSingleScriptTrigger(XmlNode currentTriggerNode)
        {
            string attribString = "";
            string triggerEvent = currentTriggerNode.attributeStringForName("event");
            string triggerMode = currentTriggerNode.attributeStringForName("triggerFlags");
            List<string> modeList = new List<string>();
            // triggerFlags is read as a bit set: 1 means Browse, 2 means Find and 4 means Preview.
            // For example, "5" (binary 101) yields Browse and Preview, and "0" yields an empty
            // mode column. A value that is not a decimal integer makes Int32.Parse throw, and that
            // exception escapes through layoutObjectTriggers.
            if ((Int32.Parse(triggerMode) & (int)0b0001) > 0)
            {
                modeList.Add("Browse");
            }
            if ((Int32.Parse(triggerMode) & (int)0b0010) > 0)
            {
                modeList.Add("Find");
            }
            if ((Int32.Parse(triggerMode) & (int)0b0100) > 0)
            {
                modeList.Add("Preview");
            }
            string scriptName = currentTriggerNode.xmlStringByXPath("./Script/@name");
            string scriptFile = currentTriggerNode.xmlStringByXPath("./Script/@fromFile");
            string scriptParameter = currentTriggerNode.xmlStringByXPath("./Script/@Parameter");
            string rowHTML = "";
            // Modes are joined with "\r", so each active mode appears on its own line inside the
            // single Modes cell.
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(triggerEvent));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(scriptName));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(scriptParameter));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(scriptFile));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(modeList.joinWithSeparator("\r")));
            attribString += StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            return attribString;
        }

        /// <summary>
        /// Checks every document in the item's query controller for the catalog sections that the
        /// requested data types need. It returns a WARNING block that lists, for each incomplete
        /// file, which data is missing. When every file has everything, it returns an empty string
        /// so callers can append the result unconditionally.
        /// </summary>
        private string sidebarWarningForMissingElements(BrowserItem item, List<string> dataTypes)
        {
            StringBuilder returnString = new StringBuilder();
            StringBuilder missingString = new StringBuilder();
            // The node list comes from the controller and is walked once per call; each entry
            // represents one DDR document.
            List<XmlNode> queryList = item.queryController?.documentNodeList();
            Boolean anyMissing = false;
            // anyMissing collects the result across all documents, and missingString collects the
            // per-file lines that are printed only if anyMissing ends up true.
            foreach (XmlNode node in queryList)
            {
                Boolean isMissing = false;
                // For example, dataTypes ["Script", "Layout"] against a file that lacks both
                // catalogs adds the file name line once, then "Missing Script data" and "Missing
                // Layout data" on separate lines.
                foreach (string dataType in dataTypes)
                {
                    switch (dataType)
                    {
                        case "Field":
                            // The paths start at "/", so each check concerns the whole DDR
                            // document that the node belongs to. A zero count means the export
                            // left that catalog out. Field data is judged by BaseTableCatalog, and
                            // Relationship data by RelationshipGraph.
                            if (node.nodeArrayForPath("/FMPReport/File/BaseTableCatalog").Count == 0)
                            {
                                // isMissing is reset for each document, so the file name heading
                                // is written only before that file's first missing entry, not once
                                // per missing type.
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing "+ dataType + " data\r"));
                            }
                            break;
                        case "Custom Menu":
                            if (node.nodeArrayForPath("/FMPReport/File/CustomMenuCatalog").Count == 0)
                            {
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing " + dataType + " data\r"));
                            }
                            break;
                        case "Script":
                            if (node.nodeArrayForPath("/FMPReport/File/ScriptCatalog").Count == 0)
                            {
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing " + dataType + " data\r"));
                            }
                            break;
                        case "Layout":
                            if (node.nodeArrayForPath("/FMPReport/File/LayoutCatalog").Count == 0)
                            {
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing " + dataType + " data\r"));
                            }
                            break;
                        case "Relationship":
                            if (node.nodeArrayForPath("/FMPReport/File/RelationshipGraph").Count == 0)
                            {
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing " + dataType + " data\r"));
                            }
                            break;
                        case "Value List":
                            if (node.nodeArrayForPath("/FMPReport/File/ValueListCatalog").Count == 0)
                            {
                                if (!isMissing)
                                {
                                    missingString.Append(StringExtensionSidebar.normalText("\t" + node.xmlStringByXPath("/FMPReport/File/@name") + "\r"));
                                    isMissing = true;
                                }
                                missingString.Append(StringExtensionSidebar.normalText("\t\tMissing " + dataType + " data\r"));
                            }
                            break;
                        // A data type with no case here is logged to Trace and otherwise ignored.
                        // It can never mark a file as missing.
                        default:
                            System.Diagnostics.Trace.WriteLine("Attempted to sidebarWarningForMissingElements for an unexpected data type ('" + dataType + "')");
                            break;
                    }
                }
                if (isMissing)
                {
                    anyMissing = true;
                }
            }
            // The explanatory header and text go before the collected per-file lines, and only
            // when at least one file lacked something.
            if (anyMissing)
            {
                returnString.Append(StringExtensionSidebar.normalText("\r"));
                returnString.Append(this.header1SectionOnlyHTMLTable("WARNING!"));
                returnString.Append(StringExtensionSidebar.normalText("The following provided database DDR files are missing information critical to generating a complete and valid answer to this query.  If you want a more complete response, please provide the requested information when re-exporting the DDR.\r\r"));
                returnString.Append(missingString);
            }
            return returnString.ToString();
        }

        /// <summary>
        /// Reads xPath from node and returns a label/value table row, or an empty string when the
        /// XPath yields empty text. The value gets a trailing "\r" before styling.
        /// </summary>
        private string conditionalHTMLTableRowFromRowData(XmlNode node, string xPath, string label)
        {
            string value = node.xmlStringByXPath(xPath);
            string rowHTML = "";
            // Skipping empty values is what lets detailTextForTableField list many optional
            // attributes and show only those present.
            if (value != "")
            {
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(value + "\r"));
                rowHTML = StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            }
            return rowHTML;
        }

        /// <summary>
        /// Like conditionalHTMLTableRowFromLabelAndContent, but passes content to
        /// style_Content_HTML_preEncoded for content the caller has already encoded.
        /// </summary>
        private string conditionalHTMLTableRowFromLabelAndContentPreEncoded(string label, string content)
        {
            string rowHTML = "";
            // A null content is not equal to "", so it still produces a row; the ?? below then
            // turns it into an empty cell. Only the exact empty string suppresses the row, and the
            // same holds for the other conditional helpers.
            if (content != "") 
            {
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML_preEncoded(content ?? ""));
                rowHTML = StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            }
            return rowHTML;
        }

        /// <summary>
        /// Emits a label row whose value cell is styled with style_Calculation, or nothing when
        /// content is the empty string.
        /// </summary>
        private string conditionalHTMLTableRowFromLabelAndCalculation(string label, string content)
        {
            string rowHTML = "";
            if (content != "")
            {
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Calculation(content ?? ""));
                rowHTML = StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            }
            return rowHTML;
        }

        /// <summary>
        /// Always emits a row even when content is empty or null (null becomes ""). Use this where
        /// the label must appear regardless of value.
        /// </summary>
        private string constantHTMLTableRowFromLabelAndCalculation(string label, string content)
        {
            string rowHTML = "";
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Calculation(content ?? ""));
            return StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
        }

        /// <summary>
        /// Same as the calculation variant, but the value cell goes through
        /// wrapHTMLInTableColumn_Security instead of the plain column wrapper.
        /// </summary>
        private string conditionalHTMLTableRowFromLabelAndSecurity(string label, string content)
        {
            string rowHTML = "";
            if (content != "")
            {
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn_Security(StringExtensionSidebar.style_Calculation(content ?? ""));
                rowHTML = StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            }
            return rowHTML;
        }

        /// <summary>
        /// Standard label/content row builder that returns an empty string for "" content. It is
        /// used throughout detailTextForTableField for derived values that are not read directly
        /// from an XPath.
        /// </summary>
        private string conditionalHTMLTableRowFromLabelAndContent(string label, string content)
        {
            string rowHTML = "";
            if (content != "")
            {
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
                rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(content ?? ""));
                rowHTML = StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
            }
            return rowHTML;
        }

        /// <summary>
        /// Unconditional version of conditionalHTMLTableRowFromLabelAndContent: it always returns a
        /// row, with null content rendered as an empty cell.
        /// </summary>
        private string constantHTMLTableRowFromLabelAndContent(string label, string content)
        {
            string rowHTML = "";
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(label));
            rowHTML += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(content ?? ""));
            return StringExtensionSidebar.wrapHTMLInTableRow(rowHTML);
        }

        /// <summary>
        /// H1 counterpart of header2SectionOnlyHTMLTable. It yields a standalone HTML document
        /// holding only the title header, as used for the WARNING heading.
        /// </summary>
        private string header1SectionOnlyHTMLTable(string title)
        {
            return StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML(title))));
        }

        /// <summary>
        /// Builds a document with an H1 title and one label/count row. The count is formatted with
        /// String.Format and is never empty, so the row always appears: a count of 0 still shows
        /// "0". Null title or label become empty strings.
        /// </summary>
        private string header1SectionWithCount(string title, string label, int count)
        {
            return StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(
                StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML(title ?? "")) + 
                conditionalHTMLTableRowFromLabelAndContent(label ?? "", String.Format("{0}", count))));
        }

        /// <summary>
        /// Assembles the full detail view of one base-table field node as a sequence of HTML
        /// documents and styled-text runs. The attribute table always comes first. A Calculation
        /// section appears when the field has calculation text. Auto-Enter and Validation appear
        /// for any non-empty fieldType other than Summary and Calculated, and the max-length and
        /// custom-message lines always follow. Storage is shown for any non-empty fieldType except
        /// Summary, Summary Info only for Summary, and Furigana only when the AutoEnter furigana
        /// flag is "True".
        /// </summary>
        private string detailTextForTableField(XmlNode node)
        {
            StringBuilder returnString = new StringBuilder();

            string attribString;

            // fieldType, dataType and shadowType drive both the derived type rows and the choice
            // of sections below.
            string fieldType = node.xmlStringByXPath("./@fieldType");
            string dataType = node.xmlStringByXPath("./@dataType");
            _ = FileMakerSpecificLogicData.fileMakerMetaFieldType(dataType, fieldType);
            string shadowType = node.xmlStringByXPath("./@shadowType");

            string horizontalDividerHTML = hr();

            XmlNode? fieldNode = node;

            // The summary table: the table name comes from the grandparent of the field node
            // ("./../../@name"). Rows whose values are empty drop out.
            attribString = "";
            attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./../../@name", "TABLE NAME:");
            attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./@name", "FIELD NAME:");
            attribString += conditionalHTMLTableRowFromLabelAndContent("FMP Field Type:", FileMakerSpecificLogicData.fileMakerMetaFieldType(dataType, fieldType));
            attribString += conditionalHTMLTableRowFromLabelAndContent("Field Type:", FileMakerSpecificLogicData.fileMakerBaseFieldType(fieldType, shadowType));
            attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./@dataType", "Secondary Field Type:");
            attribString += conditionalHTMLTableRowFromRowDataBoolean(fieldNode, "./Storage/@global", "Global");
            attribString += conditionalHTMLTableRowFromRowDataBoolean(fieldNode, "./Storage/@storeCalculationResults", "Stored Calculation");
            attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Comment", "Comment:");

            // The finished rows become a complete HTML document before any styled text is appended
            // after it.
            attribString = StringExtensionSidebar.wrapHTMLInTable(attribString);
            returnString.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(attribString));

            // Section order follows the append order: calculation first, then auto-enter,
            // validation, storage, summary and furigana.
            string calculation = node.xmlStringByXPath("./Calculation");
            if (calculation != "")
            {
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(header2SectionOnlyHTMLTable("Calculation"));
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                string calcTable = node.xmlStringByXPath("./Calculation/@table");
                // A calculation without a table attribute shows an error text in place of the
                // context table name, so the gap is visible instead of silently blank.
                returnString.Append(this.conditionalAttributedStringFromWrapperData(calcTable=="" ? "ERROR: Missing Context Table Occurrence" : calcTable, "Base Table Occurrence:\t"));
                returnString.Append(StringExtensionSidebar.style_Label("Calculation Definition:\r"));
                returnString.Append((calculation + "\r").style_Calculation());
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(conditionalAttributedStringFromRowData(fieldNode, "./AutoEnter/@alwaysEvaluate", "Always Evaluate:\t"));
                returnString.Append(horizontalDividerHTML);
            }
                
            // For example, a "Calculated" field skips Auto-Enter and Validation but still reaches
            // Storage, while a "Summary" field skips all three and gets Summary Info instead. A
            // field with an empty fieldType gets none of these sections.
            if (fieldType != "" && fieldType!="Summary" && fieldType!="Calculated") 
            {
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(header2SectionOnlyHTMLTable("Auto-Enter"));
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./AutoEnter/@value", "Auto-Enter Type:\t"));
                returnString.Append(attributedStringForAutoEnterSerial(fieldNode));
                // The constant block is shown whenever ConstantData has text. The @constant flag
                // only adds "(DISABLED)" when it is not exactly "True".
                string? constantEnabled = fieldNode != null ? fieldNode.xmlStringByXPath("./AutoEnter/@constant") : null;
                string? constant = fieldNode != null ? fieldNode.xmlStringByXPath("./AutoEnter/ConstantData") : null;
                if (constant != "")
                {
                    returnString.Append(StringExtensionSidebar.style_Label("Auto-Entry Constant"));
                    if (constantEnabled != "True")
                    {
                        returnString.Append(StringExtensionSidebar.style_Content("(DISABLED)"));
                    }
                    returnString.Append(StringExtensionSidebar.style_Label(":\t"));
                    returnString.Append((constant + "\r").style_Calculation());
                    returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                }
                // Same pattern as the constant: the presence of Calculation text decides whether
                // the block is shown, and the @calculation flag only marks it disabled.
                string? enabled = fieldNode != null ? fieldNode.xmlStringByXPath("./AutoEnter/@calculation") : null;
                string? autoEnterCalculation = fieldNode != null ? fieldNode.xmlStringByXPath("./AutoEnter/Calculation") : null;
                // Inside this block the context table, the DISABLED marker, the calculation text
                // and the two AutoEnter flags are written in that order.
                if (autoEnterCalculation != "")
                {
                    
                    string calcTable = fieldNode.xmlStringByXPath("./AutoEnter/Calculation/@table");
                    returnString.Append(this.conditionalAttributedStringFromWrapperData(calcTable == "" ? "ERROR: Missing Context Table Occurrence" : calcTable, "Auto-Entry Calculation Base Table:\t"));
                    returnString.Append(StringExtensionSidebar.style_Label("Auto-Entry Calculation: "));
                    if (enabled != "True")
                    {
                        returnString.Append(StringExtensionSidebar.style_Content("(DISABLED) "));
                    }
                    returnString.Append(("\r" + autoEnterCalculation + "\r").style_Calculation());
                    returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                    returnString.Append(conditionalAttributedStringFromRowData(fieldNode, "./AutoEnter/@alwaysEvaluate", "Always Evaluate:\t"));
                    returnString.Append(conditionalAttributedStringFromRowData(fieldNode, "./AutoEnter/@overwriteExistingValue", "Overwrite Existing:\t"));
                }
                // Lookup details and the divider always close the Auto-Enter section, even when no
                // auto-enter option was set.
                returnString.Append(this.attributedStringForAutoEnterLookup(fieldNode));
                returnString.Append(horizontalDividerHTML);
                // The allowEditing value is passed through StringExtension.fmpTrueFalseInverted
                // before the boolean helper decides whether to show "Prohibit Modification".
                returnString.Append(this.conditionalAttributedStringFromWrapperDataBoolean(StringExtension.fmpTrueFalseInverted(fieldNode.xmlStringByXPath("./AutoEnter/@allowEditing")), "Prohibit Modification\r"));
            }



            // This uses the same fieldType test as Auto-Enter, so the two sections always appear
            // or are skipped together.
            if (fieldType != "" && fieldType!="Summary" && fieldType!="Calculated") 
            {
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(header2SectionOnlyHTMLTable("Validation"));
                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/@type", "Validate Data In This Field:\t"));
                // StrictValidation is likewise passed through fmpTrueFalseInverted before the
                // boolean helper decides whether to show "Allow User To Override Validation".
                returnString.Append(this.conditionalAttributedStringFromWrapperDataBoolean(StringExtension.fmpTrueFalseInverted(fieldNode.xmlStringByXPath("./Validation/StrictValidation/@value")), "Allow User To Override Validation\r"));
                returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/StrictDataType/@value", "Strict Data Type:\t"));
                returnString.Append(this.conditionalAttributedStringFromRowDataBoolean(fieldNode, "./Validation/NotEmpty/@value", "Not Empty\r"));
                returnString.Append(this.conditionalAttributedStringFromRowDataBoolean(fieldNode, "./Validation/Unique/@value", "Unique\r"));
                returnString.Append(this.conditionalAttributedStringFromRowDataBoolean(fieldNode, "./Validation/Existing/@value", "Existing\r"));
                // The value-list block needs both the @valuelist flag and a ValueList name to have
                // text. A flag other than "True" adds " (DISABLED)" before the name.
                string? validationValueList = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/@valuelist") : null;
                string? validationValueListSource = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/ValueList/@name") : null;
                if (validationValueList != "" && validationValueListSource != "" && validationValueList != "")
                {
                    returnString.Append(StringExtensionSidebar.style_Label("Validate by ValueList"));
                    if (validationValueList != "True")
                    {
                        returnString.Append(StringExtensionSidebar.style_Content(" (DISABLED)"));
                    }
                    returnString.Append(StringExtensionSidebar.style_Label(": "));
                    returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/ValueList/@name", ""));
                }
                string? rangeFrom = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/Range/@from") : null;
                string? rangeTo = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/Range/@to") : null;
                // A range line is written when either bound has text. A missing bound leaves its
                // slot empty, because the row helpers return nothing for empty values.
                if (rangeFrom != "" || rangeTo != "")
                {
                    returnString.Append(StringExtensionSidebar.style_Label("Validate by Range from: "));
                    returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/Range/@from", ""));
                    returnString.Append(StringExtensionSidebar.style_Label("\t\tTo: "));
                    returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "Validation/Range/@to", ""));
                }
                // The validation calculation block follows the auto-enter pattern: Calculation
                // text decides whether it appears, and the @calculation flag only adds
                // "(DISABLED)".
                string? validationEnabled = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/@calculation") : null;
                string? validationCalculation = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/Calculation") : null;
                if (validationCalculation != "")
                {
                    string calcTable = fieldNode.xmlStringByXPath("./Validation/Calculation/@table");
                    returnString.Append(this.conditionalAttributedStringFromWrapperData(calcTable=="" ? "ERROR: Missing Context Table Occurrence" : calcTable, "Validation Calculation Base Table:\t"));
                    returnString.Append(StringExtensionSidebar.style_Label("Calculation Definition: "));
                    if (validationEnabled != "True")
                    {
                        returnString.Append(StringExtensionSidebar.style_Content("(DISABLED) "));
                    }
                    returnString.Append(("\r" + validationCalculation + "\r").style_Calculation());
                    returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                    returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/@alwaysValidateCalculation", "Always Validate?:\t"));
                }
            }
            // The max-length line and the custom message below sit outside the fieldType check, so
            // they are considered for every field, including Summary and Calculated ones.
            returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/MaxDataLength/@value", "Maximum Number of Characters:\t"));
            returnString.Append(horizontalDividerHTML);            
            // Two message sources are checked. A calculated message takes precedence when both the
            // @message flag and MessageCalculation have text; otherwise the plain ErrorMessage
            // text is shown if the flag and message are non-empty.
            string? messageEnabled = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/@message") : null;
            string? message = fieldNode != null ? fieldNode.xmlStringByXPath("./Validation/ErrorMessage") : null;
            string messageCalculation = fieldNode.xmlStringByXPath("./Validation/MessageCalculation/Calculation");
            // When the flag is set but MessageCalculation is empty, control falls to the else-if
            // branch, which shows the static ErrorMessage instead.
            if (messageEnabled != "" && messageCalculation != "") {
                if (messageEnabled != "")
                {
                    returnString.Append(StringExtensionSidebar.style_Content("Display Custom Message If Validation Fails"));
                    if (messageEnabled != "True")
                    {
                        returnString.Append(StringExtensionSidebar.style_Content(" (DISABLED)"));
                    }
                    returnString.Append(StringExtensionSidebar.style_Content(":\r"));
                    returnString.Append(("\r" + messageCalculation + "\r").style_Calculation());
                }
            }
            else if (messageEnabled != "" && message != "" && messageEnabled != "") {
                // The static message path uses the same "(DISABLED)" rule as the calculated one:
                // any flag value other than "True" marks it disabled.
                returnString.Append(StringExtensionSidebar.style_Content("Display Custom Message If Validation Fails"));
                if (messageEnabled != "True")
                {
                    returnString.Append(StringExtensionSidebar.style_Content(" (DISABLED)"));
                }
                returnString.Append(StringExtensionSidebar.style_Content(":\r"));
                returnString.Append(this.conditionalAttributedStringFromRowData(fieldNode, "./Validation/ErrorMessage", ""));
            }

            // Storage Options
            if (fieldType != "" && fieldType != "Summary")
            {
                // attribString is reused as a fresh accumulator for the Storage table; it starts
                // with an H2 header row inside the table instead of a separate header document.
                attribString = "";
                attribString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Storage"));

                // Repetition rows and container rows come from the helpers called here; each
                // helper's rows are placed at the point in the table where it is called.
                attribString += this.htmlTableRowsForStorageRepetitions(fieldNode);

                attribString += conditionalHTMLTableRowFromRowDataBoolean(fieldNode, "./Storage/@global", "Global\r");
                attribString += conditionalHTMLTableRowFromRowDataBoolean(fieldNode, "./Storage/@storeCalculationResults", "Stored Calculation\r");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Storage/@index", "Index Type:\t");

                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Storage/@autoIndex", "Auto-Index?:\t");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Storage/@indexLanguage", "Index Language:\t");

                 attribString += htmlTableRowsForStorageContainers(fieldNode);

                 attribString = StringExtensionSidebar.wrapHTMLInTable(attribString);

                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(attribString));
            }

            // Summary fields get their own table of summary operation settings in place of the
            // Storage section they were excluded from above.
            if (fieldType == "Summary")
            {
                attribString = "";
                attribString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Summary Info"));
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./SummaryInfo/@operation", "Summary Operation:");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./SummaryInfo/SummaryField/Field/@name", "Summarize Field:");
                attribString += conditionalHTMLTableRowFromRowDataBoolean(fieldNode, "./SummaryInfo/@restartForEachSortedGroup", "Restart For Each Sorted Group");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./SummaryInfo/@summarizeRepetition", "Summarize Repetitions:");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./SummaryInfo/AdditionalField/@table", "Group/Weight by Table Occurrence:");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./SummaryInfo/AdditionalField/@name", "Group/Weight by Field:");
                attribString = StringExtensionSidebar.wrapHTMLInTable(attribString);

                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(attribString));
            }

            // With a null node the null-conditional yields null, which is not "True", so the
            // section is skipped. Only an exact "True" shows the Furigana target and input mode.
            if (node?.xmlStringByXPath("./AutoEnter/@furigana") == "True")
            {
                attribString = "";
                attribString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Furigana"));
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Furigana/Field/@baseTable", "Target Field Table:");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Furigana/Field/@name", "Target Field Name:");
                attribString += conditionalHTMLTableRowFromRowData(fieldNode, "./Furigana/@inputMode", "Input Mode:");
                attribString = StringExtensionSidebar.wrapHTMLInTable(attribString);

                returnString.Append(StringExtensionSidebar.style_Normal("\r"));
                returnString.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(attribString));

            }
                        
            // The result concatenates several complete HTML documents and styled-text runs in the
            // order they were appended.
            return returnString.ToString();
        }

        #endregion
    }
}
