/*
 * Builds the list of child items shown under one tree item, chosen by that item's query code and
 * taken from XPath queries over the loaded XML report, from reference indexes, or from parsed
 * stats-log lines. The one method is a large switch. Many codes hand off to
 * batchChildrenForXMLQuery or generateChildrenFromAggregateCode, leaf codes return an empty list
 * at once, and the other branches run their own query and wrap the nodes they find with one of the
 * buildNew... helpers. Some branches read controller state such as topCallStatsProvider,
 * scriptReferencesPreCache and xmlFileDataArray, and the element-grouping branch calls the method
 * again on each child. Apart from leaf codes, an empty result is replaced by a single
 * nothing-found item before it is returned.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace PelriTia
{
	public partial class QueryController
	{
		/// <summary>
		/// Returns the children for one tree item from its backing XML node, which may be null, and
		/// its query code. Leaf codes get an empty collection. Every other path ends at the check
		/// at the bottom, so the caller gets at least one item: a nothing-found placeholder when no
		/// branch produced anything. Branches that assign children replace the collection, and
		/// branches that only call Add write into the one created below.
		/// </summary>
		internal ObservableCollection<BrowserItem> generateChildrenFromNodeAndCode(XmlNode nodeOptional, XMLQueryType theCode)
		{
			XmlNode theNode = nodeOptional;
			// Starts empty so that branches which only Add have a target. These include the
			// placeholder branches, the CalledByScripts loop and the Layout and Script reference
			// loops.
			ObservableCollection<BrowserItem> children = new ObservableCollection<BrowserItem>() { };
			// Declared once because all sections of a C# switch share one scope. The privilege-set
			// and rule branches below each assign it, and so do the other reused locals (lines,
			// idx, lineAccumulator, nodeArray).
			string theID;
			switch (theCode)
			{
				// Object-level codes for tables, fields (including every SHADOW variant), layouts,
				// themes, scripts, steps, security, menus, value lists, relationships and
				// predicates all pass the same code and node to batchChildrenForXMLQuery, which
				// picks the child groups for each code.
				case XMLQueryType.Aggregates:
				case XMLQueryType.File:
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
				case XMLQueryType.Layout:
				case XMLQueryType.LayoutSeparator:
				case XMLQueryType.LayoutTrigger:
				case XMLQueryType.LayoutObjectTrigger:
				case XMLQueryType.ThemeDefaultStyle:
				case XMLQueryType.ThemeCustomStyle:
				case XMLQueryType.Script:
				case XMLQueryType.ScriptSeparator:
				case XMLQueryType.Step:
				case XMLQueryType.CustomFunction:
				case XMLQueryType.Account:
				case XMLQueryType.PrivilegeSet:
				case XMLQueryType.ExtendedPrivilege:
				case XMLQueryType.CustomMenuSet:
				case XMLQueryType.CustomMenu:
				case XMLQueryType.ValueList:
				case XMLQueryType.ValueListField:
				case XMLQueryType.ValueListRemote:
				case XMLQueryType.Relationship:
				case XMLQueryType.RelationshipA:
				case XMLQueryType.RelationshipB:
				case XMLQueryType.TableOccurrence:
				case XMLQueryType.UnreferencedObjects:
				case XMLQueryType.Predicate:
					children = batchChildrenForXMLQuery(theCode, theNode);
					break;
				// Every layout object subtype goes through the same batch call as the group above.
				// It is listed apart but is handled identically, with the code passed through
				// unchanged.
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
					children = batchChildrenForXMLQuery(theCode, theNode);
					break;

				/* LEAF: do not recur on these childless items */
				case XMLQueryType.File_DAMAGED:
				case XMLQueryType.File_GRANDTOTAL:
				case XMLQueryType.MenuItem:
				case XMLQueryType.InboundAuthorization:
				case XMLQueryType.OutboundAuthorization:
				case XMLQueryType.NOTHINGFOUNDINDICATOR:
				case XMLQueryType.LOADINGPLACEHOLDER:
				case XMLQueryType.TOBEIMPLEMENTED:
				case XMLQueryType.COMMENT:
					// Returns straight away and skips the placeholder check at the end, so these
					// codes yield a truly empty collection instead of a nothing-found item.
					return children;

				// Summary codes are expanded from the code alone. The node argument is not passed
				// to generateChildrenFromAggregateCode, so these lists do not depend on which node
				// was selected.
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
				case XMLQueryType.PluginScriptSteps_AGGREGATE:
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
				case XMLQueryType.GlobalVariables_AGGREGATE:
				case XMLQueryType.CustomMenuItems_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
				case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
				case XMLQueryType.Calculations_AGGREGATE:
				case XMLQueryType.IndirectionSources_AGGREGATE:
				case XMLQueryType.Predicates_AGGREGATE:
					/* Simple AGGREGATE generators */
					children = generateChildrenFromAggregateCode(theCode);
					break;
				// A null node breaks out, and the final check then turns the result into a
				// nothing-found item.
				case XMLQueryType.Calculations:
					XmlNode calculationNode = theNode;
					if (calculationNode == null) { break; }
					// A node with an empty Name is treated as the top of a calculation tree, and
					// that flag goes with the node, wrapped in a one-item list, to the builder.
					bool isTopCalculationNode = string.IsNullOrEmpty(calculationNode.Name);
					children = buildBrowserItemListForCalculations(new List<XmlNode>() { calculationNode }, isTopCalculationNode);
					break;
				// The node is wrapped in a one-item list because generateIndirectionSourcesList
				// takes a list. A null node ends in the nothing-found placeholder.
				case XMLQueryType.IndirectionSources:
					XmlNode indirectionNode = theNode;
					if (indirectionNode == null) { break; }
					children = generateIndirectionSourcesList(new List<XmlNode>() { indirectionNode });
					break;
				// The stats-log root always gets the same nine fixed entries. Only the first, the
				// flat view, gets its detail data here, computed over all parsed lines. Each of
				// the other eight carries a grouping code that is expanded by its own case below
				// when that entry is opened.
				case XMLQueryType.TopCallStatsLog:
				case XMLQueryType.TopCallStatsLog_AGGREGATE:
					BrowserItem tcsLog = new BrowserItem("TopCallStats.log Remapped", XMLQueryType.TopCallStatsLogCollection_Flat, nodeOptional, this);
					tcsLog.detailData = topCallStatsProvider.detailDataForGroup(topCallStatsProvider.topCallStatsLines);
					BrowserItem tcsLogBySample = new BrowserItem("By Sample Period", XMLQueryType.TopCallStatsLogCollection_Sample, nodeOptional, this);
					BrowserItem tcsLogByOperation = new BrowserItem("By Operation", XMLQueryType.TopCallStatsLogCollection_Operation, nodeOptional, this);
					BrowserItem tcsLogByUser = new BrowserItem("By User Name", XMLQueryType.TopCallStatsLogCollection_UserName, nodeOptional, this);
					BrowserItem tcsLogByIP = new BrowserItem("By IP Address", XMLQueryType.TopCallStatsLogCollection_IPAddress, nodeOptional, this);
					BrowserItem tcsLogByMachine = new BrowserItem("By Machine Name", XMLQueryType.TopCallStatsLogCollection_Machine, nodeOptional, this);
					BrowserItem tcsLogByClient = new BrowserItem("By Client Name", XMLQueryType.TopCallStatsLogCollection_Client, nodeOptional, this);
					BrowserItem tcsLogByTarget = new BrowserItem("By Target", XMLQueryType.TopCallStatsLogCollection_Target, nodeOptional, this);
					BrowserItem tcsLogByElement = new BrowserItem("By FileMaker Pro Element", XMLQueryType.TopCallStatsLogCollection_Element, nodeOptional, this);
					children = new ObservableCollection<BrowserItem>() { tcsLog, tcsLogBySample, tcsLogByOperation, tcsLogByUser, tcsLogByIP, tcsLogByMachine, tcsLogByClient, tcsLogByTarget, tcsLogByElement };
					break;
				// Flat view: every parsed log line becomes one child item, in the order the
				// provider holds them.
				case XMLQueryType.TopCallStatsLogCollection_Flat:
					// Declared here and reused by the later log cases, since switch sections share
					// one scope.
					List<TopCallStatsLine> lines = topCallStatsProvider.topCallStatsLines;
					children = topCallStatsProvider.linesToBrowserItems(lines, this);
					break;
				// Groups by sample period with a single pass over consecutive lines. Only adjacent
				// lines with the same timestampString end up in one group. For timestamps A, A, B,
				// A the result is three groups: A with two lines, B with one, and A again with
				// one. The input order therefore decides the grouping.
				case XMLQueryType.TopCallStatsLogCollection_Sample:
					lines = topCallStatsProvider.topCallStatsLines;
					// idx holds the key of the run being collected and lineAccumulator its lines.
					// The run is only turned into an item when a different key shows up, or after
					// the loop.
					string idx = "";
					List<TopCallStatsLine> lineAccumulator = new List<TopCallStatsLine>();
					foreach (TopCallStatsLine aLine in lines)
					{
						// Same timestamp as the current run, so the line joins it.
						if (aLine.timestampString == idx)
						{ // start accumulating
							lineAccumulator.Add(aLine);
						}
						else
						{
							// Skips the flush before any run has started, so no group item is made
							// before the first line.
							if (idx != "")
							{ // there's a completed idxSubGroup, let's append it to children
								// A group item has no XML node, and the timestamp serves as both
								// name and identifier. Its children are set right after, and its
								// detail data is merged into the dictionary created with it.
								BrowserItem idxSubGroup = new BrowserItem(idx, idx, XMLQueryType.TopCallStatsLogGroup_Sample, null, this, new ObservableCollection<BrowserItem>());
								idxSubGroup.children = topCallStatsProvider.linesToBrowserItems(lineAccumulator, this);
								idxSubGroup.detailData.union(topCallStatsProvider.detailDataForGroup(lineAccumulator));
								children.Add(idxSubGroup);
							}
							// Starts a new run seeded with the line that ended the previous one,
							// so that line is not lost.
							idx = aLine.timestampString;
							lineAccumulator = new List<TopCallStatsLine>() { aLine };
						}
					}
					// With no log lines the accumulator stays empty and nothing is added; the
					// final check supplies the placeholder. Otherwise the last run is still open
					// here and has not been flushed inside the loop.
					if (lineAccumulator.Count == 0) { break; }
					{ // final check to see if there's a running idxSubGroup we've missed
						BrowserItem idxSubGroup = new BrowserItem(idx, idx, XMLQueryType.TopCallStatsLogGroup_Sample, null, this, new ObservableCollection<BrowserItem>());
						idxSubGroup.children = topCallStatsProvider.linesToBrowserItems(lineAccumulator, this);
						idxSubGroup.detailData.union(topCallStatsProvider.detailDataForGroup(lineAccumulator));
						children.Add(idxSubGroup);
					}
					break;
				// Groups by operation with one item per distinct value from the provider. Each
				// group then filters the full line list, so the cost is one full scan per distinct
				// operation. For 5 operations and 10,000 lines that is 50,000 comparisons.
				case XMLQueryType.TopCallStatsLogCollection_Operation:
					// Timestamped trace lines mark the start and each stage of this branch in the
					// trace output.
					System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - TopCallStatsLogCollection_Operation - START **********************");
					lines = topCallStatsProvider.topCallStatsLines;
					List<String> uniqueOperations = topCallStatsProvider.getUniqueValuesList(TCSUniqueValuesKey.Operation);
					System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - TopCallStatsLogCollection_Operation - UNIQUE VALUES DONE");
					// Each value becomes an item whose name and identifier are both the value,
					// with no XML node and an empty child collection that the parallel loop below
					// replaces.
					children = new ObservableCollection<BrowserItem>(uniqueOperations.ConvertAll(obj => new BrowserItem(obj, obj, XMLQueryType.TopCallStatsLogGroup_Operation, null, this, new ObservableCollection<BrowserItem>())));
					System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - TopCallStatsLogCollection_Operation - BROWSER ITEMS CREATED");
					// The iterations run concurrently. Each one assigns only to its own item's
					// children and detail data and reads the shared lines list, and the children
					// collection itself is not added to during the loop.
					Parallel.ForEach(children, delegate (BrowserItem item) {
						var thisGroup = lines.FindAll(_ => _.operation == item.name);
						item.children = topCallStatsProvider.linesToBrowserItems(thisGroup, this);
						item.detailData.union(topCallStatsProvider.detailDataForGroup(thisGroup));
					});
					System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - TopCallStatsLogCollection_Operation - BROWSER ITEMS POPULATED - DONE **********************");
					break;
				// Groups by remapped target. The lines are first sorted by the lower-cased target
				// so that equal targets sit next to each other for the run detection below. The
				// runs themselves compare case-sensitively, so targets that differ only in case
				// become separate groups.
				case XMLQueryType.TopCallStatsLogCollection_Target:
					// OrderBy is a stable sort, so lines with equal keys keep their original
					// relative order inside each group.
					lines = topCallStatsProvider.topCallStatsLines.OrderBy(_ => _.targetRemapped.ToLower()).ToList();
					idx = "";
					lineAccumulator = new List<TopCallStatsLine>();
					foreach (TopCallStatsLine aLine in lines)
					{
						// Same target as the current run, so the line is appended to it.
						if (aLine.targetRemapped == idx)
						{ // start accumulating
							lineAccumulator.Add(aLine);
						}
						else
						{
							// Closes the run that just ended and emits it as one group item, just
							// as the sample-period grouping does.
							if (idx != "")
							{ // there's a completed idxSubGroup, let's append it to children
								BrowserItem idxSubGroup = new BrowserItem(idx, idx, XMLQueryType.TopCallStatsLogGroup_Target, null, this, new ObservableCollection<BrowserItem>());
								idxSubGroup.children = topCallStatsProvider.linesToBrowserItems(lineAccumulator, this);
								idxSubGroup.detailData.union(topCallStatsProvider.detailDataForGroup(lineAccumulator));
								children.Add(idxSubGroup);
							}
							// Begins the next run with this line as its first member.
							idx = aLine.targetRemapped;
							lineAccumulator = new List<TopCallStatsLine>() { aLine };
						}
					}
					// An empty log adds nothing here. Otherwise the last target's run is flushed
					// in the block that follows.
					if (lineAccumulator.Count == 0) { break; }
					{ // final check to see if there's a running idxSubGroup we've missed
						BrowserItem idxSubGroup = new BrowserItem(idx, idx, XMLQueryType.TopCallStatsLogGroup_Target, null, this, new ObservableCollection<BrowserItem>());
						idxSubGroup.children = topCallStatsProvider.linesToBrowserItems(lineAccumulator, this);
						idxSubGroup.detailData.union(topCallStatsProvider.detailDataForGroup(lineAccumulator));
						children.Add(idxSubGroup);
					}
					break;
				// Groups log lines under the report element they touch. The provider's target map
				// is flattened into XML nodes, and each node becomes a search-result item with the
				// Reference code.
				case XMLQueryType.TopCallStatsLogCollection_Element:
					List<XmlNode> flattenedNodes = topCallStatsProvider.flattenTargetMapItems();
					children = buildNewSearchResultsArrayFromNodeArray(flattenedNodes, XMLQueryType.Reference);
					// Built once, before the parallel loop, which then asks the provider for the
					// lines attached to each element node.
					topCallStatsProvider.generateElementMapForLines();
					// Each child is handled on its own thread and writes only to its own item.
					// Children without an XML node are skipped and left as built.
					Parallel.ForEach(children, currentChild =>
					{
						XmlNode childNodeIfExists = currentChild.xmlNode;
						if (childNodeIfExists is null) { return; }
						// Records the name attribute of the File element of the document the node
						// belongs to, so elements from different loaded files can be told apart.
						currentChild.detailData["AGGREGATE_FileName"] = currentChild.xmlNode?.xmlStringByXPath("/FMPReport/File/@name");
						List<TopCallStatsLine> targetLines = topCallStatsProvider.getTCSLinesWithTargetElement(childNodeIfExists);
						Dictionary<string, string> detailsForGroup = topCallStatsProvider.detailDataForGroup(targetLines);
						currentChild.detailData.union(detailsForGroup);
						// Only elements that actually have log lines get children and are marked
						// as having their details pulled. The others keep the children the
						// search-result builder gave them.
						if (targetLines.Count != 0)
						{
							currentChild.children = topCallStatsProvider.linesToBrowserItems(targetLines, this);
							// Recursive call on the element's own node and code, so the item shows
							// its normal structural children after its log lines. The recursion
							// returns an empty list only for leaf codes, so an element with no
							// structural children gets a nothing-found item merged after its
							// lines.
							var aggregateChildren = generateChildrenFromNodeAndCode(childNodeIfExists, currentChild.code);
							currentChild.children.Merge(aggregateChildren);
							currentChild.detailsPulled = true;
						}
					});
					break;
				// Groups by client user name, in the same way as the operation grouping: one item
				// per distinct value, then a parallel pass that filters all lines on clientUser.
				case XMLQueryType.TopCallStatsLogCollection_UserName:
					lines = topCallStatsProvider.topCallStatsLines;
					children = new ObservableCollection<BrowserItem>(topCallStatsProvider.getUniqueValuesList(TCSUniqueValuesKey.ClientUser).ConvertAll(obj => new BrowserItem(obj, obj, XMLQueryType.TopCallStatsLogGroup_UserName, null, this, new ObservableCollection<BrowserItem>())));
					Parallel.ForEach(children, delegate (BrowserItem item) {
						var thisGroup = lines.FindAll(_ => _.clientUser == item.name);
						item.children = topCallStatsProvider.linesToBrowserItems(thisGroup, this);
						item.detailData.union(topCallStatsProvider.detailDataForGroup(thisGroup));
					});
					break;
				// Groups by client IP address. The distinct values come from the provider, and
				// each group gathers the lines whose clientIP equals the item name exactly.
				case XMLQueryType.TopCallStatsLogCollection_IPAddress:
					lines = topCallStatsProvider.topCallStatsLines;
					children = new ObservableCollection<BrowserItem>(topCallStatsProvider.getUniqueValuesList(TCSUniqueValuesKey.ClientIP).ConvertAll(obj => new BrowserItem(obj, obj, XMLQueryType.TopCallStatsLogGroup_IPAddress, null, this, new ObservableCollection<BrowserItem>())));
					Parallel.ForEach(children, delegate (BrowserItem item) {
						var thisGroup = lines.FindAll(_ => _.clientIP == item.name);
						item.children = topCallStatsProvider.linesToBrowserItems(thisGroup, this);
						item.detailData.union(topCallStatsProvider.detailDataForGroup(thisGroup));
					});
					break;
				// Groups by client machine name, matching lines on clientMachine with an exact
				// string comparison against the group item's name.
				case XMLQueryType.TopCallStatsLogCollection_Machine:
					lines = topCallStatsProvider.topCallStatsLines;
					children = new ObservableCollection<BrowserItem>(topCallStatsProvider.getUniqueValuesList(TCSUniqueValuesKey.ClientMachine).ConvertAll(obj => new BrowserItem(obj, obj, XMLQueryType.TopCallStatsLogGroup_Machine, null, this, new ObservableCollection<BrowserItem>())));
					Parallel.ForEach(children, delegate (BrowserItem item) {
						var thisGroup = lines.FindAll(_ => _.clientMachine == item.name);
						item.children = topCallStatsProvider.linesToBrowserItems(thisGroup, this);
						item.detailData.union(topCallStatsProvider.detailDataForGroup(thisGroup));
					});
					break;
				// Groups by client application name, matching lines on clientName. As in the
				// sibling groupings, a line whose value is not in the distinct list ends up in no
				// group.
				case XMLQueryType.TopCallStatsLogCollection_Client:
					lines = topCallStatsProvider.topCallStatsLines;
					children = new ObservableCollection<BrowserItem>(topCallStatsProvider.getUniqueValuesList(TCSUniqueValuesKey.ClientName).ConvertAll(obj => new BrowserItem(obj, obj, XMLQueryType.TopCallStatsLogGroup_Client, null, this, new ObservableCollection<BrowserItem>())));
					Parallel.ForEach(children, delegate (BrowserItem item) {
						var thisGroup = lines.FindAll(_ => _.clientName == item.name);
						item.children = topCallStatsProvider.linesToBrowserItems(thisGroup, this);
						item.detailData.union(topCallStatsProvider.detailDataForGroup(thisGroup));
					});
					break;
				// A table rule entry is resolved to the real base table in the catalog by both id
				// and name, and that table's children are shown as if the table itself had been
				// opened. The attribute reads use null-propagation, so they run before the null
				// check below.
				case XMLQueryType.TableRule:
					string tableRuleID = theNode?.attributeStringForName("id");
					string tableRuleName = theNode?.attributeStringForName("name");
					if (theNode is null) { break; }
					// The id goes between literal single quotes, while sanitizedXPath supplies the
					// complete quoted literal for the name. Both must match for a table to be
					// found.
					XmlNode tableRuleBaseTableNode = theNode.xmlNodeByXPath("/FMPReport/File/BaseTableCatalog/BaseTable[@id='" + tableRuleID + "' and @name=" + tableRuleName.sanitizedXPath() + "]");
					if (tableRuleBaseTableNode is null) { break; }
					// Delegates with the Table code, not the rule code, so the children are the
					// usual table children.
					children = batchChildrenForXMLQuery(XMLQueryType.Table, tableRuleBaseTableNode);
					break;
				// Resolves a script rule to the catalog script with the same id and name, whether
				// it sits at the top level of the catalog or inside any depth of groups, which is
				// why the XPath is a union of two paths.
				case XMLQueryType.ScriptRule:
					string scriptRuleID = theNode?.attributeStringForName("id");
					string scriptRuleName = theNode?.attributeStringForName("name");
					if (theNode is null) { break; }
					XmlNode scriptRuleScriptNode = theNode.xmlNodeByXPath("/FMPReport/File/ScriptCatalog/Script[@id='" + scriptRuleID + "' and @name=" + scriptRuleName.sanitizedXPath() + "] | /FMPReport/File/ScriptCatalog//Group/Script[@id='" + scriptRuleID + "' and @name=" + scriptRuleName.sanitizedXPath() + "]");
					if (scriptRuleScriptNode is null) { break; }
					// Passes the Script code, so the children match those of the script itself.
					children = batchChildrenForXMLQuery(XMLQueryType.Script, scriptRuleScriptNode);
					break;
				// Resolves a layout rule to its catalog layout by id and name, searching both
				// top-level layouts and those nested in groups, then shows that layout's children.
				case XMLQueryType.LayoutRule:
					string layoutRuleID = theNode?.attributeStringForName("id");
					string layoutRuleName = theNode?.attributeStringForName("name");
					if (theNode is null) { break; }
					XmlNode layoutRuleLayoutNode = theNode.xmlNodeByXPath("/FMPReport/File/LayoutCatalog/Layout[@id='" + layoutRuleID + "' and @name=" + layoutRuleName.sanitizedXPath() + "] | /FMPReport/File/LayoutCatalog//Group/Layout[@id='" + layoutRuleID + "' and @name=" + layoutRuleName.sanitizedXPath() + "]");
					if (layoutRuleLayoutNode is null) { break; }
					children = batchChildrenForXMLQuery(XMLQueryType.Layout, layoutRuleLayoutNode);
					break;
				// Resolves a value list rule by id and name in the value list catalog, which the
				// XPath searches without groups, and delegates with the ValueList code.
				case XMLQueryType.ValueListRule:
					string valueListRuleID = theNode?.attributeStringForName("id");
					string valueListRuleName = theNode?.attributeStringForName("name");
					if (theNode is null) { break; }
					XmlNode valueListRuleListNode = theNode.xmlNodeByXPath("/FMPReport/File/ValueListCatalog/ValueList[@id='" + valueListRuleID + "' and @name=" + valueListRuleName.sanitizedXPath() + "]");
					if (valueListRuleListNode is null) { break; }
					children = batchChildrenForXMLQuery(XMLQueryType.ValueList, valueListRuleListNode);
					break;
				// A theme with no node breaks out to the placeholder. Otherwise the theme builder
				// supplies the children.
				case XMLQueryType.Theme:
					if (theNode is null) { break; }
					children = buildBrowserItemArrayForTheme(theNode);
					break;
				// The node is passed even when null, so how null is handled is left to
				// buildBrowserItemArrayForScriptSteps.
				case XMLQueryType.Steps:
					children = buildBrowserItemArrayForScriptSteps(theNode);
					break;
				// The catalog paths here are absolute XPath, so they are evaluated from the
				// document root whatever node in the document is passed.
				case XMLQueryType.Tables:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/BaseTableCatalog/BaseTable", XMLQueryType.Table);
					break;
				// Lists the layout catalog's top level, both layouts and layout groups. Every item
				// starts with the Layout code, Group nodes included, and then the whole list goes
				// through batchRecodeBrowserItemArray.
				case XMLQueryType.Layouts:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/LayoutCatalog/Layout | /FMPReport/File/LayoutCatalog/Group", XMLQueryType.Layout);
					batchRecodeBrowserItemArray(children);
					break;
				// Flat variant: buildFlatArrayOfGroupedNodes walks the catalog with the relative
				// path, so layouts from every group level end up in one list, followed by the same
				// recode pass.
				case XMLQueryType.LayoutsFlat:
					XmlNode layoutCatalogNode = theNode?.xmlNodeByXPath("/FMPReport/File/LayoutCatalog");
					if (layoutCatalogNode is null) { break; }
					List<XmlNode> layoutCatalogFlat = buildFlatArrayOfGroupedNodes(layoutCatalogNode, "./Layout | ./Group");
					children = buildNewArrayFromNodeArray(layoutCatalogFlat, XMLQueryType.Layout);
					batchRecodeBrowserItemArray(children);
					break;
				// The flattened builder gets true here and false in the LayoutObjects case below.
				// That flag is the only difference between the two calls.
				case XMLQueryType.LayoutObjectsFlat:
					children = buildBrowserItemListForFlattenedLayoutObjects(theNode, true);
					break;
				// Collects every Field and ValueList mention under the table node and dereferences
				// each to the object it names before building search-result items. An empty result
				// is replaced here, so the final check adds nothing more.
				case XMLQueryType.TableFields_SubReferences:
					List<XmlNode> tableFields = theNode.nodeArrayForPath(".//Field | .//ValueList");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(tableFields, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Same pattern for a relationship: its Field and ValueList mentions at any depth,
				// dereferenced into Reference items.
				case XMLQueryType.Relationship_SubReferences:
					List<XmlNode> relationshipFields = theNode?.nodeArrayForPath(".//Field | .//ValueList");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(relationshipFields, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// A predicate collects only Field mentions, since a join predicate refers to
				// fields.
				case XMLQueryType.Predicate_SubReferences:
					List<XmlNode> predicateFields = theNode.nodeArrayForPath(".//Field");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(predicateFields, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Value list mentions are restricted to direct External/ValueList children, while
				// Field mentions are matched at any depth.
				case XMLQueryType.ValueList_SubReferences:
					List<XmlNode> valueListFields = theNode?.nodeArrayForPath(".//Field | ./External/ValueList ");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(valueListFields, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Layout object mentions cover fields, scripts, themes, value lists, layouts,
				// privilege sets and nested objects. Objects that sit directly under
				// ParameterValues are left out.
				case XMLQueryType.LayoutObject_SubReferences:
					List<XmlNode> thisLayoutObjects = theNode?.nodeArrayForPath(".//Field | .//Script | .//Theme | .//ValueList | .//Layout | .//PrivilegeSet | .//Object[not(parent::ParameterValues)]");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(thisLayoutObjects, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Builds the chain of containers around a layout object: its enclosing objects,
				// layout and groups, but not the object itself.
				case XMLQueryType.LayoutObject_Hierarchy:
					List<XmlNode> layoutHierarchyArray = theNode.nodeArrayForPath("./ancestor::Object | ./ancestor::Layout | ./ancestor::Group");
					// The query's result order is flipped before the items are built. For results
					// in document order, the nearest enclosing object comes first and the
					// outermost group last.
					layoutHierarchyArray.Reverse();
					children = buildNewSearchResultsArrayFromNodeArray(layoutHierarchyArray, XMLQueryType.Reference);
					break;
				// Lists the relationships that enclose a predicate, reversed in the same way, and
				// built as Relationship items instead of search results.
				case XMLQueryType.Predicate_Hierarchy:
					List<XmlNode> predicateHierarchyArray = theNode.nodeArrayForPath("./ancestor::Relationship");
					predicateHierarchyArray.Reverse();
					children = buildNewArrayFromNodeArray(predicateHierarchyArray, XMLQueryType.Relationship);
					break;
				// Only steps whose enable attribute is the string True are searched, so references
				// inside disabled steps are not listed. Callback script names on enabled steps are
				// included.
				case XMLQueryType.Script_SubReferences:
					List<XmlNode> scriptMembers = theNode?.nodeArrayForPath("./StepList/Step[@enable='True']//Field | ./StepList/Step[@enable='True']//Script | ./StepList/Step[@enable='True']//Theme | ./StepList/Step[@enable='True']//ValueList | ./StepList/Step[@enable='True']//Layout | ./StepList/Step[@enable='True']//PrivilegeSet | ./StepList/Step[@enable='True']/CallbackScript/ScriptName");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(scriptMembers, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Searches a single step with no enable filter, and also picks up Table and
				// BaseTable mentions, which the script-level query above does not include.
				case XMLQueryType.Step_SubReferences:
					List<XmlNode> stepMembers = theNode?.nodeArrayForPath(".//Field | .//Script | .//CallbackScript/ScriptName | .//Theme | .//ValueList | .//Layout | .//PrivilegeSet | .//Table | .//BaseTable");
					children = buildNewSearchResultsArrayFromDereferencedNodeArray(stepMembers, XMLQueryType.Reference);
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// ancestor-or-self includes the node itself when it is a Script or Group, so a
				// step's chain runs from its script outward through its groups after the reverse
				// below.
				case XMLQueryType.Step_Hierarchy:
					List<XmlNode> stepHierarchyArray = theNode?.nodeArrayForPath("./ancestor-or-self::Script | ./ancestor-or-self::Group");
					stepHierarchyArray.Reverse();
					children = buildNewSearchResultsArrayFromNodeArray(stepHierarchyArray, XMLQueryType.Reference);
					break;

				// Lists every theme in the theme catalog, each opened with the Theme code.
				case XMLQueryType.Themes:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ThemeCatalog/Theme", XMLQueryType.Theme);
					break;
				// Top-level scripts and script groups, all created with the Script code and then
				// recoded as a list, as in the Layouts case.
				case XMLQueryType.Scripts:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ScriptCatalog/Script | /FMPReport/File/ScriptCatalog/Group", XMLQueryType.Script);
					batchRecodeBrowserItemArray(children);
					break;
				// Flattens the whole script catalog through nested groups, as LayoutsFlat does for
				// layouts, and recodes the result.
				case XMLQueryType.ScriptsFlat:
					XmlNode scriptCatalogNode = theNode?.xmlNodeByXPath("/FMPReport/File/ScriptCatalog");
					if (scriptCatalogNode is null) { break; }
					List<XmlNode> scriptCatalogFlat = buildFlatArrayOfGroupedNodes(scriptCatalogNode, "./Script | ./Group");
					children = buildNewArrayFromNodeArray(scriptCatalogFlat, XMLQueryType.Script);
					batchRecodeBrowserItemArray(children);
					break;
				// The descendant axis takes steps from every script at any group depth, in
				// document order.
				case XMLQueryType.StepsFlat:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ScriptCatalog/descendant::Step", XMLQueryType.Step);
					break;
				// Lists every field of every base table in one list, with no grouping by table.
				case XMLQueryType.FieldsFlat:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field", XMLQueryType.TableField);
					break;
				// Combines inbound and then outbound authorizations, each with its own code, so
				// inbound entries always come first. A null node or an empty catalog yields one
				// nothing-found item.
				case XMLQueryType.AuthorizedFileAccess:
					ObservableCollection<BrowserItem> inboundOutboundAccess = new ObservableCollection<BrowserItem>() { };
					if (theNode != null)
					{
						List<XmlNode> inboundNodes = theNode.nodeArrayForPath("/FMPReport/File/AuthFileCatalog/Inbound/InboundAuthorization");
						if (inboundNodes.Count != 0)
						{
							foreach (BrowserItem newAuthFile in buildNewArrayFromNodeArray(inboundNodes, XMLQueryType.InboundAuthorization))
							{ inboundOutboundAccess.Add(newAuthFile); }
						}
						List<XmlNode> outboundNodes = theNode.nodeArrayForPath("/FMPReport/File/AuthFileCatalog/Outbound/OutboundAuthorization");
						if (outboundNodes.Count != 0)
						{
							foreach (BrowserItem newAuthFile in buildNewArrayFromNodeArray(outboundNodes, XMLQueryType.OutboundAuthorization))
							{ inboundOutboundAccess.Add(newAuthFile); }
						}
					}
					if (inboundOutboundAccess.Count == 0) { inboundOutboundAccess.Add(Toolbox.nothingFoundBrowserItem()); }
					children = inboundOutboundAccess;
					break;
				// A null node gives an empty collection, which the final check turns into the
				// placeholder.
				case XMLQueryType.CustomFunctions:
					if (theNode != null) { children = buildBrowserItemListForCustomFunctions(theNode); }
					else { children = new ObservableCollection<BrowserItem>(); }
					break;
				// Each builder from here takes a list. The node is wrapped even when null, so a
				// null node arrives as a one-item list that holds null.
				case XMLQueryType.StandardFunctions:
					children = buildBrowserItemListForStandardFunctions(new List<XmlNode>() { theNode });
					break;
				case XMLQueryType.PluginFunctions:
					children = buildBrowserItemListForPluginFunctions(new List<XmlNode>() { theNode });
					break;
				case XMLQueryType.PluginScriptSteps:
					children = buildBrowserItemListForPluginScriptSteps(new List<XmlNode>() { theNode });
					break;
				case XMLQueryType.GlobalVariables:
					children = buildBrowserItemListForGlobalVariables(new List<XmlNode>() { theNode });
					break;
				case XMLQueryType.BrokenReferences:
					children = buildBrowserItemListForBrokenReferences(new List<XmlNode>() { theNode });
					break;
				case XMLQueryType.StandardSteps:
					children = buildBrowserItemListForStandardScriptSteps(new List<XmlNode>() { theNode });
					break;
				// Catalog listings follow: each absolute XPath selects one catalog's entries, and
				// every result gets the single code given.
				case XMLQueryType.Accounts:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/AccountCatalog/Account", XMLQueryType.Account);
					break;
				case XMLQueryType.PrivilegeSets:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/PrivilegesCatalog/PrivilegeSet", XMLQueryType.PrivilegeSet);
					break;
				case XMLQueryType.ExtendedPrivileges:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ExtendedPrivilegeCatalog/ExtendedPrivilege", XMLQueryType.ExtendedPrivilege);
					break;
				case XMLQueryType.CustomMenuSets:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/CustomMenuSetCatalog/CustomMenuSet", XMLQueryType.CustomMenuSet);
					break;
				case XMLQueryType.CustomMenus:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/CustomMenuCatalog/CustomMenu", XMLQueryType.CustomMenu);
					break;
				case XMLQueryType.CustomMenuItems:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/CustomMenuCatalog/CustomMenu/MenuItemList/MenuItem", XMLQueryType.MenuItem);
					break;
				case XMLQueryType.FileReferences:
					// ODBC data sources are listed along with file references, and all of them get
					// the FileReference code.
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ExternalDataSourcesCatalog/FileReference | /FMPReport/File/ExternalDataSourcesCatalog/OdbcDataSource", XMLQueryType.FileReference);
					break;
				// Value lists are recoded after creation, as the grouped catalogs are.
				case XMLQueryType.ValueLists:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/ValueListCatalog/ValueList", XMLQueryType.ValueList);
					batchRecodeBrowserItemArray(children);
					break;
				case XMLQueryType.Relationships:
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/RelationshipGraph/RelationshipList/Relationship", XMLQueryType.Relationship);
					break;
				case XMLQueryType.Predicates:
					// Lists every join predicate of every relationship, flattened into one list.
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/RelationshipGraph/RelationshipList/Relationship/JoinPredicateList/JoinPredicate", XMLQueryType.Predicate);
					break;
				case XMLQueryType.TableOccurrences:
					children = buildBrowserItemListForTableOccurrences(theNode);
					break;

				case XMLQueryType.SerializedFields:
					// Selects fields that have an AutoEnter/Serial child. The trailing ../..
					// climbs from Serial to AutoEnter and then to the Field, so the Field nodes
					// are what end up in the list. Each item then gets extra detail data before
					// the recode pass.
					children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field/AutoEnter/Serial/../..", XMLQueryType.SerializedField);
					foreach (BrowserItem child in children) { child.detailData.union(detailDataForBrowserItem(child)); }
					batchRecodeBrowserItemArray(children);
					break;
				case XMLQueryType.IndexedFields:
					// Fields are listed through the builder with the _SYNC suffix.
					children = buildBrowserItemListForIndexedFields_SYNC(theNode);
					break;
				case XMLQueryType.TableFields:
					// Relative path: only the fields of the table node passed in.
					children = buildNewBrowserItemArrayWithXPath(theNode, "./FieldCatalog/Field", XMLQueryType.TableField);
					break;
				// Finds the table occurrences built on this base table. Occurrences in this file
				// are matched on their baseTable attribute by name alone. Occurrences in other
				// loaded files are found through file references, matched on this file's name
				// together with the table's name and id. Both parts need the name and id to be
				// present.
				case XMLQueryType.TableSpecificTableOccurrences:
					string baseTableName = theNode?.attributeStringForName("name");
					string baseTableID = theNode?.attributeStringForName("id");
					if (baseTableName != null && baseTableID != null)
					{
						List<XmlNode> appendingList = new List<XmlNode>() { };
						// The node cannot be null here because the name and id were read from it,
						// so the null-propagating call always runs.
						foreach (XmlNode child in theNode?.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table[@baseTable=" + baseTableName.sanitizedXPath() + "]"))
						{ appendingList.Add(child); }
						foreach (XmlNode child in tableOccurrenceNodesWithFileReferenceThatReferenceTable(theNode?.xmlStringByXPath("/FMPReport/File/@name"), baseTableName, baseTableID))
						{ appendingList.Add(child); }
						children = buildNewArrayFromNodeArray(appendingList, XMLQueryType.TableOccurrence);
					}
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Lists the relationships in which this table occurrence appears on the left or
				// the right side, matched by name. translateNodeArray is applied to the matched
				// LeftTable and RightTable nodes before the items are built.
				case XMLQueryType.TableOccurrenceRelationships:
					string toName = theNode?.attributeStringForName("name");
					XmlNode toNode = theNode;
					if (toName != null && toNode != null)
					{
						List<XmlNode> relationships = theNode.nodeArrayForPath("/FMPReport/File/RelationshipGraph/RelationshipList/Relationship/LeftTable[@name=" + toName.sanitizedXPath() + "] | /FMPReport/File/RelationshipGraph/RelationshipList/Relationship/RightTable[@name=" + toName.sanitizedXPath() + "]");
						List<XmlNode> translatedRelationships = translateNodeArray(relationships);
						children = buildNewHomogenousBrowseritemArrayFromNodeArray(translatedRelationships);
					}
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Field usage lookups. retrieveNodeArrayForFieldReferencesToFieldNode picks the
				// search from the code. The on-layouts variant turns the matches into layout
				// object items with layout detail data, and the other four build one homogeneous
				// list.
				case XMLQueryType.TableFields_OnLayouts:
				case XMLQueryType.TableFields_ScriptReferences:
				case XMLQueryType.TableFields_FieldReferences:
				case XMLQueryType.TableFields_ValueListReferences:
				case XMLQueryType.TableFields_RelationshipGraphReferences:
					List<XmlNode> nodeArray = retrieveNodeArrayForFieldReferencesToFieldNode(theNode, theCode);
					if (nodeArray.Count > 0) {
						if (theCode == XMLQueryType.TableFields_OnLayouts)
						{
							List<XmlNode> layoutObjects = translateNodeArray(nodeArray);
							children = buildBrowserItemArrayForFoundLayoutObjects(layoutObjects);
							detailDataGenerator.layoutObjectArrayDetails(children);
						}
						else
						{
							children = buildNewHomogenousBrowseritemArrayFromNodeArray(nodeArray);
						}
					}
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// These three field lookups reuse nodeArray, declared in the group above, and show
				// their hits as search results.
				case XMLQueryType.TableFields_LayoutReferences:
				case XMLQueryType.TableFields_OtherReferences:
				case XMLQueryType.TableFields_AllReferences:
					nodeArray = retrieveNodeArrayForFieldReferencesToFieldNode(theNode, theCode);
					if (nodeArray.Count > 0) { children = buildNewSearchResultsArrayFromNodeArray(nodeArray, XMLQueryType.Reference); }
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// A layout group lists its direct layouts and subgroups, recoded after creation.
				case XMLQueryType.LayoutGroup:
					children = buildNewBrowserItemArrayWithXPath(theNode, "./Layout | ./Group", XMLQueryType.Layout);
					batchRecodeBrowserItemArray(children);
					break;
				case XMLQueryType.LayoutObjects:
					children = buildBrowserItemListForFlattenedLayoutObjects(theNode, false);
					break;
				// Collects the layout's own triggers and then the triggers on objects at any depth
				// under it, each with its own code. Layout-level triggers are listed first.
				case XMLQueryType.LayoutTriggers:
					ObservableCollection<BrowserItem> gatheredTriggers = new ObservableCollection<BrowserItem>() { };
					if (theNode != null)
					{
						List<XmlNode> layoutTriggers = theNode.nodeArrayForPath("./ScriptTriggers/Trigger");
						if (layoutTriggers.Count != 0)
						{
							foreach (BrowserItem foundLayoutTrigger in buildNewArrayFromNodeArray(layoutTriggers, XMLQueryType.LayoutTrigger))
							{ gatheredTriggers.Add(foundLayoutTrigger); }
						}
						List<XmlNode> objectTriggers = theNode.nodeArrayForPath(".//Object/ScriptTriggers/Trigger");
						if (objectTriggers.Count != 0)
						{
							foreach (BrowserItem foundObjectTrigger in buildNewArrayFromNodeArray(objectTriggers, XMLQueryType.LayoutObjectTrigger))
							{ gatheredTriggers.Add(foundObjectTrigger); }
						}
					}
					if (gatheredTriggers.Count == 0) { gatheredTriggers.Add(Toolbox.nothingFoundBrowserItem()); }
					children = gatheredTriggers;
					break;
				// Every Field element anywhere under the layout becomes a field-reference item.
				case XMLQueryType.LayoutFieldReferences:
					children = buildNewBrowserItemArrayWithXPath(theNode, ".//Field", XMLQueryType.FieldReference);
					break;
				case XMLQueryType.FieldReference:
					// The containers of a field reference: the node itself when it is an Object,
					// Layout or Group, plus every such ancestor.
					List<XmlNode> containingLayoutNodes = theNode?.nodeArrayForPath("./ancestor-or-self::Object | ./ancestor-or-self::Layout | ./ancestor-or-self::Group");
					children = buildNewSearchResultsArrayFromNodeArray(containingLayoutNodes, XMLQueryType.Reference);
					break;
				// Finds other places that point at the same file reference: FileReference elements
				// with the same id, and the parents of DataSourceRef elements with the same name.
				// Hits under any PrivilegeSet are dropped, and so is the node itself.
				case XMLQueryType.FileReference:
					string fileIDForFileReference = theNode?.xmlStringByXPath("./@id");
					string fileNameForFileReference = theNode?.xmlStringByXPath("./@name");
					List<XmlNode> fileReferenceNodeArray = theNode?.nodeArrayForPath("//FileReference[@id='" + fileIDForFileReference + "'] | //DataSourceRef[@name='" + fileNameForFileReference + "']/..");
					List<XmlNode> fileReferenceArray = fileReferenceNodeArray.FindAll(obj => obj != theNode).FindAll(obj => !obj.hasAncestorOfType("PrivilegeSet"));
					children = buildNewSearchResultsArrayFromNodeArray(fileReferenceArray, XMLQueryType.Reference);
					break;
				case XMLQueryType.LayoutScriptReferences:
					// Every Script element under the layout becomes a script-reference item.
					children = buildNewBrowserItemArrayWithXPath(theNode, ".//Script", XMLQueryType.ScriptReference);
					break;
				case XMLQueryType.ScriptReference:
					List<XmlNode> containingScriptReferenceNodes = theNode?.nodeArrayForPath("./ancestor-or-self::Object | ./ancestor-or-self::Layout | ./ancestor-or-self::Group");
					children = buildNewSearchResultsArrayFromNodeArray(containingScriptReferenceNodes, XMLQueryType.Reference);
					break;
				case XMLQueryType.LayoutTableOccurrences:
					// .//@table/.. selects every element under the layout that has a table
					// attribute, by stepping from the attribute to its owner element.
					children = buildNewBrowserItemArrayWithXPath(theNode, ".//@table/..", XMLQueryType.LayoutTableOccurrence);
					break;
				case XMLQueryType.LayoutTableOccurrence:
					List<XmlNode> containingTableOccurrenceNodes = theNode?.nodeArrayForPath("./ancestor-or-self::Object | ./ancestor-or-self::Layout | ./ancestor-or-self::Group");
					children = buildNewSearchResultsArrayFromNodeArray(containingTableOccurrenceNodes, XMLQueryType.Reference);
					break;
				// A script group lists its direct scripts and subgroups, recoded after creation.
				case XMLQueryType.ScriptGroup:
					children = buildNewBrowserItemArrayWithXPath(theNode, "./Script | ./Group", XMLQueryType.Script);
					batchRecodeBrowserItemArray(children);
					break;
				// Lists the extended privileges that include this privilege set, matched by id
				// only. From each PrivilegeSet entry, ../.. climbs through PrivilegeSetList to the
				// ExtendedPrivilege.
				case XMLQueryType.PrivilegeSetExtendedPrivileges:
					List<XmlNode> extPrivilegeArray = new List<XmlNode>() { };
					if (theNode != null)
					{
						theID = theNode?.xmlStringByXPath("./@id");
						foreach (XmlNode xNode in theNode.nodeArrayForPath("/FMPReport/File/ExtendedPrivilegeCatalog/ExtendedPrivilege/PrivilegeSetList/PrivilegeSet[@id='" + theID + "']/../.."))
						{ extPrivilegeArray.Add(xNode); }
					}
					children = buildNewArrayFromNodeArray(extPrivilegeArray, XMLQueryType.ExtendedPrivilege);
					break;
				case XMLQueryType.ThemeCustomStyles:
					// The custom styles of a theme. detailDataOverrideForCustomStyleArray is then
					// run over the new items.
					children = buildNewBrowserItemArrayWithXPath(theNode, "./CustomStyles/Style", XMLQueryType.ThemeCustomStyle);
					detailDataOverrideForCustomStyleArray(children);
					break;
				case XMLQueryType.MenuItems:
					children = buildNewBrowserItemArrayWithXPath(theNode, "./MenuItemList/MenuItem", XMLQueryType.MenuItem);
					break;
				case XMLQueryType.TableRules:
					// Table, value list, layout and script rules are read from the relative lists
					// under the node passed in, not from the file catalogs.
					children = buildNewBrowserItemArrayWithXPath(theNode, "./Records/TableList/BaseTable", XMLQueryType.TableRule);
					break;
				case XMLQueryType.ValueListRules:
					children = buildNewBrowserItemArrayWithXPath(theNode, "./ValueLists/ValueListList/ValueList", XMLQueryType.ValueListRule);
					break;
				// Keeps only the report's layout entries whose id still exists in this file's
				// layout catalog, at top level or inside groups. The id list is a Collection, so
				// each lookup is a linear scan. 200 report entries against 300 catalog layouts
				// cost up to 60,000 comparisons.
				case XMLQueryType.LayoutRules:
					List<XmlNode> selectedLayouts = new List<XmlNode>() { };
					if (theNode != null)
					{
						List<XmlNode> layoutReportNodes = theNode.nodeArrayForPath("./Layouts/LayoutList/Layout");
						List<XmlNode> layoutFileNodes = theNode.nodeArrayForPath("/FMPReport/File/LayoutCatalog/Layout | /FMPReport/File/LayoutCatalog//Group/Layout");
						Collection<string> layoutFileNodeIDs = new Collection<string>() { };
						foreach (XmlNode aFileLayoutNode in layoutFileNodes) { layoutFileNodeIDs.Add(aFileLayoutNode.xmlStringByXPath("./@id")); }
						foreach (XmlNode aReportLayoutNode in layoutReportNodes)
						{
							theID = aReportLayoutNode.attributeStringForName("id");
							if (layoutFileNodeIDs.Contains(theID)) { selectedLayouts.Add(aReportLayoutNode); }
						}
					}
					children = buildNewArrayFromNodeArray(selectedLayouts, XMLQueryType.LayoutRule);
					break;
				// Keeps only the report's script entries whose id is present in the script
				// catalog, checked the same way as the layout rules above.
				case XMLQueryType.ScriptRules:
					List<XmlNode> selectedScripts = new List<XmlNode>() { };
					if (theNode != null)
					{
						List<XmlNode> scriptReportNodes = theNode.nodeArrayForPath("./Scripts/ScriptList/Script");
						List<XmlNode> scriptFileNodes = theNode.nodeArrayForPath("/FMPReport/File/ScriptCatalog/Script | /FMPReport/File/ScriptCatalog//Group/Script");
						Collection<string> scriptFileNodeIDs = new Collection<string>() { };
						foreach (XmlNode aFileScriptNode in scriptFileNodes) { scriptFileNodeIDs.Add(aFileScriptNode.xmlStringByXPath("./@id")); }
						foreach (XmlNode aReportScriptNode in scriptReportNodes)
						{
							theID = aReportScriptNode.attributeStringForName("id");
							if (scriptFileNodeIDs.Contains(theID)) { selectedScripts.Add(aReportScriptNode); }
						}
					}
					children = buildNewArrayFromNodeArray(selectedScripts, XMLQueryType.ScriptRule);
					break;

				// Lists the custom functions this function calls. Each CustomFunctionRef chunk in
				// its calculation is looked up in the catalog by the chunk's text.
				case XMLQueryType.CallsFunctions:
					children = new ObservableCollection<BrowserItem>() { };
					List<XmlNode> calls = theNode?.nodeArrayForPath("./DisplayCalculation/Chunk[@type='CustomFunctionRef']");
					if (calls != null)
					{
						Trace.WriteLine("found calls: " + calls.Count);
						List<XmlNode> foundFunctions = new List<XmlNode>() { };
						foreach (XmlNode aCall in calls)
						{
							string functionName = aCall.InnerText;
							if (functionName != null)
							{
								Trace.WriteLine("  -- testing: " + functionName);
								XmlNode foundFunction = aCall.xmlNodeByXPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction[@name=" + functionName.sanitizedXPath() + "]");
								if (foundFunction != null)
								{
									Trace.WriteLine("Found a function... " + functionName);
									foundFunctions.Add(foundFunction);
								}
							}
						}
						// A function called several times shows up once after deduplication.
						// Chunks whose name finds no catalog entry are skipped.
						foundFunctions = dedupeNodeArray(foundFunctions);
						children = buildNewArrayFromNodeArray(foundFunctions, XMLQueryType.CustomFunction);
					}
					break;
				// Lists the functions whose calculation contains a call chunk with text equal to
				// this name. The comparison is exact, with no trimming or case folding. /../..
				// climbs from the chunk through DisplayCalculation to the CustomFunction.
				case XMLQueryType.CalledByFunctions:
					string functionNameReferenceString = theNode?.attributeStringForName("name");
					if (functionNameReferenceString != null)
					{
						if (theNode == null) { break; }
						List<XmlNode> foundFunctions = theNode.nodeArrayForPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction/DisplayCalculation/Chunk[@type='CustomFunctionRef' and text()=" + functionNameReferenceString.sanitizedXPath() + "]/../..");
						foundFunctions = dedupeNodeArray(foundFunctions);
						children = buildNewArrayFromNodeArray(foundFunctions, XMLQueryType.CustomFunction);
					}
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Builds this function's family with a dictionary keyed by name, seeded with the
				// function itself and then filled by Toolbox.parentAndChildFunctionsRecursive.
				// Keying by name keeps each function once, and the list follows the dictionary's
				// enumeration order.
				case XMLQueryType.FamilyFunctions:
					if (theNode != null)
					{
						Dictionary<string, XmlNode> extantRepresentations = new Dictionary<string, XmlNode>() { };
						extantRepresentations[theNode.xmlStringByXPath("./@name")] = theNode;
						extantRepresentations = Toolbox.parentAndChildFunctionsRecursive(theNode, extantRepresentations);
						List<XmlNode> newFunctions = new List<XmlNode>() { };
						foreach (KeyValuePair<string, XmlNode> aKVP in extantRepresentations) { newFunctions.Add(aKVP.Value); }
						children = buildNewArrayFromNodeArray(newFunctions, XMLQueryType.CustomFunction);
					}
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Scripts called from enabled steps, either directly or as a callback,
				// dereferenced to the called scripts.
				case XMLQueryType.CallsScripts:
					List<XmlNode> arr = theNode?.nodeArrayForPath("./StepList/Step[@enable='True']/Script | ./StepList/Step[@enable='True']/CallbackScript/ScriptName");
					if (arr != null) { children = buildNewSearchResultsArrayFromDereferencedNodeArray(arr, XMLQueryType.Script); }
					if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;
				// Finds the scripts in any loaded file that call this script. Matching uses this
				// file's name and the script id; the name only has to be present.
				case XMLQueryType.CalledByScripts:
					string callReferenceScriptID = theNode?.attributeStringForName("id");
					string callReferenceScriptName = theNode?.attributeStringForName("name");
					string callReferenceScriptReferenceName = theNode?.xmlStringByXPath("/FMPReport/File/@name");
					if (callReferenceScriptID != null && callReferenceScriptName != null)
					{
						// The cross-file call cache is filled on first use, that is, whenever it
						// is empty when this branch runs.
						if (scriptReferencesPreCache.Count() == 0)
						{
							System.Diagnostics.Trace.WriteLine("Pre-Cache Script Call Chain References (for .CalledByScripts)");
							populateScriptReferencesPreCache();
							System.Diagnostics.Trace.WriteLine("Pre-Cache Script Call Chain References (for .CalledByScripts) -- DONE");
						}
						// Keeps cache entries whose destination is this file and script. Each
						// entry's source file is found among the loaded documents by file name,
						// and the calling script is looked up there by id at top level or in
						// groups. Entries whose file is not loaded map to null. The HashSet
						// collapses duplicates, so a script that calls this one from three steps
						// is listed once.
						List<XmlNode> scriptCallReferenceNodes = new List<XmlNode>(new HashSet<XmlNode>(
							scriptReferencesPreCache.FindAll(_ =>
								{ return _.destinationFileName == callReferenceScriptReferenceName && _.destinationScriptID == callReferenceScriptID; } ).ConvertAll(
									_ => {
										List<XMLFileData> retrievedData = xmlFileDataArray.FindAll(fileData => fileData.fileName == _.sourceFileName);
										if (retrievedData.Count() != 0)
										{
											XmlDocument dataOrNil = retrievedData.First().xmlDocument;
											if (dataOrNil != null)
											{
												return dataOrNil.xmlNodeByXPath("/FMPReport/File/ScriptCatalog/Script[@id='" + _.sourceScriptID + "'] | /FMPReport/File/ScriptCatalog//Group/Script[@id='" + _.sourceScriptID + "']");
											}
										}
										return null;
									} ).ToList()));
						foreach (BrowserItem aScriptNode in buildNewArrayFromNodeArray(scriptCallReferenceNodes, XMLQueryType.Script))
						{
							XmlNode nodeForHeteroBrowserItem = aScriptNode.xmlNode;
							if (nodeForHeteroBrowserItem != null)
							{
								// Only items backed by a node get detail data and the name of the
								// file they came from.
								aScriptNode.detailData.union(detailDataForBrowserItem(aScriptNode));
								aScriptNode.detailData["AGGREGATE_FileName"] = nodeForHeteroBrowserItem.xmlStringByXPath("/FMPReport/File/@name");
							}
							children.Add(aScriptNode);
						}
					}
					else { children.Add(Toolbox.nothingFoundBrowserItem()); }
					break;

				// Unreferenced custom functions: every CustomFunctionRef chunk text in the file,
				// trimmed, goes into a set, and any catalog function whose exact name is not in
				// that set is listed. A function called only by itself still counts as referenced.
				case XMLQueryType.UnreferencedObjects_CustomFunctions:
					var unreferencedObjectsCustomFunctionNode = theNode;
					if (unreferencedObjectsCustomFunctionNode == null) { break; }
					HashSet<string> customFunctionReferenceList = new HashSet<string>(unreferencedObjectsCustomFunctionNode.nodeArrayForPath("/FMPReport/File//Chunk[@type='CustomFunctionRef']").ConvertAll(obj => obj.GetInnerText().Trim()));
					List<XmlNode> unreferencedObjectCustomFunctions = unreferencedObjectsCustomFunctionNode.nodeArrayForPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction");
					List<XmlNode> filteredList = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectCustomFunctions)
					{
						string currentName = aNode.attributeStringForName("name");
						if (!customFunctionReferenceList.Contains(currentName)) { filteredList.Add(aNode); }
					}
					children = buildNewArrayFromNodeArray(filteredList, XMLQueryType.CustomFunction);
					break;
				// Unreferenced scripts, checked against a universal set of keys in the form
				// file//id//name, for example Orders.fmp12//12//Print Invoice, with this file's
				// name as the first part.
				case XMLQueryType.UnreferencedObjects_Scripts:
					var unreferencedObjectsScriptNode = theNode;
					if (unreferencedObjectsScriptNode == null) { break; }
					HashSet<string> scriptReferenceList = buildUniversalScriptReferenceList();
					List<XmlNode> unreferencedObjectScripts = unreferencedObjectsScriptNode.nodeArrayForPath("/FMPReport/File/ScriptCatalog/Script | /FMPReport/File/ScriptCatalog//Group/Script");
					string fileNameForSUQ = unreferencedObjectsScriptNode.xmlStringByXPath("/FMPReport/File/@name");
					List<XmlNode> filteredListOfScripts = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectScripts)
					{
						string currentScriptName = aNode.attributeStringForName("name");
						string currentScriptID = aNode.attributeStringForName("id");
						string referenceStringForScriptRef = fileNameForSUQ + "//" + currentScriptID + "//" + currentScriptName;
						// A script named "-" with no steps is never listed. Any other script, or a
						// "-" script that has steps, is checked against the reference set.
						if (currentScriptName != "-" || aNode.nodeArrayForPath("StepList/*").Count != 0)
						{
							if (!scriptReferenceList.Contains(referenceStringForScriptRef))
							{ filteredListOfScripts.Add(aNode); }
						}
					}
					children = buildNewArrayFromNodeArray(filteredListOfScripts, XMLQueryType.Script);
					break;
				// Unreferenced value lists use the same file//id//name key against the universal
				// value list reference set, then recode the result.
				case XMLQueryType.UnreferencedObjects_ValueLists:
					var unreferencedObjectsValueListNode = theNode;
					if (unreferencedObjectsValueListNode == null) { break; }
					HashSet<string> valueListReferenceList = buildUniversalValueListReferenceList();
					List<XmlNode> unreferencedObjectValueLists = unreferencedObjectsValueListNode.nodeArrayForPath("/FMPReport/File/ValueListCatalog/ValueList");
					string fileNameForValueListUQ = unreferencedObjectsValueListNode.xmlStringByXPath("/FMPReport/File/@name");
					List<XmlNode> filteredListOfValueLists = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectValueLists)
					{
						string currentValueListName = aNode.attributeStringForName("name");
						string currentValueListID = aNode.attributeStringForName("id");
						string referenceStringForValueList = fileNameForValueListUQ + "//" + currentValueListID + "//" + currentValueListName;
						if (!valueListReferenceList.Contains(referenceStringForValueList))
						{ filteredListOfValueLists.Add(aNode); }
					}
					children = buildNewArrayFromNodeArray(filteredListOfValueLists, XMLQueryType.ValueList);
					batchRecodeBrowserItemArray(children);
					break;
				// Unreferenced layouts, top-level or inside groups, are checked against the
				// universal layout reference set with the same key format.
				case XMLQueryType.UnreferencedObjects_Layouts:
					var unreferencedObjectsLayoutNode = theNode;
					if (unreferencedObjectsLayoutNode == null) { break; }
					HashSet<string> layoutReferenceList = buildUniversalLayoutReferenceList();
					List<XmlNode> unreferencedObjectLayouts = unreferencedObjectsLayoutNode.nodeArrayForPath("/FMPReport/File/LayoutCatalog/Layout | /FMPReport/File/LayoutCatalog//Group/Layout");
					string fileNameForLayoutUQ = unreferencedObjectsLayoutNode.xmlStringByXPath("/FMPReport/File/@name");
					List<XmlNode> filteredListOfLayouts = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectLayouts)
					{
						string currentLayoutName = aNode.attributeStringForName("name");
						string currentLayoutID = aNode.attributeStringForName("id");
						string referenceStringForLayout = fileNameForLayoutUQ + "//" + currentLayoutID + "//" + currentLayoutName;
						if (!layoutReferenceList.Contains(referenceStringForLayout))
						{ filteredListOfLayouts.Add(aNode); }
					}
					children = buildNewArrayFromNodeArray(filteredListOfLayouts, XMLQueryType.Layout);
					batchRecodeBrowserItemArray(children);
					break;
				// Unreferenced fields use a four-part key: file, the name of the element two
				// levels up (the BaseTable that holds FieldCatalog), field id and field name. An
				// example is Orders.fmp12//Customers//3//Email.
				case XMLQueryType.UnreferencedObjects_Fields:
					var unreferencedObjectsFieldNode = theNode;
					if (unreferencedObjectsFieldNode == null) { break; }
					HashSet<string> fieldReferenceList = buildUniversalFieldReferenceList();
					List<XmlNode> unreferencedObjectFields = unreferencedObjectsFieldNode.nodeArrayForPath("/FMPReport/File/BaseTableCatalog/BaseTable/FieldCatalog/Field");
					string fileNameForFieldUQ = unreferencedObjectsFieldNode.xmlStringByXPath("/FMPReport/File/@name");
					List<XmlNode> filteredListOfFields = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectFields)
					{
						string currentFieldName = aNode.attributeStringForName("name");
						string currentFieldID = aNode.attributeStringForName("id");
						string currentFieldTableOccurrenceName = aNode.xmlStringByXPath("../../@name");
						string referenceStringForField = fileNameForFieldUQ + "//" + currentFieldTableOccurrenceName + "//" + currentFieldID + "//" + currentFieldName;
						if (!fieldReferenceList.Contains(referenceStringForField))
						{ filteredListOfFields.Add(aNode); }
					}
					children = buildNewArrayFromNodeArray(filteredListOfFields, XMLQueryType.TableField);
					batchRecodeBrowserItemArray(children);
					break;
				// Table occurrences use a two-part key of file name and occurrence name, with no
				// id.
				case XMLQueryType.UnreferencedObjects_TOs:
					var unreferencedObjectTONode = theNode;
					if (unreferencedObjectTONode == null) { break; }
					HashSet<string> tableOccurrenceReferenceList = buildUniversalTOReferenceList();
					List<XmlNode> unreferencedObjectTOs = unreferencedObjectTONode.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table");
					string fileNameForTOUQ = unreferencedObjectTONode.xmlStringByXPath("/FMPReport/File/@name");
					List<XmlNode> filteredListOfTOs = new List<XmlNode>() { };
					foreach (XmlNode aNode in unreferencedObjectTOs)
					{
						string currentTOName = aNode.attributeStringForName("name");
						string referenceStringForTO = fileNameForTOUQ + "//" + currentTOName;
						if (!tableOccurrenceReferenceList.Contains(referenceStringForTO))
						{ filteredListOfTOs.Add(aNode); }
					}
					// Only writes a trace line when more than two occurrences remain; the result
					// is not affected.
					if (filteredListOfTOs.Count > 2) { System.Diagnostics.Trace.WriteLine("Break Here"); }
					children = buildNewArrayFromNodeArray(filteredListOfTOs, XMLQueryType.TableOccurrence);
					batchRecodeBrowserItemArray(children);
					break;
				// Field references under the node. Each item whose node can be dereferenced is
				// re-pointed at the dereferenced node and gets a new code derived from it.
				// Otherwise the item keeps its original node and code.
				case XMLQueryType.FieldReferences:
					children = buildNewBrowserItemArrayWithXPath(theNode, ".//Field", XMLQueryType.FieldReference);
					foreach (BrowserItem fieldRef in children)
					{
						XmlNode containingNode = fieldRef.xmlNode;
						if (containingNode != null)
						{
							XmlNode languageNode = dereferenceNodeToNavigableNode(containingNode);
							if (languageNode != null)
							{
								fieldRef.xmlNode = languageNode;
								fieldRef.code = Toolbox.generateCodeFromNode(languageNode);
							}
						}
					}
					break;
				// Looks up the layout objects that use the theme's default style. The index key
				// joins the file name, this node's id and a fixed literal name, the same shape as
				// the custom-style key in the Style case below.
				case XMLQueryType.ReferencesDefault:
					/* Layout Objects that have no theme style */
					XmlNode layoutObjectNode = theNode;
					if (layoutObjectNode == null) { break; }
					string xrefThemeDefaultName = "XYZ_SYTERIA_DEFAULT_ZYX";
					string xrefThemeDefaultID = layoutObjectNode.xmlStringByXPath("./@id");
					string xrefThemeDefaultFileName = layoutObjectNode.xmlStringByXPath("/FMPReport/File/@name");
					string xrefThemeDefaultQualifiedName = xrefThemeDefaultFileName + "//" + xrefThemeDefaultID + "//" + xrefThemeDefaultName;
					List<XmlNode> xmlNodesForTheDefaultStyle = new List<XmlNode>() { };
					// The universal index builder is called once for the ContainsKey check and
					// again for the lookup.
					if (buildUniversalIndexForThemeStyles().ContainsKey(xrefThemeDefaultQualifiedName)) { xmlNodesForTheDefaultStyle = buildUniversalIndexForThemeStyles()[xrefThemeDefaultQualifiedName]; }
					// The nodes found are translated before being built as layout object items,
					// then given layout detail data and the name of their source file.
					List<XmlNode> xmlNodesForTheDefaultStyleTranslated = translateNodeArray(xmlNodesForTheDefaultStyle);
					children = buildBrowserItemArrayForFoundLayoutObjects(xmlNodesForTheDefaultStyleTranslated);
					detailDataGenerator.layoutObjectArrayDetails(children);
					foreach (BrowserItem aChild in children) { aChild.detailData["AGGREGATE_FileName"] = aChild.xmlNode?.xmlStringByXPath("/FMPReport/File/@name"); }
					break;
				// Lists where an element is used. A nested switch on the XML element name picks
				// the search, and each name has its own query.
				case XMLQueryType.References:
					string nodeName = theNode?.Name;
					//UNIVERSAL SUB XREF CATBUILDER CODE ///////////////////////////////////////////
					if (nodeName != null)
					{
						string fmpElementName = theNode?.xmlStringByXPath("./@name");
						string fmpElementID = theNode?.xmlStringByXPath("./@id");
						switch (nodeName)
						{
							// A table is used wherever an element has a matching table attribute,
							// a Table element has the same name and id, or a TableAliasKey holds
							// its name as text. The node itself is removed from the hits.
							case "Table":
								List<XmlNode> xmlNodesForTable = theNode.nodeArrayForPath("//*[@table=" + fmpElementName.sanitizedXPath() + "] | //Table[@name=" + fmpElementName.sanitizedXPath() + " and @id='" + fmpElementID + "'] | //TableAliasKey[text()=" + fmpElementName.sanitizedXPath() + "]");
								xmlNodesForTable = xmlNodesForTable.FindAll(obj => obj != theNode);
								children = convertNodeArrayToBrowserItemArray(xmlNodesForTable);
								break;
							// Layout uses anywhere in this document, matched by name and id,
							// excluding the node itself and any Layout whose sibling Step with id
							// 74 has an Option state of True. Uses from other loaded files are
							// then merged in through file references.
							case "Layout":
								List<XmlNode> elementNodeArray1a = theNode.nodeArrayForPath("//Layout[@name=" + fmpElementName.sanitizedXPath() + " and @id='" + fmpElementID + "']").FindAll(
										singleLocalNode => {
											if (singleLocalNode == theNode) { return false; }
											if (singleLocalNode.xmlStringByXPath("./../Step[@id='74']/Option/@state") == "True") { return false; }
												return true;
										});
								List<XmlNode> otherRefs = nodesWithFileReferenceThatReferenceLayout(theNode.xmlStringByXPath("/FMPReport/File/@name"), fmpElementName, fmpElementID);
								Trace.WriteLine(String.Format("Script References Counts = {0} + {1}", elementNodeArray1a.Count, otherRefs.Count));
								ObservableCollection<BrowserItem> treeViewDataForElement1a = buildNewSearchResultsArrayFromNodeArray(elementNodeArray1a.Merge(otherRefs), XMLQueryType.Reference);
								foreach (BrowserItem aChild in treeViewDataForElement1a)
								{
									XmlNode backingNode = aChild.xmlNode;
									if (backingNode != null) { aChild.detailData["AGGREGATE_FileName"] = backingNode.xmlStringByXPath("/FMPReport/File/@name"); }
									children.Add(aChild);
								}
								break;
							// Base table uses: elements carrying both baseTableId and baseTable
							// that match, plus BaseTable children of enabled steps with id 182.
							case "BaseTable":
								List<XmlNode> elementNodeArray1b = theNode?.nodeArrayForPath("//*[@baseTableId='" + fmpElementID + "' and @baseTable=" + fmpElementName.sanitizedXPath() + "]");
								List<XmlNode> elementNodeArray2b = theNode?.nodeArrayForPath("//Step[@enable='True' and @id='182']/BaseTable[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								children = convertNodeArrayToBrowserItemArray(elementNodeArray1b.Merge(elementNodeArray2b));
								break;
							// Custom menu set uses are gathered in four parts, in this order:
							// layouts that set it directly, the nearest Object around any mention
							// under the layout catalog, scripts that mention it, and the file's
							// default option. The parts are not deduplicated against each other.
							case "CustomMenuSet":
								ObservableCollection<BrowserItem> mixedBrowserItems = new ObservableCollection<BrowserItem>() { };
								Trace.WriteLine("-------START");
								List<XmlNode> elementNodeArray1 = theNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog//Layout/CustomMenuSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]/..");
								if (elementNodeArray1.Count != 0)
								{ elementNodeArray1.ForEach(obj => mixedBrowserItems.Add(buildNewHeterogeneousBrowserItemFromNode(obj))); }
								Trace.WriteLine("-------END PART 1");
								List<XmlNode> layoutButtonReferenceNodes = theNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog//CustomMenuSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								List<XmlNode> buttonParentObjects = new List<XmlNode>() { };
								// Layout-level mentions found again here have no Object ancestor,
								// so the [1] lookup returns null for them and they are skipped;
								// only object-level mentions add items.
								layoutButtonReferenceNodes.ForEach(obj => { XmlNode singleNode = obj.xmlNodeByXPath("./ancestor::Object[1]"); if (singleNode != null) { buttonParentObjects.Add(singleNode); } });
								if (buttonParentObjects.Count != 0)
								{ buttonParentObjects.ForEach(obj => mixedBrowserItems.Add(buildNewHeterogeneousBrowserItemFromNode(obj))); }
								Trace.WriteLine("-------END PART 2");
								List<XmlNode> scriptCallNodes = theNode?.nodeArrayForPath("/FMPReport/File/ScriptCatalog//CustomMenuSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]/ancestor::Script");
								if (scriptCallNodes.Count != 0)
								{ scriptCallNodes.ForEach(obj => mixedBrowserItems.Add(buildNewHeterogeneousBrowserItemFromNode(obj))); }
								Trace.WriteLine("-------END PART 3");
								List<XmlNode> defaultCallNodes = theNode?.nodeArrayForPath("/FMPReport/File/Options/DefaultCustomMenuSet/CustomMenuSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								if (defaultCallNodes.Count != 0)
								{ defaultCallNodes.ForEach(obj => mixedBrowserItems.Add(buildNewHeterogeneousBrowserItemFromNode(obj))); }
								Trace.WriteLine("-------END PART 4");
								if (mixedBrowserItems.Count == 0) { mixedBrowserItems.Add(Toolbox.nothingFoundBrowserItem()); }
								children = mixedBrowserItems;
								break;
							case "CustomMenu":
								// Lists the custom menu sets whose menu list has an entry with
								// this menu's id and an entry with this menu's name.
								children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/CustomMenuSetCatalog/CustomMenuSet[CustomMenuList/CustomMenu/@id='" + fmpElementID + "' and CustomMenuList/CustomMenu/@name=" + fmpElementName.sanitizedXPath() + "]", XMLQueryType.CustomMenuSet);
								break;
							case "Account":
								// An account is linked to the privilege set named in its
								// privilegeSet attribute.
								string recordPrivilegeSetName = theNode?.xmlStringByXPath("./@privilegeSet");
								children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@name=" + recordPrivilegeSetName.sanitizedXPath() + "]", XMLQueryType.PrivilegeSet);
								break;
							case "Theme":
								// Layouts whose Theme child matches this theme's id and name,
								// searched both at the top level and inside groups.
								children = buildNewBrowserItemArrayWithXPath(theNode, "/FMPReport/File/LayoutCatalog/Layout[Theme/@id='" + fmpElementID + "' and Theme/@name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/LayoutCatalog//Group/Layout[Theme/@id='" + fmpElementID + "' and Theme/@name=" + fmpElementName.sanitizedXPath() + "]", XMLQueryType.Layout);
								break;
							// The custom-style key is file name, the id of the element two levels
							// up (from Style through CustomStyles to the Theme) and the style
							// name, for example Orders.fmp12//5//Heading.
							case "Style":
								/* for CustomStyles */
								XmlNode layoutObjectCustomStyleNode = theNode;
								if (layoutObjectCustomStyleNode == null) { break; }
								string qualifiedNameForSpecifiedThemeStyle = layoutObjectCustomStyleNode.attributeStringForName("name");
								string qualifiedIDForSpecifiedThemeStyle = layoutObjectCustomStyleNode.xmlStringByXPath("./../../@id");
								string qualifiedFilenameForSpecifiedThemeStyle = layoutObjectCustomStyleNode.xmlStringByXPath("/FMPReport/File/@name");
								string qualifiedThemeStyleReference = qualifiedFilenameForSpecifiedThemeStyle + "//" + qualifiedIDForSpecifiedThemeStyle + "//" + qualifiedNameForSpecifiedThemeStyle;
								// Reuses the list variable declared in the Table case, since the
								// nested switch's sections share one scope.
								xmlNodesForTable = new List<XmlNode>() { };
								if (buildUniversalIndexForThemeStyles().ContainsKey(qualifiedThemeStyleReference)) { xmlNodesForTable = buildUniversalIndexForThemeStyles()[qualifiedThemeStyleReference]; }
								List<XmlNode> xmlNodesForTheCustomStyleTranslated = translateNodeArray(xmlNodesForTable);
								children = buildBrowserItemArrayForFoundLayoutObjects(xmlNodesForTheCustomStyleTranslated);
								detailDataGenerator.layoutObjectArrayDetails(children);
								foreach (BrowserItem aChild in children) { aChild.detailData["AGGREGATE_FileName"] = aChild.xmlNode?.xmlStringByXPath("/FMPReport/File/@name"); }
								break;
							case "ExtendedPrivilege":
								// An extended privilege's uses are the privilege sets listed in
								// it, dereferenced to the set definitions.
								List<XmlNode> privilegeSetNodesInExtPriv = theNode?.nodeArrayForPath("./PrivilegeSetList/PrivilegeSet");
								children = buildNewSearchResultsArrayFromDereferencedNodeArray(privilegeSetNodesInExtPriv, XMLQueryType.PrivilegeSet);
								break;
							case "Script":
								// Matches Script and ScriptName elements with this id and name in
								// four areas: layouts, scripts, file options and custom menus.
								// That makes eight union terms.
								List<XmlNode> elementNodeArray2 = theNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog//Script[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/ScriptCatalog//Script[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/Options//Script[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/CustomMenuCatalog//Script[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/LayoutCatalog//ScriptName[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/ScriptCatalog//ScriptName[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/Options//ScriptName[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/CustomMenuCatalog//ScriptName[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								List<XmlNode> filteredScriptRefs = elementNodeArray2.FindAll(obj => obj != theNode);
								string fileNameReferenceForScript = theNode?.xmlStringByXPath("/FMPReport/File/@name");
								List<XmlNode> otherScriptRefs = nodesWithFileReferenceThatReferenceScript(fileNameReferenceForScript, fmpElementName, fmpElementID);
								// The count traced is the one before the node itself is removed.
								Trace.WriteLine(String.Format("Script References Counts = {0} + {1}", elementNodeArray2.Count, otherScriptRefs.Count));
								foreach (BrowserItem aChild in buildNewSearchResultsArrayFromNodeArray(filteredScriptRefs.Merge(otherScriptRefs), XMLQueryType.Reference))
								{
									XmlNode backingNode = aChild.xmlNode;
									if (backingNode != null) { aChild.detailData["AGGREGATE_FileName"] = backingNode.xmlStringByXPath("/FMPReport/File/@name"); }
									children.Add(aChild);
								}
								break;
							case "PrivilegeSet":
								// Privilege set mentions are searched in the same four areas. The
								// inner break on an empty result only leaves the nested switch,
								// and the outer break follows.
								List<XmlNode> elementNodeArray3 = theNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog//PrivilegeSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/ScriptCatalog//PrivilegeSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/Options//PrivilegeSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "] | /FMPReport/File/CustomMenuCatalog//PrivilegeSet[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								Trace.WriteLine(String.Format("PrivilegeSet References Counts = {0} [{1} -> {2}]", elementNodeArray3.Count, fmpElementID, fmpElementName));
								if (elementNodeArray3.Count == 0)
								{
									children.Add(Toolbox.nothingFoundBrowserItem());
									break;
								}
								children = buildNewSearchResultsArrayFromNodeArray(elementNodeArray3, XMLQueryType.Reference);
								break;
							case "ValueList":
								// Value list uses: fields whose definition mentions it (reported
								// as the enclosing Field), the nearest Object on layouts, and Sort
								// entries anywhere.
								List<XmlNode> elementNodeArray4a1 = theNode?.nodeArrayForPath("/FMPReport/File/BaseTableCatalog//ValueList[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]/ancestor::Field");
								List<XmlNode> elementNodeArray4a2 = theNode?.nodeArrayForPath("/FMPReport/File/LayoutCatalog//ValueList[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]/ancestor::Object[1]");
								List<XmlNode> elementNodeArray4a3 = theNode?.nodeArrayForPath("//Sort/ValueList[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]");
								Dictionary<string, List<XmlNode>> externalValueListRefsIndex = buildUniversalExternalValueListReferenceList();
								// The index of external value list references is keyed by a file
								// identifier. It is derived here by replacing .fmp12 in the File
								// name, so Orders.fmp12 becomes Orders_fmp12.xml.
								string appropriateIdentifierForThisFile = theNode.xmlStringByXPath("/FMPReport/File/@name").Replace(".fmp12", "_fmp12.xml");
								List<XmlNode> valueListReferencesByValueList = new List<XmlNode>() { };
								if (externalValueListRefsIndex.ContainsKey(appropriateIdentifierForThisFile))
								{
									foreach (XmlNode externalVLRef in externalValueListRefsIndex[appropriateIdentifierForThisFile])
									{
										if (externalVLRef.xmlNodeByXPath("./External/ValueList[@id='" + fmpElementID + "' and @name=" + fmpElementName.sanitizedXPath() + "]") != null)
										{ valueListReferencesByValueList.Add(externalVLRef); }
									}
								}
								// The combined list is the first query's list itself, so the
								// AddRange calls extend that list in place.
								List<XmlNode> elementNodeArrayCombos = elementNodeArray4a1;
								elementNodeArrayCombos.AddRange(elementNodeArray4a2);
								elementNodeArrayCombos.AddRange(elementNodeArray4a3);
								elementNodeArrayCombos.AddRange(valueListReferencesByValueList);
								if (elementNodeArrayCombos.Count == 0)
								{
									Trace.WriteLine("Found no references to this value list");
									children.Add(Toolbox.nothingFoundBrowserItem());
									break;
								}
								children = buildNewSearchResultsArrayFromNodeArray(elementNodeArrayCombos, XMLQueryType.Reference);
								break;
							// Custom function uses: every call chunk in the file whose text,
							// trimmed and lower-cased, equals this function's lower-cased name. A
							// chunk reading " MyFunc " matches a function named myfunc.
							case "CustomFunction":
								/* custom function calls */
								XmlNode callNode = theNode;
								if (callNode == null) { break; }
								List<XmlNode> elementNodeArray4 = callNode.nodeArrayForPath("/FMPReport/File//Chunk[@type='CustomFunctionRef']");
								List<XmlNode> calledChunks = elementNodeArray4.FindAll((obj) => { if (obj.InnerText.Trim().ToLower() == fmpElementName.ToLower()) { return true; } else { return false; } });
								ObservableCollection<BrowserItem> treeViewDataForElement4 = buildNewSearchResultsArrayFromNodeArray(calledChunks, XMLQueryType.Reference);
								if (treeViewDataForElement4.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
								else { children = treeViewDataForElement4; }
								break;
							// An element name with no search gets a to-be-implemented item and a
							// trace line. Because the result is then non-empty, the final check
							// adds nothing.
							default:
								Trace.WriteLine(String.Format("UNIMPLEMENTED .REFERENCES PULL {0} CODE: {1} - see QueryController {2} childrenForBrowserItem() - nodeName did not point to a set of instructions ", "->", theCode, DisplayArrows.BasicRight));
								children.Add(Toolbox.toBeImplementedBrowserItem(theNode, "CHILDREN REFERENCES UNIMPLEMENTED"));
								break;
						}
					}
					else
					{
						// A null node name, which includes a null node, also gets a
						// to-be-implemented item instead of a search.
						Trace.WriteLine(String.Format("UNIMPLEMENTED .REFERENCES PULL {0} CODE: {1} - see QueryController {2} childrenForBrowserItem() - nodeName could not be derived ", "->", theCode, DisplayArrows.BasicRight));
						children.Add(Toolbox.toBeImplementedBrowserItem(theNode, "CHILDREN REFERENCES FOR INVALID NODE"));
						break;
					}
					break;
				// These codes, including plain Reference items and the file trigger detail codes,
				// break with nothing added, so they all end with the nothing-found placeholder
				// from the final check. This differs from the leaf codes above, which return an
				// empty list.
				case XMLQueryType.Tables_Grey:
				case XMLQueryType.Layouts_Grey:
				case XMLQueryType.Themes_Grey:
				case XMLQueryType.Scripts_Grey:
				case XMLQueryType.CustomFunctions_Grey:
				case XMLQueryType.Accounts_Grey:
				case XMLQueryType.PrivilegeSets_Grey:
				case XMLQueryType.ExtendedPrivileges_Grey:
				case XMLQueryType.CustomMenuSets_Grey:
				case XMLQueryType.CustomMenus_Grey:
				case XMLQueryType.ValueLists_Grey:
				case XMLQueryType.Relationships_Grey:
				case XMLQueryType.TableOccurrences_Grey:
				case XMLQueryType.Reference:
				case XMLQueryType.SerializedFields_Grey:
				case XMLQueryType.IndexedFields_Grey:
				case XMLQueryType.FileReferences_Grey:
				case XMLQueryType.AuthorizedFileAccess_Grey:
				case XMLQueryType.TopCallStatsLog_Grey:
				/* SCRIPT TRIGGER DETAILS */
				case XMLQueryType.onFirstWindowOpenReference:
				case XMLQueryType.onLastWindowCloseReference:
				case XMLQueryType.onWindowOpenReference:
				case XMLQueryType.onWindowCloseReference:
				case XMLQueryType.onFileAVPlayerChangeReference:
				case XMLQueryType.onWindowTransactionReference:
				case XMLQueryType.FreeformTextSearch:
					break;
				// Any code not listed above is traced and gets a to-be-implemented item, which
				// also keeps the final check from adding a nothing-found item.
				default:
					System.Diagnostics.Trace.WriteLine(String.Format("UNIMPLEMENTED PULL {0} CODE: {1} - see QueryController {2} childrenForBrowserItem() ", "->", theCode, DisplayArrows.BasicRight));
					children.Add(Toolbox.toBeImplementedBrowserItem(theNode, "CHILDREN UNIMPLEMENTED"));
					break;
			}
			// Makes sure every non-leaf result has at least one child, so a code that finds
			// nothing still shows an explicit nothing-found entry.
			if (children.Count == 0) { children.Add(Toolbox.nothingFoundBrowserItem()); }
			return children;
		}
	}
}
