/*
 * Builds the HTML detail table shown in a sidebar for a single script step, reading every value
 * from that step's XML node. The step's id attribute drives two nested switches: the outer one
 * sends a fixed set of ids back with an empty string, and sends every other id into a shared path
 * that writes the script line and step name rows. An inner switch on the same id then adds rows
 * specific to that id. Each row comes from one of the class's row helpers and is appended to one
 * growing string, so the order of the calls is the order of the rows on screen. Most values are
 * relative XPath reads passed through as stored. Some are remapped, counted, numbered or decoded
 * first, and the collected rows are finally wrapped in one table by
 * StringExtensionSidebar.wrapHTMLInTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;


namespace PelriTia
{
    internal partial class SidebarGenerator
    {
        /// <summary>
        /// Returns the sidebar HTML for one browser item that stands for a script step. There are
        /// three outcomes. A null XML node gives a wrapped empty table. An id in the skip list
        /// gives an empty string with no table markup at all. Any other id gives a wrapped table of
        /// rows. Callers that test for empty output should note that the null-node path does not
        /// return an empty string. Both switches compare the id as a string, so an attribute of
        /// "04" matches no case for "4" and ends in the generic error header.
        /// </summary>
        private string sidebarTextForScriptStep(BrowserItem item)
        {
            // retVal stays empty until the very end. The skip-list returns hand back this empty
            // value unchanged, which is how those ids produce no table at all.
            string retVal = "";
            // sidebarContent collects row HTML by repeated string concatenation. Nothing is added
            // to it on the null-node path, so the wrapper there receives an empty string.
            string sidebarContent = "";
            // Every later lookup uses paths that start with ./, so each path resolves against this
            // step element rather than against the document root. Moving this node, or passing a
            // parent node instead, would change what every path finds.
            XmlNode xmlNode = item.xmlNode;

            // A null node cannot be queried, so the method stops before attributeStringForName is
            // called. The empty content still goes through the table wrapper, unlike the skip-list
            // returns below, which bypass it.
            if (xmlNode == null)
            {
                retVal = StringExtensionSidebar.wrapHTMLInTable(sidebarContent);
                return retVal;
            }
            
            // The id attribute is the only key for both switches. If the attribute is absent, its
            // value matches none of the listed cases, so the step falls through both defaults and
            // gets the error header. That header names the id, which is then blank, together with
            // the step name.
            string ID = xmlNode.attributeStringForName("id");


            // The outer switch only separates steps that get no sidebar detail from all the
            // others. The real per-step layout lives in the inner switch on the same id, further
            // down.
            switch (ID)
            {
                // Every id in this block returns the still-empty retVal, so the sidebar gets an
                // empty string and not even the Script Line and Step rows. Adding an id here hides
                // all of its detail. Removing one sends it to the default branch, where it needs
                // its own inner case or it will show the error header instead of parameters.
                case "4":
                case "5":
                case "7":
                case "8":
                case "19":
                case "20":
                case "21":
                case "23":
                case "24":
                case "25":
                case "27":
                case "32":
                case "38":
                case "44":
                case "50":
                case "64":
                case "69":
                case "70":
                case "73":
                case "79":
                case "82":
                case "88":
                case "90":
                case "93":
                case "98":
                case "101":
                case "102":
                case "105":
                case "106":
                case "107":
                case "108":
                case "109":
                case "112":
                case "113":
                case "114":
                case "118":
                case "129":
                case "133":
                case "140":
                case "149":
                case "151":
                case "156":
                case "165":
                case "169":
                case "172":
                case "183":
                case "206":
                case "237":
                case "247":
                    return retVal;

                // This id also returns the empty string through its own case, with the same effect
                // as the block above: no header rows and no table wrapper.
                case "89":
                    return retVal;

                // Every id not caught above gets at least two rows: the step's position from
                // indexCorrected and the step's name attribute. The inner switch appends its rows
                // after these two, so they always head the table, including when the inner default
                // shows its error header.
                default:

                    sidebarContent = "";

                    //Script Line
                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script Line:", string.Format("{0}", xmlNode.indexCorrected()));
                    // The step name comes from the step element's own name attribute. The inner
                    // default reads the same attribute again to build its error text, so both
                    // places show the same name.
                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Step:", xmlNode.xmlStringByXPath("./@name"));


                    // Second switch on the same id string. Each case appends its rows in a fixed
                    // order and then breaks. Several labels often share one case body, so changing
                    // a shared body changes the output for every id listed above it. Ids that
                    // reach this switch without a case fall to the inner default.
                    switch (ID)
                    {
                        // Ids 35 and 139 share one long run of rows covering every source the XML
                        // may hold: general flags, delimiter and spreadsheet profile attributes,
                        // file path lists, XML and XSLT sources given by file, HTTP or
                        // calculation, DSN, user and query values, import options and the target
                        // table. All of these lookups run whatever the data source type is, so the
                        // row helpers receive values for sources the step does not use.
                        case "35":
                        case "139":
                            // The first four rows read state or value attributes of direct
                            // children of the step and pass them through exactly as stored, with
                            // no True/False rewriting.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Not Win Step?:", xmlNode.xmlStringByXPath("./NotWinStep/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore Import Order?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Verify SSL Cert?:", xmlNode.xmlStringByXPath("./VerifySSLCertificates/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Data Source Type:", xmlNode.xmlStringByXPath("./DataSourceType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Delimiter:", xmlNode.xmlStringByXPath("./Profile/@FieldDelimiter"));
                            // IsPredefined is compared to the literal "1", and any other value,
                            // including a missing attribute, shows as "False". Example:
                            // IsPredefined="1" gives True, while IsPredefined="0" or no attribute
                            // at all gives False. This is one of the few rows in this case whose
                            // value is rewritten rather than passed through.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Delimiter Predefined?:", (xmlNode.xmlStringByXPath("./Profile/@IsPredefined") == "1") ? "True" : "False");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Data Type:", xmlNode.xmlStringByXPath("./Profile/@DataType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("First Row is Data?:", xmlNode.xmlStringByXPath("./Profile/@FirstRowIsData"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Field Name Row?:", xmlNode.xmlStringByXPath("./Profile/@FieldNameRow"));
                            // UniversalPathList holds one or more paths in a single string. It
                            // goes through StringExtensionSidebar.returnsAfterSemicolons before it
                            // reaches the calculation row helper. Most path-list rows in this
                            // method do the same, but several later cases (the fine-tuning, RAG
                            // file and PDF cases) pass the raw text instead.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Selected Sheet:", xmlNode.xmlStringByXPath("./Profile/@SelectedSheet"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Worksheet Name:", xmlNode.xmlStringByXPath("./Profile/@WorksheetName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Include Enclosed Folders?:", xmlNode.xmlStringByXPath("./Profile/@IncludeEnclosedFolders"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Picture and Movie Import?:", xmlNode.xmlStringByXPath("./Profile/@PictureAndMovieImport"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Import References Only?:", xmlNode.xmlStringByXPath("./Profile/@ImportByReference"));
                            // The device, download and thumbnail attributes all come from the same
                            // Profile element as the spreadsheet options above. They are read
                            // together, whichever kind of source the profile actually describes.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Device Name:", xmlNode.xmlStringByXPath("./Profile/@DeviceName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Download Type:", xmlNode.xmlStringByXPath("./Profile/@DownloadType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Number of Images to Import:", xmlNode.xmlStringByXPath("./Profile/@NumImagesToImport"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Download Location:", xmlNode.xmlStringByXPath("./Profile/@DownloadLocation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Custom Folder Name:", xmlNode.xmlStringByXPath("./Profile/@CustomFolderName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Thumbnail Size:", xmlNode.xmlStringByXPath("./Profile/@ThumbnailSize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("XML Import Type:", xmlNode.xmlStringByXPath("./Profile/@XMLType"));
                            // The label Path List is reused for the main path list, the XML file,
                            // the XML calculation, the XSLT file and the XSLT calculation. The
                            // reader can tell them apart only by their position after the XML
                            // Import Type and XSLT Import Type rows, so keep that order if rows
                            // are added.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Path List:", xmlNode.xmlStringByXPath("./Profile/XMLFile"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("HTTP:", xmlNode.xmlStringByXPath("./Profile/XMLHttp"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./XMLCalc/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("XSLT Import Type:", xmlNode.xmlStringByXPath("./Profile/@XSLType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Path List:", xmlNode.xmlStringByXPath("./Profile/XSLFile"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("HTTP:", xmlNode.xmlStringByXPath("./Profile/XSLHttp"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./XSLCalc/Calculation"));
                            // DSN, user name and flags are attributes of Profile, while the query
                            // exists both as literal text and as a calculation. Both query rows
                            // are requested, and which one has content depends on the XML.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("DSN:", xmlNode.xmlStringByXPath("./Profile/@dsn"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("User Name:", xmlNode.xmlStringByXPath("./Profile/@UserName"));
                            // The stored password attribute goes to the security row helper rather
                            // than the plain content helper, as the other password and API key
                            // rows in this method do.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Password (hover to view):", xmlNode.xmlStringByXPath("./Profile/@password"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Flags:", xmlNode.xmlStringByXPath("./Profile/@flags"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Query:", xmlNode.xmlStringByXPath("./Profile/Query"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Query:", xmlNode.xmlStringByXPath("./Profile/QueryCalc/Calculation"));
                            // The ImportOptions attributes are passed through as stored. The
                            // method attribute and the flags that follow are not interpreted here.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Method:", xmlNode.xmlStringByXPath("./ImportOptions/@method"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Split Repetitions?:", xmlNode.xmlStringByXPath("./ImportOptions/@SplitRepetitions"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto Enter?:", xmlNode.xmlStringByXPath("./ImportOptions/@AutoEnter"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Add Remaining Records?:", xmlNode.xmlStringByXPath("./ImportOptions/@AddRemainingRecords"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Character Set:", xmlNode.xmlStringByXPath("./ImportOptions/@CharacterSet"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Preserve Container?:", xmlNode.xmlStringByXPath("./ImportOptions/@PreserveContainer"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Match Field Names?:", xmlNode.xmlStringByXPath("./ImportOptions/@MatchFieldNames"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Keep Original Data?:", xmlNode.xmlStringByXPath("./ImportOptions/@KeepOriginalData"));
                            // An empty table name is shown as the literal <undefined>, so this row
                            // always has content. The attribute is looked up twice, once for the
                            // test and once for the value.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Table:", xmlNode.xmlStringByXPath("./Table/@name") != "" ? xmlNode.xmlStringByXPath("./Table/@name") : "<undefined>");

                            // Collects the id attribute of each input field listed in the profile.
                            // A target field whose id appears in this list gets the KEEP ORIGINAL
                            // DATA suffix below. Matching uses exact string comparison through
                            // List.Contains, so ids must agree character for character.
                            var keepOriginalDataItems = new List<string>();
                            foreach (var inputFieldNode in xmlNode.nodeArrayForPath("Profile/List/InputField"))
                            {
                                keepOriginalDataItems.Add(inputFieldNode.xmlStringByXPath("./@id"));
                            }


                            // Target fields are walked in document order. Each field's position in
                            // this list, not any attribute, becomes its Source Field number in the
                            // lines built below.
                            List<XmlNode> targetFieldNodes = xmlNode.nodeArrayForPath("./TargetFields/Field");
                            var matchingFields = new List<string>();
                            var importedFields = new List<string>();
                            var skippedFields = new List<string>();

                            // Example: three Field nodes mapped Match, Import and DoNotImport give
                            // one line in each list, numbered Source Field 1, 2 and 3. A fourth
                            // node with map="Copy" would go into the skipped list as Source Field
                            // 4 with UNKNOWN IMPORT TYPE (Copy). The number counts every target
                            // field, so numbers within one list can skip values.
                            for (int i = 0; i < targetFieldNodes.Count; i++)
                            {
                                XmlNode node = targetFieldNodes[i];
                                var targetNodeID = node.xmlStringByXPath("./@id");
                                // The target field's id attribute is looked up among the
                                // input-field ids gathered above. A match adds the KEEP ORIGINAL
                                // DATA suffix; no match adds nothing.
                                var keepOriginalDataPostScript = (keepOriginalDataItems.Contains(targetNodeID)) ? " - KEEP ORIGINAL DATA" : "";
                                // An empty name is shown as <undefined>, so every line keeps the
                                // shape name, two spaces, then the bracketed source number.
                                var fieldName = (node.attributeStringForName("name") == "") ? "<undefined>" : node.attributeStringForName("name");
                                var mapType = node.attributeStringForName("map");


                                // The map attribute chooses which of the three lists gets the
                                // line. Only the exact, case-sensitive strings Match, Import and
                                // DoNotImport are recognised. Anything else, including an empty
                                // map, is filed under skipped fields with the raw value in
                                // parentheses, so unexpected input stays visible rather than being
                                // dropped.
                                switch (mapType)
                                {
                                    case "Match":
                                        matchingFields.Add($"{fieldName}  [Source Field {i + 1}]{keepOriginalDataPostScript}"); break;
                                    case "Import":
                                        importedFields.Add($"{fieldName}  [Source Field {i + 1}]{keepOriginalDataPostScript}"); break;
                                    case "DoNotImport":
                                        skippedFields.Add($"{fieldName}  [Source Field {i + 1}]{keepOriginalDataPostScript}"); break;
                                    default:
                                        skippedFields.Add($"{fieldName}  [Source Field {i + 1}] - UNKNOWN IMPORT TYPE ({mapType}){keepOriginalDataPostScript}"); break;
                                }
                            }

                            // Each list becomes a single row whose label carries the count and
                            // whose content is the lines joined by newlines. An empty list adds no
                            // row, so the table ends with zero to three of these rows, always in
                            // the order matching, imported, skipped.
                            if (matchingFields.Count > 0)
                            {
                                string joinedFields = StringExtension.joinWithSeparator(matchingFields, "\n");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Matching Fields: {matchingFields.Count}", joinedFields);
                            }


                            // Example: two imported fields give the label Imported Fields: 2, with
                            // two newline-separated lines such as Name  [Source Field 2] as
                            // content.
                            if (importedFields.Count > 0)
                            {
                                string joinedFields = StringExtension.joinWithSeparator(importedFields, "\n");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Imported Fields: {importedFields.Count}", joinedFields);
                            }


                            // Skipped fields include both DoNotImport mappings and unrecognised
                            // map values, so this count can exceed the number of fields explicitly
                            // marked as not imported.
                            if (skippedFields.Count > 0)
                            {
                                string joinedFields = StringExtension.joinWithSeparator(skippedFields, "\n");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Skipped Fields: {skippedFields.Count}", joinedFields);
                            }


                            break;


                        // Id 36 shows the export side: general flags, profile data type, XML and
                        // XSLT sources, the save type, document properties given as calculations,
                        // the destination path list and export options. Two optional rows then
                        // list summary fields and export fields. Every attribute row is requested
                        // whatever the chosen data type is.
                        case "36":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore Export Order?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            // DataType and FirstRowIsData come from the Profile element, exactly
                            // as in the import case, so both cases read these two values the same
                            // way.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Data Type:", xmlNode.xmlStringByXPath("./Profile/@DataType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("First Row is Data?:", xmlNode.xmlStringByXPath("./Profile/@FirstRowIsData"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("XML Import Type:", xmlNode.xmlStringByXPath("./Profile/@XMLType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Path List:", xmlNode.xmlStringByXPath("./Profile/XMLFile"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("HTTP:", xmlNode.xmlStringByXPath("./Profile/XMLHttp"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./XMLCalc/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("XSLT Import Type:", xmlNode.xmlStringByXPath("./Profile/@XSLType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Path List:", xmlNode.xmlStringByXPath("./Profile/XSLFile"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("HTTP:", xmlNode.xmlStringByXPath("./Profile/XSLHttp"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./XSLCalc/Calculation"));
                            // SaveType, UseFieldNames and the document property calculations
                            // (worksheet, title, subject, author) are read unconditionally,
                            // whatever format the profile names.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Records:", xmlNode.xmlStringByXPath("./SaveType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use Field Names?:", xmlNode.xmlStringByXPath("./UseFieldNames/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Worksheet:", xmlNode.xmlStringByXPath("./WorkSheet/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Title:", xmlNode.xmlStringByXPath("./Title/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Subject:", xmlNode.xmlStringByXPath("./Subject/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Author:", xmlNode.xmlStringByXPath("./Author/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Format Using Current Layout:", xmlNode.xmlStringByXPath("./ExportOptions/@FormatUsingCurrentLayout"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Character Set:", xmlNode.xmlStringByXPath("./ExportOptions/@CharacterSet"));

                            // Summary fields and export fields are collected separately, and both
                            // are shown as table::name with no placeholder for missing parts. A
                            // field without a table attribute therefore shows as ::name, unlike
                            // the <undefined> placeholders used elsewhere in this method.
                            var summaryFieldNodes = xmlNode.nodeArrayForPath("./SummaryFields/Field");
                            var exportFieldNodes = xmlNode.nodeArrayForPath("./ExportEntries/ExportEntry/Field");

                            // Example: two summary fields give the label Summary Fields: 2 and two
                            // newline-separated table::name lines as content. With no Field nodes
                            // under SummaryFields, no row is added.
                            if (summaryFieldNodes.Count > 0)
                            {
                                var summaryFieldString = StringExtension.joinWithSeparator(
                                    summaryFieldNodes.ConvertAll(obj => $"{obj.attributeStringForName("table")}::{obj.attributeStringForName("name")}"),
                                    "\n"
                                );

                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Summary Fields: {summaryFieldNodes.Count}", summaryFieldString);
                            }

                            // Export fields are found under ExportEntries/ExportEntry/Field, one
                            // level deeper than the summary fields, and are counted and formatted
                            // the same way.
                            if (exportFieldNodes.Count > 0)
                            {
                                var exportFieldString = StringExtension.joinWithSeparator(
                                    exportFieldNodes.ConvertAll(obj => $"{obj.attributeStringForName("table")}::{obj.attributeStringForName("name")}"),
                                    "\n"
                                );

                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Export Fields: {exportFieldNodes.Count}", exportFieldString);
                            }
                            break;


                        // These four ids share one layout: pause and restore flags, the table of
                        // the query, then one row per request. Only id 126 adds the
                        // find-without-indexes row. That check sits inside the shared body, so the
                        // other three ids skip it.
                        case "22":
                        case "28":
                        case "126":
                        case "127":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Pause?:", xmlNode.xmlStringByXPath("./Pause/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            // The table comes from an attribute on the Query element itself. The
                            // individual criteria below name their own table for each field.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Table:", xmlNode.xmlStringByXPath("./Query/@table"));
                            if (ID == "126")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Find without indexes?:", xmlNode.xmlStringByXPath("./Option/@state"));
                            }

                            // Each RequestRow becomes one numbered row. The counter starts at zero
                            // and is incremented before use, so the first request is labelled
                            // Request 1. The operation attribute is shown in parentheses: the
                            // second request with operation A is labelled Request 2: (A).
                            List<XmlNode> queryNode = xmlNode.nodeArrayForPath("./Query/RequestRow");
                            int requestCounter = 0;
                            foreach (XmlNode requestRow in queryNode)
                            {
                                var operation = requestRow.attributeStringForName("operation");
                                requestCounter++;

                                // All Criteria children of the current request are read in
                                // document order and become one line each within that request's
                                // row.
                                List<XmlNode> criteriaNode = requestRow.nodeArrayForPath("./Criteria");
                                
                                var queryString = new List<string>();

                                foreach (XmlNode criteriaFieldTextNode in criteriaNode)
                                {
                                    var fieldName = criteriaFieldTextNode.xmlStringByXPath("./Field/@name");
                                    var tableName = criteriaFieldTextNode.xmlStringByXPath("./Field/@table");
                                    var fieldRepetition = criteriaFieldTextNode.xmlStringByXPath("./Field/@repetition");
                                    var queryText = criteriaFieldTextNode.xmlStringByXPath("./Text");

                                    // Missing table or field names become <undefined>. An empty
                                    // repetition adds nothing, and a present one is shown in
                                    // brackets. Example: table T, field F, repetition 2 and text
                                    // abc give T::F[2], then the right-arrow glyph from
                                    // DisplayArrows.BasicRight, then abc.
                                    var retrievedTableName = tableName == "" ? "<undefined>" : tableName;
                                    var retrievedFieldName = fieldName == "" ? "<undefined>" : fieldName;
                                    var retrievedFieldRepetition = fieldRepetition == "" ? "" : $"[{fieldRepetition}]";

                                    // Two spaces surround the arrow glyph on each side, so the
                                    // field reference and the search text stay visually separate
                                    // in the joined content.
                                    queryString.Add($"{retrievedTableName}::{retrievedFieldName}{retrievedFieldRepetition}  {DisplayArrows.BasicRight}  {queryText}");
                                }

                                // Criteria lines within one request are joined with a carriage
                                // return, whereas the field lists of the import case use a
                                // newline. A request with no criteria still adds a row, with empty
                                // joined content.
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Request {requestCounter}: ({operation})", StringExtension.joinWithSeparator(queryString, "\r"));
                            }
                            break;


                        // Sort settings: the dialog, restore and blanks-last flags, then a block
                        // of rows for each sort entry. With no Sort nodes the case breaks early,
                        // so only those three rows and the common header rows appear.
                        case "39":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Sort Blanks Last?:", xmlNode.xmlStringByXPath("./SortList/@BlanksLast"));
                            List<XmlNode> sortList = xmlNode.nodeArrayForPath("./SortList/Sort");
                            if (sortList.Count == 0)
                            {
                                break;
                            }

                            // The running counter and the list's total count together give labels
                            // such as Sort Element 2 of 3:. The sort type attribute is appended
                            // after three spaces in parentheses, for example T::F   (X) for type
                            // X.
                            int counter = 0;
                            foreach (XmlNode sortNode in sortList)
                            {
                                counter++;
                                var order = sortNode.attributeStringForName("type");

                                // The primary field, summary field, language and value list are
                                // all read before any row is written. Only the primary field row
                                // is unconditional; the others depend on the checks below.
                                var fieldName = sortNode.xmlStringByXPath("./PrimaryField/Field/@name");
                                var tableName = sortNode.xmlStringByXPath("./PrimaryField/Field/@table");

                                var language = sortNode.xmlStringByXPath("./OverrideLanguage/@language");

                                var summaryFieldName = sortNode.xmlStringByXPath("./SummaryField/Field/@name");
                                var summaryTableName = sortNode.xmlStringByXPath("./SummaryField/Field/@table");

                                var valueListName = sortNode.xmlStringByXPath("./ValueList/@name");


                                // A missing table or field name is shown as <undefined>, so the
                                // primary field row always has the table::field shape.
                                var retrievedTableName = tableName == "" ? "<undefined>" : tableName;
                                var retrievedFieldName = fieldName == "" ? "<undefined>" : fieldName;
                                var sortString = retrievedTableName + "::" + retrievedFieldName;

                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Sort Element {counter} of {sortList.Count}:", sortString + "   (" + order + ")");

                                // The optional sub-rows depend on whether the element exists, not
                                // on its attribute values. A SummaryField element with no name
                                // still gives a row reading <undefined>::<undefined>. The language
                                // row is added for every entry, after any summary or value-list
                                // rows.
                                if (sortNode.xmlNodeByXPath("./SummaryField") != null)
                                {
                                    var retrievedSummaryFieldName = summaryFieldName != "" ? summaryFieldName : "<undefined>";
                                    var retrievedSummaryTableName = summaryTableName != "" ? summaryTableName : "<undefined>";
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- Summary Field:", retrievedSummaryTableName + "::" + retrievedSummaryFieldName);
                                }

                                // In the same way, a ValueList element with no name attribute
                                // shows <undefined> as the value list name.
                                if (sortNode.xmlNodeByXPath("./ValueList") != null)
                                {
                                    var retrievedValueListName = valueListName != "" ? valueListName : "<undefined>";
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- Reorder by Value List:", retrievedValueListName );
                                }

                                // The language row comes last in each entry's block, so an entry's
                                // sub-rows always appear in the order summary field, value list,
                                // language.
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- Language:", language);
                            }
 
                            break;

                        // Window selection rows: which window, whether the search is limited to
                        // the current file, and the name calculation. Id 124 repeats these three
                        // rows and adds a new-name row, and id 119 repeats them and adds geometry
                        // rows. A change here may need repeating in those cases.
                        case "123":
                        case "121":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Window:", xmlNode.xmlStringByXPath("./Window/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Limit To Current File?:", xmlNode.xmlStringByXPath("./LimitToWindowsOfCurrentFile/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            break;
                        // New-window layout: the window name, one layout row chosen by
                        // destination, four geometry calculations, and every window style
                        // attribute. None of these rows is conditional, so all style rows are
                        // requested even when the XML lacks NewWndStyles.
                        case "122":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Window Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            string layoutDestination = xmlNode.xmlStringByXPath("./LayoutDestination/@value");
                            // LayoutDestination decides both the label and where the layout value
                            // comes from. SelectedLayout reads the Layout name attribute.
                            // LayoutNameByCalc and LayoutNumberByCalc both read the Layout
                            // Calculation child, under different labels. CurrentLayout shows a
                            // fixed [Current Layout]. Any other value, including an empty one,
                            // shows a fixed error string. The same switch is repeated verbatim for
                            // ids 74 and 228.
                            switch (layoutDestination)
                            {
                                case "SelectedLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", xmlNode.xmlStringByXPath("./Layout/@name")); break;
                                case "CurrentLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", "[Current Layout]"); break;
                                case "LayoutNameByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Name:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                case "LayoutNumberByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Number:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                default:
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout:", "[DDR ERROR - Undeterminable]"); break;
                            }
                            // Geometry values are calculations, so they go to the calculation row
                            // helper, while the style flags below are plain attributes and use the
                            // content helper.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Height:", xmlNode.xmlStringByXPath("./Height/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Width:", xmlNode.xmlStringByXPath("./Width/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Top:", xmlNode.xmlStringByXPath("./DistanceFromTop/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Left:", xmlNode.xmlStringByXPath("./DistanceFromLeft/Calculation"));
                            // Each window style is a separate attribute of one NewWndStyles
                            // element and is shown exactly as stored.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Style:", xmlNode.xmlStringByXPath("./NewWndStyles/@Style"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Close?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Close"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Minimize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Minimize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Maximize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Maximize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Zoom Control?:", xmlNode.xmlStringByXPath("./NewWndStyles/@ZoomControlArea"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Resize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Resize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Dim Parent Window?:", xmlNode.xmlStringByXPath("./NewWndStyles/@DimParentWindow"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Menu Bar?:", xmlNode.xmlStringByXPath("./NewWndStyles/@MenuBar"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Toolbars?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Toolbars"));
                            break;
                        // These four ids show only the no-dialog flag beyond the two common header
                        // rows.
                        case "9":
                        case "10":
                        case "51":
                        case "104":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // These two ids show only the pause flag.
                        case "41":
                        case "55":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Pause?:", xmlNode.xmlStringByXPath("./Pause/@state"));
                            break;
                        // The custom menu set is identified by its name attribute, together with
                        // whether it is used as the file default.
                        case "142":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Custom Menu?:", xmlNode.xmlStringByXPath("./CustomMenuSet/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use as File Default?:", xmlNode.xmlStringByXPath("./UseAsFileDefault/@state"));
                            break;
                        // These three ids share a show/hide value row and a lock flag row, both
                        // read from direct children.
                        case "29":
                        case "92":
                        case "166":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Show/Hide:", xmlNode.xmlStringByXPath("./ShowHide/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Lock?:", xmlNode.xmlStringByXPath("./Lock/@state"));
                            break;
                        case "174":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Show/Hide:", xmlNode.xmlStringByXPath("./Lock/@state"));
                            break;
                        // Lock flag, zoom value and a zoom calculation. The calculation is the
                        // step's direct Calculation child, not one nested under the Zoom element.
                        case "97":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Lock?:", xmlNode.xmlStringByXPath("./Lock/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Zoom:", xmlNode.xmlStringByXPath("./Zoom/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Zoom Calc:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // The single-row cases that follow each read one value attribute of a
                        // direct child and show it as stored, with no rewriting.
                        case "30":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("View:", xmlNode.xmlStringByXPath("./View/@value"));
                            break;
                        case "81":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("To:", xmlNode.xmlStringByXPath("./ScrollOperation/@value"));
                            break;
                        case "176":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Orientations:", xmlNode.xmlStringByXPath("./AllowedOrientations/@value"));
                            break;
                        case "31":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("State:", xmlNode.xmlStringByXPath("./WindowState/@value"));
                            break;
                        case "120":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Arrangement:", xmlNode.xmlStringByXPath("./WindowArrangement/@value"));
                            break;
                        // The dialog title and default location are calculations. The
                        // folder-creation flag is a state attribute passed through as stored.
                        case "181":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Dialog Title:", xmlNode.xmlStringByXPath("./DialogTitle/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Default Location:", xmlNode.xmlStringByXPath("./DefaultLocation/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Allow Folder Creation?:", xmlNode.xmlStringByXPath("./AllowFolderCreation/@state"));
                            break;
                        // The target table comes from the BaseTable name attribute and is followed
                        // by the no-dialog flag.
                        case "182":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Table:", xmlNode.xmlStringByXPath("./BaseTable/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // The first row inverts the stored flag: an Option state of exactly "True"
                        // is shown as "False", and any other value, including a missing attribute,
                        // is shown as "True". Example: state="False" displays True. The other two
                        // flags are shown as stored.
                        case "75":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Skip Data Entry Validation?:", (xmlNode.xmlStringByXPath("./Option/@state") == "True") ? "False" : "True");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Override ESS Locking Conflicts?:", xmlNode.xmlStringByXPath("./ESSForceCommit/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // The exit flag and the location value are followed by a calculated
                        // location row. All four rows are requested whatever the location value
                        // is.
                        case "16":
                        case "99":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Exit After/Before?:", xmlNode.xmlStringByXPath("./Exit/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Location:", xmlNode.xmlStringByXPath("./RowPageLocation/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Calculated Location:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        case "45":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Undo/Redo:", xmlNode.xmlStringByXPath("./UndoRedo/@value"));
                            break;
                        // ContentType chooses which child is shown. Exactly "Calculation" shows
                        // the Calculation child; any other value, including empty, shows the Text
                        // child. Both go through the calculation row helper.
                        case "67":
                            string calculatedLineContentType = xmlNode.xmlStringByXPath("./ContentType/@value");
                            if (calculatedLineContentType == "Calculation")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Calculation:", xmlNode.xmlStringByXPath("./Calculation"));
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Text:", xmlNode.xmlStringByXPath("./Text"));
                            }
                            break;
                        case "180":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./ObjectName/Calculation"));
                            break;
                        // Field Name joins table and name with :: only when the name is not empty,
                        // so a table without a name gives empty content. Example: table T and name
                        // F give T::F; table T with no name gives an empty string. Cases 157, 76,
                        // 116, 91, 40, 132, 18, 154, 161, 17 and the 11 group repeat this pattern.
                        case "130":
                            var fieldName1 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName1 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName1 : "");
                            // Repetition, start and end positions are calculations nested under
                            // their own elements.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Start:", xmlNode.xmlStringByXPath("./StartPosition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("End:", xmlNode.xmlStringByXPath("./EndPosition/Calculation"));
                            break;
                        // The find type is an attribute value but goes through the calculation row
                        // helper.
                        case "155":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Find Type:", xmlNode.xmlStringByXPath("./FindMatchingRecordsByField/@value"));
                            break;
                        // The path list type attribute is shown as Store, followed by the path
                        // list after returnsAfterSemicolons.
                        case "56":
                        case "158":
                        case "159":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Store:", xmlNode.xmlStringByXPath("./UniversalPathList/@type"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            break;
                        // Title and message come first, then three button slots and three input
                        // slots addressed by position [1], [2] and [3]. A fourth button or input
                        // is never read. Absent slots are still queried, and their rows receive
                        // whatever empty values the lookups return.
                        case "87":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Title:", xmlNode.xmlStringByXPath("./Title/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Message:", xmlNode.xmlStringByXPath("./Message/Calculation"));
                            // Each button's commit flag becomes part of its label. CommitState of
                            // exactly "True" gives COMMIT, and anything else gives no commit.
                            // Example: Button 2 with CommitState="False" is labelled Button 2 (no
                            // commit):.
                            var Button1Commit = (xmlNode.xmlStringByXPath("./Buttons/Button[1]/@CommitState") == "True") ? "COMMIT" : "no commit";
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Button 1 ({Button1Commit}):", xmlNode.xmlStringByXPath("./Buttons/Button[1]/Calculation"));
                            var Button2Commit = (xmlNode.xmlStringByXPath("./Buttons/Button[2]/@CommitState") == "True") ? "COMMIT" : "no commit";
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Button 2 ({Button2Commit}):", xmlNode.xmlStringByXPath("./Buttons/Button[2]/Calculation"));
                            var Button3Commit = (xmlNode.xmlStringByXPath("./Buttons/Button[3]/@CommitState") == "True") ? "COMMIT" : "no commit";
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Button 3 ({Button3Commit}):", xmlNode.xmlStringByXPath("./Buttons/Button[3]/Calculation"));

                            var InputField1Name = xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Field/@name");
                            var InputField1Table = xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Field/@table");
                            var InputField1Variable = xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Field");
                            // An id attribute on the input's Field element marks it as a table
                            // field; without one, the element's text is treated as a variable
                            // name. For fields, name F and table T give T::F, table T with no name
                            // gives T::<Field Missing>, name F with no table gives ::F, and
                            // neither gives empty content.
                            if (xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Field/@id") != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 1 Field:", (InputField1Name != "" || InputField1Table != "") ? InputField1Table + "::" + (InputField1Name == "" ? "<Field Missing>" : InputField1Name) : "");
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 1 Variable:", InputField1Variable);
                            }
                            // The repetition, password-character flag and label rows for slot 1
                            // are added whichever branch above ran.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 1 Repetition:", xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Field/@repetition"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 1 Password Char:", xmlNode.xmlStringByXPath("./InputFields/InputField[1]/@UsePasswordCharacter"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Input 1 Label:", xmlNode.xmlStringByXPath("./InputFields/InputField[1]/Calculation"));


                            // Slot 2 repeats the slot 1 logic with index [2], including the
                            // id-based choice between field and variable.
                            var InputField2Name = xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Field/@name");
                            var InputField2Table = xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Field/@table");
                            var InputField2Variable = xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Field");
                            if (xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Field/@id") != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 2 Field:", (InputField2Name != "" || InputField2Table != "") ? InputField2Table + "::" + (InputField2Name == "" ? "<Field Missing>" : InputField2Name) : "");
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 2 Variable:", InputField2Variable);
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 2 Repetition:", xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Field/@repetition"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 2 Password Char:", xmlNode.xmlStringByXPath("./InputFields/InputField[2]/@UsePasswordCharacter"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Input 2 Label:", xmlNode.xmlStringByXPath("./InputFields/InputField[2]/Calculation"));


                            // Slot 3 repeats the same logic with index [3]. Slots are independent,
                            // so slot 3 can be a field while slot 1 is a variable.
                            var InputField3Name = xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Field/@name");
                            var InputField3Table = xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Field/@table");
                            var InputField3Variable = xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Field");
                            if (xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Field/@id") != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 3 Field:", (InputField3Name != "" || InputField3Table != "") ? InputField3Table + "::" + (InputField3Name == "" ? "<Field Missing>" : InputField3Name) : "");
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 3 Variable:", InputField3Variable);
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 3 Repetition:", xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Field/@repetition"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Input 3 Password Char:", xmlNode.xmlStringByXPath("./InputFields/InputField[3]/@UsePasswordCharacter"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Input 3 Label:", xmlNode.xmlStringByXPath("./InputFields/InputField[3]/Calculation"));

                            // Geometry rows close this case. The labels are shortened to Top and
                            // Left, unlike the Distance From labels used by the window cases.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Height:", xmlNode.xmlStringByXPath("./Height/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Width:", xmlNode.xmlStringByXPath("./Width/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Top:", xmlNode.xmlStringByXPath("./DistanceFromTop/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Left:", xmlNode.xmlStringByXPath("./DistanceFromLeft/Calculation"));
                            break;
                        // Field and repetition only, with the same rule that drops the table when
                        // the name is empty.
                        case "157":
                            string fieldName2 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName2 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName2 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            break;
                        // Account rows: the authentication type is the AccountType element's text,
                        // the names and the password are calculations, and an empty privilege set
                        // name is replaced by <unknown>.
                        case "134":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Authenticate Via:", xmlNode.xmlStringByXPath("./AddAccount/AccountType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Account/Group Name:", xmlNode.xmlStringByXPath("./AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity($"Password (hover to view):", xmlNode.xmlStringByXPath("./Password/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Privilege Set:", (xmlNode.xmlStringByXPath("./PrivilegeSet/@name") == "") ? "<unknown>" : xmlNode.xmlStringByXPath("./PrivilegeSet/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Change Password Next Login?:", xmlNode.xmlStringByXPath("./ChgPwdOnNextLogin/@value"));
                            break;
                        // Only the account name calculation is shown for this id.
                        case "135":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Account Name:", xmlNode.xmlStringByXPath("./AccountName/Calculation"));
                            break;
                        // The operation value comes from an attribute, followed by the account
                        // name calculation.
                        case "137":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Operation:", xmlNode.xmlStringByXPath("./AccountOperation/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Account Name:", xmlNode.xmlStringByXPath("./AccountName/Calculation"));
                            break;
                        // The change-on-next-login flag comes first here, then the account name
                        // and the password, which goes to the security row helper.
                        case "136":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Change Password Next Login?:", xmlNode.xmlStringByXPath("./ChgPwdOnNextLogin/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Account Name:", xmlNode.xmlStringByXPath("./AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity($"Password (hover to view):", xmlNode.xmlStringByXPath("./Password/Calculation"));
                            break;
                        // Old and new passwords both go to the security row helper, followed by
                        // the no-dialog flag.
                        case "83":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity($"Old Password (hover to view):", xmlNode.xmlStringByXPath("./OldPassword/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity($"New Password (hover to view):", xmlNode.xmlStringByXPath("./NewPassword/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // Layout and window rows: flags, table occurrence, the layout destination
                        // switch shared with ids 122 and 228, animation, then window name,
                        // geometry and every window style attribute. Unlike id 228, the style rows
                        // here are appended whatever ShowInNewWindow says.
                        case "74":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Use External Layout?:", xmlNode.xmlStringByXPath("./Option/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Show All Related Records?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Match All Records?:", xmlNode.xmlStringByXPath("./MatchAllRecords/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Table Occurrence:", xmlNode.xmlStringByXPath("./Table/@name"));

                            string layoutDestinationBy = xmlNode.xmlStringByXPath("./LayoutDestination/@value");
                            switch (layoutDestinationBy)
                            {
                                case "SelectedLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", xmlNode.xmlStringByXPath("./Layout/@name")); break;
                                case "CurrentLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", "[Current Layout]"); break;
                                case "LayoutNameByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Name:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                case "LayoutNumberByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Number:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                default:
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout:", "[DDR ERROR - Undeterminable]"); break;
                            }

                            // StringExtension.camelCaseToWords reformats the stored animation
                            // value before display. The same helper is applied to animation in ids
                            // 6 and 228, to layout destination in id 6, and to zoom in id 179.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Animation:", StringExtension.camelCaseToWords(xmlNode.xmlStringByXPath("./Animation/@value")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"New Window?:", xmlNode.xmlStringByXPath("./ShowInNewWindow/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Window Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Height:", xmlNode.xmlStringByXPath("./Height/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Width:", xmlNode.xmlStringByXPath("./Width/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Top:", xmlNode.xmlStringByXPath("./DistanceFromTop/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Left:", xmlNode.xmlStringByXPath("./DistanceFromLeft/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Style:", xmlNode.xmlStringByXPath("./NewWndStyles/@Style"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Close?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Close"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Minimize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Minimize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Maximize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Maximize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Zoom Control?:", xmlNode.xmlStringByXPath("./NewWndStyles/@ZoomControlArea"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Resize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Resize"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Dim Parent Window?:", xmlNode.xmlStringByXPath("./NewWndStyles/@DimParentWindow"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Menu Bar?:", xmlNode.xmlStringByXPath("./NewWndStyles/@MenuBar"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Toolbars?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Toolbars"));
                            break;
                        // Field, repetition and a value calculation. The value is the step's
                        // direct Calculation child.
                        case "76":
                            var fieldName3 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName3 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName3 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Value:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Target and value are both calculations here, with no table or field
                        // attributes involved.
                        case "147":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Target Field:", xmlNode.xmlStringByXPath("./TargetName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Value:", xmlNode.xmlStringByXPath("./Result/Calculation"));
                            break;
                        // Field and value only, with no repetition row, unlike the neighbouring
                        // field cases.
                        case "116":
                            var fieldName4 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent +
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName4 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName4 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Value:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Find and replace rows. The across and within options have literal words
                        // appended: an AcrossOptions value V shows as V records. An empty
                        // attribute still shows " records" with a leading space, so those two rows
                        // never receive empty content.
                        case "128":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Operation?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@type"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Find:", xmlNode.xmlStringByXPath("./FindCalc/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Replace With:", xmlNode.xmlStringByXPath("./ReplaceCalc/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Direction?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@direction"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Match Case?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@MatchCase"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Match Whole Words Only?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@MatchWholeWords"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Search Across?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@AcrossOptions") + " records");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Search Within?:", xmlNode.xmlStringByXPath("./FindReplaceOperation/@WithinOptions") + " fields");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // textLineForTargetDisplay writes the target row or rows for this step.
                        // Its output is appended first, so the target comes before the text and
                        // select-all rows.
                        case "61":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Text:", xmlNode.xmlStringByXPath("./Text"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            break;
                        // Target first, then the calculation and the select-all flag.
                        case "77":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Calculation:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            break;

                        // Target first, then the URL and options as calculations, and four flags
                        // passed through as stored.
                        case "160":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"URL:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Options:", xmlNode.xmlStringByXPath("./CURLOptions/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Verify SSL?:", xmlNode.xmlStringByXPath("./VerifySSLCertificates/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Don't encode URL?:", xmlNode.xmlStringByXPath("./DontEncodeURL/@state"));
                            break;
                        // Target, path list type and paths. The dialog block follows only when the
                        // DialogOptions enable attribute is exactly "True"; any other value leaves
                        // it out entirely.
                        case "131":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Store:", xmlNode.xmlStringByXPath("./UniversalPathList/@type"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Path(s):", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            if (xmlNode.xmlStringByXPath("./DialogOptions/@enable") == "True")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Dialog Title:", xmlNode.xmlStringByXPath("./DialogOptions/name"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"As File?:", xmlNode.xmlStringByXPath("./DialogOptions/@asFile"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Storage:", xmlNode.xmlStringByXPath("./DialogOptions/Storage/@type"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Compress:", xmlNode.xmlStringByXPath("./DialogOptions/Compress/@type"));
                                // A Filters row with single-space content comes before one pair of
                                // rows per filter, the same pattern used for the Security, View,
                                // Event and Profile section rows. Each filter label embeds the
                                // filter's id attribute, for example Filter 2:, and is followed by
                                // a row with its List text.
                                var filterNodes = xmlNode.nodeArrayForPath("./DialogOptions/FilterList/Filter");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Filters", " ");
                                foreach (XmlNode filter in filterNodes)
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Filter " + filter.xmlStringByXPath("./@id") + $":", filter.xmlStringByXPath("./name/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("List:", filter.xmlStringByXPath("./List"));
                                }

                            }
                            break;
                        // Field and repetition, then the With value is both shown and used to pick
                        // extra rows. SerialNumbers adds four serial-number attributes,
                        // Calculation adds the calculation, and None and CurrentContents add
                        // nothing. Values not listed also add nothing, because the switch has no
                        // default.
                        case "91":
                            var fieldName5 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName5 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName5 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            string withNodeValue = xmlNode.xmlStringByXPath("./With/@value");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("With:", withNodeValue);
                            switch (withNodeValue)
                            {
                                case "SerialNumbers":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use Entry Options?:", xmlNode.xmlStringByXPath("./SerialNumbers/@UseEntryOptions"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Initial Value:", xmlNode.xmlStringByXPath("./SerialNumbers/@InitialValue"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Increment:", xmlNode.xmlStringByXPath("./SerialNumbers/@Increment"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Update Entry Options?:", xmlNode.xmlStringByXPath("./SerialNumbers/@UpdateEntryOptions"));
                                    break;
                                case "Calculation":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Calculation:", xmlNode.xmlStringByXPath("./Calculation"));
                                    break;
                                case "None":
                                    break;
                                case "CurrentContents":
                                    break;
                            }
                            // This row is added for every With value and uses the constant row
                            // helper. It passes the PerformAutoEnter attribute through
                            // StringExtension.fmpTrueFalseInverted, and that attribute is read
                            // from the SerialNumbers element even when With is something else.
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Skip Auto-Enter? (FMP22+ only):", StringExtension.fmpTrueFalseInverted(xmlNode.xmlStringByXPath("./SerialNumbers/@PerformAutoEnter")));
                            break;
                        // Field, repetition and the no-dialog flag.
                        case "40":
                            var fieldName6 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName6 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName6 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            break;
                        // Field and repetition, followed by output flags, the path list after
                        // returnsAfterSemicolons, and the create-directories flag.
                        case "132":
                            var fieldName7 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName7 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName7 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            break;
                        // Export rows like id 36 but without XML/XSLT sources or field lists. The
                        // profile DataType is labelled Format here.
                        case "143":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Format:", xmlNode.xmlStringByXPath("./Profile/@DataType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("First Row Is Data?:", xmlNode.xmlStringByXPath("./Profile/@FirstRowIsData"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Records:", xmlNode.xmlStringByXPath("./SaveType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use Field Names?:", xmlNode.xmlStringByXPath("./UseFieldNames/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Worksheet:", xmlNode.xmlStringByXPath("./WorkSheet/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Title:", xmlNode.xmlStringByXPath("./Title/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Subject:", xmlNode.xmlStringByXPath("./Subject/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Author:", xmlNode.xmlStringByXPath("./Author/Calculation"));
                            break;
                        // Output flags and path, a target through getFieldOrVarSubNode, then
                        // document and page settings. Security and view attributes follow under
                        // Security and View rows whose content is a single space. All attribute
                        // rows are requested whether or not the save type uses them.
                        case "144":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Option?:", xmlNode.xmlStringByXPath("./Option/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save Type:", xmlNode.xmlStringByXPath("./PDFOptions/PDFSaveType"));
                            // getFieldOrVarSubNode receives the Field node itself, which is null
                            // when the step has no Field child; how a null is displayed is up to
                            // that helper.
                            sidebarContent = sidebarContent + getFieldOrVarSubNode($"Target:", xmlNode.xmlNodeByXPath("./Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source:", xmlNode.xmlStringByXPath("./PDFOptions/@source"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Compatability:", xmlNode.xmlStringByXPath("./PDFOptions/Document/@compatibility"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("All Pages:", xmlNode.xmlStringByXPath("./PDFOptions/Document/Pages/@AllPages"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Start Numbering:", xmlNode.xmlStringByXPath("./PDFOptions/Document/Pages/NumberFrom/Calculation"));
                            // Page numbering and page range values are calculations nested under
                            // Pages, so they use the calculation row helper, while AllPages is a
                            // plain attribute.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Page Start:", xmlNode.xmlStringByXPath("./PDFOptions/Document/Pages/PageRange/From/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Page End:", xmlNode.xmlStringByXPath("./PDFOptions/Document/Pages/PageRange/To/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Security", " ");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Allow Screen Reader?:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@allowScreenReader"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Enable Copying?:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@enableCopying"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Editing:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@controlEditing"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Printing:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@controlPrinting"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Require Edit Password?:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@requireControlEditPassword"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Require Open Password?:", xmlNode.xmlStringByXPath("./PDFOptions/Security/@requireOpenPassword"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("View", " ");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Magnification:", xmlNode.xmlStringByXPath("./PDFOptions/View/@magnification"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Page Layout:", xmlNode.xmlStringByXPath("./PDFOptions/View/@pageLayout"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Show:", xmlNode.xmlStringByXPath("./PDFOptions/View/@show"));
                            break;
                        // Records, email flag, path list and create-directories flag.
                        case "152":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Records:", xmlNode.xmlStringByXPath("./SaveType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            break;
                        // Two flags: the Option state is shown as the cached-join flag, and
                        // FlushSQLData as the SQL flag.
                        case "80":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Flush Cached Join Results?:", xmlNode.xmlStringByXPath("./Option/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Flush SQL Data?:", xmlNode.xmlStringByXPath("./FlushSQLData/@state"));
                            break;
                        // Window selection plus a new-name calculation, following the same first
                        // three rows as ids 121 and 123.
                        case "124":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Window:", xmlNode.xmlStringByXPath("./Window/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Limit To Current File?:", xmlNode.xmlStringByXPath("./LimitToWindowsOfCurrentFile/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("New Name:", xmlNode.xmlStringByXPath("./NewName/Calculation"));
                            break;
                        // All content variants are read together. File path, calculation and text
                        // rows are requested whatever ContentType says, followed by an Event row
                        // with single-space content and seven attributes of the Event element.
                        case "57":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Content Type:", xmlNode.xmlStringByXPath("./ContentType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("File:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Calculation:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Text:", xmlNode.xmlStringByXPath("./Text"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Event", " ");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Class:", xmlNode.xmlStringByXPath("./Event/@class"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("ID:", xmlNode.xmlStringByXPath("./Event/@id"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("TargetName:", xmlNode.xmlStringByXPath("./Event/@TargetName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("TargetType:", xmlNode.xmlStringByXPath("./Event/@TargetType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Bring To Foreground?:", xmlNode.xmlStringByXPath("./Event/@BringTargetToForeground"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Wait For Completion?:", xmlNode.xmlStringByXPath("./Event/@WaitForCompletion"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Copy Result To Clipboard?:", xmlNode.xmlStringByXPath("./Event/@CopyResultToClipBoard"));
                            break;
                        // A Profile row with single-space content comes first, then data type,
                        // DSN, user, password, flags, and the query both as a calculation and as
                        // text.
                        case "117":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Profile", " ");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Data Type:", xmlNode.xmlStringByXPath("./Profile/@DataType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("First Row Is Data?:", xmlNode.xmlStringByXPath("./Profile/@FirstRowIsData"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("DSN:", xmlNode.xmlStringByXPath("./Profile/@dsn"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("User Name:", xmlNode.xmlStringByXPath("./Profile/@UserName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Password (hover to view):", xmlNode.xmlStringByXPath("./Profile/@password"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Flags:", xmlNode.xmlStringByXPath("./Profile/@flags"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Query Type:", xmlNode.xmlStringByXPath("./Profile/@QueryType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Query (calc):", xmlNode.xmlStringByXPath("./Profile/QueryCalc/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Query (text):", xmlNode.xmlStringByXPath("./Profile/Query"));
                            break;
                        // A non-empty FileReference name produces a Target External Data Source
                        // row, and an empty one produces Target File: [Current File]. Exactly one
                        // of the two rows is appended.
                        case "138":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Password (hover to view):", xmlNode.xmlStringByXPath("./Password/Calculation"));
                            sidebarContent = sidebarContent + ((xmlNode.xmlStringByXPath("./FileReference/@name") != "") ? conditionalHTMLTableRowFromLabelAndContent("Target External Data Source:", xmlNode.xmlStringByXPath("./FileReference/@name")) : conditionalHTMLTableRowFromLabelAndContent("Target File:", "[Current File]"));
                            break;
                        // The no-dialog flag and the URL calculation.
                        case "111":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("URL:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Action value, object name, URL calculation and the URL custom flag.
                        case "146":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", xmlNode.xmlStringByXPath("./Action/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./ObjectName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("URL:", xmlNode.xmlStringByXPath("./URL/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("URL Custom?:", xmlNode.xmlStringByXPath("./URL/@custom"));
                            break;
                        case "84":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Multi-User?:", xmlNode.xmlStringByXPath("./MultiUser/@value"));
                            break;
                        case "94":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use System Formats?:", xmlNode.xmlStringByXPath("./Set/@state"));
                            break;
                        // Output flags, save type, path list and the create-directories flag.
                        case "37":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save Type?:", xmlNode.xmlStringByXPath("./SaveAsType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            break;
                        // The no-dialog flag and the path list only.
                        case "95":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            break;
                        // The select-all state is read once into a local and shown first, ahead of
                        // the field and repetition rows.
                        case "18":
                            string selectNewWindow = xmlNode.xmlStringByXPath("./SelectAll/@state");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select All?:", selectNewWindow);
                            var fieldName8 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName8 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName8 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            break;
                        case "178":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("State:", xmlNode.xmlStringByXPath("./PlaybackState/@value"));
                            break;
                        // The sort order value comes first, followed by field and repetition.
                        case "154":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Sort Order?:", xmlNode.xmlStringByXPath("./SortRecordsByField/@value"));
                            var fieldName9 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName9 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName9 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            break;
                        // InsertFrom is shown and then picks device-specific rows. Values not
                        // listed add only the field rows that follow the switch, because the
                        // switch has no default. The matches are exact, case-sensitive strings,
                        // including the space in "Video Camera" and "Bar Code".
                        case "161":
                            string insertFrom = xmlNode.xmlStringByXPath("./InsertFrom/@value");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Insert From:", insertFrom);
                            switch (insertFrom)
                            {
                                case "Signature":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Title:", xmlNode.xmlStringByXPath("./DeviceOptions/Title/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Message:", xmlNode.xmlStringByXPath("./DeviceOptions/Message/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Prompt:", xmlNode.xmlStringByXPath("./DeviceOptions/Prompt/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Presentation:", xmlNode.xmlStringByXPath("./DeviceOptions/Presentation/@choice"));
                                    break;
                                case "Camera":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Which Camera:", xmlNode.xmlStringByXPath("./DeviceOptions/Camera/@choice"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Resolution:", xmlNode.xmlStringByXPath("./DeviceOptions/Resolution/@choice"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Flash:", xmlNode.xmlStringByXPath("./DeviceOptions/LightMode/@choice"));

                                    break;
                                case "Video Camera":

                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Which Camera:", xmlNode.xmlStringByXPath("./DeviceOptions/Camera/@choice"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Resolution:", xmlNode.xmlStringByXPath("./DeviceOptions/Resolution/@choice"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Max Duration Limit?:", xmlNode.xmlStringByXPath("./DeviceOptions/MaxDuration/@state"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Max Duration:", xmlNode.xmlStringByXPath("./DeviceOptions/MaxDuration/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Start Immediately?:", xmlNode.xmlStringByXPath("./DeviceOptions/StartImmediately/@state"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Flash:", xmlNode.xmlStringByXPath("./DeviceOptions/LightMode/@choice"));
                                    break;
                                case "Microphone":

                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Max Duration Limit?:", xmlNode.xmlStringByXPath("./DeviceOptions/MaxDuration/@state"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Max Duration:", xmlNode.xmlStringByXPath("./DeviceOptions/MaxDuration/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Start Immediately?:", xmlNode.xmlStringByXPath("./DeviceOptions/StartImmediately/@state"));
                                    break;
                                // Besides the scan source, camera and resolution, the types
                                // attribute is decoded as a bitmask into one message per set bit
                                // and shown as a single row.
                                case "Bar Code":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Scan From:", xmlNode.xmlStringByXPath("./DeviceOptions/ScanFrom/@type"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Which Camera:", xmlNode.xmlStringByXPath("./DeviceOptions/Camera/@choice"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Resolution:", xmlNode.xmlStringByXPath("./DeviceOptions/Resolution/@choice"));

                                    string formatTypes = xmlNode.xmlStringByXPath("./DeviceOptions/Barcode/@types");
                                    var barcodeTypes = new List<string>();

                                    // A types value that does not parse as a 32-bit integer leaves
                                    // the list empty, and the row receives the result of joining
                                    // an empty list.
                                    if (Int32.TryParse(formatTypes, out int barcodeTypesValue))
                                    {
                                        // Each pass tests one bit by building 2 to the power of
                                        // the bit index. Example: types="5" is binary 101, so bits
                                        // 0 and 2 are set, and the messages for 1 and 4 are added
                                        // in that order and joined with a comma and a space.
                                        for (int bitCounter = 0; bitCounter < 32; bitCounter++) // max of 32 bits
                                        {
                                            var workingValue = System.Math.Pow(2, Convert.ToDouble(bitCounter));
                                            if (FlagsHelper.IsSet(Convert.ToInt64(barcodeTypesValue), Convert.ToInt64(workingValue)))
                                            {
                                                barcodeTypes.Add(DiffFlagMessages.flagMessageForBarcode_Bitmask32(Convert.ToInt32(workingValue)));
                                            }
                                        }
                                    }
                                    
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Bar Code Types:", StringExtension.joinWithSeparator(barcodeTypes, ", "));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent($"Flash:", xmlNode.xmlStringByXPath("./DeviceOptions/LightMode/@choice"));
                                    break;
                            }
                            // Field and repetition rows are added after the device rows for every
                            // InsertFrom value.
                            var fieldName10 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent + 
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName10 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName10 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            break;
                        // Script call rows. A trimmed, non-empty Calculated calculation replaces
                        // the script name row. Example: a calculation made only of spaces trims to
                        // empty, so the fixed Script name is shown instead.
                        case "1":
                        case "148":
                        case "164":
                            string scriptNameCalc = xmlNode.xmlStringByXPath("./Calculated/Calculation").Trim();
                            if (scriptNameCalc == "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script:", xmlNode.xmlStringByXPath("./Script/@name"));
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script Name Calc:", scriptNameCalc);
                            }
                            // File reference, parameter, current-script behaviour, wait flag and
                            // interval follow for all three ids, whichever script row was shown
                            // above.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("File Reference:", xmlNode.xmlStringByXPath("./FileReference/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameter:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Current Script Will:", xmlNode.xmlStringByXPath("./CurrentScript/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Wait For Completion?:", xmlNode.xmlStringByXPath("./WaitForCompletion/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Interval:", xmlNode.xmlStringByXPath("./Interval/Calculation"));
                            break;
                        // Pause time value, plus a duration calculation.
                        case "62":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Pause Time:", xmlNode.xmlStringByXPath("./PauseTime/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Duration:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // An empty FlushType is shown as Always, and any other value is shown as
                        // stored. A fixed note row follows through the constant row helper.
                        case "71":
                            string flushType = xmlNode.xmlStringByXPath("./FlushType/@value");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Cache:", flushType == "" ? "Always" : flushType);
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Functionality Change:", "Functionality change in FileMaker Pro 20.3");
                            break;
                        // These three ids show only a condition calculation.
                        case "68":
                        case "72":
                        case "125":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Condition:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Result, criteria and text cases below each read the step's direct
                        // Calculation child under their own label.
                        case "103":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Result:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        case "150":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Criteria:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Voice name and id attributes, the wait flag, and the text to speak as a
                        // calculation.
                        case "66":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Voice:", xmlNode.xmlStringByXPath("./SpeechOptions/@VoiceName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Voice ID:", xmlNode.xmlStringByXPath("./SpeechOptions/@VoiceId"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Wait For Completion?:", xmlNode.xmlStringByXPath("./WaitForCompletion/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Text:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // The no-dialog flag and a count calculation.
                        case "26":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Count:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // The no-dialog flag, the dial-preferences value and the phone number
                        // calculation.
                        case "65":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use Dial Preferences:", xmlNode.xmlStringByXPath("./UseDialPreferences/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Phone Number:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // These four ids share one on/off row read from the Set element's state
                        // attribute.
                        case "85":
                        case "86":
                        case "115":
                        case "168":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("On?:", xmlNode.xmlStringByXPath("./Set/@state"));
                            break;
                        // The name is the Name element's text and the content is the Value
                        // calculation. The repetition row is skipped only when the repetition
                        // calculation text is exactly "1". Empty or missing text, or "2", still
                        // adds the row.
                        case "141":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Name:", xmlNode.xmlStringByXPath("./Name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Content:", xmlNode.xmlStringByXPath("./Value/Calculation"));
                            if (xmlNode.xmlStringByXPath("./Repetition/Calculation") != "1")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            }
                            break;
                        // Object name and repetition, both as calculations.
                        case "145":
                        case "167":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./ObjectName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            break;
                        // Field, repetition and the select-all flag.
                        case "17":
                            var fieldName11 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent +
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName11 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName11 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            break;
                        // These six ids share field and repetition rows plus three flags: no
                        // style, select all and link available.
                        case "11":
                        case "12":
                        case "46":
                        case "47":
                        case "48":
                        case "49":
                            var fieldName12 = xmlNode.xmlStringByXPath("./Field/@name");
                            sidebarContent = sidebarContent +
                                conditionalHTMLTableRowFromLabelAndContent("Field Name:", (fieldName12 != "") ? xmlNode.xmlStringByXPath("./Field/@table") + "::" + fieldName12 : "");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Repetition:", xmlNode.xmlStringByXPath("./Repetition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Without Style?:", xmlNode.xmlStringByXPath("./NoStyle/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Link Available?:", xmlNode.xmlStringByXPath("./LinkAvail/@state"));
                            break;
                        // The same three flags as the group above, but the target comes from
                        // textLineForTargetDisplay instead of a field row.
                        case "13":
                        case "14":
                        case "60":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Without Style?:", xmlNode.xmlStringByXPath("./NoStyle/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Link Available?:", xmlNode.xmlStringByXPath("./LinkAvail/@state"));
                            break;
                        // The layout destination is reformatted by camelCaseToWords, then the
                        // target layout is shown both by name and by calculation under the same
                        // label, then the animation. Both Target Layout rows are requested; which
                        // one has content depends on the XML.
                        case "6":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout Destination:", StringExtension.camelCaseToWords(xmlNode.xmlStringByXPath("./LayoutDestination/@value")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Layout:", xmlNode.xmlStringByXPath("./Layout/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Target Layout:", xmlNode.xmlStringByXPath("./Layout/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Animation:", StringExtension.camelCaseToWords(xmlNode.xmlStringByXPath("./Animation/@value")));
                            break;
                        // Page setup: flags and seven PageFormat attributes, then one pair of rows
                        // per PlatformData child.
                        case "42":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Paper Left:", xmlNode.xmlStringByXPath("./PageFormat/@PaperLeft"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Paper Right:", xmlNode.xmlStringByXPath("./PageFormat/@PaperRight"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Paper Top:", xmlNode.xmlStringByXPath("./PageFormat/@PaperTop"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Paper Bottom:", xmlNode.xmlStringByXPath("./PageFormat/@PaperBottom"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Printable Width:", xmlNode.xmlStringByXPath("./PageFormat/@PrintableWidth"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Printable Height:", xmlNode.xmlStringByXPath("./PageFormat/@PrintableHeight"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Scale Factor:", xmlNode.xmlStringByXPath("./PageFormat/@ScaleFactor"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Page Orientation:", xmlNode.xmlStringByXPath("./PageFormat/@PageOrientation"));
                            // For each PlatformData element the whole text is taken.
                            // Toolbox.myHash of it is shown with its character count, so a
                            // 512-character text gives the hash plus (512 characters). The label
                            // carries the PlatformType attribute, and a second row shows
                            // Toolbox.hex2ascii of the same text. Ids 43 and 242 repeat this loop
                            // on PrintSettings.
                            foreach (XmlNode platformDataNode1 in xmlNode.nodeArrayForPath("./PageFormat/PlatformData"))
                            {
                                var platformData1 = platformDataNode1.xmlStringByXPath(".");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Platform " + platformDataNode1.xmlStringByXPath("./@PlatformType") + " (md5):", Toolbox.myHash(platformData1) + $"  ({platformData1.Length} characters)");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- as Text", Toolbox.hex2ascii(platformData1));
                            }
                            break;
                        // Print settings: flags and eight PrintSettings attributes shown as
                        // stored, then the same platform data loop as id 42, but over
                        // PrintSettings.
                        case "43":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("What to Print:", xmlNode.xmlStringByXPath("./PrintSettings/@PrintType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Copies:", xmlNode.xmlStringByXPath("./PrintSettings/@NumCopies"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Collated?:", xmlNode.xmlStringByXPath("./PrintSettings/@collated"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("All Pages?:", xmlNode.xmlStringByXPath("./PrintSettings/@AllPages"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("From Page:", xmlNode.xmlStringByXPath("./PrintSettings/@FromPage"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("To Page:", xmlNode.xmlStringByXPath("./PrintSettings/@ToPage"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Print to File?:", xmlNode.xmlStringByXPath("./PrintSettings/@PrintToFile"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Start With Page:", xmlNode.xmlStringByXPath("./PrintSettings/@PageNumberingOffset"));
                            foreach (XmlNode platformDataNode2 in xmlNode.nodeArrayForPath("./PrintSettings/PlatformData"))
                            {
                                var platformData2 = platformDataNode2.xmlStringByXPath(".");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Platform " + platformDataNode2.xmlStringByXPath("./@PlatformType") + " (md5):", Toolbox.myHash(platformData2) + $"  ({platformData2.Length} characters)");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- as Text", Toolbox.hex2ascii(platformData2));
                            }
                            break;
                        // Mail rows. The To, CC and BCC labels embed a carriage return and the
                        // UseFoundSet attribute, for example CC followed by (Use Found Set=True):,
                        // while the content is the address calculation.
                        case "63":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("To \r(Use Found Set=" + xmlNode.xmlStringByXPath("./To/@UseFoundSet") + "):", xmlNode.xmlStringByXPath("./To/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("CC \r(Use Found Set=" + xmlNode.xmlStringByXPath("./CC/@UseFoundSet") + "):", xmlNode.xmlStringByXPath("./CC/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("BCC \r(Use Found Set=" + xmlNode.xmlStringByXPath("./BCC/@UseFoundSet") + "):", xmlNode.xmlStringByXPath("./BCC/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Subject:", xmlNode.xmlStringByXPath("./Subject/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Message:", xmlNode.xmlStringByXPath("./Message/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Multiple Emails?:", xmlNode.xmlStringByXPath("./MultipleEmails/@state"));
                            // The SMTP details appear only when the SendViaSMTP state is exactly
                            // "True". The state row itself is always added.
                            string sendViaSMTP = xmlNode.xmlStringByXPath("./SendViaSMTP/@state");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Send Via SMTP?:", sendViaSMTP);
                            if (sendViaSMTP == "True")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP Name Desc:", xmlNode.xmlStringByXPath("./SMTPNameDescription/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP Email Address:", xmlNode.xmlStringByXPath("./SMTPEmailAddress/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP ReplyTo Address:", xmlNode.xmlStringByXPath("./SMTPReplyAddress/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP Server:", xmlNode.xmlStringByXPath("./SMTPServer/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP Port:", xmlNode.xmlStringByXPath("./SMTPPort/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SMTP User Name:", xmlNode.xmlStringByXPath("./SMTPUserName/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("SMTP Password (hover to view):", xmlNode.xmlStringByXPath("./SMTPPassword/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("SMTP Encryption Type:", xmlNode.xmlStringByXPath("./SMTPEncryptionType/@type"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("SMTP Authentication Type:", xmlNode.xmlStringByXPath("./SMTPAuthenticationType/@type"));
                            }
                            // Attachments come from the UniversalPathList nested under Attachment,
                            // not from a direct child of the step.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Attachment(s):", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./Attachment/UniversalPathList")));
                            break;
                        // Current File?: True is added only when both the file reference name and
                        // the ODBC data source name are empty, for example a step naming neither.
                        // The file and ODBC rows are still requested afterwards whichever case
                        // applies.
                        case "33":
                        case "34":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Open Hidden?:", xmlNode.xmlStringByXPath("./Option/@state"));
                            if (xmlNode.xmlStringByXPath("./FileReference/@name") == "" && xmlNode.xmlStringByXPath("./OdbcDataSource/@name") == "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Current File?:", "True");
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("File Reference:", xmlNode.xmlStringByXPath("./FileReference/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./FileReference/UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Data Source:", xmlNode.xmlStringByXPath("./OdbcDataSource/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("DSN:", xmlNode.xmlStringByXPath("./OdbcDataSource/@DSN"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Prompt?:", xmlNode.xmlStringByXPath("./OdbcDataSource/@promptForLogin"));
                            // The ODBC user name and password are calculations nested under
                            // OdbcDataSource. The password goes to the security row helper.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("User Name:", xmlNode.xmlStringByXPath("./OdbcDataSource/Username/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Password (hover to view):", xmlNode.xmlStringByXPath("./OdbcDataSource/Password/Calculation"));
                            // The five FilterTables attributes and the three retrieve flags are
                            // shown as stored.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Filter Tables by Name:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@tableName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Filter Tables by Schema:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@schemaName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Filter Tables by Catalog:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@catalogName"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Type-Based Filter?:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@typeBasedFilter"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Retrieve Tables?:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@retrieveTables"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Retrieve Views?:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@retrieveViews"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Retrieve System Tables?:", xmlNode.xmlStringByXPath("./OdbcDataSource/FilterTables/@retrieveSystemTables"));
                            break;
                        // The source value picks the rows. Object shows the calculation, or
                        // <Active Object> when it is empty, plus a repetition. Field shows
                        // table::name with a bracketed repetition. URL and any other value show
                        // the source calculation. The label embeds the source type, for example
                        // Source (URL):.
                        case "177":
                            string mediaSourceType = xmlNode.xmlStringByXPath("./Source/@value");
                            switch (mediaSourceType)
                            {
                                case "Object":
                                    var objectSource = xmlNode.xmlStringByXPath("./Source/Calculation");
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Source (" + mediaSourceType + "):", objectSource == "" ? "<Active Object>" : objectSource);
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("-- Repetition:", xmlNode.xmlStringByXPath("./Source/Repetition/Calculation"));
                                    break;
                                case "Field":
                                    // The repetition suffix is added only for values other than
                                    // "1" and empty. Example: repetition 3 gives T::F [3], while
                                    // repetition 1 gives T::F.
                                    var sourceRepetition = xmlNode.xmlStringByXPath("./Source/Field/@repetition");
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source (" + mediaSourceType + "):", xmlNode.xmlStringByXPath("./Source/Field/@table") + "::" + xmlNode.xmlStringByXPath("./Source/Field/@name") + ((sourceRepetition != "1" && sourceRepetition != "") ? " [" + sourceRepetition + "]" : ""));
                                    break;
                                case "URL":
                                default:
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Source (" + mediaSourceType + "):", xmlNode.xmlStringByXPath("./Source/Calculation"));
                                    break;
                            }
                            // The presentation, control and offset rows are shared by every source
                            // type and are added after the switch.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Presentation:", xmlNode.xmlStringByXPath("./Presentation/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Hide Controls?:", xmlNode.xmlStringByXPath("./HideControls/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Disable Interaction?:", xmlNode.xmlStringByXPath("./DisableInteraction/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Playback Position:", xmlNode.xmlStringByXPath("./PlaybackPosition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Start Offset:", xmlNode.xmlStringByXPath("./StartOffset/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("End Offset:", xmlNode.xmlStringByXPath("./EndOffset/Calculation"));
                            break;
                        // Presentation, volume, zoom reformatted by camelCaseToWords, four flags,
                        // three timing calculations and the sequence value.
                        case "179":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Presentation:", xmlNode.xmlStringByXPath("./Presentation/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Volume:", xmlNode.xmlStringByXPath("./Volume/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Zoom:", StringExtension.camelCaseToWords(xmlNode.xmlStringByXPath("./Zoom/@value")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Hide Controls?:", xmlNode.xmlStringByXPath("./HideControls/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Disable Interaction?:", xmlNode.xmlStringByXPath("./DisableInteraction/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Disable External Controls?:", xmlNode.xmlStringByXPath("./DisableExternalControls/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Pause In Background?:", xmlNode.xmlStringByXPath("./PauseInBackground/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Playback Position:", xmlNode.xmlStringByXPath("./PlaybackPosition/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Start Offset:", xmlNode.xmlStringByXPath("./StartOffset/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("End Offset:", xmlNode.xmlStringByXPath("./EndOffset/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Sequence:", xmlNode.xmlStringByXPath("./Sequence/@value"));
                            break;
                        // All monitor rows are read, with region values as calculations under
                        // MonitorType. A note is appended only when the monitor type is exactly
                        // Clear and a script name is still present, and it is built with
                        // header2SectionOnlyHTMLTable rather than a row helper.
                        case "185":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Monitor Type:", xmlNode.xmlStringByXPath("./MonitorType/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script:", xmlNode.xmlStringByXPath("./Script/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Script Parameter:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Name:", xmlNode.xmlStringByXPath("./MonitorType/RangeName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("UUID:", xmlNode.xmlStringByXPath("./MonitorType/ProximityUUID/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Major:", xmlNode.xmlStringByXPath("./MonitorType/MajorID/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Minor:", xmlNode.xmlStringByXPath("./MonitorType/MinorID/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Latitude:", xmlNode.xmlStringByXPath("./MonitorType/Latitude/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Longitude:", xmlNode.xmlStringByXPath("./MonitorType/Longitude/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Radius:", xmlNode.xmlStringByXPath("./MonitorType/Radius/Calculation"));
                            if (xmlNode.xmlStringByXPath("./MonitorType/@value") == "Clear" && xmlNode.xmlStringByXPath("./Script/@name") != "")
                            {
                                sidebarContent = sidebarContent + header2SectionOnlyHTMLTable("NOTE: A FileMaker bug is retaining and displaying a Script associated with this 'Clear' step.  Ths issue is caused by creating a Configure Region Monitor Script script step that has a script assigned, and then changing the Monitor Type to 'Clear'.  It can be fixed by placing a new Configure Region Monitor Script and selecting 'Clear' rather than editing a previously set step.  Or, you can ignore it, as it appears to be purely documentary in nature.");
                            }
                            break;
                        // Parameters are described by PluginStep/Parameter definitions. Each
                        // definition's ID attribute locates the matching stored value among
                        // ParameterValues/Object elements by their index attribute. Rows follow
                        // the definition order, not the order of the stored values.
                        case "186":
                            foreach (XmlNode parameterNode in xmlNode.nodeArrayForPath("./PluginStep/Parameter"))
                            {
                                var parameterID = parameterNode.attributeStringForName("ID");
                                var parameterDefault = parameterNode.attributeStringForName("Default");
                                var parameterType = parameterNode.attributeStringForName("Type");
                                var parameterLabel = parameterNode.attributeStringForName("Label");
                                // The lookup builds the ID into an XPath predicate. When no Object
                                // has that index, the node is null and the type branches below
                                // fall back to null or a default.
                                XmlNode parameterValueNode = xmlNode.xmlNodeByXPath("./ParameterValues/Object[@index='" + parameterID + "']");
                                // Type names are matched in lower-case and capitalised forms. Any
                                // other type shows UNDEFINED PARAMETER TYPE under the parameter's
                                // label.
                                switch (parameterType)
                                {
                                    // A target-type parameter ignores its own value node and shows
                                    // the step's target and select-all state. Two target
                                    // parameters would therefore add the target rows twice.
                                    case "target":
                                    case "Target":
                                        sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                                        sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Select Entire Contents", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                                        break;
                                    case "calc":
                                    case "Calc":
                                        sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, parameterValueNode != null ? parameterValueNode.xmlStringByXPath("./Calculation") : null);
                                        break;
                                    // For list parameters the stored value is an ID that is mapped
                                    // to the definition's Value element with that ID. Example: a
                                    // stored value of 2 shows the text of Value[@ID='2']. With no
                                    // stored value, the Default attribute is mapped the same way,
                                    // and with neither, [UNEXTRACTABLE] is shown.
                                    case "list":
                                    case "List":
                                        var listValue = parameterValueNode != null ? parameterValueNode.xmlStringByXPath(".") : null;
                                        // listValue is null only when the value node itself is
                                        // absent, because the ternary above assigns null only in
                                        // that case.
                                        if (listValue != null)
                                        {
                                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, parameterNode.xmlStringByXPath("./Value[@ID = '" + listValue + "']"));
                                        }
                                        else if (parameterDefault != "")
                                        {
                                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, parameterNode.xmlStringByXPath("./Value[@ID = '" + parameterDefault + "']"));
                                        }
                                        else
                                        {
                                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, "[UNEXTRACTABLE]");
                                        }
                                        break;
                                    // Boolean parameters show the value node's text as stored, or
                                    // null when no value node exists.
                                    case "bool":
                                    case "Bool":
                                        sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, parameterValueNode != null ? parameterValueNode.xmlStringByXPath(".") : null);
                                        break;
                                    default:
                                        sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation(parameterLabel, "UNDEFINED PARAMETER TYPE");
                                        break;
                                }
                            }
                            break;
                        // Action Clear shows just the action. Queue adds name, script, delay,
                        // title, body, three button labels and three foreground calculations. Any
                        // other value, including empty, shows a fixed unknown-action message.
                        case "187":
                            string notificationAction = xmlNode.xmlStringByXPath("./Action/@value");
                            switch (notificationAction)
                            {
                                case "Clear":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", notificationAction);
                                    break;
                                case "Queue":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", notificationAction);
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Name:", xmlNode.xmlStringByXPath("./Action/Name/Calculation"));
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script:", xmlNode.xmlStringByXPath("./Script/@name"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Delay:", xmlNode.xmlStringByXPath("./Action/Delay/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Title:", xmlNode.xmlStringByXPath("./Action/Title/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Body:", xmlNode.xmlStringByXPath("./Action/Body/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 1 Label:", xmlNode.xmlStringByXPath("./Action/Button1Label/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 2 Label:", xmlNode.xmlStringByXPath("./Action/Button2Label/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 3 Label:", xmlNode.xmlStringByXPath("./Action/Button3Label/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 1 Foreground:", xmlNode.xmlStringByXPath("./Action/Button1ForceFgnd/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 2 Foreground:", xmlNode.xmlStringByXPath("./Action/Button2ForceFgnd/Calculation"));
                                    sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Button 3 Foreground:", xmlNode.xmlStringByXPath("./Action/Button3ForceFgnd/Calculation"));
                                    break;
                                default:
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", "UNKNOWN ACTION TYPE - Neither 'Clear' nor 'Queue'");
                                    break;
                            }
                            break;
                        // Window name and path list use the constant row helper, followed by three
                        // option states and the JSON options calculation nested under SaXML.
                        case "3":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Window Name:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Include details for analysis tools:", xmlNode.xmlStringByXPath("./Option/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save Binary Data Under Node:", xmlNode.xmlStringByXPath("./OutputEntireBinaryData/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Specify JSON Options by Calculation:", xmlNode.xmlStringByXPath("./SpecifyJSONOptions/@state"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("JSON Options Calculation:", xmlNode.xmlStringByXPath("./SaXML/JSONOptions/Calculation"));
                            break;
                        case "96":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Window Name:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // The file id is the step's direct Calculation child, shown through the
                        // constant calculation helper.
                        case "196":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("File ID:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Path list and the create-directories flag.
                        case "190":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            break;
                        case "197":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            break;
                        // Target rule shared with ids 188, 189, 191, 192 and 193. Trimmed Field
                        // text wins and is shown as a variable. Otherwise, a table or name makes a
                        // Target Field row with UNDEFINED for the missing part. Otherwise no
                        // target row is added. Example: table T with no name gives T::UNDEFINED.
                        case "194":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("File ID:", xmlNode.xmlStringByXPath("./Calculation"));
                            var targetVariable1 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName1 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName1 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable1 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Target Variable:", targetVariable1);
                            }
                            else if (targetFieldName1 != "" || targetTableName1 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Field:", (targetTableName1 == "" ? "UNDEFINED" : targetTableName1) + "::" + (targetFieldName1 == "" ? "UNDEFINED" : targetFieldName1));
                            }
                            var targetRepetition1 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            var repetitionCalc1 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            // A Field repetition of "0" defers to the Repetition calculation. Any
                            // other non-empty value is shown as the literal repetition, and an
                            // empty one adds no row. Example: repetition 0 with calculation $i
                            // shows $i, while repetition 2 shows 2.
                            if (targetRepetition1 == "0")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Repetition:", repetitionCalc1);
                            }
                            else if (targetRepetition1 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Repetition:", targetRepetition1);
                            }
                            break;
                        // Path list first, then the same target and repetition rules as id 194.
                        case "188":
                        case "189":
                        case "191":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            var targetVariable2 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName2 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName2 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable2 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Target Variable:", targetVariable2);
                            }
                            else if (targetFieldName2 != "" || targetTableName2 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Field:", (targetTableName2 == "" ? "UNDEFINED" : targetTableName2) + "::" + (targetFieldName2 == "" ? "UNDEFINED" : targetFieldName2));
                            }
                            var targetRepetition2 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            var repetitionCalc2 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            if (targetRepetition2 == "0")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Repetition:", repetitionCalc2);
                            }
                            else if (targetRepetition2 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Repetition:", targetRepetition2);
                            }
                            break;
                        // Read-type codes map to fixed text: 1 is UTF-16, 2 is UTF-8, 3 is Bytes,
                        // and anything else shows UNANTICIPATED RESPONSE. The amount and the
                        // target follow the id 194 rules.
                        case "193":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("File ID:", xmlNode.xmlStringByXPath("./Calculation"));
                            string readType = xmlNode.xmlStringByXPath("./DataSourceType/@value");
                            string readAsText = "";
                            switch (readType)
                            {
                                case "1":
                                    readAsText = "UTF-16"; break;
                                case "2":
                                    readAsText = "UTF-8"; break;
                                case "3":
                                    readAsText = "Bytes"; break;
                                default:
                                    readAsText = "UNANTICIPATED RESPONSE"; break;
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Read As:", readAsText);
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Amount:", xmlNode.xmlStringByXPath("./Count/Calculation"));
                            var targetVariable3 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName3 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName3 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable3 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Target Variable:", targetVariable3);
                            }
                            else if (targetFieldName3 != "" || targetTableName3 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Field:", (targetTableName3 == "" ? "UNDEFINED" : targetTableName3) + "::" + (targetFieldName3 == "" ? "UNDEFINED" : targetFieldName3));
                            }
                            var targetRepetition3 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            var repetitionCalc3 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            if (targetRepetition3 == "0")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Repetition:", repetitionCalc3);
                            }
                            else if (targetRepetition3 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Repetition:", targetRepetition3);
                            }
                            break;
                        // Path list and new name, both through the constant calculation helper.
                        case "199":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Path List:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("New Name:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // The position is read from a lower-case position element, so the path is
                        // case-sensitive and Position would not match.
                        case "195":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("File ID:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Position:", xmlNode.xmlStringByXPath("./position/Calculation"));
                            break;
                        // Write-type codes here map 1 to UTF-16 and 2 to UTF-8, and any other
                        // value, including 3, shows UNANTICIPATED RESPONSE.
                        case "192":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("File ID:", xmlNode.xmlStringByXPath("./Calculation"));
                            string writeType = xmlNode.xmlStringByXPath("./DataSourceType/@value");
                            string writeAsText = "";
                            switch (writeType)
                            {
                                case "1":
                                    writeAsText = "UTF-16"; break;
                                case "2":
                                    writeAsText = "UTF-8"; break;
                                default:
                                    writeAsText = "UNANTICIPATED RESPONSE"; break;
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Write As:", writeAsText);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Append Line Feed?:", xmlNode.xmlStringByXPath("./AppendLineFeed/@state"));
                            // The field or variable is labelled as the source rather than the
                            // target, with the same precedence and repetition rule as ids 188 to
                            // 194.
                            var sourceVariable4 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var sourceFieldName4 = xmlNode.xmlStringByXPath("./Field/@name");
                            var sourceTableName4 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (sourceVariable4 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Source Variable:", sourceVariable4);
                            }
                            else if (sourceFieldName4 != "" || sourceTableName4 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Field:", (sourceTableName4 == "" ? "UNDEFINED" : sourceTableName4) + "::" + (sourceFieldName4 == "" ? "UNDEFINED" : sourceFieldName4));
                            }
                            var sourceRepetition4 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            var repetitionCalc4 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            if (sourceRepetition4 == "0")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Repetition:", repetitionCalc4);
                            }
                            else if (sourceRepetition4 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Repetition:", sourceRepetition4);
                            }
                            break;
                        // Only an Option state of exactly True shows On; anything else, including
                        // a missing attribute, shows Off. The error calculation follows.
                        case "200":
                            string logErrorsState = xmlNode.xmlStringByXPath("./Option/@state");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Log Errors?:", logErrorsState == "True" ? "On" : "Off");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Error Calc:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Object and function name, then parameters numbered from 1 by their
                        // position in the Parameters/P list.
                        case "175":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./ObjectName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Function Name:", xmlNode.xmlStringByXPath("./FunctionName/Calculation"));
                            List<XmlNode> parameterNodes = xmlNode.nodeArrayForPath("./Parameters/P");
                            for (int parameterIndex = 0; parameterIndex < parameterNodes.Count; parameterIndex++)
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Parameter {parameterIndex + 1}:", parameterNodes[parameterIndex].xmlStringByXPath("./Calculation"));
                            }
                            break;
                        // The script name comes before the action value, followed by three
                        // calculations nested under Action.
                        case "201":
                            string nfcAction = xmlNode.xmlStringByXPath("./Action/@value");
                            string nfcScript = xmlNode.xmlStringByXPath("./Script/@name");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script:", nfcScript);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", nfcAction);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Timeout:", xmlNode.xmlStringByXPath("./Action/Timeout/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Read Multiple?:", xmlNode.xmlStringByXPath("./Action/ReadMultiple/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("JSON Output?:", xmlNode.xmlStringByXPath("./Action/JSONOutput/Calculation"));
                            break;
                        // The model action comes from the Operation element's text. When that is
                        // empty, FirstWords takes one word from the whole ConfigureCoreML text,
                        // and the row is added only when that result is not empty.
                        case "202":
                            string modelOperation = xmlNode.xmlStringByXPath("./ConfigureCoreML/Operation");
                            if (modelOperation != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Model Action:", modelOperation);
                            }
                            else
                            {
                                string modelActionWord = FirstWords(xmlNode.xmlStringByXPath("./ConfigureCoreML"), 1);
                                if (modelActionWord != string.Empty)
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Model Action:", modelActionWord);
                                }
                            }
                            // Target field and repetition follow the same rules as ids 188 to 194,
                            // but there is no variable branch here. Field text alone adds no
                            // target row.
                            var targetFieldName5 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName5 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetFieldName5 != "" || targetTableName5 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Target Field:", (targetTableName5 == "" ? "UNDEFINED" : targetTableName5) + "::" + (targetFieldName5 == "" ? "UNDEFINED" : targetFieldName5));
                            }
                            var targetRepetition5 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            var repetitionCalc5 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            if (targetRepetition5 == "0")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Repetition:", repetitionCalc5);
                            }
                            else if (targetRepetition5 != "")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Repetition:", targetRepetition5);
                            }
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Model Name:", xmlNode.xmlStringByXPath("./ConfigureCoreML/Name/Calculation"));
                            break;
                        // The select-all flag is placed before the target here, then the request
                        // calculation.
                        case "203":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select Entire Contents:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Request:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        // Three flags shown as stored, with no inversion.
                        case "205":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Skip data entry validation:", xmlNode.xmlStringByXPath("./Option/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Override ESS locking conflicts:", xmlNode.xmlStringByXPath("./ESSForceCommit/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Skip auto-enter options:", xmlNode.xmlStringByXPath("./SkipAutoEntry/@state"));
                            break;
                        // The condition calculation row is added only when the Option state is
                        // exactly True. Error code and message always follow.
                        case "207":
                            string conditionEnabled = xmlNode.xmlStringByXPath("./Option/@state");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Condition Enabled?:", conditionEnabled);
                            if (conditionEnabled == "True")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Condition", xmlNode.xmlStringByXPath("./Condition/Calculation"));
                            }
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Error Code:", xmlNode.xmlStringByXPath("./ErrorCode/Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Error Message:", xmlNode.xmlStringByXPath("./ErrorMessage/Calculation"));
                            break;
                        case "208":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Calculation:", xmlNode.xmlStringByXPath("./Calculation"));
                            break;
                        case "209":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("MainDictionary:", xmlNode.xmlStringByXPath("./MainDictionary/@value"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("UniversalPathList:", StringExtensionSidebar.returnsAfterSemicolons(xmlNode.xmlStringByXPath("./UniversalPathList")));
                            break;
                        // Script and callback script, each with its own parameter calculation and
                        // file reference.
                        case "210":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Script:", xmlNode.xmlStringByXPath("./Script/@name"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Script Parameter:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("File Reference:", xmlNode.xmlStringByXPath("./FileReference/@name"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Callback Script:", xmlNode.xmlStringByXPath("./CallbackScript/ScriptName/@name"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Callback Script Parameter:", xmlNode.xmlStringByXPath("./CallbackScript/ScriptParameter/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Callback File Reference:", xmlNode.xmlStringByXPath("./CallbackScript/FileReference/@name"));
                            break;
                        // Target first, then flow, URL, flags and options.
                        case "211":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Flow:", xmlNode.xmlStringByXPath("./Flow"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("URL:", xmlNode.xmlStringByXPath("./Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Don't encode URL?:", xmlNode.xmlStringByXPath("./DontEncodeURL/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select All?:", xmlNode.xmlStringByXPath("./SelectAll/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Verify SSL?:", xmlNode.xmlStringByXPath("./VerifySSLCertificates/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Options:", xmlNode.xmlStringByXPath("./CURLOptions/Calculation"));
                            break;
                        // Each calculation path is an XPath union of two element spellings, so
                        // whichever spelling the XML uses is found. The provider value goes
                        // through remapModelProvider before display.
                        case "212":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./SetLLMAccount/AccountName/Calculation | ./SetLLMAccout/AccoutName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Model Provider:", remapModelProvider(xmlNode.xmlStringByXPath("./LLMType/@value")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Endpoint:", xmlNode.xmlStringByXPath("./SetLLMAccount/Endpoint/Calculation | ./SetLLMAccout/Endpoint/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("API key:", xmlNode.xmlStringByXPath("./SetLLMAccount/AccessAPIKey/Calculation | ./SetLLMAccout/AccessAPIKey/Calculation"));
                            break;
                        // Target first, then four calculations nested under LLMEmbedding.
                        case "215":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMEmbedding/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Embedding Model:", xmlNode.xmlStringByXPath("./LLMEmbedding/Model/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Input:", xmlNode.xmlStringByXPath("./LLMEmbedding/InputText/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMEmbedding/Parameters/Calculation"));
                            break;
                        // The source row is built only when at least one Field node exists under
                        // LLMBulkEmbedding. A missing table or name becomes <Table Missing> or
                        // <Field Missing>. Example: one Field with name E and no table gives
                        // <Table Missing>::E. With no Field node, the row receives an empty
                        // string.
                        case "216":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            List<XmlNode> bulkEmbeddingFields = xmlNode.nodeArrayForPath("./LLMBulkEmbedding/Field");
                            string bulkSourceTable = xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Field/@table");
                            string bulkSourceField = xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Field/@name");
                            string bulkSourceDisplay = "";
                            if (bulkEmbeddingFields.Count > 0)
                            {
                                bulkSourceDisplay = (bulkSourceTable == "" ? "<Table Missing>" : bulkSourceTable) + "::" + (bulkSourceField == "" ? "<Field Missing>" : bulkSourceField);
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Source Field:", bulkSourceDisplay);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Embedding Model:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Model/Calculation"));
                            // Replace Target Contents, Continue on Error and Show Summary are
                            // presence flags: an element that exists counts as True whatever its
                            // content.
                            List<XmlNode> overwriteNodes = xmlNode.nodeArrayForPath("./LLMBulkEmbedding/Overwrite");
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Replace Target Contents", overwriteNodes.Count == 0 ? "False" : "True");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Parameters/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Continue on Error:", xmlNode.xmlNodeByXPath("./LLMBulkEmbedding/ContinueOnError") != null ? "True" : "False");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Show Summary:", xmlNode.xmlNodeByXPath("./LLMBulkEmbedding/ShowSummary") != null ? "True" : "False");
                            break;
                        // The verbose and truncate rows are presence flags counted through
                        // nodeArrayForPath, so any number of matching elements above zero gives
                        // True.
                        case "217":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("On?:", xmlNode.xmlStringByXPath("./Set/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("File Name:", xmlNode.xmlStringByXPath("./LLMDebugLog/FileName/Calculation"));
                            List<XmlNode> verboseNodes = xmlNode.nodeArrayForPath("./LLMDebugLog/VerboseMode");
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Verbose?:", verboseNodes.Count == 0 ? "False" : "True");
                            List<XmlNode> truncateNodes = xmlNode.nodeArrayForPath("./LLMDebugLog/TruncateEmbeddingVectorsMode");
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Truncate Messages?:", truncateNodes.Count == 0 ? "False" : "True");
                            break;
                        // Query type codes 1, 2 and 3 map to fixed words; any other value leaves
                        // the text empty.
                        case "218":
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            string semanticQueryType = xmlNode.xmlStringByXPath("./LLMSemanticFind/Query/@type");
                            string semanticQueryText = "";
                            if (semanticQueryType == "1")
                            {
                                semanticQueryText = "Natural language";
                            }
                            else if (semanticQueryType == "2")
                            {
                                semanticQueryText = "Vector data";
                            }
                            else if (semanticQueryType == "3")
                            {
                                semanticQueryText = "Image";
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Query", semanticQueryText);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMSemanticFind/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Embedding Model:", xmlNode.xmlStringByXPath("./LLMSemanticFind/LLMEmbeddingModel/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Text:", xmlNode.xmlStringByXPath("./LLMSemanticFind/Text/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Image:", xmlNode.xmlStringByXPath("./LLMSemanticFind/Image/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMSemanticFind/Parameters/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Return count:", xmlNode.xmlStringByXPath("./LLMSemanticFind/Count/Calculation"));
                            // The cosine condition rows appear only when a Condition element
                            // exists. Codes 1 to 5 map to comparison phrases and other codes give
                            // empty text. The threshold calculation is always shown alongside
                            // them.
                            if (xmlNode.nodeArrayForPath("./LLMSemanticFind/Condition").Count > 0)
                            {
                                string conditionType = xmlNode.xmlStringByXPath("./LLMSemanticFind/Condition/@type");
                                string conditionText = "";
                                if (conditionType == "1")
                                {
                                    conditionText = "greater than";
                                }
                                else if (conditionType == "2")
                                {
                                    conditionText = "less than";
                                }
                                else if (conditionType == "3")
                                {
                                    conditionText = "equal to";
                                }
                                else if (conditionType == "4")
                                {
                                    conditionText = "greater than or equal to";
                                }
                                else if (conditionType == "5")
                                {
                                    conditionText = "less than or equal to";
                                }
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Cosine similarity condition", conditionText);
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Cosine similarity value:", xmlNode.xmlStringByXPath("./LLMSemanticFind/Threshold/Calculation"));
                            }
                            // Records codes 1 and 2 map to fixed phrases and other codes give
                            // empty text. The save target goes to getFieldOrVarSubNode with the
                            // nested SaveResult Field node.
                            string semanticRecordsType = xmlNode.xmlStringByXPath("./LLMSemanticFind/Records/@type");
                            string semanticRecordsText = "";
                            if (semanticRecordsType == "1")
                            {
                                semanticRecordsText = "All records";
                            }
                            else if (semanticRecordsType == "2")
                            {
                                semanticRecordsText = "Current found set";
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Records", semanticRecordsText);
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Save Result:", xmlNode.xmlNodeByXPath("./LLMSemanticFind/SaveResult/Field"));
                            break;
                        case "223":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("On?:", xmlNode.xmlStringByXPath("./Set/@state"));
                            break;
                        // Rows read from PerformSQLQuerybyNaturalLanguage, then a save target,
                        // then two optional sections for data tables and web viewer settings.
                        case "214":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/Model/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Prompt:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/PromptMessage/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Options:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/OptionsSelectionType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Options by JSON Data:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/OptionsName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/Action"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Stream:", xmlNode.xmlStringByXPath("./Stream/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Prompt Template:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/TemplateName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/Parameters/Calculation"));
                            // A non-empty repetition calculation is appended in brackets to the
                            // target. Example: variable $r with repetition 2 gives $r[2], and a
                            // field with table T and no name gives T::UNDEFINED[2]. Variables are
                            // labelled Save Result and fields Response Target.
                            string repetitionCalc6 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            string repetitionSuffix6 = repetitionCalc6 == "" ? "" : "[" + repetitionCalc6 + "]";
                            var targetVariable6 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName6 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName6 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable6 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Save Result:", targetVariable6 + repetitionSuffix6);
                            }
                            else if (targetFieldName6 != "" || targetTableName6 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Response Target:", (targetTableName6 == "" ? "UNDEFINED" : targetTableName6) + "::" + (targetFieldName6 == "" ? "UNDEFINED" : targetFieldName6) + repetitionSuffix6);
                            }
                            // The Data Tables section, with a heading built from
                            // wrapHTMLInTableHeader2 and style_H2_HTML, is added only when
                            // TablesSelectionType has text. Table aliases are numbered from 1 in
                            // document order.
                            if (xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/TablesSelectionType") != "")
                            {
                                sidebarContent = sidebarContent + StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Data Tables"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Select:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/TablesSelectionType"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Tables:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/TablesName/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("DLL:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/ByDDL/Calculation"));
                                List<XmlNode> tableAliasNodes = xmlNode.nodeArrayForPath("./PerformSQLQuerybyNaturalLanguage/TableAliases/Table");
                                int tableCounter = 0;
                                foreach (XmlNode tableAliasNode in tableAliasNodes)
                                {
                                    tableCounter++;
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Table {tableCounter}:", tableAliasNode.xmlStringByXPath("./@name"));
                                }
                            }
                            // The web viewer section depends on whether a WebScript element
                            // exists, and its parameters are numbered from 1 in document order.
                            if (xmlNode.xmlNodeByXPath("./PerformSQLQuerybyNaturalLanguage/WebScript") != null)
                            {
                                sidebarContent = sidebarContent + StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Perform JavaScript in Web Viewer"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/WebScript/ObjectName/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Function Name:", xmlNode.xmlStringByXPath("./PerformSQLQuerybyNaturalLanguage/WebScript/FunctionName/Calculation"));
                                List<XmlNode> webScriptParameterNodes1 = xmlNode.nodeArrayForPath("./PerformSQLQuerybyNaturalLanguage/WebScript/WebScriptParameters/P");
                                int webParameterCounter1 = 0;
                                foreach (XmlNode webScriptParameterNode1 in webScriptParameterNodes1)
                                {
                                    webParameterCounter1++;
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Parameter {webParameterCounter1}:", webScriptParameterNode1.xmlStringByXPath("./Calculation"));
                                }
                            }
                            break;
                        // Account, model, prompt and the agentic flag come first, followed by the
                        // response target, tool and message fields, history settings and an
                        // optional web viewer section.
                        case "220":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/Model/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Prompt:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/PromptMessage/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Agentic Mode:", xmlNode.xmlStringByXPath("./Set/@state"));
                            // A non-empty Repetition calculation wins. Otherwise the Field
                            // repetition is used unless it is 0 or 1, and failing both there is no
                            // suffix. Example: an empty calculation with Field repetition 3 gives
                            // [3], repetition 1 gives no suffix, and calculation $n gives [$n]
                            // whatever the Field says.
                            string repetitionCalc7 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            string fieldRepetition7 = xmlNode.xmlStringByXPath("./Field/@repetition");
                            string repetitionValue7;
                            if (repetitionCalc7 != "")
                            {
                                repetitionValue7 = repetitionCalc7;
                            }
                            else if (fieldRepetition7 != "0" && fieldRepetition7 != "1")
                            {
                                repetitionValue7 = fieldRepetition7;
                            }
                            else
                            {
                                repetitionValue7 = "";
                            }
                            string repetitionSuffix7 = repetitionValue7 == "" ? "" : "[" + repetitionValue7 + "]";
                            var targetVariable7 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName7 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName7 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable7 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Save Result:", targetVariable7 + repetitionSuffix7);
                            }
                            else if (targetFieldName7 != "" || targetTableName7 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Response:", (targetTableName7 == "" ? "UNDEFINED" : targetTableName7) + "::" + (targetFieldName7 == "" ? "UNDEFINED" : targetFieldName7) + repetitionSuffix7);
                            }
                            // Tool calls and messages are chosen from LLMRequestWithTools Field
                            // elements by their type attribute. Each is handed to
                            // getFieldOrVarSubNode, which receives null when that type is absent.
                            XmlNode toolCallsNode = xmlNode.xmlNodeByXPath("./LLMRequestWithTools/Field[@type='ToolCalls']");
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Tool Calls from Model:", toolCallsNode);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Instructions:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/Instructions/Calculation"));
                            XmlNode messagesNode = xmlNode.xmlNodeByXPath("./LLMRequestWithTools/Field[@type='Messages']");
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Messages:", messagesNode);
                            // The history target is the SlidingWindowVariable text plus a
                            // bracketed repetition when that calculation is not empty. With
                            // neither, an empty string goes to the row helper.
                            string historyRepetition = xmlNode.xmlStringByXPath("./LLMRequestWithTools/SlidingWindowVariableRepetition/Calculation");
                            string historyRepetitionSuffix = historyRepetition == "" ? "" : "[" + historyRepetition + "]";
                            string historyVariable = xmlNode.xmlStringByXPath("./LLMRequestWithTools/SlidingWindowVariable");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Save Message History To:", historyVariable + historyRepetitionSuffix);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Save Message History Count:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/SlidingWindowMessageCount/Calculation"));
                            // IncludeToolCalls is compared to "1"; any other value shows False.
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Include Tool Calls:", (xmlNode.xmlStringByXPath("./LLMRequestWithTools/SlidingWindowVariable/@IncludeToolCalls") == "1") ? "True" : "False");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Temperature:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/Temperature/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Tool Definitions:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/ToolDefinitions/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Stream:", xmlNode.xmlStringByXPath("./Stream/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/Parameters/Calculation"));
                            if (xmlNode.xmlNodeByXPath("./LLMRequestWithTools/WebScript") != null)
                            {
                                sidebarContent = sidebarContent + StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Perform JavaScript in Web Viewer"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Object Name:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/WebScript/ObjectName/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Function Name:", xmlNode.xmlStringByXPath("./LLMRequestWithTools/WebScript/FunctionName/Calculation"));
                                List<XmlNode> webScriptParameterNodes2 = xmlNode.nodeArrayForPath("./LLMRequestWithTools/WebScript/WebScriptParameters/P");
                                int webParameterCounter2 = 0;
                                foreach (XmlNode webScriptParameterNode2 in webScriptParameterNodes2)
                                {
                                    webParameterCounter2++;
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation($"Parameter {webParameterCounter2}:", webScriptParameterNode2.xmlStringByXPath("./Calculation"));
                                }
                            }
                            break;
                        // The Action text is mapped to display words for None, Query and Data API,
                        // and any other value is shown unchanged. The save target follows the same
                        // bracketed-repetition rule as id 214.
                        case "221":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMCreateFind/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./LLMCreateFind/Model/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("User Prompt:", xmlNode.xmlStringByXPath("./LLMCreateFind/UserPrompt/Calculation"));
                            string findAction = xmlNode.xmlStringByXPath("./LLMCreateFind/Action");
                            string findActionText = "";
                            if (findAction == "None")
                            {
                                findActionText = "Find Request as JSON";
                            }
                            else if (findAction == "Query")
                            {
                                findActionText = "Found Set";
                            }
                            else if (findAction == "Data API")
                            {
                                findActionText = "Found Set as JSON";
                            }
                            else
                            {
                                findActionText = findAction;
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Get:", findActionText);
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMCreateFind/Parameters/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Template Name:", xmlNode.xmlStringByXPath("./LLMCreateFind/TemplateName/Calculation"));
                            string repetitionCalc8 = xmlNode.xmlStringByXPath("./Repetition/Calculation");
                            string repetitionSuffix8 = repetitionCalc8 == "" ? "" : "[" + repetitionCalc8 + "]";
                            var targetVariable8 = xmlNode.xmlStringByXPath("./Field").Trim();
                            var targetFieldName8 = xmlNode.xmlStringByXPath("./Field/@name");
                            var targetTableName8 = xmlNode.xmlStringByXPath("./Field/@table");
                            if (targetVariable8 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Save Result:", targetVariable8 + repetitionSuffix8);
                            }
                            else if (targetFieldName8 != "" || targetTableName8 != "")
                            {
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndCalculation("Response Target:", (targetTableName8 == "" ? "UNDEFINED" : targetTableName8) + "::" + (targetFieldName8 == "" ? "UNDEFINED" : targetFieldName8) + repetitionSuffix8);
                            }
                            break;
                        // Prompt template rows. The provider goes through remapModelProvider, and
                        // the RAG prompt path is a union of two element spellings.
                        case "226":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Template Name:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/TemplateName/Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Model Provider:", remapModelProvider(xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/ModelProvider")));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Template Type:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/RequestType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("SQL Prompt:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/SQLPrompt/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Natural Language Prompt:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/NaturalLanguagePrompt/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Find Request Prompt:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/FindRequestPrompt/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("RAG Prompt:", xmlNode.xmlStringByXPath("./ConfigurePromptTemplate/RAGPrompt/Calculation | ./ConfigurePromptTemplate/RAGPPrompt/Calculation"));
                            break;
                        // The action text decides the rest. Add shows the data source, then a
                        // container field, file path or input text depending on that source.
                        // Prompt shows the prompt, models, stream flag, template, target and
                        // parameters. Remove shows only parameters. Any other action adds nothing
                        // beyond the first three rows.
                        case "219":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./RAGSpace/RAGAccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Space ID:", xmlNode.xmlStringByXPath("./RAGSpace/SpaceID/Calculation"));
                            string ragAction = xmlNode.xmlStringByXPath("./RAGSpace/RAGSpaceAction");
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Action:", ragAction);
                            if (ragAction == "Add")
                            {
                                string ragDataSource = xmlNode.xmlStringByXPath("./RAGSpace/DataSource");
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("RAG Data:", ragDataSource);
                                // Container sources, sync or async, use the step's Field node.
                                // File sources show the raw UniversalPathList. Any other data
                                // source value falls to the input-text row.
                                if (ragDataSource == "FromContainer" || ragDataSource == "FromContainerAsync")
                                {
                                    sidebarContent = sidebarContent + getFieldOrVarSubNode("From Container:", xmlNode.xmlNodeByXPath("./Field"));
                                }
                                else if (ragDataSource == "FromFile" || ragDataSource == "FromFileAsync")
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("From File:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                }
                                else
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Input Text:", xmlNode.xmlStringByXPath("./RAGSpace/InputText/Calculation"));
                                }
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Detect Vertical Text:", xmlNode.xmlStringByXPath("./DetectVertical/@state"));
                                sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Tokens Per Text Chunk?:", xmlNode.xmlStringByXPath("./RAGSpaceTokensPerTextChunk/@state"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Tokens Per Chunk Calc:", xmlNode.xmlStringByXPath("./RAGSpace/RAGSpaceTokensPerTextChunk/Calculation"));
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Response Target:", xmlNode.xmlNodeByXPath("./RAGSpace/Field"));
                            }
                            else if (ragAction == "Prompt")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Prompt Message:", xmlNode.xmlStringByXPath("./RAGSpace/PromptMessage/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("AI Account Name:", xmlNode.xmlStringByXPath("./RAGSpace/AIAccountName/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./RAGSpace/Model/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Stream?:", xmlNode.xmlStringByXPath("./Stream/@state"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Template Name:", xmlNode.xmlStringByXPath("./RAGSpace/TemplateName/Calculation"));
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Response Target:", xmlNode.xmlNodeByXPath("./Field"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./RAGSpace/Parameters/Calculation"));
                            }
                            else if (ragAction == "Remove")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./RAGSpace/Parameters/Calculation"));
                            }
                            break;
                        // Account and base model, the training data source, path and table
                        // occurrence come first, then an optional completion field, the response
                        // target and parameters.
                        case "213":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./FineTuneLLM/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Base Model:", xmlNode.xmlStringByXPath("./FineTuneLLM/FineTuneBaseModelName/Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Training Data:", xmlNode.xmlStringByXPath("./FineTuneLLM/DataSource"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("File Path:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Table Occurrence:", xmlNode.xmlStringByXPath("./Table/@name"));
                            // The completion field row is added only when FineTuneLLM has a Field
                            // element. It shows table::name unless both parts are empty: table T
                            // and name C give T::C, while a Field element with neither gives an
                            // empty string.
                            if (xmlNode.xmlNodeByXPath("./FineTuneLLM/Field") != null)
                            {
                                string completionTable = xmlNode.xmlStringByXPath("./FineTuneLLM/Field/@table");
                                string completionFieldName = xmlNode.xmlStringByXPath("./FineTuneLLM/Field/@name");
                                string completionField = (completionTable == "" && completionFieldName == "") ? "" : completionTable + "::" + completionFieldName;
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Completion Field:", completionField);
                            }
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Response Target:", xmlNode.xmlNodeByXPath("./Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./FineTuneLLM/Parameters/Calculation"));
                            break;
                        // Formatting flag, table occurrence, completion field, raw output path,
                        // three prompt calculations and three output flags.
                        case "225":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Format for Fine-Tuning?:", xmlNode.xmlStringByXPath("./FineTuneFormat/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Table Occurrence:", xmlNode.xmlStringByXPath("./Table/@name"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Completion Field:", xmlNode.xmlNodeByXPath("./Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Ouput File Path:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("System Prompt:", xmlNode.xmlStringByXPath("./SaveAsJSONL/SystemPrompt/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("User Prompt:", xmlNode.xmlStringByXPath("./SaveAsJSONL/UserPrompt/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Assistant Prompt:", xmlNode.xmlStringByXPath("./SaveAsJSONL/AssistantPrompt/Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Create Folders?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Auto-Open:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Create Email:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                            break;
                        // Action and algorithm go through remapModelAction and remapAlgorithm. The
                        // skip-records flag is True exactly when its element exists.
                        case "222":
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Action:", remapModelAction(xmlNode.xmlStringByXPath("./LLMTrain/LLMTrainAction")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model Name:", xmlNode.xmlStringByXPath("./LLMTrain/LLMTrainModelName/Calculation"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Algorithm:", remapAlgorithm(xmlNode.xmlStringByXPath("./LLMTrain/LLMAlgorithm")));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Train Vectors Field:", xmlNode.xmlNodeByXPath("./LLMTrain/LLMTrainVectorsField/Field"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Train Target Field:", xmlNode.xmlNodeByXPath("./LLMTrain/LLMTrainLabelsField/Field"));
                            sidebarContent = sidebarContent + constantHTMLTableRowFromLabelAndContent("Skip Empty Records?:", xmlNode.xmlNodeByXPath("./LLMTrain/LLMTrainSkipRecords") != null ? "True" : "False");
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMTrain/LLMTrainModelParameters/Calculation"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Save Model To:", xmlNode.xmlNodeByXPath("./Field"));
                            break;
                        // Layout rows like id 74, with the same destination switch, but the window
                        // styles are added only when ShowInNewWindow is exactly True.
                        case "228":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Row List:", xmlNode.xmlStringByXPath("./RowList/Calculation"));
                            string layoutDestinationList = xmlNode.xmlStringByXPath("./LayoutDestination/@value");
                            switch (layoutDestinationList)
                            {
                                case "SelectedLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", xmlNode.xmlStringByXPath("./Layout/@name")); break;
                                case "CurrentLayout":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Layout:", "[Current Layout]"); break;
                                case "LayoutNameByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Name:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                case "LayoutNumberByCalc":
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout Number:", xmlNode.xmlStringByXPath("./Layout/Calculation")); break;
                                default:
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Layout:", "[DDR ERROR - Undeterminable]"); break;
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Animation:", StringExtension.camelCaseToWords(xmlNode.xmlStringByXPath("./Animation/@value")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("New Window?:", xmlNode.xmlStringByXPath("./ShowInNewWindow/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Window Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Height:", xmlNode.xmlStringByXPath("./Height/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Width:", xmlNode.xmlStringByXPath("./Width/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Top:", xmlNode.xmlStringByXPath("./DistanceFromTop/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Left:", xmlNode.xmlStringByXPath("./DistanceFromLeft/Calculation"));
                            if (xmlNode.xmlStringByXPath("./ShowInNewWindow/@state") == "True")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Style:", xmlNode.xmlStringByXPath("./NewWndStyles/@Style"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Close?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Close"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Minimize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Minimize"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Maximize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Maximize"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Zoom Control?:", xmlNode.xmlStringByXPath("./NewWndStyles/@ZoomControlArea"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Resize?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Resize"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Dim Parent Window?:", xmlNode.xmlStringByXPath("./NewWndStyles/@DimParentWindow"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Menu Bar?:", xmlNode.xmlStringByXPath("./NewWndStyles/@MenuBar"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Toolbars?:", xmlNode.xmlStringByXPath("./NewWndStyles/@Toolbars"));
                            }
                            break;
                        // Account name, endpoint, API key through the security helper, and the SSL
                        // flag.
                        case "227":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("RAG Account Name:", xmlNode.xmlStringByXPath("./ConfigureRAGAccount/RAGAccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Endpoint:", xmlNode.xmlStringByXPath("./ConfigureRAGAccount/Endpoint/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("API Key:", xmlNode.xmlStringByXPath("./ConfigureRAGAccount/AccessAPIKey/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Verify SSL Certs:", xmlNode.xmlStringByXPath("./VerifySSLCertificates/@state"));
                            break;
                        // Option state True shows a Delete action with name and instance id. False
                        // shows Set with those plus the value. Any other state, including a
                        // missing one, shows only an error action row.
                        case "238":
                            string variableOptionState = xmlNode.xmlStringByXPath("./Option/@state");
                            if (variableOptionState == "True")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", "Delete");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Name:", xmlNode.xmlStringByXPath("./Name"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Instance ID:", xmlNode.xmlStringByXPath("./InstaceID/Calculation"));
                            }
                            else if (variableOptionState == "False")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", "Set");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Name:", xmlNode.xmlStringByXPath("./Name"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Instance ID:", xmlNode.xmlStringByXPath("./InstaceID/Calculation"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Value:", xmlNode.xmlStringByXPath("./Value/Calculation"));
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Action:", "UNKNOWN? - ERROR IN PARSING");
                            }
                            break;
                        // nodePresenceToBooleanString turns the presence of the Overwrite and
                        // ContinueOnError elements into the value shown. Source and target go
                        // through getFieldOrVarSubNode.
                        case "240":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Model/Calculation"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Source Field:", xmlNode.xmlNodeByXPath("./LLMBulkEmbedding/Field"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Target Field:", xmlNode.xmlNodeByXPath("./Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Replace Target Contents?:", nodePresenceToBooleanString(xmlNode.xmlNodeByXPath("./LLMBulkEmbedding/Overwrite")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Continue on Error?:", nodePresenceToBooleanString(xmlNode.xmlNodeByXPath("./LLMBulkEmbedding/ContinueOnError")));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Parameters:", xmlNode.xmlStringByXPath("./LLMBulkEmbedding/Parameters/Calculation"));
                            break;
                        // The target row is appended last here, after the three calculations,
                        // unlike the other embedding cases that put the target first.
                        case "241":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Account Name:", xmlNode.xmlStringByXPath("./LLMEmbedding/AccountName/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Model:", xmlNode.xmlStringByXPath("./LLMEmbedding/Model/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Input Text:", xmlNode.xmlStringByXPath("./LLMEmbedding/InputText/Calculation"));
                            sidebarContent = sidebarContent + textLineForTargetDisplay(xmlNode);
                            break;
                        // Document properties, security flags with two passwords through the
                        // security helper, view attributes and page settings, all read from
                        // CreatePDFFile.
                        case "243":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Title:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Title/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Subject:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Subject/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Author:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Author/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Keywords:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Keywords/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Require Open Password?:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@requireOpenPassword"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/OpenPassword/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Require Password to Control Printing, Edit, and Security?:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@requireControlEditPassword"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Control Password:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/ControlPassword/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Printing:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@controlPrinting"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Editing:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@controlEditing"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Enable Copying?:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@enableCopying"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Allow Screen Reader?:", xmlNode.xmlStringByXPath("./CreatePDFFile/Security/@allowScreenReader"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Show:", xmlNode.xmlStringByXPath("./CreatePDFFile/View/@show"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Page Layout:", xmlNode.xmlStringByXPath("./CreatePDFFile/View/@pageLayout"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("View Magnification:", xmlNode.xmlStringByXPath("./CreatePDFFile/View/@magnification"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("All Pages?:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Pages/@AllPages"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Number From:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Pages/NumberFrom/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Page Range Start:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Pages/PageRange/From/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Page Range End:", xmlNode.xmlStringByXPath("./CreatePDFFile/Document/Pages/PageRange/To/Calculation"));
                            break;
                        // PDFSaveType File shows the path list and password, plus any leftover
                        // Field node labelled Deadwood. Target shows the field or variable and
                        // password, plus any non-empty leftover path list labelled Deadwood. Any
                        // other value shows an error row only. Ids 244, 245 and 242 follow the
                        // same pattern.
                        case "246":
                            string pdfOpenSourceType = xmlNode.xmlStringByXPath("./OpenPDFFile/PDFSaveType");
                            if (pdfOpenSourceType == "File")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "File");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./OpenPDFFile/OpenPassword/Calculation"));
                                if (xmlNode.xmlNodeByXPath("./Field") != null)
                                {
                                    sidebarContent = sidebarContent + getFieldOrVarSubNode("Source (Deadwood):", xmlNode.xmlNodeByXPath("./Field"));
                                }
                            }
                            else if (pdfOpenSourceType == "Target")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "Field/Variable");
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Source:", xmlNode.xmlNodeByXPath("./Field"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./OpenPDFFile/OpenPassword/Calculation"));
                                if (xmlNode.xmlStringByXPath("./UniversalPathList") != "")
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List (Deadwood):", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                }
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source:", "UNKNOWN? - ERROR IN PARSING");
                            }
                            break;
                        // Same File and Target split as id 246, but read from AppendPDFFile.
                        case "244":
                            string pdfAppendSourceType = xmlNode.xmlStringByXPath("./AppendPDFFile/PDFSaveType");
                            if (pdfAppendSourceType == "File")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "File");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./AppendPDFFile/OpenPassword/Calculation"));
                                if (xmlNode.xmlNodeByXPath("./Field") != null)
                                {
                                    sidebarContent = sidebarContent + getFieldOrVarSubNode("Source (Deadwood):", xmlNode.xmlNodeByXPath("./Field"));
                                }
                            }
                            else if (pdfAppendSourceType == "Target")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "Field/Variable");
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Source:", xmlNode.xmlNodeByXPath("./Field"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./AppendPDFFile/OpenPassword/Calculation"));
                                if (xmlNode.xmlStringByXPath("./UniversalPathList") != "")
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List (Deadwood):", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                }
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source:", "UNKNOWN? - ERROR IN PARSING");
                            }
                            break;
                        // File adds the output file and three flags; Target adds the target and a
                        // filename calculation. Each branch shows the other branch's leftover data
                        // as Deadwood.
                        case "245":
                            string pdfCloseSaveType = xmlNode.xmlStringByXPath("./ClosePDFFile/PDFSaveType");
                            if (pdfCloseSaveType == "File")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save To:", "File");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Output File:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Directories?:", xmlNode.xmlStringByXPath("./CreateDirectories/@state"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Auto-Open?:", xmlNode.xmlStringByXPath("./AutoOpen/@state"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Create Email?:", xmlNode.xmlStringByXPath("./CreateEmail/@state"));
                                if (xmlNode.xmlNodeByXPath("./Field") != null)
                                {
                                    sidebarContent = sidebarContent + getFieldOrVarSubNode("Source (Deadwood):", xmlNode.xmlNodeByXPath("./Field"));
                                }
                            }
                            else if (pdfCloseSaveType == "Target")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save To:", "Field/Variable");
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Target:", xmlNode.xmlNodeByXPath("./Field"));
                                if (xmlNode.xmlStringByXPath("./UniversalPathList") != "")
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List (Deadwood):", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                }
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Filename:", xmlNode.xmlStringByXPath("./ClosePDFFile/PDFName/Calculation"));
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source:", "UNKNOWN? - ERROR IN PARSING");
                            }
                            break;
                        // The branch is chosen by an Option state of True or False rather than by
                        // a PDFSaveType element. Print settings rows and the platform data loop
                        // follow for every branch, including the error branch.
                        case "242":
                            string printPdfOption = xmlNode.xmlStringByXPath("./Option/@state");
                            if (printPdfOption == "True")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "File");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List:", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./PrintSettings/Password/Calculation"));
                                if (xmlNode.xmlNodeByXPath("./Field") != null)
                                {
                                    sidebarContent = sidebarContent + getFieldOrVarSubNode("Source (Deadwood):", xmlNode.xmlNodeByXPath("./Field"));
                                }
                            }
                            else if (printPdfOption == "False")
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source Type:", "Field/Variable");
                                sidebarContent = sidebarContent + getFieldOrVarSubNode("Source:", xmlNode.xmlNodeByXPath("./Field"));
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndSecurity("Open Password:", xmlNode.xmlStringByXPath("./PrintSettings/Password/Calculation"));
                                if (xmlNode.xmlStringByXPath("./UniversalPathList") != "")
                                {
                                    sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Path List (Deadwood):", xmlNode.xmlStringByXPath("./UniversalPathList"));
                                }
                            }
                            else
                            {
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Source:", "UNKNOWN? - ERROR IN PARSING");
                            }
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("No Dialog?:", xmlNode.xmlStringByXPath("./NoInteract/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Restore Print Options?:", xmlNode.xmlStringByXPath("./Restore/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Use Print Options?:", xmlNode.xmlStringByXPath("./PrintSettings/UsePrintOptionsFromEnabled/@state"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Use Print Options From:", xmlNode.xmlNodeByXPath("./PrintSettings/UsePrintOptionsFrom/Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Save Print Options?:", xmlNode.xmlStringByXPath("./PrintSettings/SavePrintOptionsToEnabled/@state"));
                            sidebarContent = sidebarContent + getFieldOrVarSubNode("Save Print Options To:", xmlNode.xmlNodeByXPath("./PrintSettings/SavePrintOptionsTo/Field"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Print Type:", xmlNode.xmlStringByXPath("./PrintSettings/@PrintType"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Copy Count:", xmlNode.xmlStringByXPath("./PrintSettings/@NumCopies"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("All Pages?:", xmlNode.xmlStringByXPath("./PrintSettings/@AllPages"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Page Offset:", xmlNode.xmlStringByXPath("./PrintSettings/@PageNumberingOffset"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Collated?:", xmlNode.xmlStringByXPath("./PrintSettings/@collated"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Print To File?:", xmlNode.xmlStringByXPath("./PrintSettings/@PrintToFile"));
                            foreach (XmlNode platformDataNode3 in xmlNode.nodeArrayForPath("./PrintSettings/PlatformData"))
                            {
                                var platformData3 = platformDataNode3.xmlStringByXPath(".");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Platform " + platformDataNode3.xmlStringByXPath("./@PlatformType") + " (md5):", Toolbox.myHash(platformData3) + $"  ({platformData3.Length} characters)");
                                sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("-- as Text", Toolbox.hex2ascii(platformData3));
                            }
                            break;
                        // Window selection rows plus four geometry calculations.
                        case "119":
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Window:", xmlNode.xmlStringByXPath("./Window/@value"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndContent("Limit To Current File?:", xmlNode.xmlStringByXPath("./LimitToWindowsOfCurrentFile/@state"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Name:", xmlNode.xmlStringByXPath("./Name/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Height:", xmlNode.xmlStringByXPath("./Height/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Width:", xmlNode.xmlStringByXPath("./Width/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Top:", xmlNode.xmlStringByXPath("./DistanceFromTop/Calculation"));
                            sidebarContent = sidebarContent + conditionalHTMLTableRowFromLabelAndCalculation("Distance From Left:", xmlNode.xmlStringByXPath("./DistanceFromLeft/Calculation"));
                            break;
                        // Ids reaching this default show one header naming the id and step name in
                        // place of parameter rows. The two common header rows above are still
                        // present. Support for a new id means adding a case above this one.
                        default:
                            sidebarContent = sidebarContent + StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_Normal("ERROR - FMPerception has not been taught to surface the individual paramaters of this step: " + ID + " - " + xmlNode.xmlStringByXPath("./@name")));
                            break;

                    }
                    // Ends the outer default branch. Only this branch reaches the wrap below,
                    // since the skip-list cases and the null-node path have already returned.
                    break;
            }
            // The collected rows become one table. Example: an id with no inner case gives a table
            // holding the Script Line row, the Step row and the error header.
            retVal = StringExtensionSidebar.wrapHTMLInTable(sidebarContent);
            return retVal;
        }
    }

}
