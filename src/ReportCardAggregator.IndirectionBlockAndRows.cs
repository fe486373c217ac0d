/*
 * Builds the report card's "Potential Indirection Sources" block from one or more parsed report
 * XML documents, and holds the shared row builders that turn merged counts into display rows.
 * generateIndirectionBlock wraps each target node in a DatumCommon and fills its keyValueStore in
 * parallel from cached query results looked up by file name. It then sorts the records by file
 * name and merges each key's collections across files with aggregateKeyValueStore. The merged
 * dictionary and the per-file records go to a row builder, which formats a total and a ratio and,
 * when no single file name is given, adds one tooltip row per file. Every id passed to a row
 * builder must be a key both in the merged dictionary and in each record's keyValueStore, or the
 * lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows;

namespace PelriTia
{
	partial class ReportCardAggregator
	{
		/// <summary>
		/// Needs at least one node, because aggregateKeyValueStore reads the first record. With
		/// exactly one node, the row is bound to that node and gets no per-file tooltip rows; with
		/// several, rootNode stays null and each file gets a tooltip row.
		/// </summary>
		private Block generateIndirectionBlock(List<XmlNode> targetNodes)
		{
			Block block = new Block("Potential Indirection Sources");

			List<DatumCommon> allVarsArr = targetNodes.ConvertAll( obj => new DatumCommon(obj));

			// Each iteration writes only the fileName and keyValueStore of its own DatumCommon.
			// Iterations finish in no fixed order, which is why the list is sorted once the loop
			// ends.
			Parallel.ForEach(allVarsArr, (obj) =>
				{
						var baseNode = obj.node;
						// The file name is both the lookup key for the cached query results below
						// and the sort key used after the loop.
						var tmp_fileName = (baseNode.xmlStringByXPath("/FMPReport/File/@name"));

						obj.fileName = tmp_fileName;

						// Each top-level result group becomes a list of its children. The group
						// named "All Indirection Sources" is replaced by an empty list, so only
						// items under the other groups are counted, and a group with no children
						// also yields an empty list.
						var tmp_indirectionSources = Enumerable.ToList(currentQueryMemory
							.retrieveResultsFor(XMLQueryType.IndirectionSources, tmp_fileName))
							.ConvertAll(objInner =>
								{
									var returnResults = Enumerable.ToList(objInner.children);
									switch (objInner.name)
									{
										case "All Indirection Sources":
											return new List<BrowserItem>();
										default:
											if (returnResults.Count == 0) return new List<BrowserItem>();
											return returnResults;

									}
								});
						// Flattens the per-group lists into one list. For example, groups with 2
						// and 3 children plus an "All Indirection Sources" group with 5 give 5
						// items.
						var indirectionSources = new List<BrowserItem>();

						tmp_indirectionSources.ForEach(objInner =>
							{
								objInner.ForEach(single =>
									{
										indirectionSources.Add(single);
									});
							});

						// Copied into an ObservableCollection because that is the value type
						// keyValueStore holds and the row builders read.
						var newOC = new ObservableCollection<BrowserItem>();
						indirectionSources.ForEach(item =>
							{
								newOC.Add(item);
							});
						
						obj.keyValueStore["IS_indirectionSources"] = newOC;

						// Tags every item in every stored collection with its file name under
						// "AGGREGATE_FileName", so each item still carries its source file after
						// the collections are merged across files.
						foreach (var kp in obj.keyValueStore)
						{
							kp.Value.ToList().ForEach(filt =>
								{
									filt.detailData["AGGREGATE_FileName"] = tmp_fileName;
								});
						}

					});

			// Gives the tooltip rows a stable alphabetical order by file name, whatever order the
			// parallel loop finished in.
			allVarsArr.Sort((x, y) => x.fileName.CompareTo(y.fileName));

			string xPathFileNameSuffix = null;
			XmlNode rootNode = null;
			// A non-null xPathFileNameSuffix tells the row builder to skip the per-file tooltip
			// breakdown.
			if(targetNodes.Count == 1)
			{
				rootNode = targetNodes[0];
				xPathFileNameSuffix = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
			}


			// Produces one merged collection per key, covering all files.
			var cumulativeData = aggregateKeyValueStore(allVarsArr);

			// Potential Indirection Sources
			block.rows.Add(blockRowForCountPerFile(
				"Indirection Sources",
				"IS_indirectionSources",
				"Indirection Sources",
				rootNode,
				XMLQueryType.IndirectionSources,
				cumulativeData,
				allVarsArr,
				"Indirection can be an extremely powerful tool, but has 2 potential issues.  " + 
					"One: it can cause a maintenance issue by referencing objects (Layouts, Fields, Table Occurrences, etc) without using a validated reference.  " + 
					"Renaming or reordering these objects may cause the indirection to break.  " + 
					"Two: It is difficult programatically to identify when indirection is explicitly occurring.  " + 
					"Here FMPerception collects information about calculation functions, script steps, and other items " + 
					"that can potentially cause an indirection issue.",
				"potential indirection sources per file",
				xPathFileNameSuffix)
			);

			return block;
		}

		/// <summary>
		/// The first number is the merged item count for id, and the second is that count divided
		/// by the number of files, or 0 when there are no files. For example, 12 items across 3
		/// files give "12" and 4 followed by the suffix. The tooltip rows show only each file's own
		/// count, with an empty second column.
		/// </summary>
		private Row blockRowForCountPerFile(String title,
			String id, 
			String biName,
			XmlNode targetNode, 
			XMLQueryType code,
			Dictionary<String, ObservableCollection<BrowserItem>> summaryData,
			List<DatumCommon> detailData,
			String helpText,
			String detailTextSuffix,
			String fileName)
		{
			// Throws KeyNotFoundException if id was never stored in summaryData.
			var ocTmp = summaryData[id];

			var rowCountA = ocTmp.Count;
			var rowCountB = detailData.Count;

			var basicNumberA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(rowCountA);
			var basicNumberB = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2(rowCountB == 0 ? 0 : (((Double)rowCountA) / ((Double)rowCountB))) + " " + detailTextSuffix;
			var retVal = new Row(title, id, basicNumberA, basicNumberB, helpText, new BrowserItem(biName, id, code, targetNode, myQueryController, ocTmp));

			if (fileName == null)
			{
				foreach (var datum in detailData)
				{

					var summaryA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(datum.keyValueStore[id].Count) ?? "";

					retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, ""));
				}
			}

			return retVal;
		}

		/// <summary>
		/// Same as blockRowForCountPerFile, except that the per-file ratio goes to the percent
		/// formatter. For example, 3 items over 2 files passes 1.5.
		/// </summary>
		private Row blockRowForCountPerFilePercent(String title,
			String id,
			String biName,
			XmlNode targetNode,
			XMLQueryType code,
			Dictionary<String, ObservableCollection<BrowserItem>> summaryData,
			List<DatumCommon> detailData,
			String helpText,
			String detailTextSuffix,
			String fileName)
		{
			var ocTmp = summaryData[id];

			var rowCountA = ocTmp.Count;
			var rowCountB = detailData.Count;

			var basicNumberA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(rowCountA);
			var basicNumberB = DoubleNumberFormatterExtensionReportCard.percentNumberFormatter2(rowCountB == 0 ? 0 : (((Double)rowCountA) / ((Double)rowCountB))) + " " + detailTextSuffix;

			new HashSet<String>(ocTmp.ToList().ConvertAll(obj => obj.xmlNode.xmlStringByXPath("/FMPReport/File/@name"))).Count();
			var retVal = new Row(title, id, basicNumberA, basicNumberB, helpText, new BrowserItem(biName, id, code, targetNode, myQueryController, ocTmp));

			if (fileName == null)
			{
				foreach (var datum in detailData)
				{

					var summaryA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(datum.keyValueStore[id].Count) ?? "";

					retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, ""));
				}
			}

			return retVal;
		}

		/// <summary>
		/// The second number is the merged count for id divided by the merged count for
		/// denominatorID, or 0 when the denominator is empty. For example, 30 script steps over 10
		/// scripts gives 3.
		/// </summary>
		private Row blockRowForBasicComparison(String title, 
			String id,
			String biName,
			XmlNode targetNode,
			XMLQueryType code,
			Dictionary<String, ObservableCollection<BrowserItem>> summaryData,
			List<DatumCommon> detailData,
			String denominatorID, 
			String helpText,
			String detailTextSuffix,
			String fileName)
		{
			var ocTmp = summaryData[id];

			var rowCountA = ocTmp.Count;
			var rowCountB = summaryData[denominatorID].Count;

			var basicNumberA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(rowCountA);
			var basicNumberB = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2((rowCountB == 0) ? 0 : (((Double)rowCountA) / ((Double)rowCountB))) + " " + detailTextSuffix;
			var retVal = new Row(title, id, basicNumberA, basicNumberB, helpText, new BrowserItem(biName, id, code, targetNode, myQueryController, ocTmp));

			if (fileName == null)
			{
				foreach (var datum in detailData)
				{
					// denomCount holds this row's own count for the file, and numerCount holds the
					// file's denominatorID count; the ratio is own count over denominatorID count.
					var denomCount = datum.keyValueStore[id].Count;
					var numerCount = datum.keyValueStore[denominatorID].Count;

					var summaryA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(denomCount) ?? "";
					// A file with no denominatorID items still gets a tooltip row, but its ratio
					// column is blank, which avoids dividing by zero.
					if (numerCount != 0)
					{
						var summaryB = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2((Double)denomCount / (Double)numerCount) + " " + detailTextSuffix ;
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
					else
					{
						var summaryB = "";
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Reverses the ratio: the denominatorID count is divided by this row's count, and the
		/// guard is on this row's count being zero. For example, 4 items and a denominatorID count
		/// of 20 give 5.
		/// </summary>
		private Row blockRowForBasicComparison_InverseFraction(String title,
			String id,
			String biName,
			XmlNode targetNode,
			XMLQueryType code,
			Dictionary<String, ObservableCollection<BrowserItem>> summaryData,
			List<DatumCommon> detailData,
			String denominatorID,
			String helpText,
			String detailTextSuffix,
			String fileName)
		{
			var ocTmp = summaryData[id];

			var rowCountA = ocTmp.Count;
			var rowCountB = summaryData[denominatorID].Count;

			var basicNumberA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(rowCountA);
			var basicNumberB = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2(rowCountA == 0 ? 0 :((Double)rowCountB) / ((Double)rowCountA)) + " " + detailTextSuffix;
			var retVal = new Row(title, id, basicNumberA, basicNumberB, helpText, new BrowserItem(biName, id, code, targetNode, myQueryController, ocTmp));

			if (fileName == null)
			{
				foreach (var datum in detailData)
				{
					var denomCount = datum.keyValueStore[id].Count;
					var numerCount = datum.keyValueStore[denominatorID].Count;

					var summaryA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(denomCount) ?? "";
					// The guard tests denomCount, which here is the row's own count, because that
					// is the divisor in this inverse form.
					if (denomCount != 0)
					{
						var summaryB = DoubleNumberFormatterExtensionReportCard.basicNumberFormatter2((Double)numerCount / (Double)denomCount) + " " + detailTextSuffix;
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
					else
					{
						var summaryB = "";
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
					
				}
			}

			return retVal;
		}
		
		/// <summary>
		/// Same as blockRowForBasicComparison, but both the merged ratio and each file's ratio go
		/// to the percent formatter. For example, 5 of 20 passes 0.25.
		/// </summary>
		private Row blockRowForPercentComparison(String title,
			String id,
			String biName,
			XmlNode targetNode,
			XMLQueryType code,
			Dictionary<String, ObservableCollection<BrowserItem>> summaryData,
			List<DatumCommon> detailData,
			String denominatorID,
			String helpText,
			String detailTextSuffix,
			String fileName)
		{
			var ocTmp = summaryData[id];

			var rowCountA = ocTmp.Count;
			var rowCountB = summaryData[denominatorID].Count;

			var basicNumberA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(rowCountA);
			var basicNumberB = DoubleNumberFormatterExtensionReportCard.percentNumberFormatter2((rowCountB == 0) ? 0 : (((Double) rowCountA) / ((Double) rowCountB))) + " " + detailTextSuffix;
			
			var retVal = new Row(title, id, basicNumberA, basicNumberB, helpText, new BrowserItem(biName, id, code, targetNode, myQueryController, ocTmp));
			if (fileName == null)
			{
				foreach (var datum in detailData)
				{
					var denomCount = datum.keyValueStore[id].Count;
					var numerCount = datum.keyValueStore[denominatorID].Count;

					var summaryA = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(denomCount) ?? "";
					if (numerCount != 0)
					{
						var summaryB = DoubleNumberFormatterExtensionReportCard.percentNumberFormatter2((Double)denomCount / (Double)numerCount) + " " + detailTextSuffix;
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
					else
					{
						var summaryB = "";
						retVal.tooltipRows.Add(new DetailRow(datum.fileName, summaryA, summaryB));
					}
					
				}
			}

			return retVal;
		}

		/// <summary>
		/// Takes its keys only from the first record, so every other record must hold the same keys
		/// or the lookup throws, and keys that appear only in later records are ignored. An empty
		/// list throws on the first-element access.
		/// </summary>
		private Dictionary<string, ObservableCollection<BrowserItem>> aggregateKeyValueStore(List<DatumCommon> tableData)
		{
			var returnDictionary = new Dictionary<String, ObservableCollection<BrowserItem>>();

			//Just scan for keys in the first element
			var first = tableData[0];
			// For each key, the fold starts from a new empty collection and applies Merge to each
			// file's collection in list order, which after the sort is file-name order.
			foreach (var currentKey in first.keyValueStore.Keys)
			{
				//Get the array of elements (1 per file)
				var matchingElements = tableData.ConvertAll(obj => obj.keyValueStore[currentKey]);

				//Execute an aggregate method
				var result = matchingElements.Aggregate<ObservableCollection<BrowserItem>, ObservableCollection<BrowserItem>>(new ObservableCollection<BrowserItem>(), (arr, x) => arr.Merge(x));
				returnDictionary[currentKey] = result;

			}

			return returnDictionary;
		}


		/// <summary>
		/// Per-file working record: the source node, its file name, and one item collection per
		/// statistic key. All records are later merged key by key.
		/// </summary>
		private class DatumCommon
		{
			public System.Xml.XmlNode node;

			/// <summary>
			/// Primary Metadata Subsection variables
			/// </summary>
			public String fileName = "";

			/// <summary>
			/// Stores ObservableCollection<BrowserItems> for each individual element row.
			/// This data will be aggregated at the end.
			/// </summary>
			public Dictionary<String, ObservableCollection<BrowserItem>> keyValueStore = new Dictionary<String, ObservableCollection<BrowserItem>>();

			public DatumCommon(XmlNode node)
			{
				this.node = node;
			}
		}


		/// <summary>
		/// Pairs a report node with a list of QueryMemoryNode results gathered for it.
		/// </summary>
		public class ResultStorage
		{
			public XmlNode node;
			public List<QueryMemoryNode> results = new List<QueryMemoryNode>();

			public ResultStorage(XmlNode node)
			{
				this.node = node;
			}
		}


		/// <summary>
		/// Five HTML non-breaking-space entities, meant for indenting text in HTML-rendered output.
		/// </summary>
		private String indentSpaces = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
		private List<Block> reportCardData = new List<Block>();
		/// <summary>
		/// Query result cache that generateIndirectionBlock reads through retrieveResultsFor, keyed
		/// by query type and file name.
		/// </summary>
		private QueryMemory currentQueryMemory = new QueryMemory();

		/// <summary>
		/// Links one query type to the key its results are stored under and the label shown for its
		/// count.
		/// </summary>
		public class BasicCountStatNode
		{
			public XMLQueryType query;
			public String key;
			public String label;
			public BasicCountStatNode(XMLQueryType query, String key, String label)
			{
				this.query = query;
				this.key = key;
				this.label = label;
			}
		}
		/// <summary>
		/// Basic count statistics in display order. The unreferenced-object entries use the same
		/// string for key and label. The indirection entry's key is "IndirectionSourcesCount",
		/// which is separate from the "IS_indirectionSources" key used by generateIndirectionBlock.
		/// </summary>
		private List<BasicCountStatNode> basicCountStatsNodes = new List<BasicCountStatNode>() {
			new BasicCountStatNode(XMLQueryType.Tables,"TableCount","Table Count"),
			new BasicCountStatNode(XMLQueryType.FieldsFlat,"FieldCount","Field Count"),
			new BasicCountStatNode(XMLQueryType.ScriptsFlat,"ScriptsCount","Scripts Count"),
			new BasicCountStatNode(XMLQueryType.StepsFlat,"ScriptStepCount","Script Step Count"),
			new BasicCountStatNode(XMLQueryType.LayoutsFlat,"LayoutCount","Layout Count"),
			new BasicCountStatNode(XMLQueryType.LayoutObjectsFlat,"LayoutObjectsCount","Layout Objects Count"),
			new BasicCountStatNode(XMLQueryType.Themes,"ThemeCount","Theme Count"),
			new BasicCountStatNode(XMLQueryType.CustomFunctions,"CustomFunctionCount","Custom Function Count"),
			new BasicCountStatNode(XMLQueryType.PluginFunctions,"PluginFunctionCount","Plug-in Function Count"),
			new BasicCountStatNode(XMLQueryType.PluginScriptSteps,"PluginScriptStepCount","Plug-in Script Step Count"),
			new BasicCountStatNode(XMLQueryType.PrivilegeSets,"PrivilegeSetCount","Privilege Set Count"),
			new BasicCountStatNode(XMLQueryType.Accounts,"AccountCount","Account Count"),
			new BasicCountStatNode(XMLQueryType.ExtendedPrivileges,"ExtendedPrivilegeCount","Extended Privilege Count"),
			new BasicCountStatNode(XMLQueryType.CustomMenuSets,"CustomMenuSetCount","Custom Menu Set Count"),
			new BasicCountStatNode(XMLQueryType.CustomMenus,"CustomMenuCount","Custom Menu Count"),
			new BasicCountStatNode(XMLQueryType.CustomMenuItems,"MenuItemCount","Menu Item Count"),
			new BasicCountStatNode(XMLQueryType.ValueLists,"ValueListCount","Value List Count"),
			new BasicCountStatNode(XMLQueryType.TableOccurrences,"TableOccurrenceCount","Table Occurrence Count"),
			new BasicCountStatNode(XMLQueryType.Relationships,"RelationshipCount","Relationship Count"),
			new BasicCountStatNode(XMLQueryType.SerializedFields,"SerializedFieldCount","Serialized Field Count"),
			new BasicCountStatNode(XMLQueryType.FileReferences,"FileReferenceCount","File Reference Count"),
			new BasicCountStatNode(XMLQueryType.AuthorizedFileAccess,"AuthorizedFileAccessCount","AuthorizedFileAccess Count"),
			new BasicCountStatNode(XMLQueryType.GlobalVariables,"GlobalVariableCount","Global Variable Count"),
			new BasicCountStatNode(XMLQueryType.BrokenReferences,"BrokenReferencesCount","Broken References Count"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_CustomFunctions,"UnreferencedObjects_CustomFunctions","UnreferencedObjects_CustomFunctions"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_Scripts,"UnreferencedObjects_Scripts","UnreferencedObjects_Scripts"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_ValueLists,"UnreferencedObjects_ValueLists","UnreferencedObjects_ValueLists"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_Layouts,"UnreferencedObjects_Layouts","UnreferencedObjects_Layouts"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_Fields,"UnreferencedObjects_Fields","UnreferencedObjects_Fields"),
			new BasicCountStatNode(XMLQueryType.UnreferencedObjects_TOs,"UnreferencedObjects_TOs","UnreferencedObjects_TOs"),
			new BasicCountStatNode(XMLQueryType.IndirectionSources,"IndirectionSourcesCount","Indirection Sources Count")
		};


		/// <summary>
		/// Database sections in a fixed order, ending with UNDEFINED.
		/// </summary>
		private List<DatabaseSection> databaseSectionArray = new List<DatabaseSection>() {
				DatabaseSection.Field,
				DatabaseSection.Script,
				DatabaseSection.CustomFunction,
				DatabaseSection.Layout,
				DatabaseSection.LayoutObject,
				DatabaseSection.Menu,
				DatabaseSection.AccessPrivilege,
				DatabaseSection.UNDEFINED
			};


	}
}
