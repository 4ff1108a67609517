/*
 * Maps a boolean to a brush for WPF bindings: false gives hot pink and true gives dodger blue.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
	public class BooleanToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing throws if value is null or is not a bool.
			if ((bool)value == false)
			{
				return Brushes.HotPink;
			}

			return Brushes.DodgerBlue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Compares references, so it is true only for the shared Brushes.Green instance.
			return value == Brushes.Green;
		}
	}
}
