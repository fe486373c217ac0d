using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace PelriTia
{
    public partial class MainWindow : Window
    {
        #region Fields

        // File and folder paths
        string fileFolderTargetPath;
        string sourceSummaryImportPath;

        // Object selection tracking
        BrowserItem lastSelectedRealObject;
        /// <summary>
        /// These three lists have no initializer, so each stays null until assigned and must be
        /// checked or created before use.
        /// </summary>
        List<RestorationMemoryNode> restorationMemoryNodeArray;
        List<string> currentBrowserSelectionIndexIDs;
        List<string> currentTableViewSelectionIDs;
        /// <summary>
        /// Starts false, the same as the default value for a bool field.
        /// </summary>
        bool changingDepthFlag = false;

        // Sorting
        System.Windows.Controls.DataGridColumn previouslySortedColumn;

        // Preferences
        Preferences prefWindow;

        // ClickOnce update flag
        private bool ClickOnceUpdateAvailable;

        // Lock that WPF takes around ListViewContents when it is changed off the UI thread
        private readonly object ItemsLock = new object();

        #endregion

        #region Window events named in MainWindow.xaml

        // The constructor and its Loaded handlers do the window's set-up, so these only trace.
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("MainWindow_SourceInitialized");
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("MainWindow_Loaded");
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Closing a browser window");
        }

        #endregion
    }
}
