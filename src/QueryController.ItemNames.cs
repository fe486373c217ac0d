/*
 * Builds the short display label for one browser table row from an XML node of the loaded document
 * and the query type it was found under. A single switch on the query type picks which attributes,
 * child paths or ancestor values to read and how to format them, from plain names like
 * "Table::Field" to summaries of layout objects that count children, test flag bits or measure
 * bounds. Several query types share one case body, and two types without their own case fall to a
 * default that returns the node's name attribute. No state is shared between calls; each call
 * reads only the node passed in and returns the finished string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriTia
{
    /// <summary>
    /// Handle queries made programmatically against the loaded fmp12.xml Document.
    /// </summary>
    public partial class QueryController
    {
        /// <summary>
        /// Create a name suitable for inclusion in a Browser Table Row from a specified XMLNode and a specified code.
        /// </summary>
        /// <param name="node">The node</param>
        /// <param name="theCode">The code</param>
        /// <returns>A constructed name (or blank if invalid)</returns>
        public string generateNameFromNodeAndCode(System.Xml.XmlNode node, XMLQueryType theCode)
        {
            // Starts empty and stays empty only if the chosen case reads nothing; every case
            // assigns it before the single return at the end.
            string theName = "";

            // Each case builds one label format; cases stacked with no body between them share the
            // body of the last one.
            switch ((XMLQueryType)theCode)
            {
                // Joins the table and name attributes, so a node with table "Contacts" and name
                // "Email" gives "Contacts::Email".
                case XMLQueryType.FieldReference:
                    {
                        string theFieldName = node.attributeStringForName("name");
                        theName = node.attributeStringForName("table") + "::" + theFieldName;
                        break;
                    }
                // A file reference is labelled by its name attribute alone.
                case XMLQueryType.FileReference:
                    {
                        string theFilename = node.attributeStringForName("name");
                        theName = theFilename;
                        break;
                    }
                // Appends the id attribute so scripts with equal names stay distinct, e.g. name
                // "Startup" and id "12" give "Startup (#12)".
                case XMLQueryType.ScriptReference:
                    {
                        string theScriptName = node.attributeStringForName("name");
                        string theScriptStringID = node.attributeStringForName("id");
                        theName = theScriptName + " (#" + theScriptStringID + ")";
                        break;
                    }
                // All three relationship types read the same two table nodes and differ only in
                // which side of the arrow each name goes.
                case XMLQueryType.Relationship:
                case XMLQueryType.RelationshipA:
                case XMLQueryType.RelationshipB:
                    {
                        // Examine relationship names
                        System.Xml.XmlNode leftNode = null;
                        System.Xml.XmlNode rightNode = null;

                        // The LeftTable and RightTable children are gathered together and sorted
                        // by their name attribute, so leftNode is the alphabetically first table,
                        // not necessarily the LeftTable element; LeftTable "Orders" and RightTable
                        // "Customers" give leftNode "Customers".
                        var nodeArr = node.nodeArrayForPath("./LeftTable | ./RightTable").OrderBy((System.Xml.XmlNode obj) => { return obj.attributeStringForName("name"); }).ToList();
                        // The count checks let a relationship with one or no table child still
                        // produce a label, with the missing side's name left as "".
                        leftNode = nodeArr.Count > 0 ? nodeArr[0] : null;
                        rightNode = nodeArr.Count > 1 ? nodeArr[1] : null;

                        string leftTableName = "";
                        if (leftNode != null)
                        {
                            leftTableName = ((System.Xml.XmlNode)leftNode).attributeStringForName("name");
                        }
                        string rightTableName = "";
                        if (rightNode != null)
                        {
                            rightTableName = ((System.Xml.XmlNode)rightNode).attributeStringForName("name");
                        }

                        // Relationship and RelationshipA put the sorted-first table on the left;
                        // RelationshipB swaps them, so the example above reads "Customers", the
                        // DisplayArrows.BasicRight arrow, "Orders" for A and the reverse for B.
                        switch ((XMLQueryType)theCode)
                        {
                            case XMLQueryType.Relationship:
                            case XMLQueryType.RelationshipA:
                                theName = leftTableName + " " + DisplayArrows.BasicRight + " " + rightTableName;
                                break;
                            case XMLQueryType.RelationshipB:
                                theName = rightTableName + " " + DisplayArrows.BasicRight + " " + leftTableName;
                                break;
                            default:
                                theName = string.Format("ERROR IN buildBrowserItemNameForNode WHEN HANDLING {0}", (XMLQueryType)theCode);
                                break;
                        }
                        break;
                    }
                // A predicate is labelled as two Table::Field operands around the join operator
                // character.
                case XMLQueryType.Predicate:
                    {
                        // Examine fields refered to by predicates
                        System.Xml.XmlNode leftNode = null;
                        System.Xml.XmlNode rightNode = null;

                        // As with relationships, both Field nodes are sorted, here by their table
                        // attribute, so the displayed left operand is the one whose table sorts
                        // first.
                        var nodeArr = node.nodeArrayForPath("./LeftField/Field | ./RightField/Field").OrderBy((System.Xml.XmlNode obj) => { return obj.attributeStringForName("table"); }).ToList();
                        // Missing Field nodes leave their table and field names as "", which still
                        // yields a label of the form "::".
                        leftNode = nodeArr.Count >0 ? nodeArr[0] : null;
                        rightNode = nodeArr.Count > 1 ? nodeArr[1] : null;

                        string leftTableName = "";
                        string leftFieldName = "";
                        if (leftNode != null)
                        {
                            leftTableName = ((System.Xml.XmlNode)leftNode).attributeStringForName("table");
                            leftFieldName = ((System.Xml.XmlNode)leftNode).attributeStringForName("name");
                        }
                        string rightTableName = "";
                        string rightFieldName = "";
                        if (rightNode != null)
                        {
                            rightTableName = ((System.Xml.XmlNode)rightNode).attributeStringForName("table");
                            rightFieldName = ((System.Xml.XmlNode)rightNode).attributeStringForName("name");
                        }

                        // isEQ records whether sorting moved the RightField ahead: it is false
                        // when the LeftField's table is still first and true otherwise; LeftField
                        // table "Orders" with RightField table "Customers" sorts "Customers"
                        // first, so isEQ is true.
                        string localTableOccurrences = node.xmlStringByXPath("./LeftField/Field/@table");
                        bool isEQ = localTableOccurrences == leftTableName ? false : true;
                        // The join type attribute and the isEQ flag both go to the converter,
                        // which gives the operator character placed between the operands.
                        string joinCondition = FileMakerSpecificLogicData.convertJoinConditionStringToCharacter(node.attributeStringForName("type"), isEQ);

                        // Example: "Customers::ID", the converted operator, then
                        // "Orders::CustomerID", separated by single spaces.
                        theName = leftTableName + "::" + leftFieldName + " " + joinCondition + " " + rightTableName + "::" + rightFieldName;
                        break;
                    }
                // Both authorization directions show the filenames attribute unchanged.
                case XMLQueryType.InboundAuthorization:
                case XMLQueryType.OutboundAuthorization:
                    {
                        string filenames = node.xmlStringByXPath("./@filenames");
                        theName = filenames;
                        break;
                    }
                // Formatted the same way as FieldReference, table then name joined by "::".
                case XMLQueryType.TableField_Reference:
                    {
                        string theFieldName = node.attributeStringForName("name");
                        theName = node.attributeStringForName("table") + "::" + theFieldName;
                        break;
                    }
                // Menu item naming is handed wholly to FileMakerSpecificLogicData.
                case XMLQueryType.MenuItem:
                    {
                        theName = FileMakerSpecificLogicData.nameOfMenuItemNode(node);
                        break;
                    }
                // A custom menu shows its name attribute as its title.
                case XMLQueryType.CustomMenu:
                    {
                        string theMenuTitle = node.attributeStringForName("name");
                        theName = theMenuTitle;
                        break;
                    }
                // An option reference can point at different element kinds, so the element name
                // chooses the wording of the label.
                case XMLQueryType.OptionReference:
                    {
                        switch (node.Name)
                        {
                            case "CustomMenuSet":
                                {
                                    // A menu set element gives "Default Custom Menu Set: "
                                    // followed by its name attribute.
                                    string name = node.xmlStringByXPath("./ @name");
                                    theName = "Default Custom Menu Set: " + name;
                                    break;
                                }
                            case "Script":
                                {
                                    // The parent element's name identifies which window trigger
                                    // holds this script, giving "File Option: Window Trigger: "
                                    // plus the parent name, ": " and the script name.
                                    string nodeType = node.xmlStringByXPath("./../ name()");
                                    string name = node.xmlStringByXPath("./ @name");
                                    theName = "File Option: Window Trigger: " + nodeType + ": " + name;
                                    break;
                                }
                            // Any other element kind is shown as a plain file option with its name
                            // attribute.
                            default:

                                string theFileOption = node.attributeStringForName("name");
                                theName = "File Option: " + theFileOption;
                                break;
                        }
                        break;
                    }
                // A generic reference is labelled by the nearest element, itself or an ancestor,
                // that carries a non-empty name attribute.
                case XMLQueryType.Reference:
                    {
                        string name = "";
                        // The XPath axis returns the chain root first; reversing it puts the node
                        // itself first, so the loop stops at the closest named element.
                        List<System.Xml.XmlNode> nodeChain = node.nodeArrayForPath("ancestor-or-self::*");
                        nodeChain.Reverse();
                        foreach (System.Xml.XmlNode parentNode in nodeChain)
                        {
                            if (parentNode.xmlStringByXPath("./@name") != "")
                            {
                                // The label joins that element's tag and its name, e.g. a Field
                                // element named "Total" gives "REFERENCE: Field: Total".
                                name = parentNode.Name + ": " + parentNode.xmlStringByXPath("./ @name");
                                break;
                            }
                        }

                        // If no element in the chain has a name, name is still "" and the label is
                        // just "REFERENCE: ".
                        theName = "REFERENCE: " + name;
                        break;
                    }
                // File-level window triggers show the trigger element's own tag, the arrow, and
                // the name of its Script child.
                case XMLQueryType.onFirstWindowOpenReference:
                case XMLQueryType.onLastWindowCloseReference:
                case XMLQueryType.onWindowOpenReference:
                case XMLQueryType.onWindowCloseReference:
                case XMLQueryType.onFileAVPlayerChangeReference:
                case XMLQueryType.onWindowTransactionReference:
                    {
                        string ofName = node.Name;
                        string script = node.xmlStringByXPath("Script/@name");
                        // returnlessString runs before Trim, so the script name is flattened
                        // before surrounding spaces are removed.
                        theName = ofName + " " + DisplayArrows.BasicRight + " " + script.returnlessString().Trim();
                        break;
                    }
                // Layout and layout object triggers use the event attribute and the TriggerText
                // child instead of a Script element.
                case XMLQueryType.LayoutTrigger:
                case XMLQueryType.LayoutObjectTrigger:
                    {
                        string eventName = node.xmlStringByXPath("./@event");
                        string script = node.xmlStringByXPath("./TriggerText");
                        theName = eventName + " " + DisplayArrows.BasicRight + " " + script.returnlessString().Trim();
                        break;
                    }
                // A layout's table occurrence is shown by its table attribute.
                case XMLQueryType.LayoutTableOccurrence:
                    {
                        string tableName = node.xmlStringByXPath("./@table");
                        theName = tableName;
                        break;
                    }
                case XMLQueryType.LayoutObjectText:
                    {
                        // A text object's label is every Data run under the text object's style
                        // vector, joined with no separator and passed through returnlessString,
                        // e.g. runs "Due" and " Date" give Text ("Due Date").
                        string str = node.nodeArrayForPath("./TextObj/CharacterStyleVector/Style/Data").ConvertAll(new Converter<System.Xml.XmlNode, String>((System.Xml.XmlNode obj) => { return obj.InnerText; })).joinWithSeparator("").returnlessString();
                        theName = "Text (\"" + str + "\")";
                        break;
                    }
                case XMLQueryType.LayoutObjectField:
                    {
                        // The field shown comes from the DDRInfo Field child, formatted as
                        // Table::Field inside quotes.
                        string tableName = node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@table");
                        string fieldName = node.xmlStringByXPath("./FieldObj/DDRInfo/Field/@name");
                        theName = "Field (\"" + tableName + "::" + fieldName + "\")";
                        break;
                    }
                case XMLQueryType.LayoutObjectPortal:
                    {
                        // Both names are trimmed so stray whitespace does not make them compare
                        // unequal.
                        string portalTOName = node.xmlStringByXPath("./PortalObj/TableAliasKey").Trim();
                        string layoutTOName = node.xmlStringByXPath("ancestor::Layout/Table/@name").Trim();
                        // A portal whose table alias matches the layout's own table is shown as
                        // "Current Found Set"; otherwise its alias is quoted, e.g. "Portal
                        // (\"Lines\")".
                        string portalAspect = (portalTOName == layoutTOName) ? "Current Found Set" : ("\"" + portalTOName + "\"");
                        theName = "Portal (" + portalAspect + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectButtonBar:
                    {
                        // An absent flags attribute becomes "0"; if the text is not an integer,
                        // TryParse sets the buffer to 0, so the bar then counts as horizontal.
                        string buttonBarFlags = node.xmlStringByXPath("./ButtonBarObj/@flags") == "" ? "0" : node.xmlStringByXPath("./ButtonBarObj/@flags");
                        // Each Object child of the button bar is counted as one segment.
                        var buttonSegments = node.nodeArrayForPath("./ButtonBarObj/Object");

                        int binaryNumericBuffer = 0;
                        Int32.TryParse(buttonBarFlags, out binaryNumericBuffer); // Decimal version of bin flags

                        // Bit 0x1 chooses the orientation: flags "3" give 3 & 1 = 1, Vertical;
                        // flags "2" give 0, Horizontal.
                        string displayOrientation = ((binaryNumericBuffer & Convert.ToInt32("0x0001", 16)) == 1) ? "Vertical" : "Horizontal";

                        theName = String.Format("Button Bar ({0} w/ {1} segments)", displayOrientation, buttonSegments.Count);
                        break;
                    }
                case XMLQueryType.LayoutObjectSlideControl:
                    {
                        // The missing attribute again becomes "0", so wasParsed is false only when
                        // the attribute holds text that is not an integer.
                        string flags = node.xmlStringByXPath("./SlideControlObj/@slideFlagSet") == "" ? "0" : node.xmlStringByXPath("./SlideControlObj/@slideFlagSet");
                        // Each Object child of the slide control counts as one panel.
                        var nodes = node.nodeArrayForPath("./SlideControlObj/Object");

                        int binaryNumericBuffer = 0;
                        var wasParsed = Int32.TryParse(flags, out binaryNumericBuffer); // Decimal version of bin flags

                        if (wasParsed)
                        {
                            // Bit 0x1 set hides the dots and bit 0x2 set disables swipe; flags "2"
                            // with three panels give "Slide Control (3 panels, dots shown, no
                            // swipe gestures)".
                            string showDots = ((binaryNumericBuffer & Convert.ToInt32("0x0001", 16)) > 0) ? "no dots" : "dots shown";
                            string hasSwipe = ((binaryNumericBuffer & Convert.ToInt32("0x0002", 16)) > 0) ? "no swipe gestures" : "swipe enabled";
                            theName = String.Format("Slide Control ({0} panels, {1}, {2})", nodes.Count, showDots, hasSwipe);
                        }
                        else
                        {
                            // Unparsable flags leave only the panel count in the label.
                            theName = String.Format("Slide Control ({0} panels)", nodes.Count);
                        }
                        break;
                    }
                case XMLQueryType.LayoutObjectSlidePanel:
                    {
                        // The panel's position is found among the Object siblings under its parent
                        // by reference equality; the zero-based index is shown plus one, so the
                        // third of four siblings reads "#3 of 4".
                        var nodes = node.nodeArrayForPath("../Object");
                        int panelPlace = nodes.FindIndex((System.Xml.XmlNode x) => x == node);
                        // FindIndex returns -1 when the node is not among those siblings, and the
                        // label then marks the position as indeterminate.
                        if (panelPlace != -1)
                        {
                            theName = String.Format("Slide Panel (#{0} of {1})", (panelPlace + 1), nodes.Count);
                        }
                        else
                        {
                            theName = String.Format("Slide Panel (#[INDETERMINATE] of {0})", nodes.Count);
                        }
                        break;
                    }
                case XMLQueryType.LayoutObjectTabControl:
                    {
                        // A tab control reports how many Object children it holds as its tab
                        // count.
                        var nodes = node.nodeArrayForPath("./TabControlObj/Object");
                        theName = String.Format("Tab Control ({0} tabs)", nodes.Count);
                        break;
                    }
                case XMLQueryType.LayoutObjectTabPanel:
                    {
                        // Tab panels are positioned among their siblings the same way as slide
                        // panels.
                        var nodes = node.nodeArrayForPath("../Object");
                        int panelPlace = nodes.FindIndex((System.Xml.XmlNode x) => x == node);

                        string title = node.xmlStringByXPath("./TitleCalc/Calculation").returnlessString().Trim();
                        string text = node.nodeArrayForPath("./TextObj/CharacterStyleVector/Style/Data").ConvertAll(new Converter<System.Xml.XmlNode, String>((System.Xml.XmlNode obj) => { return obj.GetValue(); })).joinWithSeparator("").returnlessString();

                        if (panelPlace != -1)
                        {
                            // The panel's TitleCalc calculation is preferred; only when it is
                            // empty are the joined text runs shown instead.
                            theName = String.Format("Tab Panel (#{0} of {1} - {2})", (panelPlace + 1), nodes.Count, (title == "" ? text : title));
                        }
                        else
                        {
                            theName = String.Format("Tab Panel (#[INDETERMINATE] of {0} - {1})", nodes.Count, (title == "" ? text : title));
                        }

                        break;
                    }
                case XMLQueryType.LayoutObjectPopoverButton:
                    {
                        // A popover button with no text runs is shown as "[UNTITLED]".
                        string text = node.nodeArrayForPath("./TextObj/CharacterStyleVector/Style/Data").ConvertAll(new Converter<System.Xml.XmlNode, String>((System.Xml.XmlNode obj) => { return obj.GetValue(); })).joinWithSeparator("").returnlessString();
                        theName = "Popover Button (" + ((text == "") ? "[UNTITLED]" : text) + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectPopover:
                    {
                        // As with tab panels, the title calculation wins and the text runs are the
                        // fallback.
                        string title = node.xmlStringByXPath("./TitleCalc/Calculation").returnlessString().Trim();
                        string text = node.nodeArrayForPath("./TextObj/CharacterStyleVector/Style/Data").ConvertAll(new Converter<System.Xml.XmlNode, String>((System.Xml.XmlNode obj) => { return obj.GetValue(); })).joinWithSeparator("").returnlessString();
                        theName = "Popover (" + ((title == "") ? text : title) + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectGroupButton:
                    {
                        // Each Object child of the group is counted; the step text, if present, is
                        // shown after "Action: " with a trailing space, otherwise "no action".
                        var objects = node.nodeArrayForPath("./GroupButtonObj/Object");
                        string stepText = node.xmlStringByXPath("./GroupButtonObj/Step/StepText").returnlessString().Trim();
                        theName = String.Format("Group/Button ({0} grouped objects, {1})", objects.Count, (stepText == "" ? "no action" : "Action: " + stepText + " "));
                        break;
                    }
                case XMLQueryType.LayoutObjectButtonObj:
                    {
                        // A button's label can come from three sources, read up front so the
                        // priority chain below can choose among them.
                        string buttonNameCalc = node.xmlStringByXPath("./ButtonObj/LabelCalc/Calculation").returnlessString().Trim();
                        string buttonNameLiteral = node.nodeArrayForPath("./TextObj/CharacterStyleVector/Style/Data").ConvertAll(new Converter<System.Xml.XmlNode, String>((System.Xml.XmlNode obj) => { return obj.GetValue(); })).joinWithSeparator("").returnlessString();

                        string stepText = node.xmlStringByXPath("./ButtonObj/Step/StepText").returnlessString().Trim();

                        string nameResult;

                        string theButtonTitle = buttonNameCalc != "" ? buttonNameCalc : buttonNameLiteral;

                        string theButtonIconName = node.xmlStringByXPath("./ButtonObj/Image/Name");
                        string theButtonIconNameAlt = node.xmlStringByXPath("./ButtonObj/Image/@name");
                        // The Image element's name attribute is preferred over the text of its
                        // Name child.
                        string theButtonIconProperName = theButtonIconNameAlt != "" ? theButtonIconNameAlt : theButtonIconName;

                        string theButtonTitleAlt = node.xmlStringByXPath("./LabelCalc/Calculation").returnlessString().Trim();

                        // Priority: LabelCalc under ButtonObj, then the joined text runs, then a
                        // LabelCalc directly under the node; if all three are empty the title
                        // stays "".
                        theButtonTitle = "";
                        if (buttonNameCalc != "")
                        {
                            theButtonTitle = buttonNameCalc;
                        }
                        else if (buttonNameLiteral != "")
                        {
                            theButtonTitle = buttonNameLiteral;
                        }
                        else if (theButtonTitleAlt != "")
                        {
                            theButtonTitle = theButtonTitleAlt;
                        }
                        else
                        {
                            theButtonTitle = "";
                        }

                        // Each phrase ends with ", " so the action text can follow; title "Save",
                        // no icon and step text "Commit Records" give "Button (Label: Save,
                        // Action: Commit Records)".
                        nameResult = "";
                        if (theButtonTitle == "" && theButtonIconProperName == "")
                        {
                            nameResult = "No label or icon, ";
                        }
                        else if (theButtonTitle != "" && theButtonIconProperName != "")
                        {
                            nameResult = "Label: " + theButtonTitle + ", Icon: " + theButtonIconProperName + ", ";
                        }
                        else if (theButtonTitle != "")
                        {
                            nameResult = "Label: " + theButtonTitle + ", ";
                        }
                        else if (theButtonIconProperName != "")
                        {
                            nameResult = "[No label] Icon: " + theButtonIconProperName + ", ";
                        }
                        else
                        {
                            nameResult = "[WEIRD EDGE CASE]";
                        }

                        theName = "Button (" + nameResult + (stepText == "" ? "no action" : "Action: " + stepText) + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectGraphic:
                    {
                        // A graphic is shown by its image's name attribute.
                        string theImageName = node.xmlStringByXPath("./GraphicObj/Image/@name");
                        theName = "Graphic (" + theImageName + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectWebViewer:
                    {
                        // A web viewer is shown by its calculation text, flattened and trimmed.
                        string theCalculation = node.xmlStringByXPath("./ExternalObj/Calculation").returnlessString().Trim();

                        theName = "Web Viewer (" + theCalculation + ")";
                        break;
                    }
                case XMLQueryType.LayoutObjectChart:
                    {
                        // A chart is shown by its title calculation, flattened and trimmed.
                        string theChartCalc = node.xmlStringByXPath("./ExternalObj/Title/Text/Calculation").returnlessString().Trim();
                        theName = "Chart (" + theChartCalc + ")";
                        break;
                    }
                // A line is classed by comparing its bounds: matching top and bottom strings mean
                // horizontal, matching left and right mean vertical, anything else diagonal.
                case XMLQueryType.LayoutObjectLine:
                    {
                        string theShapeType = "";
                        double theLengthOrHeight = 0;
                        // The raw attribute strings are compared, not parsed numbers, so "10" and
                        // "10.0" count as different.
                        if ((node.xmlStringByXPath("./Bounds/@top") == node.xmlStringByXPath("./Bounds/@bottom")))
                        {
                            // Horizontal
                            theShapeType = "Horizontal";
                            // Horizontal length is right minus left, rounded to a whole number by
                            // Math.Round, which by default rounds halves to even: 130.5 - 10 =
                            // 120.5 gives 120.
                            theLengthOrHeight = Math.Round(node.xmlStringByXPath("./Bounds/@right").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@left").TryParseDoubleOrZero());
                        }
                        else if ((node.xmlStringByXPath("./Bounds/@left") == node.xmlStringByXPath("./Bounds/@right")))
                        {
                            // Vertical
                            theShapeType = "Vertical";
                            // Vertical length is bottom minus top, rounded the same way.
                            theLengthOrHeight = Math.Round(node.xmlStringByXPath("./Bounds/@bottom").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@top").TryParseDoubleOrZero());
                        }
                        else
                        {
                            // Diagonal - Should be square root of a sum of squares.
                            theShapeType = "Diagonal";
                            // The diagonal length is the hypotenuse of the height and width
                            // differences: a 30 by 40 box gives 50.
                            double preRound = Math.Sqrt(Math.Pow((node.xmlStringByXPath("./Bounds/@bottom").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@top").TryParseDoubleOrZero()), 2) + Math.Pow((node.xmlStringByXPath("./Bounds/@right").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@left").TryParseDoubleOrZero()), 2));
                            // Multiplying by ten before rounding keeps one decimal place, so
                            // 1.4142 gives 14.142, then 14, then 1.4.
                            theLengthOrHeight = Math.Round(10.0f * preRound) / 10.0f;
                        }

                        // The thickness is the text scanString extracts from LocalCSS between
                        // "border-top-width: " and "pt;"; "border-top-width: 2pt;" gives "2".
                        string theBorderThickness = node.xmlStringByXPath("./Styles/LocalCSS").scanString("border-top-width: ", "pt;");

                        // An empty thickness is shown as "1pt"; example "Line-Horizontal (2pt
                        // thick & 120 long)".
                        theName = string.Format("Line-{0} ({1} thick & {2} long)", theShapeType, theBorderThickness == "" ? "1pt" : theBorderThickness + "pt", theLengthOrHeight);

                        break;
                    }
                case XMLQueryType.LayoutObjectOval:
                    {
                        string theShapeType = "";
                        // Width and height come from the bounds; equal sides give Circle, a taller
                        // shape Vertical and a wider one Horizontal, so 50 wide by 80 tall is
                        // "Oval-Vertical".
                        double theWidth = node.xmlStringByXPath("./Bounds/@right").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@left").TryParseDoubleOrZero();
                        double theHeight = node.xmlStringByXPath("./Bounds/@bottom").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@top").TryParseDoubleOrZero();
                        if (theWidth == theHeight)
                        {
                            // Circle
                            theShapeType = "Circle";
                        }
                        else if (theHeight > theWidth)
                        {
                            // Vertical
                            theShapeType = "Vertical";
                        }
                        else
                        {
                            // Horizontal
                            theShapeType = "Horizontal";
                        }

                        // The same border scan as for lines, with "1pt" shown when nothing is
                        // found.
                        string theBorderThickness = node.xmlStringByXPath("./Styles/LocalCSS").scanString("border-top-width: ", "pt;");
                        theName = "Oval-" + theShapeType + " (" + (theBorderThickness == "" ? "1pt" : theBorderThickness + "pt") + " thick )";
                        break;
                    }
                case XMLQueryType.LayoutObjectRect:
                    {
                        string theShapeType = "";
                        // Classified like the oval, with equal sides named Square.
                        double theWidth = node.xmlStringByXPath("./Bounds/@right").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@left").TryParseDoubleOrZero();
                        double theHeight = node.xmlStringByXPath("./Bounds/@bottom").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@top").TryParseDoubleOrZero();
                        if (theWidth == theHeight)
                        {
                            // Square
                            theShapeType = "Square";
                        }
                        else if (theHeight > theWidth)
                        {
                            // Vertical
                            theShapeType = "Vertical";
                        }
                        else
                        {
                            // Horizontal
                            theShapeType = "Horizontal";
                        }

                        // The same border scan and "1pt" default as the other shapes.
                        string theBorderThickness = node.xmlStringByXPath("./Styles/LocalCSS").scanString("border-top-width: ", "pt;");
                        theName = "Rectangle-" + theShapeType + " (" + (theBorderThickness == "" ? "1pt" : theBorderThickness + "pt") + " thick )";
                        break;
                    }
                case XMLQueryType.LayoutObjectRRect:
                    {
                        string theShapeType = "";
                        // Rounded rectangles use the same width and height test as plain
                        // rectangles.
                        double theWidth = node.xmlStringByXPath("./Bounds/@right").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@left").TryParseDoubleOrZero();
                        double theHeight = node.xmlStringByXPath("./Bounds/@bottom").TryParseDoubleOrZero() - node.xmlStringByXPath("./Bounds/@top").TryParseDoubleOrZero();
                        if (theWidth == theHeight)
                        {
                            // Square
                            theShapeType = "Square";
                        }
                        else if (theHeight > theWidth)
                        {
                            // Vertical
                            theShapeType = "Vertical";
                        }
                        else
                        {
                            // Horizontal
                            theShapeType = "Horizontal";
                        }

                        // The same border scan and "1pt" default as the other shapes.
                        string theBorderThickness = node.xmlStringByXPath("./Styles/LocalCSS").scanString("border-top-width: ", "pt;");
                        theName = "Rounded Rectangle-" + theShapeType + " (" + (theBorderThickness == "" ? "1pt" : theBorderThickness + "pt") + ") thick )";
                        break;
                    }
                case XMLQueryType.Step:
                    {
                        // A script step is shown by its StepText, passed through returnlessString
                        // but not trimmed.
                        theName = "Step: " + node.xmlStringByXPath("./StepText").returnlessString();
                        break;
                    }
                case XMLQueryType.Table:
                    {
                        // A table is labelled by its name attribute.
                        string tableName = node.xmlStringByXPath("./@name");
                        theName = tableName;
                        break;
                    }
                default:
                    {
                        // Any query type without its own case is labelled by the node's name
                        // attribute, which may be empty.
                        string defaultOutcome = node.xmlStringByXPath("./@name");
                        theName = defaultOutcome;
                        break;
                    }

            }

            // Every case, including the fallback, has assigned a string by this point, so the
            // result is never null from this method's own assignments.
            return theName;
        }

    }
}
