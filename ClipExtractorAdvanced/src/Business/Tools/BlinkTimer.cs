using System;
using System.Windows.Forms;

namespace ClipExtractor.Business.Tools
{
    /// <summary>
    /// Points at a field to fill by making its control blink a few times.
    /// </summary>
    public static class BlinkTimer
    {
        private const int Blinks = 3;

        public static void Blink(Control control)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            int ticks = 0;
            timer.Tick += delegate
            {
                ticks++;
                control.Visible = !control.Visible;
                if (ticks == Blinks * 2)
                {
                    timer.Stop();
                    timer.Dispose();
                    control.Visible = true;
                }
            };
            timer.Start();
        }
    }
}
