/*
 * Parses a string as a 64-bit integer and returns -1 for null, empty or non-numeric input, the
 * value maxValueForIntegerArray later maps to 0.
 */
using System;

namespace PelriTia
{
    public static class StringExtensionForTCS
    {
        public static long stringToIntFaultTolerant(this String self)
        {
            long result = 0;
            bool success = Int64.TryParse(self, out result);
            if (success)
            {
                return result;
            }
            return -1;
        }
    }
}
