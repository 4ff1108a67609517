// Written for the binary Word converter (Dalronia.Elements.Names.Doc.DocToDocxConverter), which reads
// the streams of a compound file (MS-CFB): the header, the FAT and the mini FAT, the directory, and
// each stream by following its sector chain (SectorChainResolver.BuildChain).
using System;
using System.Collections.Generic;
using System.IO;
using App.Packaging.CompoundFile.Sectors;

namespace App.Packaging.CompoundFile
{
	/// <summary>Reads the streams of a compound file, held whole in memory, by their names.</summary>
	internal class CompoundFileReader : FileHandler
	{
		private const uint EndOfChain = 0xFFFFFFFE;
		private const uint FreeSector = 0xFFFFFFFF;

		private readonly byte[] data;
		private readonly uint[] fat;
		private readonly uint[] miniFat;
		private readonly byte[] miniStream;
		private readonly uint miniCutoff;
		private readonly int miniSectorSize;
		private readonly Dictionary<string, KeyValuePair<uint, ulong>> streams = new Dictionary<string, KeyValuePair<uint, ulong>>();

		public CompoundFileReader(Stream stream)
		{
			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			data = copy.ToArray();
			BaseStream = copy;
			SetEndianness(true);
			if (data.Length < 512 || BitConverter.ToUInt64(data, 0) != 0xE11AB1A1E011CFD0UL)
				throw new MagicNumberNotFoundException();

			ushort sectorShift = BitConverter.ToUInt16(data, 0x1E);
			if (sectorShift != 9 && sectorShift != 12)
				throw new UnsupportedSizeException("sector");
			SetHeader(new CompoundFileHeader { SectorSize = (ushort)(1 << sectorShift) });
			miniSectorSize = 1 << BitConverter.ToUInt16(data, 0x20);
			miniCutoff = BitConverter.ToUInt32(data, 0x38);

			// The FAT sectors are listed by the 109 ids of the header, then by the chained DIFAT
			// sectors, each ending with the id of the next.
			List<uint> fatSectors = new List<uint>();
			for (int i = 0; i < 109; i++)
				fatSectors.Add(BitConverter.ToUInt32(data, 0x4C + 4 * i));
			uint difat = BitConverter.ToUInt32(data, 0x44);
			int perSector = Header.SectorSize / 4;
			for (uint n = BitConverter.ToUInt32(data, 0x48); n > 0 && difat < EndOfChain; n--)
			{
				long offset = SectorOffset(difat);
				for (int i = 0; i < perSector - 1; i++)
					fatSectors.Add(BitConverter.ToUInt32(data, (int)offset + 4 * i));
				difat = BitConverter.ToUInt32(data, (int)offset + 4 * (perSector - 1));
			}
			List<uint> table = new List<uint>();
			foreach (uint sector in fatSectors)
			{
				if (sector >= EndOfChain - 2)
					continue;
				table.AddRange(ReadIds(SectorOffset(sector), perSector));
			}
			fat = table.ToArray();

			byte[] directory = ReadChain(BitConverter.ToUInt32(data, 0x30), ulong.MaxValue, Header.SectorSize, fat, null, "directory");
			byte[] miniFatBytes = ReadChain(BitConverter.ToUInt32(data, 0x3C), ulong.MaxValue, Header.SectorSize, fat, null, "mini FAT");
			miniFat = new uint[miniFatBytes.Length / 4];
			for (int i = 0; i < miniFat.Length; i++)
				miniFat[i] = BitConverter.ToUInt32(miniFatBytes, 4 * i);

			for (int entry = 0; entry + 128 <= directory.Length; entry += 128)
			{
				byte type = directory[entry + 66];
				int nameSize = BitConverter.ToUInt16(directory, entry + 64);
				uint start = BitConverter.ToUInt32(directory, entry + 116);
				// Version 3 files keep only the low four bytes of the size.
				ulong size = Header.SectorSize == 512 ? BitConverter.ToUInt32(directory, entry + 120) : BitConverter.ToUInt64(directory, entry + 120);
				if (type == (byte)PartRole.STGTY_ROOT)
					miniStream = ReadChain(start, size, Header.SectorSize, fat, null, "mini stream");
				else if (type == (byte)PartRole.STGTY_STREAM && nameSize >= 2 && nameSize <= 64)
				{
					string name = System.Text.Encoding.Unicode.GetString(directory, entry, nameSize - 2);
					if (!streams.ContainsKey(name))
						streams.Add(name, new KeyValuePair<uint, ulong>(start, size));
				}
			}
		}

		internal override ulong Length
		{
			get { return (ulong)data.Length; }
		}

		public bool Contains(string name)
		{
			return streams.ContainsKey(name);
		}

		/// <summary>The content of a stream; streams under the cutoff size lie in the mini stream.</summary>
		public byte[] ReadStream(string name)
		{
			KeyValuePair<uint, ulong> entry;
			if (!streams.TryGetValue(name, out entry))
				throw new StreamNotFoundException(name);
			if (entry.Value == 0)
				return new byte[0];
			if (entry.Value < miniCutoff)
				return ReadChain(entry.Key, entry.Value, miniSectorSize, miniFat, miniStream, name);
			return ReadChain(entry.Key, entry.Value, Header.SectorSize, fat, null, name);
		}

		private long SectorOffset(uint sector)
		{
			return ((long)sector + 1) * Header.SectorSize;
		}

		private uint[] ReadIds(long offset, int count)
		{
			uint[] ids = new uint[count];
			for (int i = 0; i < count && offset + 4 * i + 4 <= data.Length; i++)
				ids[i] = BitConverter.ToUInt32(data, (int)(offset + 4 * i));
			return ids;
		}

		/// <summary>
		/// Follows a chain of sectors (of the file, or of the mini stream when miniData is given) and
		/// returns its bytes, cut to size.
		/// </summary>
		private byte[] ReadChain(uint start, ulong size, int sectorSize, uint[] table, byte[] miniData, string name)
		{
			if (start >= EndOfChain || start == FreeSector)
				return new byte[0];
			byte[] source = miniData ?? data;
			ulong maxSectors = size == ulong.MaxValue ? (ulong)table.Length : (size + (ulong)sectorSize - 1) / (ulong)sectorSize;
			List<uint> chain = new ChainResolver(Header, this, table, (ushort)sectorSize).BuildChain(start, maxSectors, name, true);
			MemoryStream result = new MemoryStream();
			foreach (uint sector in chain)
			{
				long offset = miniData == null ? SectorOffset(sector) : (long)sector * sectorSize;
				int count = (int)Math.Min(sectorSize, source.Length - offset);
				if (count <= 0)
					throw new ByteCountMismatchException();
				result.Write(source, (int)offset, count);
			}
			if (size != ulong.MaxValue && (ulong)result.Length > size)
				result.SetLength((long)size);
			return result.ToArray();
		}

		/// <summary>The next-sector ids of one allocation table (the FAT or the mini FAT).</summary>
		private class ChainResolver : SectorChainResolver
		{
			private readonly uint[] table;
			private readonly ushort sectorSize;

			public ChainResolver(CompoundFileHeader header, FileHandler source, uint[] table, ushort sectorSize)
				: base(header, source)
			{
				this.table = table;
				this.sectorSize = sectorSize;
			}

			protected override uint GetNextSectorId(uint sectorId)
			{
				if (sectorId >= table.Length)
					throw new InvalidSectorIdException();
				return table[sectorId];
			}

			internal override long ComputeOffset(long sector, long offset)
			{
				return sector * sectorSize + offset;
			}

			internal override ushort SectorSize
			{
				get { return sectorSize; }
			}
		}
	}
}
