/*
 * Runs one download from start to finish off the UI thread and reports on the panel. Download_Load
 * starts a background thread running Run, which calls Save: Save asks ExtendedFinder for the
 * movie, streams it into a .part file beside the target, then renames it when the format is flv or
 * converts it with VideoConverter and deletes the part file. Every message and progress value
 * reaches the label and bar through ShowStatus. Messages sent while work is still going end in
 * "..." and the final one never does, which is what the tests wait on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ClipExtractor.Business;
using ClipExtractor.Business.Multimedia;
using MovieFinder;

namespace ClipExtractorAdvanced
{
    /// <summary>
    /// Download panel. It finds the movie behind the address, downloads it into the folder,
    /// converts it to the format and size, and shows where the file went or what went wrong.
    /// </summary>
    public class Download : CommonForm
    {
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buttonBack;
        /// <summary>
        /// Set once by the constructor and only read afterwards, by the worker thread.
        /// </summary>
        private string url;
        private Format format;
        private Resolution resolution;
        private string folder;
        private bool hdIfPossible;

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.labelStatus = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonBack = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(32, 99);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(300, 120);
            this.labelStatus.Text = "Looking for the video...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(32, 230);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 20);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(32, 270);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(97, 23);
            this.buttonBack.Text = "Back";
            this.buttonBack.Click += new EventHandler(ButtonBackClickHandler);
            // 
            // Download
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonBack);
            this.Name = "Download";
            this.Load += new System.EventHandler(this.Download_Load);
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent

        public Download(string url, Format format, Resolution resolution, string folder, bool hdIfPossible)
        {
            InitializeComponent();

            this.url = url;
            this.format = format;
            this.resolution = resolution;
            this.folder = folder;
            this.hdIfPossible = hdIfPossible;
        }

        private void Download_Load(object sender, EventArgs e)
        {
            // Started from Load, so the window handle exists when the thread's first BeginInvoke
            // arrives; IsBackground lets the process exit without waiting for a running download.
            Thread worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Start();
        }

        private void Run()
        {
            string status;
            try
            {
                // Any failure, including a limited_version_enabled value that bool.Parse rejects,
                // ends up here as its message; either way the bar is set to 100 at the end.
                status = "Saved to " + Save();
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
            ShowStatus(status, 100);
        }

        /// <summary>
        /// Finds, downloads and converts the movie; returns the saved file.
        /// </summary>
        private string Save()
        {
            ExtendedFinder finder = new ExtendedFinder(bool.Parse(settings.limited_version_enabled), this.hdIfPossible);
            Movie movie = null;
            // The handler keeps the movie the finder reports; FindByUrl has raised MovieFound by
            // the time it returns, so movie is read only after that.
            finder.MovieFound += delegate { movie = finder.Result; };
            finder.FindByUrl(this.url);

            // Example: movie "Clip: one" with extension flv gives folder/Clip_ one.flv, first
            // written as Clip_ one.flv.part.
            string target = Path.Combine(this.folder, SafeFileName(movie.Name) + "." + this.format.Extension);
            string downloaded = target + ".part";
            ShowStatus("Downloading " + movie.Name + "...", 0);
            try
            {
                DownloadFile(movie.MovieUrl, downloaded);
            }
            catch (WebException ex)
            {
                // Removes the partial file before rethrowing, so a failed download leaves no .part
                // file in the folder.
                File.Delete(downloaded);
                throw new Exception("The download failed: " + ex.Message, ex);
            }

            // Clears an older file of the same name, because File.Move throws when the target
            // exists; a missing file is not an error for File.Delete.
            File.Delete(target);
            if (this.format.Id == FormatCollection.FlvId)
            {
                File.Move(downloaded, target);
            }
            else
            {
                ShowStatus("Converting " + movie.Name + "...", 100);
                try
                {
                    VideoConverter.Convert(downloaded, target, this.format, this.resolution);
                }
                finally
                {
                    // Runs whether or not the conversion throws, so the .part file never outlives
                    // the attempt.
                    File.Delete(downloaded);
                }
            }
            return target;
        }

        private void DownloadFile(string movieUrl, string file)
        {
            using (WebResponse response = WebRequest.Create(movieUrl).GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = File.Create(file))
            {
                byte[] buffer = new byte[65536];
                long done = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    done += read;
                    if (response.ContentLength > 0)
                    {
                        // Percent from the bytes so far, in long arithmetic: 32768 of 131072 bytes
                        // gives 25. Skipped when the server sends no length; the null text leaves
                        // the label as it is.
                        ShowStatus(null, (int)(done * 100 / response.ContentLength));
                    }
                }
            }
        }

        private static string SafeFileName(string name)
        {
            // Every listed character becomes '_', so "Clip: one" becomes "Clip_ one"; a name that
            // is empty after trimming becomes "Unknown".
            foreach (char c in "\\/:*?\"<>|\r\n\t")
            {
                name = name.Replace(c, '_');
            }
            name = name.Trim();
            return (name == String.Empty) ? "Unknown" : name;
        }

        /// <summary>
        /// Shows the text, unless null, and the progress, from any thread.
        /// </summary>
        private void ShowStatus(string text, int percent)
        {
            // BeginInvoke queues the update on the UI thread without blocking the worker; callers
            // pass 0 to 100, which fits the bar's default range.
            this.BeginInvoke((MethodInvoker)delegate
            {
                if (text != null)
                {
                    this.labelStatus.Text = text;
                }
                this.progressBar.Value = percent;
            });
        }

        private void ButtonBackClickHandler(object sender, EventArgs e)
        {
            // Shows the control registered in the container under "start" again.
            FormsContainer.Instance.Controls["start"].BringToFront();
        }
    }
}
