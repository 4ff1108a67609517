using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
/// A class for parsing the raw data of a set of barcodes
/// </summary>
internal class BarcodeSetParser
{
	/// <summary>
	/// Every barcode begins with a 34-character header: a two-digit index at 0 and a three-digit
	/// data length at 31 to 33.
	/// </summary>
	private const Int32 MetadataLength = 34;

	private const Int32 MetadataDataLengthStartIndex = 31;

	private const Int32 MetaDataLengthLength = 3;

	private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	/// <summary>
	/// Extracts the barcode data.
	/// </summary>
	/// <param name="rawBarcodeDatas">The raw barcode datas.</param>
	/// <returns>The barcode result</returns>
	public static BarcodeResult ParseBarcodeSet(IList<String> rawBarcodeDatas)
	{
		log.Debug("Extracting all barcodes");
		// Split the extracted raw data into a list of string each holding some index data and barcode content
		List<KeyValuePair<Int32, String>> unsortedBarcodes = new List<KeyValuePair<Int32, String>>();
		Collection<String> unsortedCodes = new Collection<String>();
		foreach (String barcodeData in rawBarcodeDatas)
		{
			String data;
			Int32 sortOrder;
			String code;
			Extract(barcodeData, out data, out sortOrder, out code);

			// The parsed index is the sort key used to put barcodes that were scanned out of order
			// back in sequence.
			unsortedBarcodes.Add(new KeyValuePair<Int32, String>(sortOrder, data));

			// The 34-character headers are kept in scan order, not sorted.
			unsortedCodes.Add(code);
		}

		log.DebugFormat("Extracted all {0} barcodes, now try to combine them", unsortedBarcodes.Count);

		// Combine the barcodes
		List<String> allData = BarcodeGrouper.GroupBarcodes(unsortedBarcodes, 1);

		// Cut off the first two characters of the combined data
		if (allData.Count > 0)
		{
			// Only the first combined chunk loses its leading two characters; this throws if that
			// chunk is shorter than two.
			allData[0] = allData[0].Substring(2);
		}

		byte[] array = BarcodeByteConverter.ListToBytes(allData);

		log.DebugFormat("Extracted and combined all barcodes, found {0} barcodes", allData.Count);

		return new BarcodeResult(array, unsortedCodes);
	}

	/// <summary>
	/// Extracts the raw data from the barcode string
	/// </summary>
	/// <param name="barCodeData">The raw barcode data</param>
	/// <param name="extractedData">The extracted data</param>
	/// <param name="sortOrder">The expected sort order</param>
	/// <param name="sortedData">The sorted data</param>
	private static void Extract(String barCodeData, out String extractedData, out Int32 sortOrder, out String sortedData)
	{
		// Shorter strings cannot hold the full header.
		if (barCodeData.Length < 34)
		{
			log.ErrorFormat("Found barcode without metadata.");
			throw new InvalidTaxBarcodeException(Resources.NoMetadataMessage);
		}

		// get the index and the length - the index is used to order the barcodes
		sortedData = barCodeData.Substring(0, 34);
		String indexString = sortedData.Substring(0, 2);

		// The index must parse as an Int32, e.g. "03" gives 3; an index that does not parse
		// throws.
		if (!Int32.TryParse(indexString, out sortOrder))
		{
			log.ErrorFormat("Found barcode but cannot extract index. Indexdata:'{0}', Metadata:'{1}'", indexString, sortedData);
			throw new InvalidTaxBarcodeException(Resources.IndexNotFoundMessage);
		}

		// Example: header characters "120" give a data length of 120 characters read after the
		// header.
		String dataLengthString = sortedData.Substring(31, 3);
		Int32 dataLength;
		if (!Int32.TryParse(dataLengthString, out dataLength) || dataLength < 0 || dataLength > barCodeData.Length - 34)
		{
			log.ErrorFormat("Found barcode but cannot determine data length. Indexdata:'{0}', Metadata:'{1}'", dataLengthString, sortedData);
			throw new InvalidTaxBarcodeException(Resources.BarcodeInvalidHeaderMessage);
		}

		// the second parameter is the length of the content which we want to extract
		extractedData = barCodeData.Substring(34, dataLength);
		log.DebugFormat("Successfully extracted raw data from barcode. Index: {0}", sortOrder);
	}
}
