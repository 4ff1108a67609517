/*
 * Image reader interface exposing size, pixel format and sample depth, with BeginRead, ReadRow and
 * EndRead, plus two small enums.
 */
namespace Imaging.Core
{
  internal interface IImageReader
  {
    int Width { get; }
    int Height { get; }
    PixelFormat2 PixelFormat { get; }
    int BitsPerSample { get; }
    void BeginRead();
    byte[] ReadRow();
    void EndRead();
  }
  internal enum SampleKind { UnsignedInt, SignedInt, Float }
  internal enum PlanarMode { None, Chunky, Planar }
}
