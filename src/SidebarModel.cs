/*
 * Models sidebar content as header metadata plus a list of blocks, each holding rows, with each
 * row holding tooltip detail rows. Every class turns its fields into a dictionary through toJSON.
 * AllData.toJSON combines the header and block dictionaries into one object and serializes it with
 * JavaScriptSerializer. BlockSummary hides Block.toJSON with new rather than overriding it, so
 * AllData checks kind and casts to reach the summary version.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace PelriTia {
    public class AllData {
        public List<Block> documentData = new List<Block>();
        public HeaderMetadata headerData = new HeaderMetadata();

        /// <summary>
        /// The given list and header replace the default instances rather than being merged into
        /// them.
        /// </summary>
        public AllData(List<Block> documentData, HeaderMetadata headerData) {
            this.documentData = documentData;
            this.headerData = headerData;
        }

        public string toJSON() {
            Dictionary<string, object> headerDataAsObject = headerData.toJSON();
            // Because BlockSummary.toJSON is hidden, not virtual, a call through a Block reference
            // would emit the empty base rows list. The cast on kind "SummaryRow" makes summaryRows
            // appear under "rows" instead.
            List<Dictionary<string, object>> documentDataAsObject = documentData.ConvertAll(obj => { return obj.kind != "SummaryRow" ? obj.toJSON() : ((BlockSummary)obj).toJSON(); });
            var combinedData = new Dictionary<string, object>() { { "headerData", headerDataAsObject }, { "documentData", documentDataAsObject } };
            JavaScriptSerializer js = new JavaScriptSerializer();
            return js.Serialize(combinedData);
        }
    }

    public class Block {
        public string blockTitle;
        /// <summary>
        /// AllData.toJSON reads this value to decide how a block is serialized.
        /// </summary>
        public string kind = "Standard";
        public List<Row> rows = new List<Row>();

        public Block(string title) {
            blockTitle = title;
        }

        public Dictionary<string, object> toJSON() {
            return new Dictionary<string, object>() { { "kind", kind }, { "blockTitle", blockTitle }, { "rows", rows.ConvertAll(obj => obj.toJSON()) } };
        }
    }

    public class Row {
        public string rowTitle;
        public string rowID;
        public string rowValue;
        public string rowDetail;
        public string tooltipHelpText;
        public List<DetailRow> tooltipRows = new List<DetailRow>();
        /// <summary>
        /// Not included in toJSON, so it never reaches the JSON output.
        /// </summary>
        public BrowserItem browserItem;

        public Row(string title, string id, string value, string detail, string tooltipHelpText, BrowserItem browserItem = null) {
            rowTitle = title; rowID = id; rowValue = value; rowDetail = detail; this.tooltipHelpText = tooltipHelpText;
            this.browserItem = browserItem;
        }

        public Dictionary<string, object> toJSON() {
            // Keys match the field names, and each tooltip row is nested as its own dictionary.
            return new Dictionary<string, object>() { { "rowTitle", rowTitle }, { "rowID", rowID }, { "rowValue", rowValue }, { "rowDetail", rowDetail }, { "tooltipHelpText", tooltipHelpText }, { "tooltipRows", tooltipRows.ConvertAll(obj => obj.toJSON()) } };
        }
    }

    public class DetailRow {
        public string rowTitle; public string rowValue; public string rowDetail;

        public DetailRow(string title, string value, string detail) {
            rowTitle = title; rowValue = value; rowDetail = detail;
        }

        public Dictionary<string, object> toJSON() {
            return new Dictionary<string, object>() { { "rowTitle", rowTitle }, { "rowValue", rowValue }, { "rowDetail", rowDetail } };
        }
    }


    // SUMMARY SPECIFIC

    class BlockSummary : Block {
        public List<SummaryRow> summaryRows = new List<SummaryRow>();

        public BlockSummary(string title) : base(title) {
            // Setting kind here is what routes this block to the summary serializer in
            // AllData.toJSON.
            kind = "SummaryRow";
        }

        /// <summary>
        /// Uses the same keys as Block, so consumers see one "rows" shape whichever list fed it.
        /// </summary>
        public new Dictionary<string, object> toJSON() {
            return new Dictionary<string, object>() { { "kind", kind }, { "blockTitle", blockTitle }, { "rows", summaryRows.ConvertAll(obj => obj.toJSON()) } };
        }

    }
}
