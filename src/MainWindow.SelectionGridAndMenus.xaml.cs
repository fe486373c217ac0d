/*
 * Drives the browser window's selection flow: choosing or expanding an item lazily pulls its
 * children and details from myQueryController once, then fills the data grid, sidebar, window
 * title and, for some query codes, an HTML results page built from a template plus JSON. Per-code
 * state shared across selections (remembered sort in sortDescriptorMemory, name-column width in
 * nameColumnWidthMemory) and per-item state (filter, search text, filter setting) is restored each
 * time an item becomes current. Column sorting goes through manualSort so the grid's own sort is
 * bypassed and the choice can be remembered per code. Results pages need prepResultsWebView to
 * load a template into resultsWebViewContent before buildHTMLWithJSON substitutes data into it.
 * The rest are menu handlers for import, new windows, closing, CSV and HTML export and update
 * checks, plus XML load and file-type checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.Deployment.Application;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows.Media;
using System.Collections;

using PelriTia;

namespace PelriTia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Pulls an item's children and details the first time it is reached; detailsPulled makes
        /// later calls skip the pull but still fill missing sidebar text and rebuild the results
        /// page from the JSON stored on the item. Tree selection, tree expansion and every selected
        /// grid row all come through here, and a null item is ignored.
        /// </summary>
        private void updateDataPullForBrowserItem(BrowserItem theItem)
        {
            if (theItem == null)
            {
                return;
            }

            Trace.WriteLine("updateDataPullForBrowserItem -> " + theItem.name);

            if (theItem.detailsPulled == false)
            {

                ObservableCollection<BrowserItem> newChildren;
                
                // Call-chain and report-card items get both their children and a JSON string from
                // the controller; the JSON is kept on the item so the page can be rebuilt later
                // without querying again.
                if (theItem.code == XMLQueryType.ScriptCallChainVisual)
                {
                    XmlNode theParent;
                    theParent = theItem.xmlNode;
                    if (theParent != null)
                    {

                        Tuple<ObservableCollection<BrowserItem>, string> newScriptCallChainResponse;
                        newScriptCallChainResponse = myQueryController.buildScriptCallNodeTree(theParent);
                        newChildren = newScriptCallChainResponse.Item1;
                        theItem.resultsJSONContent = newScriptCallChainResponse.Item2;

                        // prep must run before build: build substitutes the JSON into the template
                        // text that prep has just loaded for this code.
                        prepHTMLBasedUponCurrentItemCode(theItem.code);
                        buildHTMLWithJSON(theItem.resultsJSONContent);
                    }
                    else
                    {
                        // Without an XML node the item gets no children and its stored JSON is
                        // left unchanged.
                        newChildren = new ObservableCollection<BrowserItem>();
                    }
                }
                else if (theItem.code == XMLQueryType.ReportCard)
                {
                    Tuple<ObservableCollection<BrowserItem>, string> newScriptCallChainResponse;
                    // A single report card covers just this item's node, wrapped in a one-element
                    // list.
                    newScriptCallChainResponse = myQueryController.buildReportCard(new List<XmlNode>() { theItem.xmlNode });
                    newChildren = newScriptCallChainResponse.Item1;
                    theItem.resultsJSONContent = newScriptCallChainResponse.Item2;

                    prepHTMLBasedUponCurrentItemCode(theItem.code);
                    buildHTMLWithJSON(theItem.resultsJSONContent);
                }
                else if (theItem.code == XMLQueryType.ReportCard_AGGREGATE)
                {
                    List<XmlNode> docNodeList;
                    // The aggregate report card is built over every node the controller's document
                    // list returns.
                    docNodeList = myQueryController.documentNodeList();
                    
                    Tuple<ObservableCollection<BrowserItem>, string> newScriptCallChainResponse;
                    newScriptCallChainResponse = myQueryController.buildReportCard(docNodeList);
                    newChildren = newScriptCallChainResponse.Item1;
                    theItem.resultsJSONContent = newScriptCallChainResponse.Item2;

                    prepHTMLBasedUponCurrentItemCode(theItem.code);
                    buildHTMLWithJSON(theItem.resultsJSONContent);
                }
                else if (theItem.code == XMLQueryType.TopCallStatsLogRow)
                {
                    string IDAsString;
                    // Row items find their children by the ordinal stored in their own detailData,
                    // so "12" becomes 12 and is passed to the controller; a null or non-integer
                    // value leaves the item with an empty child list.
                    IDAsString = theItem.detailData["COMMON_ImportOrdinal"];
                    newChildren = new ObservableCollection<BrowserItem>();
                    if (IDAsString != null)
                    {
                        int IDAsInt = -1;
                        if (int.TryParse(IDAsString, out IDAsInt))
                        {
                            newChildren = myQueryController.browserItemArrayForTCSLineNumber(IDAsInt);
                        }
                    }
                }
                else
                {
                    // Before the name sort, each child stores its 1-based position from the
                    // controller in COMMON_ImportOrdinal (the third child gets "3"), so the
                    // controller's order stays visible in the data after sorting. Codes that
                    // suppress the sort keep that order and record no ordinal.
                    newChildren = myQueryController.generateChildrenFromNodeAndCode(theItem.xmlNode, theItem.code);
                    if (FileMakerSpecificLogicData.suppressDefaultAlphabeticalSort(theItem.code) == false)
                    {
                        for(int i=0; i<newChildren.Count; i++)
                        {
                            newChildren[i].detailData["COMMON_ImportOrdinal"] = String.Format("{0}", i+1);
                        }
                        // OrderBy is a stable sort, so names equal ignoring case keep the
                        // controller's order; the matching ascending name sort is remembered for
                        // this code so changeBrowserSelection reapplies it in the grid.
                        newChildren = new ObservableCollection<BrowserItem>(newChildren.ToList().OrderBy(obj => obj.name.ToLower()));
                        sortDescriptorMemory[theItem.code] = new SortDescriptor() { column = UNIVERSAL_NAME, direction = ListSortDirection.Ascending };
                    }
                    
                }
                // The existing children collection is refilled rather than replaced, so anything
                // already holding it sees the new contents; clearing it also drops the loading
                // placeholder added earlier.
                theItem.children.Clear();
                foreach (BrowserItem aChild in newChildren)
                {
                    theItem.children.Add(aChild);
                }

                foreach (BrowserItem child in theItem.children)
                {
                    // Only children whose detailData is empty, or holds just the ordinal stamped
                    // above, get the controller's details merged in; children that already carry
                    // other keys keep what they have.
                    if (child.detailData.Count == 0 || (child.detailData.Count == 1 && child.detailData.Keys.Contains("COMMON_ImportOrdinal") == true))
                    {
                        child.detailData.union(myQueryController.detailDataForBrowserItem(child));
                    }
                }
                // Children that are not leaves and have not been pulled get a placeholder, so the
                // tree offers to expand them and the expansion triggers their own pull.
                addLoadingPlaceholders(theItem.children);

            }

            // NOTE: this allows you to show the sidebar info for treeview-based interactions and not only datagrid-based selections, which is better
            if (theItem.detailText == "" || theItem.detailText == null)
            {
                theItem.detailText = myQueryController.sidebarTextForBrowserItem(theItem);
            }

            // NOTE: this allows you to show the HTML results even if you change your selection without navigating - this is better
            if (theItem.resultsJSONContent != "")
            {
                prepHTMLBasedUponCurrentItemCode(theItem.code);
                buildHTMLWithJSON(theItem.resultsJSONContent);
            }

            // Set last and even when a branch produced no children, so the pull is never retried;
            // an exception above leaves it false and the next visit tries again.
            theItem.detailsPulled = true;
        }

        // An item whose children are still to be pulled gets the loading placeholder, so the tree
        // shows it as expandable; the pull clears it.
        private static void addLoadingPlaceholders(IEnumerable<BrowserItem> items)
        {
            foreach (BrowserItem item in items)
            {
                // Leaves, items already pulled and items that already have children are skipped,
                // so calling this again never adds a second placeholder.
                if (!item.detailsPulled && !item.isLeaf && item.children.Count == 0)
                {
                    item.children.Add(new BrowserItem("Currently awaiting results", XMLQueryType.LOADINGPLACEHOLDER));
                }
            }
        }

        /// <summary>
        /// resultsWebViewContent itself is not changed here; only the substituted copy is handed to
        /// setResultsWebViewContents, so the loaded template keeps its placeholder for the next
        /// rebuild.
        /// </summary>
        private void buildHTMLWithJSON(string json)
        {
            Trace.WriteLine("---------------------------------------------------------buildHTMLWithJSON");

       		// The JSON is spliced inside a single-quoted JavaScript string literal, so it is
       		// escaped as a JavaScript string and the page reads back the JSON text unchanged.
       		// Each doubled backslash is first swapped for one look-alike glyph, as the page has
       		// always shown it.
       		string adjustedJSON = HttpUtility.JavaScriptStringEncode(json.Replace(@"\\", @"⧵"));
        	// This substitution only takes effect if the loaded template still contains the exact
        	// placeholder text with empty quotes; if the template changes its spacing or quote
        	// style, the page renders with no data and no error is raised.
        	string updatedViewableContents = resultsWebViewContent.Replace("var swiftjson = '';", "var swiftjson = '" + adjustedJSON + "';");
        	setResultsWebViewContents(updatedViewableContents);
        }

	    /// <summary>
	    /// Maps a query code to the name of its HTML template; any other code leaves
	    /// resultsWebViewContent holding whatever template was last loaded.
	    /// </summary>
	    private void prepHTMLBasedUponCurrentItemCode(XMLQueryType code)
	    {

	        switch (code)
	        {

	            case XMLQueryType.ScriptCallChainVisual:
	                prepResultsWebView("CallChainNodeGraph");
	                break;
	            case XMLQueryType.ReportCard:
	            case XMLQueryType.ReportCard_AGGREGATE:
	                prepResultsWebView("ReportCard");
	                break;

	            default:
	                // do nothing
	                break;
	        }
	    }

	    private void prepResultsWebView(string fileName)
	    {
	        // The path is the HTML folder beside the executing assembly; for "ReportCard" it is
	        // that folder's HTML\ReportCard.html. CodeBase is a file URI, which is why the result
	        // is turned back into a local path. A missing file makes the StreamReader throw, and
	        // nothing here catches it.
	        string resultsHTML_location = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) + "\\HTML\\" + fileName + ".html").LocalPath;
	        
	        string pageContents = "";
	        using (StreamReader sr = new StreamReader(resultsHTML_location))
	        {
	            String line = sr.ReadToEnd();
	            Console.WriteLine(line);
	            pageContents = line;
	        }


	        // An empty template falls back to a bare page; that page has no placeholder, so a
	        // following buildHTMLWithJSON shows no data.
	        if (pageContents == "" || pageContents == null)
	        {
            	Trace.WriteLine("-----------------------------------------Web View set to blank (PREP) ----------------------------------------");
	            resultsWebViewContent = "<html></html>";
	        }
	        else
	        {
            	Trace.WriteLine("-----------------------------------------Web View populated (PREP) ----------------------------------------");
	            resultsWebViewContent = pageContents;
	        }
	    }

    	/// <summary>
    	/// Writes the given HTML to htmlDump.html on the user's desktop, replacing any earlier
    	/// file, and leaves out every line containing "Second" (case-sensitive).
    	/// </summary>
    	private void dumpHTMLToTextFile(string rawHTML)
    	{
            string htmlDump_location = new Uri(System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\htmlDump.html").LocalPath;


            // Splitting uses Environment.NewLine only, so text separated by bare newlines stays
            // one line; if that line contains "Second", all of it is dropped.
            string[] lines = rawHTML.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            using (StreamWriter outputFile = new StreamWriter(htmlDump_location))
            {
            	foreach (string line in lines)
            	{
            		if (line.Contains("Second"))
            		{
            			// do nothing
            		} else {
            			outputFile.WriteLine(line);
            		}
            	}
            }

            
    	}

        /// <summary>
        /// Makes an item the current one. The pull comes first so the grid shows fresh children,
        /// and updateVisibleColumns then reads the keys of the first child's detailData. The view
        /// state restored afterwards comes from the item and from dictionaries keyed by its code.
        /// </summary>
        private void changeBrowserSelection(BrowserItem theItem)
        {
            if (theItem == null)
            {
                return;
            }

            Trace.WriteLine("changeBrowserSelection - START");

            updateDataPullForBrowserItem(theItem);
            replaceDatagridContents(theItem.children);

            // The results web view is shown only for codes in the visible-query-type list; every
            // other code hides it, whatever page it holds.
            if (FileMakerSpecificLogicData.webViewVisibleQueryTypes().Contains(theItem.code))
            {
                showResultsWebView();
            }
            else
            {
                hideResultsWebView();
            }
                                    
            if (theItem != null)
            {
                // The name column gets the width remembered for this code, or 150 pixels when none
                // has been stored.
                if (nameColumnWidthMemory.ContainsKey(theItem.code))
                {
                    double newWidth = nameColumnWidthMemory[theItem.code];
                    UNIVERSAL_NAME.Width = new DataGridLength(newWidth, DataGridLengthUnitType.Pixel);
                }
                else
                {
                    UNIVERSAL_NAME.Width = new DataGridLength(150, DataGridLengthUnitType.Pixel);
                }
            }
            
            // Update stuff
            changeSidebarForSelection(new List<BrowserItem>(){theItem});


            theItem.IsSelected = true;

            // The freeform search box is visible only for the two freeform-search codes.
            if (theItem.code == XMLQueryType.FreeformTextSearch || theItem.code == XMLQueryType.FreeformTextSearch_AGGREGATE)
            {
                SearchFieldFreeform.Visibility = Visibility.Visible;
            }
            else
            {
                SearchFieldFreeform.Visibility = Visibility.Hidden;
            }

  
            updateWindowTitleBySelection(theItem);


            // Recorded after the title update; OnColumnSorting and doubleClickSelectedItem read it
            // as the current item.
            lastSelectedRealObject = theItem;


            if (lastSelectedRealObject != null)
            {
                // The item's own search text is restored, and a non-empty text reruns the freeform
                // search so results match it.
                SearchFieldFreeform.Text = lastSelectedRealObject.freeformSearchText;
                if (SearchFieldFreeform.Text != "")
                {
                    refreshFreeformSearch();
                }

                SearchField.Text = lastSelectedRealObject.filterText;

                // "All" and "ID" select their radio buttons; any other value, including empty or
                // null, falls back to the Name filter.
                if(lastSelectedRealObject.filterSetting == "All"){
                    radioButton_All_Click(this, null);
                } else if (lastSelectedRealObject.filterSetting == "ID"){
                    radioButton_ID_Click(this, null);
                } else {
                    radioButton_Name_Click(this, null);
                }
            }

            if (lastSelectedRealObject != null)
            {
                // The sort remembered for this code is reapplied. Otherwise sort descriptions are
                // cleared and arrows removed from visible columns, leaving rows in insertion
                // order; hidden columns keep their SortDirection.
                if (sortDescriptorMemory.ContainsKey(lastSelectedRealObject.code))
                {
                    SortDescriptor theDescriptor = sortDescriptorMemory[lastSelectedRealObject.code];
                    manualSort(theDescriptor.column, theDescriptor.direction);
                }
                else
                {
                    dataGrid.Items.SortDescriptions.Clear();
                    
                    foreach (DataGridColumn column in dataGrid.Columns)
                    {
                        if (column.Visibility == System.Windows.Visibility.Visible)
                        {
                            column.SortDirection = null;
                        }
                    }
                }
            }

            // Counters are refreshed last, after the grid contents and selection have changed.
            updateCounters();
        }

        /// <summary>
        /// Builds the title from the last three components of sourceSummaryImportPath joined with
        /// "/", plus the item's name and child count. For example, C:\a\b\c\d.xml splits into five
        /// fragments and gives "b/c/d.xml".
        /// </summary>
        private void updateWindowTitleBySelection(BrowserItem theItem)
        {
            string typeDescriptor = "";
            // NOTE: We're using only the last 3 components of the summary file, as this is what is relevant.  The xml node and original window title is significant but not relevant to a user
		    List<string> pathFragments;
		    pathFragments = sourceSummaryImportPath?.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToList();
		    if (pathFragments != null)
		    {
		        int pathFragmentCount = pathFragments.Count();
			    switch (pathFragmentCount) {
				case 0:
			        typeDescriptor = "";
				    break;
				case 1:
				// With one to three fragments the whole path is used as given, with its original
				// separators.
				case 2:
				case 3:
			        typeDescriptor = sourceSummaryImportPath;
				    break;
				default:
					typeDescriptor = StringExtension.joinWithSeparator(pathFragments.GetRange(pathFragmentCount - 3, 3), "/");
					break;
				}
		    } else {
		        typeDescriptor = "";
		    }

            string typeDescriptorCounts = "";
            if (theItem != null)
            {
                int numberOfChildren = theItem.children.Count;
                // A lone NOTHINGFOUNDINDICATOR child is reported as 0 elements and one real child
                // uses the singular. Any other count uses the plural, for example "  (Scripts - 12
                // elements)".
                if (numberOfChildren == 1)
                {
                    if (theItem.children[0].code == XMLQueryType.NOTHINGFOUNDINDICATOR)
                    {
                        
                        typeDescriptorCounts = "  (" + theItem.name + " - 0 elements)";
                    }
                    else
                    {
                        typeDescriptorCounts = String.Format("  ({0} - {1} element)", theItem.name, numberOfChildren);
                    }
                }
                else
                {
                    typeDescriptorCounts = String.Format("  ({0} - {1} elements)", theItem.name, numberOfChildren);
                }
            }
            else
            {
                typeDescriptorCounts = "";
            }

            Title = typeDescriptor + typeDescriptorCounts;
                
        }
        
        /// <summary>
        /// Concatenates the detail text of every given item, with no separator, into the sidebar.
        /// Items usually arrive after updateDataPullForBrowserItem has filled detailText; here only
        /// an empty string triggers a fetch.
        /// </summary>
        private void changeSidebarForSelection(List<BrowserItem> theItems)
        {
            // NOTE: this is used by both tree and datagrid based selections

            if (theItems == null || theItems.Count == 0)
            {
                return;
            }

            StringBuilder contentBuilder = new StringBuilder();

            foreach (BrowserItem theItem in theItems)
            {
                if (theItem.detailText == "")
                {
                    theItem.detailText = myQueryController.sidebarTextForBrowserItem(theItem);
                }

                contentBuilder.Append(theItem.detailText);
            }
           
            setSidebarContents(contentBuilder.ToString());
        }
        
        
        /******************************************************************
         *
         * OUTLINE VIEW NAVIGATION
         *
         ******************************************************************/
        
        
        /* TreeView_SelectedItemChanged --
         * This event is envoked when you click on Items in
         * the Treeview.
         */
        private void TreeView_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            Trace.WriteLine("TreeView_SelectedItemChanged - STUB");
        	// The flag stays raised while the selection change runs and is lowered afterwards; an
        	// exception inside changeBrowserSelection would leave it raised.
        	changingDepthFlag = true;
            BrowserItem selectedBrowserItem = treeView.SelectedItem as BrowserItem;
            changeBrowserSelection(selectedBrowserItem);
            changingDepthFlag = false;
        }


        private void TreeViewItem_OnItemSelected(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("TreeViewItem_OnItemSelected");
            // SelectedItem gives the data object, not its container, so the TreeViewItem that
            // raised the event is kept in Tag for getSelectedTreeViewItem.
            treeView.Tag = e.OriginalSource;
            
            TreeViewItem selectedItem = (e.OriginalSource as TreeViewItem);
            if (selectedItem != null)
            {
	            selectedItem.BringIntoView();
            }
        }

        private TreeViewItem getSelectedTreeViewItem()
        {
            // Returns null when Tag holds anything other than a TreeViewItem, for example before
            // any item has been selected.
            return (treeView.Tag as TreeViewItem);
        }

        private void TreeView_OnExpanded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("TreeView_OnExpanded - STUB");
            // Expanding an item pulls its children, replacing the placeholder, without selecting
            // it; the grid and sidebar are left unchanged.
            TreeViewItem tvSource = e.OriginalSource as TreeViewItem;
            if (tvSource != null)
            {
                BrowserItem theItem = (tvSource.DataContext as BrowserItem);
                                
                updateDataPullForBrowserItem(theItem);
            }
        }

        /*****************
         * This function will trace back the full path of a node on the
         * tree view and cocatenate those into a string.
         ******/
        public string GetFullPath(TreeViewItem node)
        {
            if (node == null)
            {
                return "";
            }

            // Headers are collected from the node up to the root, each prepended with a backslash,
            // so the result reads root-first, e.g. "Scripts\Utils\Log".
            string path = Convert.ToString(node.Header);
            for (TreeViewItem tvi = GetParentItem(node); tvi != null; tvi = GetParentItem(tvi))
            {
                path = tvi.Header?.ToString() + @"\" + path;
            }
            return path;
        }

        /*****************
         * Get the parent tree view item that this item belongs to
         *
         * Courtesy of http://stackoverflow.com/questions/636383/try-to-find-parent-wpf-treeviewitem-from-treeviewitem-itself
         ******/
        private static TreeViewItem GetParentItem(TreeViewItem item)
        {
            // Walks up the visual tree, skipping the non-TreeViewItem visuals between levels, and
            // returns null at the top; only works for containers that have been generated.
            DependencyObject tvi = VisualTreeHelper.GetParent(item);
            while (tvi != null && !(tvi is TreeViewItem))
                tvi = VisualTreeHelper.GetParent(tvi);
            return (TreeViewItem)tvi;
        }
        
        public List<RestorationMemoryNode> GetFullPathList(TreeViewItem node)
        {
        	List<RestorationMemoryNode> returnList = new List<RestorationMemoryNode>();
        	if (node == null)
        	{
        		return returnList;
        	}
        	
        	// Every container on the path must have a BrowserItem as DataContext, since each
        	// level's id and filter state are read from it.
        	BrowserItem nodeItem = node.DataContext as BrowserItem;

            RestorationMemoryNode iNode = new RestorationMemoryNode();
            iNode.id = nodeItem.id;
            iNode.filterText = nodeItem.filterText;
            iNode.freeformSearchText = nodeItem.freeformSearchText;
            iNode.filterSetting = nodeItem.filterSetting;

            // Inserting at index 0 at each step makes the list run from the root down to the given
            // node, with one entry per level.
            returnList.Insert(0, iNode);

            for (TreeViewItem tvi = GetParentItem(node); tvi != null; tvi = GetParentItem(tvi))
            {
               	nodeItem = tvi.DataContext as BrowserItem;

                iNode = new RestorationMemoryNode();
                iNode.id = nodeItem.id;
                iNode.filterText = nodeItem.filterText;
                iNode.freeformSearchText = nodeItem.freeformSearchText;
                iNode.filterSetting = nodeItem.filterSetting;
            
                returnList.Insert(0, iNode);
            }
            return returnList;
        }

        /// <summary>
        /// Changes sidebar and obtains details for the currently selected DataGrid rows
        /// </summary>
        private void dataGrid_SelectedItemChanged(Object sender, SelectionChangedEventArgs e)
        {

            Trace.WriteLine("dataGrid_SelectedItemChanged - STUB");
            IList selectedBrowserItems = dataGrid.SelectedItems;

            List<BrowserItem> selectedBrowserItemArray = new List<BrowserItem>();
            foreach (object oItem in selectedBrowserItems)
            {
                // Entries that are not BrowserItems become nulls here, which
                // updateDataPullForBrowserItem ignores.
                selectedBrowserItemArray.Add(oItem as BrowserItem);
            }

            foreach (BrowserItem aBrowserItem in selectedBrowserItemArray)
            {
                // Each selected row is pulled first so its detailText exists before the sidebar
                // joins the texts of all selected rows.
                updateDataPullForBrowserItem(aBrowserItem);
            }
            changeSidebarForSelection(selectedBrowserItemArray);
            
            updateCounters();
        }

        /// <summary>
        /// Changes selected row on datagrid.
        /// 
        /// Is in control of Nav. to items already in datagrid.
        /// </summary>
        private void dataGridRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Raised around the navigation the same way as in TreeView_SelectedItemChanged.
            changingDepthFlag = true;

            Trace.WriteLine("dataGridRow_DoubleClick - STUB");

            BrowserItem newSelectionItem = dataGrid.SelectedItem as BrowserItem;
            
            doubleClickSelectedItem(newSelectionItem);
            changingDepthFlag = false;
        }

        private void doubleClickSelectedItem(BrowserItem item)
        {
            if (item == null)
            {
                return;
            }

            // Leaves cannot be entered, so a double click on them does nothing.
            if (item.isLeaf)
            {
                // do nothing
            }
            else
            {
                if (lastSelectedRealObject != null)
                {
                    // The current item is expanded in the tree first, so the child being entered
                    // becomes reachable there before it is made current.
                    lastSelectedRealObject.IsExpanded = true;
                }

                changeBrowserSelection(item);
            }

        }

        // populates the datagrid of current items
        private void replaceDatagridContents(ObservableCollection<BrowserItem> newBrowserItems)
        {
		        // Rows are added to Items directly, not bound through ItemsSource; a null
		        // collection leaves the grid empty, and null entries are skipped.
		        dataGrid.Items.Clear();
		        if (newBrowserItems != null)
		        {
		            foreach (BrowserItem mBrowserItem in newBrowserItems)
		            {
		                if (mBrowserItem != null)
		                {
		                    dataGrid.Items.Add(mBrowserItem);
		                }
		            }
		        }


            // Column visibility is then based on the first row that was added.
            updateVisibleColumns();

        }

        private void updateVisibleColumns()
        {
            Trace.WriteLine("updateVisibleColumns");
            // Icon and name columns always stay visible. Other columns are shown only if their key
            // appears in the first row's detailData and in columnReference, so keys found only in
            // later rows add no columns.
            hideAllColumns();

            if (dataGrid.Items.Count != 0)
            {
                object firstObject = dataGrid.Items[0];
                if (firstObject != null)
                {
                    foreach (string aKey in ((firstObject as BrowserItem).detailData).Keys)
                    {
                        if (columnReference.ContainsKey(aKey))
                        {
                            columnReference[aKey].Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }
        }

        private void hideAllColumns()
        {
            foreach(DataGridColumn aColumn in dataGrid.Columns)
            {
                aColumn.Visibility = System.Windows.Visibility.Hidden;
            }
            UNIVERSAL_ICON.Visibility = System.Windows.Visibility.Visible;
            UNIVERSAL_NAME.Visibility = System.Windows.Visibility.Visible;
        }
        
        //Check if updates exist.
        private void InstallUpdateSyncWithInfo()
        {
            // Network-deployed installs use the deployment API: each failed check shows its
            // message and returns. A required update is installed without asking. Otherwise the
            // user can cancel. Other installs go through the registration data and LorrivikSparkle
            // instead.
            UpdateCheckInfo info = null;

            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;

                try
                {
                    info = ad.CheckForDetailedUpdate();

                }
                catch (DeploymentDownloadException dde)
                {
                    System.Windows.Forms.MessageBox.Show("The new version of the application cannot be downloaded at this time. \n\nPlease check your network connection, or try again later. Error: " + dde.Message);
                    return;
                }
                catch (InvalidDeploymentException ide)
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
                        System.Windows.Forms.MessageBox.Show(
                            "This application has detected a mandatory update from your current " +
                            "version to version " + info.MinimumRequiredVersion.ToString() +
                            ". The application will now install the update and restart.",
                            "Update Available", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    }

                    if (doUpdate)
                    {
                        try
                        {
                            ad.Update();
                            System.Windows.Forms.MessageBox.Show("The application has been upgraded, and will now restart.");
                            // Restart starts a new instance, and the WPF application is then shut
                            // down so this instance ends.
                            System.Windows.Forms.Application.Restart();
                            System.Windows.Application.Current.Shutdown();
                        }
                        catch (DeploymentDownloadException dde)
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
                RegistrationWrapper regWrapper = new RegistrationWrapper();
                regWrapper.requestCurrentRegistrationData(false);

                LorrivikSparkle sparkler = new LorrivikSparkle();
                sparkler.checkForUpdates(regWrapper, false);
            }
        }

        private void hideResultsWebView()
        {
        	Trace.WriteLine("hideResultsWebView");
            resultsWebView.Visibility = Visibility.Hidden;
        }

        private void showResultsWebView()
        {
        	Trace.WriteLine("showResultsWebView");
            resultsWebView.Visibility = Visibility.Visible;
        }

        // When a new column is sorted
        private void OnColumnSorting(object sender, DataGridSortingEventArgs e)
        {
            Trace.WriteLine("OnColumnSorting - " + e.Column.Header.ToString());
            ItemCollection itemsArray = dataGrid.Items;
            

            DataGridColumn incomingColumn = e.Column;
            ListSortDirection newSortDirection = ListSortDirection.Ascending;
            
            // Clicking a different column sorts it descending first; clicking the same column
            // again flips its current direction, or sorts ascending if there is no sort
            // description.
            if (incomingColumn != previouslySortedColumn)
            {
                newSortDirection = ListSortDirection.Descending;

            }
            else if (itemsArray.SortDescriptions.Count > 0)
            {
                if (itemsArray.SortDescriptions[0].Direction == ListSortDirection.Ascending)
                {
                    newSortDirection = ListSortDirection.Descending;
                }
                else
                {
                    newSortDirection = ListSortDirection.Ascending;
                }
            }
            manualSort(incomingColumn, newSortDirection);
            // Marking the event handled stops the DataGrid's built-in sort, so only the
            // description set by manualSort applies.
            e.Handled = true;

            // The chosen column and direction are stored for the current code, updating the
            // remembered descriptor or adding one, so changeBrowserSelection can restore them.
            if (lastSelectedRealObject != null)
            {
                if (sortDescriptorMemory.ContainsKey(lastSelectedRealObject.code))
                {
                    SortDescriptor theDescriptor = sortDescriptorMemory[lastSelectedRealObject.code];
                    theDescriptor.column = e.Column;
                    theDescriptor.direction = newSortDirection;
                }
                else
                {
                    sortDescriptorMemory[lastSelectedRealObject.code] = new SortDescriptor() { column = e.Column, direction = newSortDirection };
                }
            }            
        }

        private void manualSort(DataGridColumn column, ListSortDirection direction)
        {
            Trace.WriteLine("OnColumnSorting(manual) - " + column.Header.ToString());
            ItemCollection itemsArray = dataGrid.Items;
            ListSortDirection newSortDirection = direction;
            
            string headerText = column.Header.ToString();

            // A column with no match in columnReference yields the default pair, whose Key is
            // null, and falls through to the header checks.
            KeyValuePair<string, DataGridColumn> kvpair = columnReference.FirstOrDefault(obj => obj.Value == column);
            string key = kvpair.Key;
            string path = "";
            if (key != null)
            {
                path = column.SortMemberPath;
            }
            else
            {
                // Columns outside columnReference sort by name when titled "Name" and by code when
                // the header is empty; any other header gives an empty path.
                if (headerText == "Name")
                {
                    path = "name";
                }
                else if (headerText == "")
                {
                    path = "code";
                }

            }

            itemsArray.SortDescriptions.Clear();
            itemsArray.SortDescriptions.Add(new SortDescription(path, newSortDirection));
            applySortDirection(column, newSortDirection);

            // Recorded so the next header click on the same column toggles instead of restarting
            // descending.
            previouslySortedColumn = column;
        }

        private void applySortDirection(DataGridColumn col, ListSortDirection listSortDirection)
        {
            // clear out all columns and then mark the desired column
            foreach (DataGridColumn aColumn in dataGrid.Columns)
            {
                aColumn.SortDirection = null;
            }

            // For numeric columns the arrow shown is the reverse of the actual sort: ascending
            // data shows a descending arrow.
            if (columnsNumeric.Contains(col) == true) // sorted and annotated
            {
                // we need to flip the sorting visual indicator so the user gets a true picture of how many items are in the column, since the format is, most to least
                ListSortDirection flippedSortDirection = ListSortDirection.Ascending;
                switch (listSortDirection)
                {
                    case ListSortDirection.Ascending:
                        flippedSortDirection = ListSortDirection.Descending;
                        break;
                    case ListSortDirection.Descending:
                        flippedSortDirection = ListSortDirection.Ascending;
                        break;
                }
                listSortDirection = flippedSortDirection;
            }

            col.SortDirection = listSortDirection;
        }

        // MARK: counter methods

        private void updateCounters()
        {
            int currentItemCount = dataGrid.Items.Count;
            int selectedItemCount = dataGrid.SelectedItems.Count;

            // Shows two lines, for example "12 Items" and "3 Selected".
            labelItemCount.Content = String.Format("{0} Items\r{1} Selected", currentItemCount, selectedItemCount);
        }
        
        
        private XmlDocument xmlDocumentForPath(string path)
        {
            XmlDocument theDoc = null;

            theDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched while loading.
            theDoc.XmlResolver = null;
	        // Any load failure is traced and returns null, which both file-type checks then treat
	        // as false.
	        try {
	            theDoc.Load(path);
	        } catch (OutOfMemoryException) {
	            Trace.WriteLine("Not enough memory to load file - " + path);
	            theDoc = null;
	        } catch {
	            Trace.WriteLine("UNCLEAR WHAT'S GOING ON during XML load... - " + path);
	            theDoc = null;
	        }
            
            return theDoc;
        }
        
        private bool isValidSummaryFile(XmlDocument theDoc)
        {

            if (theDoc == null)
            {
                Trace.WriteLine("ERROR - isValidSummaryFile says type the document would not load as XML");
                return false;
            }

            if (theDoc.DocumentElement == null)
            {
                Trace.WriteLine("ERROR - isValidSummaryFile says type the document could not load the docuemnt element.");
                return false;
            }

            // Accepted only when the FMPReport root has a type attribute of exactly "Summary",
            // compared case-sensitively.
            string fmpReportType = theDoc.DocumentElement.xmlStringByXPath("/FMPReport/@type");
            if (fmpReportType == "Summary")
            {
                return true;
            } else {
                Trace.WriteLine("ERROR - isValidSummaryFile says type '" + fmpReportType + "' is not a valid Summary file");
                return false;
            }

        }
        
        private bool isXMLv2File(XmlDocument theDoc)
        {

            if (theDoc == null)
            {
                Trace.WriteLine("ERROR - isXMLv2File says type the document would not load as XML");
                return false;
            }

            if (theDoc.DocumentElement == null)
            {
                Trace.WriteLine("ERROR - isXMLv2File says type the document could not load the docuemnt element.");
                return false;
            }

			string dynamicTemplateNotation = theDoc.DocumentElement.xmlStringByXPath("/FMDynamicTemplate/@version");
            // Returns true when the FMDynamicTemplate root yields a non-empty version attribute; a
            // null document or missing root returns false.
            if (dynamicTemplateNotation != "")
            {
                Trace.WriteLine("ERROR - isXMLv2File says this is a FMDynamicTemplate, and not a valid Summary file file");
                return true;
            }
            return false;
        }

        private void MenuImport_Clicked(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("MenuImport_Clicked");
            performImportProcess();
        }


        private void MenuNewDDRBrowser_Click(object sender, RoutedEventArgs e)
        {
            // Opens an independent second browser window, passing an empty string to the
            // constructor.
            MainWindow mw = new MainWindow("");
            mw.Show();
        }

        private void MenuNewDiffBrowser_Click(object sender, RoutedEventArgs e)
        {
            DiffWindow dw = new DiffWindow();
            dw.Show();
        }

        private void MenuCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            //https://stackoverflow.com/questions/321354/how-can-i-close-a-window-in-my-wpf-application
            this.Close();
        }

        private void MenuExitApplication_Click(object sender, RoutedEventArgs e)
        {
            //https://stackoverflow.com/questions/6475359/closing-a-wpf-application
            Application.Current.Shutdown();
        }

        private void MenuRefresh_Click(object sender, RoutedEventArgs e)
        {
            performRefreshProcess();
        }

        private void MenuItemExport_Click(object sender, RoutedEventArgs e)
        {

            string exportCSVString = ExportDataGrid(true, dataGrid);

            string defaultFilename = "Export";

            BrowserItem selectedItem = treeView.SelectedItem as BrowserItem;
            if(selectedItem != null)
            {
                string unsanitizedName = selectedItem.name;
                char[] invalids = System.IO.Path.GetInvalidFileNameChars();

                // Invalid file-name characters are cut out and the pieces joined with "_", with
                // trailing dots trimmed. "A/B: C." becomes "A_B_ C", runs of invalid characters
                // collapse to one underscore, and a name made only of them gives an empty default.
                defaultFilename = String.Join("_", unsanitizedName.Split(invalids, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
            }


            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = defaultFilename,
                DefaultExt = "csv",
                Filter = "CSV Files (*.csv)|*.csv|All files (*.*)|*.*",
                FilterIndex = 1
            };

            bool? userClickedOK = saveFileDialog.ShowDialog();

            if (userClickedOK == true)
            {
                // Saves the file via a FileStream created by the OpenFile method.
                using (System.IO.Stream fs = saveFileDialog.OpenFile())
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(exportCSVString);
                        sw.Close();
                    }

                    fs.Close();
                }
            }
        }

        private void MenuItemExportHTML_Click(object sender, RoutedEventArgs e)
        {
            // HTML export is refused unless the results web view is visible, and then writes
            // webBrowserHTMLContents exactly as it is.
            if (resultsWebView.Visibility == Visibility.Hidden)
            {
                MyDialogs.dialogCancel("Error", "You can not export from the web results view when there is no web results view visible.  This is intended for saving/exporting things like the report card or the script call chain diagram.");
                return;
            }
            
            string exportHTMLString = webBrowserHTMLContents;

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = "htm",
                Filter = "HTML Files (*.htm)|*.htm|All files (*.*)|*.*",
                FilterIndex = 1
            };

            bool? userClickedOK = saveFileDialog.ShowDialog();

            if (userClickedOK == true)
            {
                // Saves the file via a FileStream created by the OpenFile method.
                using (System.IO.Stream fs = saveFileDialog.OpenFile())
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(exportHTMLString);
                        sw.Close();
                    }

                    fs.Close();
                }
            }

        }

        private string FormatCSVField(string data)
        {
            // Wraps the value in double quotes, doubles embedded quotes and turns each \r and \n
            // into a vertical tab so the field stays on one row. For example, say "hi" followed by
            // \r\n becomes "say ""hi""" with two vertical tabs before the closing quote.
            return String.Format("\"{0}\"", data.Replace("\"", "\"\"").Replace("\n", '\v'.ToString()).Replace("\r", '\v'.ToString()));
        }

    }
}
