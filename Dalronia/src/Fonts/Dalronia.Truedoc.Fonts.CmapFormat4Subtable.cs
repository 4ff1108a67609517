/*
 * Reads and writes a segmented code-to-glyph map made of parallel arrays of end codes, start
 * codes, deltas and range offsets, followed by a glyph id array. Load parses it once under a lock
 * into individual Add(glyph, code) entries. Save loads first, then regroups codeToGlyph into
 * segments and appends a 65535 terminator.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
	internal class CmapFormat4Subtable : CmapSubtable
	{
		public CmapFormat4Subtable(Stream stream, int platformId, int encodingId, int offset) : base(stream, platformId, encodingId, offset)
		{
		}

		public CmapFormat4Subtable(int platformId, int encodingId) : base(platformId, encodingId)
		{
		}

		public override void Load()
		{
			lock (this)
			{
				if (loaded)
				{
					return;
				}
				// Skips the format field; the seeks that follow skip the language field, the three
				// search fields and the pad after the end codes.
				stream.Seek((long)(offset + 2), SeekOrigin.Begin);
				int length = (int)BigEndianReader.ReadUInt16(stream);
				stream.Seek(2L, SeekOrigin.Current);
				int segCount = (int)BigEndianReader.ReadUInt16(stream) / 2;
				int[] endCodes = new int[segCount];
				int[] startCodes = new int[segCount];
				int[] idDeltas = new int[segCount];
				int[] idRangeOffsets = new int[segCount];
				stream.Seek(6L, SeekOrigin.Current);
				byte[] buffer = new byte[segCount * 2];
				stream.Read(buffer, 0, segCount * 2);
				for (int i = 0; i < segCount; i++)
				{
					endCodes[i] = (int)BigEndianReader.ReadUInt16(buffer, i * 2);
				}
				stream.Seek(2L, SeekOrigin.Current);
				stream.Read(buffer, 0, segCount * 2);
				for (int i = 0; i < segCount; i++)
				{
					startCodes[i] = (int)BigEndianReader.ReadUInt16(buffer, i * 2);
				}
				stream.Read(buffer, 0, segCount * 2);
				for (int i = 0; i < segCount; i++)
				{
					idDeltas[i] = BigEndianReader.ReadInt16(buffer, i * 2);
				}
				stream.Read(buffer, 0, segCount * 2);
				for (int i = 0; i < segCount; i++)
				{
					// Halved so the offset counts 16-bit entries, not bytes.
					idRangeOffsets[i] = (int)(BigEndianReader.ReadUInt16(buffer, i * 2) / 2u);
				}
				// The header plus pad take 16 bytes and the four arrays take 8 bytes per segment;
				// the rest of length is glyph ids, clamped at 0.
				int glyphIdCount = Math.Max(0, (length - 16 - 8 * segCount) / 2);
				int[] glyphIds = new int[glyphIdCount];
				buffer = new byte[glyphIdCount * 2];
				stream.Read(buffer, 0, glyphIdCount * 2);
				for (int i = 0; i < glyphIdCount; i++)
				{
					glyphIds[i] = (int)BigEndianReader.ReadUInt16(buffer, 2 * i);
				}
				// The last segment is left out of mapping, and each non-zero offset is lowered by
				// one so the index formula, using the reduced count, still lands right. With 3
				// segments and a halved offset of 3 at segment 0, 2 - 2 + 0 + j equals 3 - 3 + j.
				segCount--;
				for (int i = 0; i < segCount; i++)
				{
					if (idRangeOffsets[i] != 0)
					{
						idRangeOffsets[i]--;
					}
				}
				Add(0, 0);
				ushort glyph = 0;
				for (int i = 0; i < segCount; i++)
				{
					for (int j = 0; j < endCodes[i] - startCodes[i] + 1; j++)
					{
						// When a lookup falls outside glyphIds, or the entry is 0, the code
						// resolves to glyph 0.
						if (idRangeOffsets[i] != 0)
						{
							int glyphIndex = idRangeOffsets[i] - segCount + i + j;
							glyph = 0;
							if (glyphIndex >= 0 && glyphIndex < glyphIds.Length && glyphIds[glyphIndex] != 0)
							{
								// The ushort cast wraps modulo 65536, so a negative delta lowers
								// the id.
								glyph = (ushort)(glyphIds[glyphIndex] + idDeltas[i]);
							}
						}
						else
						{
							glyph = (ushort)(startCodes[i] + j + idDeltas[i]);
						}
						if (glyph != 0)
						{
							Add(glyph, startCodes[i] + j);
						}
					}
				}
				loaded = true;
			}
		}

		public override StreamKind Format
		{
			get
			{
				return StreamKind.Format4;
			}
		}

		/// <summary>
		/// Consecutive codes form a run of segmentLength entries, and deltaRun counts the entries
		/// at its end whose glyphs also step by one. A run whose glyphs all step by one becomes a
		/// delta segment: codes 10 to 15 mapped to glyphs 20 to 25 give delta 10. Otherwise its
		/// glyphs go to glyphIdArray, with a trailing stretch longer than 4 split off as a delta
		/// segment. Neighbours are compared directly, so codeToGlyph must enumerate in ascending
		/// code order.
		/// </summary>
		public override void Save(Stream stream)
		{
			Load();
			int count = codeToGlyph.Count;
			int[] codes = new int[count];
			int[] glyphs = new int[count];
			int index = 0;
			foreach (KeyValuePair<int, int> pair in codeToGlyph)
			{
				codes[index] = pair.Key;
				glyphs[index] = pair.Value;
				index++;
			}
			List<int> endCodes = new List<int>();
			List<int> startCodes = new List<int>();
			List<int> rangeOffsets = new List<int>();
			List<int> glyphIdArray = new List<int>();
			List<int> deltas = new List<int>();
			if (count != 0)
			{
				// startCodes runs one entry ahead: closing a segment adds its end code and the
				// next segment's start code.
				startCodes.Add(codes[0]);
			}
			uint deltaRun = 1u;
			uint segmentLength = 1u;
			int i = 1;
			for (; i < count; i++)
			{
				if (codes[i - 1] != codes[i] - 1)
				{
					if (segmentLength != deltaRun && deltaRun > 4u)
					{
						endCodes.Add(codes[i - (int)deltaRun - 1]);
						startCodes.Add(codes[i - (int)deltaRun]);
						// Stores the byte offset into glyphIdArray plus 1, which keeps a segment
						// at offset 0 non-zero until the fix-up loop.
						rangeOffsets.Add(glyphIdArray.Count * 2 + 1);
						for (int j = 0; j < segmentLength - deltaRun; j++)
						{
							glyphIdArray.Add(glyphs[i - (int)segmentLength + j]);
						}
						deltas.Add(0);
						segmentLength = deltaRun;
					}
					if (segmentLength == deltaRun)
					{
						endCodes.Add(codes[i - 1]);
						startCodes.Add(codes[i]);
						rangeOffsets.Add(0);
						deltas.Add(glyphs[i - (int)deltaRun] - codes[i - (int)deltaRun]);
						segmentLength = deltaRun = 1u;
					}
					else
					{
						endCodes.Add(codes[i - 1]);
						startCodes.Add(codes[i]);
						rangeOffsets.Add(glyphIdArray.Count * 2 + 1);
						for (int j = 0; j < segmentLength; j++)
						{
							glyphIdArray.Add(glyphs[i - (int)segmentLength + j]);
						}
						deltas.Add(0);
						segmentLength = deltaRun = 1u;
					}
				}
				else if (glyphs[i - 1] == glyphs[i] - 1)
				{
					deltaRun++;
					segmentLength++;
				}
				else if (deltaRun > 4u)
				{
					if (segmentLength != deltaRun)
					{
						endCodes.Add(codes[i - (int)deltaRun - 1]);
						startCodes.Add(codes[i - (int)deltaRun]);
						rangeOffsets.Add(glyphIdArray.Count * 2 + 1);
						for (int j = 0; j < segmentLength - deltaRun; j++)
						{
							glyphIdArray.Add(glyphs[i - (int)segmentLength + j]);
						}
						deltas.Add(0);
					}
					endCodes.Add(codes[i - 1]);
					startCodes.Add(codes[i]);
					rangeOffsets.Add(0);
					deltas.Add(glyphs[i - (int)deltaRun] - codes[i - (int)deltaRun]);
					segmentLength = deltaRun = 1u;
				}
				else
				{
					// A glyph-consecutive stretch of 4 or fewer is dropped, and the run continues
					// as glyph ids.
					deltaRun = 1u;
					segmentLength++;
				}
			}
			// Closes the run still open after the loop in the same way; an empty map writes just
			// the terminator.
			if (segmentLength != deltaRun && deltaRun > 4u)
			{
				endCodes.Add(codes[i - (int)deltaRun - 1]);
				startCodes.Add(codes[i - (int)deltaRun]);
				rangeOffsets.Add(glyphIdArray.Count * 2 + 1);
				for (int j = 0; j < segmentLength - deltaRun; j++)
				{
					glyphIdArray.Add(glyphs[i - (int)segmentLength + j]);
				}
				deltas.Add(0);
				segmentLength = deltaRun;
			}
			if (count != 0)
			{
				if (segmentLength == deltaRun)
				{
					endCodes.Add(codes[i - 1]);
					rangeOffsets.Add(0);
					deltas.Add(glyphs[i - (int)deltaRun] - codes[i - (int)deltaRun]);
				}
				else
				{
					endCodes.Add(codes[i - 1]);
					rangeOffsets.Add(glyphIdArray.Count * 2 + 1);
					for (int j = 0; j < segmentLength; j++)
					{
						glyphIdArray.Add(glyphs[i - (int)segmentLength + j]);
					}
					deltas.Add(0);
				}
			}
			startCodes.Add(65535);
			endCodes.Add(65535);
			// Delta 1 makes code 65535 map to 65536, which wraps to glyph 0.
			deltas.Add(1);
			rangeOffsets.Add(0);
			int segCount = startCodes.Count;
			for (int j = 0; j < segCount - 1; j++)
			{
				if (rangeOffsets[j] != 0)
				{
					// Drops the +1 and adds the byte distance from this slot to glyphIdArray. With
					// 3 segments, segment 0 stored as 1 becomes 1 + 6 - 1 = 6.
					rangeOffsets[j] = rangeOffsets[j] + (segCount - j) * 2 - 1;
				}
			}
			int length = glyphIdArray.Count * 2 + segCount * 8 + 16;
			if (length > 65535)
			{
				throw new Exception("Incorrect CMAP Subtable.");
			}
			BigEndianWriter.WriteUInt16(stream, 4u);
			BigEndianWriter.WriteUInt16(stream, (uint)(segCount * 8 + 16 + glyphIdArray.Count * 2));
			BigEndianWriter.WriteInt16(stream, 0);
			BigEndianWriter.WriteUInt16(stream, (uint)(segCount * 2));
			// searchRange is twice the largest power of two not above segCount, so 5 segments give
			// searchRange 8, entrySelector 2 and rangeShift 2.
			int searchRange = 2 * (int)Math.Pow(2.0, Math.Floor(Math.Log(segCount) / Math.Log(2.0)));
			BigEndianWriter.WriteUInt16(stream, (uint)searchRange);
			BigEndianWriter.WriteUInt16(stream, (uint)Math.Floor(Math.Log(segCount) / Math.Log(2.0)));
			BigEndianWriter.WriteUInt16(stream, (uint)(2 * segCount - searchRange));
			for (int j = 0; j < segCount; j++)
			{
				BigEndianWriter.WriteUInt16(stream, (uint)endCodes[j]);
			}
			BigEndianWriter.WriteInt16(stream, 0);
			for (int j = 0; j < segCount; j++)
			{
				BigEndianWriter.WriteUInt16(stream, (uint)startCodes[j]);
			}
			for (int j = 0; j < segCount; j++)
			{
				BigEndianWriter.WriteInt16(stream, deltas[j]);
			}
			for (int j = 0; j < segCount; j++)
			{
				BigEndianWriter.WriteUInt16(stream, (uint)rangeOffsets[j]);
			}
			count = glyphIdArray.Count;
			for (int j = 0; j < count; j++)
			{
				BigEndianWriter.WriteUInt16(stream, (uint)glyphIdArray[j]);
			}
		}
	}
}
