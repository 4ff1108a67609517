/*
 * Supplies the localized tooltip text for each of the four handled IKItemMarkType values, taken
 * from the module's resource strings. A null or non-mark input gives null, and an unlisted mark
 * throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

	public class IKItemMarkTypeToTooltipConverter : IValueConverter
	{
		/// <summary>
		/// The culture argument is not used, so the strings follow the culture lookup of the
		/// resource class itself.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything that is not an IKItemMarkType, including null, becomes null here and is
			// returned as no tooltip.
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
						return Resources.FirstPillarIKItemTypeYouthTooltip;
						
					case IKItemMarkType.Single:
						return Resources.FirstPillarIKItemTypeSingleTooltip;
						
					case IKItemMarkType.InPartnership:
						return Resources.FirstPillarIKItemTypeInPartnershipTooltip;
						
					case IKItemMarkType.Future:
						return Resources.FirstPillarIKItemTypeFutureTooltip;
				}
			}

			// Reached for a mark value with no case above, so a new mark needs its own tooltip
			// string and case.
			throw new ArgumentOutOfRangeException();
		}

		[ExcludeFromCodeCoverage]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
