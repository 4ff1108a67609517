/*
 * Serializable base exception, derived from ApplicationException, whose four constructors only
 * forward to the base; CompressionDataException derives from it.
 */
namespace Toolkit.Support 
{
	#region Service classes

	[System.Serializable]
	class CompressionException: System.ApplicationException 
	{
		public CompressionException() : base() {}
		public CompressionException(string message) : base(message) {}
		public CompressionException(string message, System.Exception exception) : base(message, exception) {}
		protected CompressionException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
	#endregion
}
