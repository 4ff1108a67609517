using System;
using System.Globalization;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
	/// <summary>
	/// Converter for a canton string.
	/// </summary>
	internal class CantonConverter : ConverterLogic.ConverterBase<object, string>
	{
		#region Variables

		/// <summary>The singleton instance of the canton converter.</summary>
		private static CantonConverter instance;

		#endregion

		#region Constructor

		/// <summary>Prevents a default instance of the <see cref="CantonConverter"/> class from being created.</summary>
		private CantonConverter()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the singleton instance of the canton converter.
		/// </summary>
		public static CantonConverter Instance => instance ?? (instance = new CantonConverter());

		#endregion

		#region Logic

		/// <summary>
		/// Converts the given string to a value.
		/// </summary>
		/// <param name="value">The string that should be converted to a value.</param>
		/// <returns>A value that represents the given string.</returns>
		protected override string DoConvert(string value)
			=> InternalConvert(value);

		/// <summary>
		/// Converts the given value to a value.
		/// </summary>
		/// <param name="value">The value that should be converted to a value.</param>
		/// <returns>A value that represents the given value.</returns>
		protected override string DoConvert(object value)
			=> InternalConvert(value);

		/// <summary>
		/// Internal logic for the convert methods.
		/// </summary>
		/// <param name="value">The given value.</param>
		/// <returns>The canton as string.</returns>
		private string InternalConvert(object value)
		{
			// Null throws here, while blank text throws the cast exception below, so callers can
			// tell a missing cell from an empty one.
			if (value == null)
			{
				Logger.Debug("Can not convert value to canton because it is null");
				throw new ArgumentNullException(nameof(value));
			}

			// A non-string cell value such as a number is taken as its ToString text and is not
			// otherwise checked against any list of cantons.
			var converted = value.ToString();

			if (string.IsNullOrWhiteSpace(converted))
			{
				Logger.DebugFormat("Can not convert value from '{0}' to type a canton string", value);
				throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value, typeof(string), "Canton string"));
			}

			// Any casing of "bund" is mapped to "CH". Every other non-blank text is returned
			// exactly as given, without trimming or changing case.
			if (string.Equals(converted, "bund", StringComparison.OrdinalIgnoreCase))
			{
				return "CH";
			}

			return converted;
		}

		#endregion
	}
}
