using System;

namespace ClipExtractor.Shared.Data
{
    /// <summary>
    /// A pattern for the address of another page that holds the movie, followed when the
    /// recipe's own address pattern finds nothing.
    /// </summary>
    public class RedirectUrl
    {
        public int Id { get; set; }
        public string UrlString { get; set; }
        public bool RequiredExtCustomization { get; set; }
    }
}
