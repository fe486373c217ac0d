/*
 * Drives QueryController over the two-file report that TestReport loads from Data/Report, checking
 * the browser tree, detail data, sidebar HTML, text search, call chain, report card and analyses.
 * xUnit builds a new class instance per test, so each test gets a fresh controller from the field
 * initializer. The helpers walk the tree the way the browser expands it. A file item's children
 * are its queries, found by display name, and each item's children come from
 * generateChildrenFromNodeAndCode with that item's node and code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xunit;

namespace PelriTia.Tests
{
    public class QueryTests
    {
        private readonly QueryController queryController = TestReport.Load();

        private List<BrowserItem> children(BrowserItem item)
        {
            return queryController.generateChildrenFromNodeAndCode(item.xmlNode, item.code).ToList();
        }

        private BrowserItem file(string fileName)
        {
            // A file item wraps the root element of that file's report with the File code; its
            // children are the file's queries.
            return new BrowserItem(fileName, XMLQueryType.File, TestReport.FileNode(queryController, fileName), queryController);
        }

        private BrowserItem fileQuery(string fileName, string queryName)
        {
            // First throws when no query has that name, so a renamed query fails here rather than
            // through a later null.
            return children(file(fileName)).First(obj => obj.name == queryName);
        }

        private BrowserItem named(IEnumerable<BrowserItem> items, string name)
        {
            return items.First(obj => obj.name == name);
        }

        [Fact]
        public void FileAndAllFilesListTheirQueries()
        {
            var alphaQueries = children(file("Alpha.fmp12"));
            // The same display name gets Layouts for Alpha but Layouts_Grey for Beta, so the code
            // is chosen per file and not by name alone.
            Assert.Equal(XMLQueryType.Layouts, named(alphaQueries, "Layouts and Folders").code);
            Assert.Equal(XMLQueryType.ReportCard, named(alphaQueries, "Report Card (Slow)").code);
            Assert.Equal(XMLQueryType.Layouts_Grey, named(children(file("Beta.fmp12")), "Layouts and Folders").code);
            // The All Files item carries no node; its children follow from the Aggregates code
            // alone.
            var aggregateQueries = children(new BrowserItem("All Files", XMLQueryType.Aggregates, null, queryController));
            Assert.Contains(aggregateQueries, obj => obj.code == XMLQueryType.FieldsFlat_AGGREGATE);
            // Beta has no calculations of its own; Alpha's must not show in its list.
            Assert.Equal(XMLQueryType.NOTHINGFOUNDINDICATOR, Assert.Single(children(fileQuery("Beta.fmp12", "Calculations (flat)(Slow)"))).code);
        }

        [Fact]
        public void TablesListTheirOccurrences()
        {
            var contacts = named(children(fileQuery("Alpha.fmp12", "Tables")), "Contacts");
            var details = queryController.detailDataForBrowserItem(contacts);
            // Detail values are strings, so counts are compared as text.
            Assert.Equal("2", details["TABLE_TableOccurrenceCount"]);
            Assert.Equal("5", details["TABLE_FieldCount"]);
            // Take(2) pins only the first two children and their order: Fields, then Table
            // Occurrences; any later children are not checked.
            Assert.Equal(new[] { "Fields", "Table Occurrences" }, children(contacts).Take(2).Select(obj => obj.name));
        }

        [Fact]
        public void FieldsFlatCarryTypeTableAndGlobal()
        {
            var fields = children(fileQuery("Alpha.fmp12", "Fields (flat)"));
            // Seven fields, the same figure the report card gives as fieldCount for Alpha.
            Assert.Equal(7, fields.Count);
            // Items in the flat list are matched by substring, not by exact name.
            var fullName = fields.First(obj => obj.name.Contains("FullName"));
            Assert.Equal(XMLQueryType.TableFieldCalculation, fullName.code);
            var details = queryController.detailDataForBrowserItem(fullName);
            Assert.Equal("Contacts", details["TABLEFIELD_TableName"]);
            Assert.Equal("Calculation", details["TABLEFIELD_FMPFieldType"]);
            // A global field's flag comes back as the text True.
            Assert.Equal("True", queryController.detailDataForBrowserItem(fields.First(obj => obj.name.Contains("gStatus")))["TABLEFIELD_Global"]);
        }

        [Fact]
        public void LayoutsScriptsFunctionsRelationshipsAndOccurrences()
        {
            // Exactly one item is expected, so an extra layout or a folder in the list fails this.
            Assert.Equal(new[] { "Contact Detail" }, children(fileQuery("Alpha.fmp12", "Layouts and Folders")).Select(obj => obj.name));
            var scripts = children(fileQuery("Alpha.fmp12", "Scripts and Groups"));
            // Sorted before comparing, so the order of the script list is not tested.
            Assert.Equal(new[] { "Helper", "Main" }, scripts.Select(obj => obj.name).OrderBy(obj => obj));
            Assert.Equal("5", queryController.detailDataForBrowserItem(named(scripts, "Main"))["SCRIPT_StepCountActive"]);
            Assert.Equal("True", queryController.detailDataForBrowserItem(named(scripts, "Helper"))["SCRIPT_TakesParameters"]);
            var functions = children(fileQuery("Alpha.fmp12", "Custom Functions"));
            // detailData is read directly, without detailDataForBrowserItem, so the parameters
            // must already be set when the item is created.
            Assert.Equal("x", named(functions, "Double").detailData["CUSTOMFUNCTION_Parameters"]);
            Assert.Equal(2, children(fileQuery("Alpha.fmp12", "Relationships")).Count);
            var occurrences = children(fileQuery("Alpha.fmp12", "Table Occurrences"));
            // Three occurrences, sorted before comparing; Invoice_Contacts is the one the
            // relationship test reaches in two hops.
            Assert.Equal(new[] { "Contacts", "Invoice_Contacts", "Invoices" }, occurrences.Select(obj => obj.name).OrderBy(obj => obj));
        }

        [Fact]
        public void FieldSidebarNamesTableAndType()
        {
            var fullName = children(fileQuery("Alpha.fmp12", "Fields (flat)")).First(obj => obj.name.Contains("FullName"));
            // The fetched details are merged into the item's own detailData before the sidebar
            // HTML is built from the item. union is called here only for this merge; its return
            // value is not used.
            fullName.detailData.union(queryController.detailDataForBrowserItem(fullName));
            string html = queryController.sidebarTextForBrowserItem(fullName);
            Assert.Contains("Contacts", html);
            Assert.Contains("Calculation", html);
        }

        [Fact]
        public void TextSearchFindsStepTextPerFileAndAcrossFiles()
        {
            var search = fileQuery("Alpha.fmp12", "Text Search");
            // The search runs on Alpha's own Text Search item, and a Set Field step holding the
            // term must be among the hits.
            var found = queryController.freeformSearchUpdated(search, "zebrafish");
            Assert.Contains(found, obj => obj.xmlNode.Name == "Step" && obj.xmlNode.attributeStringForName("name") == "Set Field");
            var aggregateSearch = new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch_AGGREGATE, null, queryController);
            var foundEverywhere = queryController.freeformSearchUpdated(aggregateSearch, "zebrafish");
            // The absolute XPath on any hit reads the File name of that hit's document. After
            // Distinct, both files must appear for the aggregate search.
            Assert.Equal(new[] { "Alpha.fmp12", "Beta.fmp12" }, foundEverywhere.Select(obj => obj.xmlNode.xmlStringByXPath("/FMPReport/File/@name")).Distinct().OrderBy(obj => obj));
        }

        [Fact]
        public void CallChainHoldsTheCalledScript()
        {
            var main = TestReport.FileNode(queryController, "Alpha.fmp12").xmlNodeByXPath("//Script[@name='Main']");
            // Item1 holds browser items for the called scripts, and Item2 holds the JSON for the
            // graph view. Keys are checked as raw text in that JSON.
            var result = queryController.buildScriptCallNodeTree(main);
            Assert.Contains("\"title\":\"Main\"", result.Item2);
            Assert.Contains("\"name\":\"Helper\"", result.Item2);
            Assert.Contains(result.Item1, obj => obj.name == "Helper");
        }

        [Fact]
        public void ReportCardCountsTablesFieldsAndScripts()
        {
            // The report card takes a list of file roots; in its JSON, Item2, counts appear as
            // quoted strings.
            var result = queryController.buildReportCard(new List<XmlNode> { TestReport.FileNode(queryController, "Alpha.fmp12") });
            Assert.NotEmpty(result.Item1);
            Assert.Contains("\"tableCount\":\"2\"", result.Item2);
            Assert.Contains("\"fieldCount\":\"7\"", result.Item2);
            Assert.Contains("\"scriptsCount\":\"2\"", result.Item2);
            // A row's item comes with its list, so selecting it keeps that list.
            var globalFields = result.Item1.First(obj => obj.idManual == "FLD_globalFields");
            Assert.True(globalFields.detailsPulled);
            Assert.Contains("gStatus", Assert.Single(globalFields.children).name);
            // Building again from the same file must give identical JSON, so nothing from the
            // first build changes the second.
            var again = queryController.buildReportCard(new List<XmlNode> { TestReport.FileNode(queryController, "Alpha.fmp12") });
            Assert.Equal(result.Item2, again.Item2);
        }

        [Fact]
        public void UnreferencedFieldsListTheFieldNothingUses()
        {
            var unreferenced = named(children(fileQuery("Alpha.fmp12", "Unreferenced Objects (Slow)")), "Fields");
            var names = children(unreferenced).Select(obj => obj.name).ToList();
            // The field named Unused must be listed, and FirstName must not be, because it is used
            // somewhere in Alpha.
            Assert.Contains(names, name => name.Contains("Unused"));
            Assert.DoesNotContain(names, name => name.Contains("FirstName"));
        }

        [Fact]
        public void RelationalStepsCountEachHop()
        {
            // The crawler needs only the loaded file data, which includes the relationship map
            // TestReport builds from each graph.
            var crawler = new RelationshipCrawler { xmlFileDataArray = queryController.xmlFileDataArray };
            // The relationships test expects two in Alpha, and reaching Invoice_Contacts takes
            // both, one of them the hop into Invoices.
            var steps = crawler.relationalStepsBetween("Alpha.fmp12", "Contacts", "Invoice_Contacts");
            Assert.True(steps.success);
            Assert.Equal(2, steps.stepDepth);
            // The hop into Invoices is sorted.
            Assert.Equal(1, steps.sortCount);
            // An occurrence name that is not in the graph gives success false rather than an
            // exception.
            Assert.False(crawler.relationalStepsBetween("Alpha.fmp12", "Contacts", "Nowhere").success);
        }

        [Fact]
        public void CalculationWithABrokenPathStaysBustedAfterAGlobalReference()
        {
            var calculations = children(fileQuery("Alpha.fmp12", "Calculations (flat)(Slow)"));
            // Archive is not one of Alpha's occurrences, so a calculation referring to
            // Archive::Note has a broken path.
            var fullName = calculations.First(obj => obj.xmlNode.InnerText.Contains("Archive::Note"));
            Assert.Equal("True", fullName.detailData["CALC_BustedReference"]);
        }

        [Fact]
        public void IndirectionSourcesListEachGroupOnce()
        {
            var names = children(fileQuery("Alpha.fmp12", "Indirection Sources (Slow)")).Select(obj => obj.name).ToList();
            // Distinct keeps first-seen order, so the lists are equal only when no group name
            // repeats.
            Assert.Equal(names.Distinct(), names);
        }

        [Fact]
        public void CyclomaticComplexityCountsIfBranches()
        {
            var alpha = TestReport.FileNode(queryController, "Alpha.fmp12");
            // Helper ends with an Exit Script step, which counts the same as running off its end.
            Assert.Equal(1, CyclomaticComplexity.calculateCyclomaticComplexity(alpha.xmlNodeByXPath("//ScriptCatalog/Script[@name='Helper']")));
            // Main scores one above Helper's base of 1.
            Assert.Equal(2, CyclomaticComplexity.calculateCyclomaticComplexity(alpha.xmlNodeByXPath("//Script[@name='Main']")));
        }

        [Fact]
        public void ApostropheInANameStaysAValidXPath()
        {
            // The apostrophe in the table name goes into the XPath that finds its occurrences; a
            // bad quote would throw or find nothing.
            var table = named(children(fileQuery("Beta.fmp12", "Tables")), "Bob's Items");
            var occurrences = children(named(children(table), "Table Occurrences"));
            Assert.Equal(new[] { "Bob's Items" }, occurrences.Select(obj => obj.name));
        }

        [Fact]
        public void OneFileReportCardHasNoTotals()
        {
            var one = TestReport.Load("SummaryOneFile.xml");
            var result = one.buildReportCard(one.documentNodeList());
            // A summary with one file gives a report card without the Average by File section.
            Assert.DoesNotContain("Average by File", result.Item2);
            var both = queryController.buildReportCard(queryController.documentNodeList());
            // The two-file report does include that section.
            Assert.Contains("Average by File", both.Item2);
        }
    }
}
