using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClipExtractor.Business
{
    /// <summary>
    /// Base of the panels that FormsContainer shows.
    /// </summary>
    public class CommonForm : UserControl
    {
        public CommonForm()
        {
            this.Size = new Size(370, 535);
        }
    }
}
