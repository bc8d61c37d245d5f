/*
 * Shows a warning message box with only an OK button, titled with the application's product name.
 */
using System;
using System.Windows.Forms;

namespace ClipExtractor.Shared.Utilities
{
    public static class GMessageBox
    {
        public static void ShowExclamation(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
