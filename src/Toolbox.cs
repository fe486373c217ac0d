/*
 * Static helpers used while browsing the XML report. The main one classifies a node into an
 * XMLQueryType from its element name and its parent or ancestors. Another builds a path-like
 * identifier string from a node and that type. A third collects every custom function linked to a
 * given one by calls in either direction. Smaller utilities decode hex to characters, parse
 * doubles with a fallback and hash text.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.XPath;

namespace PelriTia
{
  static class Toolbox
  {

    public static BrowserItem toBeImplementedBrowserItem(XmlNode theNode, string message)
    {
      return new BrowserItem(message, XMLQueryType.TOBEIMPLEMENTED, theNode);
    }

    public static BrowserItem nothingFoundBrowserItem()
    {
      return new BrowserItem("No Found Items", XMLQueryType.NOTHINGFOUNDINDICATOR);
    }


    /// <summary>
    /// The result starts as Reference and keeps that value for any element whose parent, ancestor
    /// or attribute test below fails. Most cases only promote a node when it sits directly in the
    /// expected catalog element.
    /// </summary>
    public static XMLQueryType generateCodeFromNode(this XmlNode node)
    {
      // this effectively creates the re-mapping table that has the node name on the left and the "type" of command
      // on the right - contemporary methods would invert this as a dictionary
      string nodeName = node.Name;
      XmlNode parentNode = node.SYTERIAParent();
      XMLQueryType returnItem = XMLQueryType.Reference;
      switch (nodeName)
      {
        case "FMPReport":
          returnItem = XMLQueryType.Report;
          break;
        case "File":
          if(node.SYTERIAParent().Name == "FMPReport")
          {
            returnItem = XMLQueryType.File;
          }
          break;
        case "BaseTable":
          returnItem = XMLQueryType.Table;
          break;
        case "Relationship":
          returnItem = XMLQueryType.Relationship;
          break;
        case "Object":
          // Layout objects are classified by their type attribute. External objects are then
          // refined by their ExternalObj typeID.
          XMLQueryType layoutObjectType = node.attributeStringForName("type").layoutObjectEnumerationForLayoutObjectType();
          if (layoutObjectType == XMLQueryType.LayoutObjectExternalObject)
          {
            layoutObjectType = node.xmlStringByXPath("./ExternalObj/@typeID").layoutObjectEnumerationForExternalObjectType(); 
          }
          returnItem = layoutObjectType;
          break;
        case "Field":
          if (node.SYTERIAParent()?.Name == "FieldCatalog")
          {
            // Only fields directly inside FieldCatalog get a specific type, which is derived from
            // dataType and fieldType together.
            string bt = node.attributeStringForName("dataType");
            string s = node.attributeStringForName("fieldType");
            string meta = bt.fileMakerMetaFieldType(s);
            returnItem = meta.tableFieldEnumerationForFieldType();
          }
          break;
        case "FileReference":
          if (parentNode != null && parentNode.Name == "ExternalDataSourcesCatalog")
          {
            returnItem = XMLQueryType.FileReference;
          }
          break;
        case "OdbcDataSource":
          if (parentNode != null && parentNode.Name == "ExternalDataSourcesCatalog")
          {
            returnItem = XMLQueryType.FileReference;
          }
          break;
        case "Table":
          if (parentNode != null && parentNode.Name == "TableList")
          {
            returnItem = XMLQueryType.TableOccurrence;
          }
          break;
        case "CustomFunction":
          if (parentNode != null && parentNode.Name == "CustomFunctionCatalog")
          {
            returnItem = XMLQueryType.CustomFunction;
          }
          break;
        case "PrivilegeSet":
          if (parentNode != null && parentNode.Name == "PrivilegesCatalog")
          {
            returnItem = XMLQueryType.PrivilegeSet;
          }
          break;
        case "ExtendedPrivilege":
          if (parentNode != null && parentNode.Name == "ExtendedPrivilegeCatalog")
          {
            returnItem = XMLQueryType.ExtendedPrivilege;
          }
          break;
        case "ValueList":
          if (parentNode != null && parentNode.Name == "ValueListCatalog")
          {
            switch (node.xmlStringByXPath("./Source/@value"))
            {
              case "Field":
                returnItem = XMLQueryType.ValueListField;
                break;
              case "External":
                returnItem = XMLQueryType.ValueListRemote;
                break;
              case "Custom":
                returnItem = XMLQueryType.ValueList;
                break;
              default:
                returnItem = XMLQueryType.ValueList;
                break;
            }
          }
          break;
        case "Step":
          if (parentNode != null && parentNode.Name == "StepList")
          {
            returnItem = XMLQueryType.Step;
          }
          break;
        case "Group":
          // A group with ScriptCatalog anywhere above it, or the group itself, is a script group.
          // Any other group is treated as a layout group.
          if (node.nodeArrayForPath("ancestor-or-self::*").ConvertAll<string>(obj => obj.Name).Contains("ScriptCatalog"))
          {
            returnItem = XMLQueryType.ScriptGroup;
          }
          else
          {
            returnItem = XMLQueryType.LayoutGroup;
          }
          break;
        case "Script":
          if (parentNode != null && parentNode.Name == "ScriptCatalog"
            || parentNode != null && parentNode.Name == "Group")
          {
            // An entry named "-" is classified as a separator rather than a real script. The
            // Layout case below applies the same rule.
            if (node.attributeStringForName("name") == "-")
            {
              returnItem = XMLQueryType.ScriptSeparator;
            }
            else
            {
              returnItem = XMLQueryType.Script;
            }
          }
          break;
        case "Layout":
          if (parentNode != null && parentNode.Name == "LayoutCatalog"
            || parentNode != null && parentNode.Name == "Group")
          {
            if (node.attributeStringForName("name") == "-")
            {
              returnItem = XMLQueryType.LayoutSeparator;
            }
            else
            {
              returnItem = XMLQueryType.Layout;
            }
          }
          break;
        case "Trigger":
          XmlNode objectParentNode = node.xmlNodeByXPath("./ancestor::Object");
          XmlNode layoutParentNode = node.xmlNodeByXPath("./ancestor::Layout");

          // The Object check comes first, so a trigger on an object that sits inside a layout is
          // classified as an object trigger and not as a layout trigger.
          if (objectParentNode != null)
          {
            returnItem = XMLQueryType.LayoutObjectTrigger;
          }
          else if (layoutParentNode != null)
          {
            returnItem = XMLQueryType.LayoutTrigger;
          }
          break;
        case "MenuItem":
          returnItem = XMLQueryType.MenuItem;
          break;
        case "CustomMenu":
          returnItem = XMLQueryType.CustomMenu;
          break;
        case "OnFirstWindowOpen":
          returnItem = XMLQueryType.onFirstWindowOpenReference;
          break;
        case "OnLastWindowClose":
          returnItem = XMLQueryType.onLastWindowCloseReference;
          break;
        case "OnWindowOpen":
          returnItem = XMLQueryType.onWindowOpenReference;
          break;
        case "OnWindowClose":
          returnItem = XMLQueryType.onWindowCloseReference;
          break;
        case "OnFileAVPlayerChange":
          returnItem = XMLQueryType.onFileAVPlayerChangeReference;
          break;
        case "OnWindowTransaction":
          returnItem = XMLQueryType.onWindowTransactionReference;
          break;
        case "Account":
          if (parentNode != null && parentNode.Name == "AccountCatalog")
          {
            returnItem = XMLQueryType.Account;
          }
          break;
        case "Theme":
          if (parentNode != null && parentNode.Name == "ThemeCatalog")
          {
            returnItem = XMLQueryType.Theme;
          }
          break;
        default:
          break;
      }
      return returnItem;
    }

    /// <summary>
    /// The three listed codes return "code:name" at once with no path. Every other code builds a
    /// "/Name:nameAttr:key" segment for each element in ancestor-or-self, in the order
    /// nodeArrayForPath returns them, and then appends "/code". For example, a Layout named Main
    /// with id 5 at the end of the chain gives ".../Layout:Main:5/Layout". A null node gives only
    /// "/code".
    /// </summary>
    public static string idStringForXMLNode(XmlNode theNode, XMLQueryType theCode, string name)
    {
      string idString = "";
      switch (theCode)
      {
        case XMLQueryType.THEME:
        case XMLQueryType.THIRDPARTYSCRIPTSTEP:
        case XMLQueryType.SETVARIABLESCRIPTSTEP:
          return string.Format("{0}:{1}",theCode,name);
        default:
          XmlNode currNode = theNode;  // deep, trim terminal ones (the nodes we are looking for are ancestors)
          if (currNode != null)
          {
            foreach (XmlNode node in currNode.nodeArrayForPath("ancestor-or-self::*"))
            {
              string nodeName = node.Name;
              if (nodeName != null)
              {
                string name_attribute = node.attributeStringForName("name");
                string keyAttribute = "";
                // Object elements are identified by their key attribute, and every other element
                // uses id.
                if (nodeName == "Object")
                {
                  keyAttribute = node.attributeStringForName("key");
                }
                else
                {
                  keyAttribute = node.attributeStringForName("id");
                }
                idString = idString + "/" + nodeName + ":" + name_attribute + ":" + keyAttribute;
              }
            }
          }
          break;
      }
      idString += string.Format("/{0}", theCode);
      return idString;
    }

    /// <summary>
    /// Fills functionDict with every custom function reachable through call references, both
    /// callees and callers, and returns the same dictionary it was given. The dictionary also
    /// serves as the visited set, so cycles end the recursion. The starting function is added only
    /// if it is reached again through a reference. For example, if A calls B, then B's callers
    /// include A.
    /// </summary>
    public static Dictionary<string, XmlNode> parentAndChildFunctionsRecursive(XmlNode functionNode, Dictionary<string, XmlNode> functionDict)
    {
      Dictionary<string, XmlNode> workingDict = functionDict;
      string functionName = functionNode.attributeStringForName("name");
      List<XmlNode> childFunctionNodes = functionNode.nodeArrayForPath("./DisplayCalculation/Chunk[@type='CustomFunctionRef']");
      // The trailing "/../.." climbs from the matching Chunk through DisplayCalculation to the
      // CustomFunction that calls this one.
      List<XmlNode> parentFunctionNodes = functionNode.nodeArrayForPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction/DisplayCalculation/Chunk[@type='CustomFunctionRef' and text()=" + functionName.sanitizedXPath() + "]/../..");
      foreach (XmlNode childNode in childFunctionNodes)
      {
        string childFunctionName = childNode.xmlStringByXPath("./text()");
        if (!workingDict.ContainsKey(childFunctionName))
        {
          XmlNode theChildFunction = childNode.xmlNodeByXPath("/FMPReport/File/CustomFunctionCatalog/CustomFunction[@name=" + childFunctionName.sanitizedXPath() + "]");
          // A callee name that matches no catalog entry is skipped and left out of the dictionary.
          if (theChildFunction != null)
          {
            workingDict[childFunctionName] = theChildFunction;
            workingDict = Toolbox.parentAndChildFunctionsRecursive(theChildFunction,workingDict);
          }
        }
      }
      foreach (XmlNode parentNode in parentFunctionNodes)
      {
        string parentFunctionName = parentNode.attributeStringForName("name");
        if (!workingDict.ContainsKey(parentFunctionName))
        {
          workingDict[parentFunctionName] = parentNode;
          workingDict = Toolbox.parentAndChildFunctionsRecursive(parentNode, workingDict);
        }
      }
      return workingDict;

    }

    /// <summary>
    /// Each pair of hex digits becomes one character, so "4142" gives "AB". A trailing odd digit is
    /// dropped. Any parse failure is written to the console and returns an empty string.
    /// </summary>
    public static string hex2ascii(string hexString)
    {
      try
      {
        string ascii = string.Empty;
        string hex = hexString;
        if (hex.Length % 2 !=0) hex = hex.Substring(0, hex.Length - 1); // fix bad data
        for (int i = 0; i < hex.Length; i += 2)
        {
          char c = Convert.ToChar(Convert.ToUInt32(hex.Substring(i, 2), 16));
          ascii += c;
        }
        return ascii;
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message);
      }
      return string.Empty;
    }

    /// <summary>
    /// A failed parse and an actual zero both return 0, so callers cannot tell them apart.
    /// </summary>
    public static double TryParseDoubleOrZero(this string text)
    {
      double result;
      return double.TryParse(text, out result) ? result : 0;
    }
    /// <summary>
    /// Returns lowercase MD5 hex. If MD5 throws, it falls back to SHA-1, so the same text can hash
    /// to different values depending on which path ran.
    /// </summary>
    public static string myHash(string text)
    {
      try
      {
        return md5(text);
      }
      catch
      {
        return sha1(text);
      }
    }
    private static string md5(string text)
    {
      using (MD5 md5 = MD5.Create())
      {
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
          sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
      }
    }
    private static string sha1(string text)
    {
      // ASCIIEncoding replaces non-ASCII characters with '?', so texts that differ only in those
      // characters get the same hash on this path.
      SHA1 sha2 = new SHA1CryptoServiceProvider();
      var encoding = new System.Text.ASCIIEncoding();
      byte[] bytes = encoding.GetBytes(text);
      return FingerPrint.GetHexString(sha2.ComputeHash(bytes));
    }
  }
}
