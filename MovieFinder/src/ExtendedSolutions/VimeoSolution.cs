using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the addresses from the player's "sd" and "hd" settings.
    /// </summary>
    public class VimeoSolution
    {
        /// <summary>
        /// The HD address when it is asked for and the page offers one, else the SD address.
        /// </summary>
        public Movie GetMovie(string url, string pageContent, bool hdIfPossible)
        {
            string movieUrl = hdIfPossible ? ExtendedFinder.GetRegExResult(@"""hd""\s*:\s*""(http://[^""]+)""", pageContent, true) : null;
            if (string.IsNullOrEmpty(movieUrl))
                movieUrl = ExtendedFinder.GetRegExResult(@"""sd""\s*:\s*""(http://[^""]+)""", pageContent, true);
            return SolutionMovie.Create(movieUrl, pageContent);
        }
    }
}
