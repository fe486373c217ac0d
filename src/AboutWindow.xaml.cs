using System;
using System.Globalization;
using System.Windows;

namespace PelriTia
{
    /// <summary>
    /// Shows the version and the system data that a bug report carries.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            versionText.Text = "Version " + InfoPListReader.getVersionNumber();
            gestaltText.Text = gestaltDataString();
        }

        /// <summary>
        /// Version and system data, one "label: value" line each, for the body of the bug-report
        /// mail.
        /// </summary>
        public static string gestaltDataString()
        {
            return "Version: " + InfoPListReader.getVersionNumber() + "\r\n"
                + "Windows: " + Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)") + "\r\n"
                + "Process: " + (Environment.Is64BitProcess ? "64-bit" : "32-bit") + "\r\n"
                + ".NET runtime: " + Environment.Version + "\r\n"
                + "Culture: " + CultureInfo.CurrentCulture.Name + "\r\n";
        }
    }
}
