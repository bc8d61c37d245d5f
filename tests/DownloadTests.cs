/*
 * Drives the download panel end to end against pages and files served by SiteStub, with each test
 * saving into a fresh temporary folder. Status reads the panel's label once its text stops ending
 * in "...", which is how Download marks work still in progress. The conversion test needs ffmpeg
 * and ffprobe on the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ClipExtractor.Business;
using ClipExtractor.Business.Multimedia;
using ClipExtractorAdvanced;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// The download panel, with the sites served by the stand-in.
    /// </summary>
    [Apartment(ApartmentState.STA)]
    public class DownloadTests
    {
        private const string YouTubeUrl = "http://www.youtube.com/watch?v=dl1";
        private SiteStub sites;
        private string folder;

        [OneTimeSetUp]
        public void StartSites()
        {
            sites = new SiteStub();
            // The title "Clip: one" becomes the file name "Clip_ one", and the map's 34 entry
            // decodes to the movie address that each test serves.
            sites.Put(YouTubeUrl, "<meta name=\"title\" content=\"Clip: one\"><embed flashvars=\"fmt_url_map=34%7Chttp%3A%2F%2Fv.example%2Fdl1.flv&video_id=dl1&t=tok\">");
        }

        [OneTimeTearDown]
        public void StopSites()
        {
            sites.Dispose();
        }

        [SetUp]
        public void UseFreshFolders()
        {
            // Points the per-user configuration folder at an empty directory, so settings saved by
            // an earlier test are not read.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Ui.TemporaryFolder());
            folder = Ui.TemporaryFolder();
        }

        [TearDown]
        public void CloseWindow()
        {
            FormsContainer.Instance.Close();
        }

        /// <summary>
        /// Waits until the panel is done, and gives what it shows.
        /// </summary>
        private static string Status()
        {
            Label status = Ui.Find<Label>(FormsContainer.Instance.Controls["download"], "labelStatus");
            // Blocks until the worker's final message arrives; a final message ending in "..."
            // would keep this waiting.
            Ui.WaitFor(() => !status.Text.EndsWith("..."));
            return status.Text;
        }

        private static string Run(string program, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(startInfo))
            {
                // Reads all output before WaitForExit, so a full output pipe can't stall the child
                // process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        [Test]
        public void YouTubeAddressFromTheStartPanelIsSavedAsFlvUnderItsName()
        {
            // Any few bytes do: flv needs no conversion, so the file must come back byte for byte.
            byte[] movie = { 70, 76, 86, 1, 5, 0, 0, 0, 9 };
            sites.Put("http://v.example/dl1.flv", movie);
            Start start = StartPanelTests.Open();
            Ui.Find<TextBox>(start, "url").Text = YouTubeUrl;
            Ui.Find<TextBox>(start, "textBoxFolder").Text = folder;

            Ui.Click(Ui.Find<PictureBox>(start, "startPicture"));

            string saved = Path.Combine(folder, "Clip_ one.flv");
            Assert.AreEqual("Saved to " + saved, Status());
            Assert.AreEqual(movie, File.ReadAllBytes(saved));
        }

        [Test]
        public void ConvertsToTheFormatAndSize()
        {
            string source = Path.Combine(folder, "source.flv");
            // Builds a one-second 640x480 clip with sound, so the conversion has a picture to
            // shrink to 320x240 and audio to keep for mp3.
            Run("ffmpeg", "-v error -f lavfi -i testsrc=size=640x480:duration=1 -f lavfi -i sine=duration=1 -c:v flv -ar 22050 " + source);
            sites.Put("http://v.example/dl1.flv", File.ReadAllBytes(source));
            string probe = "-v error -show_entries stream=codec_type,width,height -of csv=p=0 \"{0}\"";

            FormsContainer.Instance.Add("download", new Download(YouTubeUrl, FormatCollection.Instance.GetById(FormatCollection.AviId), new Resolution(320, 240), folder, false));
            FormsContainer.Instance.Show();
            Assert.AreEqual("Saved to " + Path.Combine(folder, "Clip_ one.avi"), Status());
            StringAssert.StartsWith("video,320,240", Run("ffprobe", String.Format(probe, Path.Combine(folder, "Clip_ one.avi"))));

            // A second panel under the same key, with no resolution, since the mp3 is only checked
            // for an audio stream.
            FormsContainer.Instance.Add("download", new Download(YouTubeUrl, FormatCollection.Instance.GetById(FormatCollection.Mp3Id), null, folder, false));
            Assert.AreEqual("Saved to " + Path.Combine(folder, "Clip_ one.mp3"), Status());
            Assert.AreEqual("audio", Run("ffprobe", String.Format(probe, Path.Combine(folder, "Clip_ one.mp3"))));
        }

        [Test]
        public void LimitedVersionNamesTheSiteItRefuses()
        {
            // In the limited version this site is refused, and the refusal's message is what the
            // panel shows.
            FormsContainer.Instance.Add("download", new Download("http://www.dailymotion.com/video/x1", FormatCollection.Instance[0], null, folder, false));
            FormsContainer.Instance.Show();

            StringAssert.Contains("Dalymotion", Status());
        }
    }
}
