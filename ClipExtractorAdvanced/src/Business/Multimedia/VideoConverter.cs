using System;
using System.Diagnostics;

namespace ClipExtractor.Business.Multimedia
{
    /// <summary>
    /// Converts a downloaded movie with ffmpeg.
    /// </summary>
    public static class VideoConverter
    {
        /// <summary>
        /// Writes the source into the target in the format and size. MP3 keeps the audio alone;
        /// a null resolution or "original size" keeps the picture's size.
        /// </summary>
        public static void Convert(string sourceFile, string targetFile, Format format, Resolution resolution)
        {
            string arguments = String.Format("-y -nostdin -i \"{0}\"", sourceFile);
            if (format.Id == FormatCollection.Mp3Id)
            {
                arguments += " -vn";
            }
            else if (resolution != null && !resolution.IsOriginal)
            {
                arguments += String.Format(" -s {0}x{1}", resolution.Width, resolution.Height);
            }
            if (format.Id == FormatCollection.ThreeGpId)
            {
                arguments += " -c:a aac";
            }
            arguments += String.Format(" \"{0}\"", targetFile);

            ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg", arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardError = true;
            using (Process ffmpeg = Process.Start(startInfo))
            {
                string output = ffmpeg.StandardError.ReadToEnd();
                ffmpeg.WaitForExit();
                if (ffmpeg.ExitCode != 0)
                {
                    string[] lines = output.Trim().Split('\n');
                    throw new Exception("The conversion failed: " + lines[lines.Length - 1].Trim());
                }
            }
        }
    }
}
