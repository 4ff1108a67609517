using System;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping
{
	/// <summary>
	/// Contatins mapping helper methods.
	/// </summary>
	internal static class MappingHelper
	{
		/// <summary>
		/// Parses a value as nullable decimal.
		/// </summary>
		/// <param name="value">Value to parse</param>
		/// <returns>Decimal value or null</returns>
		public static decimal? ParseNullableDecimalValue(string value)
		{
			// Null and empty both mean "no value"; only non-empty strings go on to strict parsing.
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			return ParseDecimalValue(value);
		}

		/// <summary>
		/// Parses a value to decimal.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="defaultValue">Value to return if value cannot be parsed</param>
		/// <returns>Decimal value</returns>
		public static decimal ParseDecimalValue(string value, decimal? defaultValue = null)
		{
			decimal result;
			// NumberStyles.Number allows a "." decimal separator, "," group separators, a sign and
			// surrounding whitespace, e.g. "1,234.50" parses as 1234.50.
			if (!Decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
			{
				// Without a default, a malformed value is an error rather than silently becoming
				// zero.
				if (!defaultValue.HasValue)
				{
					throw new InvalidOperationException();
				}

				result = defaultValue.Value;
			}

			return result;
		}

		/// <summary>
		/// Converts decimal to string.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>String value</returns>
		public static string DecimalToString(decimal? value)
		{
			if (!value.HasValue)
			{
				// A null value is written as an empty string, which the nullable parsers read back
				// as null.
				return string.Empty;
			}

			// Invariant formatting keeps trailing zeros from the decimal's scale, e.g. 6.80m is
			// written as "6.80".
			return value.Value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses a value as nullable int.
		/// </summary>
		/// <param name="value">Value to parse</param>
		/// <returns>Int value or null</returns>
		public static int? ParseNullableIntValue(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			return ParseIntValue(value);
		}

		/// <summary>
		/// Parses a value to int.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="defaultValue">Value to return if value cannot be parsed</param>
		/// <returns>Int value</returns>
		public static int ParseIntValue(string value, int? defaultValue = null)
		{
			int result;
			// NumberStyles.Integer accepts a sign and whitespace but no separators, so "1,000"
			// fails.
			if (!Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				if (!defaultValue.HasValue)
				{
					throw new InvalidOperationException();
				}

				result = defaultValue.Value;
			}

			return result;
		}

		/// <summary>
		/// Converts int to string.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>String value</returns>
		public static string IntToString(int? value)
		{
			if (!value.HasValue)
			{
				return string.Empty;
			}

			return value.Value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses a value as nullable DateTime.
		/// </summary>
		/// <param name="value">Value to parse</param>
		/// <returns>DateTime value or null</returns>
		public static DateTime? ParseNullableDateTime(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			return ParseDateTime(value);
		}

		/// <summary>
		/// Parses a value to DateTime.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="defaultValue">Value to return if value cannot be parsed</param>
		/// <returns>DateTime value</returns>
		public static DateTime ParseDateTime(string value, DateTime? defaultValue = null)
		{
			DateTime result;
			// Any invariant-culture date form is accepted on read, while writing always uses
			// yyyy-MM-dd. A time part is dropped on write.
			if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			{
				if (!defaultValue.HasValue)
				{
					throw new InvalidOperationException();
				}

				result = defaultValue.Value;
			}

			return result;
		}

		/// <summary>
		/// Converts DateTime to string.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>String value</returns>
		public static string DateTimeToString(DateTime? value)
		{
			if (!value.HasValue)
			{
				return string.Empty;
			}

			// Only the date is written, e.g. 2020-01-31 14:00 becomes "2020-01-31".
			return value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses a value to bool.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="defaultValue">Value to return if value cannot be parsed</param>
		/// <returns>Bool value</returns>
		public static bool ParseBool(string value, bool? defaultValue = null)
		{
			bool result;
			// Booleans are stored as "0"/"1"; "true", "false" and empty are not accepted.
			if (string.Equals(value, "0", StringComparison.Ordinal))
			{
				result = false;
			}
			else if (string.Equals(value, "1", StringComparison.Ordinal))
			{
				result = true;
			}
			else
			{
				if (!defaultValue.HasValue)
				{
					throw new InvalidOperationException();
				}

				result = defaultValue.Value;
			}

			return result;
		}

		/// <summary>
		/// Converts bool to string.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>String value</returns>
		public static string BoolToString(bool value)
		{
			if (value)
			{
				return "1";
			}

			return "0";
		}
	}
}
