/*
 * Serializable subclass of CompressionException that adds no state; its constructors forward
 * everything to the base, so it is told apart only by type.
 */
namespace Toolkit.Support.Compression 
{
	[System.Serializable]
	class CompressionDataException: CompressionException 
	{
		public CompressionDataException() : base() {}
		public CompressionDataException(string message) : base(message) {}
		public CompressionDataException(string message, System.Exception exception) : base(message, exception) {}
		protected CompressionDataException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
}
