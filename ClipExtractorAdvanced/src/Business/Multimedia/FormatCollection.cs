/*
 * Keeps one shared list of output formats with id, label and extension; GetById finds one by id,
 * and VideoConverter checks ids against Mp3Id and ThreeGpId to pick ffmpeg options.
 */
using System;
using System.Collections.Generic;

namespace ClipExtractor.Business.Multimedia
{
    /// <summary>
    /// The formats the start panel offers, first the one that keeps the download as it is.
    /// </summary>
    public class FormatCollection : List<Format>
    {
        /// <summary>
        /// Ids are not list positions: FLV stands first with id 7, so look formats up with GetById.
        /// </summary>
        public const int FlvId = 7;
        public const int AviId = 1;
        public const int ThreeGpId = 5;
        public const int Mp3Id = 6;

        private static readonly FormatCollection instance = new FormatCollection
        {
            new Format(FlvId, "FLV (original video)", "flv"),
            new Format(AviId, "AVI (video)", "avi"),
            new Format(ThreeGpId, "3GP (mobile phones)", "3gp"),
            new Format(Mp3Id, "MP3 (audio only)", "mp3"),
        };

        public static FormatCollection Instance
        {
            get { return instance; }
        }

        public Format GetById(int id)
        {
            return this.Find(delegate(Format format) { return format.Id == id; });
        }
    }
}
