/*
 * Update dialog with three modes, picked by calling one prep method after construction and before
 * Show. The prep methods set the message, button label and notes content, along with the flags
 * buttonMain_Click reads. The transition mode opens a web page and shuts the app down, and the
 * renewal mode opens a checkout page with the license key and closes. The install mode downloads
 * the installer to the temp folder while a progress bar runs, then starts it silently and shuts
 * the application down. disableExternalNav is false only after a prep method finishes, and link
 * clicks are then sent to the external browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Navigation;

namespace PelriTia
{

    public partial class LorrivikSparkleUpdate : System.Windows.Window
    {
        /// <summary>
        /// Empty except in install mode; it is the download source used by buttonMain_Click.
        /// </summary>
        private string installerURL = "";
        private string installerLocalPath = "";
        private bool availableFlag = true;
        private string license = "";
        /// <summary>
        /// Checked before availableFlag in buttonMain_Click, so the transition mode wins over the
        /// other two.
        /// </summary>
        private bool transitionMessageFlag = false;
        /// <summary>
        /// While true, the navigating handler lets every navigation through; each prep method keeps
        /// it true during its own setup.
        /// </summary>
        private bool disableExternalNav = true;

        public LorrivikSparkleUpdate()
        {
            InitializeComponent();
            Topmost = false;
            // The progress bar stays hidden until a download starts in setupProgressBar.
            progressBar.Visibility = System.Windows.Visibility.Hidden;
            progressBarText.Visibility = System.Windows.Visibility.Hidden;
        }

        public void prepWithAvailableUpdate(SparkleVersion targetVersion)
        {
            disableExternalNav = true;
            availableFlag = true;
            updateAvailableTextBlock.Text = "There is a new update (version " + targetVersion.version + ") available for FMPerception!  Please close all other FMPerception windows before clicking \"Update & Restart\".";
            buttonMain.Content = "Update & Restart";
            updateNotesWebBrowser.Navigate(targetVersion.releaseNotesURL);
            installerURL = targetVersion.installerURL;

            license = "";
            disableExternalNav = false;
        }
        

        public void prepWithUnavailableUpdate(SparkleVersion targetVersion, String userLicense)
        {
            disableExternalNav = true;
            availableFlag = false;
            updateAvailableTextBlock.Text = "There is a new update (version " + targetVersion.version + ") available, but your FMPerception support does not extend that far.  You must renew your support before you can install this update.";
            buttonMain.Content = "Renew Support";
            updateNotesWebBrowser.Navigate(targetVersion.releaseNotesURL);
            installerURL = "";
            license = userLicense;
            disableExternalNav = false;
        }

        public void prepWithTransitionMessage()
        {
            disableExternalNav = true;
            availableFlag = false;
            transitionMessageFlag = true;
            updateAvailableTextBlock.Text = "WARNING: You must uninstall FMPerception and reinstall to receive future updates!  Please close all other FMPerception windows before clicking \"Update Now\".";
            buttonMain.Content = "Update Now";
            installerURL = "";
            license = "";

            String htmlPage = @"TransitionMessage.html";

            // CodeBase is a file URI, so the folder is joined with HTML\ and converted back into a
            // local path through Uri.LocalPath.
            Uri u = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) + "\\HTML\\" + htmlPage);
            String htmlPath = u.LocalPath;

            String contents = "";
            // If the file is missing, StreamReader throws and the window is never populated.
            using (StreamReader reader = new StreamReader(htmlPath))
            {
                String line = reader.ReadToEnd();
                Console.WriteLine(line);
                contents = line;
            }

            if (contents == "" || contents == null)
            {
                Trace.WriteLine("-----------------------------------------Web View set to blank (PREP) ----------------------------------------");
                // A file with no content shows an empty page instead.
                updateNotesWebBrowser.NavigateToString(@"<html></html>");
            }
            else
            {
                Trace.WriteLine("-----------------------------------------Web View populated (PREP) ----------------------------------------");
                updateNotesWebBrowser.NavigateToString(contents);
            }
            disableExternalNav = false;
        }
        

        private void buttonMain_Click(object sender, RoutedEventArgs e)
        {
            if (transitionMessageFlag)
            {
                Process.Start("http://www.vendor.example");
                Application.Current.Shutdown();
            }
            else if (availableFlag)
            {
                string tempDir = System.IO.Path.GetTempPath();
                // The installer is saved under one fixed name in the temp folder, so each download
                // overwrites the previous one.
                installerLocalPath = tempDir + "FMPerceptionUpdateInstaller.exe";
                Trace.WriteLine("SOURCE PATH -> " + installerURL);
                Trace.WriteLine("DOWNLOAD PATH -> " + installerLocalPath);
                setupProgressBar();

                using (WebClient wc = new WebClient())
                {
                    wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                    wc.DownloadFileCompleted += wc_DownloadFileCompleted;
                    // The download runs asynchronously; the rest of the flow continues in the
                    // progress and completion handlers.
                    wc.DownloadFileAsync(new Uri(installerURL), installerLocalPath);
                }
            }
            else
            {
                // Renewal mode: the stored license key is appended to the checkout query before
                // the window closes.
                Process.Start("https://www.vendor.example/checkout/?edd_license_key=" + license + "&download_id=82638");
                this.Close();
            }
        }

        

        /// <summary>
        /// WebClient raises these events on the UI thread that started the download, so the
        /// controls can be updated directly.
        /// </summary>
        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Trace.WriteLine(string.Format("FILE DOWNLOAD PROGRESS -> {0}", e.ProgressPercentage));
            progressBar.Value = e.ProgressPercentage;
            progressBarText.Text = String.Format("{0}%", progressBar.Value);
        }

        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Trace.WriteLine(string.Format("FILE DOWNLOAD COMPLETED!!!"));
            progressBar.Value = 100;
            // GetFileSize returns 0 for a missing file, so a download that never created the file
            // fails the size check below.
            long fileLength = GetFileSize(installerLocalPath);

            Trace.WriteLine(string.Format("-- File Size -> {0}", fileLength));

            // fileLength of a 404 html is about 162, real installer is over 600K.
            if (e.Error == null && !e.Cancelled && fileLength > 100)
            {
                // /SILENT: Shows installation progress window, but does not ask any questions, uses default settings && silently installs.
                // /SP- : Disables the This will install... Do you wish to continue prompt at the beginning of Setup
                Process.Start(installerLocalPath, "/SILENT /SP-");
                // The app shuts down right after starting the installer and does not wait for it
                // to finish.
                Application.Current.Shutdown();

            } else
            {
                // On failure the bar returns to 0 but stays visible, and the button can be clicked
                // again to retry.
                progressBar.Value = 0;
                MyDialogs.dialogCancel("Download Error", "The installer for the new version was not successfully downloaded. Check your internet connection and try again.");
            }
        }

        /// <summary>
        /// Returns 0 instead of throwing when the file does not exist.
        /// </summary>
        public static long GetFileSize(String filename)
        {
            FileInfo info = new FileInfo(filename);
            if (!info.Exists)
            {
                return 0;
            }
            return info.Length;
        }


        private void setupProgressBar ()
        {
            progressBar.Value = 0;
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            progressBarText.Text = String.Format("{0}%", progressBar.Value);
            progressBar.Visibility = System.Windows.Visibility.Visible;
            progressBarText.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Content loaded with NavigateToString arrives with a null Uri and is allowed. Any real
        /// URL is cancelled in the window and opened in the system browser instead.
        /// </summary>
        private void updateReleaseNotes_navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            if (!disableExternalNav)
            {
                // Check we're not first loading internal content
                if (e.Uri != null)
                {
                    // Cancel the in-window navigation
                    e.Cancel = true;

                    // Spawn a new browser at the same URL
                    Process.Start(e.Uri.AbsoluteUri);
                }
            }
        }

    }
}
