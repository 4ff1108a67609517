/*
 * TIFF tag values as enums. Several enums give two names to one number, and implicit members count
 * on from the value just before them, aliases included.
 */
namespace Imaging.Tiff.Codecs
{
  internal enum Compression
  {
    /// <summary>
    /// These are the TIFF compression tag numbers. CcittT4 and CcittT6 repeat 3 and 4, so Lzw,
    /// following CcittT6, is 5, OldJpeg 6 and JPEG 7. AdobeDeflate is 8 and Deflate 32946. Since
    /// values repeat, ToString on 3 or 4 may give either name.
    /// </summary>
    None = 1, CcittRle = 2, CcittFax3 = 3, CcittT4 = 3, CcittFax4 = 4, CcittT6 = 4, Lzw, OldJpeg, JPEG, Next = 32766, CcittRleW = 32771, PackBits = 32773,
    ThunderScan = 32809, It8CtPad = 32895, It8Lw = 32896, It8Mp = 32897, It8Bl = 32898, PixarFilm = 32908,
    PixarLog = 32909, Deflate = 32946, AdobeDeflate = 8, Dcs = 32947, Jbig = 34661, SgiLog = 34676, SgiLog24 = 34677, Jp2000 = 34712
  }
  internal enum FillOrder { Default, MsbToLsb, LsbToMsb }
  internal enum ResolutionUnit { Pixel = 1, Inch, Centimeter, Millimeter, Micrometer }
  internal enum PhotometricMode { Off, On, Auto }
  internal enum SampleFormat { None, Current, Previous, Next = 4, First = 1, Last = 8 }
  internal enum SubfileFlags { ReducedImage = 1, Page = 2, Mask = 4 }
  internal enum ExtraSamples { AssociatedAlpha = 1, UnassociatedAlpha }
  internal enum InkSet { Cmyk = 1, NotCmyk, Rgb, Gray, Lab }
  internal enum ClipMode { Unknown = -1, Clip = 1, Wrap, Mirror = 4 }
  internal enum TransferKind { Centered = 1, Cosited }
  internal enum PlanarKind { Default, Rgb }
  internal enum DotRange { Default = 1, Extended = 14 }
  internal enum GroupKind { None, Group3, Group4 }
  internal enum DataArrangement { Contiguous = 1, ReducedImage, Page }
  internal enum JpegProcess { JPEGInterchangeFormat = 1, JPEGInterchangeFormatLength, JPEGRestartInterval, JPEGProcess, JPEGTables, ReferenceBlackWhite, YCbCrCoefficients, YCbCrSubSampling }
  /// <summary>
  /// These are the TIFF photometric interpretation numbers: MinIsWhite 0 to YCbCr 6, then CieLab 8,
  /// IccLab 9, ItuLab 10, LogL 32844 and LogLuv 32845. The value 7 has no name.
  /// </summary>
  internal enum CodecTag
  {
    MinIsWhite, MinIsBlack, Rgb, Palette, Mask, Separated, YCbCr,
    CieLab = 8, IccLab, ItuLab, LogL = 32844, LogLuv
  }
  internal enum SubFileKind { Unknown, ReducedImage = 1, Page }
  internal enum CellKind { None = 1, Halftone = 2, ErrorDiffuse }
  internal enum StripOffsetsKind { None = 1, Horizontal, FloatingPoint }
  internal enum ModelKind { UnsignedInt = 1, SignedInt, Float, Undefined, ComplexInt, ComplexFloat }
  internal enum ChromaKind { NoUnit = 1, Inch, Centimeter }
  /// <summary>
  /// SwapBytes is 1 by implicit numbering. Buffered and Mapped share 512, so a set 512 bit cannot
  /// tell them apart.
  /// </summary>
  [System.Flags]
  internal enum CodecFlags { None, SwapBytes, ReverseBits = 2, Tiled = 4, Planar = 256, Buffered = 512, Mapped = 512 }
}
