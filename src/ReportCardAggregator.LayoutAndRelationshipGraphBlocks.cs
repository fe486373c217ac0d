/*
 * Builds two report blocks, one on layouts and one on the relationship graph, for one or more
 * parsed XML report documents. Each method first wraps every document in a DatumCommon and fills
 * it in a Parallel.ForEach: it reads the file name, pulls cached query results for that file from
 * currentQueryMemory, filters them into named lists and stores them in the datum's keyValueStore.
 * The datums are then sorted by file name and merged by aggregateKeyValueStore into one tallies
 * dictionary keyed by the same names. Rows are built from tallies, and when more than one document
 * is given, per-file tooltip rows are added from each datum's own store.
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

		/// <summary>
		/// Returns a "Layouts" block whose rows compare layout, layout object, popover, button,
		/// separator and group counts, both as merged totals and, for several files, per file.
		/// Every key written into keyValueStore in the parallel loop must be written for each file,
		/// since later lines index tallies and each datum's store by those keys directly.
		/// </summary>
		private Block generateLayoutBlock(List<XmlNode> targetNodes)
		{
			Block theEmptyBlock = new Block("Layouts");

			// One DatumCommon per input node, in input order; the parallel loop only mutates these
			// objects and never adds or removes items, so the list itself is not written
			// concurrently.
			List<DatumCommon> curatedNodes = targetNodes.ConvertAll(obj => new DatumCommon(obj));

			// Quickly but without false thread safety, collect data that will be used repeatedly in later loops.
			Parallel.ForEach(curatedNodes, obj =>
			{
				var datum = obj;
				// The file name is the key for the cached query results below, and it becomes the
				// label of each per-file tooltip row.
				string localFileName = datum.node.xmlStringByXPath("/FMPReport/File/@name");
				datum.fileName = localFileName;

				ObservableCollection<BrowserItem> layouts = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutsFlat, localFileName);
				// Layouts and separators come back mixed in one flat result, so they are split by
				// item code. Items with any other code fall into neither list.
				List<BrowserItem> layoutsWithoutLayoutSeparatorArray = layouts.ToList().FindAll(fin => fin.code == XMLQueryType.Layout);
				List<BrowserItem> layoutsFromLayoutSeparatorArray = layouts.ToList().FindAll(fin => fin.code == XMLQueryType.LayoutSeparator);
				// Despite its name, this list is drawn from the usable layouts only (separators
				// excluded), keeping those whose include-in-menu detail is exactly the string
				// "True".
				List<BrowserItem> includedLayoutsFromLayoutSeparatorArray = layoutsWithoutLayoutSeparatorArray.FindAll(fin => fin.detailData["LAYOUT_IncludeInMenu"] == "True");
				// A layout counts here only if it has an XML node and that node holds at least two
				// Portal objects anywhere beneath it; layouts without a node are dropped.
				List<BrowserItem> tooManyPortalLayoutsFromLayoutSeparatorArray = layoutsWithoutLayoutSeparatorArray
					.FindAll(conv => { var xmlNode = conv.xmlNode; return (xmlNode != null && xmlNode.nodeArrayForPath(@".//Object[@type='Portal']").Count > 1); })
					.FindAll(fin => fin != null);

				// Groups are read straight from the document rather than from the query cache:
				// top-level groups under LayoutCatalog, plus any group nested inside another
				// group.
				ObservableCollection<BrowserItem> groups = myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(datum.node.nodeArrayForPath(@"/FMPReport/File/LayoutCatalog/Group | /FMPReport/File/LayoutCatalog//Group/Group"));

				ObservableCollection<BrowserItem> layoutObjects = currentQueryMemory.retrieveResultsFor(XMLQueryType.LayoutObjectsFlat, localFileName);
				var popovers = layoutObjects.ToList().FindAll(fin => fin.code == XMLQueryType.LayoutObjectPopover);
				var allButtonsIncludingSingleStepButtons = layoutObjects.ToList().FindAll(fin => fin.code == XMLQueryType.LayoutObjectGroupButton || fin.code == XMLQueryType.LayoutObjectButtonObj);
				// Keeps buttons whose step id attribute, read from the GroupButtonObj child, is
				// neither "1" nor an empty string.
				var singleStepButtons = allButtonsIncludingSingleStepButtons.FindAll(fin => { var xmlNode = fin.xmlNode; string stepId = xmlNode?.xmlStringByXPath("./GroupButtonObj/Step/@id"); return stepId != "1" && stepId != ""; });

				// Maps each popover to the Layout element that contains it, through the
				// ancestor-or-self axis. Popovers without a node or without a Layout ancestor give
				// null and are filtered out.
				List<XmlNode> layoutsFromPopovers = popovers.ConvertAll(conv =>
				{
					var xmlNode = conv.xmlNode;
					if (xmlNode != null)
					{
						List<XmlNode> layoutContainer = xmlNode.nodeArrayForPath("ancestor-or-self::Layout");
						if (layoutContainer.Count > 0) { return layoutContainer.First(); }
					}
					return null;
				}).FindAll(fin => fin != null);

				// Several popovers on one layout give the same Layout node several times. XmlNode
				// keeps reference equality, so Contains drops those repeats and leaves one entry
				// per layout. For example, three popovers on layout A and one on layout B give [A,
				// B].
				List<XmlNode> safeLayoutsFromPopovers = new List<XmlNode>();
				foreach (var node in layoutsFromPopovers)
				{
					if (!safeLayoutsFromPopovers.Contains(node))
					{
						safeLayoutsFromPopovers.Add(node);
					}
				}
				layoutsFromPopovers = safeLayoutsFromPopovers;

				
				// This deduplicated list of layouts is the numerator of the "of usable layouts
				// contain popovers" percentage below.
				ObservableCollection<BrowserItem> popoversByLayout = myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(layoutsFromPopovers);

				// Local CSS objects are those whose count detail is neither null nor empty. This
				// filter is what lets int.Parse run on these values further down without seeing a
				// null or empty string.
				var layoutObjectsWithLocalCSS = layoutObjects.ToList().FindAll(fin => (fin.detailData["LAYOUTOBJECT_LocalCSSCount"] != null) && (fin.detailData["LAYOUTOBJECT_LocalCSSCount"] != ""));
				var layoutObjectsWithQuickSearch = layoutObjects.ToList().FindAll(fin => fin.detailData["LAYOUTOBJECT_QuickFind"] != "");

				datum.keyValueStore["LAY_layouts"] = layouts;
				datum.keyValueStore["LAY_layoutsTooManyPortals"] = new ObservableCollection<BrowserItem>(tooManyPortalLayoutsFromLayoutSeparatorArray);
				datum.keyValueStore["LAY_groups"] = groups;

				datum.keyValueStore["LAY_layoutsActive"] = new ObservableCollection<BrowserItem>(layoutsWithoutLayoutSeparatorArray);
				datum.keyValueStore["LAY_layoutsSeparators"] = new ObservableCollection<BrowserItem>(layoutsFromLayoutSeparatorArray);
				datum.keyValueStore["LAY_layoutsVisibleInMenu"] = new ObservableCollection<BrowserItem>(includedLayoutsFromLayoutSeparatorArray);

				datum.keyValueStore["LAY_layoutObjects"] = layoutObjects;
				datum.keyValueStore["LAY_popovers"] = new ObservableCollection<BrowserItem>(popovers);
				datum.keyValueStore["LAY_layoutsWithPopovers"] = popoversByLayout;

				datum.keyValueStore["LAY_objectsWithOverriddenCSS"] = new ObservableCollection<BrowserItem>(layoutObjectsWithLocalCSS);
				datum.keyValueStore["LAY_objectsWithQuickfind"] = new ObservableCollection<BrowserItem>(layoutObjectsWithQuickSearch);

				datum.keyValueStore["LAY_buttons"] = new ObservableCollection<BrowserItem>(allButtonsIncludingSingleStepButtons);
				datum.keyValueStore["LAY_buttonSingleStep"] = new ObservableCollection<BrowserItem>(singleStepButtons);

				// Stamps every stored item with its source file name so that items from several
				// files stay traceable after merging. The same BrowserItem can sit in several
				// lists, for example layouts and active layouts, so it is written more than once
				// with the same value.
				foreach (var kvp in datum.keyValueStore)
				{
					kvp.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
				}
			});

			// Sorting after the parallel loop makes the per-file tooltip rows come out in
			// file-name order rather than input order. Every fileName must be set and non-null by
			// now.
			curatedNodes.Sort((x, y) => x.fileName.CompareTo(y.fileName));

			string rawFileName = null;
			XmlNode referenceNode = null;

			// With exactly one document, rows refer to that node and file name. Otherwise both
			// stay null, and a null rawFileName is the signal that turns on the per-file tooltip
			// rows below.
			if (targetNodes.Count == 1)
			{
				referenceNode = targetNodes[0];
				rawFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
			}

			// tallies carries the same keys as each datum's keyValueStore, which is why the string
			// keys passed to the row builders must match the ones stored above.
			Dictionary<string, ObservableCollection<BrowserItem>> tallies = aggregateKeyValueStore(curatedNodes);

			theEmptyBlock.rows.Add(blockRowForCountPerFile("Layout Count", "LAY_layouts", "Layouts", referenceNode, XMLQueryType.LayoutsFlat,
				tallies, curatedNodes, "As the count of Layouts increases, complexity tends to increase.", "layouts per file average", rawFileName));

			theEmptyBlock.rows.Add(blockRowForCountPerFile("Usable Layouts (Layouts Excluding Separators)", "LAY_layoutsActive", "Usable Layouts", referenceNode, XMLQueryType.LayoutsFlat,
				tallies, curatedNodes, "The raw layout count includes separators.", "usable layouts per file average", rawFileName));

			// The key after curatedNodes names the denominator list. Here it is sidebar layouts
			// divided by usable layouts, not by all layouts including separators.
			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Usable Layouts in Sidebar", "LAY_layoutsVisibleInMenu", "Layouts in Sidebar", referenceNode, XMLQueryType.LayoutsFlat,
				tallies, curatedNodes, "LAY_layoutsActive", "A high number of sidebar-accessible may suggest an issue with layout organization.  It may also allow users access to layouts they should not access directly from a random context.  A lower number suggests that visible layouts list is being maintained, indicating that any new layouts may need to be assessed for inclusion.", "of usable layouts are visible in the sidebar", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Usable Layouts With More Than One Portal", "LAY_layoutsTooManyPortals", "Layouts With More Than One Portal", referenceNode, XMLQueryType.LayoutsFlat,
				tallies, curatedNodes, "LAY_layoutsActive", "Jordan Sample has identified this metric as a determiner of layout complexity, and a likely source of performance issues.", "of usable layouts have more than one portal", rawFileName));

			theEmptyBlock.rows.Add(blockRowForBasicComparison("Layout Objects", "LAY_layoutObjects", "Layout Objects", referenceNode, XMLQueryType.LayoutObjectsFlat,
				tallies, curatedNodes, "LAY_layoutsActive", "As the number of layout objects increases, so does complexity.  Additionally, layout performance (particuarly in WebDirect) decreases.", "layout objects per usable layout", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Layout Objects with QuickFind On", "LAY_objectsWithQuickfind", "Layout Objects with QuickFind On", referenceNode, XMLQueryType.LayoutObjectsFlat,
				tallies, curatedNodes, "LAY_layoutObjects", "Layout objects that have quickfind turned on (particularly those that are unstored calculations or related fields) will have a substantive impact on QuickFind performance.  Disable QuickFind for any field that doesn't absolutely need it.", "of layout objects have QuickFind on", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Layout Objects with Local CSS", "LAY_objectsWithOverriddenCSS", "Layout Objects with Local CSS", referenceNode, XMLQueryType.LayoutObjectsFlat,
				tallies, curatedNodes, "LAY_layoutObjects", "As the number of local CSS overrides increases (either in number of objects or number of overridden nodes), layout performance (particuarly in WebDirect) decreases.", "of layout objects have local CSS", rawFileName));

			//specific to this file:
			ObservableCollection<BrowserItem> localCSSArray = tallies["LAY_objectsWithOverriddenCSS"];
			// Sums the numeric local CSS count over every object with overrides across all files.
			// For example, three objects with counts 2, 5 and 1 give 8. int.Parse throws a
			// FormatException if any count is not an integer string.
			int overriddenCountG = (tallies["LAY_objectsWithOverriddenCSS"]).ToList().ConvertAll(item => int.Parse(item.detailData["LAYOUTOBJECT_LocalCSSCount"])).Aggregate(0, (agg, x) => agg + x);
			string tableTitleCSSL = indentSpaces + indentSpaces + "Overridden CSS Nodes";
			string tooltipCSSL = @"As the number of local CSS overrides increases (either in number of objects or number of overridden nodes), layout performance (particuarly in WebDirect) decreases.";
			string leftCSSL = IntNumberFormatterExtensionReportCard.basicNumberFormatter0(overriddenCountG);
			// The average per overridden object uses the number of such objects as the divisor and
			// falls back to 0 when there are none. The example above gives 8 / 3, about 2.67 nodes
			// per object.
			string rightCSSL = (localCSSArray.Count == 0 ? 0d : (double)overriddenCountG / localCSSArray.Count).basicNumberFormatter2() + " CSS nodes overridden per layout object";

			// The row is keyed by the overridden-CSS list, so browsing it shows the objects with
			// overrides, not individual CSS nodes.
			Row overriddenCountReport = new Row(tableTitleCSSL, "LAY_objectsWithOverriddenCSS", leftCSSL, rightCSSL, tooltipCSSL, new BrowserItem("Layout Objects with Local CSS - Nodes", "LAY_objectsWithOverriddenCSS", XMLQueryType.LayoutObjectsFlat, referenceNode, myQueryController, localCSSArray));

			// For several files, each one gets its own tooltip line with its node total, and with
			// its average only when it has overridden objects. Otherwise the right cell is left
			// empty so that no division by zero takes place.
			if (rawFileName == null)
			{
				foreach (var datum in curatedNodes)
				{
					var currentSubArray = datum.keyValueStore["LAY_objectsWithOverriddenCSS"];
					int overriddenCount = (datum.keyValueStore["LAY_objectsWithOverriddenCSS"]).ToList().ConvertAll(item => int.Parse(item.detailData["LAYOUTOBJECT_LocalCSSCount"])).Aggregate(0, (agg, x) => agg + x);

					string leftOCSSL = (overriddenCount).basicNumberFormatter0() ?? "";
					if (currentSubArray.Count != 0)
					{
						string rightOCSSL = ((double)overriddenCount / currentSubArray.Count).basicNumberFormatter2() + " CSS nodes overridden per layout object";

						overriddenCountReport.tooltipRows.Add(new DetailRow(datum.fileName, leftOCSSL, rightOCSSL));
					}
					else
					{
						string rightOCSSL = "";
						overriddenCountReport.tooltipRows.Add(new DetailRow(datum.fileName, leftOCSSL, rightOCSSL));
					}
				}
			}

			theEmptyBlock.rows.Add(overriddenCountReport);


			//specific to this file:
			ObservableCollection<BrowserItem> popoverArray = tallies["LAY_popovers"];
			// Popover rows pair two different counts: the left cell shows the number of popover
			// objects, while the percentage divides layouts that contain popovers by usable
			// layouts.
			ObservableCollection<BrowserItem> popoversByLayoutArray = tallies["LAY_layoutsWithPopovers"];
			ObservableCollection<BrowserItem> denominatorArray = tallies["LAY_layoutsActive"];
			
			string popoverTableTitle = indentSpaces + "Popovers";
			string popoverTitle = "Popovers provide the ability to squeeze large amounts of interface onto a single layout.  Overuse of Popovers can make maintaining layouts more complicated.";

			string popoverLabel = (popoverArray.Count).basicNumberFormatter0();
			// For example, 2 layouts with popovers out of 10 usable layouts give 0.2, which is
			// passed to the percentage formatter. Zero usable layouts give 0 instead of a
			// division.
			string popoverStats = (denominatorArray.Count == 0 ? 0d : (double)popoversByLayoutArray.Count / denominatorArray.Count).percentNumberFormatter2() + " of usable layouts contain popovers";

			Row popoverReport = new Row(popoverTableTitle, "LAY_popovers", popoverLabel, popoverStats, popoverTitle, new BrowserItem("Popovers", "LAY_popovers", XMLQueryType.LayoutObjectsFlat, referenceNode, myQueryController, popoverArray));

			// The per-file lines follow the same pattern as the CSS rows: the count is always
			// shown, and the percentage only when the file has usable layouts.
			if (rawFileName == null)
			{
				foreach (var datum in curatedNodes)
				{
					var widgetsU = datum.keyValueStore["LAY_popovers"];
					var popoverLayoutsLayoutsU = datum.keyValueStore["LAY_layoutsWithPopovers"];
					var denominatorArrayU = datum.keyValueStore["LAY_layoutsActive"];

					string id3 = (widgetsU.Count).basicNumberFormatter0() ?? "";
					if (denominatorArrayU.Count != 0)
					{
						string id4 = ((double)popoverLayoutsLayoutsU.Count / denominatorArrayU.Count).percentNumberFormatter2() + " of usable layouts contain popovers";

						popoverReport.tooltipRows.Add(new DetailRow(datum.fileName, id3, id4));
					}
					else
					{
						string id4 = "";
						popoverReport.tooltipRows.Add(new DetailRow(datum.fileName, id3, id4));
					}
				}
			}
			theEmptyBlock.rows.Add(popoverReport);


			// Single-step buttons are measured against every button, both group buttons and button
			// objects.
			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Single-Step Buttons", "LAY_buttonSingleStep", "Single-Step Buttons", referenceNode, XMLQueryType.LayoutObjectButtonObj,
				tallies, curatedNodes, "LAY_buttons", "The presence of single-step buttons are generally a sign that button behaviour logic has not been properly encapsulated in scripts.  This can often require relatively simple changes to be made in dozens or hundreds of places.", "of buttons are single-step", rawFileName));


			// The inverse-fraction builder takes usable layouts as its reference list, matching
			// the text "usable layouts per separator" rather than separators per layout.
			theEmptyBlock.rows.Add(blockRowForBasicComparison_InverseFraction("Separator Count", "LAY_layoutsSeparators", "Separators", referenceNode, XMLQueryType.LayoutSeparator,
				tallies, curatedNodes, "LAY_layoutsActive", "As the count of Separators increases, organization tends to increase.", "usable layouts per separator", rawFileName));

			theEmptyBlock.rows.Add(blockRowForBasicComparison_InverseFraction("Group Count", "LAY_groups", "Layout Groups", referenceNode, XMLQueryType.LayoutGroup,
				tallies, curatedNodes, "LAY_layoutsActive", "As the count of groups increases, organization tends to increase.", "usable layouts per group", rawFileName));


			return theEmptyBlock;
		}

		/// <summary>
		/// Returns a "Relationship Graph" block covering table occurrences, relationships and
		/// subsets of relationships that are sorted, multi-predicate, broken, cascading-delete or
		/// auto-create. It follows the same collect, sort, merge and build sequence as the layout
		/// block, so every key stored per file must be present for each datum.
		/// </summary>
		private Block generateRelationshipGraphBlock(List<XmlNode> targetNodes)
		{
			Block theEmptyBlock = new Block("Relationship Graph");

			List<DatumCommon> curatedNodes = targetNodes.ConvertAll(obj => new DatumCommon(obj));

			//Quickly but without false thread safety, collect data that will be used repeatedly in later loops.
			Parallel.ForEach(curatedNodes, obj =>
			{
				var datum = obj;
				// The file name selects the cached table occurrence and relationship results and
				// labels each per-file tooltip line.
				string localFileName = datum.node.xmlStringByXPath("/FMPReport/File/@name");
				datum.fileName = localFileName;

				ObservableCollection<BrowserItem> tableOccurrences = currentQueryMemory.retrieveResultsFor(XMLQueryType.TableOccurrences, localFileName);
				ObservableCollection<BrowserItem> relationships = currentQueryMemory.retrieveResultsFor(XMLQueryType.Relationships, localFileName);


				// A table occurrence counts as unconnected only when its relationship count detail
				// is exactly the string "0".
				List<BrowserItem> tableOccurrencesWithoutRelationships = tableOccurrences.ToList().FindAll(fin => fin.detailData["TABLEOCCURRENCE_RelationshipCount"] == "0");

				// A relationship can be sorted on its left side, its right side or both. Each side
				// is filtered on its own and the two lists are merged, so a relationship sorted
				// both ways can appear twice in the merged array.
				List<BrowserItem> relationshipsForLeftGraphSorted = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_LeftTableSort"] == "True");
				List<BrowserItem> relationshipsforRightGraphSorted = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_RightTableSort"] == "True");
				List<BrowserItem> relationshipsSortedArray = ListExtension.Merge(relationshipsForLeftGraphSorted, relationshipsforRightGraphSorted);

				// Removes repeated items from the merged array by Contains, giving the list used
				// for browsing, where a relationship sorted on both sides shows once.
				List<BrowserItem> relationshipsSortedSet = new List<BrowserItem>();
				foreach (var rawSortedRelationship in relationshipsSortedArray)
				{
					if (!relationshipsSortedSet.Contains(rawSortedRelationship))
					{
						relationshipsSortedSet.Add(rawSortedRelationship);
					}
				}

				// Any relationship whose predicate count string is not exactly "1" falls in this
				// list.
				List<BrowserItem> multiPredicateRelationships = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_Predicates"] != "1");
				// A relationship counts as damaged whenever its broken-predicates detail holds any
				// non-empty text.
				List<BrowserItem> damagedRelationships = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_BrokenPredicates"] != "");
				// Either side's flag is enough for both the cascading delete and the auto-create
				// lists, so a relationship with the flag on both sides is still listed once.
				List<BrowserItem> cascadingDeleteRelationships = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_LeftTableDelete"] == "True" || fin.detailData["RELATIONSHIP_RightTableDelete"] == "True");
				List<BrowserItem> autoCreateRelationships = relationships.ToList().FindAll(fin => fin.detailData["RELATIONSHIP_LeftTableCreate"] == "True" || fin.detailData["RELATIONSHIP_RightTableCreate"] == "True");

				datum.keyValueStore["RG_tableOccurrences"] = tableOccurrences;
				datum.keyValueStore["RG_relationships"] = relationships;

				datum.keyValueStore["RG_tosWithZeroRelationships"] = new ObservableCollection<BrowserItem>(tableOccurrencesWithoutRelationships);

				datum.keyValueStore["RG_relationshipsSortedArray"] = new ObservableCollection<BrowserItem>(relationshipsSortedArray);
				datum.keyValueStore["RG_relationshipsSortedSet"] = new ObservableCollection<BrowserItem>(relationshipsSortedSet);
				datum.keyValueStore["RG_relationshipsMultiPredicate"] = new ObservableCollection<BrowserItem>(multiPredicateRelationships);
				datum.keyValueStore["RG_relationshipsDamaged"] = new ObservableCollection<BrowserItem>(damagedRelationships);
				datum.keyValueStore["RG_relationshipsCascadingDelete"] = new ObservableCollection<BrowserItem>(cascadingDeleteRelationships);
				datum.keyValueStore["RG_relationshipsAutoCreate"] = new ObservableCollection<BrowserItem>(autoCreateRelationships);

				foreach (var kvp in datum.keyValueStore)
				{
					kvp.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
				}
			});

			// Orders datums by file name so that tooltip lines follow that order. This needs every
			// fileName to be set by the parallel loop.
			curatedNodes.Sort((x, y) => x.fileName.CompareTo(y.fileName));


			string rawFileName = null;
			XmlNode referenceNode = null;

			// One document sets the reference node and file name. Several documents leave both
			// null, which selects the all-files summary type and the per-file tooltip rows below.
			if (targetNodes.Count == 1)
			{
				referenceNode = targetNodes[0];
				rawFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
			}


			Dictionary<string, ObservableCollection<BrowserItem>> tallies = aggregateKeyValueStore(curatedNodes);


			theEmptyBlock.rows.Add(blockRowForCountPerFile("Table Occurrence Count", "RG_tableOccurrences", "Table Occurrences", referenceNode, XMLQueryType.TableOccurrences, tallies, curatedNodes,
				"A high number of table occurrences likely suggests increased complexity.  A small number of table occurrences may (or may not) suggest lower complexity.", "table occurrences per file average", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Table Occurrences with Zero Relationships", "RG_tosWithZeroRelationships", "Table Occurrences with Zero Relationships",
				referenceNode, XMLQueryType.TableOccurrences, tallies, curatedNodes,
				"RG_tableOccurrences", "A high number of table occurrences with zero relationships suggests a heavy reliance on the ExecuteSQL() function.", "of table occurrences have zero relationships", rawFileName));

			theEmptyBlock.rows.Add(blockRowForCountPerFile("Relationship Count", "RG_relationships", "Relationships", referenceNode, XMLQueryType.Relationships, tallies, curatedNodes,
				"A high number of relationships likely suggests increased complexity.  A small number of relationships may (or may not) suggest lower complexity.", "relationships per file average", rawFileName));

			// This row passes the table-occurrence query type even though its items and
			// denominator are relationships.
			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Relationships with Multiple Predicates", "RG_relationshipsMultiPredicate", "Relationships with Multiple Predicates",
				referenceNode, XMLQueryType.TableOccurrences, tallies, curatedNodes,
				"RG_relationships", "A high number of multi-predicate relationships suggests a degree of complexity.", "of relationships have multiple predicates", rawFileName));


			ObservableCollection<BrowserItem> allRelationships = tallies["RG_relationships"];
			ObservableCollection<BrowserItem> relationshipsSortedSet = tallies["RG_relationshipsSortedSet"];
			ObservableCollection<BrowserItem> relationshipsSortedArray = tallies["RG_relationshipsSortedArray"];

			string literalSortedLabel = indentSpaces + "Sorted Relationships";
			string literalSortedExplanation = "A high number of sorted relationships will almost certainly have a negative impact on performance.<br>Note: If a relationship is sorted in both directions, it will be counted twice, but only displayed once if clicked on.";
			// The headline count and percentage use the merged array, in which a relationship
			// sorted in both directions counts twice. For example, 3 entries out of 10
			// relationships give 0.3.
			string literalSortedLeftStat = (relationshipsSortedArray.Count).basicNumberFormatter0();
			string literalSortedRightStat = (allRelationships.Count == 0 ? 0d : (double)relationshipsSortedArray.Count / allRelationships.Count).percentNumberFormatter2() + " of relationships are sorted";

			// The clickable list is the deduplicated set, and the browser type switches to the
			// all-relationships summary when no single reference node exists.
			Row sortedRelationshipReport = new Row(literalSortedLabel, "RG_relationshipsSortedSet", literalSortedLeftStat, literalSortedRightStat, literalSortedExplanation, new BrowserItem("Sorted Relationships", "RG_relationshipsSortedSet", (referenceNode == null) ? XMLQueryType.AllRelationshipsSummary : XMLQueryType.RelationshipsSummary, referenceNode, myQueryController, relationshipsSortedSet));

			// Per-file lines count the deduplicated set for each file and leave the percentage
			// blank for files with no relationships.
			if (rawFileName == null)
			{
				foreach (var datum in curatedNodes)
				{
					var allRelationshipsU = datum.keyValueStore["RG_relationships"];
					var relationshipsSortedSetU = datum.keyValueStore["RG_relationshipsSortedSet"];
					var relationshipsSortedArrayU = datum.keyValueStore["RG_relationshipsSortedArray"];

					string dr2 = (relationshipsSortedSetU.Count).basicNumberFormatter0() ?? "";
					if (allRelationshipsU.Count != 0)
					{
						string dr3 = ((double)relationshipsSortedSetU.Count / allRelationshipsU.Count).percentNumberFormatter2() + " of relationships are sorted";

						sortedRelationshipReport.tooltipRows.Add(new DetailRow(datum.fileName, dr2, dr3));
					}
					else
					{
						string dr3 = "";
						sortedRelationshipReport.tooltipRows.Add(new DetailRow(datum.fileName, dr2, dr3));
					}
				}
			}
			theEmptyBlock.rows.Add(sortedRelationshipReport);
			// Both percentage rows below divide by all relationships in the merged tallies.
			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Relationships with Auto-Create", "RG_relationshipsAutoCreate", "Relationships with Auto-Create", referenceNode, XMLQueryType.Relationships, tallies, curatedNodes,
				"RG_relationships", "Relationships with auto-create strongly suggest the use of record creation in a portal within the user interface.", "of relationships permit the creation of related records on one or both sides.", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Relationships with Cascading Delete", "RG_relationshipsCascadingDelete", "Relationships with Cascading Delete",
				referenceNode, XMLQueryType.Relationships, tallies, curatedNodes,
				"RG_relationships", "Relationships with auto-create are great for helpful for maintaining referential integrity, but can periodically have a performance impact when multiple levels of delete are triggered by the deletion of a single record.", "of relationships will delete related records automatically.", rawFileName));

			theEmptyBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Broken Relationships, or with Mismatched Field Types", "RG_relationshipsDamaged", "Relationships Broken or Mismatched",
				referenceNode, XMLQueryType.Relationships, tallies, curatedNodes,
				"RG_relationships", "If a field or table is deleted (or the file is missing from the DDR), relationships can hang around, suggesting a maintenance issue.  While there are periodically valid uses, predicates with mismatched field types can cause inconsistent behavior.", "of relationships have broken connections or mismatched field types", rawFileName));


			//specific to this file:
			ObservableCollection<BrowserItem> relationshipsPer1 = tallies["RG_relationships"];
			// Ratio of relationships to table occurrences over all files. For example, 30
			// relationships across 12 occurrences give 2.5, and no occurrences at all give 0.
			ObservableCollection<BrowserItem> occurrencePer1 = tallies["RG_tableOccurrences"];

			string explanation1 = "A high number of Relationships per TableOccurrence likely indicates that there are multiple relationship performing similar functions, or large quanitites of business rules being implemented in the relationship graph.  This can make changing any single relationship or table occurrence complicated.";

			string label1 = (occurrencePer1.Count == 0 ? 0d : (double)relationshipsPer1.Count / occurrencePer1.Count).basicNumberFormatter2();
			string title1 = indentSpaces + "Relationships per Table Occurrence";
			string toolTip1 = "";

			// The explanation goes in the tooltip position and the right-hand statistic is the
			// empty string, so this row shows only the ratio.
			Row relationshipsPerTORow = new Row(title1, "RelationshipsPerTableOccurrence", label1, toolTip1, explanation1, new BrowserItem("Relationships per Table Occurrence", "RelationshipsPerTableOccurrence", XMLQueryType.Relationships, referenceNode, myQueryController, relationshipsPer1));

			if (rawFileName == null)
			{
				// Each file's ratio is computed the same way as the total, with 0 for a file that
				// has no table occurrences, and the right-hand cell is left empty.
				foreach (var datum in curatedNodes)
				{
					var denominatorArrayU = datum.keyValueStore["RG_relationships"];
					var occurrencePerU = datum.keyValueStore["RG_tableOccurrences"];

					string id2 = (occurrencePerU.Count == 0 ? 0d : (double)denominatorArrayU.Count / occurrencePerU.Count).basicNumberFormatter2();
					string id3 = "";

					relationshipsPerTORow.tooltipRows.Add(new DetailRow(datum.fileName, id2, id3));
				}
			}
			theEmptyBlock.rows.Add(relationshipsPerTORow);

			return theEmptyBlock;
		}
	}
}
