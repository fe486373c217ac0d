/*
 * Exports the grid's visible rows to CSV text, filters the grid by name, ID or any detail value,
 * and runs a freeform search through the query controller. It also loads a DDR Summary.xml and
 * every file it references into browser tree items, and preserves the user's selection across a
 * reload. A refresh saves the tree path and the grid row IDs first, clears both views, then goes
 * through completeImportProcess and processFilesAsynchronously, which rebuild the items. After the
 * rebuild, the first entry is selected, the report card runs if preferred, and the saved
 * selections are reapplied. The methods share state through window fields such as
 * sourceSummaryImportPath, lastSelectedRealObject, restorationMemoryNodeArray,
 * currentTableViewSelectionIDs and myQueryController.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Text;
using System.Windows.Input;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Reflection;
using System.Windows.Documents;
using System.Threading.Tasks;

namespace PelriTia
{
	public partial class MainWindow : Window
	{
		////////////////////////////////////////////////////////////////////////////////////////
		#region EXPORT_METHODS
		/**
		 * Conversion agent on behalf of exportFullDataForTableView - builds CSV with optional headers.
		 */
		public string ExportDataGrid(Boolean withHeaders, DataGrid grid)
		{
			// Both variables are reused for every column of every row; they are reassigned before
			// each use.
			string colName;
			PropertyInfo propInfo;

			System.Text.StringBuilder StringBuilder = new StringBuilder();

			// A grid with no item collection yields an empty string, not even a header row.
			if (grid.Items == null)
				return "";

			System.Collections.IList ItemsSource = grid.Items;

			var headers = new List<String>();
			// The header row takes visible columns only, skips the column whose SortMemberPath is
			// "code", and strips every '?' from the header text before quoting it.
			grid.Columns.ToList().ForEach(col =>
			{
				if (col.Visibility == Visibility.Visible && col.SortMemberPath != "code")
				{
					var header = col.Header.ToString().Replace("?", "");
					headers.Add(FormatCSVField(header));
				}
			});

			StringBuilder.Append(string.Join(",", headers.ToArray())).Append("\r\n");

			// Every row must be a BrowserItem, because the typed foreach casts each item.
			foreach (BrowserItem item in ItemsSource)
			{
				var fields = new List<String>();
				foreach (DataGridColumn col in grid.Columns)
				{
					if (col.Visibility == Visibility.Visible && col is DataGridBoundColumn)
					{
						// A bound column's binding path is used as the name of a property to look
						// up on the row object.
						colName = ((Binding)(col as DataGridBoundColumn).Binding).Path.Path;

						propInfo = item.GetType().GetProperty(colName);
						if (propInfo != null)
						{
							// A matching property is read by reflection and written as its
							// ToString text.
							fields.Add(FormatCSVField(propInfo.GetValue(item, null).ToString()));
						}
						else
						{
							// With no matching property, the path is trimmed to a detailData key
							// by dropping its first 11 characters and its last one. For example, a
							// 15-character path leaves the 3 characters at positions 11 to 13. A
							// path shorter than 12 characters makes Substring throw.
							string uniqueKey = colName.Substring(11, colName.Length - 12);
							if (item.detailData.ContainsKey(uniqueKey))
							{
								string uniqueValue = item.detailData[uniqueKey];
								fields.Add(FormatCSVField(uniqueValue));
							}
							else
							{
								// A missing key still adds an empty quoted field, so every row
								// keeps one field per exported column.
								fields.Add(FormatCSVField(""));
							}
						}
					}
					else if (col.Visibility == Visibility.Visible)
					{
						// For visible columns without a binding, SortMemberPath picks the value.
						// "name" reads item.name, "code" adds nothing, and any other path is
						// trimmed the same 11-and-1 way into a detailData key.
						string uniqueKey = col.SortMemberPath;
						if (uniqueKey == "name")
						{
							string uniqueValue = item.name;
							fields.Add(FormatCSVField(uniqueValue));
						}
						else if (uniqueKey != "code")
						{
							string uniqueKey2 = uniqueKey.Substring(11, uniqueKey.Length - 12);
							if (item.detailData.ContainsKey(uniqueKey2))
							{
								string uniqueValue = item.detailData[uniqueKey2];
								fields.Add(FormatCSVField(uniqueValue));
							}
							else
							{
								fields.Add(FormatCSVField(""));
							}
						}
					}
				}

				// Each row, like the header, ends with CRLF.
				StringBuilder.Append(string.Join(",", fields.ToArray())).Append("\r\n");
			}
			return StringBuilder.ToString();
		}
		#endregion EXPORT_METHODS
		////////////////////////////////////////////////////////////////////////////////////////
		#region REFRESH_PROCESS_AND_PRESERVE_SELECTION
		private void performRefreshProcess()
		{
			// After a Summary.xml has been loaded once, a refresh reloads that same file without a
			// dialog; before that, it opens the file picker instead.
			if (sourceSummaryImportPath != null)
			{
				// Both selections are saved before the tree and grid are cleared, because the save
				// methods read what is currently selected.
				storeCurrentBrowserSelectionIndexIDs();
				storeCurrentTableViewSelection();
				dataGrid.Items.Clear();
				treeView.Items.Clear();
				lastSelectedRealObject = null;
				// A new controller replaces the one whose xmlFileDataArray
				// processFilesAsynchronously appends to, so the reload fills a new controller
				// rather than the previous one.
				myQueryController = new QueryController() { tableColumns = columnReference };
				completeImportProcess(sourceSummaryImportPath);
			}
			else
			{
				performImportProcess();
			}
		}

		private void storeCurrentTableViewSelection()
		{
			// The list is replaced on every call, so an empty grid selection stores an empty list
			// rather than keeping older IDs.
			currentTableViewSelectionIDs = new List<string>();
			Trace.WriteLine("storeCurrentTableViewSelection - ");
			if (dataGrid.SelectedItems.Count != 0)
			{
				foreach (var item in dataGrid.SelectedItems)
				{
					currentTableViewSelectionIDs.Add((item as BrowserItem).id);
				}
			}
		}

		private void storeCurrentBrowserSelectionIndexIDs()
		{
			TreeViewItem selecteddTreeViewItem = getSelectedTreeViewItem();
			// The path from the root to the selected tree item is kept until
			// restoreBrowserSelectionFromSelectionIndexNames walks it and sets it back to null.
			restorationMemoryNodeArray = GetFullPathList(selecteddTreeViewItem);
		}
		#endregion REFRESH_PROCESS_AND_PRESERVE_SELECTION
		////////////////////////////////////////////////////////////////////////////////////////
		#region EXPERIMENTAL_COPY_GOODNESS
		private void InterrogateClipboardTypes()
		{
			Trace.WriteLine("InterrogateClipboardTypes");
			// Logs each clipboard format name, then dumps each one and the plain text, all to the
			// trace output only.
			var dataObject = (DataObject)Clipboard.GetDataObject();
			var formats = dataObject.GetFormats();
			Trace.WriteLine("Formats in clipboard: " + String.Join(", ", formats));
			foreach (var format in formats)
			{
				Trace.WriteLine("  --" + format);
				DumpFMPClipboardContents(format);
				// The plain text check sits inside the loop, so the same text is logged once per
				// format.
				if (dataObject.GetText() != null)
				{
					var plainText = dataObject.GetText();
					Trace.WriteLine("[RAW TEXT item is NOT null...]");
					if (plainText == null)
						plainText = "";
					Trace.WriteLine(plainText);
				}
			}
		}

		private void DumpFMPClipboardContents(String targetFormat)
		{
			var dataObject = (DataObject)Clipboard.GetDataObject();
			if (dataObject.GetDataPresent(targetFormat))
			{
				var fmpClipBoardContents = dataObject.GetData(targetFormat).GetType();
				// Only payloads that arrive as a MemoryStream are dumped; any other payload type
				// is logged as null.
				var d = dataObject.GetData(targetFormat) as MemoryStream;
				if (d != null)
				{
					Trace.WriteLine("[" + targetFormat + " item is NOT null...]");
					var stringContents = new StreamReader(d).ReadToEnd();

					Trace.WriteLine("START HERE VVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVVV");
					// The first 20 characters, or all of them if the text is shorter, are logged
					// one per line. A 7-character payload logs characters 0 to 6.
					for (int i = 0; i < (stringContents.Length > 20 ? 20 : stringContents.Length); i++)
					{
						Trace.WriteLine(String.Format("Character {0} -> {1}", i, stringContents.ToCharArray()[i]));
					}

					Trace.WriteLine(stringContents);
					Trace.WriteLine(string.Format("LENGTH = {0}", stringContents.Length));
					Trace.WriteLine("END HERE MMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMM");
				}
				else
				{
					Trace.WriteLine("[" + targetFormat + " item is apparently null...]");
				}
			}
		}
		#endregion EXPERIMENTAL_COPY_GOODNESS
		////////////////////////////////////////////////////////////////////////////////////////
		#region DYNAMICALLY_REPLACE_WEBVIEW_CONTENTS
		private void setResultsWebViewContents(String contents)
		{
			// An empty string blanks the view and clears the cached HTML. A null string only logs
			// an error and leaves both the view and webBrowserHTMLContents unchanged.
			if (contents == "")
			{
				Trace.WriteLine("-----------------------------------------Web View set to blank ----------------------------------------");
				resultsWebView.NavigateToString("<HTML></HTML>");
				webBrowserHTMLContents = "";
			}
			else if (contents != null)
			{
				Trace.WriteLine("-----------------------------------------Web View populated ----------------------------------------");
				resultsWebView.NavigateToString(contents);
				webBrowserHTMLContents = contents;
			}
			else
			{
				Trace.WriteLine("-----------------------------------------Web View populated - ERROR - NULL ----------------------------------------");
			}
		}

		private void setSidebarContents(string contents)
		{
			// Empty sidebar text shows an error page, while null leaves the sidebar as it was.
			if (contents == "")
			{
				sidebar.NavigateToString("<HTML><BODY>ERROR - CURRENTLY GETTING NO SIDEBAR TEXT</BODY></HTML>");
			}
			else if (contents != null)
			{
				sidebar.NavigateToString(contents);
			}
		}
		#endregion DYNAMICALLY_REPLACE_WEBVIEW_CONTENTS
		////////////////////////////////////////////////////////////////////////////////////////
		#region GLOBAL MENU ACTIONS
		void MenuCopy_Clicked(object sender, RoutedEventArgs e)
		{
			// The Copy menu item only sends clipboard contents to the trace log through
			// InterrogateClipboardTypes.
			Trace.WriteLine("MenuCopy_Clicked");
			InterrogateClipboardTypes();
		}
		#endregion GLOBAL MENU ACTIONS
		////////////////////////////////////////////////////////////////////////////////////////
		#region FILTER_VIEW_BY_CURRENT_NODE_DATA
		void SearchField_OnSearch(object sender, RoutedEventArgs e)
		{
		}

		private void FreeformSearchField_OnSearch(object sender, TextChangedEventArgs e)
		{
			// The text is stored on the selected item so a later reload can reapply it through
			// restoreBrowserSelectionFromSelectionIndexNames.
			if (lastSelectedRealObject != null)
			{
				lastSelectedRealObject.freeformSearchText = SearchFieldFreeform.Text;
			}
			Trace.WriteLine("FreeformSearchField_OnSearch - start");
			refreshFreeformSearch();
		}

		private void FreeformSearchField_KeyDownEnter(object sender, KeyEventArgs e)
		{
			// Return and Tab rerun the same search as typing. Because refreshFreeformSearch skips
			// unchanged text, pressing either key after a text change already ran does nothing.
			if (e.Key == Key.Return || e.Key == Key.Tab)
			{
				if (lastSelectedRealObject != null)
				{
					lastSelectedRealObject.freeformSearchText = SearchFieldFreeform.Text;
				}
				Trace.WriteLine("FreeformSearchField_OnSearch - start - CAPTURE_SUPRESSED");
				refreshFreeformSearch();
			}
		}

		public void refreshFreeformSearch()
		{
			string searchText = SearchFieldFreeform.Text;
			// Repeated identical text is ignored unless forceRerunOfFreeformTextSearchFlag is set.
			// The flag is cleared below, so each time it is set it forces exactly one rerun.
			if (searchText == freeformSearchCriteriaPrevious && !forceRerunOfFreeformTextSearchFlag)
			{
				return;
			}

			freeformSearchCriteriaPrevious = searchText;
			forceRerunOfFreeformTextSearchFlag = false;
			Trace.WriteLine("--refreshFreeformSearch - start - CAPTURE_SUPRESSED");
			// The controller returns the filtered children for the selected item. They replace
			// that item's children in place, and the item is reselected so the grid shows the new
			// list. With no selected item, updateChildrenOVERRIDEForBrowserItem returns without
			// change.
			ObservableCollection<BrowserItem> filteredItems = myQueryController.freeformSearchUpdated(lastSelectedRealObject, searchText);
			updateChildrenOVERRIDEForBrowserItem(lastSelectedRealObject, filteredItems);
			changeBrowserSelection(lastSelectedRealObject);
			updateCounters();
		}

		/// <summary>
		/// Set true by the All radio button and false by Name or ID.
		/// </summary>
		public bool FilterUsingDetailDataFlag { get; set; }

		private void SearchField_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (lastSelectedRealObject != null)
			{
				// The filter text is saved per item so restoring a selection can put it back.
				lastSelectedRealObject.filterText = SearchField.Text;
			}

			refreshSearch();
		}

		private void refreshSearch()
		{
			ItemCollection collectionView = dataGrid.Items;
			// The search string is trimmed and lowercased once and captured by the filter
			// delegate. Assigning Filter makes the grid re-evaluate every row.
			string searchString = SearchField.Text.Trim().ToLower();

			collectionView.Filter = delegate (object obj)
			{
				// Empty search text shows every row whatever mode is chosen.
				if (searchString == "")
					return true;

				BrowserItem item = obj as BrowserItem;

				// Name mode matches a case-insensitive substring of item.name.
				if (radioButton_Name.IsChecked == true && item.name.ToLower().Contains(searchString))
					return true;

				// ID mode needs an exact case-insensitive match against either the decimal or the
				// hexadecimal ID entry. A search of " 12 " matches an ID of "12" but not "123".
				if (radioButton_ID.IsChecked == true && ((item.detailData.ContainsKey("COMMON_FMPID") && item.detailData["COMMON_FMPID"].ToLower() == searchString) || (item.detailData.ContainsKey("COMMON_FMPID_HEXADECIMAL") && item.detailData["COMMON_FMPID_HEXADECIMAL"].ToLower() == searchString)))
					return true;

				// All mode matches when any detailData value contains the search text.
				if (radioButton_All.IsChecked == true && item.detailData.Any(kvp => kvp.Value.ToLower().Contains(searchString)))
					return true;

				return false;
			};
			updateCounters();
		}

		private void radioButton_Name_Click(object sender, RoutedEventArgs e)
		{
			// The three buttons are set by hand so exactly one stays checked. The string saved on
			// the item is what restoreBrowserSelectionFromSelectionIndexNames compares against
			// "Name", "ID" and "All".
			radioButton_Name.IsChecked = true;
			radioButton_ID.IsChecked = false;
			radioButton_All.IsChecked = false;

			FilterUsingDetailDataFlag = false;
			if (lastSelectedRealObject != null)
			{
				// The restore path calls these handlers with null event arguments, so they must
				// not read e.
				lastSelectedRealObject.filterSetting = "Name";
			}

			refreshSearch();
		}

		private void radioButton_ID_Click(object sender, RoutedEventArgs e)
		{
			radioButton_Name.IsChecked = false;
			radioButton_ID.IsChecked = true;
			radioButton_All.IsChecked = false;

			FilterUsingDetailDataFlag = false;
			if (lastSelectedRealObject != null)
			{
				lastSelectedRealObject.filterSetting = "ID";
			}

			refreshSearch();
		}

		private void radioButton_All_Click(object sender, RoutedEventArgs e)
		{
			radioButton_Name.IsChecked = false;
			radioButton_ID.IsChecked = false;
			radioButton_All.IsChecked = true;

			FilterUsingDetailDataFlag = true;
			if (lastSelectedRealObject != null)
			{
				lastSelectedRealObject.filterSetting = "All";
			}

			refreshSearch();
		}
		#endregion FILTER_VIEW_BY_CURRENT_NODE_DATA
		////////////////////////////////////////////////////////////////////////////////////////
		#region IMPORT_XML_FOLDER
		private void performImportProcess()
		{
			chooseTargetXMLFile();
		}

		private void chooseTargetXMLFile()
		{
			string fileFolderPath = null;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			// Only one file is chosen, and the XML filter is preselected.
			openFileDialog.Filter = "XML Files (.xml)|*.xml|All Files (*.*)|*.*";
			openFileDialog.FilterIndex = 1;
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Select the Summary.xml file for the target DDR.  It will likely be the smallest file.";
			if (openFileDialog.ShowDialog() == true)
			{
				fileFolderPath = openFileDialog.FileName;
				// The path is recorded before the import so a later refresh can reload it without
				// asking again.
				sourceSummaryImportPath = fileFolderPath;
				Trace.WriteLine("chooseTargetXMLFile -> Selected file to import: " + fileFolderPath);
				completeImportProcess(fileFolderPath);
			}
			else
			{
				// Cancelling leaves the tree and the stored path as they were.
				Trace.WriteLine("chooseTargetXMLFile -> NO SELECTED FILE...");
			}
		}

		private void completeImportProcess(string targetPath)
		{
			// prepareBrowserItemsRoot must run first, because the valid-summary branch below reads
			// treeView.Items[0] as the import root.
			prepareBrowserItemsRoot();
			XmlDocument loadedSummaryDocument = xmlDocumentForPath(targetPath);
			if (isValidSummaryFile(loadedSummaryDocument))
			{
				BrowserItem importRoot = treeView.Items[0] as BrowserItem;
				// Report-level attributes are copied onto the root with a SUMMARY_ prefix.
				// FileCount is the number of File elements under FMPReport.
				importRoot.detailData["SUMMARY_CreationDate"] = loadedSummaryDocument.xmlStringByXPath("/FMPReport/@creationDate");
				importRoot.detailData["SUMMARY_CreationTime"] = loadedSummaryDocument.xmlStringByXPath("/FMPReport/@creationTime");
				importRoot.detailData["SUMMARY_Type"] = loadedSummaryDocument.xmlStringByXPath("/FMPReport/@type");
				importRoot.detailData["SUMMARY_Version"] = loadedSummaryDocument.xmlStringByXPath("/FMPReport/@version");
				importRoot.detailData["SUMMARY_FileCount"] = loadedSummaryDocument.nodeArrayForPath("/FMPReport/File").Count.ToString();
				List<XMLFileData> fileArray = fileArrayFromSummaryXMLDocument(loadedSummaryDocument);

				fileFolderTargetPath = sourceSummaryImportPath = targetPath;
				BrowserItem projectRoot = new BrowserItem("All Files", XMLQueryType.Aggregates, null, myQueryController);
				// The "All Files" aggregate node is added to the tree only when the summary lists
				// more than one file entry, though its details are built either way.
				if (fileArray.Count > 1)
				{
					treeView.Items.Add(projectRoot);
				}
				Dictionary<String, String> sumDictionary = new Dictionary<string, string>();
				// Keys come from a snapshot of the first file's detailData, so fileArray must be
				// non-empty. Each key's value is the sumOfArrayOfIntegerStrings result for that
				// key across all file entries.
				foreach (String key in new List<string>(fileArray[0].detailData.Keys))
				{
					sumDictionary[key] = string.Format("{0}", sumOfArrayOfIntegerStrings(fileArray, key));
				}

				importRoot.detailData.union(sumDictionary);
				importRoot.detailText = myQueryController.sidebarTextForBrowserItem(importRoot);
				// The project root copies the root's detail data after the sums are merged, so
				// both show the same totals. Its children come from the controller and are padded
				// with loading placeholders.
				projectRoot.detailData.union(importRoot.detailData);
				projectRoot.detailText = myQueryController.sidebarTextForBrowserItem(projectRoot);
				projectRoot.children = myQueryController.batchChildrenForXMLQuery(projectRoot.code, null);
				addLoadingPlaceholders(projectRoot.children);
				projectRoot.detailsPulled = true;

				Trace.WriteLine("Process XML referenced from Summary - START");
				// Parallel.ForEach inside processFilesAsynchronously blocks until every file is
				// done. The timing therefore covers the whole load plus the selection restore at
				// its end.
				Stopwatch stopwatch = Stopwatch.StartNew();
				processFilesAsynchronously(fileArray);
				stopwatch.Stop();
				long stopwatchMilliseconds = stopwatch.ElapsedMilliseconds;
				Trace.WriteLine(string.Format("Process XML referenced from Summary - LOAD COMPLETE - {0} ms", stopwatchMilliseconds));
			}
			else if (isXMLv2File(loadedSummaryDocument))
			{
				// An XMLv2 file gets its own message, but both failure paths clear the state and
				// reopen the file picker. Each bad pick nests another call.
				MessageBox.Show("The provided file uses the new XMLv2 format introduced in FileMaker Pro 18, which FMPerception does not yet support.  Please export your DDR using the Tools -> Database Design Report… menu item.", "Error...");
				clearContentAndReRequest();
			}
			else
			{
				MessageBox.Show("The provided file is not a valid FileMaker DDR Summary.xml file.", "Error...");
				clearContentAndReRequest();
			}
		}

		private void clearContentAndReRequest()
		{
			// The stored paths are reset so a refresh after a failed import prompts again instead
			// of reloading the bad file.
			fileFolderTargetPath = "";
			sourceSummaryImportPath = null;
			treeView.Items.Clear();
			performImportProcess();
		}

		private void processFilesAsynchronously(List<XMLFileData> fileList)
		{
			ObservableCollection<BrowserItem> browserItemArray = new ObservableCollection<BrowserItem>();
			object addLock = new object();
			// Files are processed in parallel, one BrowserItem per file. Only the two shared
			// collections are touched under addLock; everything else is local to its file.
			Parallel.ForEach(fileList, (currentFile) =>
			{
				BrowserItem currentFileEntry = new BrowserItem(currentFile.fileName, XMLQueryType.File, null, myQueryController);
				currentFileEntry.detailData.union(currentFile.detailData);
				// An entry with neither a link nor a path is the grand-total row. It gets an empty
				// document, its own code and a tooltip, and is never opened from disk.
				if (currentFile.fileLink == "" && currentFile.filePath == "")
				{
					currentFile.xmlDocument = new XmlDocument();
					currentFileEntry.code = XMLQueryType.File_GRANDTOTAL;
					currentFileEntry.tooltip = "Grand Totals of each column across all the processed files";
				}
				else
				{
					// A null document marks the entry damaged below, with an empty document in its
					// place.
					XmlDocument accessedDocument = getXMLDocumentFromFileDictionary(currentFile);
					if (accessedDocument != null)
					{
						string currentFilePath = getFilePathFromFileData(currentFile);
						long currentFileSizeBytes = getFileSizeOfFileAtPath(currentFilePath);
						currentFile.byteSize = (int)currentFileSizeBytes;
						currentFileEntry.xmlNode = accessedDocument.DocumentElement;
						XmlNode currentFileXMLNode = currentFileEntry.xmlNode;
						if (currentFileXMLNode != null)
						{
							currentFileEntry.detailData["FILE_CreationDate"] = currentFileXMLNode.xmlStringByXPath("/FMPReport/@creationDate");
							currentFileEntry.detailData["FILE_CreationTime"] = currentFileXMLNode.xmlStringByXPath("/FMPReport/@creationTime");
							currentFileEntry.detailData["FILE_Type"] = currentFileXMLNode.xmlStringByXPath("/FMPReport/@type");
							currentFileEntry.detailData["FILE_Version"] = currentFileXMLNode.xmlStringByXPath("/FMPReport/@version");
							currentFileEntry.detailData["FILE_SizeBytes"] = string.Format("{0}", currentFileSizeBytes);
							// FILE_Size is in mebibytes. For example, 5,242,880 bytes gives 5.
							currentFileEntry.detailData["FILE_Size"] = string.Format("{0}", (float)currentFileSizeBytes / 1024.0 / 1024.0);
						}
						currentFile.xmlDocument = accessedDocument;
						Dictionary<String, String> extraDictionaryForFileEntry = myQueryController.additionalDetailDataForFileOptions(currentFileEntry);
						currentFileEntry.detailData.union(extraDictionaryForFileEntry);
					}
					else
					{
						Trace.WriteLine("Poorly formed or missing file - " + currentFile.fileName);
						currentFile.xmlDocument = new XmlDocument();
						currentFileEntry.code = XMLQueryType.File_DAMAGED;
						currentFileEntry.tooltip = "File was missing or damaged";
					}
				}
				// A relationship map is built only for files that loaded, not for grand-total or
				// damaged entries.
				if (currentFileEntry.code != XMLQueryType.File_GRANDTOTAL && currentFileEntry.code != XMLQueryType.File_DAMAGED)
				{
					if (currentFile.xmlDocument != null)
					{
						currentFile.tableOccurrenceRelationshipMap = buildTableOccurrenceMap(currentFile.xmlDocument);
					}
				}

				lock (addLock)
				{
					browserItemArray.Add(currentFileEntry);
					myQueryController.xmlFileDataArray.Add(currentFile);
				}
			});
			// Parallel completion order varies, so entries are re-sorted by lowercased name into a
			// new collection.
			browserItemArray = new ObservableCollection<BrowserItem>(browserItemArray.OrderBy(file => file.name.ToLower()));

			importTopCallStatsLog();
			// The sorted entries replace the children of the first top-level tree item.
			updateChildrenOVERRIDEForBrowserItem(treeView.Items[0] as BrowserItem, browserItemArray);
			if (fileList.Count > 1)
			{
				// With several files, every current top-level item is moved under one new
				// "Results" node. Its default children are cleared first so only the moved items
				// remain.
				BrowserItem resultsItem = new BrowserItem("Results", XMLQueryType.Files, null, myQueryController);
				resultsItem.children.Clear();
				Trace.WriteLine(string.Format("resultsItem.children.Clear() - newCount = {0}", resultsItem.children.Count));

				foreach (BrowserItem item in treeView.Items)
				{
					resultsItem.children.Add(item);
				}
				treeView.Items.Clear();
				treeView.Items.Add(resultsItem);
				resultsItem.detailsPulled = true;
			}
			myQueryController.browserItemFileList = browserItemArray;

			// Order matters here: the default selection and the optional report card run first,
			// then the saved tree path and the grid rows are restored, so a previous selection
			// wins over the defaults.
			Trace.WriteLine("-------------------------------------------------------------------- selectBrowserZeroZeroEntry");
			selectBrowserZeroZeroEntry();
			Trace.WriteLine("-------------------------------------------------------------------- forceRunReportCardIfPreferred");
			forceRunReportCardIfPreferred();
			Trace.WriteLine("-------------------------------------------------------------------- restoreBrowserSelectionFromSelectionIndexNames");
			restoreBrowserSelectionFromSelectionIndexNames();
			Trace.WriteLine("-------------------------------------------------------------------- restoreCurrentTableViewSelection");
			restoreCurrentTableViewSelection();
			Trace.WriteLine("-------------------------------------------------------------------- DONE");
		}

		private String topCallStatsLogPath()
		{
			// The log is looked for beside the summary file. A summary in folder D gives
			// D\TopCallStats.log.
			if (sourceSummaryImportPath != null)
			{
				var directoryPath = new FileInfo(sourceSummaryImportPath).Directory.FullName;
				if (directoryPath != null)
					return directoryPath += "\\TopCallStats.log";
			}

			return null;
		}

		private bool isTopCallStatsPresent(String logPath)
		{
			// A null path, or a path with no file behind it, counts as absent.
			if (logPath != null)
			{
				if (File.Exists(logPath))
				{
					Trace.WriteLine("TopCallStats.log present");
					return true;
				}
				else
				{
					Trace.WriteLine("TopCallStats.log unavailable");
				}
			}

			return false;
		}

		private void importTopCallStatsLog()
		{
			// The stats list is reset on every import, so reloading a folder without the log
			// clears stats left from an earlier one.
			myQueryController.topCallStatsProvider.topCallStatsLines = new List<TopCallStatsLine>();
			string logPath = topCallStatsLogPath();
			if (logPath != null && isTopCallStatsPresent(logPath))
			{
				myQueryController.topCallStatsProvider.parseTopCallStatsLog(logPath);
			}
		}

		private void restoreCurrentTableViewSelection()
		{
			// Dispatcher processing is suspended while rows are selected and focused, and resumes
			// when the using block ends.
			using (Application.Current.Dispatcher.DisableProcessing())
			{
				Trace.WriteLine("restoreCurrentTableViewSelection - ");
				if (currentTableViewSelectionIDs != null)
				{
					Trace.WriteLine(string.Format("-- yep! restore. id: {0}", currentTableViewSelectionIDs.Count));

					List<BrowserItem> tableViewItems = dataGrid.Items.OfType<BrowserItem>().ToList();
					int tableViewItemsCount = tableViewItems.Count;
					// Each saved ID is looked up with a linear scan of the grid rows, so the cost
					// grows with IDs times rows. After the first match the scan stops; focusing
					// the first cell is skipped when the row has no generated container.
					foreach (String tableViewItemID in currentTableViewSelectionIDs)
					{
						for (int i = 0; i < tableViewItemsCount; i++)
						{
							BrowserItem currentItem = tableViewItems[i];
							Trace.WriteLine("  -- comparing to id: " + tableViewItems[i].id);
							if (currentItem.id == tableViewItemID)
							{
								Trace.WriteLine(string.Format("-- Found it - row {0}", i));
								dataGrid.SelectedItems.Add(currentItem);
								var stripeItemTableViewRow = dataGrid.ItemContainerGenerator.ContainerFromItem(currentItem) as DataGridRow;
								if (stripeItemTableViewRow == null)
									break;

								var stripeItemTableViewCell = GetCell(dataGrid, stripeItemTableViewRow, 0);
								if (stripeItemTableViewCell == null)
									break;
								stripeItemTableViewCell.Focus();
								break;
							}
						}
					}
					// Clearing the IDs makes the restore happen once per saved selection.
					currentTableViewSelectionIDs = null;
				}
			}
		}

		private void restoreBrowserSelectionFromSelectionIndexNames()
		{
			Trace.WriteLine("restoreBrowserSelectionFromSelectionIndexNames:");
			if (restorationMemoryNodeArray == null)
			{
				return;
			}

			// The walk starts at the top-level tree items and descends one level per stored node.
			ObservableCollection<BrowserItem> previousArray = new ObservableCollection<BrowserItem>(treeView.Items.OfType<BrowserItem>().ToList());

			// we will be iterating down the tree until we get through our selectionIndexArray
			for (int i = 0; i < restorationMemoryNodeArray.Count; i++)
			{
				RestorationMemoryNode currentID = restorationMemoryNodeArray[i];
				// Look at children
				Trace.WriteLine("--Looking for String - " + currentID.id);
				int count = previousArray.Count;
				for (int j = 0; j < count; j++)
				{
					BrowserItem item = previousArray[j];
					Trace.WriteLine("  --checking string: " + item.id);
					// On a match the item is selected and expanded, and its saved filter mode,
					// filter text and freeform text are reapplied. The freeform search is forced
					// to rerun even if the text equals the last search.
					if (item.id == currentID.id)
					{
						Trace.WriteLine(string.Format("----Found matching name - row {0}", j));
						item.IsSelected = true;
						item.IsExpanded = true;
						changeBrowserSelection(item);
						if (currentID.filterSetting == "Name")
						{
							radioButton_Name_Click(this, null);
						}
						else if (currentID.filterSetting == "ID")
						{
							radioButton_ID_Click(this, null);
						}
						else if (currentID.filterSetting == "All")
						{
							radioButton_All_Click(this, null);
						}
						SearchField.Text = currentID.filterText;
						if (currentID.freeformSearchText != "")
						{
							item.freeformSearchText = currentID.freeformSearchText;
							SearchFieldFreeform.Text = currentID.freeformSearchText;
							forceRerunOfFreeformTextSearchFlag = true;
							refreshFreeformSearch();
						}
						// The next stored node is looked for among the matched item's children. If
						// a level has no match, the next node is searched among the same items.
						previousArray = item.children;
						Trace.WriteLine(string.Format("--BREAKING - next layer has {0} elements", previousArray.Count));
						break;
					}
				}
			}
			restorationMemoryNodeArray = null;
			System.Diagnostics.Trace.WriteLine("restoreBrowserSelectionFromSelectionIndexNames: - ENDING");
		}

		private void forceRunReportCardIfPreferred()
		{
			// When the preference is on, the first entry's last child is selected, then any child
			// of the newly selected item with a report-card code is selected.
			if (PreferenceManager.checkAutoRunReportCard)
			{
				Trace.WriteLine("forceRunReportCardIfPreferred: YES");
				selectBrowserZeroZeroEntry();
				// The code reads lastSelectedRealObject as the item now selected by
				// selectBrowserZeroZeroEntry.
				lastSelectedRealObject.IsSelected = true;
				lastSelectedRealObject.IsExpanded = true;
				ObservableCollection<BrowserItem> newArray = lastSelectedRealObject.children;
				if (newArray.Count != 0)
				{
					BrowserItem lastItem = newArray[newArray.Count - 1];
					changeBrowserSelection(lastItem);
					lastItem.IsSelected = true;
					lastItem.IsExpanded = true;

					newArray = lastSelectedRealObject.children;
					for (int i = 0; i < newArray.Count; i++)
					{
						if (newArray[i].code == XMLQueryType.ReportCard || newArray[i].code == XMLQueryType.ReportCard_AGGREGATE)
						{
							changeBrowserSelection(newArray[i]);
						}
					}
				}

				// When a saved path is waiting to be restored, the item is deselected and
				// collapsed so the restore decides the final selection.
				if (restorationMemoryNodeArray != null && restorationMemoryNodeArray.Count != 0)
				{
					lastSelectedRealObject.IsSelected = false;
					lastSelectedRealObject.IsExpanded = false;
				}
			}
			else
			{
				Trace.WriteLine("forceRunReportCardIfPreferred: NO");
			}
		}

		private void selectBrowserZeroZeroEntry()
		{
			// An empty tree is left alone; otherwise the first top-level item is selected and
			// expanded.
			if (treeView.Items.Count != 0)
			{
				changeBrowserSelection(treeView.Items[0] as BrowserItem);
				(treeView.Items[0] as BrowserItem).IsExpanded = true;
			}
		}

		private void updateChildrenOVERRIDEForBrowserItem(BrowserItem browserItem, ObservableCollection<BrowserItem> browserItemArray)
		{
			// A null item is a no-op, as when the freeform search runs with nothing selected.
			if (browserItem == null)
			{
				return;
			}

			// The existing children collection is cleared and refilled in place rather than
			// replaced, and loading placeholders are then added to it.
			browserItem.children.Clear();
			foreach (BrowserItem item in browserItemArray)
			{
				browserItem.children.Add(item);
			}
			addLoadingPlaceholders(browserItem.children);
		}
		#endregion IMPORT_XML_FOLDER
		////////////////////////////////////////////////////////////////////////////////////////
		#region TABLE_OCCURRENCE_RELATIONSHIP_MAP
		private TableOccurrenceRelationshipMap buildTableOccurrenceMap(XmlDocument document)
		{
			// Collects table occurrences, relationships and external file references into one map
			// for a loaded file.
			List<TableOccurrenceMapItem> tableOccurrenceMapArray = new List<TableOccurrenceMapItem>();
			List<XmlNode> tableOccurrenceArray = document.DocumentElement.nodeArrayForPath("/FMPReport/File/RelationshipGraph/TableList/Table");
			foreach (XmlNode currentNode in tableOccurrenceArray)
			{
				tableOccurrenceMapArray.Add(tableOccurrenceNodeAsTableOccurrenceMapItem(currentNode));
			}

			List<RelationshipMapItem> relationshipArray = new List<RelationshipMapItem>();
			// The XPath expressions are absolute, so querying the document and querying its
			// DocumentElement find the same nodes.
			List<XmlNode> relationshipMapArray = document.nodeArrayForPath("/FMPReport/File/RelationshipGraph/RelationshipList/Relationship");
			foreach (XmlNode currentNode in relationshipMapArray)
			{
				relationshipArray.Add(relationshipNodeAsRelationshipMapItem(currentNode));
			}

			List<FileReferenceMapItem> fileReferenceMapArray = new List<FileReferenceMapItem>();
			List<XmlNode> fileReferenceArray = document.nodeArrayForPath("/FMPReport/File/ExternalDataSourcesCatalog/FileReference");
			foreach (XmlNode currentNode in fileReferenceArray)
			{
				fileReferenceMapArray.Add(fileReferenceNodeAsFileReferenceMapItem(currentNode));
			}

			return new TableOccurrenceRelationshipMap
			{
				tableOccurrenceMapArray = tableOccurrenceMapArray, relationshipMapArray = relationshipArray, fileReferenceMapArray = fileReferenceMapArray
			};
		}

		private TableOccurrenceMapItem tableOccurrenceNodeAsTableOccurrenceMapItem(XmlNode node)
		{
			TableOccurrenceMapItem tableOccurrenceMapItemInstance = new TableOccurrenceMapItem();

			// Reads the occurrence name and base table, plus the name and ID of its FileReference
			// child.
			tableOccurrenceMapItemInstance.toName = node.attributeStringForName("name");
			tableOccurrenceMapItemInstance.baseTable = node.attributeStringForName("baseTable");

			tableOccurrenceMapItemInstance.fileRef = node.xmlStringByXPath("./FileReference/@name");
			tableOccurrenceMapItemInstance.fileRefID = node.xmlStringByXPath("./FileReference/@id");

			return tableOccurrenceMapItemInstance;
		}

		private RelationshipMapItem relationshipNodeAsRelationshipMapItem(XmlNode node)
		{
			RelationshipMapItem partialItem = new RelationshipMapItem();

			// Either side of a relationship may be absent, in which case its fields keep their
			// defaults. Cascade and sort flags are converted with fmpTrueFalseToBoolean.
			XmlNode leftXMLNode = node.xmlNodeByXPath("./LeftTable");
			if (leftXMLNode != null)
			{
				partialItem.leftTOName = leftXMLNode.attributeStringForName("name");
				partialItem.leftCreate = leftXMLNode.attributeStringForName("cascadeCreate").fmpTrueFalseToBoolean();
				partialItem.leftDelete = leftXMLNode.attributeStringForName("cascadeDelete").fmpTrueFalseToBoolean();
				partialItem.leftSort = leftXMLNode.xmlStringByXPath("./SortList/@value").fmpTrueFalseToBoolean();
			}

			XmlNode rightXMLNode = node.xmlNodeByXPath("./RightTable");
			if (rightXMLNode != null)
			{
				partialItem.rightTOName = rightXMLNode.attributeStringForName("name");
				partialItem.rightCreate = rightXMLNode.attributeStringForName("cascadeCreate").fmpTrueFalseToBoolean();
				partialItem.rightDelete = rightXMLNode.attributeStringForName("cascadeDelete").fmpTrueFalseToBoolean();
				partialItem.rightSort = rightXMLNode.xmlStringByXPath("./SortList/@value").fmpTrueFalseToBoolean();
			}

			// predicateCount is the number of JoinPredicate elements, so a relationship with none
			// gives 0.
			partialItem.predicateCount = node.nodeArrayForPath("./JoinPredicateList/JoinPredicate").Count;
			return partialItem;
		}
		#endregion TABLE_OCCURRENCE_RELATIONSHIP_MAP
		////////////////////////////////////////////////////////////////////////////////////////
	}
}
