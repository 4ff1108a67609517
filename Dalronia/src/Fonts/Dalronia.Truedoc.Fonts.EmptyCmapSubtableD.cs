using System.IO;

namespace Dalronia.Fonts
{
	/// <summary>
	/// A placeholder subtable whose only mapping is code 0 to glyph 0.
	/// </summary>
	internal class EmptyCmapSubtableD : CmapSubtable
	{
		public EmptyCmapSubtableD(Stream stream, int platformId, int encodingId, int offset) : base(stream, platformId, encodingId, offset)
		{
		}

		/// <summary>
		/// CmapTable writes Unicode subtables only, so this non-Unicode subtable is never saved.
		/// </summary>
		public override void Save(Stream stream)
		{
			throw new System.NotSupportedException();
		}

		public override void Load()
		{
			if (loaded)
			{
				return;
			}
			Add(0, 0);
			loaded = true;
		}

		public override StreamKind Format
		{
			get
			{
				return StreamKind.EmptyD;
			}
		}

		public override bool IsUnicode
		{
			get
			{
				return false;
			}
		}
	}
}
