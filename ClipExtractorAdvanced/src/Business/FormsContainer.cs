using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClipExtractor.Business
{
    /// <summary>
    /// The main window; it holds the panels by name.
    /// </summary>
    public class FormsContainer : Form
    {
        private static FormsContainer instance;

        public static FormsContainer Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                {
                    instance = new FormsContainer();
                }
                return instance;
            }
        }

        private FormsContainer()
        {
            this.Text = "Clip Extractor Advanced";
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
        }

        /// <summary>
        /// Puts the panel in under the name, replacing the one of that name, and shows it in front.
        /// </summary>
        public void Add(string name, CommonForm panel)
        {
            Control old = this.Controls[name];
            panel.Name = name;
            // The panel's size is the one its layout was scaled to for the screen's font.
            this.ClientSize = panel.Size;
            this.Controls.Add(panel);
            panel.BringToFront();
            if (old != null)
            {
                this.Controls.Remove(old);
                old.Dispose();
            }
        }
    }
}
