using System;

/// <summary>
/// The barcode symbologies a canton reader searches for
/// </summary>
[Flags]
internal enum BarcodeFormats
{
	None = 0,
	Aztec = 1,
	Pdf417 = 2
}
