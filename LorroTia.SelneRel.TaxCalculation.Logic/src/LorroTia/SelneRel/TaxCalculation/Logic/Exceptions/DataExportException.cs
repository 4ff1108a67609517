namespace LorroTia.SelneRel.TaxCalculation.Logic.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Exception class for errors during a data export.
	/// </summary>
	[Serializable]
	public class DataExportException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataExportException" /> class.
		/// </summary>
		public DataExportException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataExportException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public DataExportException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataExportException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public DataExportException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataExportException" /> class.
		/// </summary>
		/// <param name="serializationInfo">Data for serialization.</param>
		/// <param name="streamingContext">Context for serialization.</param>
		protected DataExportException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}
}
