using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's flashvars.file setting.
    /// </summary>
    public class MegaVideoSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"flashvars\.file\s*=\s*""(http://[^""]+)""", pageContent, true), pageContent);
        }
    }
}
