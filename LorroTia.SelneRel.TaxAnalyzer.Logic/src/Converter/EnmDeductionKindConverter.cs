using System;
using System.Globalization;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
	/// <summary>
	/// Converter for EnmDeductionKind values.
	/// </summary>
	internal class EnmDeductionKindConverter : ConverterLogic.ConverterBase<EnmDeductionKind, EnmDeductionKind>
	{
		#region Variables

		/// <summary>The singleton instance of the EnmDeductionKind converter.</summary>
		private static EnmDeductionKindConverter instance;

		#endregion

		#region Constructor

		/// <summary>Prevents a default instance of the <see cref="EnmDeductionKindConverter"/> class from being created.</summary>
		private EnmDeductionKindConverter()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the singleton instance of the EnmDeductionKind converter.
		/// </summary>
		public static EnmDeductionKindConverter Instance => instance ?? (instance = new EnmDeductionKindConverter());

		#endregion

		#region Logic

		/// <summary>
		/// Converts the given string to a value.
		/// </summary>
		/// <param name="value">The string that should be converted to a value.</param>
		/// <returns>A value that represents the given string.</returns>
		protected override EnmDeductionKind DoConvert(string value)
		{
			// Member names must match in exact case. Numeric text is accepted even if no member
			// has that value.
			if (!Enum.TryParse(value, out EnmDeductionKind result))
			{
				Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(EnmDeductionKind));
				throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextCannotConvertValueFromToType, value ?? string.Empty, typeof(string), typeof(EnmDeductionKind)));
			}

			Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
			return result;
		}

		#endregion
	}
}
