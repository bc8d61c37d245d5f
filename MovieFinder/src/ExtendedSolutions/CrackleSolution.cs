using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Builds the address from the seven-digit clip id, taken from the URL (the page is then
    /// not fetched) or else from the page.
    /// </summary>
    public class CrackleSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string id = ExtendedFinder.GetRegExResult(@"(\d{7})", url, true) ?? ExtendedFinder.GetRegExResult(@"id=(\d{7})", pageContent, true);
            if (string.IsNullOrEmpty(id))
                return null;
            return SolutionMovie.Create("http://media.crackle.com/" + id + ".flv", pageContent);
        }
    }
}
