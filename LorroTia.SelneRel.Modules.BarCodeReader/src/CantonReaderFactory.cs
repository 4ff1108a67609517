using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// A factory to create the appropriate barcode reader for the given canton
/// </summary>
internal class CantonReaderFactory
{
	/// <summary>
	/// Points to the correct barcode reader based on the canton
	/// </summary>
	/// <param name="canton">The canton.</param>
	/// <returns>
	/// The barcode reader
	/// </returns>
	public static BarcodeReaderBase CreateReader(CantonType canton)
	{
		// Cantons not listed here get null, which the caller reports as not supported.
		switch (canton)
		{
			case CantonType.AG:
				return new DefaultCantonReader();
			case CantonType.BE:
				return new StandardCantonReader();
			case CantonType.GE:
				return new CompactCantonReader();
			case CantonType.LU:
				return new ExtendedCantonReader();
			case CantonType.SO:
				return new FinalCantonReader();
			case CantonType.VD:
				return new LateCantonReader();
			case CantonType.ZH:
				return new LatestCantonReader();
			default:
				return null;
		}
	}
}
