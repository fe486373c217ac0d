/*
 * Checks an RSS appcast for releases newer than the running version and decides which one the user
 * may install. checkForUpdates downloads the feed with downloadVersionXML and splits it with
 * filterVersions into two candidates, ordered by the license end date. It then opens
 * LorrivikSparkleUpdate, prepared either to install the newest release the license covers or to
 * ask for renewal for a newer one. If no newer release exists, a message box appears, but only
 * when silent is false.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Xml;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace PelriTia
{
    class LorrivikSparkle
    {

        /// <summary>
        /// The feed location; filterVersions expects an rss/channel/item layout with an enclosure
        /// carrying version and url attributes.
        /// </summary>
        private string appcastURL = "https://updates.vendor.example/winsparkle/FMPerception_Appcast_Windows.xml";
     

        /// <summary>
        /// If the download fails, nothing is shown even when silent is false, because the null
        /// document skips every branch.
        /// </summary>
        public void checkForUpdates(RegistrationWrapper registrationWrapper, bool silent = true)
        {
            LorrivikSparkle ramSparky = this;

            // Grab the XML for what is supposedly the current version published
            XmlDocument xmlDoc = ramSparky.downloadVersionXML();


            if (xmlDoc != null)
            {

                // Populate two "SparkleVersion" objects for the versions we are interested in...
                // The latest release allowed by the registration - Version 1 
                // The very latest release beyond the registration - Version 2
                Tuple<SparkleVersion,SparkleVersion> versions = ramSparky.filterVersions(xmlDoc, registrationWrapper.regLicenseEndDate, InfoPListReader.getVersionNumber());


                SparkleVersion latestAllowedVersion = versions.Item1;
                SparkleVersion veryLatestVersion = versions.Item2;
                Trace.WriteLine("Versions Found...");

                //UPDATES AVAILABLE
                if (latestAllowedVersion != null)
                {
                    LorrivikSparkleUpdate rToUpdate = new LorrivikSparkleUpdate();
                    rToUpdate.prepWithAvailableUpdate(latestAllowedVersion);
                    rToUpdate.Show();


                    // The window is raised to the top and then released, so it comes to the front
                    // without staying above other windows.
                    rToUpdate.Activate();
                    rToUpdate.Topmost = true;

                    
                    // Workaround for window pop up issue: 
                    // https://answers.microsoft.com/en-us/windows/forum/windows_10-performance/windows-10-issue-popup-windows-task-bar-and/72701e41-a996-43a0-8f4d-d1e329fec1d6
                    rToUpdate.Topmost = false;
                    rToUpdate.Focus();


                } else if (veryLatestVersion != null)
                {

                    LorrivikSparkleUpdate rToUpdate = new LorrivikSparkleUpdate();
                    // The license string is handed to the window so its button can build the
                    // renewal link.
                    rToUpdate.prepWithUnavailableUpdate(veryLatestVersion, registrationWrapper.license);
                    rToUpdate.Show();

                }
                else
                {
                    if (!silent) {
                        MyDialogs.dialogOK("FMPerception is up to date", "No new updates are available.");
                    }
                }
            }
        }

        public XmlDocument downloadVersionXML()
        {

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // Assigning the protocol replaces the process-wide setting, so every later
                // connection through ServicePointManager uses TLS 1.2 only.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                xmlDoc.Load(appcastURL);
                return xmlDoc;
            } catch
            {
                Trace.WriteLine("Failed to pull XML.  Catch needs to be more specific to provide more detail");
            }

            return null;
            
        }

        /// <summary>
        /// Returns (newest release the license covers, newest release past it); either item is null
        /// when there is no such release.
        /// </summary>
        public Tuple<SparkleVersion,SparkleVersion> filterVersions (XmlDocument doc, DateTime registrationExpiration, string currentVersionString)
        {
            List<XmlNode> nodes = doc.nodeArrayForPath("/rss/channel/item");
            Version appVersion = currentVersionString.toVersion();

            SparkleVersion latestVersionAvailableToRegistrationLevel = null;
            SparkleVersion veryLatestVersion = null;

            foreach (XmlNode node in nodes)
            {
                string publishedVersion = node.xmlStringByXPath("./enclosure/@version");
                // Only strictly newer versions count, so a feed entry equal to the running version
                // is ignored.
                int comparison = publishedVersion.toVersion().CompareTo(appVersion);
                if (comparison > 0)
                {
                    // pubDate looks different for every one due to timezone ("Wed, 08 Jan 2020 22:44:45 -0000" or "Wed, 08 Jan 2020 22:44:45 +0000"), but in all cases the date+time is correct.
                    string pubDateAsString = node.xmlStringByXPath("./pubDate");
                    CultureInfo provider = CultureInfo.InvariantCulture;
                    // ParseExact throws FormatException if an item's pubDate does not match this
                    // pattern, and the exception is not caught here.
                    DateTime pubDate = DateTime.ParseExact(pubDateAsString, "ddd, dd MMM yyyy HH:mm:ss K", provider);

                    // A release published exactly at the expiration moment still counts as
                    // covered, because only a strictly later date goes to the renewal bucket.
                    if (pubDate.CompareTo(registrationExpiration) > 0)
                    {
                        Trace.WriteLine("pubDate of version is greater - We can't upgrade to this without renewing support");

                        // Each bucket keeps the first qualifying item in document order. For
                        // example, with items 1.4 (published after expiry) and then 1.3 (published
                        // before), and the app at 1.2, the result is (1.3, 1.4).
                        if (veryLatestVersion == null)
                        {
                            veryLatestVersion = new SparkleVersion();
                            veryLatestVersion.title = node.xmlStringByXPath("./title");
                            veryLatestVersion.releaseNotesURL = node.xmlStringByXPath("./releaseNotesLink");
                            veryLatestVersion.pubdate = pubDate;
                            veryLatestVersion.installerURL = node.xmlStringByXPath("./enclosure/@url");
                            veryLatestVersion.version = publishedVersion;
                        }

                        // The require registration date is before the most recent upload (pubDate), so it doesn't update us.
                    }
                    else
                    {
                        Trace.WriteLine("registrationExpiration is greater or matches release - Let them have it.");

                        if (latestVersionAvailableToRegistrationLevel == null)
                        {
                            latestVersionAvailableToRegistrationLevel = new SparkleVersion();
                            latestVersionAvailableToRegistrationLevel.title = node.xmlStringByXPath("./title");
                            latestVersionAvailableToRegistrationLevel.releaseNotesURL = node.xmlStringByXPath("./releaseNotesLink");
                            latestVersionAvailableToRegistrationLevel.pubdate = pubDate;
                            latestVersionAvailableToRegistrationLevel.installerURL = node.xmlStringByXPath("./enclosure/@url");
                            latestVersionAvailableToRegistrationLevel.version = publishedVersion;
                        }
                    }

                }
            }


            return new Tuple<SparkleVersion, SparkleVersion>(latestVersionAvailableToRegistrationLevel, veryLatestVersion);

        }
    }
}
