using System;

namespace App.Packaging.CompoundFile
{
	/// <summary>
	/// Type of a directory entry; STGTY_ROOT is the highest value a DirectoryEntry accepts.
	/// </summary>
	internal enum PartRole : byte
	{
		STGTY_INVALID = 0,
		STGTY_STORAGE = 1,
		STGTY_STREAM = 2,
		STGTY_LOCKBYTES = 3,
		STGTY_PROPERTY = 4,
		STGTY_ROOT = 5
	}

	/// <summary>
	/// Colour of a directory entry in the red-black sibling tree; Black is the highest value accepted.
	/// </summary>
	internal enum PartMode : byte
	{
		Red = 0,
		Black = 1
	}

	/// <summary>
	/// Header of the compound file, as far as the handlers read it.
	/// </summary>
	internal class CompoundFileHeader
	{
		internal ushort SectorSize = 512;	// Size of a sector in bytes
	}
}
