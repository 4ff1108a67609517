using System;
using System.IO;

namespace App.Packaging.CompoundFile
{
	/// <summary>
	/// Represents a directory entry that described in MS-CFB 2.6
	/// </summary>
	internal abstract class DirectoryEntry
	{
		#region Properties
		private UInt32 id;							// Identifier of the directory entry
		/// <summary>
		/// Gets or sets the identifier of the directory entry.
		/// </summary>
		public UInt32 Id
		{
			get { return id; }
			set { id = value; }
		}

		protected string ParentPath;	// Path of the directory entry

		public string Path
		{
			// No separator is inserted, so ParentPath must already end with one if one is wanted.
			// The name part uses the masked form.
			get { return ParentPath + Name; }
		} // Path of file

		protected string NameValue;	// Name of the node

		/// <summary>
		/// Gets or sets a name of the directory entry.
		/// </summary>
		public string Name
		{
			// The name is stored raw and masked only on read, so Name can be longer than
			// NameValue. For example, "a%b" reads back as "a%0025b".
			get { return NameMasker.Mask(NameValue); }
			protected set
			{
				NameValue = value;
				// A name may have at most 31 characters; 32 or more throws. This keeps NameSize at
				// 64 or below.
				if (NameValue.Length >= 32)
				{
					throw new InvalidValueException("_ab");
				}
			}
		}

		private UInt16 nameSize;	// Length in byte used by name field
		/// <summary>
		/// Gets the length in byte used by name field.
		/// </summary>
		public UInt16 NameSize
		{
			get
			{
				// An empty name counts no terminator, giving 0 rather than 2. NameValue must be
				// set before this is read.
				if (NameValue.Length == 0)
				{
					nameSize = 0;
					return nameSize;
				}
				// Null terminator is appended to the byte array so add 1 to the length
				nameSize = (UInt16)((NameValue.Length + 1) * 2);
				return nameSize;
			}
		}

		private PartRole type;

		/// <summary>
		/// Gets or sets the type of the directory entry.
		/// </summary>
		public PartRole Type
		{
			get { return type; }
			protected set
			{
				// Only values from 0 through STGTY_ROOT are accepted, so the range depends on
				// STGTY_ROOT being the highest accepted member.
				if (value < 0 || value > PartRole.STGTY_ROOT)
				{
					throw new InvalidValueException("_mse");
				}
				type = value;
			}
		}

		private PartMode color;

		/// <summary>
		/// Gets or sets the color of the directory entry.
		/// </summary>
		public PartMode Color
		{
			get { return color; }
			set
			{
				// The same bound check as Type, here against Black.
				if (value < 0 || value > PartMode.Black)
				{
					throw new InvalidValueException("_bflags");
				}
				color = value;
			}
		}

		private UInt32 leftSiblingId;
		/// <summary>
		/// Gets or sets the SID of the left sibling of the directory entry.
		/// </summary>
		public UInt32 LeftSiblingId
		{
			get { return leftSiblingId; }
			set { leftSiblingId = value; }
		}

		private UInt32 rightSiblingId;
		/// <summary>
		/// Gets or sets the SID of the right sibling of the directory entry.
		/// </summary>
		public UInt32 RightSiblingId
		{
			get { return rightSiblingId; }
			set { rightSiblingId = value; }
		}

		private UInt32 childId;

		public UInt32 ChildId
		{
			get { return childId; }
			protected set { childId = value; }
		} // SID of child

		private Guid classId;

		public Guid ClassId
		{
			get { return classId; }
			protected set { classId = value; }
		}

		private UInt32 startSector;

		public UInt32 StartSector
		{
			get { return startSector; }
			protected set { startSector = value; }
		}

		private UInt32 stateFlags;

		public UInt32 StateFlags
		{
			get { return stateFlags; }
			protected set { stateFlags = value; }
		}

		private UInt64 streamSize = 0;

		public UInt64 StreamSize
		{
			get { return streamSize; }
			protected set { streamSize = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the DirectoryEntry.
		/// </summary>
		internal DirectoryEntry() : this(0) { }

		/// <summary>
		/// Initializes a new instance of the DirectoryEntry with the specified identifier.
		/// </summary>
		/// <param name="entryId"></param>
		internal DirectoryEntry(UInt32 entryId)
		{
			id = entryId;
		}
	}

	/// <summary>
	/// Represents a file handler that works on an underlying stream.
	/// </summary>
	internal abstract class FileHandler
	{
		protected Stream BaseStream;	// Source stream
		protected CompoundFileHeader Header;		// Header of the compound file
		protected EndianConverter Converter;	// Helper class to handle specific byte ordering

		abstract internal ulong Length { get; }

		/// <summary>
		/// Initializes a new instance of the EndianConverter class with the specified endian.
		/// </summary>
		/// <param name="littleEndian"></param>
		internal void SetEndianness(bool littleEndian)
		{
			// Call this before any read that converts bytes. Each call replaces the converter.
			Converter = new EndianConverter(littleEndian);
		}

		/// <summary>
		/// Sets specified FileHeader to proper instance.
		/// </summary>
		/// <param name="header"></param>
		internal void SetHeader(CompoundFileHeader header)
		{
			Header = header;
		}

		/// <summary>
		/// Closes the stream that handled by this handler.
		/// </summary>
		public void Close()
		{
			// A handler whose stream was never set closes without error.
			if (BaseStream != null)
				BaseStream.Close();
		}

		internal int Read(byte[] buffer, int offset, int count)
		{
			return BaseStream.Read(buffer, offset, count);
		}

		internal int ReadByte()
		{
			return BaseStream.ReadByte();
		}
	}
}
