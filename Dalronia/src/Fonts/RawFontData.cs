using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Bytes of a font table or glyph program kept as read and written back unchanged.
    /// </summary>
    internal class RawFontData
    {
        private readonly byte[] data;

        public RawFontData(byte[] data)
        {
            this.data = data;
        }

        public void Save(Stream stream)
        {
            stream.Write(data, 0, data.Length);
        }
    }
}
