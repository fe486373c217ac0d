/*
 * Finds XML text nodes and attributes that contain a string, ignoring the case of its letters,
 * then lifts each hit to its nearest reportable ancestor element. searchByString runs the XPath
 * search, reduces the hits, and stores both the criteria and the reduced list in fields.
 * searchNodeInNodeArrayByString runs the same search and reduction but stores only the criteria.
 * Both use reduceFoundNodes, so a change to the element names it skips affects both entry points.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace PelriTia
{
  public class TextSearchController
  {
    private List<XmlNode> previousFoundNodeArray;
    private string previousSearchCriteria = "";

    /// <summary>
    /// An empty criteria skips the search and stores an empty result, which clears the remembered
    /// list. Any non-empty criteria, whatever is remembered, runs a full searchByXPath from node.
    /// </summary>
    internal List<XmlNode> searchByString(XmlNode node, string searchCriteria)
    {
      List<XmlNode> foundNodeArray = new List<XmlNode>();
      if (searchCriteria != "")
      {
        if (previousFoundNodeArray == null || previousFoundNodeArray.Count == 0)
        {
          foundNodeArray = searchByXPath(node, searchCriteria);
        }
        else if (previousSearchCriteria != "" && !searchCriteria.Contains(previousSearchCriteria))
        {
          foundNodeArray = searchByXPath(node, searchCriteria);
        }
        else
        {
          foundNodeArray = searchByXPath(node, searchCriteria);
        }
      }
      previousSearchCriteria = searchCriteria;
      previousFoundNodeArray = reduceFoundNodes(foundNodeArray);
      return previousFoundNodeArray;
    }
    
    /// <summary>
    /// Each hit adds at most one element, and the HashSet merges hits that land on the same
    /// element, so two matches in one element's text give one result.
    /// </summary>
    private List<XmlNode> reduceFoundNodes(List<XmlNode> foundNodes)
    {
      HashSet<XmlNode> nodeSet = new HashSet<XmlNode>();
      foreach (XmlNode xmlNode in foundNodes)
      {
        // ancestor-or-self::* selects elements only, so for a text or attribute hit the chain
        // starts at the element that owns it; reversing the list puts the nearest element first.
        List<XmlNode> xmlNodes = xmlNode.nodeArrayForPath("./ancestor-or-self::*");
        xmlNodes.Reverse();
        // foundCatchParent tracks whether this result has been subsumed by any of its ancestors
        bool foundCatchParent = false;
        foreach (XmlNode subNode in xmlNodes)
        {
          if (!foundCatchParent)
          {
            string subNodeName = subNode.Name;
            List<XmlNode> subNodeArray = subNode.nodeArrayForPath("./ancestor-or-self::*");
            subNodeArray.Reverse();
            // special case for: Chunk (child of Calculation); DisplayCalculation; StepText;
            // also a special case for children of Calculation
            if (subNodeName == "Chunk" || subNodeName == "DisplayCalculation" || subNodeName == "StepText")
            {
              continue;
            }
            // A Calculation counts only when its parent is Field; otherwise it is passed over and
            // the walk moves on to the next ancestor. For a hit in Field/Calculation/Chunk/text,
            // Chunk is skipped and the Calculation is returned.
            if (subNodeName == "Calculation")
            {
              if (subNode.SYTERIAParent().Name == "Field")
              {
                nodeSet.Add(subNode);
                foundCatchParent = true;
              }
            }
            else
            {
              nodeSet.Add(subNode);
              foundCatchParent = true;
            }
          }
          else
          {
            continue;
          }
        }
      }

      return new List<XmlNode>(nodeSet);
    }

    private List<XmlNode> searchByPredicate(List<XmlNode> previousFoundNodeArray, string searchCriteria)
    {
      return new List<XmlNode>();
    }

    private List<XmlNode> searchByXPath(XmlNode node, string searchCriteria)
    {
      List<XmlNode> foundNodeArray = new List<XmlNode>();
      // translate maps each uppercase letter of the criteria to lowercase before contains compares
      // the text with the lowercased criteria. For "Ab", translate(., 'AB', 'ab') turns "ABC" into
      // "abC", which contains "ab". Text nodes and attribute values are both searched.
      foundNodeArray = node.nodeArrayForPath(".//text()[contains(translate(.," + searchCriteria.ToUpper().sanitizedXPath() + "," + searchCriteria.ToLower().sanitizedXPath() + ")," + searchCriteria.ToLower().sanitizedXPath() + ")] | .//@*[contains(translate(.," + searchCriteria.ToUpper().sanitizedXPath() + "," + searchCriteria.ToLower().sanitizedXPath() + ")," + searchCriteria.ToLower().sanitizedXPath() + ")]");
      return foundNodeArray;
    }

    internal List<XmlNode> searchNodeInNodeArrayByString(XmlNode node, string searchCriteria)
    {
      List<XmlNode> foundNodeArray = new List<XmlNode>();
      if (searchCriteria != "")
      {
        foundNodeArray = searchByXPath(node, searchCriteria);
      }
      // Unlike searchByString, this does not store the reduced list, so the next searchByString
      // still sees the earlier results.
      previousSearchCriteria = searchCriteria;
      // Directional - returning only the ancestors.
      return reduceFoundNodes(foundNodeArray);
    }
  }
}
