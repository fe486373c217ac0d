using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using PelriTia;
using Xunit;

namespace PelriTia.Tests
{
    public class DiffTests
    {
        /// <summary>
        /// Each call builds a new XmlDocument, so loading the same name twice gives two separate
        /// documents. A missing file makes Load throw, so the test fails instead of comparing empty
        /// reports.
        /// </summary>
        static XmlDocument Load(string name)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Diff", name));
            return doc;
        }

        // Modified.xml differs from Original.xml by a window trigger's script, an added field, a
        // deleted layout, a renamed value-list item, an edited script step and an added script step.
        [Fact]
        public void CheckMatchingDocumentsReportsEachChange()
        {
            var processor = new DiffProcessor();
            processor.checkMatchingDocuments(Load("Original.xml"), Load("Modified.xml"));

            // Each mismatch is flattened into one pipe-joined row so the whole expected list is
            // compared at once, in order. A change in the order the processor reports in fails
            // this test just as a changed text would.
            var rows = processor.singleFileResultsArray.Select(m => string.Join(" | ", m.mismatchType, m.messageText, m.messageFile, m.messageInterface, m.messageLocation));
            Assert.Equal(new[] {
                "NewCreated | Window Trigger 'OnFirstWindowOpen' changed from script 'Startup' to script 'Welcome' | Contacts.fmp12 | File Options | SCRIPT:Welcome",
                "NewCreated | Modified Field was created: Email | Contacts.fmp12 | Field Definitions | BASETABLE:People/FIELD:Email",
                "ChangedContent | Text changed from 'Red\nBlue' to 'Red\nNavy' | Contacts.fmp12 | Value Lists | VALUELIST:Colors",
                "OriginalDeleted | Original Layout was deleted: Detail | Contacts.fmp12 | Layouts | LAYOUT:Detail",
                "ChangedContent | Step edited - Go to Layout [ \"Home\" ] /// ENABLED: True -> Go to Layout [ \"Detail\" ] /// ENABLED: True | Contacts.fmp12 | Scripts | SCRIPT:Startup/Step 2: Go to Layout [ \"Detail\" ]",
                "NewCreated | Step added - Beep /// ENABLED: False | Contacts.fmp12 | Scripts | SCRIPT:Startup/Step 4: Beep",
            }, rows);
        }

        [Fact]
        public void CheckMatchingDocumentsReportsNothingForIdenticalReports()
        {
            var processor = new DiffProcessor();
            // The two documents are separate objects with the same content, so an empty result
            // shows the comparison works on content and not on object identity.
            processor.checkMatchingDocuments(Load("Original.xml"), Load("Original.xml"));

            Assert.Empty(processor.singleFileResultsArray);
        }

        [Fact]
        public void DiffGivesLinesOutsideTheLongestCommonSubsequence()
        {
            // Deletion indexes count in the original list and insertion indexes in the modified
            // one. For "a b c d" against "a c x d" the common subsequence is a c d, so b at
            // original index 1 is deleted and x at modified index 2 is inserted.
            Func<string, string, string> diff = (original, modified) => string.Join(" ", new DiffyTables()
                .diff(original.Split(' ').ToList(), modified.Split(' ').ToList())
                .Select(d => (d.type == AlignmentDiffChangeType.Deletion ? "D" : "I") + d.idx));

            Assert.Equal("D1 I2", diff("a b c d", "a c x d"));
            // x moves from front to back: the common subsequence a b c leaves x deleted at
            // original index 0 and inserted at modified index 3.
            Assert.Equal("D0 I3", diff("x a b c", "a b c x"));
            // With no changes the joined string is empty.
            Assert.Equal("", diff("a b", "a b"));
        }
    }
}
