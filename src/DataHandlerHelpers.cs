/*
 * Plain data holders with public fields: one holds three strings for a client entry, the other
 * holds raw and remapped target strings plus two lookup dictionaries.
 */
using System.Xml;
using System.Collections.Generic;


namespace PelriTia
{
    public class LocalClientNameExplodedMapLine
    {
        public string ip = "";
        public string machine = "";
        public string user = "";
    }

    public class TargetMapLine
    {
        public string targetRaw = "";
        public string targetRemapped = "";
        /// <summary>
        /// Both dictionaries start empty rather than null, so callers can add to them without a
        /// null check.
        /// </summary>
        public Dictionary<string, XmlNode> targetNodes = new Dictionary<string, XmlNode>();
        public Dictionary<string, string> targetElementDictionary = new Dictionary<string, string>();
    }

}
