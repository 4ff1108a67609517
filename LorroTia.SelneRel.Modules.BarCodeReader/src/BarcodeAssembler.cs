/*
 * Turns a list of scanned barcode strings into one byte payload. The first ten characters of each
 * string are a header, and the rest is that barcode's data. The header's ninth character, read as
 * a byte and reduced by one, gives the part index. The (index, data) pairs go to BarcodeGrouper,
 * and its returned strings are turned into bytes at one byte per character and joined in order.
 * The result carries those bytes together with every header, in input order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
///     Part of the B code. Used to combine the zross strings of multiple barcodes to one zross string.
/// </summary>
internal class BarcodeAssembler
{
    # region Fields

    private static readonly ILogger logger =
        LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private const int HEADER_LENGTH = 10;
    # endregion
    /// <summary>
    ///     Extracts application data from the barcode zross strings.
    /// </summary>
    public static BarcodeResult ReadBarcodes(IList<string> zrossStringList)
    {
        logger.Debug("Extracting all barcodes");
        var externalBarcodesIds = new Collection<string>();
        var currentPackageInformation = new List<KeyValuePair<int, string>>();
        foreach (string zrossString in zrossStringList)
        {
            // A string of exactly ten characters passes this check and contributes an empty data
            // part.
            if (zrossString.Length < HEADER_LENGTH)
            {
                logger.ErrorFormat("Invalid barcode, header cannot be read");
                throw new InvalidTaxBarcodeException(Resources.BarcodeInvalidHeaderMessage);
            }
            string metadata = zrossString.Substring(0, HEADER_LENGTH);
            // The character at position 8 is cast to a byte, so the index is zero-based. For
            // example, a header character with code 3 gives index 2.
            int packageIndex = BarcodeByteConverter.StringToBytes(metadata)[8] - 1;
            string zrossPart = zrossString.Substring(HEADER_LENGTH);
            currentPackageInformation.Add(new KeyValuePair<int, string>(packageIndex, zrossPart));
            // The whole ten-character header is kept as the barcode's id, not only the index byte.
            externalBarcodesIds.Add(metadata);
        }
        logger.DebugFormat("Extracted all {0} barcodes, now try to combine them",
                           currentPackageInformation.Count);
        IList<string> sortedList = BarcodeGrouper.GroupBarcodes(currentPackageInformation, 0);
        logger.DebugFormat("Extracted and combined all barcodes, found {0} barcodes", sortedList.Count);
        byte[] combinedBytes = BarcodeByteConverter.ListToBytes(sortedList);
        return new BarcodeResult(combinedBytes, externalBarcodesIds);
    }
}
