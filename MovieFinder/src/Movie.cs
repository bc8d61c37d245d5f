using System;

namespace MovieFinder
{
    /// <summary>
    /// Video found behind a page address. The online finder service returns it as XML.
    /// </summary>
    [Serializable]
    public class Movie
    {
        public string MovieUrl { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>
        /// Lists show the movie by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
