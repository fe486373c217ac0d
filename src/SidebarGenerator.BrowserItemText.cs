/*
 * Builds the HTML shown in the sidebar for one selected browser item by switching on the item's
 * query code and reading details from the item's XML node in the FileMaker design report. Items
 * that carry an XML node go through the first switch; items without one, such as aggregates across
 * files, summaries and damaged files, go through the second. Each case assembles table fragments
 * with the StringExtensionSidebar wrappers and the shared row and header helpers of this partial
 * class, then appends them to one StringBuilder in display order. Both branches finish with
 * commonSidebarFooter, except that an empty Files or Aggregates summary returns an empty string
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Diagnostics;

using System.Windows.Media;

namespace PelriTia {
	/// <summary>
	/// Sidebar Generation (HTML)
	/// </summary>

	partial class SidebarGenerator {
		
		/// <summary>
		/// Returns the complete sidebar HTML for the given item. The output is a run of fragments
		/// appended one after another, and many of them are wrapped as separate HTML documents, so
		/// the order of the Append calls is the order the sections appear in. Relationship
		/// predicate checks and full script text go through the myQueryController field, so that
		/// field must be set before those item kinds are rendered.
		/// </summary>
		internal string sidebarTextForBrowserItem(BrowserItem item) {

			// Collects every fragment in order. Cases append to it directly, or build a local
			// string first and then append it once it is wrapped.
			var _outputStringBuilder = new StringBuilder();

			// convenience method
			var xmlNode = item.xmlNode;

			// The XML node decides which switch runs. Some codes, such as Calculations,
			// IndirectionSources and TopCallStatsLog, appear in both switches, so the same code
			// can produce different output depending on whether the item was given a node.
			if (xmlNode != null) {
				// Scratch string that many cases reset to empty and then grow row by row before
				// wrapping. Each case clears it again before use, so nothing from another case
				// carries over.
				var currentBrowserItemStatsString = "";
				switch (item.code)
                {
					// A File item gets only a header section with its display name. Per-file
					// statistics are not read here.
					case XMLQueryType.File:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("CURRENT FILE: " + item.name));
						break;
                    case XMLQueryType.ThemeCustomStyles:
					{
						// The style name, theme name and group are all read as attributes of the
						// node itself, not of a parent node as in the single-style case below.
						var styleName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var themeName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var themeGroup = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@group");
						// The node's full text is split on dots, and the first piece is taken as
						// the object type. String.Split always returns at least one element, so
						// the length check always passes: an empty text gives an empty type, and
						// text such as " Button .primary" gives "Button" after trimming.
						var styleParts = XmlNodeExtension.xmlStringByXPath(xmlNode, ".").Split(new char[] { '.' });
						var objectType = (styleParts.Length > 0) ? styleParts[0].Trim() : "";

						currentBrowserItemStatsString = "";
						// The carriage returns put the style, object type, theme and group on
						// separate parts of a single H1 header. The header text is built first and
						// then wrapped as a table header cell.
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("CUSTOM STYLE: " + styleName + "\r OBJECT TYPE: " + objectType + "\r THEME: " + themeName + "\r  GROUP: " + themeGroup));
						// Counts the Style elements under CustomStyles of this node and shows the
						// count as a label/content row. String.Format turns the integer into text
						// for the row helper.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Custom Styles:", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "./CustomStyles/Style").Count));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
                    case XMLQueryType.ThemeCustomStyle:
					{
						// Takes the whole text of the style node and later passes it to
						// style_Calculation, so the raw style definition appears below the header
						// table.
						var styleText = XmlNodeExtension.xmlStringByXPath(xmlNode, ".");
						var styleName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// The "./../../" step climbs two levels from the style element to the
						// element that owns the CustomStyles list. That gives the theme's name and
						// group rather than the style's own attributes.
						var themeName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./../../@name");
						var themeGroup = XmlNodeExtension.xmlStringByXPath(xmlNode, "./../../@group");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("CUSTOM STYLE: " + styleName + "\r THEME: " + themeName + "\r  GROUP: " + themeGroup));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						// The style text is appended after the wrapped header table, as a separate
						// fragment outside that HTML document wrapper.
						_outputStringBuilder.Append(StringExtensionSidebar.style_Calculation(styleText));
						break;
					}
                    case XMLQueryType.ThemeDefaultStyle:
					{
						// The default-style case reads the text of the DefaultStyles child. The
						// theme name and group come from the node itself, because here the node is
						// the theme.
						var styleText = XmlNodeExtension.xmlStringByXPath(xmlNode, "./DefaultStyles");
						var themeName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var themeGroup = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@group");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("DEFAULT STYLE\r THEME: " + themeName + "\r  GROUP: " + themeGroup));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						_outputStringBuilder.Append(StringExtensionSidebar.style_Calculation(styleText));
						break;
					}
                    case XMLQueryType.Theme:
					{
						var themeName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var themeGroup = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@group");
						// The count comes from the XML, unlike the Tables case below, which takes
						// its count from the browser tree.
						var customStyleCount = XmlNodeExtension.nodeArrayForPath(xmlNode, "./CustomStyles/Style").Count;

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("THEME: " + themeName + "\r GROUP: " + themeGroup));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Custom Styles:", String.Format("{0}", customStyleCount));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.Tables:
					{
						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Tables"));
						// Uses the browser item's child count, so the number matches what the tree
						// shows under this heading rather than a fresh XML query.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Tables:", String.Format("{0}", item.browserItemChildCount));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.TableFields:
					{
						var baseTableName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// Counts the Field elements inside this table's FieldCatalog. Only direct
						// Field children of FieldCatalog match the path.
						var fieldNodes = XmlNodeExtension.nodeArrayForPath(xmlNode, "./FieldCatalog/Field");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Fields for Base Table: " + baseTableName));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Fields:", String.Format("{0}", fieldNodes.Count));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.TableOccurrence:
					{
						var tableOccurrenceName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						currentBrowserItemStatsString = "";

						// A table occurrence that points to another file carries a FileReference
						// child. When there is none, the name and id come back empty, and the
						// Remote row further down reads "False".
						var fileReferenceName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./FileReference/@name");
						var fileReferenceID = XmlNodeExtension.xmlStringByXPath(xmlNode, "./FileReference/@id");
						// The absolute path starting with /FMPReport searches from the document
						// root whatever the context node is. The catalog entry must match both the
						// id and the name. The id goes inside single quotes as-is; sanitizedXPath
						// must return its own quoted literal, because no quotes surround it in the
						// path. The link's export suffix is rewritten, so "Invoices_fmp12.xml" is
						// shown as "Invoices.fmp12".
						var definedInFile = XmlNodeExtension.xmlStringByXPath(xmlNode, "/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='" + fileReferenceID + "' and @name=" + StringExtension.sanitizedXPath(fileReferenceName) + "]/@link").Replace("_fmp12.xml", ".fmp12");

						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Table Occurrence: " + tableOccurrenceName));

						// The base table name and id come straight from the occurrence's
						// attributes. These two values choose which of the three Base Table
						// messages below is used.
						var baseTableID = XmlNodeExtension.attributeStringForName(xmlNode, "baseTableId");
						var baseTableName = XmlNodeExtension.attributeStringForName(xmlNode, "baseTable");
						// When both are empty, nothing about the base table survives. When only
						// the name is empty, the id is still shown in the message. Only a
						// non-empty name is shown as a plain value.
						if (baseTableName == "" && baseTableID == "")
						{
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Base Table:", "ERROR: The base table for this TO is missing.  No further info is available");
						} else if (baseTableName == "")
						{
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Base Table:", "ERROR: The base table for this TO is missing/deleted.  All that remains is the internal ID (" + baseTableID + ").");
						} else
						{
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Base Table:", baseTableName);
						}

						// The occurrence counts as remote only when it has a FileReference name.
						// An empty name gives "False" and a non-empty one gives "True".
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Remote?:", (fileReferenceName.Length == 0) ? "False" : "True");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Defined In:", definedInFile);

						var relationshipGraphColor = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@color");
						// The content holds raw span markup, so it goes through the pre-encoded
						// row helper. The non-breaking spaces give the colour swatch its width,
						// and the colour attribute is inserted into the style and repeated in
						// brackets as text.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContentPreEncoded("Color on Relationship Graph:", "<span style=\"background: " + relationshipGraphColor + ";\">&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</span> (" + relationshipGraphColor + ")");
						// Counts the LeftTable and RightTable elements that name this occurrence,
						// as a union. A self-join whose two sides both name the occurrence adds
						// two nodes, so that relationship is counted twice.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Relationships:", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "/FMPReport/File/RelationshipGraph/RelationshipList/Relationship/LeftTable[@name = " + StringExtension.sanitizedXPath(tableOccurrenceName) + "] | /FMPReport/File/RelationshipGraph/RelationshipList/Relationship/RightTable[@name = " + StringExtension.sanitizedXPath(tableOccurrenceName) + "]").Count));
						// Counts layouts whose Table names this occurrence, both directly in the
						// LayoutCatalog and inside Group elements at any depth under it. Layouts
						// in folders are included this way.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Layouts:", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "/FMPReport/File/LayoutCatalog/Layout/Table[@name = " + StringExtension.sanitizedXPath(tableOccurrenceName) + "] | /FMPReport/File/LayoutCatalog//Group/Layout/Table[@name=" + StringExtension.sanitizedXPath(tableOccurrenceName) + "]").Count));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.CustomFunction:
					{
						var functionName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var functionParameters = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@parameters");
						var functionCalculation = XmlNodeExtension.xmlStringByXPath(xmlNode, "./Calculation");

						// The parameter list goes through fmpSemicolonSpace before it is put in
						// brackets after the function name. The calculation body is then appended
						// below as a separate styled block.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("CUSTOM FUNCTION: " + functionName + " (" + StringExtension.fmpSemicolonSpace(functionParameters) + ")"));
						_outputStringBuilder.Append(StringExtensionSidebar.style_Calculation(functionCalculation));
						break;
					}
					case XMLQueryType.CustomFunctionFolder:
					{
						var folderName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("CUSTOM FUNCTION FOLDER: " + folderName));
						break;
					}
					case XMLQueryType.Step:
					{
						// Climbs from the Step through its list element to the script, to get the
						// owning script's name for the header.
						var scriptName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./../../@name");
						var stepName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// Only an enable attribute exactly equal to "True" counts as enabled.
						// "False" or a missing attribute both add the disabled prefix to the
						// header.
						var disabledPrefix = (XmlNodeExtension.xmlStringByXPath(xmlNode, "./@enable") == "True") ? "" : "[DISABLED] ";
						var stepText = XmlNodeExtension.xmlStringByXPath(xmlNode, "./StepText");

						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(disabledPrefix + "SCRIPT STEP: " + stepName + "\r FOR SCRIPT: " + scriptName));
						// The null-coalescing guard means style_Calculation always receives a
						// string, even when the step text comes back null.
						_outputStringBuilder.Append(StringExtensionSidebar.style_Calculation(stepText ?? ""));

						// The step-specific detail HTML comes from sidebarTextForScriptStep. The
						// "Details" sub-header is added only when that HTML is non-empty, so steps
						// with no extra details show no empty section.
						var stepDetails = sidebarTextForScriptStep(item);
						if (stepDetails != "")
						{
							_outputStringBuilder.Append(header2SectionOnlyHTMLTable("Details"));
							_outputStringBuilder.Append(stepDetails);
						}

						// Looks for a source attribute on the step itself or on any nested Step,
						// accepting both lowercase and capitalised spellings. A non-empty result
						// marks the step as coming from a plugin.
						var stepSourceForPluginStep = XmlNodeExtension.xmlStringByXPath(xmlNode, "self::Step/@source | .//Step/@source | self::Step/@Source | .//Step/@Source");
						if (stepSourceForPluginStep != "")
						{
							var pluginDetails = FileMakerSpecificLogicData.propertiesOfFileMakerPlugin(stepSourceForPluginStep);
							// A null dictionary and an empty one both lead to the single fallback
							// header that names the plugin source. So an unknown plugin still
							// shows its identifier.
							if (pluginDetails == null || pluginDetails.Count == 0)
							{
								_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("No further information available about plugin: " + stepSourceForPluginStep)));
							} else
							{
								var pluginTableString = "";
								pluginTableString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Script step defined by"));
								// The plugin name, developer name and description are read by key
								// without a check, so any non-empty dictionary is expected to hold
								// those three keys. Only the URL is treated as optional.
								pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Plugin Name:", pluginDetails["pluginName"]);
								pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Developer Name:", pluginDetails["developerName"]);
								if (pluginDetails.ContainsKey("pluginURL"))
								{
									var pluginLink = pluginDetails["pluginURL"];
									// The URL row is written as raw table markup instead of using
									// the row helper, because its content must be a live anchor.
									// target="_blank" opens the link outside the sidebar.
									pluginTableString += "<tr><td><span class=\"label\">Plugin URL:</span></td><td><span class=\"content\"><a href=\"" + pluginLink + "\" target=\"_blank\">" + pluginLink + "</a></span></td></tr>";
								}
								pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Description From Developer:", pluginDetails["pluginDescription"]);
								_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(pluginTableString)));
							}
						}
						break;
					}
					case XMLQueryType.Table:
					{
						var tableName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// The table id is read as an attribute and then used to find every
						// occurrence in the relationship graph whose baseTableId equals it.
						var tableID = XmlNodeExtension.attributeStringForName(xmlNode, "id");
						var tableComment = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@comment");
						var tableRecordCount = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@records");
						var tableFieldCount = XmlNodeExtension.nodeArrayForPath(xmlNode, "./FieldCatalog/Field").Count;
						// Collects the names of those occurrences and sorts them alphabetically.
						// The sorted list gives both the occurrence count and the line-separated
						// list of names shown below.
						var tableOccurrenceNames = new List<string>(XmlNodeExtension.nodeArrayForPath(xmlNode, "/FMPReport/File/RelationshipGraph/TableList/Table[@baseTableId='" + tableID + "']")
								.ConvertAll<string>(obj => (XmlNodeExtension.xmlStringByXPath(obj, "./@name")))
								.OrderBy(obj => obj));
						var dataSourceRefName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./DataSourceRef/@name");
						var dataSourceRefTableName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./DataSourceRef/@tableName");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("TABLE: " + tableName));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Field Count:", String.Format("{0}", tableFieldCount));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Record Count:", tableRecordCount ?? "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Table Occurrence Count:", String.Format("{0}", tableOccurrenceNames.Count));
						// The names are joined with carriage returns, so each occurrence appears
						// on its own line. The null-coalescing guard covers a null join result for
						// an empty list.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Table Occurrences:", StringExtension.joinWithSeparator(tableOccurrenceNames, "\r") ?? "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Comment:", tableComment ?? "");
						// The data-source rows are added only when the DataSourceRef table name is
						// non-empty. A table with no DataSourceRef therefore shows neither row.
						if (dataSourceRefTableName != "")
						{
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Data Source Ref:", dataSourceRefName ?? "");
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Data Source Ref Table Name:", dataSourceRefTableName ?? "");
						}
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.TableSpecificTableOccurrences:
					{
						var baseTableName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Table Occurrences for Base Table: " + baseTableName));
						// Takes the count from the item's children collection, so it reflects the
						// occurrences the browser placed under this heading.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Table Occurrences:", String.Format("{0}", item.children.Count));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}

					// Every field type, and every shadow-field variant below, falls through to one
					// shared block. All type-specific output is left to detailTextForTableField.
					case XMLQueryType.TableFieldText:
					case XMLQueryType.TableFieldNumber:
					case XMLQueryType.TableFieldDate:
					case XMLQueryType.TableFieldTime:
					case XMLQueryType.TableFieldTimeStamp:
					case XMLQueryType.TableFieldCalculation:
					case XMLQueryType.TableFieldSummary:
					case XMLQueryType.TableFieldContainer:
					
					// Shadow Fields
					case XMLQueryType.TableFieldTextSHADOW:
					case XMLQueryType.TableFieldNumberSHADOW:
					case XMLQueryType.TableFieldDateSHADOW:
					case XMLQueryType.TableFieldTimeSHADOW:
					case XMLQueryType.TableFieldTimeStampSHADOW:
					case XMLQueryType.TableFieldCalculationSHADOW:
					case XMLQueryType.TableFieldSummarySHADOW:
					case XMLQueryType.TableFieldContainerSHADOW:
					case XMLQueryType.TableFieldSHADOW:
					{
							var fieldName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
							// This case wraps the header in a table first and then as a document.
							// The field's detail text is appended separately afterwards, so it
							// sits outside that wrapper.
							currentBrowserItemStatsString = StringExtensionSidebar.wrapHTMLInTable(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML(fieldName)));
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(currentBrowserItemStatsString));
							_outputStringBuilder.Append(detailTextForTableField(xmlNode));
							break;
					}
					case XMLQueryType.ValueList:
					{
						var valueListName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// Reads the text of the CustomValues Text element, so the custom values
						// appear as one content cell.
						var customValues = XmlNodeExtension.xmlStringByXPath(xmlNode, "./CustomValues/Text");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Value List (Custom): " + valueListName));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Values:", customValues ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.ValueListRemote:
					{
						var valueListName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// A remote value list names its source list under External. An empty name
						// is shown as the "<Value List Missing>" placeholder instead of a blank
						// cell.
						var remoteValueListName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./External/ValueList/@name");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Value List (Remote): " + valueListName));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("From File:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./External/FileReference/@name") ?? "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Value List:", (remoteValueListName == "") ? "<Value List Missing>" : remoteValueListName);
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.ValueListField:
					{
						var valueListName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						// Builds "table::field" from the primary field's attributes. When both
						// parts are empty, the result is just "::", which the secondary-field test
						// below relies on.
						var primaryFieldString = XmlNodeExtension.xmlStringByXPath(xmlNode, "./PrimaryField/Field/@table") + "::" + XmlNodeExtension.xmlStringByXPath(xmlNode, "./PrimaryField/Field/@name");
						var secondaryFieldString = XmlNodeExtension.xmlStringByXPath(xmlNode, "./SecondaryField/Field/@table") + "::" + XmlNodeExtension.xmlStringByXPath(xmlNode, "./SecondaryField/Field/@name");

						// The value-list header is appended as its own table first. The primary,
						// secondary and related sections follow as separate wrapped tables.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Value List (Field-Based): " + valueListName));

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Primary Field"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Field:", primaryFieldString);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./PrimaryField/@sort", "Sort by Field:");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./PrimaryField/@resortLanguage", "Sort Language:");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./PrimaryField/@sort", "Show Field:");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));

						// A secondary field string of exactly "::" means both its table and name
						// came back empty, so the Secondary Field section is skipped. Any value on
						// either side, for example "Contacts::", keeps the section.
						if (secondaryFieldString != "::")
						{
							currentBrowserItemStatsString = "";
							currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Secondary Field"));
							currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Field:", secondaryFieldString);
							currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./SecondaryField/@sort", "Sort by Field:");
							currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./SecondaryField/@resortLanguage", "Sort Language:");
							currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./SecondaryField/@sort", "Show Field:");
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						}

						// The Show Related section appears only when the ShowRelated value is
						// exactly "True". It then reports the name of the related table from that
						// element.
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./ShowRelated/@value") == "True")
						{
							currentBrowserItemStatsString = "";
							currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Show Related"));
							currentBrowserItemStatsString += conditionalHTMLTableRowFromRowData(xmlNode, "./ShowRelated/Table/@name", "Relationship:");
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						}
						break;
					}

					// Headers for categories

					case XMLQueryType.TableFields_OnLayouts:
					case XMLQueryType.TableFields_LayoutReferences:
					case XMLQueryType.TableFields_ScriptReferences:
					case XMLQueryType.TableFields_FieldReferences:
					case XMLQueryType.TableFields_ValueListReferences:
					case XMLQueryType.TableFields_RelationshipGraphReferences:
					case XMLQueryType.TableFields_OtherReferences:
					case XMLQueryType.TableFields_AllReferences:
						// All of these reference categories share one header format: the item's
						// own name plus a "Reference Count:" row taken from the browser child
						// count.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Reference Count:", item.browserItemChildCount));
						break;
					case XMLQueryType.FieldsFlat:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Fields:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutsFlat:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layouts:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutObjectsFlat:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layout Objects:", item.browserItemChildCount));
						break;
					case XMLQueryType.ScriptsFlat:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts:", item.browserItemChildCount));
						break;
					case XMLQueryType.StepsFlat:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Script Steps:", item.browserItemChildCount));
						break;
					// This and the category cases around it differ only in the label passed to
					// header1SectionWithCount. Each count comes from the browser tree, not from
					// the XML.
					case XMLQueryType.StandardSteps:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "FileMaker Standard Script Steps:", item.browserItemChildCount));
						break;
					case XMLQueryType.StandardFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "FileMaker Standard Calculation Functions:", item.browserItemChildCount));
						break;
					case XMLQueryType.TableOccurrenceRelationships:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Relationships:", item.browserItemChildCount));
						break;
					case XMLQueryType.Relationships:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Relationships:", item.browserItemChildCount));
						break;
					case XMLQueryType.TableOccurrences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Table Occurrences:", item.browserItemChildCount));
						break;
					case XMLQueryType.PluginFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Plugin Functions called:", item.browserItemChildCount));
						break;
					case XMLQueryType.PluginScriptSteps:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Plugin Script Steps called:", item.browserItemChildCount));
						break;
					case XMLQueryType.SerializedFields:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Serialized Fields:", item.browserItemChildCount));
						break;
					case XMLQueryType.AuthorizedFileAccess:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Authorized Connections:", item.browserItemChildCount));
						break;
					case XMLQueryType.FileReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "File References:", item.browserItemChildCount));
						break;
					case XMLQueryType.ValueLists:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Value Lists:", item.browserItemChildCount));
						break;
					case XMLQueryType.ExternalReferencesIN:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "References from other files to this one:", item.browserItemChildCount));
						break;
					case XMLQueryType.ExternalReferencesOUT:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "References from this file to others:", item.browserItemChildCount));
						break;
					case XMLQueryType.Themes:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Themes:", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenus:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menus:", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenuSets:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menu Sets:", item.browserItemChildCount));
						break;
					case XMLQueryType.ExtendedPrivileges:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Extended Privileges:", item.browserItemChildCount));
						break;
					case XMLQueryType.Accounts:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Accounts:", item.browserItemChildCount));
						break;
					case XMLQueryType.PrivilegeSets:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Privilege Sets:", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Functions:", item.browserItemChildCount));
						break;
					case XMLQueryType.GlobalVariables:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Global Variables:", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenuItems:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menu Items:", item.browserItemChildCount));
						break;
					case XMLQueryType.References:
					case XMLQueryType.ReferencesDefault:
						// The two reference codes share one header, so both show the same label
						// and child count.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "References:", item.browserItemChildCount));
						break;
					case XMLQueryType.Relationship_SubReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Referenced Elements:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutObject_Hierarchy:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Objects in Hierarchy:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutObject_SubReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Referenced Elements:", item.browserItemChildCount));
						break;
					case XMLQueryType.Steps:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Steps in Script:", item.browserItemChildCount));
						break;
					case XMLQueryType.Step_Hierarchy:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts/Folders in Hierarchy:", item.browserItemChildCount));
						break;
					case XMLQueryType.Step_SubReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Referenced Elements:", item.browserItemChildCount));
						break;
					case XMLQueryType.IndexedFields:
					{
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Indexed Fields:", item.browserItemChildCount));

						// After the count header, sidebarWarningForMissingElements is given six
						// element kinds. Any warning text it returns is appended directly below.
						var blockOfTextForMissingItemWarning = sidebarWarningForMissingElements(item, 
							new List<string>() { "Field", "Layout", "Script", "Relationship", "Value List", "Custom Menu" });
						_outputStringBuilder.Append(blockOfTextForMissingItemWarning);
						break;
					}

					case XMLQueryType.PluginFunction:
					{
						// Plugin functions show only how many appearances the browser lists under
						// them.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));
						break;
					}

					case XMLQueryType.PluginScriptStep:
					{
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));

						// ok we need to dupe the logic to detect which xml node this appearance leads to

						// (2020/03/25: upgraded this to display full textBlock instead of just the simple table.
						//  It just didn't make sense to get all of this detail and just give the user a small table)
						var firstOrDefaultBrowserItem = item.children.FirstOrDefault();
						var rootElement = (firstOrDefaultBrowserItem != null) ? firstOrDefaultBrowserItem.xmlNode : null;

						if (rootElement != null)
						{
							_outputStringBuilder.Append(textBlockFromPluginRegistry(rootElement));
						}
						break;
					}

					case XMLQueryType.GlobalVariable:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));
						break;

					case XMLQueryType.StandardStep:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));
						break;

					case XMLQueryType.StandardFunction:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));
						break;

					case XMLQueryType.CallsScripts:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts Called:", item.browserItemChildCount));
						break;

					case XMLQueryType.CalledByScripts:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts which call this one:", item.browserItemChildCount));
						break;

					// Script References header

					case XMLQueryType.FieldReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Fields Referenced:", item.browserItemChildCount));

						break;

					case XMLQueryType.Script_SubReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Elements Referenced:", item.browserItemChildCount));
						break;


					case XMLQueryType.CallsFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Functions Called:", item.browserItemChildCount));
						break;

					case XMLQueryType.CalledByFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Functions which call this one:", item.browserItemChildCount));
						break;

					// Field References header

					case XMLQueryType.TableFields_SubReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Referenced Elements:", item.browserItemChildCount));
						break;

					// Privilege set rules

					case XMLQueryType.TableRules:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Database tables:", item.browserItemChildCount));
						break;
					case XMLQueryType.ScriptRules:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts:", item.browserItemChildCount));
						break;
					case XMLQueryType.ValueListRules:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Value Lists:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutRules:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layouts:", item.browserItemChildCount));
						break;
					case XMLQueryType.PrivilegeSetExtendedPrivileges:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Extended Privileges:", item.browserItemChildCount));
						break;

					// Specific LAYOUT category headers

					case XMLQueryType.LayoutTableOccurrences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Table Occurrences:", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutObjects:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layout Objects:", item.browserItemChildCount));
						break;

					// Layout Triggers
					case XMLQueryType.LayoutTriggers:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Triggers:", item.browserItemChildCount));
						break;
					case XMLQueryType.onFirstWindowOpenReference:
					case XMLQueryType.onLastWindowCloseReference:
					case XMLQueryType.onWindowOpenReference:
					case XMLQueryType.onWindowCloseReference:
					case XMLQueryType.onFileAVPlayerChangeReference:
					case XMLQueryType.onWindowTransactionReference:
						// Window and file trigger references show just their name as a header,
						// with no count row.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;

					// Table Field-specific category headers

					case XMLQueryType.LayoutFieldReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Field References:", item.browserItemChildCount));
						
						break;
					case XMLQueryType.LayoutScriptReferences:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Script References:", item.browserItemChildCount));
						break;
					case XMLQueryType.FamilyFunctions:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Functions in Family:", item.browserItemChildCount));
						break;

					// Reference headers (only shows for more specific references, as general references aren't shown
					// in the hierarchy)

					case XMLQueryType.ScriptReference:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
				    case XMLQueryType.FieldReference:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
					case XMLQueryType.Account:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Account: " + item.name));
						break;
					case XMLQueryType.InboundAuthorization:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Inbound Authorization: " + item.name));
						break;
					case XMLQueryType.OutboundAuthorization:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Outbound Authorization: " + item.name));
						break;

					// Custom Menu category headers

					case XMLQueryType.MenuItems:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Menu Items:", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenuSet:
					{
						// Gathers the menus listed in this set and the set's id. The id is used to
						// test whether this set is the file's default.
						var customMenuNodes = XmlNodeExtension.nodeArrayForPath(xmlNode, "./CustomMenuList/CustomMenu");
						var customMenuSetID = XmlNodeExtension.attributeStringForName(xmlNode, "id");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Custom Menu Set: " + item.name));
						// The set counts as the file default when the Options element names a
						// default set with the same id. A match gives "True"; no match gives an
						// empty string rather than "False".
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File Default?:", (XmlNodeExtension.xmlStringByXPath(xmlNode, "/FMPReport/File/Options/DefaultCustomMenuSet/CustomMenuSet[@id='" + customMenuSetID + "']/@name") != "") ? "True" : "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Comment:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Comment"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Menu Count:", String.Format("{0}", customMenuNodes.Count));
						// The menu names are read from each CustomMenu's name attribute and joined
						// with carriage returns, so each menu appears on its own line.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Menu Names:", StringExtension.joinWithSeparator(customMenuNodes.ConvertAll<string>(obj => (XmlNodeExtension.attributeStringForName(obj, "name"))), "\r") ?? "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File Path List:", XmlNodeExtension.attributeStringForName(xmlNode, "pathList") ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.CustomMenu:
					{
						var customMenuID = XmlNodeExtension.attributeStringForName(xmlNode, "id");
						var menuItemNodes = XmlNodeExtension.nodeArrayForPath(xmlNode, "./MenuItemList/MenuItem");
						// Finds every set that lists a CustomMenu with this menu's id, then climbs
						// two levels to the CustomMenuSet itself, so the set names can be listed.
						var menuSetNodes = XmlNodeExtension.nodeArrayForPath(xmlNode, "/FMPReport/File/CustomMenuSetCatalog/CustomMenuSet/CustomMenuList/CustomMenu[@id='" + customMenuID + "']/../..");

						// Each mode is added only when its option is exactly "True". For example,
						// browse and find set to True with preview False give "Browse\rFind" in
						// the Modes row.
						var menuModes = new List<string>();
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Options/@browseMode") == "True")
						{
							menuModes.Add("Browse");
						}
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Options/@findMode") == "True")
						{
							menuModes.Add("Find");
						}
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Options/@previewMode") == "True")
						{
							menuModes.Add("Preview");
						}

						// Platforms are collected the same way. Both flags True gives
						// "Mac\rWindows", and neither gives an empty join.
						var menuPlatforms = new List<string>();
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Options/@macPlatform") == "True")
						{
							menuPlatforms.Add("Mac");
						}
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Options/@winPlatform") == "True")
						{
							menuPlatforms.Add("Windows");
						}

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Custom Menu: " + item.name));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Comment:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Comment"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Base Menu Name:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./BaseMenu/@name"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Display Title:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Title/Calculation"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Menu Sets:", StringExtension.joinWithSeparator(menuSetNodes.ConvertAll<string>(obj => (XmlNodeExtension.xmlStringByXPath(obj, "./@name"))), "\r"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Menu Item Count:", String.Format("{0}", menuItemNodes.Count));
						// Menu item names come from nameOfMenuItemNode for each MenuItem node,
						// rather than from a single attribute.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Menu Items:", StringExtension.joinWithSeparator(menuItemNodes.ConvertAll<string>(obj => (FileMakerSpecificLogicData.nameOfMenuItemNode(obj))), "\r"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Modes:", StringExtension.joinWithSeparator(menuModes, "\r"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Platforms:", StringExtension.joinWithSeparator(menuPlatforms, "\r"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Install When:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Conditions/Install/Calculation"));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}
					case XMLQueryType.MenuItem:
					{
						
						var idOfMenuItem = XmlNodeExtension.attributeStringForName(xmlNode, "id");
						var innerOutputStringBuilder = new StringBuilder();
						// A menu item's sidebar holds only a header with the browser item's name,
						// wrapped as its own table and document.
						innerOutputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Menu Item: " + item.name)));
						
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(innerOutputStringBuilder.ToString())));

						break;
					}

					case XMLQueryType.LayoutTrigger:
					case XMLQueryType.LayoutObjectTrigger:
					{
						// Despite its name, this is a plain string. Its header row spans five
						// columns to match the five column labels written next.
						var innerOutputStringBuilder = "";
						if (item.code == XMLQueryType.LayoutTrigger)
                        {
							innerOutputStringBuilder += "<tr><th class=\"h1\" colspan=\"5\">" + StringExtensionSidebar.style_H1_HTML("Layout Trigger") + "</th></tr>";
						} else
                        {
							innerOutputStringBuilder += "<tr><th class=\"h1\" colspan=\"5\">" + StringExtensionSidebar.style_H1_HTML("Layout Object Trigger") + "</th></tr>";
						}
						
						// Table header

						var currentTableRow = "";
						currentTableRow += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Trigger Event"));
						currentTableRow += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Script Name"));
						currentTableRow += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Parameter"));
						currentTableRow += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("File"));
						currentTableRow += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Modes"));
						innerOutputStringBuilder += StringExtensionSidebar.wrapHTMLInTableRow(currentTableRow);

						// sidebarSingleScriptTrigger supplies the cells for this trigger node.
						// They must line up with the five header columns above: event, script
						// name, parameter, file and modes.
						currentTableRow = sidebarSingleScriptTrigger(xmlNode);
						innerOutputStringBuilder += StringExtensionSidebar.wrapHTMLInTableRow(currentTableRow);

						var tableHeaderAndContent = StringExtensionSidebar.wrapHTMLInTable(innerOutputStringBuilder);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(tableHeaderAndContent));
						break;
					}

					case XMLQueryType.FileReference:
					{
						var fileReferenceName = XmlNodeExtension.attributeStringForName(xmlNode, "name");

						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("File Reference: " + fileReferenceName));
						// The link and path list are read as attributes; the null-coalescing
						// guards keep the row helper from receiving null.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("DDR XML File:", XmlNodeExtension.attributeStringForName(xmlNode, "link") ?? "");
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File Path List:", XmlNodeExtension.attributeStringForName(xmlNode, "pathList") ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString)));
						break;
					}

					case XMLQueryType.Relationship:
					{
						// The two sides are ordered by name, so Table Occurrence A is always the
						// alphabetically first one, whatever their order in the XML. With
						// LeftTable "Zeta" and RightTable "Alpha", A becomes Alpha, which is the
						// XML's RightTable.
						var joinElements = XmlNodeExtension.nodeArrayForPath(xmlNode, "./LeftTable | ./RightTable")
								.OrderBy(obj => (XmlNodeExtension.attributeStringForName(obj, "name"))).ToList();
						
						// Index guards keep a relationship with fewer than two table elements from
						// throwing. A missing side becomes null and later shows as an empty name.
						var joinLeftTable = (joinElements.Count > 0) ? joinElements[0] : null;
						var joinRightTable = (joinElements.Count > 1) ? joinElements[1] : null;
						
						var joinLeftTableRemoteFileString = "";
						// getFileNameForTOName is called only for a side that exists. A non-empty
						// result marks that side as remote and fills the Remote File row.
						var nameA = (joinLeftTable != null) ? XmlNodeExtension.attributeStringForName(joinLeftTable, "name") : null;
						if (nameA != null)
                        {
							joinLeftTableRemoteFileString = FileMakerSpecificLogicData.getFileNameForTOName(joinLeftTable, nameA);
						}
						
						var joinRightTableRemoteFileString = "";
						var nameB = (joinRightTable != null) ? XmlNodeExtension.attributeStringForName(joinRightTable, "name") : null;
						if (nameB != null)
                        {
							joinRightTableRemoteFileString = FileMakerSpecificLogicData.getFileNameForTOName(joinRightTable, nameB);
						}

						var joinLeftTableName = (joinLeftTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinLeftTable, "./@name");
						var joinLeftTableHasRemoteItem = (joinLeftTableRemoteFileString != "");

						var joinRightTableName = (joinRightTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinRightTable, "./@name");
						var joinRightTableHasRemoteItem = (joinRightTableRemoteFileString != "");
						// The header joins both occurrence names with the display arrow, in sorted
						// order, so it reads A then B.
						var joinTablesString = joinLeftTableName + " " + DisplayArrows.BasicRight + " " + joinRightTableName;
						
						var headerTableWithNameString = "";
						headerTableWithNameString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Relationship: " + joinTablesString));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(headerTableWithNameString)));


						var joinMainTableString = "";
						var tableOne = "";
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Table Occurrence A"));
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML(" "));
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Table Occurrence B"));
						joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(tableOne);

						var tableTwo = "";
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableName));
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Table"));
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableName));
						joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(tableTwo);

						// Each side's TableList entry is found by occurrence name, with
						// sanitizedXPath supplying the quoted literal. The Base Table row is added
						// only when both entries are found.
						var joinLeftTableBaseTableNode = XmlNodeExtension.xmlNodeByXPath(xmlNode, "/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + StringExtension.sanitizedXPath(joinLeftTableName) + "]");
						var joinRightTableBaseTableNode = XmlNodeExtension.xmlNodeByXPath(xmlNode, "/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + StringExtension.sanitizedXPath(joinRightTableName) + "]");
						if (joinLeftTableBaseTableNode != null && joinRightTableBaseTableNode != null)
						{
							var joinBaseTableColumn = "";
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.attributeStringForName(joinLeftTableBaseTableNode, "baseTable")));
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Base Table"));
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.attributeStringForName(joinRightTableBaseTableNode, "baseTable")));
							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinBaseTableColumn);
						}

						// One remote side is enough to add the Remote File row. The local side's
						// cell is then empty.
						if (joinLeftTableHasRemoteItem || joinRightTableHasRemoteItem)
						{
							var joinRemoteFilesColumn = "";
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableRemoteFileString));
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Remote File"));
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableRemoteFileString));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinRemoteFilesColumn);
						}

						// Join conditions
						
						var joinPredicates = XmlNodeExtension.nodeArrayForPath(xmlNode, "./JoinPredicateList/JoinPredicate");

						var joinLeftField = "";
						var joinRightField = "";

						// Checks by reference whether the first sorted node is the XML's LeftTable
						// node. If it is, field columns read naturally. Otherwise LeftField and
						// RightField are swapped, so each field stays under the occurrence it
						// belongs to after sorting.
						if (object.ReferenceEquals(joinLeftTable, XmlNodeExtension.xmlNodeByXPath(xmlNode, "./LeftTable")))
						{
							joinLeftField = "LeftField";
							joinRightField = "RightField";
						} else
						{
							joinLeftField = "RightField";
							joinRightField = "LeftField";
						}

						var flipRelationshipIcon = false;
						// The icon is flipped when the first sorted name is not the XML LeftTable
						// name. In the Zeta and Alpha example, Alpha is first but not left, so the
						// comparison symbol is reversed to read from Alpha's side. For a self-join
						// with equal names, the comparison matches and nothing flips.
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./LeftTable/@name") == joinLeftTableName)
						{
							flipRelationshipIcon = false;
						} else
						{
							flipRelationshipIcon = true;
						}

						Tuple<bool, bool> tupleJoinedTableStatus = null;
						var characterString = "";
						// One row per join predicate: A's field, the operator with any markers,
						// then B's field. Rows follow the XML order of the predicates.
						foreach (var joinPredicate in joinPredicates)
						{
							var firstFieldStringForPredicate = "";

							firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.xmlStringByXPath(joinPredicate, "./" + joinLeftField + "/Field/@name")));
							
							// testRelationshipPredicate returns two flags. The first adds "
							// [BROKEN]" and the second adds " [TYPE MISMATCH]" after the operator
							// symbol.
							tupleJoinedTableStatus = FileMakerSpecificLogicData.testRelationshipPredicate(joinPredicate, myQueryController);
							var useCharString = FileMakerSpecificLogicData.convertJoinConditionStringToCharacter(XmlNodeExtension.attributeStringForName(joinPredicate, "type"), flipRelationshipIcon);
							characterString = useCharString + (tupleJoinedTableStatus.Item1 ? " [BROKEN]" : "") + (tupleJoinedTableStatus.Item2 ? " [TYPE MISMATCH]" : "");

							firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(characterString));

							firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.xmlStringByXPath(joinPredicate, "./" + joinRightField + "/Field/@name")));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(firstFieldStringForPredicate);
						}

						// Cascading Create/Delete
						var joinLeftTableCascadeCreate = (joinLeftTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinLeftTable, "./@cascadeCreate");
						var joinRightTableCascadeCreate = (joinRightTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinRightTable, "./@cascadeCreate");

						// The Auto-Create row appears when either side's value is exactly "True".
						// The raw attribute values are shown, so the other side may display
						// "False" or nothing.
						if (joinLeftTableCascadeCreate == "True" || joinRightTableCascadeCreate == "True")
						{
							var joinCascadingCreateColumn = "";
							joinCascadingCreateColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableCascadeCreate));
							joinCascadingCreateColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Auto-Create"));
							joinCascadingCreateColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableCascadeCreate));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinCascadingCreateColumn);
						}

						var joinLeftTableCascadeDelete = (joinLeftTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinLeftTable, "./@cascadeDelete");
						var joinRightTableCascadeDelete = (joinRightTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinRightTable, "./@cascadeDelete");

						// Auto-Delete follows the same rule as Auto-Create, using the
						// cascadeDelete attributes of each side.
						if (joinLeftTableCascadeDelete == "True" || joinRightTableCascadeDelete == "True")
						{
							var joinCascadingDeleteColumn = "";
							joinCascadingDeleteColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableCascadeDelete));
							joinCascadingDeleteColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Auto-Delete"));
							joinCascadingDeleteColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableCascadeDelete));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinCascadingDeleteColumn);
						}

						// Sort

						var leftTableSortList = (joinLeftTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinLeftTable, "./SortList/@value");
						var rightTableSortList = (joinRightTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinRightTable, "./SortList/@value");

						// The Sort row appears when either side's SortList value is "True". A null
						// side gives an empty list, so the loops below simply do nothing for it.
						if (leftTableSortList == "True" || rightTableSortList == "True")
						{
							var additionalSortLeftElements = (joinLeftTable == null) ? new List<XmlNode>() : XmlNodeExtension.nodeArrayForPath(joinLeftTable, "./SortList/Sort");
							var joinSortLeftSideString = "";
							foreach (var item3 in additionalSortLeftElements)
							{
								var newLine = buildSortOrderLine(item3, true);
								// buildSortOrderLine renders each Sort. Lines are joined with
								// carriage returns and no leading separator, so two sorts "A" and
								// "B" become "A\rB".
								joinSortLeftSideString += (joinSortLeftSideString == "") ? newLine : "\r" + newLine;
							}

							var additionalSortRightElements = (joinRightTable == null) ? new List<XmlNode>() : XmlNodeExtension.nodeArrayForPath(joinRightTable, "./SortList/Sort");
							var joinSortRightSideString = "";
							foreach (var item4 in additionalSortRightElements)
							{
								var newLine = buildSortOrderLine(item4, true);
								joinSortRightSideString += (joinSortRightSideString == "") ? newLine : "\r" + newLine;
							}

							var sortColumn = "";
							sortColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinSortLeftSideString));
							sortColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Sort"));
							sortColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinSortRightSideString));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(sortColumn);
						}
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(joinMainTableString)));
						break;
					}
					case XMLQueryType.Predicate:
					{
						// A predicate node sits two levels below its Relationship, so "./../.."
						// reaches the relationship. The first node found is used as the parent for
						// all table lookups that follow.
						var parentNode = XmlNodeExtension.nodeArrayForPath(xmlNode, "./../..")[0];

						// From here on, this case repeats the Relationship layout for the parent
						// relationship, with the same name ordering, remote-file and base-table
						// rows, but shows only this one predicate.
						var joinElements = XmlNodeExtension.nodeArrayForPath(parentNode, "./LeftTable | ./RightTable")
								.OrderBy(obj => (XmlNodeExtension.attributeStringForName(obj, "name"))).ToList();

						var joinLeftTable = (joinElements.Count > 0) ? joinElements[0] : null;
						var joinRightTable = (joinElements.Count > 1) ? joinElements[1] : null;

						var joinLeftTableRemoteFileString = "";
						var nameA = (joinLeftTable != null) ? XmlNodeExtension.attributeStringForName(joinLeftTable, "name") : null;
						if (nameA != null)
						{
							joinLeftTableRemoteFileString = FileMakerSpecificLogicData.getFileNameForTOName(joinLeftTable, nameA);
						}

						var joinRightTableRemoteFileString = "";
						var nameB = (joinRightTable != null) ? XmlNodeExtension.attributeStringForName(joinRightTable, "name") : null;
						if (nameB != null)
						{
							joinRightTableRemoteFileString = FileMakerSpecificLogicData.getFileNameForTOName(joinRightTable, nameB);
						}

						var joinLeftTableName = (joinLeftTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinLeftTable, "./@name");
						var joinLeftTableHasRemoteItem = (joinLeftTableRemoteFileString != "");

						var joinRightTableName = (joinRightTable == null) ? "" : XmlNodeExtension.xmlStringByXPath(joinRightTable, "./@name");
						var joinRightTableHasRemoteItem = (joinRightTableRemoteFileString != "");
						var joinTablesString = joinLeftTableName + " " + DisplayArrows.BasicRight + " " + joinRightTableName;

						var headerTableWithNameString = "";
						headerTableWithNameString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Relationship: " + joinTablesString));
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(headerTableWithNameString)));


						var joinMainTableString = "";
						var tableOne = "";
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Table Occurrence A"));
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML(" "));
						tableOne += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Table Occurrence B"));
						joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(tableOne);

						var tableTwo = "";
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableName));
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Table"));
						tableTwo += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableName));
						joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(tableTwo);

						var joinLeftTableBaseTableNode = XmlNodeExtension.xmlNodeByXPath(parentNode, "/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + StringExtension.sanitizedXPath(joinLeftTableName) + "]");
						var joinRightTableBaseTableNode = XmlNodeExtension.xmlNodeByXPath(parentNode, "/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + StringExtension.sanitizedXPath(joinRightTableName) + "]");
						if (joinLeftTableBaseTableNode != null && joinRightTableBaseTableNode != null)
						{
							var joinBaseTableColumn = "";
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.attributeStringForName(joinLeftTableBaseTableNode, "baseTable")));
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Base Table"));
							joinBaseTableColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.attributeStringForName(joinRightTableBaseTableNode, "baseTable")));
							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinBaseTableColumn);
						}

						if (joinLeftTableHasRemoteItem || joinRightTableHasRemoteItem)
						{
							var joinRemoteFilesColumn = "";
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinLeftTableRemoteFileString));
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML("Remote File"));
							joinRemoteFilesColumn += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(joinRightTableRemoteFileString));

							joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(joinRemoteFilesColumn);
						}

						// Join conditions

						var joinLeftField = "";
						var joinRightField = "";

						// The same orientation test as in the Relationship case, run against the
						// parent relationship. It keeps this predicate's field columns aligned
						// with the sorted occurrence names.
						if (object.ReferenceEquals(joinLeftTable, XmlNodeExtension.xmlNodeByXPath(parentNode, "./LeftTable")))
						{
							joinLeftField = "LeftField";
							joinRightField = "RightField";
						} else
						{
							joinLeftField = "RightField";
							joinRightField = "LeftField";
						}

						var flipRelationshipIcon = false;
						if (XmlNodeExtension.xmlStringByXPath(parentNode, "./LeftTable/@name") == joinLeftTableName)
						{
							flipRelationshipIcon = false;
						} else
						{
							flipRelationshipIcon = true;
						}
						// Builds the single predicate row from the selected node's own fields,
						// type and test flags. No cascade or sort rows are added for a predicate.
						var firstFieldStringForPredicate = "";
						firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.xmlStringByXPath(xmlNode, "./" + joinLeftField + "/Field/@name")));
						var tupleJoinedTableStatus = FileMakerSpecificLogicData.testRelationshipPredicate(xmlNode, myQueryController);
						var useCharString = FileMakerSpecificLogicData.convertJoinConditionStringToCharacter(XmlNodeExtension.attributeStringForName(xmlNode, "type"), flipRelationshipIcon);
						var characterString = useCharString + (tupleJoinedTableStatus.Item1 ? " [BROKEN]" : "") + (tupleJoinedTableStatus.Item2 ? " [TYPE MISMATCH]" : "");
						firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(characterString));
						firstFieldStringForPredicate += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Content_HTML(XmlNodeExtension.xmlStringByXPath(xmlNode, "./" + joinRightField + "/Field/@name")));
						joinMainTableString += StringExtensionSidebar.wrapHTMLInTableRow(firstFieldStringForPredicate);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(joinMainTableString)));
						break;
					}
					case XMLQueryType.PrivilegeSet:
					{
						var privilegeSetName = XmlNodeExtension.xmlStringByXPath(xmlNode,"./@name");
						var privilegeSetID = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@id");
						var recordStringForPrivilegeSet = "";

						// The first table holds the set's comment and its Records, Layouts, Value
						// Lists and Scripts access values. conditionalHTMLTableRowFromRowData
						// reads each value from the node by the path given.
						recordStringForPrivilegeSet += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Privilege Set: " + privilegeSetName));
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromLabelAndContent("Comment:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./@comment"));
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./Records/@value", "Records:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./Layouts/@value", "Layouts:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./Layouts/@allowCreation", "Create New Layouts:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./ValueLists/@value", "Value Lists:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./ValueLists/@allowCreation", "Create New Value Lists:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./Scripts/@value", "Scripts:");
						recordStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./Scripts/@allowCreation", "Create New Scripts:");

						var extPrivString = "";
						// Finds every extended privilege whose PrivilegeSetList names this set's
						// id, then climbs to the ExtendedPrivilege element to collect its name.
						var privilegeSetExtendedPrivileges = XmlNodeExtension.nodeArrayForPath(xmlNode, "/FMPReport/File/ExtendedPrivilegeCatalog/ExtendedPrivilege/PrivilegeSetList/PrivilegeSet[@id='" + privilegeSetID + "']/../..");
						extPrivString = StringExtension.joinWithSeparator(privilegeSetExtendedPrivileges.ConvertAll<string>(obj => (XmlNodeExtension.xmlStringByXPath(obj, "./@name"))), "\r");

						recordStringForPrivilegeSet +=  conditionalHTMLTableRowFromLabelAndContent("Extended Privileges:", extPrivString);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(recordStringForPrivilegeSet)));

						// The braces only scope the settings block. The set-wide options are
						// written as a second, separate table after the access table.
						var optionStringForPrivilegeSet = "";
						{
							optionStringForPrivilegeSet += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Settings"));
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@printing", "Printing:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@exporting", "Exporting:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@manageAccounts", "Manage Accounts:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@managedExtended", "Manage Extended Privileges:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@overrideValidationWarning", "Override Validation Warnings:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@idleDisconnect", "Idle Disconnect:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@menu", "Menu Options:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@allowModifyPassword", "Modify Password:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@passwordExpiry", "Days to Password Expiration:");
							optionStringForPrivilegeSet += conditionalHTMLTableRowFromRowData(xmlNode, "./@passwordMinLength", "Password Minimum Length:");

							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(optionStringForPrivilegeSet)));
						}
						// A per-table rules section appears only when record access is exactly
						// "Custom". Each BaseTable rule is rendered through outputForBaseTableRule
						// in XML order.
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Records/@value") == "Custom")
						{
							var nodesForBaseTablePermissions = XmlNodeExtension.nodeArrayForPath(xmlNode, "./Records/TableList/BaseTable");
							// Two carriage returns in a normal-styled fragment add spacing between
							// the tables above and the rules section.
							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r\r"));
							_outputStringBuilder.Append(header2SectionOnlyHTMLTable("Table-Specific Rules:"));

							foreach (var baseTableRuleNode in nodesForBaseTablePermissions)
							{
								_outputStringBuilder.Append(outputForBaseTableRule(baseTableRuleNode));
							}
						}
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Layouts/@value") == "Custom")
						{
							var nodesForLayoutPermissions = XmlNodeExtension.nodeArrayForPath(xmlNode, "./Layouts/LayoutList/Layout");
							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r\r"));
							_outputStringBuilder.Append(header2SectionOnlyHTMLTable("Layout-Specific Rules:"));

							var tableString = "";
							// Table header

							var rowString = "";
							// The carriage returns in these header labels split each column title
							// onto two lines.
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Layout\rName"));
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Layout\rAccess"));
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Data\rAccess"));
							tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);

							// One row per Layout rule: name, layout access and data access. The
							// table is wrapped only after all rows are added.
							foreach (var layoutRuleNode in nodesForLayoutPermissions)
							{
								rowString = "";
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(layoutRuleNode, "./@name")));
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(layoutRuleNode, "./LayoutAccess/@value")));
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(layoutRuleNode, "./DataAccess/@value")));
								tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);
							}
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(tableString)));
						}
						// Value-list rules follow the same pattern, gated on a "Custom" value and
						// limited to two columns, name and access.
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./ValueLists/@value") == "Custom")
						{
							var nodesForValueListPermissions = XmlNodeExtension.nodeArrayForPath(xmlNode, "./ValueLists/ValueListList/ValueList");

							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r\r"));
							_outputStringBuilder.Append(header2SectionOnlyHTMLTable("Value List-Specific Rules:"));

							var tableString = "";
							// Table header

							var rowString = "";
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Name"));
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Access"));
							tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);

							foreach (var valueListRuleNode in nodesForValueListPermissions)
							{
								rowString = "";
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(valueListRuleNode, "./@name")));
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(valueListRuleNode, "./Access/@value")));
								tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);
							}
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(tableString)));
						}
						// Script rules use the same two-column layout, gated on the Scripts value
						// being "Custom".
						if (XmlNodeExtension.xmlStringByXPath(xmlNode, "./Scripts/@value") == "Custom")
						{
							var nodesForScriptPermissions = XmlNodeExtension.nodeArrayForPath(xmlNode, "./Scripts/ScriptList/Script");
							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r\r"));
							_outputStringBuilder.Append(header2SectionOnlyHTMLTable("Script-Specific Rules:"));

							var tableString = "";
							// Table header

							var rowString = "";
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Name"));
							rowString += StringExtensionSidebar.wrapHTMLInTableHeader2Column(StringExtensionSidebar.style_Label_HTML("Access"));
							tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);

							foreach (var scriptRuleNode in nodesForScriptPermissions)
							{
								rowString = "";
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(scriptRuleNode, "./@name")));
								rowString += StringExtensionSidebar.wrapHTMLInTableColumn(StringExtensionSidebar.style_Label_HTML(XmlNodeExtension.xmlStringByXPath(scriptRuleNode, "./Access/@value")));
								tableString += StringExtensionSidebar.wrapHTMLInTableRow(rowString);
							}
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(tableString)));
						}
						break;
					}
					case XMLQueryType.TableRule:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForTableRule = "";
						
						reportForTableRule += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Table Rule: " + methodName));

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForTableRule)));

						// A single table rule reuses outputForBaseTableRule on its own node, so it
						// looks the same as one entry in the privilege set's table-specific
						// section.
						_outputStringBuilder.Append(outputForBaseTableRule(item.xmlNode));
						break;
					}
					case XMLQueryType.ScriptRule:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForScriptRule = "";
						reportForScriptRule += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Script Rule: " + methodName));
						// Script rules show the access value and the run-with-full-access flag
						// read from the rule node.
						reportForScriptRule += conditionalHTMLTableRowFromLabelAndContent("Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Access/@value") ?? "");
						reportForScriptRule += conditionalHTMLTableRowFromLabelAndContent("Run Full Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./@runFullAccess") ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForScriptRule)));
						break;
					}
					case XMLQueryType.ValueListRule:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForValueListRule = "";
						reportForValueListRule += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Value List Rule: " + methodName));
						reportForValueListRule += conditionalHTMLTableRowFromLabelAndContent("Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./Access /@value") ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForValueListRule)));
						break;
					}
					case XMLQueryType.LayoutRule:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForValueListRule = "";
						reportForValueListRule += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Layout Rule: " + methodName));
						reportForValueListRule += conditionalHTMLTableRowFromLabelAndContent("Layout Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./LayoutAccess/@value") ?? "");
						reportForValueListRule += conditionalHTMLTableRowFromLabelAndContent("Data Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./DataAccess/@value") ?? "");
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForValueListRule)));
						break;
					}
					case XMLQueryType.ExtendedPrivilege:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForExtendedPrivilege = "";
						reportForExtendedPrivilege += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Extended Privilege: " + methodName));
						// The comment text comes from descriptionForExtendedPrivilege rather than
						// from an attribute read here.
						reportForExtendedPrivilege += conditionalHTMLTableRowFromLabelAndContent("Comment:", FileMakerSpecificLogicData.descriptionForExtendedPrivilege(xmlNode));

						var privilegeSets = "";
						// Lists the names of the privilege sets attached to this extended
						// privilege, one per line.
						privilegeSets = StringExtension.joinWithSeparator(XmlNodeExtension.nodeArrayForPath(xmlNode, "./PrivilegeSetList/PrivilegeSet").ConvertAll<string>(obj => (XmlNodeExtension.attributeStringForName(obj, "name"))), "\r");
						reportForExtendedPrivilege += conditionalHTMLTableRowFromLabelAndContent("Privilege Sets:", privilegeSets);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForExtendedPrivilege)));
						break;
					}
					case XMLQueryType.Script:
					case XMLQueryType.ScriptSeparator:
					case XMLQueryType.ScriptCallChainVisual:
					{
						var methodName = XmlNodeExtension.xmlStringByXPath(xmlNode, "./@name");
						var reportForScript = "";

						// Separators and the call-chain code share this block. Only the separator
						// gets a different header label.
						if (item.code == XMLQueryType.ScriptSeparator)
                        {
							reportForScript += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Script (Separator): " + methodName));
						} else
                        {
							reportForScript += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Script: " + methodName));
						}
						
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Run w/ Full Access:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./@runFullAccess") ?? "");
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Include in Menu:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./@includeInMenu") ?? "");
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Shortcut Donation:", XmlNodeExtension.xmlStringByXPath(xmlNode, "./ @SiriShortcutVisible") ?? "");
						// The total counts every Step. The active and inactive counts need the
						// enable attribute to be exactly "True" or "False", so a step without it
						// is counted only in the total: for example 10 steps, 7 True, 2 False and
						// 1 unset give 10, 7 and 2.
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Steps:", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step").Count));
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Steps (Active):", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True']").Count));
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Steps (Inactive):", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='False']").Count));

						// Counts Text elements of enabled steps with id 89, not the steps
						// themselves. A matching step with two Text children adds two.
						var scriptTextElements = XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True' and @id='89']/Text");
						var numberOfScriptTextLines = scriptTextElements.Count;
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Comment Steps:", String.Format("{0}", numberOfScriptTextLines));
						// Folder path joins the names of every enclosing Group with "/". If the
						// query yields them outermost first, groups "Admin" then "Utilities" give
						// "Admin/Utilities"; a script outside any folder gives an empty path.
						reportForScript += conditionalHTMLTableRowFromLabelAndContent("Folder Path", StringExtension.joinWithSeparator(XmlNodeExtension.nodeArrayForPath(xmlNode, "./ancestor::Group").ConvertAll<string>(obj => (XmlNodeExtension.xmlStringByXPath(obj, "./@name"))), "/"));

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForScript)));

						var specialSteps = "";
						specialSteps += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Special Steps:"));

						// Each flag is "True" when at least one enabled step matches its id
						// filter. For the first flag, only enabled id 103 steps with
						// DisplayCalculation chunks count.
						var scriptReturnsResults = (XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True' and @id='103']//DisplayCalculation/Chunk").Count > 0) ? "True" : "False";
						var scriptPerformsOnServer = (XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True' and @id='164']").Count > 0) ? "True" : "False";
						var scriptExitsCompleteAndPossiblyReturnsValue = (XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True' and @id='90']").Count > 0) ? "True" : "False";

						specialSteps += conditionalHTMLTableRowFromLabelAndContent("Returns Results", scriptReturnsResults);
						specialSteps += conditionalHTMLTableRowFromLabelAndContent("Perform Script on Server", scriptPerformsOnServer);
						specialSteps += conditionalHTMLTableRowFromLabelAndContent("Halt Script", scriptExitsCompleteAndPossiblyReturnsValue);

						// Gathers enabled steps whose id is in the listed set, treated here as
						// steps that call scripts. An empty result gives "False" for Calls Other
						// Scripts.
						var scriptCalledOtherScriptCalls = XmlNodeExtension.nodeArrayForPath(xmlNode, "./StepList/Step[@enable='True' and ( @id='1' or @id='164' or @id='148' or @id='185'  or @id='187' or @id='201' or @id='210')]");
						specialSteps += conditionalHTMLTableRowFromLabelAndContent("Calls Other Scripts", (scriptCalledOtherScriptCalls.Count == 0) ? "False" : "True");
						// Among those steps, any that has a non-empty FileReference id, either
						// directly or under CallbackScript, turns Calls Scripts in Other Databases
						// to "True".
						specialSteps += conditionalHTMLTableRowFromLabelAndContent("Calls Scripts in Other Databases",
							(scriptCalledOtherScriptCalls.FindAll(
									obj => XmlNodeExtension.xmlStringByXPath(obj, "./FileReference/@id | ./CallbackScript/FileReference/@id") != "").Count == 0) ? "False" : "True");

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(specialSteps)));

						// Only show the script text at this node if it's a real script (i.e. icon) and not a separator

						if (item.code == XMLQueryType.Script)
						{
							var retrieveScriptText = "";
							retrieveScriptText += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Copy/Paste Version: " + methodName));

							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(retrieveScriptText)));
							// The full script text comes from gatherCompleteScriptText_HTML, which
							// depends on myQueryController, and is wrapped as its own HTML
							// document.
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(FileMakerSpecificLogicData.gatherCompleteScriptText_HTML(xmlNode, myQueryController)));
						}
						break;
					}	
					case XMLQueryType.LayoutGroup:
					{
						// Folder items show the folder name and the number of layouts and
						// subfolders the browser places under them.
						_outputStringBuilder.Append(header1SectionWithCount("Layout Folder: " + item.name, "Layouts / Folders:", item.browserItemChildCount));
						break;
					}
					case XMLQueryType.ScriptGroup:
					{
						_outputStringBuilder.Append(header1SectionWithCount("Script Folder: " + item.name, "Scripts / Folders:", item.browserItemChildCount));
						break;
					}
					case XMLQueryType.Layout:
					case XMLQueryType.LayoutSeparator:
					{
						// Calls in this case use extension-method syntax on the node. These are
						// the same XmlNodeExtension helpers used with static syntax elsewhere.
						var methodName = xmlNode.xmlStringByXPath("./@name");
						var reportForLayout = "";

						if (item.code == XMLQueryType.LayoutSeparator)
                        {
							reportForLayout += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Layout (Separator): " + methodName));
						} else
                        {
							reportForLayout += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Layout: " + methodName));
						}

						// FROM TABLE OCCURRENCE (and BASE TABLE from TABLE OCCURRENCE)

						var fromTableOccurrence = xmlNode.xmlStringByXPath("./Table/@name");
						// An empty context occurrence name is reported as an error instead of a
						// blank cell.
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Table Occurrence:", (fromTableOccurrence == "") ? "ERROR: Context Table Occurrence Missing" : fromTableOccurrence);
						var tableIDForBaseTable = xmlNode.xmlStringByXPath("./Table/@id");
						var baseTableID = tableIDForBaseTable;
						// The base table is found by the layout's occurrence id in the TableList.
						// baseTableID is just that occurrence id, so the missing/deleted message
						// shows the occurrence's id.
						var baseTableName = xmlNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@id='" + tableIDForBaseTable + "']/@baseTable");
						// The missing-occurrence error is checked first, so a layout without a
						// context never reaches the id-based messages. Only a non-empty base table
						// name is shown as a plain value.
						if (fromTableOccurrence == "")
						{
							reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Base Table:", "ERROR: Since the table occurrence is missing, no data is available about the base table.");
						} else if (baseTableName == "" && baseTableID == "")
						{
							reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Base Table:", "ERROR: The base table for this layout is missing.  No further info is available");
						} else if (baseTableName == "")
						{
							reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Base Table:", "ERROR: The base table for this layout is missing/deleted.  All that remains is the internal ID (" + baseTableID + ").");
						} else
						{
							reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Base Table:", baseTableName);
						}

						// Gets the file reference name of the context occurrence, so a layout
						// based on a remote occurrence shows which file it comes from.
						var dataSourceFileRefId = xmlNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@id='" + tableIDForBaseTable + "']/FileReference/@name") ?? "";
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("--From File", dataSourceFileRefId);
											
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Custom Menu:", xmlNode.xmlStringByXPath("./CustomMenuSet/@name") ?? "");
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Theme:", xmlNode.xmlStringByXPath("./Theme/@name") ?? "");
						// Counts every Object at any depth under the layout except those whose
						// parent is ParameterValues, so nested objects inside groups and panels
						// are included.
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Layout Objects:", String.Format("{0}", XmlNodeExtension.nodeArrayForPath(xmlNode, ".//Object[not(parent::ParameterValues)]").Count));
						reportForLayout += conditionalHTMLTableRowFromLabelAndContent("Folder Path", StringExtension.joinWithSeparator(XmlNodeExtension.nodeArrayForPath(xmlNode, "./ancestor::Group").ConvertAll<string>(obj => (XmlNodeExtension.xmlStringByXPath(obj, "./@name"))), "/"));

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(reportForLayout)));

						// The settings section is a second table. Its first two rows read
						// attributes of the layout itself, and the rest read any Options element
						// below it.
						var settingsString = "";
						{
							settingsString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Settings: "));
							settingsString += conditionalHTMLTableRowFromRowData(item.xmlNode, "./@quickFind", "QuickFind Active:");
							settingsString += conditionalHTMLTableRowFromRowData(item.xmlNode, "./@includeInMenu", "Include in Menu:");
							settingsString += conditionalHTMLTableRowFromLabelAndContent("Save Record Changes Automatically:", xmlNode.xmlStringByXPath(".//Options/@saveRecord") ?? "");
							settingsString += conditionalHTMLTableRowFromLabelAndContent("Show Field Frames When Record is Active:", xmlNode.xmlStringByXPath(".//Options/@showFieldFrames") ?? "");
							settingsString += conditionalHTMLTableRowFromLabelAndContent("Delineate Fields on Current Record Only:", xmlNode.xmlStringByXPath(".//Options/@showFieldFramesCurrentRecord") ?? "");
							settingsString += conditionalHTMLTableRowFromLabelAndContent("Show Current Record Indicator in List View:", xmlNode.xmlStringByXPath(".//Options/@showRecordIndicator") ?? "");

							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(settingsString)));
						}

						// Layout triggers
						var layoutTriggerString = layoutObjectTriggers(item);
						_outputStringBuilder.Append(layoutTriggerString);
						break;
					}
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
					{
						// All layout object kinds share this block: header, bounds, a General
						// table, then triggers, CSS, placeholder, accessibility and conditional
						// formatting, with a portal section added only for portals.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));

						// Bounds
						_outputStringBuilder.Append(layoutObjectBounds(item));

						// Calculation-based labels, etc.
						{
							var generalTableString = "";
							generalTableString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("General"));

							var objectLabel1 = xmlNode.xmlStringByXPath("./*/LabelCalc/Calculation");
							var objectLabel2 = xmlNode.xmlStringByXPath("./TitleCalc/Calculation");
							// Joins the Data text of every style run in the text object, then
							// passes it through returnlessString.
							var objectTextObject = StringExtension.returnlessString(StringExtension.joinWithSeparator(XmlNodeExtension.nodeArrayForPath(xmlNode, "./TextObj/CharacterStyleVector/Style/Data").ConvertAll<string>(obj => (obj.InnerText)), ""));
							// Text from a text object takes priority. Only when it is empty are
							// the label calculation and title calculation joined together as the
							// description.
							var stringDescription = (objectTextObject != "") ? objectTextObject : objectLabel1 + objectLabel2;

							generalTableString += conditionalHTMLTableRowFromLabelAndContent("Label/Title:", stringDescription);
							// When the description contains the "ƒ:" marker, a warning row states
							// that references inside it cannot be parsed. Otherwise the warning
							// text is empty.
							var stringWarning = (stringDescription.Contains("ƒ:")) ? "Layout Calculations are not fully tokenized, so FMPerception cannot parse them to determine references." : "";
							generalTableString += conditionalHTMLTableRowFromLabelAndContent("Warning:", stringWarning);
							generalTableString += conditionalHTMLTableRowFromRowData(item.xmlNode, "./@name", "Object Name:");
							generalTableString += conditionalHTMLTableRowFromRowData(item.xmlNode, "./ToolTip/Calculation", "Tooltip:");
							generalTableString += conditionalHTMLTableRowFromRowData(item.xmlNode, "./HideCondition/Calculation", "Hide Condition:");
							generalTableString = StringExtensionSidebar.wrapHTMLInTable(generalTableString);
							// A carriage-return fragment separates the bounds output from the
							// General table.
							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r"));

							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(generalTableString));
						}
						_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r"));

						// Triggers
						_outputStringBuilder.Append(layoutObjectTriggers(item));

						// Local CSS
						_outputStringBuilder.Append(layoutObjectLocalCSS(item));

						// Placeholder text
						_outputStringBuilder.Append(layoutObjectPlaceholderText(item));

						// Accessibility text
						_outputStringBuilder.Append(layoutObjectAccessibilityText(item));

						// Conditional Formatting
						_outputStringBuilder.Append(layoutObjectConditionalFormatting(item));

						// Only portals get the extra section. It is appended between two spacing
						// fragments.
						if (item.code == XMLQueryType.LayoutObjectPortal)
						{
							var portalWithSortString = "";
							portalWithSortString += StringExtensionSidebar.wrapHTMLInTableHeader2(StringExtensionSidebar.style_H2_HTML("Portal Settings"));

							var portalTermsTableOccurrence = xmlNode.xmlStringByXPath("./PortalObj/TableAliasKey");
							var portalTermsLayoutTableOccurrenceName = xmlNode.xmlStringByXPath("ancestor::Layout/Table/@name");

							// When the portal's TableAliasKey equals the layout's own occurrence
							// name, " (Current Found Set)" is added to the label. For any other
							// relationship the label stays "Relationship:".
							var portalTermsIsForFoundSet = (portalTermsTableOccurrence == portalTermsLayoutTableOccurrenceName) ? " (Current Found Set)" : "";
							portalWithSortString += conditionalHTMLTableRowFromLabelAndContent("Relationship" + portalTermsIsForFoundSet + ":", portalTermsTableOccurrence);
							
							var portalFilterCondition = xmlNode.xmlStringByXPath("./PortalObj/FilterCalc/Calculation");
							// The filter row appears only when a filter calculation exists. It is
							// marked " [INACTIVE]" unless the filter's enable attribute is exactly
							// "True".
							if (portalFilterCondition != "")
							{
								var portalFilterIsInvalid = (xmlNode.xmlStringByXPath("./PortalObj/FilterCalc/@enable") == "True") ? "" : " [INACTIVE]";
								portalWithSortString += conditionalHTMLTableRowFromLabelAndContent("Filter Condition" + portalFilterIsInvalid + ":", portalFilterCondition);
							}

							var portalSortState = xmlNode.xmlStringByXPath("./PortalObj/SortList/@value");
							
							// Sort rows are written only when SortList value is "True" and at
							// least one Sort exists. A portal without sorting keeps just the
							// header and the relationship and filter rows.
							if (portalSortState == "True")
							{
								var portalFullSortSettings = xmlNode.nodeArrayForPath("./PortalObj/SortList/Sort");
								var portalSortCount = 0;
								if (portalFullSortSettings.Count > 0)
								{
									foreach (var item3 in portalFullSortSettings)
									{
										portalSortCount += 1;

										var portalSortType = item3.attributeStringForName("type");
										var portalSortField = item3.xmlStringByXPath("./PrimaryField/Field/@name");
										var portalSortTable = item3.xmlStringByXPath("./PrimaryField/Field/@table");
										var portalSortLanguage = item3.xmlStringByXPath("./OverrideLanguage/@language");
										var portalSortSummaryField = item3.xmlStringByXPath("./SummaryField/Field/@name");
										var portalSortSummaryTable = item3.xmlStringByXPath("./SummaryField/Field/@table");
										var portalSortValueList = item3.xmlStringByXPath("./ValueList/@name");
										// An empty table or field is shown with an undefined
										// placeholder, so table "" with field "Name" renders as
										// "<undefined>::Name".
										var tableAndFieldString = ((portalSortTable != "") ? portalSortTable : "<undefined>") + "::" + ((portalSortField != "") ? portalSortField : " <" + " undefined > ");

										// Numbers each sort against the total, so the second of
										// three reads "Sort Element 2 of 3:", followed by the sort
										// type in brackets.
										portalWithSortString += conditionalHTMLTableRowFromLabelAndContent(String.Format("Sort Element {0} of {1}:", portalSortCount, portalFullSortSettings.Count), tableAndFieldString + "   (" + portalSortType + ")");

										// The summary row depends on the SummaryField element
										// existing, not on its values, so an element with empty
										// attributes still shows undefined placeholders.
										if (item3.xmlNodeByXPath("./SummaryField") != null)
                                        {
											portalWithSortString += conditionalHTMLTableRowFromLabelAndContent("-- Summary Field:", ((portalSortSummaryTable != "") ? portalSortSummaryTable : " <" + " undefined > ") + "::" + ((portalSortSummaryField != "") ? portalSortSummaryField : " <" + " undefined > "));
										}

										if (item3.xmlNodeByXPath("./ValueList") != null)
										{
											portalWithSortString += conditionalHTMLTableRowFromLabelAndContent("-- Reorder by Value List:", ((portalSortValueList != "") ? portalSortValueList : " <" + " undefined > "));
										}

										portalWithSortString += conditionalHTMLTableRowFromLabelAndContent("-- Language:", portalSortLanguage);
									}
								}
							}
							// The table is wrapped even when no sort rows were added, so the
							// Portal Settings header always appears for a portal.
							portalWithSortString = StringExtensionSidebar.wrapHTMLInTable(portalWithSortString);

							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r"));
							_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(portalWithSortString));
							_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("\r"));
						}
						break;
					}
					case XMLQueryType.BrokenReference:
					case XMLQueryType.Layouts:
					case XMLQueryType.LayoutTableOccurrence:
					case XMLQueryType.Scripts:
					case XMLQueryType.BrokenReferences:
					case XMLQueryType.FreeformTextSearch:
					{
						// These items show only their name as a header, with no XML details.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
					}
					case XMLQueryType.UnreferencedObjects:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name ?? ""));
						break;
					}

					case XMLQueryType.UnreferencedObjects_Fields:
					case XMLQueryType.UnreferencedObjects_Layouts:
					case XMLQueryType.UnreferencedObjects_CustomFunctions:
					case XMLQueryType.UnreferencedObjects_Scripts:
					case XMLQueryType.UnreferencedObjects_ValueLists:
					case XMLQueryType.UnreferencedObjects_TOs:
					{
						// The item's name is reused inside the label, so an item named "Scripts"
						// shows "Unreferenced Scripts:" with its child count.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Unreferenced " + item.name + ":", item.browserItemChildCount));
						break;
					}
					case XMLQueryType.Report:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Database Design Report: " + item.name));
						break;
					}
					case XMLQueryType.FileTrigger:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Window Trigger: " + item.name));
						break;
					}
					case XMLQueryType.ReportCard:
					{
						var currentXMLNode = item.xmlNode;
						if (currentXMLNode != null)
						{
							// The report card header takes the file name from the document root,
							// so it shows the file the node belongs to whichever node is selected.
							_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Report Card: " + currentXMLNode.xmlStringByXPath("/FMPReport/File/@name")));
						} else
                        {
							_outputStringBuilder.Append(header1SectionOnlyHTMLTable("Report Card: UNKNOWN FILE"));
						}
						break;
					}
					case XMLQueryType.Reference:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));

						// Appended as plain text without a style wrapper, after the reference's
						// name header.
						_outputStringBuilder.Append("This is a reference to the indicated element.  FMPerception was not able to properly resolve this reference into something that it could provide more information about.  Your best course of action is to look in the Hierarchy section below to determine what element this reference is a part of.");
						
						break;
					}

					// Various sub-categories which might come back empty (but we want to set aside the 
					// table columns in the sidebar).

					case XMLQueryType.Tables_Grey:
					case XMLQueryType.Layouts_Grey:
					case XMLQueryType.Themes_Grey:
					case XMLQueryType.Scripts_Grey:
					case XMLQueryType.StepsFlat_Grey:
					case XMLQueryType.CustomFunctions_Grey:
					case XMLQueryType.Accounts_Grey:
					case XMLQueryType.PrivilegeSets_Grey:
					case XMLQueryType.ExtendedPrivileges_Grey:
					case XMLQueryType.CustomMenuSets_Grey:
					case XMLQueryType.CustomMenus_Grey:
					case XMLQueryType.ValueLists_Grey:
					case XMLQueryType.Relationships_Grey:
					case XMLQueryType.TableOccurrences_Grey:
					case XMLQueryType.SerializedFields_Grey:
					case XMLQueryType.FileReferences_Grey:
					case XMLQueryType.AuthorizedFileAccess_Grey:
					case XMLQueryType.ScriptsFlat_Grey:
					case XMLQueryType.CustomMenuItems_Grey:
					case XMLQueryType.TopCallStatsLog_Grey:

					case XMLQueryType.Calculations:
					case XMLQueryType.Calculations_AGGREGATE:
					case XMLQueryType.Calculation:
					case XMLQueryType.Calculation_AGGREGATE:

					
					{
						// Used with unused items, placeholder to preserve table columns with no data
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name ?? ""));
						break;
					}
					case XMLQueryType.TopCallStatsLog: {
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name ?? ""));
						break;
					}
					case XMLQueryType.IndirectionSources:
					case XMLQueryType.IndirectionSources_AGGREGATE:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name ?? ""));
						break;
					}
                    default:
						// Any code without a case here shows its name plus an issue notice that
						// gives the code's name, so unhandled codes can be seen in the sidebar.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						_outputStringBuilder.Append(StringExtensionSidebar.style_ISSUE("( Currently using default output.  See SidebarGenerator " + DisplayArrows.BasicRight + " sidebarTextForBrowserItem() for item code '" + item.code.ToString() + "' )"));
						break;
				}
				// Every case in this switch ends with break rather than return, so each item with
				// a node gets the common footer after its sections.
				_outputStringBuilder.Append(commonSidebarFooter(item));
			} else {

				// Units where there's no self XML node
				var currentBrowserItemStatsString = "";
				// Items without their own node are either file-level summaries, aggregate
				// categories or placeholders. Here all data comes from the item's own name, child
				// count or detailData.
				switch (item.code)
                {
					case XMLQueryType.File_DAMAGED:
						// A damaged file item gets an error header and plain-text guidance
						// paragraphs. The link is inserted as raw anchor markup inside its own
						// HTML document wrapper.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("ERROR - " + item.name));
						_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("This file was either missing or not a well-formed XML document.  Re-export the DDR to resolve this issue.\r\r"));
						
						_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("If this issue persists, there is likely corruption in this file which is interfering with FileMaker's ability to export a clean DDR.\r\r"));
						_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("To aid in diagnosing and repairing these issues, we've released a free tool to help: DamageDetectoR.\r\r"));
						
						var testLink = "";
						testLink += "https://www.toolvendor.example/docs/damagedetector/what-is-damagedetector";
						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument("<a href=\"" + testLink + "\" target=\"_blank\">" + testLink + "</a>"));

						_outputStringBuilder.Append(StringExtensionSidebar.style_Normal("Note: At this time, DamageDetectoR is for macOS only.\r\r"));

						break;
					case XMLQueryType.Aggregates:
					case XMLQueryType.Files:

						// An empty detailData makes the whole method return an empty string at
						// once. No header and no common footer are produced for that item.
						if (item.detailData.Count == 0)
						{
							return "";
						}

						currentBrowserItemStatsString = "";

						// Files and Aggregates share the summary rows and differ only in the
						// header text.
						if (item.code == XMLQueryType.Files)
						{
							currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Summary"));
						} else if (item.code == XMLQueryType.Aggregates)
						{
							currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("All Files Together"));
						}
						// The five SUMMARY_ keys are read directly, so detailData must hold all of
						// them whenever it is not empty.
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File Count:", item.detailData["SUMMARY_FileCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Creation Date:", item.detailData["SUMMARY_CreationDate"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Creation Time:", item.detailData["SUMMARY_CreationTime"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("FileMaker Version:", item.detailData["SUMMARY_Version"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("XML Type", item.detailData["SUMMARY_Type"]);

						var sidebarsSectionForSummary = StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(sidebarsSectionForSummary));
						// normalText adds a line break between the summary table and the totals
						// table that may follow.
						_outputStringBuilder.Append(StringExtensionSidebar.normalText("\r"));

						// The totals table is built only when FILE_BaseTablesCount is present, and
						// that key is taken as meaning all FILE_ counts are there. Without it,
						// break skips to the footer.
						if (!item.detailData.ContainsKey("FILE_BaseTablesCount"))
						{
							break;
						}
						// NOT Summary table
						currentBrowserItemStatsString = "";
						currentBrowserItemStatsString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Grand Totals"));
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Base Tables:", item.detailData["FILE_BaseTablesCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Table Occurrences:", item.detailData["FILE_TablesCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Relationships:", item.detailData["FILE_RelationshipsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Accounts:", item.detailData["FILE_AccountsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Privileges:", item.detailData["FILE_PrivilegesCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Extended Privileges:", item.detailData["FILE_ExtendedPrivilegesCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File Access:", item.detailData["FILE_FileAccessCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Layouts:", item.detailData["FILE_LayoutsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Scripts:", item.detailData["FILE_ScriptsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Value Lists:", item.detailData["FILE_ValueListsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Custom Functions:", item.detailData["FILE_CustomFunctionsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("File References:", item.detailData["FILE_FileReferencesCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Custom Menu Sets:", item.detailData["FILE_CustomMenuSetsCount"]);
						currentBrowserItemStatsString += conditionalHTMLTableRowFromLabelAndContent("Custom Menus:", item.detailData["FILE_CustomMenusCount"]);

						sidebarsSectionForSummary = StringExtensionSidebar.wrapHTMLInTable(currentBrowserItemStatsString);

						_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(sidebarsSectionForSummary));
						break;

					// Headers for categories

					case XMLQueryType.Tables_AGGREGATE:
						// Aggregated headers reuse the single-file format, with "(Aggregated)" in
						// each label and counts from the browser tree.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Tables (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.FieldsFlat_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Fields (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutsFlat_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layouts (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.LayoutObjectsFlat_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Layout Objects (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.ScriptsFlat_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Scripts (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.StepsFlat_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Script Steps (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.StandardSteps_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "FileMaker Standard Script Steps (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.StandardFunctions_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "FileMaker Standard Calculation Functions (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.Relationships_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Relationships (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.TableOccurrences_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Table Occurrences (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.SerializedFields_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Serialized Fields (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.AuthorizedFileAccess_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Authorized Connections (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.FileReferences_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "File References (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.ValueLists_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Value Lists (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.ExternalReferencesIN_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "References from other files to this one (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.ExternalReferencesOUT_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "References from this file to others (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.Themes_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Themes (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenus_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menus (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomMenuSets_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menu Sets (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.ExtendedPrivileges_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Extended Privileges (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.Accounts_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Accounts (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.PrivilegeSets_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Privilege Sets (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.CustomFunctions_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Functions (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.PluginFunctions_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Plugin Functions (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.PluginScriptSteps_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Plugin Script Steps (Aggregated):", item.browserItemChildCount));
						break;
					case XMLQueryType.GlobalVariables_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Global Variables (Aggregated):", item.browserItemChildCount));
						break;

					case XMLQueryType.StandardFunction_AGGREGATE:
					case XMLQueryType.StandardStep_AGGREGATE:
					case XMLQueryType.PluginFunction_AGGREGATE:
					case XMLQueryType.GlobalVariable_AGGREGATE:
						// These aggregate entries show only how many appearances the browser lists
						// under them.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));
						break;

					case XMLQueryType.PluginScriptStep_AGGREGATE:
					{
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Appearances:", item.browserItemChildCount));

						// ok we need to dupe the logic to detect which xml node this appearance leads to

						var firstOrDefaultBrowserItem = item.children.FirstOrDefault();
						var rootElement = (firstOrDefaultBrowserItem != null) ? firstOrDefaultBrowserItem.xmlNode : null;
						if (rootElement != null)
						{
							var stepSourceForPluginStep = XmlNodeExtension.xmlStringByXPath(rootElement, "self::Step/@source | .//Step/@source");
							if (stepSourceForPluginStep != "")
							{
								var pluginDetails = FileMakerSpecificLogicData.propertiesOfFileMakerPlugin(stepSourceForPluginStep);
								// This check tests only for an empty dictionary. For a known
								// plugin, the name, developer and description keys are read
								// directly, and the URL row is added only when present.
								if (pluginDetails.Count == 0)
								{
									_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInTableHeader1("No further information available about plugin: " + stepSourceForPluginStep));
								} else
								{
									var pluginTableString = "";
									pluginTableString += StringExtensionSidebar.wrapHTMLInTableHeader1(StringExtensionSidebar.style_H1_HTML("Script step defined by"));
									pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Plugin Name:", pluginDetails["pluginName"]);
									pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Developer Name:", pluginDetails["developerName"]);
									if (pluginDetails.ContainsKey("pluginURL"))
									{
										var pluginLink = pluginDetails["pluginURL"];
										pluginTableString += "<tr><td><span class=\"label\">Plugin URL:</span></td><td><span class=\"content\"><a href=\"" + pluginLink + "\" target=\"_blank\">" + pluginLink + "</a></span></td></tr>";
									}
									pluginTableString += conditionalHTMLTableRowFromLabelAndContent("Description From Developer:", pluginDetails["pluginDescription"]);
									_outputStringBuilder.Append(StringExtensionSidebar.wrapHTMLInHTMLDocument(StringExtensionSidebar.wrapHTMLInTable(pluginTableString)));
								}
							}
						}
						break;
					}
					case XMLQueryType.CustomMenuItems_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Custom Menu Items (Aggregated):", item.browserItemChildCount));
						break;

					case XMLQueryType.IndexedFields_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Indexed Fields (Aggregated):", item.browserItemChildCount));

						// Aggregated indexed fields get the same missing-elements warning as the
						// single-file case, with the same six element kinds.
						var blockOfTextForMissingItemWarning = sidebarWarningForMissingElements(item,
							new List<string>() { "Field", "Layout", "Script", "Relationship", "Value List", "Custom Menu" });
						_outputStringBuilder.Append(blockOfTextForMissingItemWarning);
						break;

					// any other "no xmlNode available" cases are like this for now:
					case XMLQueryType.Layouts_AGGREGATE:
					case XMLQueryType.Scripts_AGGREGATE:
					case XMLQueryType.BrokenReferences_AGGREGATE:
					case XMLQueryType.FreeformTextSearch_AGGREGATE:
					case XMLQueryType.BrokenReference_AGGREGATE:
					{
						// These aggregate items have no data of their own to show, so only their
						// name is written as a header.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
					}
					case XMLQueryType.UnreferencedObjects_AGGREGATE:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name ?? ""));
						break;
					}
					case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
					case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
					case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
					case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
					case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
					case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
					{
						// Like the single-file unreferenced categories, but with "(Aggregated)"
						// after the item name in the label.
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Unreferenced " + item.name + " (Aggregated):", item.browserItemChildCount));
						break;
					}
					case XMLQueryType.ReportCard_AGGREGATE:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable("All Files Report Card"));
						break;
					}
					case XMLQueryType.NOTHINGFOUNDINDICATOR:
					case XMLQueryType.COMMENT:
					{
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
					}

					// Every TopCallStats code without a node shows just its name. The same codes
					// with a node are handled in the first switch.
					case XMLQueryType.TopCallStatsLog:
					case XMLQueryType.TopCallStatsLog_AGGREGATE:
					case XMLQueryType.TopCallStatsLogRow:
					case XMLQueryType.TopCallStatsLogCollection:
					case XMLQueryType.TopCallStatsLogCollection_Flat:
					case XMLQueryType.TopCallStatsLogCollection_Sample:
					case XMLQueryType.TopCallStatsLogCollection_Operation:
					case XMLQueryType.TopCallStatsLogCollection_UserName:
					case XMLQueryType.TopCallStatsLogCollection_Machine:
					case XMLQueryType.TopCallStatsLogCollection_IPAddress:
					case XMLQueryType.TopCallStatsLogCollection_Client:
					case XMLQueryType.TopCallStatsLogCollection_Target:
					case XMLQueryType.TopCallStatsLogCollection_Element:
					case XMLQueryType.TopCallStatsLogGroup:
					case XMLQueryType.TopCallStatsLogGroup_Flat:
					case XMLQueryType.TopCallStatsLogGroup_Sample:
					case XMLQueryType.TopCallStatsLogGroup_Operation:
					case XMLQueryType.TopCallStatsLogGroup_UserName:
					case XMLQueryType.TopCallStatsLogGroup_Machine:
					case XMLQueryType.TopCallStatsLogGroup_IPAddress:
					case XMLQueryType.TopCallStatsLogGroup_Client:
					case XMLQueryType.TopCallStatsLogGroup_Target:
					case XMLQueryType.TopCallStatsLogGroup_Element:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;
					case XMLQueryType.TopCallStatsLog_Grey:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;

					// Calculation and indirection items without a node get a header from item.name
					// directly, with no null guard as in the first switch.
					case XMLQueryType.Calculations:
					case XMLQueryType.Calculations_AGGREGATE:
					case XMLQueryType.Calculation:
					case XMLQueryType.Calculation_AGGREGATE:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;

					case XMLQueryType.IndirectionSources:
					case XMLQueryType.IndirectionSources_AGGREGATE:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;

					case XMLQueryType.Predicates_AGGREGATE:
						_outputStringBuilder.Append(header1SectionWithCount(item.name, "Relationship Predicates (Aggregated):", item.browserItemChildCount));
						break;

					case XMLQueryType.layoutObjectWebViewerWithJS:
					case XMLQueryType.layoutObjectLayoutCalc:
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						break;

					// A grand-total item adds nothing of its own. The common footer after the
					// switch is still appended.
					case XMLQueryType.File_GRANDTOTAL:
						break;
                    default:
						// Same fallback as in the node branch: the name plus a notice giving the
						// unhandled code's name.
						_outputStringBuilder.Append(header1SectionOnlyHTMLTable(item.name));
						_outputStringBuilder.Append(StringExtensionSidebar.style_ISSUE("( Currently using default output.  See SidebarGenerator " + DisplayArrows.BasicRight + " sidebarTextForBrowserItem() for item code '" + item.code.ToString() + "' )"));
						break;
				}
				// The footer follows every node-less item except the empty summary case, which has
				// already returned.
				_outputStringBuilder.Append(commonSidebarFooter(item));
			}
			// Joins all appended fragments in order into the final sidebar HTML.
			return _outputStringBuilder.ToString();
		}
	}
}
