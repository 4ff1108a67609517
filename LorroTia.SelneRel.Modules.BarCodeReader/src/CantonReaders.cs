using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
/// Reader for AG: PDF417 parts with a ten-char header, holding a zipped XML file
/// </summary>
internal class DefaultCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeAssembler.ReadBarcodes(rawBarcodeDatas);
		return new BarcodeData(null, BarcodeDataType.Xml, BarcodeExtractor.ExtractBarcodeText(result.Data));
	}
}

/// <summary>
/// Reader for BE: PDF417 parts with a 34-char header, holding the deflated barcode file in Latin-1
/// </summary>
internal class StandardCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeSetParser.ParseBarcodeSet(rawBarcodeDatas);
		return new BarcodeData(null, BarcodeDataType.Barcode, BarcodeDecompressor.ExtractBarcodeText(result.Data, Encoding.GetEncoding("ISO-8859-1")));
	}
}

/// <summary>
/// Reader for GE: Aztec or PDF417 parts with a ten-char header, holding deflated UTF-8 XML
/// </summary>
internal class CompactCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Aztec | BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeAssembler.ReadBarcodes(rawBarcodeDatas);
		return new BarcodeData(null, BarcodeDataType.Xml, BarcodeDecompressor.ExtractBarcodeText(result.Data, Encoding.UTF8));
	}
}

/// <summary>
/// Reader for LU: PDF417 parts with a 34-char header, holding either ScanTax XML or the barcode file
/// </summary>
internal class ExtendedCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeSetParser.ParseBarcodeSet(rawBarcodeDatas);
		String text = BarcodeDecompressor.ExtractBarcodeText(result.Data, Encoding.GetEncoding("ISO-8859-1"));
		BarcodeDataType dataType = text.TrimStart().StartsWith("<", StringComparison.Ordinal) ? BarcodeDataType.Xml : BarcodeDataType.Barcode;
		return new BarcodeData(null, dataType, text);
	}
}

/// <summary>
/// Reader for SO: PDF417 parts with a 34-char header, holding the deflated barcode file in Latin-1
/// </summary>
internal class FinalCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeSetParser.ParseBarcodeSet(rawBarcodeDatas);
		return new BarcodeData(null, BarcodeDataType.Barcode, BarcodeDecompressor.ExtractBarcodeText(result.Data, Encoding.GetEncoding("ISO-8859-1")));
	}
}

/// <summary>
/// Reader for VD: PDF417 parts with a \928 metadata block, holding the zipped VaudTax XML file
/// </summary>
internal class LateCantonReader : BarcodeReaderBase
{
	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		BarcodeResult result = BarcodeParser.AssembleBarcodes(rawBarcodeDatas);
		return new BarcodeData(null, BarcodeDataType.Xml, BarcodeExtractor.ExtractBarcodeText(result.Data));
	}
}

/// <summary>
/// Reader for ZH: PDF417 parts with a \928 metadata block; the first part carries the four-digit tax
/// year before the zipped eCH-0119 XML file
/// </summary>
internal class LatestCantonReader : BarcodeReaderBase
{
	private const Int32 TaxYearLength = 4;

	protected override BarcodeFormats GetBarCodeType()
	{
		return BarcodeFormats.Pdf417;
	}

	protected override BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas)
	{
		String taxYearHeader;
		BarcodeResult result = BarcodeParser.AssembleBarcodesWithHeader(rawBarcodeDatas, TaxYearLength, out taxYearHeader);
		Int32 taxYear;
		if (!Int32.TryParse(taxYearHeader, NumberStyles.None, CultureInfo.InvariantCulture, out taxYear))
		{
			throw new InvalidTaxBarcodeException(Resources.BarcodeInvalidHeaderMessage);
		}

		return new BarcodeData(taxYear, BarcodeDataType.Xml, BarcodeExtractor.ExtractBarcodeText(result.Data));
	}
}
