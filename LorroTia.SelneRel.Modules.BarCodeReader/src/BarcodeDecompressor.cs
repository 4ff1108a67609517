using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
/// A helper class for decompressing barcode data
/// </summary>
internal static class BarcodeDecompressor
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	/// <summary>
	/// Decompresses a deflate compressed byte array.
	/// </summary>
	/// <param name="rawData">The raw data in a byte array.</param>
	/// <param name="encoding">The encoding.</param>
	/// <returns>The unpacked string.</returns>
	public static String ExtractBarcodeText(byte[] rawData, Encoding encoding)
	{
		log.DebugFormat("Trying to extract barcode data");

		try
		{
			// Input is raw Deflate with no gzip or zlib header; a header would make decompression
			// fail and end up as the extraction exception.
			using (MemoryStream memoryStreamIn = new MemoryStream(rawData))
			using (MemoryStream memoryStreamOut = new MemoryStream())
			using (DeflateStream gzipStream = new DeflateStream(memoryStreamIn, CompressionMode.Decompress, true))
			{
				// The 81920-byte buffer matches the default CopyTo buffer size.
				gzipStream.CopyTo(memoryStreamOut, 81920);
				// Rewound so the reader starts at the decompressed text rather than at the end of
				// the stream.
				memoryStreamOut.Position = 0;
				// Byte-order mark detection is off, so the given encoding is always used.
				using (var reader = new StreamReader(memoryStreamOut, encoding, false, 81920, true))
				{
					return reader.ReadToEnd();
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure, including corrupt data or a null array, is reported as one extraction
			// error.
			log.Error("Cannot extract data from barcode", ex);

			throw new InvalidTaxBarcodeException(Resources.CannotExtractBarcodeMessage, ex);
		}
	}
}
