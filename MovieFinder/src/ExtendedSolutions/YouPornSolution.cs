using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address of the page's download link.
    /// </summary>
    public class YouPornSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"<a\s+href=""(http://[^""]+?\.(?:flv|mp4)[^""]*)""", pageContent, true), pageContent);
        }
    }
}
