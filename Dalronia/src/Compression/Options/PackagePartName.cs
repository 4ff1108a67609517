/*
 * Holds the metadata of one archive entry: its name, sizes, CRC, packed date and time, extra data,
 * comment, flags and attributes. A bit set in known records which of size, compressed size, CRC,
 * time and external attributes have been assigned. Until then their getters return a sentinel: -1,
 * or 0 for DosTime. DateTime and DosTime share one packed 32-bit field, and assigning ExtraData
 * can also overwrite it from a timestamp block. When no version is given, Version works out the
 * version needed to extract from the method, directory, encryption and attribute state.
 */
using System.Drawing;
using System.IO;
using System;
namespace Dalronia.Compression.Options
{
	internal class PackagePartName : ICloneable
	{
		/// <summary>
		/// Bit set of the Known* flags below. A bit is set only by its matching setter, or by
		/// ExtraData for the time, and the copy constructor copies it.
		/// </summary>
		private ushort known;
		private ushort versionMadeBy;
		private string name;
		private ulong size;
		private ulong compressedSize;
		private ushort versionToExtract;
		private uint crc;
		private uint dosTime;
		private byte[] extra;
		private string comment;
		private int flags;
		private int offset;
		/// <summary>
		/// Bit 0 of flags is the encryption bit. The setter changes only that bit, and it clears it
		/// with -2, whose other bits are all ones.
		/// </summary>
		public bool IsEncrypted
		{
			get
			{
				return (this.flags & 1) != 0;
			}
			set
			{
				if (value)
				{
					this.flags |= 1;
					return;
				}
				this.flags &= -2;
			}
		}
		public int Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}
		public int DiskNumberStart
		{
			get
			{
				return diskNumberStart;
			}
			set
			{
				diskNumberStart = value;
			}
		}
		public int Offset
		{
			get
			{
				return offset;
			}
			set
			{
				if ((value & -4294967296L) != 0L)
				{
					throw new ArgumentOutOfRangeException("Offset");
				}
				offset = value;
			}
		}
		public int ExternalAttributes
		{
			get
			{
				// Returns -1 until attributes have been assigned. The field also starts at -1, but
				// the known bit decides.
				if ((known & KnownExternalAttributes) == 0)
				{
					return -1;
				}
				return externalFileAttributes;
			}
			set
			{
				externalFileAttributes = value;
				known |= (ushort)KnownExternalAttributes;
			}
		}
		/// <summary>
		/// versionMadeBy keeps the version in its low byte and the host system in its high byte, so
		/// the default 20 gives version 20 and host 0.
		/// </summary>
		public int VersionMadeBy
		{
			get
			{
				return versionMadeBy & 255;
			}
		}
		public int HostSystem
		{
			get
			{
				return (versionMadeBy >> 8) & 255;
			}
		}
		public PackagePartName(string name)
		: this(name, 0, 20)
		{
		}
		internal PackagePartName(string name, int versionRequiredToExtract)
		: this(name, versionRequiredToExtract, 20)
		{
		}
		private int externalFileAttributes = -1;
		private CompressionMethod method = CompressionMethod.Deflated;
		private int diskNumberStart = -1;
		internal PackagePartName(string name, int versionRequiredToExtract, int madeByInfo)
		{
			if (name == null)
			{
				throw new System.ArgumentNullException("ZipEntry name");
			}
			if (name.Length == 0)
			{
				throw new System.ArgumentException("ZipEntry name is empty");
			}
			// A value of 0 means Version derives the value later, and 1 to 9 are rejected.
			if (versionRequiredToExtract != 0 && versionRequiredToExtract < 10)
			{
				throw new System.ArgumentOutOfRangeException("versionRequiredToExtract");
			}
			// This goes through the DateTime setter into DosTime, so a new entry always has its
			// time bit set.
			DateTime = System.DateTime.Now;
			this.name = name;
			this.versionMadeBy = (ushort)madeByInfo;
			this.versionToExtract = (ushort)versionRequiredToExtract;
		}
		/// <summary>
		/// Copies the metadata but not the position: diskNumberStart goes back to -1 and offset to
		/// 0. ExtraData is assigned through its setter, so the array is copied and parsed again,
		/// and a timestamp block in it may set the time again.
		/// </summary>
		public PackagePartName(PackagePartName entry)
		{
			this.known = entry.known;
			this.name = entry.name;
			this.size = entry.size;
			this.compressedSize = entry.compressedSize;
			this.crc = entry.crc;
			this.dosTime = entry.dosTime;
			this.method = entry.method;
			this.ExtraData = entry.ExtraData;
			this.comment = entry.comment;
			this.versionToExtract = entry.versionToExtract;
			this.versionMadeBy = entry.versionMadeBy;
			this.externalFileAttributes = entry.externalFileAttributes;
			this.flags = entry.flags;
			this.diskNumberStart = -1;
			this.offset = 0;
		}
		public int Version
		{
			get
			{
				// An explicit version wins. Otherwise a deflated, directory or encrypted entry
				// gives 20. A stored plain file whose known external attributes have bit 8 set
				// gives 11, and anything else gives 10.
				if (versionToExtract != 0)
				{
					return versionToExtract;
				}
				int result = 10;
				if (CompressionMethod.Deflated == method)
				{
					result = 20;
				}
				else
				{
					if (IsDirectory)
					{
						result = 20;
					}
					else
					{
						if (IsEncrypted)
						{
							result = 20;
						}
						else
						{
							if ((known & KnownExternalAttributes) != 0 && (externalFileAttributes & 8) != 0)
							{
								result = 11;
							}
						}
					}
				}
				return result;
			}
		}
		public bool RequiresZip64
		{
			get
			{
				// True when either size exceeds 4294967295, the largest 32-bit unsigned value.
				return size > 4294967295u || compressedSize > 4294967295u;
			}
		}
		public long DosTime
		{
			get
			{
				if ((known & KnownTime) == 0)
				{
					return 0L;
				}
				return (long)((ulong)dosTime);
			}
			set
			{
				dosTime = (uint)value;
				known |= (ushort)KnownTime;
			}
		}
		public System.DateTime DateTime
		{
			get
			{
				// A zero packed value counts as no time, and the current time is returned instead.
				if (dosTime == 0u)
				{
					return System.DateTime.Now;
				}
				// Bits 0-4 hold seconds halved, 5-10 minutes, 11-15 hours, 16-20 the day, 21-24
				// the month and 25-31 the years since 1980.
				uint seconds = 2u * (dosTime & 31u);
				uint minutes = (dosTime >> 5 & 63u);
				uint hours = (dosTime >> 11 & 31u);
				uint day = (dosTime >> 16 & 31u);
				uint month = (dosTime >> 21 & 15u);
				uint year = (dosTime >> 25 & 127u) + 1980u;
				return new System.DateTime((int)year, (int)month, (int)day, (int)hours, (int)minutes, (int)seconds);
			}
			set
			{
				// Packs the fields the reverse way. Seconds are halved, so an odd second is lost,
				// and only years 1980 to 2107 fit the 7-bit field, because other years wrap
				// through the & 127 mask.
				DosTime = (long)((ulong)((uint)(value.Year - 1980 & 127) << 25 | (uint)value.Month << 21 | (uint)value.Day << 16 | (uint)value.Hour << 11 | (uint)value.Minute << 5 | (uint)value.Second >> 1));
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
		}
		/// <summary>
		/// Returns "" for null. On Windows, C:\dir\file.txt loses its root to become dir\file.txt,
		/// then dir/file.txt. With relativePath false it gains a leading slash, /dir/file.txt. With
		/// true, a single leading separator is removed.
		/// </summary>
		public static string NormalizeName(string name, bool relativePath)
		{
			if (name == null)
			{
				return "";
			}
			if (Path.IsPathRooted(name))
			{
				name = name.Substring(System.IO.Path.GetPathRoot(name).Length);
			}
			name = name.Replace("\\", "/");
			if (relativePath)
			{
				if (name.Length > 0 && (name[0] == System.IO.Path.AltDirectorySeparatorChar || name[0] == System.IO.Path.DirectorySeparatorChar))
				{
					name = name.Remove(0, 1);
				}
			}
			else
			{
				if (name.Length > 0 && name[0] != System.IO.Path.AltDirectorySeparatorChar && name[0] != System.IO.Path.DirectorySeparatorChar)
				{
					name = name.Insert(0, "/");
				}
			}
			return name;
		}
		public static string NormalizeName(string name)
		{
			return NormalizeName(name, true);
		}
		/// <summary>
		/// Reads -1 until a size is set. The setter rejects any value with bits above the low 32,
		/// which includes every negative value.
		/// </summary>
		public long Size
		{
			get
			{
				if ((known & KnownSize) == 0)
				{
					return -1L;
				}
				return (long)size;
			}
			set
			{
				if ((value & -4294967296L) != 0L)
				{
					throw new System.ArgumentOutOfRangeException("size");
				}
				size = (ulong)value;
				known |= (ushort)KnownSize;
			}
		}
		public long CompressedSize
		{
			get
			{
				if ((known & KnownCompressedSize) == 0)
				{
					return -1L;
				}
				return (long)compressedSize;
			}
			set
			{
				if ((value & -4294967296L) != 0L)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				compressedSize = (ulong)value;
				known |= (ushort)KnownCompressedSize;
			}
		}
		/// <summary>
		/// Reads -1 until a CRC is set, and otherwise returns the stored unsigned 32-bit value.
		/// </summary>
		public long Crc
		{
			get
			{
				if ((known & KnownCrc) == 0)
				{
					return -1L;
				}
				return crc & 4294967295L;
			}
			set
			{
				if ((crc & 18446744069414584320uL) != 0uL)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				crc = (uint)value;
				known |= (ushort)KnownCrc;
			}
		}
		public CompressionMethod Method
		{
			get
			{
				return method;
			}
			set
			{
				method = value;
			}
		}
		public byte[] ExtraData
		{
			get
			{
				return extra;
			}
			set
			{
				if (value == null)
				{
					extra = null;
					return;
				}
				if (value.Length > 65535)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				// Keeps its own copy of the array. It then walks the copy as blocks: a 2-byte
				// little-endian tag, a 2-byte length, then that many data bytes. A block whose
				// length runs past the end stops the walk.
				extra = new byte[value.Length];
				System.Array.Copy(value, 0, extra, 0, value.Length);
				// A block header cut off at the end reads past the array. The exception is
				// swallowed, so the copied bytes are still kept.
				try
				{
					int index = 0;
					while (index < extra.Length)
					{
						int tag = extra[index++] & 255 | (extra[index++] & 255) << 8;
						int length = extra[index++] & 255 | (extra[index++] & 255) << 8;
						if (length < 0 || index + length > extra.Length)
						{
							break;
						}
						// For tag 21589, when bit 0 of the first data byte is set and the block
						// has at least 5 bytes, the next four bytes are read as little-endian
						// seconds since 1970-01-01. They are turned into local time and stored
						// through DateTime.
						if (tag == 21589)
						{
							int timeFlags = extra[index];
							if ((timeFlags & 1) != 0 && length >= 5)
							{
								int unixTime = extra[index + 1] & 255 | (extra[index + 2] & 255) << 8 | (extra[index + 3] & 255) << 16 | (extra[index + 4] & 255) << 24;
								DateTime = (new System.DateTime(1970, 1, 1, 0, 0, 0) + new TimeSpan(0, 0, 0, unixTime, 0)).ToLocalTime();
								known |= (ushort)KnownTime;
							}
						}
						index += length;
					}
				}
				catch (System.Exception)
				{
				}
			}
		}
		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				// Null is allowed, and a comment longer than 65535 characters is rejected.
				if (value != null && value.Length > 65535)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				comment = value;
			}
		}
		public bool IsDirectory
		{
			get
			{
				int nameLength = name.Length;
				// A trailing '/' marks a directory. Failing that, attribute bit 16 does, provided
				// external attributes are known and the host system is 0.
				bool result = nameLength > 0 && name[nameLength - 1] == '/';
				if (!result && (known & KnownExternalAttributes) != 0 && HostSystem == 0 && (ExternalAttributes & 16) != 0)
				{
					result = true;
				}
				return result;
			}
		}
		public bool IsFile
		{
			get
			{
				bool result = !IsDirectory;
				// Uses the same conditions as IsDirectory, but attribute bit 8 rules the entry out
				// as a file.
				if (result && (known & KnownExternalAttributes) != 0 && HostSystem == 0 && (ExternalAttributes & 8) != 0)
				{
					result = false;
				}
				return result;
			}
		}
		public object Clone()
		{
			// MemberwiseClone is shallow, so the clone shares the extra byte array. Unlike the
			// copy constructor, it also keeps the offset and disk number.
			return base.MemberwiseClone();
		}
		public override string ToString()
		{
			return name;
		}
		/// <summary>
		/// Bits of the known field, one for each optional value.
		/// </summary>
		private static int KnownSize = 1;
		private static int KnownCompressedSize = 2;
		private static int KnownCrc = 4;
		private static int KnownTime = 8;
		private static int KnownExternalAttributes = 16;
	}
}
