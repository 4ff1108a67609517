namespace LorroTia.SelneRel.TaxCalculation.Logic.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	using LorroTia.SelneRel.Exceptions;

	/// <summary>
	/// Exception class for ProgressionIA logic layer results.
	/// </summary>
	[Serializable]
	internal class ProgressionException : SelneRelException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressionException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public ProgressionException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressionException" /> class.
		/// </summary>
		/// <param name="serializationInfo">Data for serialization.</param>
		/// <param name="streamingContext">Context for serialization.</param>
		protected ProgressionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}
}
