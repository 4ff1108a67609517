namespace Dalronia.Compression.Options
{
  /// <summary>
  /// Numbers are the ZIP compression method ids: 0 stored, 8 deflate, 9 deflate64, 12 BZip2,
  /// and 99 is the AES marker. Deflate64 takes 9 because it follows 8.
  /// </summary>
  internal enum CompressionMethod { Stored, Deflated = 8, Deflate64, BZip2 = 12, WinZipAes = 99 }
  [System.Flags]
  internal enum DeflateOptions
  {
    /// <summary>
    /// ZIP general-purpose bit flags. Method (0b110) is a two-bit field in bits 1 and 2, not a
    /// single flag, so read it with (value &amp; Method) &gt;&gt; 1.
    /// </summary>
    Encrypted = 0x0001, Method = 0b110, Descriptor = 0x0008, EnhancedDeflate = 0b10000, Patched = 0b100000,
    /// <summary>
    /// EnhancedCompression is bit 12 and HeaderMasked is bit 13.
    /// </summary>
    StrongEncryption = 0b1000000, EnhancedCompression = 0x1000, HeaderMasked = 0x2000
  }
}
