/*
 * Reads and writes a dense glyph array covering consecutive codes from a first code. Load fills
 * the shared map once under a lock, skipping zero glyphs and adding (0, 0). Save writes the map
 * back as one array starting at code 0.
 */
using System;
using System.IO;

namespace Dalronia.Fonts
{
	internal class CmapFormat6Subtable : CmapSubtable
	{
		public CmapFormat6Subtable(Stream stream, int platformId, int encodingId, int offset) : base(stream, platformId, encodingId, offset)
		{
		}

		private int GetFirstCode()
		{
			return 0;
		}

		private int GetLastCode()
		{
			int last = int.MinValue;
			foreach (int code in codeToGlyph.Keys)
			{
				last = Math.Max(last, code);
			}
			return last;
		}

		public override void Load()
		{
			lock (this)
			{
				if (loaded)
				{
					return;
				}
				stream.Seek((long)(offset + 2), SeekOrigin.Begin);
				BigEndianReader.ReadUInt16(stream);
				language = (int)BigEndianReader.ReadUInt16(stream);
				int firstCode = (int)BigEndianReader.ReadUInt16(stream);
				int entryCount = (int)BigEndianReader.ReadUInt16(stream);
				byte[] buffer = new byte[entryCount * 2];
				stream.Read(buffer, 0, entryCount * 2);
				for (int i = 0; i < entryCount; i++)
				{
					uint glyph = BigEndianReader.ReadUInt16(buffer, i * 2);
					if (glyph != 0u)
					{
						Add((int)glyph, firstCode + i);
					}
				}
				Add(0, 0);
				loaded = true;
			}
		}

		public override StreamKind Format
		{
			get
			{
				return StreamKind.Format6;
			}
		}

		public override void Save(Stream stream)
		{
			Load();
			BigEndianWriter.WriteUInt16(stream, 6u);
			int firstCode = GetFirstCode();
			// GetFirstCode always gives 0, so the array spans every code up to the highest key;
			// keys 0 and 300 give 301 entries. At most 32762 entries keep length at 10 + 65524 =
			// 65534, within 16 bits.
			int entryCount = GetLastCode() - firstCode + 1;
			if (entryCount > 32762)
			{
				throw new Exception("Incorrect CMAP Subtable.");
			}
			int length = 10 + entryCount * 2;
			BigEndianWriter.WriteUInt16(stream, (uint)length);
			BigEndianWriter.WriteUInt16(stream, (uint)language);
			BigEndianWriter.WriteUInt16(stream, (uint)firstCode);
			BigEndianWriter.WriteUInt16(stream, (uint)entryCount);
			for (int i = 0; i < entryCount; i++)
			{
				BigEndianWriter.WriteUInt16(stream, (uint)GetGlyph(firstCode + i));
			}
		}
	}
}
