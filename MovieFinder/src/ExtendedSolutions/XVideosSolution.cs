using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Reads the escaped address from the player's flv_url flash variable.
    /// </summary>
    public class XVideosSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string movieUrl = ExtendedFinder.GetRegExResult(@"flv_url=([^&""]+)", pageContent, true);
            return SolutionMovie.Create(movieUrl == null ? null : Uri.UnescapeDataString(movieUrl), pageContent);
        }
    }
}
