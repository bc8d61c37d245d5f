using System;
using MovieFinder.Localization;

namespace ClipExtractor.Shared.Helpers
{
    /// <summary>
    /// No recipe matches the address.
    /// </summary>
    public class SiteIsNotSupportedException : Exception
    {
        public SiteIsNotSupportedException()
            : base(Messages.SiteIsNotSupported)
        {
        }
    }
}
