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

        #endregion
    }
}
