/*
 * Keeps a table's bytes as an unparsed stream and, on Save, copies them unchanged to the output.
 */
using System;
using System.IO;

namespace Dalronia.Fonts {
    internal class RawFontTable : IFontWriter {
        #region module field

        private Stream stream;

        #endregion

        #region ctor

        public RawFontTable(Stream stream) {
            this.stream = stream;
        }

        #endregion

        #region properties

        public Stream Stream {
            get { return stream; }
        }

        #endregion

        #region public methods

        public void Save(Stream stream, IFontInfo fontInfo) {
            // Rewinding first means each Save copies the whole stream, whatever was read from it
            // before.
            this.stream.Seek(0, SeekOrigin.Begin);

            byte[] buffer = new byte[this.stream.Length];
            this.stream.Read(buffer, 0, buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }

        #endregion

        #region public properties

        public double Version {
            get { return 0; }
        }

        #endregion
    }
}
