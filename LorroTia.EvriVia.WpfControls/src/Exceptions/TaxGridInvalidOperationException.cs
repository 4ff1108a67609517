using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.WpfControls.Exceptions;

/// <summary>
/// Represents an exception that is thrown when an invalid operation is performed on a tax grid.
/// </summary>
[Serializable]
public class TaxGridInvalidOperationException : WpfControlsException
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TaxGridInvalidOperationException" /> class.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	internal TaxGridInvalidOperationException(string message)
		: base(message)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TaxGridInvalidOperationException" /> class.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	/// <param name="innerException">The exception that is the innerException of the current exception.</param>
	internal TaxGridInvalidOperationException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TaxGridInvalidOperationException" /> class.
	/// </summary>
	/// <param name="serializationInfo">The object that holds all the data during serialization.</param>
	/// <param name="streamingContext">Contextual data about the serialization stream.</param>
	internal TaxGridInvalidOperationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
		: base(serializationInfo, streamingContext)
	{
	}
}
