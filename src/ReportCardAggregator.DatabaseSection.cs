/*
 * Private enum listing the sections the aggregator handles, with UNDEFINED last.
 */
using System.Windows;

namespace PelriTia
{
    internal partial class ReportCardAggregator
    {
        private enum DatabaseSection
        {
            Field = 0,
            Script = 1,
            CustomFunction = 2,
            Layout = 3,
            LayoutObject = 4,
            Menu = 5,
            AccessPrivilege = 6,
            UNDEFINED = 7
        }
    }
}
