using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the escaped address from the player's mediaURL flash variable.
    /// </summary>
    public class MetacafeSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string movieUrl = ExtendedFinder.GetRegExResult(@"mediaURL=([^&""]+)", pageContent, true);
            return SolutionMovie.Create(movieUrl == null ? null : Uri.UnescapeDataString(movieUrl), pageContent);
        }
    }
}
