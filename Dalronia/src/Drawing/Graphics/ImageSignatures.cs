/*
 * Holds the leading byte sequences that identify image formats, one shared read-only array per
 * format, plus a common header length. GIF has two arrays, one for each version, and TIFF has two,
 * one for each byte order.
 */
namespace Dalronia.Drawing.Graphics {
  internal static class ImageSignatures {
    /// <summary>
    /// At 8, this covers every signature below, since the longest has 6 bytes, so a header buffer
    /// of this length can be compared against any of them.
    /// </summary>
    public static readonly int SignatureLength = 8;
    public static readonly byte[] BmpSignature = new byte[] { 0x42, 0x4D };
    public static readonly byte[] PngSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A };
    public static readonly byte[] Gif87aSignature = new byte[] { 0x47, 0x49, 0x46, 0x38, 0x37, 0x61 };
    /// <summary>
    /// This differs from Gif87aSignature only in its fifth byte.
    /// </summary>
    public static readonly byte[] Gif89aSignature = new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 };
    /// <summary>
    /// TIFF byte order is told apart by the first two bytes; the marker that follows is stored in that byte order.
    /// </summary>
    public static readonly byte[] TiffLittleEndianSignature = new byte[] { 0x49, 0x49, 0x2A };
    public static readonly byte[] TiffBigEndianSignature = new byte[] { 0x4D, 0x4D, 0x00, 0x2A };
    public static readonly byte[] JpegSignature = new byte[] { 0xFF, 0xD8, 0xFF };
    public static readonly byte[] EmfSignature = new byte[] { 0x01, 0x00, 0x00, 0x00 };
    public static readonly byte[] WmfPlaceableSignature = new byte[] { 0xD7, 0xCD, 0xC6, 0x9A };
    public static readonly byte[] WmfSignature = new byte[] { 0x01, 0x00, 0x09, 0x00, 0x00, 0x03 };
    public static readonly byte[] EpsSignature = new byte[] { 0xC5, 0xD0, 0xD3, 0xC6 };
  }
}
