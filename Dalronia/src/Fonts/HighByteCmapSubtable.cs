/*
 * Represents a high-byte mapping subtable without reading its data. Load maps only code 0 to glyph
 * 0, and Save loads, then always throws NotSupportedException.
 */
using System;


using System.IO;

namespace Dalronia.Fonts
{
	class HighByteCmapSubtable : CmapSubtable
	{
		// additional subheaders aren't supported.
		public HighByteCmapSubtable(Stream stream, int platformId, int encodingId, int offset) : base(stream, platformId, encodingId, offset) { }
		public override void Load()
		{
			if (loaded)
				return;

			Add(0, 0);//zero glyph;

			loaded = true;
		}

		public override void Save(System.IO.Stream stream)
		{
			Load();
			throw new NotSupportedException();
		}
		public override bool IsUnicode { get { return false; } }
		public override StreamKind Format { get { return StreamKind.HighbyteMapping; } }
	}
}
