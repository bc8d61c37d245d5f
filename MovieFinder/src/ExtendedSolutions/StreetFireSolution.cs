using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the escaped address from the player's video flash variable.
    /// </summary>
    public class StreetFireSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string movieUrl = ExtendedFinder.GetRegExResult(@"[?&""]video=(http[^&""]+)", pageContent, true);
            return SolutionMovie.Create(movieUrl == null ? null : Uri.UnescapeDataString(movieUrl), pageContent);
        }
    }
}
