/*
 * Helpers that find controls by name, raise clicks, pump the message loop until a condition holds
 * and make temporary folders for the window tests.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// Drives the windows as a user would.
    /// </summary>
    public static class Ui
    {
        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls and takes the first match; no match throws
            // IndexOutOfRangeException, and a wrong type throws InvalidCastException.
            return (T)root.Controls.Find(name, true)[0];
        }

        public static void Click(Control control)
        {
            // OnClick is protected, so reflection calls it directly; this raises Click on any
            // control, such as a PictureBox, without a mouse.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Lets the window work until the condition holds, 60 seconds at most.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            // 1200 tries of 50 ms each make the 60 seconds, and the final assert fails the test if
            // the condition still does not hold.
            for (int i = 0; i < 1200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.IsTrue(condition());
        }

        public static string TemporaryFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The folder is created here but never deleted.
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
