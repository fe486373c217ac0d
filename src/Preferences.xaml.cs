using System.Windows;

namespace PelriTia
{
    /// <summary>
    /// Edits the settings of PreferenceManager. Nothing is written until Save; Save stores the
    /// settings, saves them and tells every open browser window that they changed.
    /// </summary>
    public partial class Preferences : Window
    {
        public Preferences()
        {
            InitializeComponent();
            checkSortAlmostAll.IsChecked = PreferenceManager.sortAlmostAll;
            checkSortLayouts.IsChecked = PreferenceManager.sortLayouts;
            checkSortScripts.IsChecked = PreferenceManager.sortScripts;
            // Any stored value other than "Results Only" shows the outline, as MainWindow does.
            radioResultsOnly.IsChecked = PreferenceManager.hierarchyDisplay == "Results Only";
            radioOutlineStyle.IsChecked = radioResultsOnly.IsChecked != true;
            checkAutoRunReportCard.IsChecked = PreferenceManager.checkAutoRunReportCard;
            checkFlagGetScriptResult.IsChecked = PreferenceManager.flagGetScriptResult;
            checkFlagGetScriptParameter.IsChecked = PreferenceManager.flagGetScriptParameter;
            checkFlagExecuteSQL.IsChecked = PreferenceManager.flagExecuteSQL;
            checkFlagEvaluate.IsChecked = PreferenceManager.flagEvaluate;
            textUserDefinedFunctions1.Text = PreferenceManager.userDefinedFunctions1;
            textUserDefinedFunctions2.Text = PreferenceManager.userDefinedFunctions2;
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            PreferenceManager.sortAlmostAll = checkSortAlmostAll.IsChecked == true;
            PreferenceManager.sortLayouts = checkSortLayouts.IsChecked == true;
            PreferenceManager.sortScripts = checkSortScripts.IsChecked == true;
            PreferenceManager.hierarchyDisplay = radioResultsOnly.IsChecked == true ? "Results Only" : "Outline Style";
            PreferenceManager.checkAutoRunReportCard = checkAutoRunReportCard.IsChecked == true;
            PreferenceManager.flagGetScriptResult = checkFlagGetScriptResult.IsChecked == true;
            PreferenceManager.flagGetScriptParameter = checkFlagGetScriptParameter.IsChecked == true;
            PreferenceManager.flagExecuteSQL = checkFlagExecuteSQL.IsChecked == true;
            PreferenceManager.flagEvaluate = checkFlagEvaluate.IsChecked == true;
            PreferenceManager.userDefinedFunctions1 = textUserDefinedFunctions1.Text;
            PreferenceManager.userDefinedFunctions2 = textUserDefinedFunctions2.Text;
            PreferenceManager.save();

            // The callers only show this window, so the change is announced here to every window
            // that listens for it.
            foreach (Window window in Application.Current.Windows)
            {
                if (window is MainWindow mainWindow)
                {
                    mainWindow.preferencesUpdatedMessage();
                }
                else if (window is DiffWindow diffWindow)
                {
                    diffWindow.preferencesUpdatedMessage();
                }
            }
            DialogResult = true;
        }
    }
}
