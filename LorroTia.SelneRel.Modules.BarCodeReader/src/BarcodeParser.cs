/*
 * Joins the pieces of a payload spread over several barcodes. Each scanned string holds data, then
 * the literal text \928, then a metadata tail whose characters 7 and 8 are a two-digit part index.
 * ExtractMetadata splits each string, and the (index, data) pairs go to BarcodeGrouper. The
 * grouped strings may then be trimmed at the front: first two characters when the first string
 * does not start with "PK", then an optional fixed-length additional header that is handed back
 * through the out parameter. The rest is turned into bytes and returned with every barcode's
 * metadata tail in input order.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
///     Part of the NN barcode type. Used to combine the zross strings of multiple barcodes to one zross string.
/// </summary>
internal static class BarcodeParser
{
    private const string SEPERATOR = "\\928";

    # region Fields

    private static readonly ILogger logger =
        LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    # endregion
    /// <summary>
    ///     Extracts application data from the barcode zross strings.
    /// </summary>
    public static BarcodeResult AssembleBarcodes(IList<string> zrossStringList)
    {
        string notNeeded;
        // Passing null skips the additional-header step, and the out value, always null here, is
        // discarded.
        return AssembleBarcodesWithHeader(zrossStringList, null, out notNeeded);
    }

    /// <summary>
    ///     Extracts application data from the barcode zross strings.
    /// </summary>
    public static BarcodeResult AssembleBarcodesWithHeader(IList<string> zrossStringList,
                                                           int? numberOfBytesForAdditionalHeader,
                                                           out string additionalHeader)
    {
        logger.Debug("Extracting all barcodes");
        var currentPackageInformation = new List<KeyValuePair<int, string>>();
        var externalBarcodesIds = new List<string>();
        foreach (string barcode in zrossStringList)
        {
            // One string with no separator or bad metadata aborts the whole call with
            // InvalidTaxBarcodeException.
            ExtractMetadata(barcode, out string zrossString, out int index,
                            out string externalBarcodeId);
            currentPackageInformation.Add(new KeyValuePair<int, string>(index, zrossString));
            externalBarcodesIds.Add(externalBarcodeId);
        }
        logger.DebugFormat("Extracted all {0} barcodes, now try to combine them",
                           currentPackageInformation.Count);
        IList<string> zrossStrings = BarcodeGrouper.GroupBarcodes(currentPackageInformation, 0);
        if (zrossStrings.Count > 0)
        {
            if (!zrossStrings[0]
                .StartsWith("PK", StringComparison.Ordinal)
            )
            {
                zrossStrings[0] = zrossStrings[0].Substring(2);
            }
        }
        var returnStrings = new List<string>();
        // With no grouped strings this branch is skipped, so additionalHeader is null even when a
        // header length was asked for.
        if (numberOfBytesForAdditionalHeader != null && zrossStrings.Count > 0)
        {
            // A first string of exactly the requested length passes and leaves an empty first
            // chunk.
            if (zrossStrings[0].Length < numberOfBytesForAdditionalHeader)
            {
                logger.ErrorFormat(
                    "Additonal header in first barcode cannot be read, the barcode has not enough data");
                throw new InvalidTaxBarcodeException(Resources.BarcodeInvalidHeaderMessage);
            }
            // For example, with length 4 and first string "ABCDrest", the header is "ABCD" and the
            // first chunk becomes "rest".
            additionalHeader = zrossStrings[0].Substring(0, (int) numberOfBytesForAdditionalHeader);
            zrossStrings[0] = zrossStrings[0].Substring((int) numberOfBytesForAdditionalHeader);
            returnStrings.AddRange(zrossStrings);
        }
        else
        {
            additionalHeader = null;
            returnStrings.AddRange(zrossStrings);
        }
        byte[] combinedBytes = BarcodeByteConverter.ListToBytes(returnStrings);
        // The count logged is the number of grouped strings, not the number of input barcodes.
        logger.DebugFormat("Extracted and combined all barcodes, found {0} barcodes", zrossStrings.Count);
        return new BarcodeResult(combinedBytes, externalBarcodesIds);
    }

    private static void ExtractMetadata(string rawBarcodeString, out string result, out int index,
                                        out string barcodeMetadata)
    {
        // Ordinal search finds the first occurrence. Everything before it is data, and the tail
        // from it onward, separator included, is metadata.
        int separatorIndex = rawBarcodeString.IndexOf(SEPERATOR, StringComparison.Ordinal);
        if (separatorIndex < 0)
        {
            logger.ErrorFormat("Found barcode without metadata.");
            throw new InvalidTaxBarcodeException(Resources.NoMetadataMessage);
        }
        result = rawBarcodeString.Substring(0, separatorIndex);
        var externalBarcodeId = rawBarcodeString.Substring(separatorIndex);
        // The tail starts with the four separator characters, so at least nine characters are
        // needed for Substring(7, 2). For example, "\928ABC05" gives "05".
        if (externalBarcodeId.Length < 9)
        {
            logger.ErrorFormat("Found barcode with invalid metadata. Metadata:'{0}'",
                               externalBarcodeId);
            throw new InvalidTaxBarcodeException(Resources.InvalidMetadataMessage);
        }
        var indexData = externalBarcodeId.Substring(7, 2);
        // TryParse uses the default integer style, so a leading space or sign is accepted: " 7"
        // gives 7. Unlike BarcodeAssembler, the parsed value is used without subtracting one.
        if (
            !int.TryParse(indexData, out index)
        )
        {
            logger.ErrorFormat(
                "Found barcode but cannot extract index. Indexdata:'{0}', Metadata:'{1}'", indexData,
                externalBarcodeId);
            throw new InvalidTaxBarcodeException(Resources.IndexNotFoundMessage);
        }
        logger.DebugFormat("Successfully extracted raw data from barcode. Index: {0}", index);
        barcodeMetadata = externalBarcodeId;
    }
}
