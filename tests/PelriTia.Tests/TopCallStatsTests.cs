/*
 * Tests TopCallStatsProvider on the TopCallStats.log beside the report's Summary.xml. The
 * constructor follows the import's order: building the All Files children first points the
 * provider at the controller, and only then is the log parsed. Log targets can then be mapped onto
 * the loaded reports. Groups are read as children of the collection codes, with no node.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PelriTia.Tests
{
    public class TopCallStatsTests
    {
        private readonly QueryController queryController = TestReport.Load();

        public TopCallStatsTests()
        {
            // As the import: the All Files items point the provider at the controller, then the log beside Summary.xml is read.
            queryController.batchChildrenForXMLQuery(XMLQueryType.Aggregates, null);
            queryController.topCallStatsProvider.parseTopCallStatsLog(TestReport.DataPath("Report", "TopCallStats.log"));
        }

        private BrowserItem group(XMLQueryType collection, string name)
        {
            return queryController.generateChildrenFromNodeAndCode(null, collection).First(obj => obj.name == name);
        }

        [Fact]
        public void ParsingKeepsDataRowsAndRejectsAWrongHeader()
        {
            // The sample log yields four lines.
            Assert.Equal(4, queryController.topCallStatsProvider.topCallStatsLines.Count);
            string path = Path.GetTempFileName();
            // A header with only Timestamp and Operation is rejected whole, so its data row is
            // dropped as well.
            File.WriteAllText(path, "Timestamp\tOperation\n2024-01-02\tQuery\n");
            var provider = new TopCallStatsProvider { queryController = queryController };
            provider.parseTopCallStatsLog(path);
            File.Delete(path);
            Assert.Empty(provider.topCallStatsLines);
        }

        [Fact]
        public void GroupsByOperationAndUserSumTheirLines()
        {
            var query = group(XMLQueryType.TopCallStatsLogCollection_Operation, "Query");
            // Query appears on three lines whose total elapsed times sum to 1250.
            Assert.Equal("3", query.detailData["TCS_AppearanceCount"]);
            Assert.Equal("1250", query.detailData["TCS_TotalElapsedSum"]);
            Assert.Equal("200", group(XMLQueryType.TopCallStatsLogCollection_Operation, "Commit").detailData["TCS_TotalElapsedSum"]);
            var ann = group(XMLQueryType.TopCallStatsLogCollection_UserName, "Ann");
            Assert.Equal(2, ann.children.Count);
            // A user group sums TCS_TimeElapsedSum over its lines: 900 across Ann's two lines.
            Assert.Equal("900", ann.detailData["TCS_TimeElapsedSum"]);
        }

        [Fact]
        public void TargetsMapToTheReportsElementNames()
        {
            var remapped = queryController.topCallStatsProvider.topCallStatsLines.Select(obj => obj.targetRemapped).ToList();
            // Targets are rewritten as file::kind(name), with each nested part chained on with
            // another ::.
            Assert.Contains("Alpha::table(Contacts)::field definitions(FullName)", remapped);
            Assert.Contains("Alpha::script(Main)", remapped);
            Assert.Contains("Alpha::layout(Contact Detail)", remapped);
            // browserItemArrayForTCSLineNumber(1) resolves to items for both parts of that target:
            // the Contacts table and its FullName field.
            var elements = queryController.browserItemArrayForTCSLineNumber(1).Select(obj => obj.xmlNode.attributeStringForName("name"));
            Assert.Equal(new[] { "Contacts", "FullName" }, elements.OrderBy(obj => obj));
        }

        [Fact]
        public void AGroupKeepsItsLinesWhenSelected()
        {
            var sample = queryController.generateChildrenFromNodeAndCode(null, XMLQueryType.TopCallStatsLogCollection_Sample);
            Assert.Equal(2, sample.Count);
            foreach (var item in sample.Concat(new[] { group(XMLQueryType.TopCallStatsLogCollection_Operation, "Query") }))
            {
                // Selecting an item whose details are not pulled asks the factory for its children again.
                Assert.True(item.detailsPulled);
                // Every child of a sample or operation group is a TopCallStatsLogRow.
                Assert.All(item.children, line => Assert.Equal(XMLQueryType.TopCallStatsLogRow, line.code));
            }
        }
    }
}
