using System;
using System.Collections.Generic;
using App.Packaging.CompoundFile;

namespace App.Packaging.CompoundFile.Sectors
{
	/// <summary>
	/// Represents a sector handler that handles sectors which is inside a CF.
	/// </summary>
	abstract class SectorChainResolver
	{
		protected CompoundFileHeader Header;			// CF header
		protected FileHandler Source;			// CF stream handler
		protected int EntriesPerSector;					// Number of sector ids per sector

		abstract protected uint GetNextSectorId(uint sectorId);
		abstract internal long ComputeOffset(long sector, long offset);
		abstract internal ushort SectorSize { get; }

		internal SectorChainResolver(CompoundFileHeader header, FileHandler source)
		{
			Header = header;
			Source = source;
			// Sector ids are 4 bytes, so a 512-byte sector holds 128 of them.
			EntriesPerSector = Header.SectorSize / 4;
		}

		internal List<uint> BuildChain(uint startSector, ulong maxSectors, string name)
		{
			return BuildChain(startSector, maxSectors, name, false);
		}

		internal List<uint> BuildChain(uint startSector, ulong maxSectors, string name, bool detectCycles)
		{
			List<uint> chain = new List<uint>();

			// The start sector is taken as given; only the ids that follow it are checked.
			chain.Add(startSector);
			do
			{
				uint next = GetNextSectorId(chain[chain.Count - 1]);	// Get sector ids from FAT/minifat

				if (next == 0xFFFFFFFC || next == 0xFFFFFFFD || next == 0xFFFFFFFF)
					throw new InvalidSectorIdException();	// Invalid sector id found...

				if (next == (uint)0xFFFFFFFE)			// If it reach end of chain
					return chain;
				if (detectCycles)
				{
					// Contains scans the whole list, so the cost of detection grows with the
					// square of the chain length.
					if (chain.Contains(next))
						throw new CycleException(name);
				}
				chain.Add(next);
			} while ((ulong)chain.Count <= maxSectors);		// While number of sector ids is less or same than sector numbers

			throw new SectorCountMismatchException(name);					// Number of sector does not match the size of header
		}

		internal int Read(byte[] buffer, int offset, int count)
		{
			int read = Source.Read(buffer, offset, count);
			return read;
		}

		internal int ReadByte()
		{
			return Source.ReadByte();
		}

	}
}
