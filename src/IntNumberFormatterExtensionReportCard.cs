/*
 * Int versions of the double formatters: each casts to double and delegates, so the output is the
 * same, including the dash for 0.
 */
namespace PelriTia
{
    public static class IntNumberFormatterExtensionReportCard
    {
        public static string basicNumberFormatter0(this int value)
        {
            return ((double)value).basicNumberFormatter0();
        }

        public static string basicNumberFormatter1(this int value)
        {
            return ((double)value).basicNumberFormatter1();
        }

        public static string basicNumberFormatter2(this int value)
        {
            return ((double)value).basicNumberFormatter2();
        }

        public static string percentNumberFormatter2(this int value)
        {
            // P2 scales by 100, so an int 1 prints as 100.00 with the culture's percent sign.
            return ((double)value).percentNumberFormatter2();
        }
    }
}
