using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
    /// <summary>
	/// Localizer for <see cref="RiskBenefitBaseType"/>
	/// </summary>
	public class RiskBenefitBaseTypeLocalizer : EnumLocalizer<RiskBenefitBaseType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(RiskBenefitBaseType value)
		{
			// Salary and retirement capital are the only mapped bases. Any other enum value
			// returns null, so a new member needs a case added here to appear in reports.
			switch (value)
			{
				case RiskBenefitBaseType.Salary:
					return Resources.RiskBenefitBaseTypeSalary;
				case RiskBenefitBaseType.RetirementCapital:
					return Resources.RiskBenefitBaseTypeRetirementCapital;
                default:
                    return null;
			}
		}
	}
}
