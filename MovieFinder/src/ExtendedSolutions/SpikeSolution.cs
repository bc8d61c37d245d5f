using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the player's address, written with "$" for "&amp;".
    /// </summary>
    public class SpikeSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string movieUrl = ExtendedFinder.GetRegExResult(@"flvUrl=(http://[^""'&\s]+)", pageContent, true);
            return SolutionMovie.Create(movieUrl == null ? null : movieUrl.Replace('$', '&'), pageContent);
        }
    }
}
