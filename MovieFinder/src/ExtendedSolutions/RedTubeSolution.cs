using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the .mp4 or .flv address of the page's video source.
    /// </summary>
    public class RedTubeSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"<source\s+src=""(http://[^""]+?\.(?:mp4|flv)[^""]*)""", pageContent, true), pageContent);
        }
    }
}
