/*
 * Turns a field's XML description into sidebar text in two styles: HTML table rows for container
 * storage, repetitions and flag labels, and styled label/content runs for auto-enter lookup and
 * serial settings. Each builder reads the node by XPath and returns an empty string when the data
 * it needs is absent, so callers can concatenate every result without checking. The small row and
 * run helpers near the end are the shared building blocks that the larger builders call
 * repeatedly, and no state is kept between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.IO;
using Newtonsoft.Json;

namespace PelriTia
{
    partial class SidebarGenerator
    {

        /// <summary>
        /// Only fields whose dataType is Binary produce rows; any other type returns an empty
        /// string. A non-empty Remote type attribute selects the external branch, and otherwise the
        /// field is reported as embedded.
        /// </summary>
        private string htmlTableRowsForStorageContainers(XmlNode node)
        {
            string processedText = "";
            if (node.xmlStringByXPath("./@dataType") == "Binary")
            {
                // External
                if (node.xmlStringByXPath("./Storage/Remote/@type") != "")
                {
                    processedText += StringExtensionSidebar.wrapHTMLInTableRow(StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Content_HTML("External Container Storage")));
                    string withFewerFolders = node.xmlStringByXPath("./Storage/Remote/@withFewerFolders");
                    processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/Remote/@withFewerFolders", "With fewer folders:");
                    if (withFewerFolders == "True")
                    {
                    
                        // Might deserve a warning about Min Allowed Vers...
                        XmlNode optionsNode = node.xmlNodeByXPath("/FMPReport/File/Options");
                        if (optionsNode != null)
                        {
                            // Example: a minimum allowed version of 19.0 is below 21.1, so a
                            // warning row is added; a version of 21.1 or higher adds nothing.
                            double minAllowed = StringExtension.castToDouble(optionsNode.xmlStringByXPath("./OnOpen/MinimumAllowedVersion/@name"));
                            string warning = (minAllowed < 21.1) ? "\"With fewer folders\" is only supported in FileManager Pro 21.1 or later" : "";
                            if (minAllowed < 21.1)
                            {
                                warning = "\"With fewer folders\" is only supported in FileMaker Pro 21.1 or later, while the Minimim Allowed Version is less than 21.1. This may cause issues with opening the file.";
                                processedText += constantHTMLTableRowFromLabelAndContent("Warning:", warning);
                            }
                            
                        }

                    }
                    
                    // These rows come after any warning row, and each one is skipped when its
                    // attribute or element is empty.
                    processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/Remote/@type", "External Storage Type:");
                    processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/Remote/@relativeTo", "Relative To:");
                    processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/Remote/Location/Calculation/@table", "External Path Table:");
                    processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/Remote/Location/Calculation", "External Path Calculation:");
                }
                else
                {
                    processedText += StringExtensionSidebar.wrapHTMLInTableRow(StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Content_HTML("Embedded Container Storage" + "\r")));
                }
            }
            return processedText;
        }

        /// <summary>
        /// Emits one full-width row holding just the label when the value at xPath is exactly
        /// "True"; "true", "False" or a missing value yield an empty string.
        /// </summary>
        private string conditionalHTMLTableRowFromRowDataBoolean(XmlNode node, string xPath, string label)
        {
            string processedText = "";
            if(node.xmlStringByXPath(xPath) == "True")
            {
                processedText += StringExtensionSidebar.wrapHTMLInTableRow(StringExtensionSidebar.wrapHTMLInTableColumnDouble(StringExtensionSidebar.style_Content_HTML(label)));
            }
            return processedText;
        }

        /// <summary>
        /// A missing maxRepetition or a value of "1" means a single-value field and yields nothing;
        /// a value of "5" yields a Repetitions row showing 5.
        /// </summary>
        private string htmlTableRowsForStorageRepetitions(XmlNode node)
        {
            string processedText = "";
            string repString = node.xmlStringByXPath("./Storage/@maxRepetition");
            if (repString != "" && repString != "1")
            {
                processedText += conditionalHTMLTableRowFromRowData(node, "./Storage/@maxRepetition", "Repetitions:\t");
            }
            return processedText;
        }

        /// <summary>
        /// Output appears only when a Lookup element exists. The lookup attribute decides only
        /// whether the heading is marked disabled, so the settings of a switched-off lookup are
        /// still listed.
        /// </summary>
        private string attributedStringForAutoEnterLookup(XmlNode node)
        {
            StringBuilder processedText = new StringBuilder();
            string lookup = node.xmlStringByXPath("./AutoEnter/@lookup");

            if (node.xmlNodeByXPath("./AutoEnter/Lookup") != null)
            {
                if (lookup == "True")
                {
                    processedText.Append(StringExtensionSidebar.style_H3("Lookup:"));
                }
                else
                {
                    processedText.Append(StringExtensionSidebar.style_H3("Lookup:") + StringExtensionSidebar.style_Content(" (DISABLED)"));
                }
                processedText.Append(StringExtensionSidebar.style_Normal("\r"));
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/Table/@name", "\tStarting With:\t"));

                // An enabled lookup with field id "0" is shown as a broken reference instead of
                // the stored table and field names. A disabled lookup with id "0" falls to the
                // else branch and prints the stored names.
                if ((lookup == "True") && (node.xmlStringByXPath("./AutoEnter/Lookup/Field/@id") == "0"))
                {
                    processedText.Append(conditionalAttributedStringFromWrapperData("[FIELD REFERENCE BROKEN]", "\tLookup From:\t"));
                    processedText.Append(conditionalAttributedStringFromWrapperData("[FIELD REFERENCE BROKEN]", "\tCopy Value From:\t"));
                }
                else
                {
                    processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/Field/@table", "\tLookup From:\t"));
                    processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/Field/@name", "\tCopy Value From:\t"));
                }
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/CopyEmptyContent/@value", "\tCopy If Empty?:\t"));
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/NoMatchCopyOption/@value", "\tNo Match Copy Option:\t"));
                // The two leading tabs indent this line one level deeper than the lines above it.
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Lookup/CopyConstantValue", "\t\tUse Constant:\t"));
            }
            return processedText.ToString();
        }

        private string attributedStringForAutoEnterSerial(XmlNode node)
        {
            StringBuilder processedText = new StringBuilder();
            // The generate attribute gates the whole block: without it, nextValue and increment
            // are not shown even if present.
            if (node.xmlStringByXPath("./AutoEnter/Serial/@generate") != "")
            {
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Serial/@generate", "Serial:\tGenerate:\t"));
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Serial/@nextValue", "\t\tNext Value:\t"));
                processedText.Append(conditionalAttributedStringFromRowData(node, "./AutoEnter/Serial/@increment", "\t\tIncrement:\t"));
            }
            return processedText.ToString();
        }

        /// <summary>
        /// Unlike the row variants, this writes only the styled label with no label/content split
        /// and no line break, so the caller must supply separators.
        /// </summary>
        private string conditionalAttributedStringFromWrapperDataBoolean(string theValue, string label)
        {
            string processedText = "";
            if (theValue == "True")
            {
                processedText = StringExtensionSidebar.style_Content(label);
            }
            return processedText;
        }
            /// <summary>
            /// Makes the same "True" test as the wrapper variant but reads the value from the node
            /// by XPath; the label is styled as content, not as a label.
            /// </summary>
            private string conditionalAttributedStringFromRowDataBoolean(XmlNode node, string xPath, string label)
        {
            StringBuilder processedText = new StringBuilder();
            if (node.xmlStringByXPath(xPath) == "True")
            {
                processedText.Append(StringExtensionSidebar.style_Content(label));
            }
            return processedText.ToString();
        }

        /// <summary>
        /// Core building block: a non-empty value becomes a styled label followed by styled content
        /// ending in a carriage return, so consecutive calls stack as separate lines, while an
        /// empty value contributes nothing.
        /// </summary>
        private string conditionalAttributedStringFromRowData(XmlNode node, string xPath, string label)
        {
            StringBuilder processedText = new StringBuilder();
            string theValue = node.xmlStringByXPath(xPath);
            if (theValue != "")
            {
                processedText.Append(StringExtensionSidebar.style_Label(label));
                processedText.Append(StringExtensionSidebar.style_Content(theValue + "\r"));
            }
            return processedText.ToString();
        }

        /// <summary>
        /// Wraps a header cell holding a pre-encoded space in a table inside its own HTML document,
        /// so the result stands alone rather than joining the surrounding rows.
        /// </summary>
        private string hr()
        {
            return StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader3(StringExtensionSidebar.style_Content_HTML_preEncoded(" "))));
        }

        /// <summary>
        /// Gives the same output shape as the row-data version but takes the value directly, which
        /// lets callers show fixed text such as the broken-reference placeholder.
        /// </summary>
        private string conditionalAttributedStringFromWrapperData(string theValue, string label)
        {
            StringBuilder processedText = new StringBuilder();
            if (theValue != "")
            {
                processedText.Append(StringExtensionSidebar.style_Label(label));
                processedText.Append(StringExtensionSidebar.style_Content(theValue + "\r"));
            }
            return processedText.ToString();
        }
    }
}
