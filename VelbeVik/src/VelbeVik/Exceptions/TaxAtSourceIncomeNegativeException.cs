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
    public class TaxAtSourceIncomeNegativeException : VelbeVikException
	{
        #region Constructors
        /// <summary>
        /// Default constructor. No message provided.
        /// </summary>
        public TaxAtSourceIncomeNegativeException()
		{
		}

		/// <summary>
		/// Constructor that takes a mesage.
		/// </summary>
		public TaxAtSourceIncomeNegativeException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructor that takes a message and inner exception.
		/// </summary>
		public TaxAtSourceIncomeNegativeException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// The runtime serializer calls this constructor by signature when it rebuilds the
		/// exception. It must stay with this exact parameter list, and it may stay protected.
		/// </summary>
		protected TaxAtSourceIncomeNegativeException(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{

		}
		#endregion
    }
}
