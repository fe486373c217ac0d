/*
 * Static wrappers around MessageBox.Show that return true only when the result is OK. The first
 * argument becomes the title and the second the message body.
 */
using System.Windows;

namespace PelriTia
{
    class MyDialogs
    {

        public static bool dialogOK(string question, string text)
        {

            if ((MessageBox.Show(text, question, MessageBoxButton.OK)) == MessageBoxResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool dialogOKCancel(string question, string text)
        {
            if ((MessageBox.Show(text, question, MessageBoxButton.OKCancel)) == MessageBoxResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This shows an OK-only box, the same one dialogOK shows.
        /// </summary>
        public static bool dialogCancel(string question, string text)
        {
            if ((MessageBox.Show(text, question, MessageBoxButton.OK)) == MessageBoxResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
