using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's videoUrl setting.
    /// </summary>
    public class MySpaceSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"""videoUrl""\s*:\s*""(http://[^""]+)""", pageContent, true), pageContent);
        }
    }
}
