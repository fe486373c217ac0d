/*
 * List extensions: deduplicating strings, and taking a maximum that treats an empty list or a -1
 * maximum as 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace PelriTia
{
    public static class ListExtensionForTCS
    {
        public static List<string> uniqueValues(this List<string> list1)
        {
            // Duplicates are found with the default case-sensitive string comparison, and the
            // order comes from HashSet enumeration, which need not match the input order.
            return ((new HashSet<string>(list1)).ToList());
        }

        public static int maxValueForIntegerArray (this List<int> list1)
        {
            if (list1.Count() == 0)
            {
                return 0;
            } else
            {
                int returnValue = list1.Max();
                // A -1 maximum means every entry was -1, the value stringToIntFaultTolerant
                // returns on failure, so it is reported as 0; other negatives pass through, so
                // {-5, -3} gives -3.
                if (returnValue == -1)
                {
                    return 0;
                } else
                {
                    return returnValue;
                }
                
            }
        }

        /// <summary>
        /// The long overload follows the same rules: an empty list or a maximum of exactly -1 gives
        /// 0.
        /// </summary>
        public static long maxValueForIntegerArray(this List<long> list1)
        {
            if (list1.Count() == 0)
            {
                return 0;
            }
            else
            {
                long returnValue = list1.Max();
                if (returnValue == -1)
                {
                    return 0;
                }
                else
                {
                    return returnValue;
                }
            }
        }
    }
}
