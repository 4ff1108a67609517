using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
    /// <summary>
	/// Localizer for <see cref="ProvisionOasiCalculationMethodType"/>
	/// </summary>
	public class OasiCalculationMethodTypeLocalizer : EnumLocalizer<ProvisionOasiCalculationMethodType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// Has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(ProvisionOasiCalculationMethodType value)
		{
			// Average, minimal and maximal income map to keys named for the simplified method.
			// Individual account and None use the plain method keys, so the resource names do not
			// follow the enum names one to one.
			switch (value)
			{
				case ProvisionOasiCalculationMethodType.IndividualAccount:
					return Resources.OasiCalculationMethodTypeIndividualAccount;
				case ProvisionOasiCalculationMethodType.AverageIncome:
					return Resources.OasiSimplifiedCalculationMethodTypeAverage;
				case ProvisionOasiCalculationMethodType.MinimalIncome:
					return Resources.OasiSimplifiedCalculationMethodTypeMin;
				case ProvisionOasiCalculationMethodType.MaximalIncome:
					return Resources.OasiSimplifiedCalculationMethodTypeMax;
				// None has its own display text instead of falling to the default case. An empty
				// method selection still shows a label.
				case ProvisionOasiCalculationMethodType.None:
					return Resources.OasiCalculationMethodTypeNone;
				case ProvisionOasiCalculationMethodType.Automatic:
					return Resources.OasiCalculationMethodTypeAutomatic;
				default:
                    // Only values outside the listed cases reach this point, and the caller gets
                    // null for them.
                    return null;
			}
		}
	}
}
