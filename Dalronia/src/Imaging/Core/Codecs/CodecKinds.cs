/*
 * Enumerations for the image codecs. They cover message codes numbered in declaration order, JPEG
 * marker byte values, and several small mode and state lists numbered from zero.
 */
namespace Imaging.Core.Codecs
{
  internal enum ScanlineMode { Unknown, Fax, Lzw, Centimeters }
  internal enum TagCode
  {
    /// <summary>
    /// Codes run from 0 in declaration order, so inserting a name shifts every later number.
    /// LastMessageCode's value equals the number of codes declared before it.
    /// </summary>
    NoMessage, ArithmeticNotImplemented, BadBufferMode, BadComponentId, BadDctCoefficient, BadDctSize, BadHuffmanTable, BadInputColorSpace, BadJpegColorSpace, BadLength, BadMcuSize, BadPrecision, BadProgression, BadProgressionScript, BadSampling,
    BadScanScript, BadState, BadVirtualAccess, BufferSize, CannotSuspend, Ccir601NotImplemented, ComponentCount, ConversionNotImplemented, DhtIndex, DqtIndex, EmptyImage,
    EoiExpected, FileRead, FileWrite, FractionalSampleNotImplemented, HuffmanCodeLengthOverflow, HuffmanMissingCode, ImageTooBig, InputEmpty, InputEof, MismatchedQuantTable, MissingData,
    ModeChange, NotImplemented, NotCompiled, NoHuffmanTable, NoImage, NoQuantTable, NoSoi, OutOfMemory, QuantComponents, QuantFewColors, QuantManyColors, SofDuplicate,
    SofNoSos, SofUnsupported, SoiDuplicate, SosNoSof, TooLittleData, UnknownMarker, WidthOverflow, Trace16BitTables, TraceAdobe, TraceApp0, TraceApp14, TraceDht,
    TraceDqt, TraceDri, TraceEoi, TraceHuffmanBits, TraceJfif, TraceJfifBadThumbnailSize, TraceJfifExtension, TraceJfifThumbnail, TraceMiscMarker, TraceParameterlessMarker, TraceQuantValues,
    TraceQuant3Colors, TraceQuantColors, TraceQuantSelected, TraceRecoveryAction, TraceRst, TraceSmoothNotImplemented, TraceSof, TraceSofComponent, TraceSoi, TraceSos,
    TraceSosComponent, TraceSosParameters, TraceThumbJpeg, TraceThumbPalette, TraceThumbRgb, TraceUnknownIds, WarningAdobeTransform, WarningBogusProgression, WarningExtraneousData, WarningHitMarker, WarningHuffmanBadCode,
    WarningJfifMajor, WarningJpegEof, WarningMustResync, WarningNotSequential, WarningTooMuchData, LastMessageCode
  }
  internal enum ExtendedTag
  {
    /// <summary>
    /// The numbers are the JPEG marker bytes that follow 0xFF: Sof0 is 192 (0xC0), Sof3 195, Sof5
    /// 197, Sof15 207. Sof4, Sof8 and Sof12 (196, 200, 204) are Dht, Jpg and Dac instead.
    /// </summary>
    Sof0 = 192, Sof1, Sof2, Sof3, Sof5 = 197, Sof6, Sof7, Jpg = 200, Sof9 = 201, Sof10, Sof11, Sof13 = 205, Sof14, Sof15,
    Dht = 196, Dac = 204, Rst0 = 208, Rst1, Rst2, Rst3, Rst4, Rst5, Rst6, Rst7,
    /// <summary>
    /// Soi gets no number of its own; it continues from Rst7 (215), giving Soi 216, Eoi 217, Sos
    /// 218 and App0 224. Moving these lines away from Rst7 would change every value.
    /// </summary>
    Soi, Eoi, Sos, Dqt, Dnl, Dri, Dhp, Exp,
    App0, App1, App2, App3, App4, App5, App6, App7, App8, App9, App10, App11, App12, App13, App14, App15,
    /// <summary>
    /// Com follows Jpg13 as 254 and Tem is 1. Error, 256, lies outside the byte range, so it cannot
    /// equal a marker read from the data.
    /// </summary>
    Jpg0, Jpg13 = 253, Com, Tem = 1, Error = 256
  }
  internal enum StripKind { Unknown, Grayscale, Rgb, YCbCr, Cmyk, Ycck }
  internal enum ByteOrder { Idle, Started, HeaderRead, Scanning, Buffered, RawData, Finished }
  internal enum Predictor { IntegerSlow, IntegerFast, Float }
  internal enum Orientation { None, Ordered, FloydSteinberg }
}
