/*
 * Static helpers that read and rewrite layout-object XML nodes. One maps a node's lowercase type,
 * plus its grandparent's type for buttons, to a style category string. Another takes such a
 * category and looks up a replacement style name among the matching styles of the enclosing
 * Layout's local theme and its catalogued theme. replaceStyleNameInLayoutObjectXML writes a given
 * name into a node's first custom style name. getEditableXMLDocument parses a string, returning
 * null on failure. The coordinate helper recursively rewrites each object's Bounds as offsets from
 * its parent's original top-left corner.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static PelriTia.StringExtension;
using static PelriTia.XmlNodeExtension;

namespace PelriTia
{
    class EditableXMLHelper
    {
        // MASTER LIST OF LAYOUT OBJECT TYPES THAT DON'T SHIFT POSITION OF THEIR CHILDREN

        List<string> kLAYOUT_OBJECT_TYPES_THAT_DONT_SHIFT_POSTION_OF_THEIR_CHILDREN = new List<string>() { "Popover" };
        
        


        /// <summary>
        /// Returns "" for a null node or a "field" node. Types with no case pass through
        /// lowercased, e.g. a type "Group" gives "group".
        /// </summary>
        public static string getTargetCSSStyleCategory(XmlNode currentCXMLNode)
        {
            string targetCSSStyleCategory = "";
            if (currentCXMLNode != null)
            {
                string CXMLType = currentCXMLNode.xmlStringByXPath("./@type").ToLower();
                // Two levels up, so a button is classed by the type of the object that contains
                // its list.
                string CXMLParentType = currentCXMLNode.xmlStringByXPath("../../@type").ToLower();
                switch (CXMLType)
                {
                    case "button":
                    case "popoverbutton":
                        // A button whose grandparent is a button bar shares the bar's own
                        // "button_bar" category.
                        if (CXMLParentType == "buttonbar")
                        {
                            targetCSSStyleCategory = "button_bar";
                        } else
                        {
                            targetCSSStyleCategory = "button";
                        }
                        break;
                    case "buttonbar":
                        targetCSSStyleCategory = "button_bar";
                        break;
                    case "text":
                        targetCSSStyleCategory = "text_box";
                        break;
                    case "rect":
                    case "oval":
                    case "rrect":
                        targetCSSStyleCategory = "shape";
                        break;

                    case "tabcontrol":
                        targetCSSStyleCategory = "tab_control";
                        break;
                    case "tabpanel":
                        targetCSSStyleCategory = "tab_panel";
                        break;
                    case "slidecontrol":
                        targetCSSStyleCategory = "dot_control";
                        break;
                    case "externalobject":
                        // The typeID is compared case-sensitively, unlike the lowercased type
                        // above.
                        switch (currentCXMLNode.xmlStringByXPath("./ExternalObj/@typeID"))
                        {
                            case "CHRT":
                                targetCSSStyleCategory = "chart";
                                break;
                            case "WEBV":
                                targetCSSStyleCategory = "web_viewer";
                                break;
                            default:
                                targetCSSStyleCategory = "externalobject";
                                break;
                        }
                        break;
                    case "field":
                        string widgetType = currentCXMLNode.xmlStringByXPath("./FieldObj/@displayType");
                        break;
                    default:
                        targetCSSStyleCategory = CXMLType;
                        break;
                }

            }
            return targetCSSStyleCategory;
        }

        /// <summary>
        /// Returns "" when the node has no custom style name, has no Layout ancestor, or the
        /// layout's theme is not found in the catalogue. It also returns "" when no candidate
        /// style's first line starts with the requested category.
        /// </summary>
        public static string getRemappedStyleNameFromThemes(XmlNode sourceCXMLNode, string cssObjectTypeCategory)
        {
            string computedTargetStyleName = sourceCXMLNode?.xmlStringByXPath("./*/Styles/CustomStyles/Name|./Styles/CustomStyles/Name");
            
            if (computedTargetStyleName != null && computedTargetStyleName != "")
            {
                // CHECK LOCAL THEME FIRST.

                List<XmlNode> possibleSelfAndParentThemeNodesToTarget = new List<XmlNode>();
                XmlNode layoutNode = sourceCXMLNode?.xmlNodeByXPath("ancestor::Layout");

                if (layoutNode != null)
                {
                    // Local-theme matches are added first, so they are tested before
                    // catalogue-theme matches with the same name.
                    possibleSelfAndParentThemeNodesToTarget = layoutNode.nodeArrayForPath("./LocalTheme/CustomStyles/Style[@name='" + computedTargetStyleName + "']");
                    string themeName = layoutNode.xmlStringByXPath("./Theme/@name");
                    string themeId = layoutNode.xmlStringByXPath("./Theme/@id");
                    // The path starts at the document root, so the theme is matched by both name
                    // and id anywhere under FMPReport/File/ThemeCatalog.
                    XmlNode themeNode = layoutNode.xmlNodeByXPath("/FMPReport/File/ThemeCatalog/Theme[@name='" + themeName + "' and @id='" + themeId + "']");
                    // The loop sits inside this check, so local-theme matches are ignored as well
                    // when the catalogue theme is missing.
                    if (themeNode != null)
                    {
                        List<XmlNode> themeParentNodes = themeNode.nodeArrayForPath("./CustomStyles/Style[@name='" + computedTargetStyleName + "']");
                        possibleSelfAndParentThemeNodesToTarget.AddRange(themeParentNodes);

                        foreach (XmlNode possibleThemeNode in possibleSelfAndParentThemeNodesToTarget)
                        {
                            string possibleThemeNodeText = possibleThemeNode.InnerText.Trim();
                            if (possibleThemeNodeText != null)
                            {
                                char[] lineBreakCharacters = { '\r', '\n' };
                                // Only the first line of the trimmed style text is examined.
                                string lineZero = possibleThemeNodeText.Split(lineBreakCharacters).FirstOrDefault(); // allows us to check to see whether there's a match, any match, before starting splitting on comma and period
                                if (lineZero != null)
                                {
                                    char[] pullOutElementCharacters = { '.', ':' };
                                    // Splitting on both '.' and ':' separates category from name.
                                    // Example: first line "button.Primary:hover {" gives "button",
                                    // "Primary", "hover {". With category "button", "Primary" is
                                    // returned.
                                    string[] pullOutElementsArray = lineZero.Split(pullOutElementCharacters);
                                    if (pullOutElementsArray.Count() > 0)
                                    {
                                        if (pullOutElementsArray[0] == cssObjectTypeCategory)
                                        {
                                            return pullOutElementsArray[1];
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            return "";
        }


        /// <summary>
        /// Any parse failure yields null rather than an exception, so callers must check the
        /// result.
        /// </summary>
        public static XmlDocument getEditableXMLDocument(string layoutObjectXMLString)
        {
            try
            {
                XmlDocument layoutObjectCXMLDoc = new XmlDocument();
                layoutObjectCXMLDoc.LoadXml(layoutObjectXMLString);
                return layoutObjectCXMLDoc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only the first matching Name node is overwritten. If the node has no custom style name,
        /// nothing changes.
        /// </summary>
        public static void replaceStyleNameInLayoutObjectXML(XmlNode appleXMLNode, string targetStyleName)
        {
            try
            {
                List<XmlNode> styleNameNodes = appleXMLNode.nodeArrayForPath("./*/Styles/CustomStyles/Name|./Styles/CustomStyles/Name");
                if (styleNameNodes.Count > 0)
                {
                    styleNameNodes[0].InnerText = targetStyleName;
                }
            }
            catch
            {
                // DON'T DO ASSIGNMENT
            } 
        }


        public static void adjustLayoutObjectCoodinatesOneLevelDeep(List<XmlNode> currentNodes, string parentType = "", double parentLeftOffset = 0, double parentTopOffset = 0)
        {
            foreach (XmlNode currentNode in currentNodes)
            {
                List<XmlNode> childNodes = currentNode.nodeArrayForPath("./*/Object");

                string currentType = currentNode.xmlStringByXPath("./@type");

                // Bounds are read before recursing, so children receive this node's original
                // absolute left/top as their offsets, not the rewritten ones.
                double currentTop = currentNode.xmlStringByXPath("./Bounds/@top").castToDouble();
                double currentBottom = currentNode.xmlStringByXPath("./Bounds/@bottom").castToDouble();
                double currentLeft = currentNode.xmlStringByXPath("./Bounds/@left").castToDouble();
                double currentRight = currentNode.xmlStringByXPath("./Bounds/@right").castToDouble();

                // RECURSION INSERTION... THIS CONTINUES IT ONE LEVEL DOWN
                adjustLayoutObjectCoodinatesOneLevelDeep(childNodes, currentType, currentLeft, currentTop);

                // THIS SECTION IS FOR SHIFTING THE LEFT AND TOP
                double currentHeight = currentBottom - currentTop;
                // Example: a parent at left 100, top 50 and a child at left 120, top 80, right
                // 170, bottom 100. The child becomes left 20, top 30, right 70, bottom 50.
                double currentWidth = currentRight - currentLeft;

                double newTop = currentTop - parentTopOffset;
                double newLeft = currentLeft - parentLeftOffset;
                
                double newBottom = newTop + currentHeight;
                double newRight = newLeft + currentWidth;

                // Invariant culture keeps '.' as the decimal separator whatever the machine
                // locale. With the default zero offsets, top-level values keep their numbers but
                // are re-formatted this way.
                currentNode.xmlNodeByXPath("./Bounds/@top").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", newTop);
                currentNode.xmlNodeByXPath("./Bounds/@bottom").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", newBottom);
                currentNode.xmlNodeByXPath("./Bounds/@left").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", newLeft);
                currentNode.xmlNodeByXPath("./Bounds/@right").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", newRight);

            }
        }
    }
}
