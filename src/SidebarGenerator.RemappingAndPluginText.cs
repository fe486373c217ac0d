/*
 * Turns pieces of the parsed XML into display text for the sidebar. Internal labels are remapped
 * to readable names, and field or variable targets are formatted with any repetition suffix. A
 * plugin script step is rendered as an HTML block built from registry data. Target and field rows
 * go through constantHTMLTableRowFromLabelAndCalculation, and plugin details go through the
 * conditional row helper, so every result is an HTML fragment that callers concatenate.
 */
namespace PelriTia
{
  using System;
  using System.Collections.Generic;
  using System.Xml;

  partial class SidebarGenerator
  {
    /// <summary>
    /// Gives "False" for a null node and "True" for any other node, including one that is empty.
    /// </summary>
    private string nodePresenceToBooleanString(XmlNode node)
    {
      return (node == null) ? "False" : "True";

    }

    /// <summary>
    /// Labels that have no case here fall through unchanged, so a new action only needs a new case.
    /// </summary>
    private string remapModelAction(string label)
    {
      switch (label)
      {
        case "LLMTrainTrainModel":
          return "Train Model";
        case "LLMTrainSaveModel":
          return "Save Model";
        case "LLMTrainLoadModel":
          return "Load Model";
        case "LLMTrainUnloadModel":
          return "Unload Model";
        default:
          return label;
      }
    }

    /// <summary>
    /// Only the one algorithm label is rewritten, and every other label is returned as it is.
    /// </summary>
    private string remapAlgorithm(string label)
    {
      if (label == "LLMTrainAlgForest")
      {
        return "Random Forest";
      }
      return label;
    }
    private string remapModelProvider(string label)
    {
      if (label == "ChatGPT")
      {
        return "OpenAI";
      }
      return label;
    }
    /// <summary>
    /// Returns an empty string when subNode is null or when it has neither text nor a table or name
    /// attribute. Otherwise it returns one table row.
    /// </summary>
    string getFieldOrVarSubNode(string label, XmlNode subNode)
    {
      string retString = "";
      if (subNode != null)
      {
        // 1. handle repetition
        // 1.1. inline
        string repetitionString = subNode.xmlStringByXPath("@repetition");
        // 1.2. definition
        string repetitionDef = subNode.xmlStringByXPath("../Repetition/Calculation");
        // An inline repetition of "" or "0" counts as absent, so the sibling
        // Repetition/Calculation is used instead. For example, repetition="3" gives bestRepDef "3"
        // and an annotation of "[3]".
        string bestRepDef = (repetitionString == "" || repetitionString == "0") ? repetitionDef : repetitionString;

        string annotationString = bestRepDef == "" ? "" : "[" + bestRepDef + "]";

        // 2 handle variables and fields differently
        string variableOutput = subNode.xmlStringByXPath(".").Trim();
        string fieldName = subNode.xmlStringByXPath("@name");
        string fieldTableName = subNode.xmlStringByXPath("@table");
        // The node's text wins over its attributes, so a variable with content never shows as
        // Table::Field.
        if (variableOutput != "")
        {
          retString += constantHTMLTableRowFromLabelAndCalculation(label, variableOutput + annotationString);
        }
        else if (fieldName != "" || fieldTableName != "")
        {
          // A missing half is shown as UNDEFINED. For example, table="" and name="Total" with
          // repetition 3 give "UNDEFINED::Total[3]".
          retString += constantHTMLTableRowFromLabelAndCalculation(label, (fieldTableName == "" ? "UNDEFINED" : fieldTableName) + "::" + (fieldName == "" ? "UNDEFINED" : fieldName) + annotationString);
        }
      }
      return retString;

    }
    /// <summary>
    /// Returns the prefix that ends just before the numberWords-th separator, and every separator
    /// character counts on its own. For example, with input "a b c" and 2, the count reaches 0 at
    /// index 3, which gives "a b". With "a, b" and 1, the count reaches 0 at the comma and gives
    /// "a". With fewer separators than requested, a negative count or null input, the result is
    /// empty. With 0, the first character that is not a separator returns "".
    /// </summary>
    public static string FirstWords(string input, int numberWords)
    {
      try
      {
        int locationCount = numberWords;
        HashSet<char> separators = new HashSet<char>() { ' ', ',', '.', ';', ':', '*','?', '\n', '\r', '\t' };
        for (int i = 0; i < input.Length; i++)
        {
          if (separators.Contains(input[i]))
          {
            locationCount--;
          }
          if (locationCount == 0)
          {
            return input.Substring(0, i);
          }
        }
      }
      catch (Exception)
      {

      }
      return string.Empty;
    }
    /// <summary>
    /// The XPath union takes a source attribute in either casing, from this node if it is a Step or
    /// from any Step below it.
    /// </summary>
    private string textBlockFromPluginRegistry(XmlNode theNode)
    {
      string tempString = "";
      string pluginName = theNode.xmlStringByXPath("self::Step/@source | .//Step/@source | self::Step/@Source | .//Step/@Source");
      if (pluginName != "")
      {
        Dictionary<string, string> pluginProperties = FileMakerSpecificLogicData.propertiesOfFileMakerPlugin(pluginName);
        // With no registry entry, the result is a single header and is not wrapped in a table or
        // document.
        if (pluginProperties == null)
        {
          tempString += ("No further information available about plugin: " + pluginName).style_H1_HTML().wrapHTMLInTableHeader1();
        }
        else
        {
          string tempString2 = "";
          tempString2 += ("Script step defined by").style_H1_HTML().wrapHTMLInTableHeader1();
          tempString2 += this.conditionalHTMLTableRowFromLabelAndContent("Plugin Name:", pluginProperties["pluginName"]);
          tempString2 += this.conditionalHTMLTableRowFromLabelAndContent("Developer Name:", pluginProperties["developerName"]);
          string pluginURL = pluginProperties["pluginURL"];
          if (pluginURL != null)
          {
            tempString2 += "<tr><td><span class=\"label\">Plugin URL:</span></td><td><span class=\"content\"><a href=\"" + pluginURL + "\">" + pluginURL + "</a></span></td></tr>";
          }
          tempString2 += this.conditionalHTMLTableRowFromLabelAndContent("Description From Developer:", pluginProperties["pluginDescription"]);
          tempString += tempString2.wrapHTMLInTable().wrapHTMLInHTMLDocument();
        }
      }
      return tempString;
    }
    /// <summary>
    /// A null node returns the bare text "[CURRENT FIELD]" and no table row, unlike every other
    /// path.
    /// </summary>
    private string textLineForTargetDisplay(XmlNode theNode)
    {
      if (theNode == null) return "[CURRENT FIELD]";
      string retString = "";
      string valueString = "";
      string tableOccurrenceFieldInfo = theNode.xmlStringByXPath("./Field");
      XmlNode fieldNode = theNode.xmlNodeByXPath("./Field");
      string repetitionString = (fieldNode != null) ? fieldNode.attributeStringForName("repetition") : null;
      string repeatString = (fieldNode != null) ? fieldNode.xmlStringByXPath("./../Repetition/Calculation") : null;
      // Here a Repetition/Calculation takes priority over the inline attribute, which is the
      // reverse of getFieldOrVarSubNode. The inline value is ignored when it is "0". For example,
      // repetition="2" with no calculation gives "[rep:2]".
      string bestRepeatString2 = (repeatString != null && repeatString != "") ? repeatString :
        (repetitionString != null && repetitionString != "" && repetitionString != "0") ? repetitionString : "";
      string annotationString = bestRepeatString2 != "" ? "[rep:" + bestRepeatString2 + "]" : "";

      if (tableOccurrenceFieldInfo == "")
      {
        valueString = "[CURRENT FIELD]" + annotationString;
      }
      else
        if (fieldNode == null)
      {
        valueString = "[CURRENT FIELD]" + annotationString;
      }
      else
      {
        valueString = tableOccurrenceFieldInfo + annotationString;
      }

      // A table attribute replaces the text-based value. For example, table="Orders" and
      // name="Qty" give "Orders::Qty" plus the annotation.
      if (fieldNode != null && fieldNode.attributeStringForName("table") != "")
      {
        valueString = fieldNode.attributeStringForName("table") + "::" + fieldNode.attributeStringForName("name") + annotationString;
      }
      retString += constantHTMLTableRowFromLabelAndCalculation("Target:", valueString);
      return retString;
    }

    /// <summary>
    /// A per-instance map from string keys to grid columns. It starts empty and is not filled by
    /// the methods in this file.
    /// </summary>
    public Dictionary<string, System.Windows.Controls.DataGridColumn> tableColumns = new Dictionary<string, System.Windows.Controls.DataGridColumn>();
  }

}
