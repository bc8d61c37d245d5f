using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Metacafe pages of YouTube clips (".../watch/yt-ID/...").
    /// </summary>
    public class YoutubeFromMetacafeSolution
    {
        /// <summary>
        /// The YouTube watch address of the clip, or null for any other address.
        /// </summary>
        public string GetYouTubeUrl(string url)
        {
            string videoId = ExtendedFinder.GetRegExResult(@"/watch/yt-([^/?&#]+)", url, true);
            return string.IsNullOrEmpty(videoId) ? null : "http://www.youtube.com/watch?v=" + videoId;
        }
    }
}
