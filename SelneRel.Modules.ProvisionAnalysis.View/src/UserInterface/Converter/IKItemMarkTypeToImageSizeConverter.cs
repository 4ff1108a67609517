/*
 * Gives the pixel size of a mark icon: Youth is drawn smaller than the other three handled marks.
 * A null or non-mark input gives null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
	public class IKItemMarkTypeToImageSizeConverter : IValueConverter
	{
		/// <summary>
		/// Youth icons use 15 against 20 for the rest.
		/// </summary>
		private const int IMAGE_SIZE_YOUTH = 15;
		private const int IMAGE_SIZE_NORMAL = 20;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			IKItemMarkType? markType = value as IKItemMarkType?;

			if (markType == null)
			{
				return null;
			}

			if (markType.HasValue)
			{
				switch (markType.Value)
				{
					// Only Youth gets the smaller size; Single, InPartnership and Future share the
					// normal one.
					case IKItemMarkType.Youth:
						return IMAGE_SIZE_YOUTH;
						
					case IKItemMarkType.Single:
					case IKItemMarkType.InPartnership:
					case IKItemMarkType.Future:
						return IMAGE_SIZE_NORMAL;
				}
			}

			// A mark value with no case ends here with an exception.
			throw new ArgumentOutOfRangeException();
		}

		[ExcludeFromCodeCoverage]
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
