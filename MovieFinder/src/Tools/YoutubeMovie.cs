using System;

namespace MovieFinder.Tools
{
    /// <summary>
    /// What a YouTube watch page tells of its video.
    /// </summary>
    [Serializable]
    public class YoutubeMovie
    {
        public string VideoId { get; set; }
        public string Token { get; set; }
        public string FmtUrlMap { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool Mp4Present { get; set; }
    }
}
