using System;
using MovieFinder.ExternalFinderService;

namespace MovieFinder.External
{
    /// <summary>
    /// Asks the online finder service for the movie behind a page address.
    /// </summary>
    public class WebFinder
    {
        private static readonly WebFinder current = new WebFinder();

        public static WebFinder Current
        {
            get { return current; }
        }

        /// <summary>
        /// The service's movie, or null when it finds none.
        /// </summary>
        public Movie Find(string url)
        {
            return new YtceService().GetServerMovie(url);
        }

        /// <summary>
        /// The service's movie in high quality where it has one, or null when it finds none.
        /// </summary>
        public Movie FindHQ(string url)
        {
            return new YtceService().GetServerMovieHQ(url);
        }
    }
}
