/*
 * Custom-painted label that draws a number and a period at the top left, then its own text to the
 * right of it. UserPaint is set and the base painting is never called, so OnPaint alone decides
 * what appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClipExtractor.Business.Controls
{
    /// <summary>
    /// A label that paints its step number before its text.
    /// </summary>
    public class LabelWithNumber : Label
    {
        public int Number { get; set; }
        public Font NumberFont { get; set; }
        public Color NumberForeColor { get; set; }

        /// <summary>
        /// Moves the text down from the number's top.
        /// </summary>
        public int TextYOffset { get; set; }

        public LabelWithNumber()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string numberText = this.Number + ".";
            Font numberFont = this.NumberFont ?? this.Font;
            // The text starts after the width of the number, its period and one space, all
            // measured in the number's font; for Number 3 that is the width of "3. ".
            float textX = e.Graphics.MeasureString(numberText + " ", numberFont).Width;
            using (Brush numberBrush = new SolidBrush(this.NumberForeColor))
            using (Brush textBrush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(numberText, numberFont, numberBrush, 0, 0);
                e.Graphics.DrawString(this.Text, this.Font, textBrush, textX, this.TextYOffset);
            }
        }
    }
}
