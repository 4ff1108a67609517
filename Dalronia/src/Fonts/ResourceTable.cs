using System;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    /// A font table that is not interpreted (bitmap data): the bytes are kept and saved back.
    /// </summary>
    class ResourceTable : IFontWriter
    {
        private readonly RawFontData data;

        public ResourceTable(Stream stream)
        {
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            data = new RawFontData(bytes);
        }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            data.Save(stream);
        }

        public double Version
        {
            get { return 0; }
        }
    }
}
