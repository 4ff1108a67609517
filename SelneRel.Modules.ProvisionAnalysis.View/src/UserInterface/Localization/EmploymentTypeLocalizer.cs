/*
 * Localizes EmploymentType values for display by mapping each of its five listed members to a
 * string from the module's resources.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

	public class EmploymentTypeLocalizer : EnumLocalizer<EmploymentType>
	{
		/// <summary>
		/// Each case returns the matching resource string, which follows the resource class's
		/// current culture.
		/// </summary>
		protected override string GetLocalizedEnumString(EmploymentType value)
		{
			switch (value)
			{
				case EmploymentType.Employed:
					return Resources.EmploymentTypeEmployed;
					
				case EmploymentType.SelfEmployed:
					return Resources.EmploymentTypeSelfEmployed;
					
				case EmploymentType.Unemployed:
					return Resources.EmploymentTypeUnemployed;
					
				case EmploymentType.Mixed:
					return Resources.EmploymentTypeMixed;

				case EmploymentType.Unknown:
					return Resources.EmploymentTypeUnknown;
			}

			// An EmploymentType value not listed above gives null instead of throwing.
			return null;
		}
	}
}
