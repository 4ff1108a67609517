using System.IO;

namespace Imaging.Core
{
  /// <summary>
  /// Write order: SetInfo, then BeginWrite, then one WriteRow per row, then EndWrite.
  /// </summary>
  internal interface IImageWriter
  {
    Stream Output { get; }
    void SetInfo(ImageInfo info);
    void BeginWrite();
    void WriteRow(byte[] row);
    void EndWrite();
  }
  internal enum PixelFormat2 { Unknown, Grayscale, Rgb, YCbCr, Cmyk, Ycck }
}
