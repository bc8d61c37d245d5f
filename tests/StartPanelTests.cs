/*
 * NUnit tests that open the start panel in the shared FormsContainer window and drive it through
 * Ui. They check the address taken from IE_LOCATION_URLS, the checks made before moving on, the
 * folder kept across reopening, and which formats are enabled. Each test gets a new empty folder
 * as XDG_CONFIG_HOME, and afterwards the window is closed and IE_LOCATION_URLS removed, so no
 * state carries from one test to the next.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ClipExtractor.Business;
using ClipExtractorAdvanced;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// Windows Forms controls need a single-threaded apartment thread.
    /// </summary>
    [Apartment(ApartmentState.STA)]
    public class StartPanelTests
    {
        [SetUp]
        public void UseFreshSettings()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Ui.TemporaryFolder());
        }

        [TearDown]
        public void CloseWindow()
        {
            FormsContainer.Instance.Close();
            Environment.SetEnvironmentVariable("IE_LOCATION_URLS", null);
        }

        /// <summary>
        /// Opens the window with a start panel, as Program.Main does.
        /// </summary>
        public static Start Open()
        {
            Start start = new Start();
            FormsContainer.Instance.Add("start", start);
            FormsContainer.Instance.Show();
            // Handles pending window messages so the panel is shown before the tests read its
            // controls.
            Application.DoEvents();
            return start;
        }

        [Test]
        public void OpensWithTheAddressOpenInInternetExplorer()
        {
            // Two addresses separated by a space; the test expects the box to hold the http one,
            // not the file one.
            Environment.SetEnvironmentVariable("IE_LOCATION_URLS", "file:///home http://www.youtube.com/watch?v=ie1");

            Assert.AreEqual("http://www.youtube.com/watch?v=ie1", Ui.Find<TextBox>(Open(), "url").Text);
        }

        [Test]
        public void GoWithoutAnAddressOrAnExistingFolderGoesNoFurther()
        {
            Start start = Open();
            Ui.Find<TextBox>(start, "url").Text = "";
            Ui.Click(Ui.Find<PictureBox>(start, "startPicture"));
            // No control named download in the container means the panel did not move on.
            Assert.IsNull(FormsContainer.Instance.Controls["download"]);

            Ui.Find<TextBox>(start, "url").Text = "http://www.youtube.com/watch?v=abc";
            Ui.Find<TextBox>(start, "textBoxFolder").Text = "/no/such/folder";
            Ui.Click(Ui.Find<PictureBox>(start, "startPicture"));
            Assert.IsNull(FormsContainer.Instance.Controls["download"]);
        }

        [Test]
        public void TypedFolderIsUsedAndSavedWhenTheWindowCloses()
        {
            string folder = Ui.TemporaryFolder();
            Start start = Open();
            Ui.Find<TextBox>(start, "url").Text = "http://www.example.com/video/1";
            Ui.Find<TextBox>(start, "textBoxFolder").Text = folder;
            Ui.Click(Ui.Find<PictureBox>(start, "startPicture"));
            // The example.com address is expected to end in a not supported status, and waiting
            // for it lets the panel finish its work before the window closes.
            Ui.WaitFor(() => Ui.Find<Label>(FormsContainer.Instance, "labelStatus").Text.Contains("not supported"));
            FormsContainer.Instance.Close();

            // Reopening under the same XDG_CONFIG_HOME shows that the typed folder was kept, while
            // the format and resolution are back at the first choice and original size.
            start = Open();

            Assert.AreEqual(folder, Ui.Find<TextBox>(start, "textBoxFolder").Text);
            Assert.IsTrue(Ui.Find<Panel>(start, "panelRBContainer").Controls.OfType<RadioButton>().First().Checked);
            Assert.AreEqual("original size", Ui.Find<ComboBox>(start, "comboBoxResolution").SelectedItem.ToString());
        }

        [Test]
        public void LimitedVersionOffersOnlyTheFirstFormat()
        {
            Panel formats = Ui.Find<Panel>(Open(), "panelRBContainer");
            RadioButton[] buttons = formats.Controls.OfType<RadioButton>().ToArray();

            Assert.AreEqual(new[] { "FLV (original video)", "AVI (video)", "3GP (mobile phones)", "MP3 (audio only)" }, buttons.Select(b => b.Text).ToArray());
            // Only the first format is enabled, and each of the other three comes with an enable
            // link.
            Assert.AreEqual(new[] { true, false, false, false }, buttons.Select(b => b.Enabled).ToArray());
            Assert.AreEqual(new[] { "enable", "enable", "enable" }, formats.Controls.OfType<LinkLabel>().Select(l => l.Text).ToArray());
        }
    }
}
