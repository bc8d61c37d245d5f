using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's video_url setting.
    /// </summary>
    public class XTubeSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"video_url\s*=\s*""(http://[^""]+)""", pageContent, true), pageContent);
        }
    }
}
