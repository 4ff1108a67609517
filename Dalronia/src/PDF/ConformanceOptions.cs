/*
 * Parses an ICC color profile header from a stream at construction and exposes its fields as
 * read-only properties. Values are read big-endian in header order through the private Read
 * helpers, which throw when the stream ends early, so the stream must start at the profile's first
 * byte. After the 128-byte header, it scans the tag table for the desc tag, skips to its data and
 * reads the profile description. The stream is kept and returned by Stream.
 */
namespace Dalronia.PDF
{
	using System;
	using System.IO;

	internal sealed class ConformanceOptions
	{
		[Flags]
		public enum ProfileAttributes
		{
			Transparency = 1,
			Matte = 2
		}

		[Flags]
		public enum ProfileFlags
		{
			Embedded = 1,
			NotIndependent = 2
		}

		private ProfileAttributes attributes;
		private int reserved;
		private string preferredCmm;
		private string colorSpace;
		private string connectionSpace;
		private string creator;
		private string description;
		private string deviceClass;
		private string manufacturer;
		private string model;
		private ProfileFlags flags;
		private float illuminantX;
		private float illuminantY;
		private float illuminantZ;
		private string platform;
		private DateTime creationDate;
		private PdfColorKind intent;
		private int size;
		private int majorVersion;
		private int minorVersion;

		private Stream stream;

		public ConformanceOptions(System.IO.Stream src)
		{
			stream = src;

			this.size = ReadUInt32(src);
			preferredCmm = ReadString(src, 4);
			majorVersion = ReadByte(src);
			minorVersion = ReadByte(src);
			// The two bytes after the version must both be zero, and the signature read next after
			// the date must be acsp; either failing check throws.
			int reserved1 = ReadByte(src);
			int reserved2 = ReadByte(src);
			if (reserved1 != 0 || reserved2 != 0){ throw new Exception("Invalid ICC profile."); }
			deviceClass = ReadString(src, 4);
			colorSpace = ReadString(src, 4);
			connectionSpace = ReadString(src, 4);
			// C# evaluates arguments left to right, so the six values fill year, month, day, hour,
			// minute and second in stream order. An out-of-range value makes the DateTime
			// constructor throw.
			creationDate = new DateTime(ReadUInt16(src), ReadUInt16(src), ReadUInt16(src), ReadUInt16(src),
				ReadUInt16(src), ReadUInt16(src));
			string acsp = ReadString(src, 4);
			if (!String.Equals(acsp, "acsp")){throw new Exception("Invalid ICC profile.");}
			platform = ReadString(src, 4);
			flags = (ProfileFlags) ReadUInt32(src);
			manufacturer = ReadString(src, 4);
			model = ReadString(src, 4);
			attributes = (ProfileAttributes)ReadUInt32(src);
			reserved = ReadUInt32(src);

			// Values 0 to 3 select the four PdfColorKind members in order; any other value leaves
			// intent at its default.
			switch (ReadUInt32(src))
			{
				case 0: intent = PdfColorKind.Kind1;
					break;
				case 1: intent = PdfColorKind.Kind2;
					break;
				case 2: intent = PdfColorKind.Kind3;
					break;
				case 3: intent = PdfColorKind.Kind4;
					break;
			}

			illuminantX = ReadFixed(src);
			illuminantY = ReadFixed(src);
			illuminantZ = ReadFixed(src);
			creator = ReadString(src, 4);

			// Skipping the 44 reserved bytes ends the 128-byte header, so the next value is the
			// tag count.
			Skip(src, 44);

			int tag_cnt = ReadUInt32(src);
			int offset = 0;
			int size = 0;

			for (int i = 0; i < tag_cnt; ++i)
			{
				if (String.Equals("desc", ReadString(src, 4)))
				{
					// The tag offset counts from the profile start, while the stream will sit
					// after tag i's signature, offset and size, at 132 + 12 * (i + 1). A desc tag
					// at 240 found as tag 0 yields 240 - 12 - 132 = 96 bytes still to skip.
					offset = ReadUInt32(src) - 12*(i + 1)- 132;
					size = ReadUInt32(src);
					break;
				}
				// Non-matching entries skip their offset and size, keeping the reader aligned to
				// the 12-byte entries.
				Skip(src, 8);
			}
			if (offset == 0 || size == 0){throw new Exception("Invalid ICC profile - can not find profile description.");}

			Skip(src, offset);
			if (!String.Equals("desc", ReadString(src, 4))){throw new Exception("Invalid ICC profile - can not find profile description.");}
			// Skips the four reserved bytes after the desc signature; the next value is the
			// description length.
			Skip(src, 4);
			size = ReadUInt32(src);
			if (size > 256){throw new Exception("Invalid ICC profile - description is too long");}
			// The last of the size bytes is not read, so a size of 6 yields a five-character
			// description.
			description = ReadString(src, size - 1);
		}

		private static int ReadByte(System.IO.Stream src)
		{
			int v = src.ReadByte();
			if (v < 0)
			{
				throw new Exception("More bytes expected while reading ICC profile");
			}
			return v;
		}
		
		private static void Skip(System.IO.Stream src, int count)
		{
			for (int i = 0; i < count; ++i){ReadByte(src);}
		}

		/// <summary>
		/// Bytes are combined big-endian into an int, so a value with the top bit set comes out
		/// negative.
		/// </summary>
		private static int ReadUInt32(System.IO.Stream src)
		{ 
			return (ReadByte(src) << 24) | (ReadByte(src) << 16) | (ReadByte(src) << 8) | (ReadByte(src)); 
		}

		private static int ReadUInt16(System.IO.Stream src)
		{
			return (ReadByte(src) << 8) | (ReadByte(src));
		}

		/// <summary>
		/// The first 16 bits are the signed integer part and the next 16 the fraction, divided by
		/// 65535: bytes 00 01 80 00 give 1 + 32768 / 65535, about 1.5.
		/// </summary>
		private static float ReadFixed(System.IO.Stream src)
		{
			short after_comma = (short)ReadUInt16(src);
			ushort befor_comma = (ushort)ReadUInt16(src);
			double res = after_comma + befor_comma / 65535.0;
			return (float)res;
		}

		private static string ReadString(System.IO.Stream src, int count)
		{
			byte[] tmp = new byte[count];
			// Stream.Read may return fewer bytes than asked; any shortfall throws as truncated
			// data.
			if (count != src.Read(tmp, 0, count))
			{
				throw new Exception("More bytes expected while reading ICC profile");
			}
			return System.Text.Encoding.ASCII.GetString(tmp);
		}

		#region Public properties

		public string Platform { get { return platform; } }
		public string DeviceClass { get { return deviceClass; } }
		public ProfileFlags Flags { get { return flags; } }
		public string Manufacturer { get { return manufacturer; } }
		public string Model { get { return model; } }
		/// <summary>
		/// Only ColorSpace is trimmed, so a signature such as "RGB " comes back without its
		/// trailing space.
		/// </summary>
		public string ColorSpace { get { return colorSpace.Trim(); } }
		public DateTime CreationDate { get { return creationDate; } }
		public string ProfileConnectionSpace { get { return connectionSpace; } }
		public int MinorVersion { get { return minorVersion; } }
		public int MajorVersion { get { return majorVersion; } }
		public string PreferredCmm { get { return preferredCmm; } }
		public int Size { get { return size; } }
		public ProfileAttributes Attributes { get { return attributes; } }
		public int Reserved { get { return reserved; } }
		public PdfColorKind Intent { get { return intent; } }
		public float IlluminantX { get { return illuminantX; } }
		public float IlluminantY{ get { return illuminantY; } }
		public float IlluminantZ { get { return illuminantZ; } }
		public string Creator { get { return creator; } }
		public string Description { get { return description; } }
		public Stream Stream { get { return stream; } }
		#endregion
	}
}
