using System;
using System.Globalization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting
{
	/// <summary>
	/// Shows a zero number as an empty cell and hands every other value to the column's converter.
	/// </summary>
	internal class ZeroAsEmptyConverter : IConverter
	{
		private readonly IConverter converter;

		public ZeroAsEmptyConverter(IConverter converter)
		{
			this.converter = converter;
		}

		public string Convert(object value)
		{
			if (value is IConvertible && !(value is string) && !(value is DateTime) && !(value is bool)
				&& System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) == 0)
			{
				return string.Empty;
			}

			return this.converter.Convert(value);
		}
	}
}
