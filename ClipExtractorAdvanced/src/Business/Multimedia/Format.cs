/*
 * Immutable description of one output format: an id that callers compare with FormatCollection
 * ids, a display name that ToString also returns, and an extension without its leading dot, which
 * Download adds itself.
 */
using System;

namespace ClipExtractor.Business.Multimedia
{
    /// <summary>
    /// A format the downloaded movie is saved in.
    /// </summary>
    public class Format
    {
        public Format(int id, string name, string extension)
        {
            this.Id = id;
            this.Name = name;
            this.Extension = extension;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Extension { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
