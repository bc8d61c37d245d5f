using System;
using System.Windows.Forms;
using ClipExtractor.Business;

namespace ClipExtractorAdvanced
{
    static class Program
    {
        /// <summary>
        /// Opens the main window with the start panel.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            FormsContainer.Instance.Add("start", new Start());
            Application.Run(FormsContainer.Instance);
        }
    }
}
