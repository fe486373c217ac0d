/*
 * Shows original and modified HTML in two browser panes. Closing only hides the window unless
 * closable is set, so the same instance can be shown again.
 */
using System.Windows;

namespace PelriTia
{
  public partial class DiffComparisonWindow : Window
  {
    public bool closable { get; set; }

    public DiffComparisonWindow()
    {
      InitializeComponent();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      System.Diagnostics.Trace.WriteLine("Attempting to close comparison window");
      // With closable false the close is cancelled and the window is hidden, which keeps its
      // browsers and content; set closable to true before a real close.
      if (!closable)
      {
      
      System.Diagnostics.Trace.WriteLine("\t-- hiding...");
        e.Cancel = true;
        Hide();
        base.OnClosing(e);
    } else {
      System.Diagnostics.Trace.WriteLine("\t-- closing...");
    }
    }

    public void setOriginal(string contents)
    {
      // An empty string shows an error page, while null leaves the browser showing whatever it had
      // before.
      if (contents == "")
      {
        originalBrowser.NavigateToString("<HTML><BODY>ERROR - CURRENTLY GETTING NO SIDEBAR TEXT</BODY></HTML>");
      }
      else if (contents != null)
      {
        originalBrowser.NavigateToString(contents);
      }
    }

    public void setModified(string contents)
    {
      // Follows the same rules as setOriginal, applied to the modified pane.
      if (contents == "")
      {
        modifiedBrowser.NavigateToString("<HTML><BODY>ERROR - CURRENTLY GETTING NO SIDEBAR TEXT</BODY></HTML>");
      }
      else if (contents != null)
      {
        modifiedBrowser.NavigateToString(contents);
      }
    }
  }
}
