using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
    /// <summary>
	/// Localizer for <see cref="LobRegistrationType"/>
	/// </summary>
	public class LobRegistrationTypeLocalizer : EnumLocalizer<LobRegistrationType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// Has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(LobRegistrationType value)
		{
			// Each registration type maps to exactly one resource key. The key for the certificate
			// case carries its spelling as declared in the resources, and renaming it would break
			// the lookup.
			switch (value)
			{
				case LobRegistrationType.PlanDefinition:
					return Resources.LobRegistrationTypePlanDefinition;
				case LobRegistrationType.InsuranceCertificate:
					return Resources.LobRegistrationTypeInsuracneCertificate;
				default:
                    // Unmapped values yield null instead of throwing. A new enum member therefore
                    // shows no text until a case is added here.
                    return null;
			}
		}
	}
}
