namespace LorroTia.SelneRel.Modules.BarCodeReader.Exceptions
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;

	using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

	/// <summary>
	/// Exception which is thrown if the barcodes has invalid data inside
	/// </summary>
	[Serializable]
	public class InvalidTaxBarcodeException : IOException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTaxBarcodeException"/> class.
		/// </summary>
		public InvalidTaxBarcodeException()
			: base(Resources.TaxFileMissingMessage)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTaxBarcodeException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public InvalidTaxBarcodeException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTaxBarcodeException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerEx">The inner ex.</param>
		public InvalidTaxBarcodeException(String message, Exception innerEx)
			: base(message, innerEx)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTaxBarcodeException"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="contentLength">Length of the content.</param>
		/// <param name="headerLength">Length of the header.</param>
		[Obsolete("Will be removed in the future")]
		public InvalidTaxBarcodeException(String data, Int32 contentLength, Int32 headerLength)
			: base(String.Format(CultureInfo.CurrentCulture, "Data not correct size Data: {0}, ContentLength: {1}, HeaderLength: {2}", data, contentLength, headerLength))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidTaxBarcodeException"/> class.
		/// </summary>
		/// <param name="info">Object that contains serialized information about the exception being thrown.</param>
		/// <param name="context">Contextual information about the source or destination.</param>
		protected InvalidTaxBarcodeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
