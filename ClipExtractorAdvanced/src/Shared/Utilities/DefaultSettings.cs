using System;

namespace ClipExtractor.Shared.Utilities
{
    /// <summary>
    /// The start panel's choices, kept for the next start.
    /// </summary>
    [Serializable]
    public class DefaultSettings
    {
        public int DownloadQualityIndex { get; set; }
        public string DownloadSaveInPath { get; set; }

        /// <summary>
        /// The Id of the format.
        /// </summary>
        public int DownloadVideoFormatIndex { get; set; }
    }
}
