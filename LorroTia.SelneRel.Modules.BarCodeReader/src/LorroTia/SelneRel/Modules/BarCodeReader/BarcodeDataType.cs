namespace LorroTia.SelneRel.Modules.BarCodeReader
{
	/// <summary>
	/// The kind of text the barcodes carry
	/// </summary>
	public enum BarcodeDataType
	{
		/// <summary>An XML document.</summary>
		Xml,

		/// <summary>The canton's own barcode file format.</summary>
		Barcode
	}
}
