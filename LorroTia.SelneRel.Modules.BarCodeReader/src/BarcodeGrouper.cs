using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
/// Puts the parts of a set of barcodes in the order of their indexes
/// </summary>
internal static class BarcodeGrouper
{
	/// <summary>
	/// Orders the parts by index; the indexes must run without gap or repeat from the first index.
	/// </summary>
	/// <param name="barcodes">The parts with their indexes.</param>
	/// <param name="firstIndex">The index of the first part.</param>
	/// <returns>The parts in order</returns>
	public static List<String> GroupBarcodes(IList<KeyValuePair<Int32, String>> barcodes, Int32 firstIndex)
	{
		List<KeyValuePair<Int32, String>> sorted = barcodes.OrderBy(b => b.Key).ToList();
		for (Int32 i = 0; i < sorted.Count; i++)
		{
			// A repeated index means parts of two sets were scanned together.
			if (i > 0 && sorted[i].Key == sorted[i - 1].Key)
			{
				throw new InvalidTaxBarcodeException(Resources.BarcodeInvalidMessage);
			}

			if (sorted[i].Key != firstIndex + i)
			{
				throw new InvalidTaxBarcodeException(Resources.BarcodeMissingMessage);
			}
		}

		return sorted.Select(b => b.Value).ToList();
	}
}
