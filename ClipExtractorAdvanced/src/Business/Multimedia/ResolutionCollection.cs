using System;
using System.Collections.Generic;

namespace ClipExtractor.Business.Multimedia
{
    /// <summary>
    /// The sizes the start panel offers: Instance for video, first "original size", and
    /// Instance3gp for 3GP, whose video takes only its own small sizes.
    /// </summary>
    public class ResolutionCollection : List<Resolution>
    {
        private static readonly ResolutionCollection instance = new ResolutionCollection
        {
            new Resolution(0, 0),
            new Resolution(320, 240),
            new Resolution(480, 360),
            new Resolution(640, 480),
        };

        private static readonly ResolutionCollection instance3gp = new ResolutionCollection
        {
            new Resolution(176, 144),
            new Resolution(128, 96),
        };

        public static ResolutionCollection Instance
        {
            get { return instance; }
        }

        public static ResolutionCollection Instance3gp
        {
            get { return instance3gp; }
        }
    }
}
