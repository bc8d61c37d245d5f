using System;

namespace MovieFinder.Tools
{
    public static class YouTubeTools
    {
        /// <summary>
        /// The get_video address of the movie's id and token; a format is asked for by
        /// appending "&amp;fmt=N".
        /// </summary>
        public static string GetQueryUrl(YoutubeMovie ytMovie)
        {
            return String.Format("http://www.youtube.com/get_video?video_id={0}&t={1}", ytMovie.VideoId, ytMovie.Token);
        }
    }
}
