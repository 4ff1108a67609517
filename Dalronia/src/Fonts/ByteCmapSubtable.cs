/*
 * Reads and writes a character map subtable whose body is a 256-entry byte array, where each
 * single-byte code i maps to the glyph stored at position i. Loading is lazy and guarded by a
 * lock, and Save rebuilds the fixed layout from GetGlyph lookups.
 */
using System.IO;

namespace Dalronia.Fonts
{
	class ByteCmapSubtable : CmapSubtable
	{
		public override StreamKind Format { get { return StreamKind.ByteEncoding; } }

		public ByteCmapSubtable(Stream stream, int platformId, int encodingId, int offset)
			: base(stream, platformId, encodingId, offset) { }
		public ByteCmapSubtable(int platformId, int encodingId) : base(platformId, encodingId) { }

		public override void Load()
		{
			lock (this)
			{
				if (loaded)
					return;

				// Skips the two-byte format field. A length other than 262 leaves loaded false and
				// both maps empty.
				stream.Seek(offset + 2, SeekOrigin.Begin);
				int length = (int)BigEndianReader.ReadUInt16(stream);
				if(length != 262)
					return;

				language = (int)BigEndianReader.ReadUInt16(stream);
				byte[] data = new byte[256];
				stream.Read(data, 0, 256);
				for (int i = 0; i < 256; i++)
					Add(data[i], i);
				// Afterwards code 0 and glyph 0 are bound to each other whatever byte 0 held.
				Add(0,0);
				loaded = true;
			}
		}

		public override void Save(Stream stream)
		{
			Load();
			BigEndianWriter.WriteUInt16(stream, 0);
			// Six header bytes plus 256 glyph bytes make the 262.
			BigEndianWriter.WriteUInt16(stream, 262);
			BigEndianWriter.WriteUInt16(stream, (uint)language);
			for (int i = 0; i < 256; i++)
			{
				stream.WriteByte((byte)GetGlyph(i));
			}
		}
	}
}
