namespace LorroTia.EvriVia.Utilities
{
	using System;
	using System.Text;

	using LorroTia.EvriVia.Logging;

	/// <summary>
	/// Looks up text encodings by name without throwing on unknown or empty names.
	/// </summary>
	public static class EncodingUtil
	{
		#region Static Fields
		
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(EncodingUtil));
		
		#endregion Static Fields

		#region Public Static Methods and Operators

		/// <summary>
		/// Try to get the named encoding.
		/// </summary>
		/// <param name="value">
		/// The encoding name, such as System.Text.Encoding.ASCII.BodyName,  System.Text.Encoding.GetEncoding("iso-8859-1").WebName, or  "us-ascii".
		/// </param>
		/// <param name="encoding">
		/// The corresponding encoding; null is returned if the parsing was unsuccesful.
		/// </param>
		/// <returns>
		/// True if encoding name was correctly converted, false otherwise
		/// </returns>
		public static bool TryGetEncoding(string value, out Encoding encoding)
		{
			//We do not want a null argument exception, just log the error and go on
			if (string.IsNullOrEmpty(value))
			{
				// Null and empty names are both reported here and yield false with a null
				// encoding, never an exception.
				Logger.Error("Could not get the encoding (value is null)");
				encoding = null;
				return false;
			}

			try
			{
				// Only ArgumentException is caught, which is what an unknown name raises; any
				// other exception still propagates.
				encoding = Encoding.GetEncoding(value);
			}
			catch (ArgumentException ae)
			{
				Logger.ErrorDumpObject("Could not get the encoding", value, ae);
				encoding = null;
				return false;
			}

			return true;
		}

		#endregion
	}
}
