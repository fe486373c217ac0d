/*
 * Builds the Custom Functions and Plugins blocks of a report card from one or more parsed report
 * files. Each builder first gathers per-file results in parallel: it reads cached query results
 * from currentQueryMemory and stores them in that file's DatumCommon keyValueStore under fixed
 * keys. It then sorts the data by file name, combines the stores through aggregateKeyValueStore,
 * and passes the combined dictionary and the per-file data to row helpers or reads them directly.
 * When exactly one file is targeted, its node and name become the selection; otherwise they stay
 * null and per-file tooltip rows are added instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Linq;
using System.Xml;


using System.Collections.ObjectModel;

namespace PelriTia
    {
    partial class ReportCardAggregator
        {
        /// <summary>
        /// Produces three rows: custom functions per file, references to them, and names shared
        /// across the combined set. The keys "CF_cfData" and "CF_appearances" written in the
        /// parallel pass are the same keys that the aggregation and both row helpers read later, so
        /// they must stay in step.
        /// </summary>
        Block generateCustomFunctionsBlock(List<XmlNode> targetNodes)
            {
            Block block = new Block("Custom Functions");
            // Builds one DatumCommon per target node before the parallel pass, so each iteration
            // mutates only its own object.
            List<DatumCommon> data = targetNodes.ConvertAll((obj) => { return new DatumCommon(obj); });

            // Iterations run in any order and on any thread, so nothing here may depend on the
            // position of a file in targetNodes.
            Parallel.ForEach(data, (obj) =>
                {
                XmlNode node = obj.node;
                DatumCommon o = obj;
                string fileName = XmlNodeExtension.xmlStringByXPath(node,"/FMPReport/File/@name");
                o.fileName = fileName;

                ObservableCollection<BrowserItem> customFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.CustomFunctions, fileName);
                // A zero corrected count swaps in a fresh empty collection, so later steps always
                // get a collection to enumerate and merge.
                ObservableCollection<BrowserItem> correctedCustomFunctions = customFunctions.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : customFunctions;

                // For each custom function, asks the query controller for its References children,
                // drops zero-count results, and folds them all into one collection for this file.
                ObservableCollection<BrowserItem> appearancesForThisFile = correctedCustomFunctions.ToList().ConvertAll((conv) =>
                    {
                    ObservableCollection<BrowserItem> allAppearances = myQueryController.generateChildrenFromNodeAndCode(conv.xmlNode,XMLQueryType.References);
                    return allAppearances.correctedCount() == 0 ?  new ObservableCollection<BrowserItem>() : allAppearances;
                    }).Aggregate(new ObservableCollection<BrowserItem>(), (merged, x) => merged.Merge(x));

//------customFunctions by name----->
                o.keyValueStore["CF_cfData"] = correctedCustomFunctions;
                // These two entries are the only ones in the store at this point, so the loop
                // below stamps the file name on both the functions and their appearances.
                o.keyValueStore["CF_appearances"] = appearancesForThisFile;
                // The AGGREGATE_FileName detail lets items from different files be told apart once
                // the per-file collections are combined.
                foreach(KeyValuePair<string, ObservableCollection<BrowserItem>> pair in o.keyValueStore)
                    pair.Value.ToList().ForEach((filt) => { filt.detailData["AGGREGATE_FileName"] = fileName; });

                });

            // Sorting happens only after the parallel pass has filled in every fileName, and it
            // fixes the order of the per-file tooltip rows added below.
            data.Sort((x,y) => { return x.fileName.CompareTo(y.fileName); });

            string selectedFileName = null;
            XmlNode selectedFileNode = null;
            // A single target is treated as a selected file; with several, both values stay null,
            // which switches on the per-file tooltip breakdown and the multi-file query type.
            if(targetNodes.Count == 1)
                {
                selectedFileNode = targetNodes[0];
                selectedFileName = XmlNodeExtension.xmlStringByXPath(targetNodes[0], "/FMPReport/File/@name");
                }

            Dictionary<string, ObservableCollection<BrowserItem>> agg = aggregateKeyValueStore(data);
//------GET CUSTOM FUNCTION COMBINED DATA----->
//need the whole count of combined customFunctions----->
            List<string> cfNames = agg["CF_cfData"].ToList().ConvertAll((conv) => conv.name);
            // Counts distinct names across all files; for example, file A with {f, g} and file B
            // with {f, h} give the list [f, g, f, h] and a distinct count of 3.
            HashSet<string> cfNamesHS = new HashSet<string>(cfNames);
            int totalNumberOfNames = cfNamesHS.Count;
//need the count of not-compacted duped customFunctions----->
            List<string> cfNamesDuped = cfNames.GroupBy((x) => x).Where((x) => x.Skip(1).Any()).Select((x) => x.Key).ToList();
            int totalNumberOfNamesDuped = cfNamesDuped.Count;
//need the combined dupes----->
            ObservableCollection<BrowserItem> customFunctionsDuped = new ObservableCollection<BrowserItem>(agg["CF_cfData"].ToList().FindAll((filt) => cfNamesDuped.Contains(filt.name)));
            ObservableCollectionExtensionReportCard.addFileNameDetailDataToEach(customFunctionsDuped, "");

            // The helper receives agg, data and the selection together, so it can compare per-file
            // counts under the "CF_cfData" key.
            block.rows.Add(blockRowForCountPerFile("Custom Functions", "CF_cfData", "Custom Functions", selectedFileNode, XMLQueryType.CustomFunctions, agg, data,
                "A high number of custom functions may suggest intelligent aggregation of common logic, or may suggest a support complication.",
                "custom functions per file", selectedFileName));
            // Passing "CF_cfData" as the second key lets the helper relate appearances to the
            // number of custom functions, as its label "appearances per custom function" states.
            block.rows.Add(blockRowForBasicComparison(indentSpaces + "References","CF_appearances", "Custom Function References", selectedFileNode, XMLQueryType.References, agg, data, "CF_cfData",
                "A high number of custom function appearances may make it difficult to trace functionality in an unfamiliar system.",
                "appearances per custom function", selectedFileName));
            string dupeTitle = indentSpaces + "Multi-File Custom Functions";
            string dupeTooltip = "Custom function names which appear in more than one file can easily cause version control issues, where a custom function is updated in one file without the changes being distributed to all the other files.";
            string dupeCountString = customFunctionsDuped.Count.basicNumberFormatter0();
            string dupeDetailString = ((double)totalNumberOfNames).basicNumberFormatter0() + " distinct custom function names";
            // Without a selected file the browser item uses the plain CustomFunctions query type;
            // with one it uses CustomFunctionDuplicates.
            BrowserItem dupeBrowserItem = new BrowserItem("Multi-File Custom Functions", "CustomFunctionDuplicates", selectedFileNode == null ? XMLQueryType.CustomFunctions : XMLQueryType.CustomFunctionDuplicates, selectedFileNode, myQueryController, customFunctionsDuped);
            Row totalCFDupeRow = new Row(dupeTitle, "CustomFunctionDuplicates", dupeCountString, dupeDetailString, dupeTooltip, dupeBrowserItem);
            if(selectedFileName == null)
                {
                foreach(DatumCommon dc in data)
                    {
                    List<string> allDatumNames = dc.keyValueStore["CF_cfData"].ToList().ConvertAll((obj) => obj.name);
                    // Counts how many of this file's names are in the duplicated set. In the
                    // example, file A has 1 of its 2 names shared, so its ratio is 0.5.
                    int countInCommon = new HashSet<string>(cfNamesDuped).Intersect(allDatumNames).ToList().Count;
                    string countInCommonString = countInCommon.basicNumberFormatter0() ?? "";
                    // Guards the ratio below: a file with no custom functions would divide by
                    // zero, so it gets a blank detail instead of a percentage.
                    if(allDatumNames.Count != 0)
                        {
                        string detailInCommonString = (((double)countInCommon / (double)allDatumNames.Count).percentNumberFormatter2()) + " of custom function names appear in at least one other file";
                        totalCFDupeRow.tooltipRows.Add(new DetailRow(dc.fileName, countInCommonString, detailInCommonString));
                        }
                    else
                        {
                        string blankString = "";
                        totalCFDupeRow.tooltipRows.Add(new DetailRow(dc.fileName, countInCommonString, blankString));
                        };
                    }
                }
            block.rows.Add(totalCFDupeRow);

            return block;
            }

        /// <summary>
        /// Produces four rows: plugin functions, their references, plugin script steps and their
        /// references. The names are collected into per-index slots during the parallel pass and
        /// merged afterwards.
        /// </summary>
        Block generatePluginsBlock(List<XmlNode> targetNodes)
            {
            Block block = new Block("Plugins");
            // Holds one slot per target node; each parallel iteration writes only the slot at its
            // own index, so no list is appended to from two threads.
            List<List<string>> pfNamesThreaded = targetNodes.ConvertAll((obj) => new List<string>());
            List<List<string>> pssNamesThreaded = targetNodes.ConvertAll((obj) => new List<string>());

            List<DatumCommon> data = targetNodes.ConvertAll((obj) => { return new DatumCommon(obj); });

            // The index overload supplies the position used to address the name slots, which stay
            // in targetNodes order even though data is sorted later.
            Parallel.ForEach(data, (obj, pls, index) =>
                {
                XmlNode node = obj.node;
                DatumCommon o = obj;
                string fileName = XmlNodeExtension.xmlStringByXPath(node, "/FMPReport/File/@name");
                o.fileName = fileName;

                ObservableCollection<BrowserItem> pluginFunctions = currentQueryMemory.retrieveResultsFor(XMLQueryType.PluginFunctions, fileName);
                ObservableCollection<BrowserItem> correctedPluginFunctions = pluginFunctions.correctedCount() == 0 ? new ObservableCollection<BrowserItem>() : pluginFunctions;

                // Flattens the children of every plugin function in this file into one collection
                // of appearances, then tags each one with the file name.
                ObservableCollection<BrowserItem> appearancesByPluginFunctionForThisFile = correctedPluginFunctions.ToList().ConvertAll((conv) => conv.children).Aggregate(new ObservableCollection<BrowserItem>(), (merged, x) => merged.Merge(x));
                appearancesByPluginFunctionForThisFile.addFileNameDetailDataToEach(fileName);

                // Stores the names in this file's slot; an empty corrected result gives an empty
                // list rather than leaving the slot's initial list in place.
                pfNamesThreaded[(int)index] = correctedPluginFunctions.Count == 0 ?
                    new List<string>() :
                    correctedPluginFunctions.ToList().ConvertAll((conv) => conv.name);

                ObservableCollection<BrowserItem> pluginScriptSteps = currentQueryMemory.retrieveResultsFor(XMLQueryType.PluginScriptSteps, fileName);
                ObservableCollection<BrowserItem> correctedPluginScriptSteps = pluginScriptSteps.correctedCount() == 0 ?
                    new ObservableCollection<BrowserItem>() :
                    pluginScriptSteps;

                // Does the same flattening for plugin script steps, so both kinds of appearance
                // follow one shape.
                ObservableCollection<BrowserItem> appearancesByPluginScriptStepForThisFile = correctedPluginScriptSteps.ToList().ConvertAll((conv) => conv.children).Aggregate(new ObservableCollection<BrowserItem>(), (merged, x) => merged.Merge(x));
                appearancesByPluginScriptStepForThisFile.addFileNameDetailDataToEach(fileName);

                pssNamesThreaded[(int)index] = correctedPluginScriptSteps.Count == 0 ?
                    new List<string>() :
                    correctedPluginScriptSteps.ToList().ConvertAll((conv) => conv.name);

                    // These four keys are the ones read back through agg and dc.keyValueStore when
                    // the rows are built below.
                    o.keyValueStore["pfData"] = correctedPluginFunctions;
                    o.keyValueStore["pfAppearances"] = appearancesByPluginFunctionForThisFile;
                    o.keyValueStore["pssData"] = correctedPluginScriptSteps;
                    o.keyValueStore["pssAppearances"] = appearancesByPluginScriptStepForThisFile;
                });

            data.Sort((x, y) => { return x.fileName.CompareTo(y.fileName); });

            string selectedFileName = null;
            XmlNode selectedFileNode = null;
            if(targetNodes.Count == 1)
                {
                selectedFileNode = targetNodes[0];
                selectedFileName = XmlNodeExtension.xmlStringByXPath(targetNodes[0], "/FMPReport/File/@name");
                }

            Dictionary<string, ObservableCollection<BrowserItem>> agg = aggregateKeyValueStore(data);

//-----Plugin Functions------>
            List<string> pfNames = pfNamesThreaded.Aggregate(new List<string>(), (merged, x) => merged.Merge(x));
            HashSet<string> pfNamesHS = new HashSet<string>(pfNames);
            List<string> pfNamesDuped = pfNames.GroupBy((x) => x).Where((x) => x.Skip(1).Any()).Select((x) => x.Key).ToList();

            ObservableCollection<BrowserItem> pluginFunctionCombinedItems = new ObservableCollection<BrowserItem>();

            // With several files the combined list comes from the controller's aggregate query;
            // with a single selected file it is that file's own plugin function data.
            if(selectedFileName == null)
                pluginFunctionCombinedItems = myQueryController.generateChildrenFromAggregateCode(XMLQueryType.PluginFunctions_AGGREGATE);
            else
                pluginFunctionCombinedItems = agg["pfData"];

            if(pluginFunctionCombinedItems.correctedCount() == 0)
                pluginFunctionCombinedItems = new ObservableCollection<BrowserItem>();

            // Writes the same combined collection into every datum and into agg, so any helper
            // reading this key sees one shared list.
            data.ForEach((obj) => obj.keyValueStore["pluginFunctionCombinedItems"] = pluginFunctionCombinedItems);
            agg["pluginFunctionCombinedItems"] = pluginFunctionCombinedItems;
//<-----Plugin Functions------

//-----Plugin Script Steps------>
            List<string> pssNames = pssNamesThreaded.Aggregate(new List<string>(), (merged, x) => merged.Merge(x));
            HashSet<string> pssNamesHS = new HashSet<string>(pssNames);
            List<string> pssNamesDuped = pssNames.GroupBy((x) => x).Where((x) => x.Skip(1).Any()).Select((x) => x.Key).ToList();

            ObservableCollection<BrowserItem> pluginScriptStepCombinedItems = new ObservableCollection<BrowserItem>();

            if(selectedFileName == null)
                pluginScriptStepCombinedItems = myQueryController.generateChildrenFromAggregateCode(XMLQueryType.PluginScriptSteps_AGGREGATE);
            else
                pluginScriptStepCombinedItems = agg["pssData"];

            if(pluginScriptStepCombinedItems.correctedCount() == 0)
                pluginScriptStepCombinedItems = new ObservableCollection<BrowserItem>();

            // As with plugin functions, every datum and agg share one combined script step
            // collection under this key.
            data.ForEach((obj) => obj.keyValueStore["pluginScriptStepCombinedItems"] = pluginScriptStepCombinedItems);
            agg["pluginScriptStepCombinedItems"] = pluginScriptStepCombinedItems;

//<-----Plugin Script Steps------

            string title = "Plugin Functions";
            string tooltip = "A high number of plugin functions may suggest that the code is succeptible to changes outside FileMaker.<br>Note: Because calling the same plugin function from multiple files references the same code base, the total count of plugin functions in a multi-file system merge common functions. So, if you call CPF_CoolPluginFunction() from three different files, it will only be counted once.  Its references will include all three uses of the function.";
            // The headline count is the combined list, while the detail below divides the total
            // across files. For example, 12 items over 3 files gives 4 per file.
            string countString = pluginFunctionCombinedItems.Count.basicNumberFormatter0();
            string detailString = (((double)agg["pfData"].Count / (double)data.Count).basicNumberFormatter2() + " plugin functions referenced per file");
            Row pluginFunctionsRow = new Row(title, "PluginFunctions", countString, detailString, tooltip, new BrowserItem("Plugin Functions", "PluginFunctions", XMLQueryType.PluginFunctions, selectedFileNode, myQueryController, pluginFunctionCombinedItems));
            if(selectedFileName == null)
                {
                foreach(DatumCommon dc in data)
                    {
                    // The null-coalesce keeps a tooltip cell as a string even if the formatter
                    // returns null.
                    string oneFilePFCountString = (dc.keyValueStore["pfData"].Count.basicNumberFormatter0()) ?? "";
                    pluginFunctionsRow.tooltipRows.Add(new DetailRow(dc.fileName, oneFilePFCountString, ""));
                    }
                }
            block.rows.Add(pluginFunctionsRow);

            // Compares plugin function appearances against "pfData", as the label "references per
            // plugin function" states.
            block.rows.Add(blockRowForBasicComparison(indentSpaces + "References", "pfAppearances","Plugin Function Appearances", selectedFileNode, XMLQueryType.References, agg, data, "pfData",
"A high number of plugin function appearances may make it difficult to trace functionality in an unfamiliar system.",
"references per plugin function", selectedFileName));
            string pssTitle = "Plugin Script Steps";
            string pssTooltip = "A high number of plugin script steps may suggest that the code is succeptible to changes outside FileMaker.<br>Note: Because calling the same plugin script step from multiple files references the same code base, the total count of plugin script steps in a multi-file system merge common script steps. So, if you call CPF_CoolPlugin Script Step from three different files, it will only be counted once.  Its references will include all three uses of the script step.";
            // Uses the combined script step list for the headline count, matching how the plugin
            // function row is counted.
            string pssCountString = pluginScriptStepCombinedItems.Count.basicNumberFormatter0();
            string pssDetailString = (((double)agg["pssData"].Count / (double)data.Count).basicNumberFormatter2() + " plugin script steps referenced per file");
            Row pluginScriptStepsRow = new Row(pssTitle, "PluginScriptSteps", pssCountString, pssDetailString, pssTooltip, new BrowserItem("Plugin Script Steps", "PluginScriptSteps", XMLQueryType.PluginScriptSteps, selectedFileNode, myQueryController, pluginScriptStepCombinedItems));
            if(selectedFileName == null)
                {
                foreach(DatumCommon dc in data)
                    {
                    // Lists each file's own script step count, in sorted file-name order, when no
                    // single file is selected.
                    string oneFilePSSCountString = (dc.keyValueStore["pssData"].Count.basicNumberFormatter0()) ?? "";
                    pluginScriptStepsRow.tooltipRows.Add(new DetailRow(dc.fileName, oneFilePSSCountString, ""));
                    }
                }
            block.rows.Add(pluginScriptStepsRow);
            // The final row relates script step appearances to "pssData", so the block ends with
            // each kind of entry followed by its references.
            block.rows.Add(blockRowForBasicComparison(indentSpaces + "References", "pssAppearances", "Plugin Script Step Appearances", selectedFileNode, XMLQueryType.References, agg, data, "pssData",
"A high number of plugin script step appearances may make it difficult to trace functionality in an unfamiliar system.",
"references per plugin script step", selectedFileName));

            return block;
            }
        }
    }
