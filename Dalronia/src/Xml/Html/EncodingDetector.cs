using System.Text;

namespace Dalronia.Xml.Html {
  /// <summary>
  /// Finds the encoding of an HTML stream from the byte order mark at its start, as the HTML
  /// stream reader asks for it (written from that caller; the project lacked it).
  /// </summary>
  internal static class EncodingDetector {
    /// <summary>
    /// Looks at the first four bytes. Returns the encoding its byte order mark names, and in
    /// <paramref name="dataStart"/> the index of the first byte after the mark; without a mark
    /// it returns null and 0.
    /// </summary>
    public static Encoding DetectEncoding(byte[] header, out int dataStart) {
      if (header[0] == 0xFF && header[1] == 0xFE && header[2] == 0 && header[3] == 0) {
        dataStart = 4;
        return new UTF32Encoding(false, true);
      }
      if (header[0] == 0 && header[1] == 0 && header[2] == 0xFE && header[3] == 0xFF) {
        dataStart = 4;
        return new UTF32Encoding(true, true);
      }
      if (header[0] == 0xEF && header[1] == 0xBB && header[2] == 0xBF) {
        dataStart = 3;
        return new UTF8Encoding(true);
      }
      if (header[0] == 0xFF && header[1] == 0xFE) {
        dataStart = 2;
        return new UnicodeEncoding(false, true);
      }
      if (header[0] == 0xFE && header[1] == 0xFF) {
        dataStart = 2;
        return new UnicodeEncoding(true, true);
      }
      dataStart = 0;
      return null;
    }
  }
}
