/*
 * Turns the XML of selected browser items into text for the clipboard, and handles the main
 * window's context menu, menu bar, keyboard, back button and web-view link navigation. For
 * copying, the selected DataGrid rows become a list of BrowserItem, and the gather helpers rewrite
 * each node's OuterXml with plain string replacements. The results reach the clipboard through
 * retry loops that swallow failures. For navigation, drillIntoHierarchy and navigateUpInHierarchy
 * set the shared changingDepthFlag while the grid's content changes, so nameColumnResizedEvent
 * does not record widths in the meantime. SelectRowByIndex, GetCell and FindVisualChild then
 * create, select and focus the target row's first cell. Web-view links aimed at two special hosts
 * are cancelled and resolved against the children of lastSelectedRealObject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Web.UI;
using System.Linq;
using System.Xml.Xsl;
using System.Xml;
using System.Reflection;
using System.Deployment.Application;
using System.Windows.Shell;

namespace PelriTia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region utility functions
        /// <summary>
        /// Puts the text on the clipboard under a custom format as a length-prefixed byte block: a
        /// 4-byte Int32 holding the UTF-8 byte count, in the machine's byte order, followed by the
        /// UTF-8 bytes. For "&lt;a/&gt;" that is 4 + 4 = 8 bytes. A null string puts nothing on the
        /// clipboard.
        /// </summary>
        private void injectTextAsDataToClipboard(string xmlClipboardContent, string targetFormat)
        {
            if (xmlClipboardContent != null)
            {
                // Four bytes is the size of the Int32 written by BitConverter.GetBytes below.
                Int32 headerlength = 4;

                MemoryStream ms0 = new MemoryStream(Encoding.UTF8.GetBytes(xmlClipboardContent));

                // The prefix is the encoded byte count, not the character count. "é" is 1
                // character but 2 UTF-8 bytes, so the prefix would read 2.
                Int32 rawLength = Convert.ToInt32(ms0.Length);
                Int32 stampedLength = Convert.ToInt32(xmlClipboardContent.Length);

                MemoryStream ms = new MemoryStream(headerlength + rawLength);
                ms.Write(BitConverter.GetBytes(rawLength), 0, headerlength);
                ms.Write(ReadFully(ms0), 0, rawLength);

                String ecodedRaw = Encoding.ASCII.GetString(ms.ToArray());
                // Clipboard calls can throw while another process holds the clipboard. Each
                // failure is swallowed and retried after 10 ms, for up to ten attempts. If all
                // attempts fail, the method gives up silently.
                for (Int32 attempt = 0; attempt < 10; attempt++)
                {
                    try
                    {
                        Clipboard.SetData(targetFormat, ms);
                        break;
                    }
                    catch
                    {
                    }
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Same retry scheme as the data variant, but stores the string as ordinary clipboard text.
        /// A null string is skipped.
        /// </summary>
        private void injectTextAsTextToClipboard(string xmlClipboardContent)
        {
            if (xmlClipboardContent != null)
            {
                for (Int32 attempt = 0; attempt < 10; attempt++)
                {
                    try
                    {
                        Clipboard.SetText(xmlClipboardContent);
                        break;
                    }
                    catch
                    {
                    }
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Converts each item's node with the single-menu-item converter. It returns the converted
        /// texts joined with a trailing "\r" each, the number of items converted, and their id
        /// attribute values. The id list is in the same order as the entries in the text.
        /// </summary>
        private Tuple<string, int, List<string>> gatherAllXMLForMenuItems(List<BrowserItem> browserItems)
        {
            string accumulator = "";
            Int32 menuMemberCross = 0;

            List<string> ancestryOutput = new List<string>();
            foreach (BrowserItem thisItem in browserItems)
            {
                XmlNode thisNode = thisItem.xmlNode;
                // Rows with no XML node are skipped entirely: they are not counted and add no id.
                if (thisNode == null)
                {
                    continue;
                }

                string thisItemMenuContent = gatherMenuItemXMLForMenuCopyPaste(thisNode);
                if (thisItemMenuContent != null)
                {
                    string interimIDString = thisNode.xmlStringByXPath("./@id");
                    ancestryOutput.Add(interimIDString);

                    menuMemberCross++;
                    accumulator += (thisItemMenuContent + "\r");
                }
            }
            var output = new Tuple<string, int, List<string>>(accumulator, menuMemberCross, ancestryOutput);
            return output;
        }

        /// <summary>
        /// Same shape as gatherAllXMLForMenuItems, but each node is converted as a whole menu,
        /// including its rebuilt item list, by gatherSingleMenuForCopyPaste.
        /// </summary>
        private Tuple<string, int, List<string>> gatherAllXMLForMenus(List<BrowserItem> browserItems)
        {
            string accumulator = "";
            Int32 menuMemberCross = 0;

            List<string> ancestryOutput = new List<string>();
            foreach (BrowserItem thisItem in browserItems)
            {
                XmlNode thisNode = thisItem.xmlNode;
                if (thisNode == null)
                {
                    continue;
                }

                string thisItemMenuContent = gatherSingleMenuForCopyPaste(thisNode);
                if (thisItemMenuContent != null)
                {
                    string interimIDString = thisNode.xmlStringByXPath("./@id");
                    ancestryOutput.Add(interimIDString);

                    menuMemberCross++;
                    accumulator += (thisItemMenuContent + "\r");
                }
            }
            var output = new Tuple<string, int, List<string>>(accumulator, menuMemberCross, ancestryOutput);
            return output;
        }


        /// <summary>
        /// Concatenates the raw OuterXml of each layout object, one per "\r"-terminated entry, with
        /// no tag rewriting.
        /// </summary>
        private string gatherAllLayoutObjectXMLAtOnce(List<BrowserItem> browserItems)
        {
            string accumulator = "";
            foreach (BrowserItem thisItem in browserItems)
            {
                XmlNode thisNode = thisItem.xmlNode;
                if (thisNode == null)
                {
                    continue;
                }

                // Any node with a ButtonBarObj ancestor is left out, so only nodes outside button
                // bars contribute text.
                if (thisNode.xmlNodeByXPath("ancestor::ButtonBarObj") != null)
                {
                    continue;
                }

                accumulator += thisNode.OuterXml;
                accumulator += "\r";
            }

            return accumulator;
        }

        /// <summary>
        /// Rewrites one menu node's XML. The menu item list is rebuilt from converted items and
        /// gets a membercount, the Options and Conditions calculation tags become ChunkList,
        /// BaseMenu becomes Base, and the platform and script boolean attributes are stripped.
        /// </summary>
        private string gatherSingleMenuForCopyPaste(XmlNode theNode)
        {
            string interimText1 = theNode.OuterXml;
            if (interimText1 != null)
            {
                (string menuItemsText, Int32 menuItemsCount) = gatherAllMenuItemsForSingleMenuCopyPaste(theNode);

                // now inject these items into the outer XML string

                interimText1 = replaceFromStartTagThroughEndTag(interimText1, "<MenuItemList>", "</MenuItemList>", "FMPERCEPTION_MENUITEMLIST_FMPERCEPTION");

                // Swapping the item list out for a placeholder first means the later Options and
                // Conditions searches can only match tags outside the items. The placeholder is
                // replaced by this rebuilt list only at the very end, so the item markup skips the
                // menu-level edits below.
                string rebuiltMenuItemList = String.Format("<MenuItemList  membercount=\"{0}\">{1}</MenuItemList>", menuItemsCount, menuItemsText);

                // do also for <Options> and <Conditions>
                string interimText2 = theNode.xmlNodeByXPath("./Options")?.OuterXml;
                // A menu without an Options child yields null here and is left unchanged. The same
                // applies to Conditions below.
                if (interimText2 != null)
                {
                    interimText2 = convertDisplayCalcToChunkList(interimText2);
                    interimText1 = replaceFromStartTagThroughEndTag(interimText1, "<Options>", "</Options>", interimText2);
                }

                string interimText3 = theNode.xmlNodeByXPath("./Conditions")?.OuterXml;
                if (interimText3 != null)
                {
                    interimText3 = convertDisplayCalcToChunkList(interimText3);
                    interimText1 = replaceFromStartTagThroughEndTag(interimText1, "<Conditions>", "</Conditions>", interimText3);
                }

                // convert <BaseMenu> to <Base> and drop the platform and script boolean attributes
                interimText1 = interimText1.Replace("<BaseMenu ", "<Base ");
                interimText1 = interimText1.Replace("</BaseMenu>", "</Base>");
                // Only attributes with a literal True or False value are removed. The space before
                // each removed attribute stays, which leaves extra whitespace between attributes
                // but still valid XML.
                interimText1 = interimText1.Replace("macPlatform=\"True\"", "");
                interimText1 = interimText1.Replace("macPlatform=\"False\"", "");
                interimText1 = interimText1.Replace("winPlatform=\"True\"", "");
                interimText1 = interimText1.Replace("winPlatform=\"False\"", "");
                interimText1 = interimText1.Replace("specifyScript=\"True\"", "");
                interimText1 = interimText1.Replace("specifyScript=\"False\"", "");

                // The placeholder token must not otherwise occur in the menu XML, or that text
                // would also be replaced by the item list.
                interimText1 = interimText1.Replace("FMPERCEPTION_MENUITEMLIST_FMPERCEPTION", rebuiltMenuItemList);

                return interimText1;
            }

            return null;
        }
        /// <summary>
        /// Renames every DisplayCalculation element, opening and closing, to ChunkList. Attributes
        /// on the opening tag would prevent a match, because the search is for the bare tag.
        /// </summary>
        private string convertDisplayCalcToChunkList(string sourceXML)
        {
            string output = sourceXML.Replace("<DisplayCalculation>", "<ChunkList>");
            output = output.Replace("</DisplayCalculation>", "</ChunkList>");
            return output;
        }

        /// <summary>
        /// Asks StringExtension.slice for the text between startTag and endTag, then replaces the
        /// whole start+inner+end span with newText. String.Replace replaces every identical
        /// occurrence, not just the first. If slice returns null, the source is returned unchanged.
        /// </summary>
        private string replaceFromStartTagThroughEndTag(string sourceText, string startTag, string endTag, string newText)
        {
            string output = sourceText;
            string interimText2Group = StringExtension.slice(output, startTag, endTag);
            if (interimText2Group != null)
            {
                output = output.Replace(startTag + interimText2Group + endTag, newText);
            }
            return output;
        }

        /// <summary>
        /// Walks the MenuItem children of the node's MenuItemList in document order. It returns
        /// their converted XML concatenated without separators, plus the number converted, which
        /// becomes the membercount.
        /// </summary>
        private Tuple<string, int> gatherAllMenuItemsForSingleMenuCopyPaste(XmlNode theNode)
        {
            string accumulator = "";
            Int32 menuMemberCross = 0;
            foreach (XmlNode thisItemNode in theNode.nodeArrayForPath("./MenuItemList/MenuItem"))
            {
                string thisItemMenuContent = gatherMenuItemXMLForMenuCopyPaste(thisItemNode);
                if (thisItemMenuContent != null)
                {
                    menuMemberCross++;
                    accumulator += thisItemMenuContent;
                }
            }
            var output = new Tuple<string, int>(accumulator, menuMemberCross);
            return output;
        }

        /// <summary>
        /// Converts one menu item's XML: it renames MenuItem to CustomMenuItem and CustomMenu to
        /// CustomMenuReference. It then appends an Override element built from the item's override
        /// attributes, and strips those attributes when they hold True or False.
        /// </summary>
        private string gatherMenuItemXMLForMenuCopyPaste(XmlNode theNode)
        {
            string sourceXmlText = theNode.OuterXml;
            if (sourceXmlText != null) {

                string interimText1 = sourceXmlText;
                interimText1 = interimText1.Replace("<MenuItem ", "<CustomMenuItem ");
                interimText1 = interimText1.Replace("</MenuItem>", "</CustomMenuItem>");
                // This runs after the MenuItem rename and cannot touch "<CustomMenuItem ", because
                // "Item" follows "CustomMenu" there rather than a space. The closing-tag rename
                // below is exact for the same reason.
                interimText1 = interimText1.Replace("<CustomMenu ", "<CustomMenuReference ");
                interimText1 = interimText1.Replace("</CustomMenu>", "</CustomMenuReference>");
                interimText1 = interimText1.Replace("<DisplayCalculation>", "<ChunkList>");
                interimText1 = interimText1.Replace("</DisplayCalculation>", "</ChunkList>");

                // The override values are read from the XmlNode, not the edited text, so the
                // renames above do not affect them. A missing attribute gives whatever
                // xmlStringByXPath returns for no match.
                string overrideAction = theNode.xmlStringByXPath("./@overrideAction");
                string overrideShortcut = theNode.xmlStringByXPath("./@overrideShortcut");
                string overrideName = theNode.xmlStringByXPath("./@overrideName");

                // For example, overrideName="True" with the other two set to "False" produces
                // <Override name="True" action="False" Shortcut="False"></Override>.
                string staticOverideTag = "<Override" +
                    " name=\"" + overrideName + "\"" +
                    " action=\"" + overrideAction + "\"" +
                    " Shortcut=\"" + overrideShortcut + "\"" +
                    "></Override>";

                // The Override element is inserted before every closing CustomMenuItem tag in the
                // text, not only the outermost one.
                interimText1 = interimText1.Replace("</CustomMenuItem>", staticOverideTag + "</CustomMenuItem>");

                interimText1 = interimText1.Replace("macPlatform=\"True\"", "");
                interimText1 = interimText1.Replace("macPlatform=\"False\"", "");
                interimText1 = interimText1.Replace("winPlatform=\"True\"", "");
                interimText1 = interimText1.Replace("winPlatform=\"False\"", "");
                interimText1 = interimText1.Replace("overrideName=\"True\"", "");
                interimText1 = interimText1.Replace("overrideName=\"False\"", "");
                interimText1 = interimText1.Replace("overrideAction=\"True\"", "");
                interimText1 = interimText1.Replace("overrideAction=\"False\"", "");
                interimText1 = interimText1.Replace("overrideShortcut=\"True\"", "");
                interimText1 = interimText1.Replace("overrideShortcut=\"False\"", "");
                interimText1 = interimText1.Replace("specifyScript=\"True\"", "");
                interimText1 = interimText1.Replace("specifyScript=\"False\"", "");

                return interimText1;
            }
            return null;
        }

        /// <summary>
        /// Converts each menu set's XML: custom menu references are renamed, the first Comment
        /// element moves into a comment attribute, and the CustomMenuList gets a membercount of its
        /// references. It returns the "\r"-separated text and the number of sets converted.
        /// </summary>
        private Tuple<string, int> gatherAllXMLForMenuSets(List<BrowserItem> browserItems)
        {
            string accumulator = "";
            Int32 menuMemberCross = 0;
            foreach (BrowserItem thisItem in browserItems)
            {
                XmlNode thisNode = thisItem.xmlNode;
                if (thisNode == null)
                {
                    continue;
                }

                string thisItemOuterText = thisNode.OuterXml;
                if (thisItemOuterText == null)
                {
                    continue;
                }

                // The count is of sets whose XML was read, independent of how many references each
                // contains.
                menuMemberCross++;

                string interimText1 = thisItemOuterText;
                // Only "<CustomMenu " followed by a space is renamed, so "<CustomMenuSet " and
                // "<CustomMenuList" are untouched.
                interimText1 = interimText1.Replace("<CustomMenu ", "<CustomMenuReference ");

                string commentStart = "<Comment>";
                string commentEnd = "</Comment>";

                string interimText2Group = StringExtension.slice(interimText1, commentStart, commentEnd);
                if (interimText2Group != null)
                {
                    interimText1 = interimText1.Replace(commentStart + interimText2Group + commentEnd, "");
                    // The first <Comment> element's text moves into a comment attribute on
                    // <CustomMenuSet>, its double quotes escaped for the attribute.
                    interimText1 = interimText1.Replace("<CustomMenuSet ", "<CustomMenuSet comment=\"" + interimText2Group.Replace("\"", "&quot;") + "\" ");
                }

                // do an list membercount injection for <CustomMenuList>
                var delineatedSplit = interimText1.Split(new string[] { "<CustomMenuReference " }, StringSplitOptions.None);
                // Splitting on the reference tag gives one more piece than there are references.
                // Two references give three pieces, so membercount is 2.
                Int32 delineatedSplitCounted = delineatedSplit.Count() - 1;
                // Every "<CustomMenuList" in the text gets the same total, because Replace
                // rewrites all occurrences.
                interimText1 = interimText1.Replace("<CustomMenuList", string.Format("<CustomMenuList membercount=\"{0}\"", delineatedSplitCounted));

                accumulator += interimText1;
                accumulator += "\r";
            }
            var output = new Tuple<string, int>(accumulator, menuMemberCross);
            return output;
        }

        /// <summary>
        /// Copies a stream from its current position to its end in 16 KB chunks and returns the
        /// bytes as a new array.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        #endregion

        #region context menu controls

        /// <summary>
        /// Copies the XML of every selected grid row as text, one "\r"-terminated entry per row, in
        /// the order the grid reports the selected items.
        /// </summary>
        private void ContextMenuItem_Click_CopyXMLText(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine(String.Format("ContextMenuItem_Click_CopyXMLText - count: {0}", dataGrid.SelectedItems.Count));

            var interimItems = dataGrid.SelectedItems;
            var interimSelectedBrowseItems = new List<BrowserItem>();
            foreach (var itm in interimItems)
            {
                interimSelectedBrowseItems.Add(itm as BrowserItem);
            }

            string xmlStringsToCopy = getOuterXMLFromBrowserItemList(interimSelectedBrowseItems);

            // The clipboard may be held by another process. Failures are swallowed and retried up
            // to ten times, 10 ms apart.
            for (Int32 attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Clipboard.SetText(xmlStringsToCopy);
                    break;
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Copies the names of the selected rows, joined with "\n". This differs from the "\r" used
        /// between XML entries.
        /// </summary>
        private void ContextMenuItem_Click_CopyName(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine(String.Format("ContextMenuItem_Click_CopyName - count: {0}", dataGrid.SelectedItems.Count));

            var interimItems = dataGrid.SelectedItems;
            var interimSelectedBrowseItems = new List<BrowserItem>();
            foreach (var itm in interimItems)
            {
                interimSelectedBrowseItems.Add(itm as BrowserItem);
            }

            string xmlStringsToCopy = StringExtension.joinWithSeparator(interimSelectedBrowseItems.ConvertAll<string>(delegate (BrowserItem obj) { return obj.name; }), "\n");
            for (Int32 attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Clipboard.SetText(xmlStringsToCopy);
                    break;
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        private void ContextMenuItem_Click_CopyHierarchURL(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("ContextMenuItem_Click_CopyHierarchURL");
        }

        /// <summary>
        /// Opens the single selected row the same way a double click would.
        /// </summary>
        private void ContextMenuItem_Click_Explore(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("ContextMenuItem_Click_Explore");

            var item1 = dataGrid.SelectedItem as BrowserItem;
            doubleClickSelectedItem(item1);
        }

        /// <summary>
        /// Builds the clipboard text from each item's OuterXml. Custom-function-folder items are
        /// rewritten into Group markup.
        /// </summary>
        private string getOuterXMLFromBrowserItemList(List<BrowserItem> items)
        {
            System.Text.StringBuilder tempStringBlock = new System.Text.StringBuilder();
            foreach (var item1 in items)
            {
                string interimOutput = item1.xmlNode.OuterXml;

                // In folder items, CustomFunction tags become Group. Zero-arity markers become
                // groupCollapsed="False", and empty parameters and visible="True" are dropped.
                // Arities other than "0" are left as they are.
                if (item1.code == XMLQueryType.CustomFunctionFolder)
                {
                    interimOutput = interimOutput.Replace("<CustomFunction", "<Group");
                    interimOutput = interimOutput.Replace("</CustomFunction", "</Group");
                    interimOutput = interimOutput.Replace("functionArity=\"0\"", "groupCollapsed=\"False\"");
                    interimOutput = interimOutput.Replace("visible=\"True\"", "");
                    interimOutput = interimOutput.Replace("parameters=\"\"", "");
                }

                tempStringBlock.Append(interimOutput);
                tempStringBlock.Append("\r");
            }

            return tempStringBlock.ToString();
        }
        #endregion

        #region main window menu functions

        /// <summary>
        /// Opens preferences as a modal dialog. The window is kept in the prefWindow field.
        /// </summary>
        private void SettingsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("SettingsMenuItem_Click");
            prefWindow = new Preferences();
            prefWindow.ShowDialog();
        }

        /// <summary>
        /// Public hook: when told that preferences changed, it reloads the function preferences
        /// through PreferenceManager.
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
            // The registration screen is prepared before ShowDialog, because ShowDialog blocks
            // until the window closes.
            RegistrationWindow registrationWindow = new RegistrationWindow(true);
            registrationWindow.displayRegistrationScreen();
            registrationWindow.ShowDialog();
        }

        private void UpdateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("UpdateMenuItem_Click");
            InstallUpdateSyncWithInfo();
        }

        /// <summary>
        /// Starts a background update check only for network-deployed (ClickOnce) installs.
        /// InvalidOperationException from the check is ignored, so a rejected check does nothing.
        /// </summary>
        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
                // A handler is attached on each click, before the asynchronous check starts, so
                // the completion event is never missed.
                ad.CheckForUpdateCompleted += new CheckForUpdateCompletedEventHandler(deployment_CheckForUpdateCompleted);

                try
                {
                    ad.CheckForUpdateAsync();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        void deployment_CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
        {
            // Records the result in ClickOnceUpdateAvailable for other code in the window to read.
            ClickOnceUpdateAvailable = e.UpdateAvailable;

            bool finalCheckForUpdateFlag = ClickOnceUpdateAvailable;
        }

        #endregion

        #region navigation controls

        /// <summary>
        /// Enter and Right go down one level, and Backspace and Left go up. Marking those keys
        /// handled stops the grid's own handling, such as Enter moving to the next row. All other
        /// keys pass through.
        /// </summary>
        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            Trace.WriteLine("dataGrid_KeyDown -> CAPTURE_SUPRESSED");

            if (e.Key == Key.Return || e.Key == Key.Right)
            {
                drillIntoHierarchy();
                e.Handled = true;
            }
            else if (e.Key == Key.Back || e.Key == Key.Left)
            {
                navigateUpInHierarchy();
                e.Handled = true;
            }
            return;
        }

        /// <summary>
        /// Opens the selected row and then selects the first row of the new contents. When the new
        /// grid is empty, nothing is selected.
        /// </summary>
        private void drillIntoHierarchy()
        {
            // The flag tells nameColumnResizedEvent to ignore size changes while the grid is
            // repopulated.
            changingDepthFlag = true;
            var browserItem = dataGrid.SelectedItem as BrowserItem;
            doubleClickSelectedItem(browserItem);
            if (dataGrid.Items.Count > 0)
            {
                SelectRowByIndex(dataGrid, 0);
            }

            var selectedItems = dataGrid.SelectedItems;
            changingDepthFlag = false;
        }

        /// <summary>
        /// Moves the browser selection to the parent of the current tree item. It then reselects
        /// the row for the item just left, so the user lands where they came from. At the top of
        /// the tree, or with no current object, nothing changes.
        /// </summary>
        private void navigateUpInHierarchy()
        {
            changingDepthFlag = true;
            if (lastSelectedRealObject != null)
            {
                // update browser's selection to parent
                TreeViewItem interimItem1 = getSelectedTreeViewItem();
                TreeViewItem interimItem2 = GetParentItem(interimItem1);
                if (interimItem2 == null)
                {
                    // The flag must be cleared on this early exit too, or column widths would stop
                    // being recorded.
                    changingDepthFlag = false;
                    return;
                }
                BrowserItem interimItem3 = interimItem2.DataContext as BrowserItem;
                changeBrowserSelection(interimItem3);

                BrowserItem selectForPlayspace = interimItem1.DataContext as BrowserItem;

                // If the child is not found among the parent's rows, row 0 is selected.
                Int32 idToSelect = 0;
                for (Int32 enumerate = 0; enumerate < dataGrid.Items.Count; enumerate++)
                {
                    if (dataGrid.Items[enumerate] == selectForPlayspace)
                    {
                        idToSelect = enumerate;
                        break;
                    }
                }
                SelectRowByIndex(dataGrid, idToSelect);
            }

            changingDepthFlag = false;
        }

        /// <summary>
        /// Selects one row and focuses its first cell. It throws when the grid is not in full-row
        /// selection mode. An index outside 0..Count-1 is ignored silently.
        /// </summary>
        public static void SelectRowByIndex(DataGrid dataGrid, int rowIndex)
        {

            if (!dataGrid.SelectionUnit.Equals(DataGridSelectionUnit.FullRow))
            {
                throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");
            }

            if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
            {
                return;
            }

            dataGrid.SelectedItems.Clear();
            object item = dataGrid.Items[rowIndex];
            dataGrid.SelectedItem = item;
            DataGridRow dgRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;

            // With row virtualization, a row off screen may have no container yet. Scrolling it
            // into view creates one, and then the lookup is repeated.
            if (dgRow == null)
            {
                dataGrid.ScrollIntoView(item);
                dgRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            }
            if (dgRow != null)
            {
                DataGridCell cell = GetCell(dataGrid, dgRow, 0);

                if (cell != null)
                {
                    //set the focus on the cell
                    cell.Focus();

                    //manually copy paste from the DataGrid class since these methods are private

                    //the most important function to call
                    typeof(DataGrid).GetMethod("HandleSelectionForCellInput", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dataGrid, new object[] { cell, false, false, false });
                }
            }
        }

        /// <summary>
        /// Returns the cell at the given column of a row container, or null. The cell presenter may
        /// only exist after the row's template is applied, and a virtualized cell only after its
        /// column is scrolled into view.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        // Here column must be a valid index into dataGrid.Columns, or the indexer
                        // throws.
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first visual descendant of type T. Each
        /// child is checked before its subtree. A deep match under child 0 therefore wins over a
        /// direct match at child 1.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        /// <summary>
        /// Opens the default mail handler with a prefilled bug report. The version and the system
        /// information from gestaltDataString are URI-escaped into the subject and body.
        /// </summary>
        private void FileBugReportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string gestaltBody = AboutWindow.gestaltDataString();
            System.Diagnostics.Process.Start(
                @"mailto:support@vendor.example?subject=[FMPerception%20Windows%20-%20Bug%20Report%20-%20version%20" +
                        Uri.EscapeDataString(InfoPListReader.getVersionNumber()) +
                        @"]&body=" +
                        Uri.EscapeDataString(gestaltBody));
            e.Handled = true;
        }

        private void DocumentationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(RegistrationWrapper.urlSupportPageString);
            e.Handled = true;
        }

        private void ProductPageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(RegistrationWrapper.urlProductPageString);
            e.Handled = true;
        }

        /// <summary>
        /// Stores the name column's width, plus 2, keyed by the current object's code, so each kind
        /// of listing keeps its own width. Resizes during depth changes are ignored.
        /// </summary>
        private void nameColumnResizedEvent(object sender, SizeChangedEventArgs e)
        {
            if (changingDepthFlag == true)
            {
                return;
            }
            var itemBlock = sender as TextBlock;
            double interimWidthToStore = itemBlock.ActualWidth + 2;
            if (lastSelectedRealObject != null)
            {
                var key = lastSelectedRealObject.code;
                nameColumnWidthMemory[key] = interimWidthToStore;
            }
        }

        /// <summary>
        /// Behaves the same as the Backspace and Left keys in the grid.
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            navigateUpInHierarchy();
        }

        /// <summary>
        /// Links to the two special hosts are in-app references. Their navigation is cancelled, and
        /// the path is used to open a child item. All other URIs navigate normally.
        /// </summary>
        private void resultsWebView_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            if (e.Uri != null)
            {
                Trace.WriteLine("resultsWebView_Navigating -> " + e.Uri.AbsoluteUri);

                if (e.Uri.AbsoluteUri.StartsWith("http://scriptreference"))
                {
                    e.Cancel = true;
                    string targetID = e.Uri.AbsolutePath;
                    handleSelectionURLInWebViewer_Script(targetID);
                }
                else if (e.Uri.AbsoluteUri.StartsWith("http://reportcardreference"))
                {
                    e.Cancel = true;
                    string targetID = Uri.UnescapeDataString(e.Uri.AbsolutePath);
                    handleSelectionURLInWebViewer_ReportCard(targetID);
                }
            }
            else
            {
                Trace.WriteLine("resultsWebView_Navigating -> null");
            }
        }

        /// <summary>
        /// Finds children of the current object whose generated id, prefixed with "/", equals the
        /// link path. It opens the first match in child order and only traces when there is none.
        /// </summary>
        private void handleSelectionURLInWebViewer_Script(string targetID)
        {
            List<BrowserItem> interimItems = new List<BrowserItem>(lastSelectedRealObject.children);
            List<BrowserItem> itemList = interimItems.FindAll(delegate (BrowserItem obj) { return (("/" + myQueryController.generateFMPID(obj.xmlNode) == targetID)); });
            if (itemList.Count() > 0)
            {
                Trace.WriteLine("Found a matching FMPID");
                var interimItem = itemList.First();
                doubleClickSelectedItem(interimItem);
            }
            else
            {
                Trace.WriteLine("Couldn't find a matching FMPID -> " + targetID);
            }
        }

        /// <summary>
        /// Same lookup as for scripts, but it matches against each child's idManual value.
        /// </summary>
        private void handleSelectionURLInWebViewer_ReportCard(string targetID)
        {
            List<BrowserItem> interimItems = new List<BrowserItem>(lastSelectedRealObject.children);
            List<BrowserItem> itemList = interimItems.FindAll(delegate (BrowserItem obj) { return (("/" + obj.idManual == targetID)); });
            if (itemList.Count() > 0)
            {
                Trace.WriteLine("Found a matching FMPID");
                var interimItem = itemList.First();
                doubleClickSelectedItem(interimItem);
            }
            else
            {
                Trace.WriteLine("Couldn't find a matching FMPID -> " + targetID);
            }
        }

        private void MenuForceCrash_Click(object sender, RoutedEventArgs e)
        {
            // deliberately crash the app to exercise the crash reporter
            throw new System.ArgumentNullException();
        }
    }
    #endregion
}
