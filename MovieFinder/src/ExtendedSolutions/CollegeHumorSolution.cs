using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's file element.
    /// </summary>
    public class CollegeHumorSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"<file>\s*(http://[^<\s]+)\s*</file>", pageContent, true), pageContent);
        }
    }
}
