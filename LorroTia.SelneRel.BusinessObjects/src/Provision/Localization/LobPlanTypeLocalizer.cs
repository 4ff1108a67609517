using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
    /// <summary>
	/// Localizer for <see cref="LobPlanType"/>
	/// </summary>
	public class LobPlanTypeLocalizer : EnumLocalizer<LobPlanType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// Has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(LobPlanType value)
		{
			// Each listed value maps to its own resource string. Any other value, including a
			// member added to the enum later, falls to the default case and returns null.
			switch (value)
			{
				case LobPlanType.Mandatory:
					return Resources.LobPlanTypeMandatory;
				case LobPlanType.Supplementary:
					return Resources.LobPlanTypeSupplementary;
				case LobPlanType.Enclosing:
					return Resources.LobPlanTypeEnclosing;
				case LobPlanType.IntermediatePlan:
					return Resources.LobPlanTypeIntermediatePlan;
				case LobPlanType.PreviousYears:
					return Resources.LobPlanTypePreviousYears;
				default:
                    // A null result means no text exists for this value. Callers have to expect a
                    // null display string.
                    return null;
			}
		}
	}
}
