/*
 * Unpacks the combined barcode bytes as a ZIP archive held in memory, reads its one entry fully
 * and decodes it as UTF-8 text. Every failure on the way is logged and rethrown as
 * InvalidTaxBarcodeException with the original as inner exception. Such failures include null
 * input, a malformed archive, or an archive with zero or several entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
///     Part of the B code. Used to get the zipped data from bytes array.
/// </summary>
internal class BarcodeExtractor
{
    /// <summary>
    ///     Extracts the data out of zipped byte array data.
    /// </summary>
    public static string ExtractBarcodeText(byte[] zipedBytes)
    {
        byte[] buffer;
        string result;
        logger.DebugFormat("Trying to extract barcode data");
        try
        {
            using (var memoryStream = new MemoryStream(zipedBytes))
            using (var zipArchive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
            {
                // SingleOrDefault returns null for an empty archive but throws
                // InvalidOperationException for more than one entry. The catch below wraps that
                // exception too.
                ZipArchiveEntry zipFile = zipArchive.Entries.SingleOrDefault();
                if (zipFile == null)
                {
                    logger.ErrorFormat("Cannot read data in barcode, no file is in the archive");
                    // This throw happens inside the try, so the handler below catches it and
                    // rethrows it wrapped with the CannotExtractBarcode message.
                    throw new InvalidTaxBarcodeException(Resources.TaxFileMissingMessage);
                }
                using (Stream stream = zipFile.Open())
                using (var bufferedStream = new BufferedStream(stream))
                using (var memoryStream2 = new MemoryStream())
                {
                    // The entry is copied fully into memory while the archive is still open,
                    // because the entry stream is unusable once the archive is disposed.
                    bufferedStream.CopyTo(memoryStream2);
                    buffer = memoryStream2.ToArray();
                }
            }
            result = Encoding.UTF8.GetString(buffer);
        }
        catch (Exception ex)
        {
            logger.Error("Cannot extract data from barcode", ex);
            throw new InvalidTaxBarcodeException(Resources.CannotExtractBarcodeMessage, ex);
        }
        return result;
    }

    # region Fields

    private static readonly ILogger logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    # endregion
}
