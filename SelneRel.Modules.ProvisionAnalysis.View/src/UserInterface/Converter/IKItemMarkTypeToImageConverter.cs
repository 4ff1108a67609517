/*
 * Picks an icon from the shared Icons resources for each of the four handled IKItemMarkType
 * values; null or a non-mark input gives null, and ConvertBack is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
	public class IKItemMarkTypeToImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null input or one of another type gives null here rather than an exception.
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
						return Icons.IconPersonStateYouth;
						
					case IKItemMarkType.Single:
						return Icons.IconPersonStateSingle;
						
					case IKItemMarkType.InPartnership:
						return Icons.IconPersonStateInPartnership;
						
					case IKItemMarkType.Future:
						return Icons.IconPersonStateFuture;
				}
			}

			// An enum value outside the four cases above ends here with an exception, so a newly
			// added mark needs a matching case.
			throw new ArgumentOutOfRangeException();
		}

		[ExcludeFromCodeCoverage]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
