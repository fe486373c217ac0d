/*
 * Holds one mismatch found between a source and a destination XML node: the node pair, a mismatch
 * type and several message strings that start empty. ToString renders it as "ISSUE (type): path",
 * taking the path from the source node, or else the destination node, and building it with
 * hierarchyAsString.
 */
using System.Collections.Generic;
using System.Xml;

namespace PelriTia {
  public class BrokenNodeMatch {


    public XmlNode sourceNode{
      get;
      set;
    } = null;
    public XmlNode destinationNode {
      get;
      set;
    } = null;
    public XMLNodeMismatchType mismatchType{
      get;
      set;
    }
    public string messageText {
      get;
      set;
    } = "";
    public string messageFile {
      get;
      set;
    } = "";
    public string messageInterface {
      get;
      set;
    } = "";
    public string messageLocation {
      get;
      set;
    } = "";
    public string messageDebug {
      get;
      set;
    } = "";
    public BrokenNodeMatch(XmlNode source, XmlNode destination, XMLNodeMismatchType type) {
      this.sourceNode = source;
      this.destinationNode = destination;
      this.mismatchType = type;
    }
    public BrokenNodeMatch(XmlNode source, XmlNode destination, XMLNodeMismatchType type, string message) {
      this.sourceNode = source;
      this.destinationNode = destination;
      this.mismatchType = type;
      this.messageText = message;
    }

    /// <summary>
    /// With both nodes null there is no node to walk, so the text ends after the type in
    /// parentheses.
    /// </summary>
    public override string ToString() {
      if (this.sourceNode != null) {
        return "ISSUE (" + this.mismatchType.ToString() + "): " + this.hierarchyAsString(this.sourceNode);
      } else if (this.destinationNode != null) {
          return "ISSUE (" + this.mismatchType.ToString() + "): " + this.hierarchyAsString(this.destinationNode);
      } else {
        return "ISSUE (" + this.mismatchType.ToString() + ")";
      }
    }

    /// <summary>
    /// Joins the elements on the ancestor-or-self axis into one string in the order
    /// nodeArrayForPath returns them, each written as "/" + name + ":::" + the text
    /// xmlStringByXPath gives for its id attribute, e.g. "/root:::1/item:::7" for id texts 1 and 7.
    /// </summary>
    private string hierarchyAsString(XmlNode currentNode) {

      List<XmlNode> ancestorArray = currentNode.nodeArrayForPath("ancestor-or-self::*");
      string ancestorString = "";
      foreach (XmlNode thisNode in ancestorArray) {
        ancestorString = ancestorString + "/" + thisNode.Name + ":::" + thisNode.xmlStringByXPath("./@id");
      }
      return ancestorString;
    }
  }
}
