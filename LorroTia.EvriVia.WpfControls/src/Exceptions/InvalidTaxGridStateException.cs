using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.WpfControls.Exceptions;

/// <summary>
/// Represents an exception that is thrown when an invalid tax grid state occurs.
/// </summary>
[Serializable]
public class InvalidTaxGridStateException : WpfControlsException
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InvalidTaxGridStateException" /> class.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	internal InvalidTaxGridStateException(string message)
		: base(message)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="InvalidTaxGridStateException" /> class.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	/// <param name="innerException">The exception that is the innerException of the current exception.</param>
	internal InvalidTaxGridStateException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="InvalidTaxGridStateException" /> class.
	/// </summary>
	/// <param name="serializationInfo">The object that holds all the data during serialization.</param>
	/// <param name="streamingContext">Contextual data about the serialization stream.</param>
	internal InvalidTaxGridStateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
		: base(serializationInfo, streamingContext)
	{
	}
}
