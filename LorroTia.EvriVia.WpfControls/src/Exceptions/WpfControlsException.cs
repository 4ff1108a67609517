using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.WpfControls.Exceptions;

/// <summary>
/// Represents an exception that is thrown when an error occurs in the WpfControls library.
/// </summary>
[Serializable]
public class WpfControlsException : Exception
{
	/// <summary>
	/// Initializes a new instance of the <see cref="WpfControlsException" /> class.
	/// </summary>
	protected WpfControlsException()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="WpfControlsException" /> class with a specified error message.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	protected WpfControlsException(string message)
		: base(message)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="WpfControlsException" /> class with a specified error message and a reference to the inner exception that is the innerException of the current exception.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	/// <param name="innerException">The exception that is the innerException of the current exception.</param>
	protected WpfControlsException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="WpfControlsException" /> class.
	/// </summary>
	/// <param name="serializationInfo">The object that holds all the data during serialization.</param>
	/// <param name="streamingContext">Contextual data about the serialization stream.</param>
	protected WpfControlsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
		: base(serializationInfo, streamingContext)
	{
	}
}
