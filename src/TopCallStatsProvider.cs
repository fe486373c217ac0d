/*
 * Loads a tab-separated TopCallStats log into TopCallStatsLine objects and enriches them.
 * parseTopCallStatsLog reads and splits the file, then runs client-name parsing, target-map
 * building and per-row fix-ups in a fixed order, because the last step reads the targetMapLines
 * that the map step produces. buildTargetMap turns each distinct raw target such as
 * "Sales::table(12)" into a TargetMapLine. It resolves numeric IDs against the XML report of the
 * matching file held by queryController and composes a readable key from element names.
 * generateElementMapForLines later inverts that map so an XML node can be traced back to the log
 * rows that touched it. The remaining public methods list, filter and summarize parsed rows as
 * string dictionaries and browser items.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;

namespace PelriTia
{
    /// <summary>
    /// All methods share this class's public state. parseTopCallStatsLog must run before the query
    /// methods, and queryController must already be set so targets can be resolved.
    /// generateElementMapForLines must run before getTCSLinesWithTargetElement.
    /// </summary>
    public class TopCallStatsProvider
    {

        /// <summary>
        /// Rows in log order, replaced wholesale by parseTopCallStatsLog. The parallel passes
        /// mutate these row objects in place, so references held elsewhere also see the added
        /// client and target fields.
        /// </summary>
        public List<TopCallStatsLine> topCallStatsLines = new List<TopCallStatsLine>();
        /// <summary>
        /// One entry per distinct raw target string, assigned at the end of buildTargetMap.
        /// parseTopCallStatsLines and generateElementMapForLines both look rows up here by
        /// targetRaw.
        /// </summary>
        public List<TargetMapLine> targetMapLines = new List<TargetMapLine>();

        //QueryController, plus XML File / Node Pointers
        public QueryController queryController;
        /// <summary>
        /// Reverse index from each dereferenced XML node to the rows whose target resolved to it.
        /// It stays empty until generateElementMapForLines runs, and its keys compare by node
        /// object identity.
        /// </summary>
        public Dictionary<XmlNode, List<TopCallStatsLine>> elementMapForLines = new Dictionary<XmlNode, List<TopCallStatsLine>>();

        //•••••••••••••••••••••••••••••
        //MARK:   Initial TCS Log Reader

        public void parseTopCallStatsLog(string path)
        {
            // The bare catch swallows any exception from reading or from the three passes,
            // including the AggregateException a Parallel loop throws, after writing a trace line.
            // topCallStatsLines is assigned before the passes, so a late failure leaves rows
            // loaded but only partly enriched.
            try
            {
                Trace.WriteLine(string.Format("Starting TopCallStats.log import - {0}", DateTime.Now));
                //Open and Read File Entirely
                var fullString = "";
                using (StreamReader reader = new StreamReader(path))
                {
                    fullString = reader.ReadToEnd();
                }
                // Splitting on CR and LF separately means a CRLF file yields an empty entry
                // between every pair of real lines. Those entries are dropped later by the
                // field-count check, but they still advance the row index, so with CRLF the data
                // rows get ordinals 2, 4, 6 and so on.
                var localStringArray = new List<string>(fullString.Split(new char[] { '\r', '\n' }));
                Trace.WriteLine(string.Format("TopCallStats.log Open and split complete - {0}", DateTime.Now));

                //Convert Array into Individual Lines
                topCallStatsLines = processTabDelimitedLines(localStringArray);
 
                Trace.WriteLine(string.Format("TopCallStats.log import complete - Starting Parse - {0}", DateTime.Now));
                // Order matters. Client parsing needs only the raw rows. buildTargetMap reads raw
                // targets and writes targetMapLines. parseTopCallStatsLines then reads
                // targetMapLines to fill each row's remapped target.
                parseAllClientNames();
                Trace.WriteLine(string.Format("TopCallStats.log client parse complete - {0}", DateTime.Now));
                buildTargetMap();
                Trace.WriteLine(string.Format("TopCallStats.log target map complete - {0}", DateTime.Now));
                parseTopCallStatsLines();
                Trace.WriteLine(string.Format("TopCallStats.log base parse complete - {0}", DateTime.Now));
            }
            catch
            {
                Trace.WriteLine(string.Format("parseTopCallStatsLog - Parsing Error - {0}", DateTime.Now));
                return;
            }
        }

        /// <summary>
        /// Turns the split lines into row objects, treating the first entry as the header. A later
        /// entry becomes a TopCallStatsLine only when it has as many tab-separated fields as the
        /// header. Fields 3 and 6 to 10 go through stringToIntFaultTolerant and the rest stay
        /// strings. The loop index is stored as the row's ordinal.
        /// </summary>
        List<TopCallStatsLine> processTabDelimitedLines(List<string> lines)
        {
            List<TopCallStatsLine> localLines = new List<TopCallStatsLine>();
            //First row is column header titles -- if this doesn't match exactly, then reject.
            List<string> findColumnTitleComponents = new List<string>();
            // An empty input gives an empty result, which the caller still assigns to
            // topCallStatsLines.
            if (lines.Count == 0) { Trace.WriteLine("TCS Import - No rows found.  Rejected."); return localLines; }
            if (lines.Count > 0) { findColumnTitleComponents = new List<string>(lines[0].componentsSeparatedByString("\t")); }
            // Only the header's field count is checked, not its titles: any first line with
            // exactly twelve tab-separated fields is accepted.
            if (new List<string>(findColumnTitleComponents).Count != 12) { Trace.WriteLine("TCS Import - Column headers don't match official list.  Rejected."); return localLines; }

            //All rows containing actual data.
            var currentOp = "";
            // Starts after the header. i is the position in the split list, so blank and skipped
            // entries are counted too.
            for (int i = 1; i < lines.Count; i++)
            {
                var localComponents = new List<string>(lines[i].componentsSeparatedByString("\t"));
                // Entries with a different field count, such as blank entries or truncated lines,
                // are skipped without a trace line, so the result can be shorter than the input.
                if (localComponents.Count == findColumnTitleComponents.Count)
                {
                    string localOp = localComponents[0];

                    var newObj = new TopCallStatsLine(localOp, localComponents[1], localComponents[2], localComponents[3].stringToIntFaultTolerant(),
                    localComponents[4], localComponents[5], localComponents[6].stringToIntFaultTolerant(), localComponents[7].stringToIntFaultTolerant(), localComponents[8].stringToIntFaultTolerant(), localComponents[9].stringToIntFaultTolerant(), localComponents[10].stringToIntFaultTolerant()
                    , localComponents[11], i
                    );

                    // flagTopItem marks the first row of each run of consecutive rows that share
                    // the same first-column value. For operations A, A, B, A, the first, third and
                    // fourth rows are flagged, so the result depends on file order.
                    if (currentOp != localOp)
                    {
                        currentOp = localOp;
                        newObj.flagTopItem = true; 
                    }
                    localLines.Add(newObj);
                }
            }

            return localLines;
        }

        //•••••••••••••••••••••••••••••
        //MARK:   TCS Lines Parsing & Organization

        void parseTopCallStatsLines()
        {
            // Final pass: fills fileName and targetRemapped on every row and normalizes decimal
            // commas in the start and end times.
            var lines = topCallStatsLines;
            var flagReformatStartEndTime = false;

            //Test for European Comma Format
            if (lines.Count > 0)
            {
                // Only the first row decides the format for the whole log. If its startTime
                // contains a comma, every row's start and end times have commas replaced with
                // dots, so 12,345 becomes 12.345.
                if (lines[0].startTime.Contains(","))
                {
                    Trace.WriteLine("TCS - Start Time / End Time require reformatting to US decimal style");
                    flagReformatStartEndTime = true;
                }
                else
                    flagReformatStartEndTime = false;
            }
            else
                flagReformatStartEndTime = false;

            // Split the target into individual pieces (component delimited by "::").
            // [0] is the file name.
            // Then attach .fmp12 to the end.

            // Combine this with a lookup table to obtain "human readable" element references.

            // Define a dictionary from the list for faster lookup
            var targetMappingDictionary = new Dictionary<string, TargetMapLine>();
            // A later entry with the same targetRaw overwrites an earlier one. The dictionary is
            // built before the parallel loop and is only read inside it.
            foreach (TargetMapLine line in targetMapLines)
            {
                targetMappingDictionary[line.targetRaw] = line;
            }

            // Each iteration writes only to its own row object, so rows can be processed
            // concurrently without locking.
            Parallel.ForEach(lines, item =>
            {
                // Split the target into components
                var targetComponents = item.target.componentsSeparatedByString("::");
                // A row with an empty target gets [UNDEFINED]. Otherwise it gets the first '::'
                // segment plus .fmp12, so Sales::table(12) gives Sales.fmp12, the same form
                // remapTargetSequence searches for.
                if (item.target == "")
                {
                    item.fileName = "[UNDEFINED]";
                }
                else
                {
                    item.fileName = targetComponents[0] + ".fmp12";
                }

                // Find the corresponding target map line using the dictionary
                TargetMapLine targetMap = targetMappingDictionary[item.target];
                // The map was built from the distinct target values of this same row list. That
                // includes the empty target, which carries the [UNDEFINED - ...] label.
                if (targetMap != null)
                {
                    // Get the remapped target
                    item.targetRemapped = targetMap.targetRemapped;
                }

                if (flagReformatStartEndTime)
                {
                    item.startTime = item.startTime.Replace(",", ".");
                    item.endTime = item.endTime.Replace(",", ".");
                }
            });
        }

        // Client Names are [USERNAME] (COMPUTERNAME) [127.0.0.1]
        public void parseAllClientNames()
        {
            // Parses each distinct client string once rather than once per row, then copies the
            // three parts onto every row with that client string.
            var lines = topCallStatsLines;
            var uniqueClientNames = lines.ConvertAll(obj => obj.clientName).uniqueValues();
            
            //Create Dictionary of Clients
            var clientNameMappedArray = new Dictionary<string, LocalClientNameExplodedMapLine>();
            // All keys are inserted before the parallel loop. The loop then only mutates existing
            // value objects and never changes the dictionary's structure.
            foreach (string name in uniqueClientNames) { clientNameMappedArray[name] = new LocalClientNameExplodedMapLine(); }

            // Parallel.ForEach returns only after every client is parsed, which the row pass below
            // relies on.
            Parallel.ForEach(clientNameMappedArray, item =>
            {
                string keyName = item.Key;
                LocalClientNameExplodedMapLine obj = item.Value;

                // Parse the client name into components
                var result = parseClientName(keyName);
                // The tuple is ordered user, device, IP.
                obj.user = result.Item1;
                obj.machine = result.Item2;
                obj.ip = result.Item3;

            });

            //Match Up Parent Entries based on parsed client name values.
            Parallel.ForEach(lines, item =>
            {
                var lookup = clientNameMappedArray[item.clientName];
                if (lookup != null)
                {
                    item.clientUser = lookup.user;
                    item.clientIP = lookup.ip;
                    item.clientMachine = lookup.machine;
                }

            });

        }

        // [USERNAME](DEVICENAME)[127.0.0.1]
        Tuple<string,string,string> parseClientName(string source)
        {
            // Peels parts off from right to left. The last [..] group becomes the IP, the last
            // (..) group in what remains becomes the device, and the trimmed remainder becomes the
            // user. For "[u1] (pc1) [h1]" that gives user "[u1]", device "(pc1)" and IP "[h1]",
            // because match.Value keeps the brackets and parentheses.
            var user = "UNDEFINED"; var device = "UNDEFINED"; var ip = "UNDEFINED";
            var currentlyParsedValue = source;
            // The match is lazy, so "[a][b]" yields two tokens, [a] and [b], rather than one token
            // spanning both.
            var pattern = @"\[(.*?)\]";
            MatchCollection matches = Regex.Matches(currentlyParsedValue, pattern);
            List<string> resultTokens = new List<string>();
            foreach (Match match in matches)
            {
                resultTokens.Add(match.Value);
            }
            
            if (resultTokens.Count > 0) 
            {
                // Only the last bracketed group counts as the IP, so a bracketed user name earlier
                // in the string stays in place for the user step.
                var lastMatch = resultTokens.Last();
                if (lastMatch != null) { ip = lastMatch; }
            } 
            if (ip != "UNDEFINED")
            {
                // Find the index of "[IPADDRESS]"
                int ipIndex = currentlyParsedValue.LastIndexOf(ip);
                // Check if "[IPADDRESS]" is found in the string
                if (ipIndex != -1)
                {
                    // Remove "[IPADDRESS]" from the string
                    StringBuilder stringBuilder = new StringBuilder(currentlyParsedValue);
                    // Removes only the last occurrence of the IP text, so an identical bracketed
                    // value earlier in the string stays in the user part.
                    stringBuilder.Remove(ipIndex, ip.Length);
                    currentlyParsedValue = stringBuilder.ToString();
                }
            }

            //MachineName
            pattern = @"\((.*?)\)";
            // Searched only after the IP is cut out, so parentheses inside the IP group are not
            // taken for the device.
            MatchCollection matches2 = Regex.Matches(currentlyParsedValue, pattern);
            List<string> resultTokens2 = new List<string>();
            foreach (Match match in matches2)
            {
                resultTokens2.Add(match.Value);
            }
            if (resultTokens2.Count > 0)
            {
                var lastMatch2 = resultTokens2.Last();
                if (lastMatch2 != null) { device = lastMatch2; }
            }
            if (device != "UNDEFINED")
            {
                // Find the index of "(DEVICENAME)"
                int ipIndex = currentlyParsedValue.LastIndexOf(device);
                // Check if "(DEVICENAME)" is found in the string
                if (ipIndex != -1)
                {
                    // Remove "(DEVICENAME)" from the string
                    StringBuilder stringBuilder = new StringBuilder(currentlyParsedValue);
                    stringBuilder.Remove(ipIndex, device.Length);
                    currentlyParsedValue = stringBuilder.ToString();
                }
            }

            //UserName
            // Trim any leading or trailing whitespace
            user = currentlyParsedValue.Trim();
            if (user != "UNDEFINED")
            {
                // Find the index of the user name
                int ipIndex = currentlyParsedValue.LastIndexOf(user);
                // Check if the user name is found in the string
                if (ipIndex != -1)
                {
                    // Remove the user name from the string
                    StringBuilder stringBuilder = new StringBuilder(currentlyParsedValue);
                    stringBuilder.Remove(ipIndex, user.Length);
                    currentlyParsedValue = stringBuilder.ToString();
                }
            }


            // Without any bracketed group the IP gets a fixed label. A missing device keeps the
            // plain UNDEFINED default.
            if (ip == "UNDEFINED")
            {
                ip = "UNDEFINED (Generally Server-Side Script)";
            }
            // An empty remainder, as for a string holding only device and IP parts, gets the
            // server-administration label.
            if (user == "")
            {
                user = "UNDEFINED (Generally Server Administration)";
            }

            return Tuple.Create(user, device, ip);
        }

        /// <summary>
        /// Projects one column of every row and returns its distinct values sorted. A key not
        /// handled by the switch falls through with an empty list.
        /// </summary>
        public List<string> getUniqueValuesList(TCSUniqueValuesKey key)
        {
            List<string> moddedLines = new List<string>();
            switch (key)
            {
                // Timestamps sort with the default string comparer. Every other column sorts by
                // its lowercased value, so case does not affect the order.
                case TCSUniqueValuesKey.Timestamp:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.timestampString);
                    return moddedLines.uniqueValues().OrderBy(obj => obj).ToList();
                case TCSUniqueValuesKey.Operation:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.operation);
                    break;
                case TCSUniqueValuesKey.Target:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.target);
                    break;
                case TCSUniqueValuesKey.TargetRemapped:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.targetRemapped);
                    break;
                case TCSUniqueValuesKey.ClientName:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.clientName);
                    break;
                case TCSUniqueValuesKey.ClientUser:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.clientUser);
                    break;
                case TCSUniqueValuesKey.ClientMachine:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.clientMachine);
                    break;
                case TCSUniqueValuesKey.ClientIP:
                    moddedLines = topCallStatsLines.ConvertAll(obj => obj.clientIP);
                    break;
            }
            return moddedLines.uniqueValues().OrderBy(obj => obj.ToLower()).ToList();
        }

        /// <summary>
        /// Pulls one numeric column from the given rows in their order. A key outside the six
        /// handled ones yields an empty list.
        /// </summary>
        List<long> getListOfIntColumn(List<TopCallStatsLine> list, TCSSumKey key)
        {
            List<long> moddedLines = new List<long>();
            switch (key)
            {
                case TCSSumKey.NetworkBytesIn:
                    moddedLines = list.ConvertAll(obj => obj.networkBytesIn);
                    break;
                case TCSSumKey.NetworkBytesOut:
                    moddedLines = list.ConvertAll(obj => obj.networkBytesOut);
                    break;
                case TCSSumKey.TimeIO:
                    moddedLines = list.ConvertAll(obj => obj.ioTime);
                    break;
                case TCSSumKey.TimeWait:
                    moddedLines = list.ConvertAll(obj => obj.waitTime);
                    break;
                case TCSSumKey.TimeElapsed:
                    moddedLines = list.ConvertAll(obj => obj.elapsedTime);
                    break;
                case TCSSumKey.TotalElapsed:
                    moddedLines = list.ConvertAll(obj => obj.totalElapsed);
                    break;
            }
            return moddedLines;
        }

        /// <summary>
        /// Filters all stored rows, not a passed-in subset, by exact case-sensitive string equality
        /// on the chosen column. An unhandled key returns an empty list.
        /// </summary>
        List<TopCallStatsLine> getMatchingValues(TCSUniqueValuesKey key, string matchValue)
        {
            List<TopCallStatsLine> returnedLines = new List<TopCallStatsLine>();
            switch (key)
            {
                case TCSUniqueValuesKey.Timestamp:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.timestampString == matchValue);
                    break;
                case TCSUniqueValuesKey.Operation:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.operation == matchValue);
                    break;
                case TCSUniqueValuesKey.Target:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.target == matchValue);
                    break;
                case TCSUniqueValuesKey.TargetRemapped:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.targetRemapped == matchValue);
                    break;
                case TCSUniqueValuesKey.ClientName:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.clientName == matchValue);
                    break;
                case TCSUniqueValuesKey.ClientUser:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.clientUser == matchValue);
                    break;
                case TCSUniqueValuesKey.ClientMachine:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.clientMachine == matchValue);
                    break;
                case TCSUniqueValuesKey.ClientIP:
                    returnedLines = topCallStatsLines.FindAll(obj => obj.clientIP == matchValue);
                    break;
            }
            return returnedLines;
        }

        /// <summary>
        /// Summarizes a group of rows as strings: sums and maxima of the six numeric columns, plus
        /// two counts. Enumerable.Sum over long is checked, so a total past Int64.MaxValue throws
        /// OverflowException rather than wrapping.
        /// </summary>
        public Dictionary<string, string> detailDataForGroup(List<TopCallStatsLine> list)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            var networkBytesIn = getListOfIntColumn(list, TCSSumKey.NetworkBytesIn);
            var networkBytesOut = getListOfIntColumn(list, TCSSumKey.NetworkBytesOut);
            var timeIO = getListOfIntColumn(list, TCSSumKey.TimeIO);
            var timeWait = getListOfIntColumn(list, TCSSumKey.TimeWait);
            var timeElapsed = getListOfIntColumn(list, TCSSumKey.TimeElapsed);
            var totalElapsed = getListOfIntColumn(list, TCSSumKey.TotalElapsed);

            //Sums
            dict["TCS_NetworkBytesInSum"] = string.Format("{0}", networkBytesIn.Sum());
            dict["TCS_NetworkBytesOutSum"] = string.Format("{0}", networkBytesOut.Sum());
            dict["TCS_TimeIOSum"] = string.Format("{0}", timeIO.Sum());
            dict["TCS_TimeWaitSum"] = string.Format("{0}", timeWait.Sum());
            dict["TCS_TimeElapsedSum"] = string.Format("{0}", timeElapsed.Sum());
            dict["TCS_TotalElapsedSum"] = string.Format("{0}", totalElapsed.Sum());

            //Max
            dict["TCS_NetworkBytesInMax"] = string.Format("{0}", networkBytesIn.maxValueForIntegerArray());
            dict["TCS_NetworkBytesOutMax"] = string.Format("{0}", networkBytesOut.maxValueForIntegerArray());
            dict["TCS_TimeIOMax"] = string.Format("{0}", timeIO.maxValueForIntegerArray());
            dict["TCS_TimeWaitMax"] = string.Format("{0}", timeWait.maxValueForIntegerArray());
            dict["TCS_TimeElapsedMax"] = string.Format("{0}", timeElapsed.maxValueForIntegerArray());
            dict["TCS_TotalElapsedMax"] = string.Format("{0}", totalElapsed.maxValueForIntegerArray());

            //Reference Counts
            var topFocusedItems = list.FindAll(obj => obj.flagTopItem == true);
            // TCS_TopItemCount counts rows that began an operation run in the file, while
            // TCS_AppearanceCount counts every row passed in. A group holding rows A, A, B that
            // were adjacent in the file gives 2 and 3.
            dict["TCS_TopItemCount"] = string.Format("{0}", topFocusedItems.Count);
            dict["TCS_AppearanceCount"] = string.Format("{0}", list.Count);


            return dict;
        }

        /// <summary>
        /// Flattens one row into the string keys shown in its detail view. The flag becomes "True"
        /// or "False", numbers use default formatting, and idx is exposed as COMMON_ImportOrdinal.
        /// </summary>
        Dictionary<string, string> detailDataForLine(TopCallStatsLine line)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>() {
                  {"TCS_Timestamp", line.timestampString } , {"AGGREGATE_FileName", line.fileName}, {"TCS_Operation", line.operation}, {"TCS_NetworkBytesIn", string.Format("{0}", line.networkBytesIn)},
                  {"TCS_NetworkBytesOut", string.Format("{0}", line.networkBytesOut)}, {"TCS_TimeIO", string.Format("{0}", line.ioTime)}, {"TCS_TimeWait", string.Format("{0}", line.waitTime)},
                  {"TCS_TimeEnd", line.endTime}, {"TCS_TimeStart", line.startTime}, {"TCS_TimeElapsed", string.Format("{0}", line.elapsedTime)}, {"TCS_TotalElapsed", string.Format("{0}", line.totalElapsed)},
                  {"TCS_Target", line.target}, {"TCS_TargetMapDereferenced", line.targetRemapped},
                  {"TCS_clientName", line.clientName}, { "TCS_ipAddress", line.clientIP }, { "TCS_machineName", line.clientMachine }, { "TCS_userName", line.clientUser },
                  {"TCS_TopItem", line.flagTopItem == true ? "True" : "False" }, {"COMMON_ImportOrdinal", string.Format("{0}", line.idx)}
            };


            return dict;
        }

        /// <summary>
        /// Wraps each row in a BrowserItem titled "timestamp - ordinal", keeping input order. The
        /// row's detail dictionary is merged into the item's own detailData.
        /// </summary>
        public ObservableCollection<BrowserItem> linesToBrowserItems(List<TopCallStatsLine> lines, QueryController queryController)
        {
            var moddedLines = lines.ConvertAll(obj => {

                //All Values
                var currentObj = obj;
                var localTS = currentObj.timestampString;
                var localIDX = currentObj.idx;
                var newBrowserItem = new BrowserItem(localTS, string.Format("{0} - {1}", localTS, localIDX), XMLQueryType.TopCallStatsLogRow, null, queryController, null);

                //Unify detailed values with broader dictionary for less maintenance later.
                newBrowserItem.detailData.union(detailDataForLine(currentObj));

                return newBrowserItem;
            });
            return new ObservableCollection<BrowserItem>(moddedLines);
        }

        //•••••••••••••••••••••••••••••
        //MARK:   TCS Dereferencing

        public void generateElementMapForLines()
        {
            // Builds the node-to-rows index sequentially in row order, so each node's list keeps
            // log order. A row whose target resolved to several nodes, one per dereferenced
            // segment, is added under each of them.
            var elementMap = new ConcurrentDictionary<XmlNode, List<TopCallStatsLine>>();

            //Get our initial Parallelism Estimate - Iterates on number of cores.
            int strides = Environment.ProcessorCount * 4;
            int lineCount = topCallStatsLines.Count;

            Trace.WriteLine(string.Format("•••••• strides = {0}       lineCount = {1}", strides, lineCount));

            foreach (TopCallStatsLine line in topCallStatsLines)
            {
                //Find the Targeted Elements for each line.
                //Go through the target mapping lines.  Find the Line Matches.
                string lookingForTarget = line.target;
                // Only the first matching map line's nodes are used. A row whose target has no map
                // entry, or whose segments did not resolve, adds nothing.
                var findMatches = targetMapLines.FindAll(obj => obj.targetRaw == lookingForTarget);
                if (findMatches.Count == 0) { continue; }
                //There can be multiple element mappings for the same path (generally during multi-file concerns)
                
                
                foreach (var match in findMatches[0].targetNodes.Values)
                {
                    if (elementMap.ContainsKey(match))
                    {
                        elementMap[match].Add(line);
                    }
                    else
                    {
                        elementMap[match] = new List<TopCallStatsLine>() { line };
                    }
                }
            }
            

            // End Each Line Block
            Trace.WriteLine("All Done");
            // Copies into a plain Dictionary and replaces elementMapForLines in one assignment, so
            // any earlier index is dropped rather than merged.
            elementMapForLines = new Dictionary<XmlNode, List<TopCallStatsLine>>(elementMap);
            return;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by the caller alter the
        /// index. A node that was never indexed gives a new empty list.
        /// </summary>
        public List<TopCallStatsLine> getTCSLinesWithTargetElement(XmlNode node)
        {
            List<TopCallStatsLine> referencedLines;
            elementMapForLines.TryGetValue(node, out referencedLines);
            if (referencedLines != null) {
                return referencedLines;
            } else {
                return new List<TopCallStatsLine>();
            }
        }

        /// <summary>
        /// Collects every resolved node across all map lines into a HashSet, so a node referenced
        /// by several targets appears once. The result follows the set's order, not the map's.
        /// </summary>
        public List<XmlNode> flattenTargetMapItems()
        {
            var returnSet = new HashSet<XmlNode>();
            Trace.WriteLine("flattenTargetMapItems -> Start");
            foreach (TargetMapLine line in targetMapLines)
            {
                foreach (KeyValuePair<string, XmlNode> node in line.targetNodes) { returnSet.Add(node.Value); }
            }
            var returnValue = returnSet.ToList();
            Trace.WriteLine("flattenTargetMapItems -> End");
            return returnValue;
        }

        /// <summary>
        /// Creates one TargetMapLine per distinct raw target, then resolves and renames them in
        /// parallel. With table 12 named Orders and field 3 named Total, Sales::table(12)::field
        /// definitions(3) gets the targetRemapped value Sales::table(Orders)::field
        /// definitions(Total). An unresolved ID stays numeric, as table(12).
        /// </summary>
        void buildTargetMap()
        {
            // The list comes from the distinct raw targets of the loaded rows, so
            // parseTopCallStatsLines can later find an entry for each row's target.
            var uniqueTargetList = getUniqueValuesList(TCSUniqueValuesKey.Target)
                .ConvertAll(obj => {
                    var newTCS = new TargetMapLine();       //Make New Obj.
                    newTCS.targetRaw = obj;                 //Apply Primary Key        
                    return newTCS;
                });


            //Parallel Foreach to Link All Elements & References & Build Dictionaries
            Parallel.ForEach(uniqueTargetList, targetLine =>
            {

                // Each iteration touches only its own TargetMapLine, while remapTargetSequence
                // reads queryController's file list from several threads at once.
                var targetRaw = targetLine.targetRaw;        // Use the key for the lookup
                // The empty target gets only a fixed label, with no parsed dictionary and no
                // nodes, so it never adds to the element map.
                if (targetRaw == "") { targetLine.targetRemapped = "[UNDEFINED - Generally Server Admin Console]"; return; }

                //Parse Target Sequence String
                targetLine.targetElementDictionary = parseTargetSequence(targetRaw);

                //Remap Target Elements
                remapTargetSequence(targetLine);

                // Split the FMP_TargetMAP keys by "::" and treat each one as optional
                var mapKeys = new List<string>(optionalStringToString(targetLine.targetElementDictionary["FMP_TargetMAP"]).componentsSeparatedByString("::"));
                // Walks FMP_TargetMAP, the ordered list of segment keys, so the readable key keeps
                // the original segment order, repeats included.
                var localRetValue = mapKeys.ConvertAll(obj => {
                    var currentKey = obj;
                    var dedzKey = "";
                    //if first key -> must be _FileName -> go with it
                    if (currentKey == "FMP_Target_FileName")
                    {
                        dedzKey = optionalStringToString(targetLine.targetElementDictionary[currentKey]);
                    }
                    else
                    {
                        // Picks a rendering for each segment. A TRUE/FALSE value (a segment
                        // without parentheses) renders as its bare name, an unresolved ID as
                        // name(ID), and a resolved one as name(element name).
                        var currentValue = optionalStringToString((targetLine.targetElementDictionary.ContainsKey(currentKey + "_DEREFERENCED")) ? targetLine.targetElementDictionary[currentKey + "_DEREFERENCED"] : null);
                        var currentExceptionalValue = optionalStringToString((targetLine.targetElementDictionary.ContainsKey(currentKey)) ? targetLine.targetElementDictionary[currentKey] : null);


                        //Exceptional Situation - Theme or Previous Element
                        if (currentExceptionalValue == "TRUE" || currentExceptionalValue == "FALSE")
                        { dedzKey = currentKey.Replace("FMP_Target_", ""); }
                        else if (currentValue == "" && currentExceptionalValue != "")
                        { dedzKey = currentKey.Replace("FMP_Target_", "") + "(" + currentExceptionalValue + ")"; }
                        else
                        { dedzKey = currentKey.Replace("FMP_Target_", "") + "(" + currentValue + ")"; }
                    }
                    return dedzKey;
                });

                //Join with separator to form the new key
                var newKey = localRetValue.joinWithSeparator("::");

                //Apply the new key instead of the unindexed, unreferenced target, which is now useless.
                targetLine.targetRemapped = newKey;

            });


            // Now the sequence dictionary has our key because we only have one thin filemaker attached.
            // We also have a Target Node mapping list.

            //Update the actual Storage Array used by TCS
            targetMapLines = uniqueTargetList;
        }



        /// <summary>
        /// Splits a raw target on '::' into a dictionary keyed "FMP_Target_" plus the segment name.
        /// The first segment is the file name, "name(value)" segments store their value, and bare
        /// segments store TRUE. For example, "Sales::table(12)::theme" gives FileName=Sales,
        /// table=12, theme=TRUE and FMP_TargetMAP
        /// FMP_Target_FileName::FMP_Target_table::FMP_Target_theme.
        /// </summary>
        Dictionary<string, string> parseTargetSequence(string target)
        {
            // Create our dictionary to store key-value pairs of the suspected object references
            var targetElementDictionary = new Dictionary<string, string>();
            var referenceKeyArray = new List<string>();

            // Split the target into components
            var targetComponents = new List<string>(target.componentsSeparatedByString("::"));


            // Parse each component in the target
            for (int i = 0; i < targetComponents.Count; i++)
            {
                var currentComponent = targetComponents[i];
                if (i == 0)
                {
                    // Handle the first segment as the FileName
                    var objParser = "FMP_Target_FileName";
                    targetElementDictionary[objParser] = currentComponent;
                    referenceKeyArray.Add(objParser);
                }
                else if (currentComponent.Contains("(") && currentComponent.Contains(")"))
                {
                    // For the nth segment with parentheses, parse it into key (value)
                    var delimeters = new string[] { "(", ")" };
                    // Splitting "table(12)" on both parentheses gives "table", "12" and an empty
                    // tail, hence the count of three. A segment with more parenthesis pairs gives
                    // more pieces and is dropped, leaving no key for it.
                    var parsedComponents = new List<string>(currentComponent.Split(delimeters, StringSplitOptions.None));
                    if (parsedComponents.Count == 3)
                    {
                        // A repeated segment name overwrites the earlier value but still appends
                        // its key again, so both positions in FMP_TargetMAP render with the later
                        // value.
                        var objParser = "FMP_Target_" + parsedComponents[0];
                        targetElementDictionary[objParser] = parsedComponents[1];
                        referenceKeyArray.Add(objParser);
                    }
                }
                else
                {
                    // For the nth segment without parentheses, prefix with FMP_Target_ and set "TRUE"
                    var objParser = "FMP_Target_" + currentComponent;
                    targetElementDictionary[objParser] = "TRUE";
                    referenceKeyArray.Add(objParser);
                }
            }

            // Join the modified unreferenced keys with ::
            var returnKey = referenceKeyArray.joinWithSeparator("::");
            // FMP_TargetMAP has no underscore after Target, so remapTargetSequence's FMP_Target_
            // prefix filter never treats it as a segment.
            targetElementDictionary["FMP_TargetMAP"] = returnKey;

            // Return the dictionary
            return targetElementDictionary;
        }

        /// <summary>
        /// Resolves each numeric segment ID against the XML report whose file name, compared
        /// case-insensitively, matches the first segment plus .fmp12. Each resolved segment stores
        /// its node in targetNodes and its display name in the dictionary, both under the key plus
        /// _DEREFERENCED. Segments that do not resolve are left unchanged.
        /// </summary>
        void remapTargetSequence(TargetMapLine mapElement)
        {
            Dictionary<string, string> lookup = mapElement.targetElementDictionary;
            // Initial check to see if file exists, and then look up contents
            if (lookup["FMP_Target_FileName"] is string targetFileName)
            {
                var longName = targetFileName + ".fmp12";
                // Only the first file with a matching name is used.
                var foundXMLArray = queryController?.xmlFileDataArray.FindAll(obj => obj.fileName.ToLower() == longName.ToLower()) as List<XMLFileData>;
                var currentXMLFileData = (foundXMLArray.Count == 0) ? (null) : foundXMLArray.First();
                if (currentXMLFileData != null)
                {
                    if (currentXMLFileData.xmlDocument is XmlDocument fileXML)
                    {
                        // The keys are copied first because the loop adds _DEREFERENCED entries to
                        // this same dictionary. Enumerating the live key collection while it
                        // changes throws InvalidOperationException, and the copy also keeps the
                        // new keys from being revisited.
                        List<string> keys = lookup.Keys.ToList();
                        foreach (string key in keys)
                        {
                            // Check for non-real keys and skil
                            if (!(key == "FMP_Target_FileName") && key.StartsWith("FMP_Target_"))
                            {
                                // From here, this is referencing an actual
                                // lookup element (whether it's in the active file, or in an external file). File path and FM Object Type comes from the key name itself.
                                // All prefixed with FMP_Target_
                                // Any key that isn't FileName, prefixed with FMP_Target_
                                // KEYNAME - FMP_Target_*ObjectName

                                // Dereference Via Object Type mapping

                                // Check if value is an integer cast string and return as integer
                                long currentID = getIDForKey(lookup, key);
                                // A value of -1 means the segment has no numeric value, such as a
                                // TRUE flag, so nothing is looked up.
                                if (currentID != -1)
                                {
                                    // Perform Lookup
                                    XmlNode dereferencedNode = null;
                                    switch (key)
                                    {
                                        case "FMP_Target_field definitions":
                                            // The field XPath is nested under its base table, so
                                            // the table segment's ID is passed along. Without a
                                            // table segment it is -1, and dereferenceSingleID
                                            // returns null.
                                            var parentTableID = getIDForKey(lookup, "FMP_Target_table");
                                            dereferencedNode = dereferenceSingleID(key, currentID, fileXML, parentTableID);
                                            break;
                                        // Same handling for the Italian key names, paired with the
                                        // Italian table key.
                                        case "FMP_Target_definizioni campi":
                                            var parentTableIDItalian = getIDForKey(lookup, "FMP_Target_tabella");
                                            dereferencedNode = dereferenceSingleID(key, currentID, fileXML, parentTableIDItalian);
                                            break;
                                        case "FMP_Target_theme":
                                        case "FMP_Target_tema":
                                            // Theme IDs are matched as uppercase hex with at least
                                            // two digits, so a logged 10 looks up id '0A' and 255
                                            // looks up 'FF'.
                                            var currentIDHEX = currentID.ToString("X2");
                                            dereferencedNode = dereferenceSingleID_THEME(key, currentIDHEX, fileXML);
                                            break;
                                        case "FMP_Target_table":
                                        case "FMP_Target_tabella":
                                        // Tables and every other key go to the general lookup with
                                        // no parent. Keys without a rule only produce a trace line
                                        // and null.
                                        default:
                                            dereferencedNode = dereferenceSingleID(key, currentID, fileXML, -1);
                                            break;
                                    }
                                    // Are we Dereferenced

                                    if (dereferencedNode is XmlNode goodNode)
                                    {
                                        //Save the Node for Future Element TCS Line -> Node Lookups
                                        mapElement.targetNodes[key + "_DEREFERENCED"] = goodNode;

                                        // For now, some simple relative pathing.
                                        var goodNodeString = getNameForNode(goodNode, key, currentID);
                                        // An empty display name adds no _DEREFERENCED text entry,
                                        // so the readable key falls back to the raw ID. The node
                                        // itself is still kept for the element map.
                                        if (goodNodeString != "")
                                        { mapElement.targetElementDictionary[key + "_DEREFERENCED"] = goodNodeString; }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the display name for a resolved node. Scripts and layouts get a path through
        /// their groups, library keys get a placeholder containing the ID, and every other key uses
        /// the node's name attribute.
        /// </summary>
        string getNameForNode(XmlNode goodNode, string currentKey, long currentID)
        {
            string nodeName = "";
            switch (currentKey)
            {
                case "FMP_Target_libreria":
                case "FMP_Target_library":
                    nodeName = String.Format("LIBRARY(UNKNOWN->({0}))", currentID);
                    break;
                //Script and Layout both have _ancestor Group
                case "FMP_Target_script":
                case "FMP_Target_layout":
                case "FMP_Target_formato":
                    var currentNodeName = goodNode.xmlStringByXPath(@"./@name");
                    // The names of the enclosing Group elements are followed by the element's own
                    // name and joined with '/', giving a folder-style path.
                    var parentGroups = goodNode.nodeArrayForPath(@"./ancestor::Group").ConvertAll(obj => obj.xmlStringByXPath(@"./@name"));
                    parentGroups.Add(currentNodeName);
                    nodeName = parentGroups.joinWithSeparator("/");
                    break;
                default:
                    nodeName = XmlNodeExtension.attributeStringForName(goodNode, @"name");
                    break;
            }
            return nodeName;
        }

        /// <summary>
        /// Returns the segment's value as a long, or -1 when the key is missing, holds TRUE or
        /// FALSE, or is not a whole number within long's range. "12" gives 12 and "abc" gives -1.
        /// </summary>
        long getIDForKey(Dictionary<string,string> line, string key)
        {
            string currentValue;
            line.TryGetValue(key, out currentValue);
            // Attempt to convert it to a long
            if (currentValue != null && currentValue != "TRUE" && currentValue != "FALSE")
            {
                long id = 0;
                if (long.TryParse(currentValue, out id))
                {
                    // If parsing succeeds, return the value.
                    return id;
                }
            }
            // If it's not an integer, isn't there, or cannot be parsed, return -1.
            return -1;
        }

        /// <summary>
        /// Maps a segment key, in its English or Italian form, to an XPath into the matching
        /// FMPReport catalog and returns the node found, or null. Scripts and layouts are searched
        /// both at the top of their catalog and inside nested Group elements. Keys with no rule
        /// only write a trace line and return null.
        /// </summary>
        XmlNode dereferenceSingleID(string section , long id, XmlNode fileXML, long parentID)
        {
            XmlNode returnNode = null;
            switch (section)
            {
                case "FMP_Target_field definitions":
                case "FMP_Target_definizioni campi":
                    // Field lookups need the parent table ID. Without one nothing is searched.
                    if (parentID == -1) { break; }
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/BaseTableCatalog/BaseTable[@id='{parentID}']/FieldCatalog/Field[@id='{id}']");
                    break;
                case "FMP_Target_file reference":
                case "FMP_Target_riferimento file":
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='{id}']");
                    break;
                case "FMP_Target_script":
                    returnNode = fileXML.xmlNodeByXPath($"/FMPReport/File/ScriptCatalog/Script[@id='{id}'] | /FMPReport/File/ScriptCatalog//Group/Script[@id='{id}']");
                    break;
                case "FMP_Target_layout":
                case "FMP_Target_formato":
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/LayoutCatalog/Layout[@id='{id}'] | /FMPReport/File/LayoutCatalog//Group/Layout[@id='{id}']");
                    break;
                case "FMP_Target_tabella":
                case "FMP_Target_table":
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/BaseTableCatalog/BaseTable[@id='{id}']");
                    break;
                case "FMP_Target_theme":
                case "FMP_Target_tema":
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/ThemeCatalog/Theme[@id='{id}']");
                    break;
                case "FMP_Target_value list":
                case "FMP_Target_lista valori":
                    returnNode = fileXML.xmlNodeByXPath($@"/FMPReport/File/ValueListCatalog/ValueList[@id='{id}']");
                    break;
                case "FMP_Target_custom menu":
                case "FMP_Target_menu personalizzati":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_file status":
                case "FMP_Target_stato file":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_field index":
                case "FMP_Target_indice campi":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_relationship":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_global function":
                case "FMP_Target_funzione globale":
                    Trace.WriteLine("No KNOWN Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_globals":
                case "FMP_Target_globali":
                    Trace.WriteLine("No KNOWN Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_base directory":
                case "FMP_Target_directory di base":
                    Trace.WriteLine("No KNOWN Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_record":
                case "FMP_Target_records":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_containers":
                case "FMP_Target_contenitori":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_custom menu set":
                case "FMP_Target_set menu personalizzati":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_table occurrence":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                case "FMP_Target_libreria":
                case "FMP_Target_library":
                    break;
                case "FMP_Target_font":
                case "FMP_Target_ITALIAN EQUIVALENT UNKNOWN":
                case "FMP_Target_master record list":
                case "FMP_Target_lista record master":
                case "FMP_Target_privileges":
                case "FMP_Target_privilegi":
                    Trace.WriteLine("No Defined Rules to DEREFERENCE -> " + section);
                    break;
                // Any key not listed, such as a new segment name appearing in the log, writes an
                // issue trace line and returns null.
                default:
                    Trace.WriteLine("Unknown section -> " + section + " - ISSUE!!!!!! ***************************************** ISSUE!!!!!");
                    break;
            }
            return returnNode;
        }

        /// <summary>
        /// Theme lookup that takes the ID already formatted as text, because theme IDs are matched
        /// as hex strings. A key other than the theme keys returns null.
        /// </summary>
        XmlNode dereferenceSingleID_THEME(string section, string id, XmlNode fileXML)
        {
            XmlNode returnNode = null;
            if (section == "FMP_Target_theme" || section == "FMP_Target_tema") 
            { returnNode = fileXML.xmlNodeByXPath($"/FMPReport/File/ThemeCatalog/Theme[@id='{id}']"); }
            else
            { Trace.WriteLine("Unknown section for Theme"); }
            return returnNode;
        }

        /// <summary>
        /// Turns a missing value into an empty string, so callers can compare against "" instead of
        /// checking for null.
        /// </summary>
        private string optionalStringToString(string strOptional)
        {
            // If strOptional is not null, return it, otherwise return an empty string
            return strOptional ?? "";
        }

    }
}
