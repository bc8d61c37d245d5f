using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the address from the player's videoPath setting.
    /// </summary>
    public class BreakSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            return SolutionMovie.Create(ExtendedFinder.GetRegExResult(@"videoPath\s*[:=]\s*[""'](http://[^""']+)[""']", pageContent, true), pageContent);
        }
    }
}
