namespace LorroTia.SelneRel.Modules.BarCodeReader.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Exception which is thrown if there is no barcode reader for the canton
	/// </summary>
	[Serializable]
	public class TaxBarcodeCantonNotImplementedException : NotImplementedException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaxBarcodeCantonNotImplementedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public TaxBarcodeCantonNotImplementedException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaxBarcodeCantonNotImplementedException"/> class.
		/// </summary>
		/// <param name="info">Object that contains serialized information about the exception being thrown.</param>
		/// <param name="context">Contextual information about the source or destination.</param>
		protected TaxBarcodeCantonNotImplementedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
