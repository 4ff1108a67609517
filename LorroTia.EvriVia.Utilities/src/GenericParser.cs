/*
 * Parses a string into an int or a Guid, picked by the generic type argument, and reports a bad
 * string through a false result. Any other requested type is logged as an error and throws.
 */
namespace LorroTia.EvriVia.Utilities
{
	#region Usings

	using System;
	using System.Globalization;

	using LorroTia.EvriVia.Logging;
	using LorroTia.EvriVia.Utilities.Exceptions;
	using LorroTia.EvriVia.Utilities.Properties;

	#endregion

	public static class GenericParser
	{
		#region Static Fields

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(GenericParser));

		#endregion

		#region Public Static Methods and Operators

		public static bool TryParse<T>(string valueString, out T value)
		{
			// Makes sure the out value is default(T), for example 0 for int, whenever false is
			// returned.
			value = default(T);

			var valueType = typeof(T);
			if (valueType == typeof(int))
			{
				int valueInt;
				if (int.TryParse(valueString, out valueInt))
				{
					// ChangeType boxes the parsed int and converts it back to T, because an int
					// cannot be cast to an open T directly.
					value = (T)Convert.ChangeType(valueInt, typeof(T), CultureInfo.InvariantCulture);
					return true;
				}
				return false;
			}
			if (valueType == typeof(Guid))
			{
				Guid valueGuid;
				if (Guid.TryParse(valueString, out valueGuid))
				{
					value = (T)Convert.ChangeType(valueGuid, typeof(T), CultureInfo.InvariantCulture);
					return true;
				}
				return false;
			}

			// A call such as TryParse<long> reaches here and throws instead of returning false.
			Logger.ErrorFormat("Conversion of type '{0}' is not implemented.", typeof(T).Name);
			throw new UniversalParseException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextParseTypeNotImplemented, valueType.Name));
		}

		#endregion
	}
}
