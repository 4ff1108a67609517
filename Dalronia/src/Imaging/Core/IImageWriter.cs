using System.IO;

namespace Imaging.Core
{
  /// <summary>
  /// Write order: SetParameters, then BeginWrite, then one WriteRow per row, then Finish.
  /// </summary>
  internal interface IImageWriter
  {
    Stream Output { get; }
    void SetParameters(BitmapParameters parameters);
    void BeginWrite();
    void WriteRow(byte[] row);
    void Finish();
  }
  internal enum PixelFormat2 { Unknown, Grayscale, Rgb, YCbCr, Cmyk, Ycck, Rgba }
}
