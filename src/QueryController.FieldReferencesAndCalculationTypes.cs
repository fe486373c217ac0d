/*
 * Builds XPath queries that find references to a table field inside a FileMaker XML report, runs
 * them per table occurrence of a file, and turns stored call-statistics entries into browser
 * items. fieldReferencesForSingleLocalFile asks the file's table-occurrence map for each
 * occurrence of the base table, sanitizes each name and hands it to getQueryForFieldReferences.
 * The resulting query string is evaluated from the document root and merged into one node list.
 * browserItemArrayForTCSLineNumber walks from a line index to its target entry in
 * topCallStatsProvider and converts that target's nodes into items tagged with the owning file
 * name. deriveCalculationType labels a calculation node by the element names and step ids of its
 * ancestors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace PelriTia {
						public partial class QueryController {

								/// <summary>
								/// Returns an XPath expression for the given query type.
								/// targetFieldName is passed through sanitizedXPath here, but
								/// targetTOString is concatenated exactly as received, so callers
								/// must pass an occurrence name already prepared for XPath, as
								/// fieldReferencesForSingleLocalFile does. Most cases match Field
								/// elements whose name and table attributes both equal the targets,
								/// limited to one catalog.
								/// </summary>
								private string getQueryForFieldReferences(XMLQueryType type, string targetFieldName, string targetTOString) {
									switch (type) {
											// Layout matches are limited to fields under a
											// FieldObj's DDRInfo, so other Field elements inside
											// layouts are left to the LayoutReferences case.
											case XMLQueryType.TableFields_OnLayouts:
													return "/FMPReport/File/LayoutCatalog//FieldObj/DDRInfo/Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
											// The second union branch catches Field elements
											// nested under a Step with id '35' whose Table child
											// names the occurrence. Those Fields are matched by
											// name only, and they are dropped when their map
											// attribute is 'DoNotImport'. An XPath union yields
											// one node-set, so a node hit by both branches appears
											// once.
											case XMLQueryType.TableFields_LayoutReferences:
													return "/FMPReport/File/LayoutCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File/LayoutCatalog//Step[@id='35' and ./Table/@name=" + targetTOString + "]//Field[@name=" + targetFieldName.sanitizedXPath() + " and @map!='DoNotImport']";
											// Same two-branch shape as the layout case, scoped to
											// ScriptCatalog instead of LayoutCatalog.
											case XMLQueryType.TableFields_ScriptReferences:
													return "/FMPReport/File/ScriptCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File/ScriptCatalog//Step[@id='35' and ./Table/@name=" + targetTOString + "]//Field[@name=" + targetFieldName.sanitizedXPath() + " and @map!='DoNotImport']";
											case XMLQueryType.TableFields_FieldReferences:
													return "/FMPReport/File/BaseTableCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
											case XMLQueryType.TableFields_ValueListReferences:
													return "/FMPReport/File/ValueListCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
											case XMLQueryType.TableFields_RelationshipGraphReferences:
              						return "/FMPReport/File/RelationshipGraph//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
											// Combines privilege-set and custom-menu references.
											// Only the custom-menu scope adds the Step id '35'
											// branch.
											case XMLQueryType.TableFields_OtherReferences:
													return "/FMPReport/File/PrivilegesCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File/CustomMenuCatalog//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File/CustomMenuCatalog//Step[@id='35' and ./Table/@name=" + targetTOString + "]//Field[@name=" + targetFieldName.sanitizedXPath() + " and @map!='DoNotImport']";
											// Matches anywhere under File, so every node found by
											// the scoped cases above with the same predicates is
											// found here too.
											case XMLQueryType.TableFields_AllReferences:
													return "/FMPReport/File//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File//Step[@id='35' and ./Table/@name=" + targetTOString + "]//Field[@name=" + targetFieldName.sanitizedXPath() + " and @map!='DoNotImport']";
											// Indexing-related references are Fields under any
											// Query or Sort element anywhere in the file, plus
											// those in the relationship graph.
											case XMLQueryType.TableFields_IndexingReferences:
                              return "/FMPReport/File//Query//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File//Sort//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "] | /FMPReport/File/RelationshipGraph//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
											// Any other query type falls back to the plain
											// name-and-table match across the whole file, without
											// the Step branch.
											default:
													return "/FMPReport/File//Field[@name=" + targetFieldName.sanitizedXPath() + " and @table=" + targetTOString + "]";
									}
								}

								/// <summary>
								/// Builds browser items for the call-statistics line whose idx
								/// equals lineNumber. It resolves the line's target string to a
								/// TargetMapLine by exact match on targetRaw, then converts that
								/// entry's nodes as Reference results with
								/// buildNewSearchResultsArrayFromNodeArray. It returns a one-item
								/// "nothing found" collection when the line, the map entry or its
								/// nodes are missing.
								/// </summary>
								internal ObservableCollection<BrowserItem> browserItemArrayForTCSLineNumber(int lineNumber)
								{
									// FindAll followed by FirstOrDefault keeps the first line in
									// list order when several share the same idx. It yields null
									// when none does.
									TopCallStatsLine aTCSLine = topCallStatsProvider.topCallStatsLines.FindAll(
												delegate(TopCallStatsLine obj)
												{ return obj.idx == lineNumber; }).FirstOrDefault();
									if (aTCSLine != null)
									{
												string theTarget = aTCSLine.target;
												// The target lookup is an exact, case-sensitive
												// string comparison, because string == in C#
												// compares ordinally.
												TargetMapLine aTargetMapLine = topCallStatsProvider.targetMapLines.FindAll(
															delegate (TargetMapLine obj)
															{ return obj.targetRaw == theTarget; }).FirstOrDefault();
												if (aTargetMapLine != null)
												{
															// Nodes come from the Values of targetNodes. An
															// empty set falls through to the nothing-found item
															// below.
															List<XmlNode> tmpNodeArray = aTargetMapLine.targetNodes.Values.ToList();
															if (tmpNodeArray.Count > 0)
															{
																		ObservableCollection<BrowserItem> retItemArray = buildNewSearchResultsArrayFromNodeArray(tmpNodeArray, XMLQueryType.Reference);
																		// The owning file name is read once from the first
																		// item's node with an absolute XPath and reused for
																		// all items. If that item has no node, fname stays
																		// null and null is what gets stored.
																		string fname = retItemArray[0].xmlNode?.xmlStringByXPath("/FMPReport/File/@name");
																		foreach (BrowserItem aBItem in retItemArray)
																		{
																					// Every returned item is tagged with the same file
																					// name under the AGGREGATE_FileName key.
																					aBItem.detailData["AGGREGATE_FileName"] = fname;
																		}
																		return retItemArray;
															}
												}
									}
												
									// Reached whenever any of the lookups above fails or finds no
									// nodes, so the caller always receives a non-empty collection.
									BrowserItem nothingFoundBItem = Toolbox.nothingFoundBrowserItem();
									nothingFoundBItem.name = "No Referenced FileMaker Pro Elements...";
									return new ObservableCollection<BrowserItem>() { nothingFoundBItem };
										}

								/// <summary>
								/// Returns a display label for a calculation node. The label is
								/// chosen from the name of its parent element (via SYTERIAParent)
								/// and, in many cases, from the parent's id attribute, the
								/// grandparent's id attribute or the names of ancestor elements.
								/// Checks run top to bottom and the first match wins, so their
								/// order settles overlapping cases. An unmatched parent name is
								/// returned unchanged, and a node without a parent yields
								/// "UNDEFINED".
								/// </summary>
								private string deriveCalculationType(System.Xml.XmlNode node)
								{
									System.Xml.XmlNode parent = node.SYTERIAParent();
									if (parent != null)
									{
													string aName = parent.Name;
													// Names in this switch map to a label regardless of
													// context. All comparisons here and below are
													// case-sensitive, which is why both Tooltip and
													// ToolTip are listed.
													switch (aName) {
															case "Tooltip":
																	return "Tooltip";
															case "ToolTip":
																	return "Tooltip";
															case "AccTitle":
																	return "Accessibility Title";
															case "AccHelp":
																	return "Accessibility Help";
															case "CustomFunction":
																	return "Custom Function";
															case "Install":
																	return "Install When";
															case "TitleCalc":
																	return "Title/Label";
															case "LabelCalc":
																	return "Label";
															case "HideCondition":
																	return "Hide Condition";
															case "PlaceholderText":
																	return "Placeholder Text";
															case "ObjectName":
																	return "Object Name";
															case "FilterCalc":
																	return "Portal Filter";
															case "ExternalObj":
																	return "URL";
															case "DistanceFromTop":
																	return "Window Distance From Top";
															case "DistanceFromLeft":
																	return "Window Distance From Left";
															case "Condition":
																	return "Conditional Formatting";
															case "ActiveSegmentCalc":
																	return "Active Segment";
															// Both spellings map to the same label.
															case "AccoutName":
															case "AccountName":
																	return "Account Name";
															case "Password":
																	return "Password";
															case "Interval":
																	return "Pause Interval";
															case "URL":
																	return "URL";
															case "WorkSheet":
																	return "Worksheet Name";
															// For these names the label is prefixed with the
															// grandparent element's name. For example, a MinCalc
															// whose parent is an element named Axis gives "Axis
															// MinCalc". With no grandparent the switch breaks,
															// and since no later check tests these names, the
															// raw name is returned at the end.
															case "MinCalc":
															case "MaxCalc":
															case "MidPointCalc":
															case "MajorTickIncrement":
															case "MinorTickIncrement":
															case "Scale":
																	string theParent = parent.SYTERIAParent()?.Name;
																	if (theParent != null) {
																			return theParent + " " + aName;
																	}
																	break;
															case "Field":
																	return "Calc Field Definition";
															case "Validation":
																	return "Field Validation Calc";
															case "AutoEnter":
																	return "Auto-Enter Calc Definition";
															case "DisplayNames":
																	return "Display Names Calc Definition";
													}
													// aStepId is the parent's own id attribute and
													// aParentStepId is the grandparent's. The checks
													// below use aStepId when the parent is itself a
													// Step, and aParentStepId when the parent is a child
													// element of a Step.
													string aStepId = parent.attributeStringForName("id");
													string aParentStepId = parent.SYTERIAParent()?.attributeStringForName("id");
													// A Text parent means "Title" only under a Title
													// element. Any other Text falls through to the later
													// "Query Text" label.
													if (aName == "Text") {
															if (parent.SYTERIAParent()?.Name == "Title") {
																	return "Title";
															}
													}
													if (aName == "Script") {
															if (parent.SYTERIAParent()?.Name == "Trigger") {
																	return "Script Trigger Parameter";
															}
													}
													if (aName == "Step" && aStepId == "1") {
															return "Script Parameter";
													}
													if (aName == "Step" && aStepId == "111") {
															return "URL";
													}
													if (aName == "Step" && aStepId == "76") {
															return "Set Field Source";
													}
													if (aName == "Step" && aStepId == "144") {
															return "PDF File Name";
													}
													// A PDFName element gets the same label as a Step
													// with id 144.
													if (aName == "PDFName") {
															return "PDF File Name";
													}
													if (aName == "Step" && aStepId == "3") {
															return "Window Name";
													}
													// These two checks compare LocalName, which ignores
													// any namespace prefix, while most other ancestor
													// checks compare Name, which includes it.
													if (aName == "SlidingWindowMessageCount") {
															if (parent.SYTERIAParent()?.LocalName == "LLMRequestWithTools") {
																	return "Message History Count";
															}
													}
													if (aName == "SlidingWindowVariableRepetition") {
															if (parent.SYTERIAParent()?.LocalName == "LLMRequestWithTools") {
																	return "Message History Variable Repetition";
															}
													}
													// A P element counts as a Javascript parameter under
													// either WebScriptParameters or Parameters.
													// Otherwise it falls through and "P" is returned.
													if (aName == "P") {
															if (parent.SYTERIAParent()?.LocalName == "WebScriptParameters") {
																	return "Javascript Parameter";
															}
													}
													if (aName == "P") {
															if (parent.SYTERIAParent()?.LocalName == "Parameters") {
																	return "Javascript Parameter";
															}
													}
													// These Name and Layout checks compare the parent's
													// own id. A Name under a grandparent step is handled
													// by the window checks further down.
													if (aName == "Name" && aStepId == "122") {
															return "Window Name";
													}
													if (aName == "Layout" && aStepId == "122") {
															return "Target Layout";
													}
													if (aName == "Name" && aStepId == "228") {
															return "Window Name";
													}
													if (aName == "Layout" && aStepId == "228") {
															return "Target Layout";
													}
													// Every Layout parent reaches this line, so any
													// Layout is labelled "Target Layout" here whatever
													// its step id.
													if (aName == "Layout") {
															return "Target Layout";
													}
													if (aName == "Object") {
															if (parent.SYTERIAParent()?.Name == "ParameterValues") {
																	return "Plugin Script Step Parameter";
															}
													}
													// Repetition labels depend on the grandparent step
													// id. For example, a Repetition inside a Step with
													// id "141" gives "Set Variable) Repetition". A
													// Repetition under any other step falls through to
													// the generic "Repetition" near the end.
													if (aName == "Repetition" && aParentStepId == "76") {
															return "Set Field: Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "145") {
															return "Go to Object) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "141") {
															return "Set Variable) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "167") {
															return "Refresh Object) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "131") {
															return "Insert File) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "17") {
															return "Go to Field) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "49") {
															return "Clear) Repetition";
													}
													if (aName == "Repetition" && aParentStepId == "132") {
															return "Export Field Contents) Repetition";
													}
													// Email parts require grandparent step id 63. Cc and
													// Bcc are upper-cased, so Cc becomes "Email CC".
													if (aName == "To" || aName == "Subject" || aName == "Message") {
															if (aParentStepId == "63") {
																	return "Email " + aName;
															}
													}
													if (aName == "Cc" || aName == "Bcc") {
															if (aParentStepId == "63") {
																	return "Email " + aName.ToUpper();
															}
													}
													if (aName == "SMTPNameDescription" && aParentStepId == "63") {
															return "SMTP Name Description";
													}
													if (aName == "SMTPEmailAddress" && aParentStepId == "63") {
															return "SMTP Email Address";
													}
													if (aName == "SMTPReplyAddress" && aParentStepId == "63") {
															return "SMTP Reply Address";
													}
													if (aName == "SMTPServer" && aParentStepId == "63") {
															return "SMTP Server";
													}
													if (aName == "SMTPPort" && aParentStepId == "63") {
															return "SMTP Port";
													}
													if (aName == "SMTPPassword" && aParentStepId == "63") {
															return "SMTP Password";
													}
													if (aName == "SMTPUserName" && aParentStepId == "63") {
															return "SMTP Username";
													}
													// Width, Height and Name under grandparent steps 74,
													// 121, 122, 123, 228 or 119 become "Window " plus
													// the name, for example "Window Height". Under step
													// 87 the prefix is "Dialog " instead.
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "74") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "121") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "122") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "123") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "228") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "119") {
																	return "Window " + aName;
															}
													}
													if (aName == "Width" || aName == "Height" || aName == "Name") {
															if (aParentStepId == "87") {
																	return "Dialog " + aName;
															}
													}
													// This branch tests the element three levels above
													// the parent. For a chain ChartSeries > A > B >
													// Value, the label is "A B Value". If either middle
													// name is null, the plain "Value" is returned.
													// Values outside a chart series go on to the step
													// 141 and 238 checks, and any others end up
													// returning "Value".
													if (aName == "Value") {
															if (parent.SYTERIAParent()?.SYTERIAParent()?.SYTERIAParent()?.Name == "ChartSeries") {
																	string grandparentName = parent.SYTERIAParent()?.SYTERIAParent()?.Name;
																	string parentName = parent.SYTERIAParent()?.Name;
																	if (grandparentName != null && parentName != null) {
																			return grandparentName + " " + parentName + " " + aName;
																	}
																	return aName ?? "";
															}
													}
													// Both labels here require grandparent step id 147.
													if (aName == "TargetName" && aParentStepId == "147") {
															return "Target Field Name";
													}
													if (aName == "Result" && aParentStepId == "147") {
															return "Set Field by Name Source";
													}
													if (aName == "Step" && aStepId == "68") {
															return "If Condition";
													}
													if (aName == "Step" && aStepId == "125") {
															return "Else If Condition";
													}
													if (aName == "Step" && aStepId == "72") {
															return "Loop Exit Condition";
													}
													if (aName == "Step" && aStepId == "116") {
															return "Next Serial Calc";
													}
													if (aName == "Step" && aStepId == "62") {
															return "Pause Duration";
													}
													if (aName == "Step" && aStepId == "99") {
															return "Portal Row Calc";
													}
													if (aName == "Step" && aStepId == "26") {
															return "Records to Omit";
													}
													if (aName == "Step" && aStepId == "150") {
															return "Quick-Find Criteria";
													}
													if (aName == "Step" && aStepId == "103") {
															return "Exit Script Result";
													}
													if (aName == "Step" && aStepId == "86") {
															return "Target Record/Request/Page";
													}
													if (aName == "Step" && aStepId == "164") {
															return "PSOS Parameter";
													}
													if (aName == "Step" && aStepId == "210") {
															return "PSOS Parameter";
													}
													// name, ScriptParameter and Calculated under a
													// CallbackScript get PSOS labels. A Calculated
													// anywhere else gets the general "Script Name by
													// Calculation" just below.
													if (aName == "name") {
															if (parent.SYTERIAParent()?.Name == "CallbackScript") {
																	return "PSOS Callback Script Parameter";
															}
													}
													if (aName == "ScriptParameter") {
															if (parent.SYTERIAParent()?.Name == "CallbackScript") {
																	return "PSOS Callback Script Parameter";
															}
													}
													if (aName == "Calculated") {
															if (parent.SYTERIAParent()?.Name == "CallbackScript") {
																	return "PSOS Callback Script Name by Calculation";
															}
													}
													if (aName == "Calculated") {
															return "Script Name by Calculation";
													}
													if (aName == "Step" && aStepId == "16") {
															return "Target Record/Request/Page";
													}
													if (aName == "Step" && aStepId == "77") {
															return "Calculated Result";
													}
													if (aName == "Step" && aStepId == "160") {
															return "URL";
													}
													if (aName == "Step" && aStepId == "91") {
															return "Replace with Calculation";
													}
													if (aName == "Step" && aStepId == "65") {
															return "Phone Number";
													}
													if (aName == "Step" && aStepId == "196") {
															return "File ID";
													}
													if (aName == "Step" && aStepId == "194") {
															return "File ID";
													}
													if (aName == "Step" && aStepId == "195") {
															return "File ID";
													}
													if (aName == "Step" && aStepId == "193") {
															return "File ID";
													}
													if (aName == "Step" && aStepId == "192") {
															return "File ID";
													}
													if (aName == "Step" && aStepId == "201") {
															return "Parameter";
													}
													if (aName == "Step" && aStepId == "139") {
															return "Source File Path";
													}
													if (aName == "Step" && aStepId == "203") {
															return "Data API Data";
													}
													if (aName == "Step" && aStepId == "148") {
															return "Script Parameter";
													}
													if (aName == "Step" && aStepId == "185") {
															return "Script Parameter";
													}
													if (aName == "Step" && aStepId == "67") {
															return "AppleScript Text";
													}
													if (aName == "Step" && aStepId == "243") {
															return "PDF Title (redundant)";
													}
													if (aName == "Step" && aStepId == "199") {
															return "New File Name";
													}
													if (aName == "Step" && aStepId == "96") {
															return "Window Name";
													}
													if (aName == "Step" && aStepId == "57") {
															return "Event";
													}
													if (aName == "Step" && aStepId == "211") {
															return "Flow URL";
													}
													if (aName == "Step" && aStepId == "66") {
															return "Text to Speak";
													}
													if (aName == "Step" && aStepId == "97") {
															return "Custom Zoom Level";
													}
													if (aName == "Step" && aStepId == "208") {
															return "Session Identifier";
													}
													if (aName == "Step" && aStepId == "200") {
															return "Custom Debug Info";
													}
													// A Count under grandparent step 193 is labelled
													// differently from every other Count.
													if (aName == "Count" && aParentStepId == "193") {
															return "Return Bytes";
													}
													if (aName == "Count") {
															return "Return Count";
													}
													if (aName == "NewName" && aParentStepId == "124") {
															return "New Window Name";
													}
													if (aName == "Value" && aParentStepId == "141") {
															return "Set Variable Source";
													}
													if (aName == "Layout" && aParentStepId == "6") {
															return "Target Layout";
													}
													if (aName == "Layout" && aParentStepId == "74") {
															return "Target Layout";
													}
													// Title and Message under grandparent step 87 get a
													// "Custom Dialog" prefix. A Message under step 63
													// has already returned earlier as "Email Message".
													if (aName == "Title" || aName == "Message") {
															if (aParentStepId == "87") {
																	return "Custom Dialog " + aName;
															}
													}
													if (aName == "Label") {
															if (parent.SYTERIAParent()?.Name == "InputField") {
																	return "Custom Dialog Input Label";
															}
													}
													// Button tests the id two levels above the parent,
													// one level higher than the Title and Message
													// checks.
													if (aName == "Button") {
															if (parent.SYTERIAParent()?.SYTERIAParent()?.attributeStringForName("id") == "87") {
																	return "Custom Dialog " + aName;
															}
													}
													if (aName == "StartPosition" && aParentStepId == "130") {
															return "Start Position";
													}
													if (aName == "EndPosition" && aParentStepId == "130") {
															return "End Position";
													}
													// This check requires id "3" two levels above the
													// parent, and a SpecifyJSONOptions child of that
													// same element with state "True". Otherwise a
													// JSONOptions under an SaXML element gets the second
													// label further down, and any other returns
													// "JSONOptions".
													if (aName == "JSONOptions") {
															if (parent.SYTERIAParent()?.SYTERIAParent()?.attributeStringForName("id") == "3") {
																	if (parent.SYTERIAParent()?.SYTERIAParent()?.xmlStringByXPath("./SpecifyJSONOptions/@state") == "True") {
																			return "JSON Options for SaXML";
																	}
															}
													}
													if (aName == "name") {
															if (parent.SYTERIAParent()?.Name == "Filter") {
																	return "File Insertion Filter";
															}
													}
													if (aName == "From") {
															if (parent.SYTERIAParent()?.Name == "PageRange") {
																	return "First Page Output";
															}
													}
													if (aName == "To") {
															if (parent.SYTERIAParent()?.Name == "PageRange") {
																	return "Last Page Output";
															}
													}
													if (aName == "NumberFrom") {
															if (parent.SYTERIAParent()?.Name == "Pages") {
																	return "Pages Numbered From";
															}
													}
													if (aName == "Username" || aName == "Password") {
															if (parent.SYTERIAParent()?.Name == "OdbcDataSource") {
																	return "ESS " + aName;
															}
													}
													// From here most checks test the parent name alone,
													// with no step context.
													if (aName == "Style") {
															return "Layout Calculation";
													}
													if (aName == "CanEntryCalc") {
															return "Browse/Find Entry Rule";
													}
													if (aName == "JSONOptions") {
															if (parent.SYTERIAParent()?.Name == "SaXML") {
																	return "Save a Copy as XML JSON Options";
															}
													}
													if (aName == "FunctionName") {
															return "Function Name";
													}
													if (aName == "OpenPassword") {
															return "PDF Open Password";
													}
													if (aName == "PlaybackPosition") {
															return "Playback Position";
													}
													if (aName == "StartOffset") {
															return "Start Offset";
													}
													if (aName == "EndOffset") {
															return "End Offset";
													}
													if (aName == "OldPassword") {
															return "Old Password";
													}
													if (aName == "NewPassword") {
															return "New Password";
													}
													if (aName == "AccessAPIKey") {
															return "Access API Key";
													}
													// A Name under an Action element reaches this check
													// only if no window or dialog check above matched
													// it.
													if (aName == "Name") {
															if (parent.SYTERIAParent()?.Name == "Action") {
																	return "Action Name";
															}
													}
													if (aName == "ReadMultiple") {
															return "Continuous Reading";
													}
													if (aName == "JSONOutput") {
															return "JSON Output";
													}
													if (aName == "InstanceId") {
															return "Persistent Data Instance ID";
													}
													if (aName == "Value" && aParentStepId == "238") {
															return "Persistent Data Value";
													}
													if (aName == "TemplateName") {
															return "Template Name";
													}
													if (aName == "FindRequestPrompt") {
															return "Find Request Prompt";
													}
													if (aName == "NaturalLanguagePrompt") {
															return "Natural Language Prompt";
													}
													if (aName == "SQLPrompt") {
															return "SQL Prompt";
													}
													if (aName == "RAGPrompt") {
															return "RAG Prompt";
													}
													if (aName == "RAGAccountName") {
															return "RAG Account Name";
													}
													if (aName == "AIAccountName") {
															return "AI Account Name";
													}
													if (aName == "SpaceID") {
															return "Space ID";
													}
													if (aName == "RAGSpaceTokensPerTextChunk") {
															return "Tokens Per Text Chunk";
													}
													if (aName == "RangeName") {
															return "Range Name";
													}
													if (aName == "ProximityUUID") {
															return "Proximity UUID";
													}
													if (aName == "MajorID") {
															return "MajorID";
													}
													if (aName == "MinorID") {
															return "Minor ID";
													}
													if (aName == "LLMTrainModelName") {
															return "LLM Model Name";
													}
													if (aName == "XMLCalc") {
															return "XML";
													}
													if (aName == "XSLCalc") {
															return "XSL";
													}
													if (aName == "ControlPassword") {
															return "Edit/Print Password";
													}
													if (aName == "QueryCalc") {
															return "SQL Query";
													}
													if (aName == "FineTuneBaseModelName") {
															return "Base Model Name";
													}
													if (aName == "Parameters") {
															return "Parameters";
													}
													if (aName == "UserPrompt") {
															return "User Prompt";
													}
													if (aName == "ToolDefinitions") {
															return "Tool Definitions";
													}
													if (aName == "DialogTitle") {
															return "Dialog Title";
													}
													if (aName == "DefaultLocation") {
															return "Default Location";
													}
													if (aName == "RowList") {
															return "Row List";
													}
													if (aName == "InputText") {
															return "Input Text";
													}
													if (aName == "MaxDuration") {
															return "Max Duration";
													}
													if (aName == "CURLOptions") {
															return "CURL Options";
													}
													if (aName == "PromptMessage") {
															return "Prompt";
													}
													if (aName == "FindCalc") {
															return "Find Calculation";
													}
													if (aName == "ReplaceCalc") {
															return "Replace Calculation";
													}
													if (aName == "LLMTrainModelParameters") {
															return "Parameters";
													}
													if (aName == "LLMEmbeddingModel") {
															return "LLM Embedding Model";
													}
													if (aName == "Image") {
															return "Image";
													}
													if (aName == "Threshold") {
															return "Cosine Similarity";
													}
													if (aName == "Text") {
															return "Query Text";
													}
													if (aName == "File") {
															return "Vector Data";
													}
													if (aName == "OptionsName") {
															return "Options JSON Data";
													}
													if (aName == "ByDDL") {
															return "DDL Data";
													}
													if (aName == "TablesName") {
															return "Table Name(s)";
													}
													if (aName == "ErrorCode") {
															return "Error Code";
													}
													if (aName == "ErrorMessage") {
															return "Error Message";
													}
													if (aName == "SystemPrompt") {
															return "System Prompt";
													}
													if (aName == "AssistantPrompt") {
															return "Assistant Prompt";
													}
													// OAuth elements are mapped by name alone, unlike
													// the SMTP elements, which require grandparent step
													// 63.
													if (aName == "OAuthNameDescription") {
															return "OAuth Name Description";
													}
													if (aName == "OAuthEmailAddress") {
															return "OAuth Email Address";
													}
													if (aName == "OAuthReplyAddress") {
															return "OAuth Reply Address";
													}
													if (aName == "OAuthUserID") {
															return "OAuth User ID";
													}
													if (aName == "OAuthAccountEmail") {
															return "OAuth Account Email";
													}
													if (aName == "OAuthPrivateKey") {
															return "OAuth Private Key";
													}
													if (aName == "OAuthPrincipalName") {
															return "OAuth Principal Name";
													}
													if (aName == "OAuthTenantID") {
															return "OAuth Tenant ID";
													}
													if (aName == "OAuthClientID") {
															return "OAuth Client ID";
													}
													if (aName == "OAuthClientSecret") {
															return "OAuth Client Secret";
													}
													if (aName == "MessageCalculation") {
															return "Validation Message";
													}
													if (aName == "Auth") {
															return "App ID";
													}
													if (aName == "JSONData") {
															return "JSON Data";
													}
													if (aName == "position") {
															return "Data File Position";
													}
													if (aName == "FileName") {
															return "AI Call Logging File Name";
													}
													// Both capitalizations land here only when no
													// step-specific Repetition label matched above.
													if (aName == "Repetition" || aName == "repetition") {
															return "Repetition";
													}
													// Unrecognized parent names come back as their raw
													// XML element name.
													return aName;
									}
									return "UNDEFINED";
								}

								/// <summary>
								/// Collects reference nodes for one field of one base table within
								/// a single loaded file. It runs the query built for queryType once
								/// per table occurrence of the base table and merges the results.
								/// With no occurrences, or no loaded document, it returns an empty
								/// list.
								/// </summary>
								private List<XmlNode> fieldReferencesForSingleLocalFile(XMLFileData currentFile, string targetFieldName, string targetBaseTableName, string targetSourceFileName, XMLQueryType queryType)
								{
									Trace.WriteLine("   fieldReferencesForSingleLocalFile: " + currentFile.fileName);
									List<XmlNode> retNodes = new List<XmlNode>();
									string fileName = currentFile.fileName;
									// Occurrence names are looked up by base table name, with the
									// second argument passed exactly as shown.
									List<string> toNames = currentFile.tableOccurrenceRelationshipMap.namesOfTOsForBaseTableNameAndFileReferenceName(targetBaseTableName, "");
									if (toNames.Count != 0)
									{
												foreach (string aTOName in toNames)
												{
															// Each occurrence name is sanitized here, because
															// getQueryForFieldReferences inserts the occurrence
															// string without sanitizing it.
															string sanitizedTOName = aTOName.sanitizedXPath() ?? "";
															// The document check sits inside the loop, so when
															// the document is null every iteration is skipped
															// and the result stays empty.
															XmlDocument theDocument = currentFile.xmlDocument;
															if (theDocument != null)
															{
																		// Queries run from the document node itself, so the
																		// absolute paths in the query strings resolve from
																		// the report root.
																		XmlNode contextNode = theDocument;
																		string query = getQueryForFieldReferences(queryType, targetFieldName, sanitizedTOName);
																		List<XmlNode> foundNodes = contextNode.nodeArrayForPath(query);
																		// Field and all-reference searches also pick up
																		// Field elements nested inside the base table's own
																		// field definitions that carry no table attribute.
																		// These are matched by base table and field name
																		// rather than by occurrence, so this extra query is
																		// the same for every occurrence in the loop.
																		if (queryType == XMLQueryType.TableFields_FieldReferences || queryType == XMLQueryType.TableFields_AllReferences)
																		{
																					foundNodes = foundNodes.Merge(contextNode.nodeArrayForPath("/FMPReport/File/BaseTableCatalog/BaseTable[@name=" + targetBaseTableName.sanitizedXPath() + "]/FieldCatalog/Field//Field[@name=" + targetFieldName.sanitizedXPath() + " and not(@table)]"));
																		}
																		// Each occurrence's results are combined into
																		// retNodes with Merge.
																		retNodes = retNodes.Merge(foundNodes);
																		// Logs the per-occurrence count together with the
																		// exact query, which helps relate a count to the
																		// XPath that produced it.
																		Trace.WriteLine(string.Format("   --- in file {0} found {1} reference nodes {2} {3}", fileName, foundNodes.Count, DisplayArrows.BasicRight, query));
															}
												}
									}
									return retNodes;
								}
    }
}
