using System;
using System.Resources;

namespace MovieFinder.Localization
{
    /// <summary>
    /// The finder's messages, read from Messages.resx.
    /// </summary>
    internal static class Messages
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(Messages));

        internal static string SiteIsNotSupported
        {
            get { return resourceManager.GetString("SiteIsNotSupported"); }
        }

        /// <summary>
        /// {0} is the name of the site.
        /// </summary>
        internal static string Limit
        {
            get { return resourceManager.GetString("Limit"); }
        }

        internal static string MovieNotFound
        {
            get { return resourceManager.GetString("MovieNotFound"); }
        }
    }
}
