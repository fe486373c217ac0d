/*
 * QueryMemory keeps a list of stored query results and looks them up by query and, optionally, by
 * file name. When several stored entries match, it tags each entry's items with that entry's file
 * name and combines them into one collection. HeaderMetadata holds a title and two lines of text
 * and exports them as a dictionary.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows.Controls;

namespace PelriTia {
    public class QueryMemory {
        public List<QueryMemoryNode> memory = new List<QueryMemoryNode>();

        public ObservableCollection<BrowserItem> retrieveResultsFor(XMLQueryType query, string fileName = null) {
            // Matching uses the == operator on the query. A null fileName skips the second filter,
            // so entries for every file are taken.
            List<QueryMemoryNode> q1 = memory.FindAll(obj => obj.query == query);
            if (fileName != null) {
                q1 = q1.FindAll(obj => obj.fileName == fileName);
            }

            if (q1.Count == 0) {
                return new ObservableCollection<BrowserItem>();
            }
            else if (q1.Count == 1){
                // A single match with a correctedCount of zero gives a new empty collection.
                // Otherwise the stored collection object itself is returned.
                if(q1[0].results.correctedCount() == 0) {
                    return new ObservableCollection<BrowserItem>();
                }
                return q1[0].results;
            } else {
                List<BrowserItem> allResults = new List<BrowserItem>();
                foreach(var node in q1) {
                    var res = node.results;
                    var fileName2 = node.fileName;
                    List<BrowserItem> bis = new List<BrowserItem>(res);
                    // Each item is marked with the file name of the entry it came from, so the
                    // combined result can be traced back to its source.
                    bis.ForEach(obj => {
                        obj.detailData["AGGREGATE_FileName"] = fileName2;
                    });
                    allResults.Merge(bis);
                }
                return new ObservableCollection<BrowserItem>(allResults);
            }
        }
    }

    public class HeaderMetadata {
        public string title = "";
        public string line1 = "";
        public string line2 = "";

        public HeaderMetadata() { }
        public HeaderMetadata(string title, string line1, string line2) {
            this.title = title;
            this.line1 = line1;
            this.line2 = line2;
        }

        /// <summary>
        /// The dictionary keys are the field names.
        /// </summary>
        public Dictionary<string, object> toJSON() {
            return new Dictionary<string, object>{
                {"title", title},
                {"line1", line1},
                {"line2", line2}
            };
        }
    }
}
