/*
 * Gives typed access to stored pictures; each read of buttonGo asks the ResourceManager, which
 * looks the resources up under this class's full name.
 */
using System;
using System.Drawing;
using System.Resources;

namespace ClipExtractorAdvanced
{
    /// <summary>
    /// The pictures of images.resx.
    /// </summary>
    internal class images
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(images));

        internal static Bitmap buttonGo
        {
            get { return (Bitmap)resourceManager.GetObject("buttonGo"); }
        }
    }
}
