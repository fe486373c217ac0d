/*
 * Compares two sets of exported XML files. The user picks an original summary and a modified
 * summary, and the File entries of each fill a grid. Start pairs the entries by name, ignoring
 * case, and loads each pair from the folder of its own summary. A DiffProcessor compares each
 * pair, and its mismatches go to the changes grid. Files present on one side only, and pairs that
 * resolve to the same path, get warning entries. Selecting a change writes both nodes' detail text
 * into one reused comparison window, which a double-click shows. The changes grid exports as CSV.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PelriTia
{
    /// <summary>
    /// Interaction logic for DiffWindow.xaml
    /// </summary>
    public partial class DiffWindow : Window
    {
        /// <summary>
        /// These back the three grids; the constructor makes this window their DataContext. They
        /// are MTObservableCollection because processDiff adds changes from inside Parallel.ForEach
        /// workers.
        /// </summary>
        public MTObservableCollection<FileListItem> dataGridOriginalFilesContents { get; set; } = new MTObservableCollection<FileListItem>();
        public MTObservableCollection<FileListItem> dataGridModifiedFilesContents { get; set; } = new MTObservableCollection<FileListItem>();
        public MTObservableCollection<BrokenNodeMatch> dataGridChangesContents { get; set; } = new MTObservableCollection<BrokenNodeMatch>();

        /// <summary>
        /// These hold the full paths of the chosen summary files and are set by
        /// chooseTargetXMLFile. Every file link is resolved against the folder of one of these
        /// paths. Each stays empty until its side's summary is chosen.
        /// </summary>
        private string summaryFilePathModified = "";
        private string summaryFilePathOriginal = "";

        /// <summary>
        /// processDiff fills these only for pairs that produced at least one mismatch, keyed by the
        /// relative file link. A later pair with the same link overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, XmlDocument> originalXMLDocumentDictionary = new Dictionary<string, XmlDocument>();
        private Dictionary<string, XmlDocument> modifiedXMLDocumentDictionary = new Dictionary<string, XmlDocument>();

        /// <summary>
        /// One comparison window serves this window for its whole life. It hides instead of closing
        /// until OnClosing here sets closable.
        /// </summary>
        private DiffComparisonWindow comparisonWindow = new DiffComparisonWindow();
        private QueryController queryController = new QueryController();
        private Preferences prefWindow;


        public DiffWindow()
        {
            InitializeComponent();

            comparisonWindow.Hide();

            // These lines make this window the binding source for all three grids.
            dataGridOriginalFiles.DataContext = this;
            dataGridModifiedFiles.DataContext = this;
            dataGridChanges.DataContext = this;

            butCancel.IsEnabled = false;
            butStart.IsEnabled = true;

            // These calls set the labels to "0 files" and "0 changes" before anything is loaded.
            updateOriginalCount();
            updateModifiedCount();
            updateChangeCount();

            // Runs PreferenceManager.prepFunctionPreferences once, so preferences are in effect
            // before any processing.
            preferencesUpdatedMessage();
        }


        
        /// <summary>
        /// Marks the shared comparison window closable and closes it, so the hidden window does not
        /// outlive this one. The close of this window is not cancelled.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine ("Closing a diff window");
            comparisonWindow.closable = true;
            comparisonWindow.Close();
        }


        #region Diff DataGrid Support

        private void dataGridRowChanges_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("dataGridRow_DoubleClick - STUB");
            // The "as" cast turns a missing selection or a row of another type into null.
            BrokenNodeMatch selectedItem = this.dataGridChanges.SelectedItem as BrokenNodeMatch;
            doubleClickSelectedItem(selectedItem);
        }

        /// <summary>
        /// Shows the shared comparison window with the text the last selection change put in it.
        /// The argument is not read, so a null selection still shows the window.
        /// </summary>
        private void doubleClickSelectedItem(BrokenNodeMatch selectedItem)
        {
            comparisonWindow.Show();
        }

        #endregion

        /// <summary>
        /// Refills the comparison panes on each selection change. A cleared selection gives null,
        /// which leaves the previous text in place.
        /// </summary>
        private void dataGridChanges_SelectedItemChanged(object sender, SelectionChangedEventArgs e)
        { 
        System.Diagnostics.Trace.WriteLine("dataGridChanges_SelectedItemChanged - STUB");
        BrokenNodeMatch selectedItem = this.dataGridChanges.SelectedItem as BrokenNodeMatch;
        if (selectedItem != null)
        {
            UpdateSidebars(selectedItem);
        }


    }

        /// <summary>
        /// Each side of a match gets the same treatment. A query code is derived from the node, and
        /// a BrowserItem is named from the node and that code. Its detail data and then its sidebar
        /// text are pulled, and the text goes to one pane. A side with a null node gets a
        /// placeholder instead.
        /// </summary>
        private void UpdateSidebars(BrokenNodeMatch selectedItem)
        { 
        if (selectedItem != null)
        {
            if (selectedItem.sourceNode != null)
            {
                XmlNode sourceNode = selectedItem.sourceNode;
                XMLQueryType queryCode = Toolbox.generateCodeFromNode(sourceNode);
                BrowserItem sourceBrowserItem = new BrowserItem(queryController.generateNameFromNodeAndCode(sourceNode, queryCode), queryCode, sourceNode, queryController);
                // The detail data is filled before the sidebar text is asked for from the same
                // item. detailsPulled then records that both are present.
                sourceBrowserItem.detailData = queryController.detailDataForBrowserItem(sourceBrowserItem);
                sourceBrowserItem.detailText = queryController.sidebarTextForBrowserItem(sourceBrowserItem);
                sourceBrowserItem.detailsPulled = true;

                comparisonWindow.setOriginal(sourceBrowserItem.detailText);
            }
            else
            {
                // Missing-file and same-path warnings carry no nodes, so their panes show these
                // placeholders.
                comparisonWindow.setOriginal("[NO REPRESENTATIVE ITEM - Original]");
            }

            if (selectedItem.destinationNode != null)
            { 
                XmlNode destinationNode = selectedItem.destinationNode;

                XMLQueryType queryCode = Toolbox.generateCodeFromNode(destinationNode);
                BrowserItem destinationBrowserItem = new BrowserItem(queryController.generateNameFromNodeAndCode(destinationNode, queryCode), queryCode, destinationNode, queryController);
                destinationBrowserItem.detailData = queryController.detailDataForBrowserItem(destinationBrowserItem);
                destinationBrowserItem.detailText = queryController.sidebarTextForBrowserItem(destinationBrowserItem);
                destinationBrowserItem.detailsPulled = true;

                comparisonWindow.setModified(destinationBrowserItem.detailText);

            }
            else
            {
                comparisonWindow.setModified("[NO REPRESENTATIVE ITEM - Modified]");
            }


        }

    }


    #region Menu Item Support
        private void MenuNewDDRBrowser_Click(object sender, RoutedEventArgs e)
    {
        // This opens a separate browser window, passing an empty string, and leaves this window
        // untouched.
        MainWindow mainWindow2 = new MainWindow("");
        mainWindow2.Show();
    }

    private void MenuNewDiffBrowser_Click(object sender, RoutedEventArgs e)
    {
        // The new diff window has its own file lists, comparison window and query controller.
        DiffWindow secondDiffWindow = new DiffWindow();
        secondDiffWindow.Show();
    }

    private void MenuCloseWindow_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private void MenuExitApplication_Click(object sender, RoutedEventArgs e)
    {
        // This ends the whole application, not just this window.
        Application.Current.Shutdown();
    }

      
        private void MenuItemExport_Click(object sender, RoutedEventArgs e)
        {
            // The CSV text is built before the dialog opens. A cancelled dialog simply discards
            // it.
            string csvData = ExportDataGrid(true, this.dataGridChanges);

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = "csv"; // Default file extension
            dlg.Filter = "CSV Files (*.csv)|*.csv|All files (*.*)|*.*"; // Filter files by extension
            // FilterIndex counts from 1, so this selects the CSV filter.
            dlg.FilterIndex = 1;

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            System.IO.Stream myStream;
            // Process save file dialog box results
            if (result == true)
            {
                if ((myStream = dlg.OpenFile()) != null)
                {
                    // StreamWriter over a stream writes UTF-8 by default.
                    using (StreamWriter outputFile = new StreamWriter(myStream))
                    {

                        outputFile.Write(csvData);
                        outputFile.Close();
                    }

                    // Closing the writer has already closed this stream, so this extra close
                    // changes nothing.
                    myStream.Close();
                }
            }
        }

        /// <summary>
        /// Quotes one CSV field. Inner quotes are doubled and CR and LF removed, so every record
        /// stays on one line. Example: say "hi" then CRLF then now becomes "say ""hi""now".
        /// </summary>
        private string FormatCSVField(string data)
        {
            return string.Format("\"{0}\"", data.Replace("\"", "\"\"").Replace("\n", "").Replace("\r", ""));
        }


        /// <summary>
        /// Turns the grid's rows into CSV text with CRLF line ends: one header line, then one line
        /// per item. A visible bound column is read through its binding path. Any other visible
        /// column adds an empty field unless its sort path is "code", so fields stay under their
        /// headers.
        /// </summary>
        public string ExportDataGrid(bool withHeaders, DataGrid grid)
        {
            var list = grid.Items;
            // Items is the grid's view of its collection, so rows come out in the grid's current
            // sort and filter order.
            if (list == null)
            {
                return "";
            }

            var strBuild = new StringBuilder();
            //First categories
            var headers = new List<string>();
            grid.Columns.ToList().ForEach(col =>
            {
                //if visible, and not image
                if (col.Visibility == Visibility.Visible && col.SortMemberPath != "code")
                {
                // Question marks are removed from the header text before it is quoted.
                string header = col.Header.ToString().Replace("?", "");
                headers.Add(FormatCSVField(header));
            }
                
            });

            strBuild.Append(string.Join(",", headers.ToArray())).Append("\r\n");

            //Now records
            foreach (var item in list)
            {
                var record = new List<string>();
                foreach (DataGridColumn col in grid.Columns)
                {
                if (col.Visibility == Visibility.Visible && col is DataGridBoundColumn) {
                    var colprim = col as DataGridBoundColumn;
                    var colFieldBinding = colprim.Binding as System.Windows.Data.Binding;
                    string path = colFieldBinding != null ? colFieldBinding.Path.Path : "";

                    // Reads the value by reflection, using the binding's top-level path. A nested
                    // path or a missing property gives an empty field. A property whose value is
                    // null also gives an empty field.
                    var property = item.GetType().GetProperty(path);
                    
                    if (property != null)
                    {
                // Non-null values use their ToString text under the current culture. Example: an
                // integer 3 exports as "3".
                record.Add(FormatCSVField(Convert.ToString(property.GetValue(item, null)) ?? ""));
                        Trace.WriteLine("\t--Attempting to export column path'" + path + "'.  Auto-Grabbed");
                    }
                    else
                    {
                        record.Add(FormatCSVField(""));
                        Trace.WriteLine("\t--Attempting to export column path'" + path + "'.  Failed.  Blank Inserted.");
                    }

                 }
                else if (col.Visibility == Visibility.Visible)
                {
                    // Visible columns without a binding, such as template columns, still add an
                    // empty field unless their sort path is "code". This keeps later fields in
                    // line with the headers.
                    string sortPath = col.SortMemberPath as string;
                    if (sortPath != "code") {

                    string propertyName = sortPath.Substring(11, sortPath.Length - 12);
                    record.Add(FormatCSVField(""));
                        Trace.WriteLine("\t--Attempting to export column path'" + sortPath + "'.  Image Sort Path Failed - SKIPPED.");
                    }

                }
                }
                strBuild.Append(string.Join(",", record.ToArray())).Append("\r\n");
            }

            return strBuild.ToString();
        }


        private void SettingsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("SettingsMenuItem_Click");
            // The preferences dialog is modal, so this handler waits until it closes.
            this.prefWindow = new Preferences();
            this.prefWindow.ShowDialog();
        }

        /// <summary>
        /// Public, and called once by the constructor. Its only work is
        /// PreferenceManager.prepFunctionPreferences.
        /// </summary>
        public void preferencesUpdatedMessage()
        {
            Trace.WriteLine("Window Prefs updated");

            PreferenceManager.prepFunctionPreferences();
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("AboutMenuItem_Click");
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.ShowDialog();

        }

        private void RegistrationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("AboutMenuItem_Click");
            RegistrationWindow regWindow = new RegistrationWindow(true);
            // The registration screen is prepared before the modal dialog opens.
            regWindow.displayRegistrationScreen();
            regWindow.ShowDialog();

        }

        private void UpdateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("UpdateMenuItem_Click");

            InstallUpdateSyncWithInfo();

        }

        /// <summary>
        /// A ClickOnce install checks for updates through ApplicationDeployment. Any other install
        /// falls back to LorrivikSparkle with the current registration data.
        /// </summary>
        void InstallUpdateSyncWithInfo()
        {
            System.Deployment.Application.UpdateCheckInfo info = null;

            // IsNetworkDeployed is true only for a ClickOnce launch. CurrentDeployment would throw
            // an exception without it.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                System.Deployment.Application.ApplicationDeployment ad =
                    System.Deployment.Application.ApplicationDeployment.CurrentDeployment;


                try
                {
                    // Each failure of the check shows a message and returns, so info is set from
                    // here on.
                    info = ad.CheckForDetailedUpdate();
                }
                catch (System.Deployment.Application.DeploymentDownloadException dde)
                {
                    System.Windows.Forms.MessageBox.Show("The new version of the application cannot be downloaded at this time. \n\nPlease check your network connection, or try again later. Error: " + dde.Message);
                    return;
                }
                catch (System.Deployment.Application.InvalidDeploymentException ide)
                {
                    System.Windows.Forms.MessageBox.Show("Cannot check for a new version of the application. The ClickOnce deployment is corrupt. Please redeploy the application and try again. Error: " + ide.Message);
                    return;
                }
                catch (InvalidOperationException ioe)
                {
                    System.Windows.Forms.MessageBox.Show("This application cannot be updated. It is likely not a ClickOnce application. Error: " + ioe.Message);
                    return;
                }

                if (info.UpdateAvailable)
                {
                    Boolean doUpdate = true;

                    // An optional update asks first, and only OK goes ahead. A required update is
                    // announced with its minimum version and then installed with no choice.
                    if (!info.IsUpdateRequired)
                    {
                        System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("An update is available. Would you like to update the application now?", "Update Available", System.Windows.Forms.MessageBoxButtons.OKCancel);
                        if (!(System.Windows.Forms.DialogResult.OK == dr))
                        {
                            doUpdate = false;
                        }
                    }
                    else
                    {
                        // Display a message that the app MUST reboot. Display the minimum required version.
                        System.Windows.Forms.MessageBox.Show("This application has detected a mandatory update from your current " +
                            "version to version " + info.MinimumRequiredVersion.ToString() +
                            ". The application will now install the update and restart.",
                            "Update Available", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    }

                    if (doUpdate)
                    {
                        try
                        {
                            // Update downloads and installs before returning. Restart then starts
                            // a new instance, and Shutdown ends this WPF application.
                            ad.Update();
                            System.Windows.Forms.MessageBox.Show("The application has been upgraded, and will now restart.");

                            System.Windows.Forms.Application.Restart();

                            Application.Current.Shutdown();


                        }
                        catch (System.Deployment.Application.DeploymentDownloadException dde)
                        {
                            System.Windows.Forms.MessageBox.Show("Cannot install the latest version of the application. \n\nPlease check your network connection, or try again later. Error: " + dde);
                            return;
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("There are no updates available.  You are running the latest and greatest version.");
                    return;
                }
            }
            else
            {
                // The registration wrapper is filled first, then handed to LorrivikSparkle for the
                // update check.
                RegistrationWrapper regWrapper = new RegistrationWrapper();
                regWrapper.requestCurrentRegistrationData(false);
                LorrivikSparkle sparkle = new LorrivikSparkle();
                sparkle.checkForUpdates(regWrapper, false);
            }
        }


        private void FileBugReportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Builds a mailto link for the default mail handler. The subject is fixed
            // percent-encoded text with the escaped version number inside. The body is the escaped
            // gestalt data from AboutWindow.
            string gestaltString = AboutWindow.gestaltDataString();

            var subject = "[FMPerception%20Windows%20-%20Bug%20Report%20-%20version%20" + Uri.EscapeDataString(InfoPListReader.getVersionNumber()) + "]";
            var body = gestaltString;

            string mailto = "mailto:support@vendor.example?subject=" + subject + "&body=" + Uri.EscapeDataString(body);

            Process.Start(mailto);

            // Handled stops this click from going further up the element tree.
            e.Handled = true;
        }


        private void DocumentationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Under .NET Framework, Process.Start with a URL uses the shell, so the default
            // browser opens it.
            System.Diagnostics.Process.Start(RegistrationWrapper.urlSupportPageString);
            e.Handled = true;
        }


        private void ProductPageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(RegistrationWrapper.urlProductPageString);
            e.Handled = true;
        }



    #endregion

    #region Chooser Tab CRUD and Support
    private void ButtonOriginalChoose_Clicked(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("ButtonOriginalChoose_Clicked");
            // A cancelled dialog leaves the list and its path unchanged; the label is refreshed
            // either way.
            chooseTargetXMLFile(this.dataGridOriginalFilesContents);

            updateOriginalCount();
        }

        private void ButtonModifiedChoose_Clicked(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("ButtonModifiedChoose_Clicked");
            chooseTargetXMLFile(this.dataGridModifiedFilesContents);

            updateModifiedCount();
        }

        private void butStart_Click(object sender, RoutedEventArgs e)
        {
            // processDiff runs on this thread and returns only after every pair is done, so the
            // controls are restored afterwards.
            progressBarIndeterminate();
            butCancel.IsEnabled = true;
            butStart.IsEnabled = false;

            processDiff();

            progressBarHide();

            butCancel.IsEnabled = false;
            butStart.IsEnabled = true;
        }

    private void butCancel_Click(object sender, RoutedEventArgs e)
    {
            // This restores the idle state of the progress bar and both buttons.
            progressBarHide();

            butCancel.IsEnabled = false;
            butStart.IsEnabled = true;
    }
    #endregion


    /// <summary>
    /// Rebuilds the change list from scratch. Each named modified entry is checked in parallel
    /// against every original entry, matching names case-insensitively. A match marks both entries
    /// processed, resolves each link against its own summary's folder and warns when both resolve
    /// to one path. When both links are non-empty and both documents have a root element, the pair
    /// is compared and its results added. Finally, every still-unprocessed entry gets a
    /// missing-file entry. Example: originals A.xml and B.xml with modified a.xml give one compared
    /// pair plus one entry for B.xml.
    /// </summary>
    private void processDiff()
    {
        this.dataGridChangesContents.Clear();
        updateChangeCount();

        foreach (var currentModifiedFile in this.dataGridModifiedFilesContents)
        {
            // One processor is made for each modified file. parentViewController gives it a
            // reference back to this window.
            DiffProcessor processor = new DiffProcessor();
            processor.parentViewController = this;

            var modifiedName = currentModifiedFile.filename;

            if (modifiedName != null && modifiedName != "")
            { 
                
                System.Diagnostics.Trace.WriteLine("Starting processing of modified file: " + modifiedName);

                Parallel.ForEach(this.dataGridOriginalFilesContents, currentOriginalFile => {

                    var originalName = currentOriginalFile.filename;

                    if (originalName != null && originalName != "")
                    {

                        // ToLower on both names makes the match case-insensitive under the current
                        // culture: "Sales.xml" matches "sales.XML".
                        if (modifiedName.ToLower() == originalName.ToLower())
                        { 


                        System.Diagnostics.Trace.WriteLine("--found matching original file: " + originalName);

                        currentModifiedFile.processed = true;
                        currentOriginalFile.processed = true;

                        // Every ".//" is removed, leaving a path relative to the summary's folder.
                        // Example: ".//Sales.xml" becomes "Sales.xml".
                        var originalRelativePath = currentOriginalFile.filelink.Replace(".//", "");
                        var modifiedRelativePath = currentModifiedFile.filelink.Replace(".//", "");

                        // Only the summary's directory is kept. Example: C:\ddr1\Summary.xml with
                        // Sales.xml gives C:\ddr1\Sales.xml.
                        var originalFilePath = DiffWindow.ChangeFilename(this.summaryFilePathOriginal, originalRelativePath);
                        var modifiedFilePath = DiffWindow.ChangeFilename(this.summaryFilePathModified, modifiedRelativePath);


                            // Equal paths mean both summaries point to one file on disk. A warning
                            // is added, and the comparison below still runs.
                            if (originalFilePath == modifiedFilePath)
                            {
                                BrokenNodeMatch warningMatch = new BrokenNodeMatch(source: null, destination: null, type: XMLNodeMismatchType.MissingFile, message: "While the summary files are different, they both point to the same backing DDR file specific to file '" + currentModifiedFile.filename + "'.  You should export your 2 DDRs to different folders to resolve.");
                                    warningMatch.messageFile = currentModifiedFile.filename;
                                    warningMatch.messageInterface = "OS File System";
                                    this.dataGridChangesContents.Add(warningMatch);
                                }

                        // An empty link on either side skips the comparison. Both entries are
                        // already marked processed, so neither is reported as unmatched.
                        if ((originalRelativePath != null && originalRelativePath != "") && (modifiedRelativePath != null && modifiedRelativePath != ""))
                        {
                            // Forces a full collection and waits for finalizers before two more
                            // documents are loaded. This frees earlier documents that are no
                            // longer referenced.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                                // Each call joins the link with the summary's folder and reads the
                                // file from disk. The dictionaries above are not read here.
                                var originalDocument = getXMLDocumentFromFileDictionary(this.summaryFilePathOriginal, originalRelativePath);
                                var modifiedDocument = getXMLDocumentFromFileDictionary(this.summaryFilePathModified, modifiedRelativePath);

                                // xmlDocumentForPath returns a document even when loading fails,
                                // so callers check DocumentElement rather than null.
                                if (originalDocument?.DocumentElement == null)
                                {
                                    Trace.WriteLine(" --BUSTED DOCUMENT - ORIGINAL: " + originalName);
                                }

                                if (modifiedDocument?.DocumentElement == null)
                                {
                                    Trace.WriteLine(" --BUSTED DOCUMENT - MODIFIED: " + modifiedName);
                                }

                                if (originalDocument?.DocumentElement != null && modifiedDocument?.DocumentElement != null)
                            {
                                processor.checkMatchingDocuments(originalDocument, modifiedDocument);


                                System.Diagnostics.Trace.WriteLine(string.Format("*****Processing Complete Single File - Found {0} errors", processor.singleFileResultsArray.Count));

                                if (processor.singleFileResultsArray.Count > 0)
                                {
                                    this.originalXMLDocumentDictionary[originalRelativePath] = originalDocument;
                                    this.modifiedXMLDocumentDictionary[modifiedRelativePath] = modifiedDocument;
                                }

                                foreach (var failure in processor.singleFileResultsArray)
                                {
                                        // MTObservableCollection sends each addition to bound
                                        // views on their own dispatcher.
                                        this.dataGridChangesContents.Add(failure);
                                }
                            }
                        }
                    }
                }

                });

                // Updated after each modified file, because Parallel.ForEach returns only when its
                // whole scan is done.
                updateChangeCount();
            }
        }




            //MARK: Take care of unmatched files
            foreach (var unMatchedOriginalFile in this.dataGridOriginalFilesContents) {
                // An original entry stays unprocessed if its name is empty or matched no modified
                // name, and it is reported here.
                if (unMatchedOriginalFile.processed == false) {
                    BrokenNodeMatch warningMatch = new BrokenNodeMatch(source: null, destination: null, type: XMLNodeMismatchType.MissingFile, message: "Original file '" + unMatchedOriginalFile.filename + "' has no matching Modified file.");
                    warningMatch.messageFile = unMatchedOriginalFile.filename;
                    warningMatch.messageInterface = "OS File System";
                    this.dataGridChangesContents.Add(warningMatch);
                }
            }

            foreach (var unMatchedModifiedFile in this.dataGridModifiedFilesContents)
            {
                // Modified entries with empty names never enter the comparison, so they also land
                // here.
                if (unMatchedModifiedFile.processed == false)
                {
                    BrokenNodeMatch warningMatch = new BrokenNodeMatch(source: null, destination: null, type: XMLNodeMismatchType.MissingFile, message: "Modified file '" + unMatchedModifiedFile.filename + "' has no matching Original file.");
                    warningMatch.messageFile = unMatchedModifiedFile.filename;
                    warningMatch.messageInterface = "OS File System";
                    this.dataGridChangesContents.Add(warningMatch);
                }
            }


            // The final count includes every warning for an unmatched file.
            updateChangeCount();
    }

        /// <summary>
        /// Returns true when every character is legal in XML. VerifyXmlChars throws on the first
        /// illegal one, and that becomes false.
        /// </summary>
        private static Boolean IsValidXmlString(string text)
        {
            try
            {
                XmlConvert.VerifyXmlChars(text);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves a link against the folder of a summary path and loads the file from disk. No
        /// dictionary is consulted.
        /// </summary>
        private XmlDocument getXMLDocumentFromFileDictionary(string fileFolderTargetPath, string fileLink)
        {
            var targetURL = DiffWindow.ChangeFilename(fileFolderTargetPath, fileLink);

            System.Diagnostics.Trace.WriteLine("getXMLDocumentFromFileDictionary -> " + targetURL);

            return xmlDocumentForPath(targetURL);
        }


        /// <summary>
        /// Joins the directory of path with newFilename using the platform separator. Example:
        /// C:\a\Summary.xml with Sales.xml gives C:\a\Sales.xml. A path with no directory part
        /// gives an empty directory, so the result starts with the separator.
        /// </summary>
        public static String ChangeFilename(String path, String newFilename)
        {

            var directory = Path.GetDirectoryName(path);
            var extension = Path.GetExtension(path);
            string newPath = String.Format("{0}{1}{2}", directory, Path.DirectorySeparatorChar, newFilename);

            return newPath;
        }



    /// <summary>
    /// Lets the user pick one summary file and imports its entries into targetList. The path is
    /// then stored as the original or the modified summary path. The path is stored even when the
    /// file is rejected as a summary.
    /// </summary>
    private void chooseTargetXMLFile(ObservableCollection<FileListItem> targetList)
    {
        String filePath = null;

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "XML Files (.xml)|*.xml|All Files (*.*)|*.*";

            openFileDialog.FilterIndex = 1;
        openFileDialog.Multiselect = false;
        //Title - Optional parameter used to specify the title of the dialog box.
        openFileDialog.Title = "Select the Summary.xml file for the target DDR.  It will likely be the smallest file.";

        Nullable<bool> result = openFileDialog.ShowDialog();

        if (result == true)
        {
                filePath = openFileDialog.FileName;

                Trace.WriteLine("chooseTargetXMLFile -> Selected file to import: " + filePath);

            completeImportProcess(targetPath: filePath, targetList: targetList);
            // Casting both to object forces a reference comparison. Any list other than the
            // original one counts as the modified side.
            if ((object)targetList == (object)this.dataGridOriginalFilesContents)
            {
                this.summaryFilePathOriginal = filePath;
                }
                else
                {
                    this.summaryFilePathModified = filePath;
                }
        }
        else
        {
                Trace.WriteLine("chooseTargetXMLFile -> NO SELECTED FILE...");
        }

        }

         /// <summary>
         /// Loads the file and replaces the list's content only when it passes isValidSummaryFile.
         /// Otherwise it shows an error and empties the list.
         /// </summary>
         private void completeImportProcess(String targetPath, ObservableCollection<FileListItem> targetList)
         {
             if (xmlDocumentForPath(targetPath) is XmlDocument targetDoc)
             {
                    if (isValidSummaryFile(theDoc: targetDoc))
                    {
                        // Clearing first makes a second import replace the earlier entries instead
                        // of adding to them.
                        targetList.Clear();

                        foreach (var importFile in fileArrayFromSummaryXMLDocument(targetDoc))
                        {
                            targetList.Add(importFile);
                        }
                    }
                    else
                    {
                        MessageBox.Show("The provided file is not a valid FileMaker DDR Summary.xml file.", "Error...");
                        targetList.Clear();
                    }
             }

      }


    /// <summary>
    /// Loads an XML file with fallbacks. XmlDocument.Load is tried first. If it fails for any
    /// reason other than memory, the text is read whole. Text that holds characters illegal in XML
    /// has them stripped before LoadXml is tried. Each failure shows a message box, yet the
    /// document object is still returned rather than null.
    /// </summary>
    private XmlDocument xmlDocumentForPath(String path)
    {

            XmlDocument xmlDocument;

            xmlDocument = new XmlDocument();

            try
            {
                xmlDocument.Load(path);
            }
            catch (System.OutOfMemoryException)
            {
                Trace.WriteLine("Not enough memory to load file - " + path);
                MessageBox.Show("Not enough memory to load file -> " + path);

            }
            catch
            {
                Trace.WriteLine("XML Formatting load problem.  Attempting workaround");
                String sourceFile;
                try
                {
                    // ReadAllText detects the encoding from a byte order mark and otherwise reads
                    // UTF-8. An encoding declared in the XML header is not used on this path.
                    sourceFile = System.IO.File.ReadAllText(path);
                }
                catch
                {
                    Trace.WriteLine("Unable to read file - " + path);
                    MessageBox.Show("File could not be read -> " + path);
                    return xmlDocument;
                }
                // Text made only of legal characters gets one more try as a string. Otherwise the
                // illegal characters are removed first.
                if (DiffWindow.IsValidXmlString(sourceFile))
                {
                    try
                    {
                        xmlDocument.LoadXml(sourceFile);

                    }
                    catch
                    {
                        Trace.WriteLine("File indicated well encoded, but still failed to load.");
                        MessageBox.Show("File is not well-formed XML -> " + path);

                    }

                }
                else
                {
                    String newXMLData = RemoveInvalidXmlChars(sourceFile);
                    try
                    {
                        xmlDocument.LoadXml(newXMLData);

                    }
                    catch
                    {
                        Trace.WriteLine("File indicated poorly encoded, attempted cleanup, but still failed to load.");
                        MessageBox.Show("File is not well-formed XML -> " + path);

                    }

                }



            }

            return xmlDocument;
        }




        /// <summary>
        /// Removes all invalid XML characters from a text string.
        /// </summary>
        /// <param name="text">A text string that might contain
        /// characters that are invalid for XML processing.</param>
        /// <returns>A text value where all invalid characters have been replaced with empty strings.</returns>
        public static string RemoveInvalidXmlChars(string text)
        {
            if (null == text) return text;
            if (0 == text.Length) return text;
            // The builder is made only at the first illegal character and seeded with everything
            // before it. Text with no illegal characters comes back as the same instance. Example:
            // a, U+0001, b gives "a" at index 1, then b is appended, giving "ab".
            StringBuilder bldr = null;
            for (int idx = 0; idx < text.Length; ++idx)
            {
                char ch = text[idx];
                if (XmlConvert.IsXmlChar(ch)) { if (null != bldr) bldr.Append(ch); }
                else
                {
                    if (null == bldr)
                    {
                        bldr = new StringBuilder();
                        bldr.Append(text.Substring(0, idx));
                    }
                }
            }
            if (null == bldr) return text;
            return bldr.ToString();
        }

    /// <summary>
    /// Reads the type attribute of the root FMPReport element through the xmlStringByXPath
    /// extension. It accepts only an exact, case-sensitive "Summary" and logs any other value.
    /// </summary>
    private Boolean isValidSummaryFile(XmlDocument theDoc)
        {
            String typeStr = theDoc.DocumentElement.xmlStringByXPath("/FMPReport/@type");

            if (typeStr == "Summary")
            {
                return true;
            }
            else
            {
                Trace.WriteLine("ERROR - isValidSummaryFile says type '" + typeStr + "' is not a valid Summary file");
            }

            return false;
        }



        /// <summary>
        /// Builds one FileListItem from each File element returned by nodeArrayForPath for
        /// ".//File", an XPath that selects File elements at any depth. Each item copies the name,
        /// link and path attributes.
        /// </summary>
        private List<FileListItem> fileArrayFromSummaryXMLDocument(XmlDocument summaryXMLDoc)
        {
            //import the files
            List<XmlNode> importFileNodes = summaryXMLDoc.nodeArrayForPath(".//File");

            List<FileListItem> importArray = new List<FileListItem>();

            foreach (var fileNode in importFileNodes)
            {
                var filename = fileNode.attributeStringForName("name");
                var filelink = fileNode.attributeStringForName("link");
                var filepath = fileNode.attributeStringForName("path");


            var fileItem = new FileListItem();

            fileItem.filename = filename;
            fileItem.filelink = filelink;
            fileItem.filepath = filepath;

            importArray.Add(fileItem);
        }

            return importArray;
        }



        /// <summary>
        /// Uses the singular only for exactly one: 0 gives "0 files", 1 gives "1 file", 2 gives "2
        /// files".
        /// </summary>
        private void updateOriginalCount()
    {
        int count = this.dataGridOriginalFilesContents.Count;

        if (count == 1)
        {
            this.labelOriginalFileCount.Content = String.Format("{0} file", count);
        }
        else
        {
            this.labelOriginalFileCount.Content = String.Format("{0} files", count);

        }
    }

    /// <summary>
    /// Uses the same singular rule as updateOriginalCount, for the modified list.
    /// </summary>
    private void updateModifiedCount()
    {

            int count = this.dataGridModifiedFilesContents.Count;

            if (count == 1)
            {
                this.labelModifiedFileCount.Content = String.Format("{0} file", count);
            }
            else
            {
                this.labelModifiedFileCount.Content = String.Format("{0} files", count);
            }
    }

    /// <summary>
    /// Uses the same singular rule, with "change" and "changes".
    /// </summary>
    private void updateChangeCount()
    {
            int count = this.dataGridChangesContents.Count;

            if (count == 1)
            {
                this.labelChangeCount.Content = String.Format("{0} change", count);
            }
            else
            {
                this.labelChangeCount.Content = String.Format("{0} changes", count);
            }
    }




    #region TopLevel Progress Bar API
    /// <summary>
    /// Fills the bar to its maximum and pauses the calling thread for 100 ms. It then collapses the
    /// bar and leaves indeterminate mode, so the next run starts from a hidden, determinate bar.
    /// </summary>
    private void progressBarHide()
    {
        this.progressBar.Value = this.progressBar.Maximum;

        System.Threading.Thread.Sleep(100);

        this.progressBar.Visibility = System.Windows.Visibility.Collapsed;
        this.progressBar.IsIndeterminate = false;
    }

    private void progressBarShow()
    {
        this.progressBar.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Indeterminate mode is set before the bar becomes visible, so it appears already animating.
    /// </summary>
    private void progressBarIndeterminate()
    {
        this.progressBar.IsIndeterminate = true;
        progressBarShow();
    }

    #endregion





    }//end class

}//end namespace
