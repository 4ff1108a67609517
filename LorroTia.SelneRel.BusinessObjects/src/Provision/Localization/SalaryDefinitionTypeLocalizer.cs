using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
	/// <summary>
	/// Localizer for <see cref="SalaryDefinitionType"/>
	/// </summary>
	public class SalaryDefinitionTypeLocalizer : EnumLocalizer<SalaryDefinitionType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(SalaryDefinitionType value)
		{
			// There are six salary definitions, each with its own resource key named after the
			// enum member. Keep the cases in step with the enum, because a missing case produces
			// no error, only a null text.
			switch (value)
			{
				case SalaryDefinitionType.AccordingToLob:
					return Resources.SalaryDefinitionTypeAccordingToLob;
				case SalaryDefinitionType.IndividualSalaryLimit:
					return Resources.SalaryDefinitionTypeIndividualSalaryLimit;
				case SalaryDefinitionType.SalaryLimitAccidentInsuranceWithCoordinationDeduction:
					return Resources.SalaryDefinitionTypeSalaryLimitAccidentInsuranceWithCoordinationDeduction;
				case SalaryDefinitionType.WithoutCoordinationDeduction:
					return Resources.SalaryDefinitionTypeWithoutCoordinationDeduction;
				case SalaryDefinitionType.WithoutSalaryLimitWithCoordinationDeduction:
					return Resources.SalaryDefinitionTypeWithoutSalaryLimitWithCoordinationDeduction;
				case SalaryDefinitionType.WithoutSalaryLimitWithoutCoordinationDeduction:
					return Resources.SalaryDefinitionTypeWithoutSalaryLimitWithoutCoordinationDeduction;
				default:
                    // Values without a case return null, so reports and exports get no label for
                    // them.
                    return null;
			}
		}
	}
}
