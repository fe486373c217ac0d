using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace PelriTia
{
  /// <summary>
  /// XPath and tree helpers on report nodes. A null node or an XPath that can't be evaluated
  /// gives an empty answer ("", an empty list or null) and a trace line, never an exception.
  /// </summary>
  public static class XmlNodeExtension
  {
    /// <summary>
    /// The string value of an XPath: an attribute's value, an element's text, or the result of an
    /// XPath function; for a node set, that of its first node.
    /// </summary>
    public static string xmlStringByXPath(this XmlNode node, string xpath)
    {
      if (node == null) return "";
      try
      {
        object result = node.CreateNavigator().Evaluate(xpath);
        if (result is XPathNodeIterator iterator)
        {
          return iterator.MoveNext() ? iterator.Current.Value : "";
        }
        return result is bool flag ? (flag ? "true" : "false") : System.Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture);
      }
      catch (XPathException e)
      {
        Trace.WriteLine("xmlStringByXPath - " + e.Message + " - " + xpath);
        return "";
      }
    }

    public static string attributeStringForName(this XmlNode node, string attributeName)
    {
      return node?.Attributes?[attributeName]?.Value ?? "";
    }

    public static List<XmlNode> nodeArrayForPath(this XmlNode node, string xpath)
    {
      if (node == null) return new List<XmlNode>();
      try
      {
        return node.SelectNodes(xpath).Cast<XmlNode>().ToList();
      }
      catch (XPathException e)
      {
        Trace.WriteLine("nodeArrayForPath - " + e.Message + " - " + xpath);
        return new List<XmlNode>();
      }
    }

    public static XmlNode xmlNodeByXPath(this XmlNode node, string xpath)
    {
      if (node == null) return null;
      try
      {
        return node.SelectSingleNode(xpath);
      }
      catch (XPathException e)
      {
        Trace.WriteLine("xmlNodeByXPath - " + e.Message + " - " + xpath);
        return null;
      }
    }

    /// <summary>The parent of a node; for an attribute, the element that holds it.</summary>
    public static XmlNode SYTERIAParent(this XmlNode node)
    {
      if (node == null) return null;
      return node is XmlAttribute attribute ? attribute.OwnerElement : node.ParentNode;
    }

    /// <summary>Two nodes are equal when their XML is the same; two missing nodes are equal.</summary>
    public static bool deepIsEqualTo(this XmlNode node, XmlNode other)
    {
      if (node == null || other == null) return node == null && other == null;
      return node.OuterXml == other.OuterXml;
    }

    public static bool hasAncestorOfType(this XmlNode node, string elementName)
    {
      for (XmlNode parent = node.SYTERIAParent(); parent != null; parent = parent.SYTERIAParent())
      {
        if (parent.Name == elementName) return true;
      }
      return false;
    }

    /// <summary>The position of a node among its parent's elements, counted from 0.</summary>
    public static int Index(this XmlNode node)
    {
      XmlNode parent = node.SYTERIAParent();
      if (parent == null) return 0;
      return parent.ChildNodes.OfType<XmlElement>().ToList().IndexOf(node as XmlElement);
    }

    /// <summary>The position counted from 1, as a script step is numbered.</summary>
    public static int indexCorrected(this XmlNode node)
    {
      return node.Index() + 1;
    }

    public static string GetInnerText(this XmlNode node)
    {
      return node?.InnerText ?? "";
    }

    public static string GetValue(this XmlNode node)
    {
      return node?.Value ?? node?.InnerText ?? "";
    }

    public static XmlAttributeCollection attributes(this XmlNode node)
    {
      return node?.Attributes;
    }
  }
}
