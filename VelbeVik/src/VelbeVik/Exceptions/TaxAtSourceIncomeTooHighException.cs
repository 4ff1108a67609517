using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace VelbeVik.Exceptions
{
	/// <summary>
	/// Exception thrown when trying to access the Income field within a TaxAtSourceData which has an 
	/// invalid value.
	/// </summary>
    [Serializable]
    public class TaxAtSourceIncomeTooHighException : VelbeVikException
	{
        #region Constructors
        /// <summary>
        /// Default constructor. No message provided.
        /// </summary>
        public TaxAtSourceIncomeTooHighException()
		{
		}

		/// <summary>
		/// Constructor that takes a mesage.
		/// </summary>
		public TaxAtSourceIncomeTooHighException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructor that takes a message and inner exception.
		/// </summary>
		public TaxAtSourceIncomeTooHighException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// The runtime serializer calls this constructor by signature when it rebuilds the
		/// exception. The class adds no fields of its own, so passing through to the base restores
		/// its whole state.
		/// </summary>
		protected TaxAtSourceIncomeTooHighException(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{

		}
		#endregion
    }
}
