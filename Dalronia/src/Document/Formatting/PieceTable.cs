/*
 * Loads the piece table bytes from the stream and walks its blocks: type 1 blocks are skipped and
 * the first type 2 block is parsed into pieces. Each piece maps a range of character positions to
 * byte offsets in the stream, and two dictionaries record that mapping in both directions.
 * GetAllChars decodes every piece in order, while GetChars collects the text that falls within a
 * range of byte offsets.
 */
namespace Document.Formatting
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Document.Binary.IO;

	internal class PieceTable
	{
		public List<PieceDescriptor> Pieces;

		public Dictionary<int, int> CharToCp;

		public Dictionary<int, int> CpToChar;

		public PieceTable(FileInformation fileInfo, DataStream stream)
		{
			byte[] table = new byte[fileInfo.PieceTableLength];
			stream.Read(table, 0, (System.Int32)(fileInfo.PieceTableLength), (System.Int64)(int)(fileInfo.PieceTableOffset));
			Pieces = new List<PieceDescriptor>();
			CharToCp = new Dictionary<int, int>();
			CpToChar = new Dictionary<int, int>();
			int position = 0;
			bool reading = true;
			// Any exception, such as reading past a truncated table, ends the loop and keeps
			// whatever pieces and mappings were built so far.
			while (reading)
			{
				try
				{
					byte type = table[position];
					if (type == 2)
					{
						int length = BitConverter.ToInt32(table, position + 1);
						// Rejects a block length that is negative or runs past the table, where
						// the 5 counts the type byte plus the int32 length.
						if (length < 0 || length > table.Length - (position + 5))
						{
							reading = false;
							break;
						}
						byte[] pieceData = new byte[length];
						Array.Copy(table, position + 5, pieceData, 0, pieceData.Length);

						// Each piece takes one 4-byte boundary and one 8-byte descriptor, plus one
						// shared extra boundary; e.g. length 28 gives 2 pieces, with 3 boundaries
						// (12 bytes) and 2 descriptors (16 bytes).
						int count = (length - 4) / 12;
						for (int i = 0; i < count; i++)
						{
							int startIndex = i * 4;
							int start = BitConverter.ToInt32(pieceData, startIndex);
							int endIndex = (i + 1) * 4;
							int end = BitConverter.ToInt32(pieceData, endIndex);
							// Descriptors start after the count+1 boundaries; with count 2,
							// descriptor 0 is at byte 12 and descriptor 1 at byte 20.
							int descriptorIndex = (count + 1) * 4 + i * 8;
							byte[] descriptorBytes = new byte[8];
							Array.Copy(pieceData, descriptorIndex, descriptorBytes, 0, 8);
							PieceDescriptor piece = new PieceDescriptor(descriptorBytes);
							piece.StartCp = start;
							piece.EndCp = end;
							Pieces.Add(piece);
							int offset = (int)piece.Offset;
							// Bytes per character; e.g. a Unicode piece covering positions 0 to 3
							// at offset 100 maps 0→100, 1→102 and 2→104.
							int step = 1;
							if (piece.Encoding == System.Text.Encoding.Unicode)
							{
								step = 2;
							}
							for (int j = piece.StartCp; j < piece.EndCp; j++)
							{
								// If positions or offsets repeat across pieces, the first mapping
								// wins.
								if (!CharToCp.ContainsKey(j))
								{
									CharToCp.Add(j, offset);
								}
								if (!CpToChar.ContainsKey(offset))
								{
									CpToChar.Add(offset, j);
								}
								offset += step;
							}
						}
						// Adds a terminal entry that maps the count of mapped positions to
						// TextEnd. If that key already exists, Add throws and the catch stops the
						// loop without the reverse entry.
						int total = CharToCp.Count;
						CharToCp.Add(total, fileInfo.TextEnd);
						CpToChar.Add(fileInfo.TextEnd, total);
						reading = false;
					}
					else if (type == 1)
					{
						Int16 skip = BitConverter.ToInt16(table, position + 1);
						// Skips the type byte, the 2-byte length and the payload; e.g. skip 6 at
						// position 0 moves to position 9.
						position = position + 1 + 2 + skip;
					}
					else
					{
						reading = false;
					}
				}
				catch (Exception)
				{
					reading = false;
				}
			}
		}

		public List<char> GetAllChars(DataStream stream)
		{
			List<char> list = new List<char>();
			foreach (PieceDescriptor piece in Pieces)
			{
				// The byte length is the character count times 1 or 2; e.g. 5 Unicode characters
				// at offset 200 are read as 10 bytes starting at 200.
				int end = piece.EndCp - piece.StartCp;
				if (piece.Encoding == System.Text.Encoding.Unicode)
				{
					end *= 2;
				}
				end += (int)piece.Offset;
				int length = end - (int)piece.Offset;
				byte[] buffer = new byte[length];
				stream.Read(buffer, 0, length, (System.Int64)(int)piece.Offset);
				char[] chars = piece.Encoding.GetString(buffer).ToCharArray();

				foreach (char item in chars)
				{
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// start and end are compared with each piece's byte offset and byte end, so they are
		/// stream byte positions. Pieces that end before start are passed over. The branches
		/// handle, in turn: a range that starts inside the piece and runs past it, a range that
		/// covers the whole piece, a range that ends inside the piece, a range that lies wholly
		/// inside it, and a range that ends before it.
		/// </summary>
		public List<char> GetChars(int start, int end, DataStream stream)
		{
			List<char> list = new List<char>();
			for (int i = 0; i < Pieces.Count; i++)
			{
				PieceDescriptor piece = Pieces[i];
				int pieceEnd = piece.EndCp - piece.StartCp;
				if (piece.Encoding == System.Text.Encoding.Unicode)
				{
					pieceEnd *= 2;
				}
				pieceEnd += (int)piece.Offset;
				if (pieceEnd >= start)
				{
					if (start >= (long)(ulong)piece.Offset && end > pieceEnd)
					{
						int length = pieceEnd - start;
						byte[] buffer = new byte[length];
						stream.Read(buffer, 0, length, start);
						char[] chars = piece.Encoding.GetString(buffer).ToCharArray();

						foreach (char item in chars)
						{
							list.Add(item);
						}
					}
					else if (start <= (long)(ulong)piece.Offset && end >= pieceEnd)
					{
						int length = pieceEnd - (int)piece.Offset;
						byte[] buffer = new byte[length];
						stream.Read(buffer, 0, length, (System.Int64)(int)piece.Offset);
						char[] chars = piece.Encoding.GetString(buffer).ToCharArray();

						foreach (char item in chars)
						{
							list.Add(item);
						}
					}
					else
					{
						if (start < (long)(ulong)piece.Offset && end >= (long)(ulong)piece.Offset && end <= pieceEnd)
						{
							int length = end - (int)piece.Offset;
							byte[] buffer = new byte[length];
							stream.Read(buffer, 0, length, (System.Int64)(int)piece.Offset);
							char[] chars = piece.Encoding.GetString(buffer).ToCharArray();

							foreach (char item in chars)
							{
								list.Add(item);
							}
							// A range that ends inside this piece needs no later pieces.
							break;
						}
						if (start >= (long)(ulong)piece.Offset && end <= pieceEnd)
						{
							int length = end - start;
							byte[] buffer = new byte[length];
							stream.Read(buffer, 0, length, (System.Int64)start);
							char[] chars = piece.Encoding.GetString(buffer).ToCharArray();
							// This case replaces the list with the slice instead of appending to
							// it.
							list = new List<char>(chars);
							break;
						}
						if (end < (long)(ulong)piece.Offset)
						{
							break;
						}
					}
				}
			}
			return list;
		}
	}
}
