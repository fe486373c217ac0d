/*
 * Plain data holder for one appcast item, filled by filterVersions and read by the update window.
 */
using System;

using System.Windows;
using System.Windows.Controls;


namespace PelriTia
{
    public class SparkleVersion
    {
        public string title;
        public string releaseNotesURL;
        public System.DateTime pubdate;
        public string installerURL;
        public string version;
    }


}
