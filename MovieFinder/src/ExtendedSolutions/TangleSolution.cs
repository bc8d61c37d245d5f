using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's videoFile setting.
    /// </summary>
    public class TangleSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"""videoFile""\s*:\s*""(http://[^""]+)""", pageContent, true), pageContent);
        }
    }
}
