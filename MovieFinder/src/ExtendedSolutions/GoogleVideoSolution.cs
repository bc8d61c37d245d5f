using System;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// The page is not fetched: the address is built from the document id in the URL.
    /// </summary>
    public class GoogleVideoSolution
    {
        public Movie GetMovie(string url, string pageContent)
        {
            string docId = ExtendedFinder.GetRegExResult(@"docid=(-?\d+)", url, true);
            if (string.IsNullOrEmpty(docId))
                return null;
            return SolutionMovie.Create("http://video.google.com/videodownload?docid=" + docId, pageContent);
        }
    }
}
