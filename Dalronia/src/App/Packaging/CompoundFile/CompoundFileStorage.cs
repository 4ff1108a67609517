using System;
using System.IO;
using System.Collections.Generic;

namespace App.Packaging.CompoundFile
{
	#region Exceptions

	/// <summary>
	/// Represents an exception which occurs when Magic Number is not found in file.
	/// </summary>
	[Serializable()]
	class MagicNumberNotFoundException : Exception
	{
		public MagicNumberNotFoundException() : base("Magic Number not found in file.") { }
		/// <summary>
		/// This constructor lets the runtime rebuild the [Serializable] exception when it is
		/// deserialized. Every exception here has one.
		/// </summary>
		protected MagicNumberNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when a reserved value has a non-zero value.
	/// </summary>
	[Serializable()]
	class NonZeroFieldException : Exception
	{
		public NonZeroFieldException(string value) : base(value + " must be zero.") { }
		protected NonZeroFieldException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the number of bytes read mismatches the specified amount.
	/// </summary>
	[Serializable()]
	class ByteCountMismatchException : Exception
	{
		public ByteCountMismatchException() : base("The number of bytes read mismatches the specified amount.") { }
		protected ByteCountMismatchException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the size of sector is not supported.
	/// </summary>
	[Serializable()]
	class UnsupportedSizeException : Exception
	{
		public UnsupportedSizeException(string value) : base("The size of " + value + " is not supported.") { }
		protected UnsupportedSizeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when header having unexpected values.
	/// </summary>
	[Serializable()]
	class InvalidHeaderValueException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the InvalidHeaderValueException class with a specified value.
		/// </summary>
		/// <param name="value"></param>
		public InvalidHeaderValueException(string value) : base("The value for '" + value + "' in the header is invalid.") { }
		protected InvalidHeaderValueException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class CycleException : System.Exception
	{
		/// <summary>
		/// Thrown by BuildChain when cycle detection is on and a sector id repeats.
		/// </summary>
		public CycleException(string name) : base(name + " contains a cycle.") { }
		protected CycleException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class SectorCountMismatchException : Exception
	{
		/// <summary>
		/// Thrown by BuildChain when a chain grows past the maximum sector count it was given.
		/// </summary>
		public SectorCountMismatchException(string name) : base("The number of sectors used by " + name + " does not match the specified size.") { }
		protected SectorCountMismatchException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class InvalidSectorIdException : Exception
	{
		/// <summary>
		/// Thrown by BuildChain when the next id is one of the reserved markers other than end of
		/// chain.
		/// </summary>
		public InvalidSectorIdException() : base("Chain could not be build due to an invalid sector id.") { }
		protected InvalidSectorIdException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the stream is not initialized.
	/// </summary>
	[Serializable()]
	class StreamNotInitializedException : Exception
	{
		public StreamNotInitializedException() : base("The current stream is not initialized.") { }
		protected StreamNotInitializedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when file handler found unexpected values.
	/// </summary>
	[Serializable()]
	class InvalidValueException : Exception
	{
		public InvalidValueException(string value) : base("The value for '" + value + "' is invalid.") { }
		protected InvalidValueException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the directory entry is not of type stream.
	/// </summary>
	[Serializable()]
	class DirectoryEntryNotStreamException : Exception
	{
		public DirectoryEntryNotStreamException() : base("The directory entry is not of type STGTY_STREAM.") { }
		protected DirectoryEntryNotStreamException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the specified stream is not found.
	/// </summary>
	[Serializable()]
	class StreamNotFoundException : Exception
	{
		public StreamNotFoundException(string name) : base("Stream with name '" + name + "' not found.") { }
		protected StreamNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Represents an exception which occurs when the specified directory entry is not found.
	/// </summary>
	[Serializable()]
	class DirectoryEntryNotFoundException : Exception
	{
		public DirectoryEntryNotFoundException(string name) : base("DirectoryEntry with name '" + name + "' not found.") { }
		protected DirectoryEntryNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class FileHandlerNotInitializedException : Exception
	{
		public FileHandlerNotInitializedException() : base("The file handler is not correctly initialized.") { }
		protected FileHandlerNotInitializedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class DiFatWriteException : Exception
	{
		public DiFatWriteException() : base("Inconsistancy found while writing DiFat.") { }
		protected DiFatWriteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	[Serializable()]
	class SectorWriteException : Exception
	{
		public SectorWriteException() : base("Inconsistancy found while writing a sector.") { }
		protected SectorWriteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	#endregion

	#region CFStructuredStorage Helpers

	/// <summary>
	/// Handles the endian specific byte conversion.
	/// </summary>
	class EndianConverter
	{
		/// <summary>
		/// This flag describes the byte order of the file data, not of the machine.
		/// </summary>
		bool isLittleEndian = true;	// Big or little endian flag

		/// <summary>
		/// Initializes a new instance of EndianConverter with the specified endian.
		/// </summary>
		/// <param name="littleEndian">If you want to instance for little endian, set true to this parameter.</param>
		internal EndianConverter(bool littleEndian)
		{
			isLittleEndian = littleEndian;
		}

		internal ulong ToUInt64(byte[] value)
		{
			// The XOR is true only when machine and file order differ, so bytes are reversed just
			// then. Array.Reverse works in place, so the caller's array comes back reordered. The
			// array must be exactly 8 bytes, or the reversed value starts at the wrong byte.
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(value);
			return System.BitConverter.ToUInt64(value, 0);
		}

		internal uint ToUInt32(byte[] value)
		{
			// The same rule applies with 4 bytes. File bytes 01 00 00 00 read as little-endian
			// give 1 on any machine.
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(value);
			return System.BitConverter.ToUInt32(value, 0);
		}

		internal ushort ToUInt16(byte[] value)
		{
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(value);
			return System.BitConverter.ToUInt16(value, 0);
		}

		internal string ToString(byte[] value)
		{
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(value);
			// UnicodeEncoding decodes two bytes per character.
			System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
			string retValue = encoding.GetString(value);
			// Name fields are padded, so the text is cut at the first NUL and everything after it
			// is dropped. For example, "ab\0\0" gives "ab".
			if (retValue.Contains("\0"))
				retValue = retValue.Remove(retValue.IndexOf("\0"));
			return retValue;
		}

		internal byte[] GetBytes(ushort value)
		{
			// BitConverter yields bytes in machine order, and they are flipped only when that
			// differs from the file order.
			byte[] retValue = System.BitConverter.GetBytes(value);
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(retValue);
			return retValue;
		}

		internal byte[] GetBytes(uint value)
		{
			byte[] retValue = System.BitConverter.GetBytes(value);
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(retValue);
			return retValue;
		}

		internal byte[] GetBytes(ulong value)
		{
			byte[] retValue = System.BitConverter.GetBytes(value);
			if (System.BitConverter.IsLittleEndian ^ isLittleEndian)
				Array.Reverse(retValue);
			return retValue;
		}

		internal List<byte> GetBytes(List<uint> values)
		{
			List<byte> retValue = new List<byte>();
			// Each id becomes 4 bytes in file order, so 3 ids give 12 bytes.
			foreach (uint n in values)
				retValue.AddRange(this.GetBytes(n));
			return retValue;
		}
	}

	/// <summary>
	/// Represents a helper class for the Compound File Binary format.
	/// </summary>
	static class NameMasker
	{
		/// <summary>
		/// Mask special character in the specified string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		static internal string Mask(string text)
		{
			string retValue = text;
			// Order matters here. '%' is masked before '\', so the '%' produced by masking '\' is
			// not masked again. For example, "a\b" becomes "a%005Cb".
			foreach (uint ch in MaskedCharacters)
				retValue = retValue.Replace(new string((char)ch, 1), string.Format(System.Globalization.CultureInfo.InvariantCulture, "%{0:X4}", ch));
			return retValue;
		}

		/// <summary>
		/// Unmask special character in the specified string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		static internal string Unmask(string text)
		{
			string retValue = text;
			foreach (uint ch in MaskedCharacters)
				retValue = retValue.Replace(string.Format("%{0:X4}", ch), new string((char)ch, 1));
			return retValue;
		}

		/// <summary>
		/// Contains list of mask character.
		/// </summary>
		static readonly uint[] MaskedCharacters = {
                        0x0025,         // %
                        0x005c	        // Backslash (\)
                        };

	}
	#endregion
}
