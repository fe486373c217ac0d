/*
 * Extension methods that format a double for display in the current culture, with group separators
 * and zero, one or two decimals, or as a percent with two decimals.
 */
using System.Globalization;

namespace PelriTia
{
    public static class DoubleNumberFormatterExtensionReportCard
    {
        public static string basicNumberFormatter0(this double value)
        {
            // The cast truncates toward zero, so any value strictly between -1 and 1, such as 0.7,
            // returns the dash instead of a rounded 1.
            if ((int)value == 0)
            {
                return "--";
            }
            return value.ToString("#,##0", CultureInfo.CurrentCulture);
        }

        public static string basicNumberFormatter1(this double value)
        {
            return value.ToString("#,##0.0", CultureInfo.CurrentCulture);
        }

        public static string basicNumberFormatter2(this double value)
        {
            return value.ToString("#,##0.00", CultureInfo.CurrentCulture);
        }

        public static string percentNumberFormatter2(this double value)
        {
            return value.ToString("P2", CultureInfo.CurrentCulture);
        }
    }
}
