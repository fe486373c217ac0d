using System;
using System.IO;
using System.Xml;

namespace PelriTia
{
    /// <summary>
    /// Reads the program's version and release date from Info.plist, which is shipped beside the
    /// program.
    /// </summary>
    class InfoPListReader
    {
        public static string getVersionNumber()
        {
            return valueForKey("CFBundleShortVersionString");
        }

        /// <summary>
        /// The plist date is UTC, and so is the returned date, which is why the registration screen
        /// shows it in UTC.
        /// </summary>
        public static DateTime getPListReleaseDate()
        {
            return XmlConvert.ToDateTime(valueForKey("ReleaseDate"), XmlDateTimeSerializationMode.Utc);
        }

        /// <summary>
        /// Support that expired on or after the release date still covers this version, the same
        /// rule as the licence check before an activation.
        /// </summary>
        public static bool supportExpirationDateStringAfterReleaseDate(string date)
        {
            return !getPListReleaseDate().isGreaterThanDate(date.dateStringToNSDate());
        }

        private static string valueForKey(string key)
        {
            XmlDocument plist = new XmlDocument();
            plist.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info.plist"));
            return plist.xmlStringByXPath("/plist/dict/key[. = '" + key + "']/following-sibling::*[1]");
        }
    }
}
