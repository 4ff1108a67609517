using System;

namespace Dalronia.Fonts
{
    /// <summary>
    /// The embedding licence bits of a font (OS/2 fsType, or FSType of a Type 1 font): 0x0002
    /// forbids embedding, 0x0200 allows only bitmaps, 0x0100 forbids subsetting. Zero, the value
    /// of a font that states nothing, allows both.
    /// </summary>
    internal class EmbeddingPermissions : IComparable<EmbeddingPermissions>
    {
        private const int Restricted = 0x0002;
        private const int NoSubsetting = 0x0100;
        private const int BitmapOnly = 0x0200;

        private readonly int flags;

        public EmbeddingPermissions()
        {
        }

        public EmbeddingPermissions(int fsType)
        {
            flags = fsType;
        }

        public EmbeddingPermissions(bool allowsEmbedding, bool allowsSubsetting)
        {
            flags = (allowsEmbedding ? 0 : Restricted) | (allowsSubsetting ? 0 : NoSubsetting);
        }

        public int Flags
        {
            get { return flags; }
        }

        public bool AllowsEmbedding
        {
            get { return (flags & 0x000F) != Restricted && (flags & BitmapOnly) == 0; }
        }

        public bool AllowsSubsetting
        {
            get { return (flags & NoSubsetting) == 0; }
        }

        public int CompareTo(EmbeddingPermissions other)
        {
            return other == null ? 1 : flags.CompareTo(other.flags);
        }
    }
}
