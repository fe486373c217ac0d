/*
 * A side-by-side view of the original and modified text of one change, filled through setOriginal
 * and setModified. Its owner keeps one instance for reuse, so closing only hides it until closable
 * is set to true.
 */
using System;
using System.Windows;

namespace PelriTia
{
    /// <summary>
    /// Interaction logic for DiffComparisonWindow.xaml
    /// </summary>
    public partial class DiffComparisonWindow : Window
    {
        
        public Boolean closable { get; set; } = false;

        public DiffComparisonWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps this instance alive, so the owner can show it again
            // later.
            if (closable == false)
            {
                //Don't Close!!
                this.Hide();
                e.Cancel = true;
            }
            else {
                base.OnClosing(e);
            }
            
        }

        public void setOriginal(String originalText)
        {
            this.TxtOriginal.Text = originalText;
        }

        public void setModified(String modifiedText)
        {
            this.TxtModified.Text = modifiedText;
        }
    }
}
