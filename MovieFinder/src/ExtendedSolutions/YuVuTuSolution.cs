using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the .flv address from the player's "file" flash variable.
    /// </summary>
    public class YuVuTuSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"file=(http://[^&""\s]+?\.flv)", pageContent, true), pageContent);
        }
    }
}
