/*
 * Turns an IKItemMarkType into a background brush for bindings, with one fixed colour for each of
 * the four handled marks; an input that is not a mark gives null and ConvertBack is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
	public class IKItemMarkTypeToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The "as" cast gives null for a null input or one of another type, so those bindings
			// get null instead of an exception.
			IKItemMarkType? markType = value as IKItemMarkType?;

			if (markType == null)
			{
				return null;
			}

			if (markType.HasValue)
			{
				switch (markType.Value)
				{
					case IKItemMarkType.Youth:
						// Custom RGB brushes are created anew on each call, while InPartnership
						// returns the shared Brushes.Blue.
						return new SolidColorBrush(Color.FromRgb(226, 229, 229));
						
					case IKItemMarkType.Single:
						return new SolidColorBrush(Color.FromRgb(170, 187, 205));
						
					case IKItemMarkType.InPartnership:
						return Brushes.Blue;
						
					case IKItemMarkType.Future:
						return new SolidColorBrush(Color.FromRgb(62, 155, 213));
				}
			}

			// Reached for a mark value that none of the four cases lists.
			throw new ArgumentOutOfRangeException();
		}

		[ExcludeFromCodeCoverage]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
