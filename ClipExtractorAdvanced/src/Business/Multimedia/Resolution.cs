/*
 * Holds a width and height fixed at construction; a zero in either counts as original size, so 640
 * x 0 also keeps the source size, and VideoConverter then adds no -s option.
 */
using System;

namespace ClipExtractor.Business.Multimedia
{
    /// <summary>
    /// A picture size to convert to; 0 x 0 keeps the original size.
    /// </summary>
    public class Resolution
    {
        public Resolution(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public bool IsOriginal
        {
            get { return this.Width == 0 || this.Height == 0; }
        }

        public override string ToString()
        {
            return this.IsOriginal ? "original size" : String.Format("{0} x {1}", this.Width, this.Height);
        }
    }
}
