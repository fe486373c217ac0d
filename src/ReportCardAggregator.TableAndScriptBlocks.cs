/*
 * Builds two report-card blocks, Tables and Scripts, from XML report nodes, one node per file.
 * Each generator wraps every node in a DatumCommon and, in parallel, fills its keyValueStore with
 * per-file collections from currentQueryMemory or XPath, stamping each item with its file name.
 * The datums are then sorted by file name and merged by aggregateKeyValueStore, and rows are built
 * from both the merged store and the per-file stores. When exactly one node is passed, fileNode
 * and filePath are set; the rows built by hand here add per-file tooltip rows only when filePath
 * is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Threading.Tasks;


namespace PelriTia
{
    partial class ReportCardAggregator
    {
        // Generate Table Block
        Block generateTableBlock(List<XmlNode> targetNodes)
        {
            // Rows are appended in the order of the Add calls below, so that order is the order of
            // the block's rows.
            Block tableBlock = new Block("Tables");

            // Build a datum store, so each row becomes a datum object that can store metadata for that row.
            List<DatumCommon> datumStore = targetNodes.ConvertAll(x => new DatumCommon(x));
            // Each iteration reads and writes only its own datum, so iterations finish in any
            // order; the list's order is settled by the sort after the loop.
            Parallel.ForEach(datumStore, datum =>
            {
                XmlNode targetNode = datum.node;

                // Gather and store file-specific variables for use by this datum.
                string localFileName = targetNode.xmlStringByXPath("/FMPReport/File/@name");
                // Stored on the datum so the sort below and the tooltip rows can use the file
                // name.
                datum.fileName = localFileName;

                // Results are looked up by query type and this file's name, so each datum holds
                // only its own file's items.
                var tables = currentQueryMemory.retrieveResultsFor(XMLQueryType.Tables, localFileName);
                var fields = currentQueryMemory.retrieveResultsFor(XMLQueryType.FieldsFlat, localFileName);
                var tableOccurances = currentQueryMemory.retrieveResultsFor(XMLQueryType.TableOccurrences, localFileName);
                // The match is an exact, case-sensitive string compare against "True"; any other
                // spelling of the shadow attribute leaves the table out of the ESS set.
                var tablesESS = tables.ToList().FindAll(fin => fin.xmlNode.xmlStringByXPath("./@shadow") == "True");


                // These TAB_ keys are the names the row builders and aggregateKeyValueStore look
                // up later; a key renamed here must also be renamed in the row calls.
                datum.keyValueStore["TAB_tables"] = tables;
                datum.keyValueStore["TAB_fields"] = fields;
                datum.keyValueStore["TAB_tableOccurrences"] = tableOccurances;
                // FindAll returns a List, so it is wrapped to match the store's
                // ObservableCollection value type.
                datum.keyValueStore["TAB_tablesESS"] = new ObservableCollection<BrowserItem>(tablesESS);


                // Stamps AGGREGATE_FileName on every item in every stored collection, so each item
                // still names its source file after the per-file stores are merged. An ESS table
                // sits in both TAB_tables and TAB_tablesESS and is simply stamped twice with the
                // same value.
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> keyValueItem in datum.keyValueStore)
                {
                    // Copied to a List to use List.ForEach; the items themselves are shared, so
                    // the stamp lands on the stored objects.
                    List<BrowserItem> tempList = new List<BrowserItem>(keyValueItem.Value);

                    tempList.ForEach(innerObj =>
                    {
                        innerObj.detailData["AGGREGATE_FileName"] = localFileName;
                    });
                }
            });
            // Sort alphabetically by file path.
            datumStore.Sort((x, y) => x.fileName.CompareTo(y.fileName));

            //Check to see if our targetnodes represents a single file.  If it does, we need to get the name of the file for use in the intersection block.
            string filePath = null;
            XmlNode fileNode = null;
            // A single node means a single-file report; fileNode and filePath stay null for
            // several files, and the null filePath is what the rows below check.
            if (targetNodes.Count == 1)
            {
                fileNode = targetNodes[0];
                filePath = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }

            // Merges every datum's collections key by key into one store covering all files.
            Dictionary<string, ObservableCollection<BrowserItem>> aggregateStore = aggregateKeyValueStore(datumStore);

            tableBlock.rows.Add(blockRowForCountPerFile("Table Count", "TAB_tables", "Tables", fileNode, XMLQueryType.Tables, aggregateStore, datumStore,
                "As the count of tables increases, complexity tends to increase.",
                "tables per file average", filePath));

            // TAB_tables is the comparison key here, so ESS tables are measured against all tables
            // rather than against files.
            tableBlock.rows.Add(blockRowForPercentComparison(
                indentSpaces + "ESS Tables", "TAB_tablesESS", "ESS Tables", fileNode, XMLQueryType.Tables, aggregateStore, datumStore, "TAB_tables",
                "External SQL Sources is a powerful tool, but its overuse can lead to performance issues, and it can also cause problems when doing offline development (if you don't still have access to the ODBC data sources from your offline development environment).",
                "of tables are stored externally in ODBC data sources", filePath));


            // Fields are compared against TAB_tables, giving the fields-per-table figure named in
            // the last text.
            tableBlock.rows.Add(blockRowForBasicComparison("Field Count", "TAB_fields", "Fields", fileNode, XMLQueryType.FieldsFlat, aggregateStore, datumStore, "TAB_tables",
                "As the number of fields per table increases, it suggests a system designed without modern FileMaker best practices in mind.",
                "fields per table average", filePath));


            // Table occurrences are likewise compared against TAB_tables.
            tableBlock.rows.Add(blockRowForBasicComparison("Table Occurrences", "TAB_tableOccurrences", "Table Occurrences", fileNode, XMLQueryType.TableOccurrences, aggregateStore, datumStore, "TAB_tables", "As the count of table occurrences per table increases, complexity tends to increase.  In a multi-file solution, table occurences in a file are considered to be part of that file, even if the base table exists in a separate file.",
                "table occurrences per table", filePath));



            return tableBlock;
        }

        /// <summary>
        /// Fills each datum with script, group and step collections, merges them, and builds ten
        /// rows; rows 4, 5 and the group row are built by hand here, the rest by the shared row
        /// helpers.
        /// </summary>
        Block generateScriptBlock(List<XmlNode> targetNodes)
        {
            Block scriptBlock = new Block("Scripts");

            // Build a datum store, so each row becomes a datum object that can store metadata for that row.
            List<DatumCommon> datumStore = targetNodes.ConvertAll(x => new DatumCommon(x));
            // As in the table block, each iteration touches only its own datum, and order is fixed
            // by the later sort.
            Parallel.ForEach(datumStore, datum =>
            {
                XmlNode targetNode = datum.node;


                // Gather and store file-specific variables for use by this datum.
                string localFileName = targetNode.xmlStringByXPath("/FMPReport/File/@name");
                datum.fileName = localFileName;



                // Scripts come from query memory already flattened; each item's detailData carries
                // the SCRIPT_ keys read below.
                var scripts = currentQueryMemory.retrieveResultsFor(XMLQueryType.ScriptsFlat, localFileName);
                // The union selects groups that are direct children of ScriptCatalog plus any
                // group whose parent is a group; an XPath union returns each matching node once.
                var groupNodes = targetNode.nodeArrayForPath("/FMPReport/File/ScriptCatalog/Group | /FMPReport/File/ScriptCatalog//Group/Group");
                // Groups are built straight from the XML nodes rather than from
                // currentQueryMemory.
                var groups = myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(groupNodes);

                // Full-access scripts
                var scriptsFullAccess = scripts.Where(filt => filt.detailData["SCRIPT_FullAccess"] == "True");

                // In-Menu Scripts
                var scriptsInMenu = scripts.Where(filt => filt.detailData["SCRIPT_IncludeInMenu"] == "True");

                // Script complexity
                ObservableCollection<BrowserItem> scriptsCyclomaticComplexity = sortByNumericKeyDescending(scripts, "SCRIPT_CyclomaticComplexity");

                // Script length (active steps)
                ObservableCollection<BrowserItem> scriptsLength = sortByNumericKeyDescending(scripts, "SCRIPT_StepCountActive");


                // Steps are filtered three ways below; the Where results are lazy and run only
                // when wrapped in collections further down.
                var steps = currentQueryMemory.retrieveResultsFor(XMLQueryType.StepsFlat, localFileName);
                // Active steps are those whose inverted disabled flag reads "True".
                var stepsActive = steps.Where(filt => filt.detailData["STEP_Disabled"].fmpTrueFalseInverted() == "True");
                var stepsInactive = steps.Where(filt => filt.detailData["STEP_Disabled"] == "True");
                // Steps whose id attribute is "89" are treated as comment steps for the next two
                // filters.
                var stepsComment = steps.Where(filt => filt.xmlNode.attributeStringForName("id") == "89");
                // Characters stripped before testing whether a comment step holds any real text.
                char[] charsToTrim = { '*', ' ', '\'' };
                // A comment counts as whitespace when its StepText is empty after trimming
                // asterisks, spaces and single quotes; for example "** ' **" trims to "" and is
                // counted.
                var stepsCommentWhitespace = stepsComment.Where(filt => filt.xmlNode.xmlStringByXPath("./StepText").Trim(charsToTrim) == "");
                // This tests the untrimmed text, so "***" counts as both whitespace and comment
                // text, while an empty StepText counts only as whitespace.
                var stepsCommentText = stepsComment.Where(filt => filt.xmlNode.xmlStringByXPath("./StepText") != "");



                // Store the information the datum (row) has gathered for use by the aggregator (block).
                datum.keyValueStore["SCPT_scripts"] = scripts;
                // Keys prefixed SCPT_ must match the keys used by the row calls and by the
                // re-sorts after aggregation.
                datum.keyValueStore["SCPT_groups"] = groups;

                // Wrapping here runs the lazy filters inside the parallel body, so each datum
                // stores finished collections.
                datum.keyValueStore["SCPT_scriptsFullAccess"] = new ObservableCollection<BrowserItem>(scriptsFullAccess);
                datum.keyValueStore["SCPT_scriptsInMenu"] = new ObservableCollection<BrowserItem>(scriptsInMenu);

                // Already sorted descending, so index 0 of each per-file list is that file's
                // largest value, which the tooltip loops for rows 4 and 5 rely on.
                datum.keyValueStore["SCPT_scriptsCyclomaticComplexity"] = scriptsCyclomaticComplexity;
                datum.keyValueStore["SCPT_scriptsLength"] = scriptsLength;

                datum.keyValueStore["SCPT_steps"] = steps;
                // Each ObservableCollection is built from its filtered sequence at this point.
                datum.keyValueStore["SCPT_stepsActive"] = new ObservableCollection<BrowserItem>(stepsActive);
                datum.keyValueStore["SCPT_stepsInactive"] = new ObservableCollection<BrowserItem>(stepsInactive);
                datum.keyValueStore["SCPT_stepsComment"] = new ObservableCollection<BrowserItem>(stepsCommentText);
                datum.keyValueStore["SCPT_stepsCommentWhitespace"] = new ObservableCollection<BrowserItem>(stepsCommentWhitespace);



                // Every item in every stored collection gets its file name, so merged lists can
                // still show where each item came from.
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> keyValueItem in datum.keyValueStore)
                {
                    // ToList gives a List for ForEach; the stamped objects are the stored items
                    // themselves.
                    keyValueItem.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                }


            });

            // Sort alphabetically by file path.
            datumStore.Sort((x, y) => x.fileName.CompareTo(y.fileName));


            //Check to see if our targetnodes represents a single file.  If it does, we need to get the name of the file for use in the intersection block.
            string filePath = null;
            XmlNode fileNode = null;
            if (targetNodes.Count == 1)
            {
                fileNode = targetNodes[0];
                filePath = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
            }
            #region Calculate totals
            // The merged store holds all files' items, so the two ranked lists are sorted again to
            // put the overall maximum at index 0 for rows 4 and 5.
            Dictionary<string, ObservableCollection<BrowserItem>> aggregateStore = aggregateKeyValueStore(datumStore);
            aggregateStore["SCPT_scriptsCyclomaticComplexity"] = sortByNumericKeyDescending(aggregateStore["SCPT_scriptsCyclomaticComplexity"], "SCRIPT_CyclomaticComplexity");
            aggregateStore["SCPT_scriptsLength"] = sortByNumericKeyDescending(aggregateStore["SCPT_scriptsLength"], "SCRIPT_StepCountActive");
            #endregion
            // Row 1
            scriptBlock.rows.Add(blockRowForCountPerFile("Script Count", "SCPT_scripts", "Scripts", fileNode, XMLQueryType.ScriptsFlat, aggregateStore, datumStore,
                "As the count of Scripts increases, complexity tends to increase.",
                "scripts per file average", filePath));

            // Row 2
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Full-Access Scripts", "SCPT_scriptsFullAccess", "Full-Access Scripts", fileNode, XMLQueryType.ScriptsFlat, aggregateStore, datumStore, "SCPT_scripts",
                "A high number of full-access scripts suggests issues with access privileges.",
                "of scripts run with full-access", filePath));

            // Row 3
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Scripts Visible in Menu", "SCPT_scriptsInMenu", "In-Menu Scripts", fileNode, XMLQueryType.ScriptsFlat, aggregateStore, datumStore, "SCPT_scripts",
                "A high number of in-menu scripts may suggest an issue with script organization.  It may also allow users access to functions they should not run directly from a random context.  A lower number suggests that scripts menu is being maintained, indicating that any new scripts may need to be assessed for inclusion.",
                "of scripts are visible in the Scripts menu", filePath));

            // Row 4

            var scriptMax = aggregateStore["SCPT_scriptsLength"];
            string scriptMaxLabel = "Script Length Maximum";
            string scriptMaxHelp = "Exceptionally long scripts can be difficult to read and maintain, even if well commented.<br><br>Counts only <i>active</i> script steps.";
            // Stays 0 when there are no scripts or when the top value is null or not an integer.
            int scriptMaxLargestActiveIntRaw = 0;
            string scriptMaxLargestActive0;
            string scriptFutureCollaborativeMeasurement;
            // After the re-sort, scriptMax[0] is the script with the most active steps across all
            // files.
            if (scriptMax.Count > 0)
            {
                string sma = scriptMax[0].detailData["SCRIPT_StepCountActive"];
                if (sma != null)
                    if (Int32.TryParse(sma, out int smaInt))
                        scriptMaxLargestActiveIntRaw = smaInt;
            }
            // The maximum is formatted as a whole number for display.
            scriptMaxLargestActive0 = scriptMaxLargestActiveIntRaw.basicNumberFormatter0();
            // This row has no second measurement, so an empty string fills that column.
            scriptFutureCollaborativeMeasurement = "";
            // The BrowserItem carries the full ranked list, so browsing from the row shows scripts
            // from longest to shortest.
            Row scriptMaxRow = new Row(scriptMaxLabel, "SCPT_scriptsLength", scriptMaxLargestActive0, scriptFutureCollaborativeMeasurement, scriptMaxHelp,
                new BrowserItem("Scripts by Active Step Count", "SCPT_scriptsLength", XMLQueryType.ScriptsFlat, fileNode, myQueryController, scriptMax));
            // One tooltip row per file, in file-name order, showing that file's longest script.
            if (filePath == null) // Only necessary for multi-file calculations.
                foreach (DatumCommon datum in datumStore)
                {
                    // This per-file list was sorted in the parallel loop, so its first item is the
                    // file's longest script.
                    var datumStoreScriptMax = datum.keyValueStore["SCPT_scriptsLength"];
                    int largestActiveScriptIntRaw = 0;
                    string largestActiveScript0;
                    string fileTotal;
                    if (datumStoreScriptMax.Count > 0)
                    {
                        string sma = datumStoreScriptMax[0].detailData["SCRIPT_StepCountActive"];
                        if (sma != null)
                            if (Int32.TryParse(sma, out int smaInt))
                                largestActiveScriptIntRaw = smaInt;
                    }
                    // A file with no scripts shows 0, the same default as the overall value.
                    largestActiveScript0 = largestActiveScriptIntRaw.basicNumberFormatter0() ?? "";
                    fileTotal = "";
                    scriptMaxRow.tooltipRows.Add(new DetailRow(datum.fileName, largestActiveScript0, fileTotal));
                }
            scriptBlock.rows.Add(scriptMaxRow);

            // Row 5
            var scriptComplexityMax = aggregateStore["SCPT_scriptsCyclomaticComplexity"];
            // Row 5 repeats the row 4 pattern with the cyclomatic complexity key.
            string scriptComplexityMaxLabel = "Cyclomatic Complexity (Simplified) Maximum";
            string scriptComplexityMaxHelp = "Cyclomatic Complexity is an expression of how many possible paths there are through a script.  It is <i>not</i> an expression of how many steps are in a script. A script with no loops or if statements will have a cyclomatic complexity of 1, even if it is hundreds of lines long.  The maximum cyclomatic complexity will only be zero if there are no scripts at all." +
                "<br><br>The 'Simplified' aspect is that Cyclomatic Complexity does not currently account for variations in calculations and conditions.  It accounts for only flow-control script steps.";
            // Stays 0 when there are no scripts or the top value can't be parsed, matching the
            // help text's note about a zero maximum.
            int scriptMaxComplexity = 0;
            if (scriptComplexityMax.Count > 0)
            {
                string scs = scriptComplexityMax[0].detailData["SCRIPT_CyclomaticComplexity"];
                if (scs != null)
                    if (Int32.TryParse(scs, out int scsInt))
                        scriptMaxComplexity = scsInt;
            }
            String scriptMaxComplexity0 = scriptMaxComplexity.basicNumberFormatter0();
            String scriptFutureCollaborativeMeasurementR5 = "";
            Row scriptComplexityMaxRow = new Row(scriptComplexityMaxLabel, "SCPT_scriptsCyclomaticComplexity", scriptMaxComplexity0, scriptFutureCollaborativeMeasurementR5, scriptComplexityMaxHelp,
                new BrowserItem("Scripts by Cyclomatic Complexity", "SCPT_scriptsCyclomaticComplexity", XMLQueryType.ScriptsFlat, fileNode, myQueryController, scriptComplexityMax));
            // One tooltip row per file, giving each file's highest complexity.
            if (filePath == null) // Only necessary for multi-file calculations.
                foreach (DatumCommon datum in datumStore)
                {
                    // Sorted descending in the parallel loop, so index 0 holds this file's
                    // maximum.
                    var datumStoreScriptStepCompMax = datum.keyValueStore["SCPT_scriptsCyclomaticComplexity"];
                    int perFileLargestCyclomaticComplexityIntRaw = 0;
                    if (datumStoreScriptStepCompMax.Count > 0)
                    {
                        string perFileLargestStepCyclomaticComplexityString = datumStoreScriptStepCompMax[0].detailData["SCRIPT_CyclomaticComplexity"];
                        if (perFileLargestStepCyclomaticComplexityString != null)
                            if (Int32.TryParse(perFileLargestStepCyclomaticComplexityString, out int perFileLargestCyclomaticComplexityInt))
                                perFileLargestCyclomaticComplexityIntRaw = perFileLargestCyclomaticComplexityInt;
                    }
                    // A file with no scripts shows 0 here.
                    String perFileLargestCyclomaticComplexity = perFileLargestCyclomaticComplexityIntRaw.basicNumberFormatter0() ?? "";
                    String fileTotal = "";
                    scriptComplexityMaxRow.tooltipRows.Add(new DetailRow(datum.fileName, perFileLargestCyclomaticComplexity, fileTotal));
                }

            scriptBlock.rows.Add(scriptComplexityMaxRow);


            // Row 6
            scriptBlock.rows.Add(blockRowForBasicComparison("Steps", "SCPT_steps", "Steps", fileNode, XMLQueryType.StepsFlat, aggregateStore, datumStore, "SCPT_scripts",
                "As the count of Steps increases, complexity tends to increase.",
                "steps per script average", filePath));




            // Row 7
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Steps - Active", "SCPT_stepsActive", "Steps - Active", fileNode, XMLQueryType.StepsFlat, aggregateStore, datumStore, "SCPT_steps",
                "As the percentage of active steps decreases, it means that larger quantities of deprecated code are left in the system.",
                "of steps are active", filePath));

            // Row 8
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Steps - Inactive", "SCPT_stepsInactive", "Steps - Inactive", fileNode, XMLQueryType.StepsFlat, aggregateStore, datumStore, "SCPT_steps",
                "As the percentage of inactive steps increases, it means that larger quantities of deprecated code are left in the system.",
                "of steps are inactive", filePath));

            // Row 9
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Comment Steps", "SCPT_stepsComment", "Steps - Comments", fileNode, XMLQueryType.StepsFlat, aggregateStore, datumStore, "SCPT_steps",
                "More comments suggests better documented code.",
                "of steps are comments", filePath));

            // Row 10
            scriptBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Whitespace Steps", "SCPT_stepsCommentWhitespace", "Steps - Whitespace", fileNode, XMLQueryType.StepsFlat, aggregateStore, datumStore, "SCPT_steps",
                "More whitespace suggests code that is more easily read.",
                "of steps are whitespace", filePath));

            #region group counts
            // Group and script counts come from the merged store, so in a multi-file report they
            // are totals over all files.
            var groupMax = aggregateStore["SCPT_groups"];
            var scriptsAgg = aggregateStore["SCPT_scripts"];

            int groupMaxInt = groupMax.Count;
            // Every script is counted, including scripts in no group.
            int scriptsMaxInt = scriptsAgg.Count;


            string groupMaxLabel = "Group Count";
            string groupMaxHelp = "A low group count (particularly combined with a high script count) suggests minimal organization of scripts.";

            // Group count formatted as a whole number for the main column.
            string basicNumberFormatter0groupMaxInt = groupMaxInt.basicNumberFormatter0(); ;
            string basicNumberFormatter2countPerFile;
            // The zero check avoids dividing by zero groups; otherwise scripts are divided by
            // groups, for example 30 scripts over 4 groups gives 7.5 scripts per group before
            // formatting.
            if (groupMaxInt == 0)
                basicNumberFormatter2countPerFile = 0.0.basicNumberFormatter2() + " scripts per group";
            else
                basicNumberFormatter2countPerFile = (((double)scriptsMaxInt) / ((double)groupMaxInt)).basicNumberFormatter2() + " scripts per group";



            // The BrowserItem lists every merged group under the ScriptGroup query type.
            Row groupMaxRow = new Row(groupMaxLabel, "SCPT_groups", basicNumberFormatter0groupMaxInt, basicNumberFormatter2countPerFile, groupMaxHelp,
                new BrowserItem("Groups", "SCPT_groups", XMLQueryType.ScriptGroup, fileNode, myQueryController, groupMax));
            // For several files, adds one tooltip row per file with its own group count and ratio.
            if (filePath == null) // Only necessary for multi-file calculations.
            foreach (DatumCommon datum in datumStore)
            {

                var datumGroups = datum.keyValueStore["SCPT_groups"];
                var datumScripts = datum.keyValueStore["SCPT_scripts"];


                // Counts come from the per-file store, not the merged one.
                int groupCount = datumGroups.Count;
                int scriptsCount = datumScripts.Count;

                string fileTotal = groupCount.basicNumberFormatter0() ?? "";

                // With no groups the per-file ratio column is left blank, whereas the overall row
                // shows 0 in the same case.
                if (groupCount != 0)
                {
                    // Same ratio as the overall row, worked out for this file alone.
                    string scriptsPerGroupCount = ((((double)scriptsCount) / ((double)groupCount)).basicNumberFormatter2() + " scripts per group");
                    groupMaxRow.tooltipRows.Add(new DetailRow(datum.fileName, fileTotal, scriptsPerGroupCount));
                }
                else
                {
                    string scriptsPerGroupCount = "";
                    groupMaxRow.tooltipRows.Add(new DetailRow(datum.fileName, fileTotal, scriptsPerGroupCount));
                }
            }

            scriptBlock.rows.Add(groupMaxRow);
            #endregion

            return scriptBlock;
        }

        #region Helper functions
        /// <summary>
        /// Returns a new collection ordered by the integer under key, largest first; the source is
        /// left unchanged. Every item must hold a parsable integer under that key, since
        /// Int32.Parse throws on null or non-numeric text. OrderByDescending is stable, so items
        /// with equal values keep their source order.
        /// </summary>
        ObservableCollection<BrowserItem> sortByNumericKeyDescending(ObservableCollection<BrowserItem> source, string key)
        {
            return new ObservableCollection<BrowserItem>
                (source.OrderByDescending(obj => Int32.Parse(obj.detailData[key])));
        }
        #endregion

    }

}
