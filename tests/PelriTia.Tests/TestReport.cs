/*
 * Builds a QueryController from a summary XML in Data/Report. Each File element in the summary
 * names a report through its link attribute. That report is loaded into an XMLFileData together
 * with a relationship map read from its relationship graph. Tests call Load to get a controller
 * and FileNode to get one file's root element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace PelriTia.Tests
{
    /// <summary>
    /// Loads a report from Data/ into a QueryController the way the import does
    /// (MainWindow.ExportSearchAndImport.xaml.cs processFilesAsynchronously,
    /// buildTableOccurrenceMap), which can't be constructed here.
    /// </summary>
    internal static class TestReport
    {
        public static string DataPath(params string[] parts)
        {
            // Prefixes the given parts with the test assembly's folder and Data.
            return Path.Combine(new[] { AppDomain.CurrentDomain.BaseDirectory, "Data" }.Concat(parts).ToArray());
        }

        public static QueryController Load(string summaryName = "Summary.xml")
        {
            var queryController = new QueryController();
            var summary = new XmlDocument();
            summary.Load(DataPath("Report", summaryName));
            // .//File finds File elements at any depth, and the summary's order becomes the order
            // of xmlFileDataArray.
            foreach (XmlNode fileNode in summary.nodeArrayForPath(".//File"))
            {
                var fileData = new XMLFileData
                {
                    fileName = fileNode.attributeStringForName("name"),
                    fileLink = fileNode.attributeStringForName("link"),
                    filePath = fileNode.attributeStringForName("path")
                };
                fileData.xmlDocument = new XmlDocument();
                // Replace removes every .// in the link, so a link such as .//Alpha.xml becomes a
                // bare name inside Data/Report.
                fileData.xmlDocument.Load(DataPath("Report", fileData.fileLink.Replace(".//", "")));
                fileData.tableOccurrenceRelationshipMap = relationshipMap(fileData.xmlDocument);
                queryController.xmlFileDataArray.Add(fileData);
            }
            return queryController;
        }

        public static XmlNode FileNode(QueryController queryController, string fileName)
        {
            // First throws when no loaded file has that name.
            return queryController.xmlFileDataArray.First(obj => obj.fileName == fileName).xmlDocument.DocumentElement;
        }

        private static TableOccurrenceRelationshipMap relationshipMap(XmlDocument document)
        {
            var map = new TableOccurrenceRelationshipMap();
            foreach (XmlNode node in document.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table"))
            {
                // One entry per occurrence in the graph's table list. fileRef and fileRefID are
                // empty strings when the occurrence has no FileReference, because xmlStringByXPath
                // gives "" for an empty node set.
                map.tableOccurrenceMapArray.Add(new TableOccurrenceMapItem { toName = node.attributeStringForName("name"), baseTable = node.attributeStringForName("baseTable"), fileRef = node.xmlStringByXPath("./FileReference/@name"), fileRefID = node.xmlStringByXPath("./FileReference/@id") });
            }
            foreach (XmlNode node in document.nodeArrayForPath("/FMPReport/File/RelationshipGraph/RelationshipList/Relationship"))
            {
                // Each relationship records its two occurrence names, whether each side's SortList
                // value is true, and its number of join predicates; the crawler's sortCount and
                // stepDepth come from these entries.
                map.relationshipMapArray.Add(new RelationshipMapItem
                {
                    leftTOName = node.xmlStringByXPath("./LeftTable/@name"),
                    rightTOName = node.xmlStringByXPath("./RightTable/@name"),
                    leftSort = node.xmlStringByXPath("./LeftTable/SortList/@value").fmpTrueFalseToBoolean(),
                    rightSort = node.xmlStringByXPath("./RightTable/SortList/@value").fmpTrueFalseToBoolean(),
                    predicateCount = node.nodeArrayForPath("./JoinPredicateList/JoinPredicate").Count
                });
            }
            return map;
        }
    }
}
