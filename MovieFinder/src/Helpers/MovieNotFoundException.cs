using System;
using MovieFinder.Localization;

namespace ClipExtractor.Shared.Helpers
{
    /// <summary>
    /// Neither the site's recipe nor the online lookup found the movie.
    /// </summary>
    public class MovieNotFoundException : Exception
    {
        public MovieNotFoundException()
            : base(Messages.MovieNotFound)
        {
        }
    }
}
