/*
 * Gathers fixed values of the zip layout: record signatures, fixed record sizes, and the byte
 * offset of each field in the local header, data descriptor, central directory header and end
 * record. It also has helpers that turn names into bytes and back using one shared code page.
 */
namespace Dalronia.Compression.Options
{
	internal sealed class ZipConstants
	{
		public const int DefaultVersion = 20;
		public const int VersionMadeBy = 50;
		/// <summary>
		/// The offsets below count bytes from the start of the local header. Its fixed part is 30
		/// bytes and ends with the name and extra lengths at 26 and 28.
		/// </summary>
		public const int LocalHeaderFixedSize = 30;
		public const int LocalFileHeaderSignature = 67324752;
		public const int VersionNeededOffset = 4;
		public const int FlagsOffset = 6;
		public const int CompressionMethodOffset = 8;
		public const int ModTimeOffset = 10;
		public const int CrcOffset = 14;
		public const int CompressedSizeOffset = 18;
		public const int UncompressedSizeOffset = 22;
		public const int NameLengthOffset = 26;
		public const int ExtraLengthOffset = 28;
		public const int DataDescriptorSignature = 134695760;
		public const int SpannedArchiveSignature = 808471376;
		public const int DataDescriptorMarker = 134695760;
		public const int DataDescriptorSize = 16;
		public const int EntryVersionOffset = 4;
		public const int EntryFlagsOffset = 8;
		public const int EntryTimeOffset = 12;
		public const int CentralDirectorySignature = 33639248;
		/// <summary>
		/// Central header offsets also count from the record start. CentralLocalHeaderOffset at 42
		/// plus its 4 bytes ends exactly at the 46-byte fixed size.
		/// </summary>
		public const int CentralHeaderFixedSize = 46;
		public const int CentralVersionMadeByOffset = 4;
		public const int CentralVersionNeededOffset = 6;
		public const int CentralFlagsOffset = 8;
		public const int CentralMethodOffset = 10;
		public const int CentralTimeOffset = 12;
		public const int CentralCrcOffset = 16;
		public const int CentralCompressedSizeOffset = 20;
		public const int CentralUncompressedSizeOffset = 24;
		public const int CentralNameLengthOffset = 28;
		public const int CentralExtraLengthOffset = 30;
		public const int CentralCommentLengthOffset = 32;
		public const int CentralDiskStartOffset = 34;
		public const int CentralInternalAttrOffset = 36;
		public const int CentralExternalAttrOffset = 38;
		public const int CentralLocalHeaderOffset = 42;
		public const int Zip64EndOfCentralSignature = 101075792;
		public const int DigitalSignatureHeader = 84233040;
		public const int EndOfCentralDirSignature = 101010256;
		/// <summary>
		/// EndCommentLengthOffset at 20 plus its 2 bytes reaches the 22-byte fixed size of the end
		/// record.
		/// </summary>
		public const int EndOfCentralDirSize = 22;
		public const int EndDiskNumberOffset = 4;
		public const int EndCentralDiskOffset = 6;
		public const int EndEntriesOnDiskOffset = 8;
		public const int EndTotalEntriesOffset = 10;
		public const int EndCentralSizeOffset = 12;
		public const int EndCentralOffsetField = 16;
		public const int EndCommentLengthOffset = 20;
		public const int SignatureFieldSize = 12;
		/// <summary>
		/// Static, so a change affects every later encode and decode in the process.
		/// </summary>
		private static int codePage;
		public static int CodePage
		{
			get
			{
				return codePage;
			}
			set
			{
				codePage = value;
			}
		}
		/// <summary>
		/// Decodes only the first count bytes using the current CodePage. EncodeString uses the
		/// same code page, so names round-trip only while CodePage stays unchanged.
		/// </summary>
		public static string DecodeString(byte[] data, int count)
		{
			return System.Text.Encoding.GetEncoding(CodePage).GetString(data, 0, count);
		}
		public static string DecodeString(byte[] data)
		{
			return DecodeString(data, data.Length);
		}
		public static byte[] EncodeString(string text)
		{
			return System.Text.Encoding.GetEncoding(CodePage).GetBytes(text);
		}
	}
}
