/*
 * Helpers over a BrowserItem collection: one counts items but treats a lone not-found marker as
 * empty, and the other sets an AGGREGATE_FileName entry in each item's detailData.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace PelriTia
{
    public static class ObservableCollectionExtensionReportCard
    {
        public static int correctedCount(this ObservableCollection<BrowserItem> list1)
        {
            int num = list1.Count;
            switch (num)
            {
                case 0:
                    return num;
                case 1:
                    // A single item whose code is NOTHINGFOUNDINDICATOR counts as 0; with two or
                    // more items no item is checked.
                    if (list1[0].code == XMLQueryType.NOTHINGFOUNDINDICATOR)
                    {
                        num = 0;
                    }
                    return num;
                default:
                    return num;
            }
        }

        public static void addFileNameDetailDataToEach(this ObservableCollection<BrowserItem> list1, string fileName = "")
        {
            list1.ToList().ForEach(delegate (BrowserItem obj)
            {
                XmlNode xmlNode = obj.xmlNode;
                // A non-empty fileName argument wins over the item's XML; with neither, the key is
                // still set to an empty string, so every item ends up with it.
                if (fileName != "")
                {
                    obj.detailData["AGGREGATE_FileName"] = fileName;
                }
                else if (xmlNode != null)
                {
                    string value = xmlNode.xmlStringByXPath("/FMPReport/File/@name");
                    obj.detailData["AGGREGATE_FileName"] = value;
                }
                else
                {
                    obj.detailData["AGGREGATE_FileName"] = "";
                }
            });
        }
    }
}
