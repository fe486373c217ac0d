using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PelriTia.Tests
{
    public class StartAndViewsTests
    {
        // MainWindow.prepResultsWebView reads these pages from HTML\ beside the program, and
        // buildHTMLWithJSON puts the JSON in place of the exact placeholder; without it the view
        // stays empty. LorrivikSparkleUpdate reads the transition page from the same folder.
        [Fact]
        public void ViewsBesideTheProgramHoldThePlaceholderTheCodeReplaces()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HTML");
            foreach (string page in new[] { "ReportCard.html", "CallChainNodeGraph.html" })
            {
                string contents = File.ReadAllText(Path.Combine(folder, page));
                Assert.Single(Regex.Matches(contents, Regex.Escape("var swiftjson = '';")));
            }
            Assert.True(File.Exists(Path.Combine(folder, "TransitionMessage.html")));
        }
    }
}
