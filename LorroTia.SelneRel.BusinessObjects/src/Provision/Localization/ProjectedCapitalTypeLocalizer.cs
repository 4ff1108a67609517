using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Localization
{
    /// <summary>
	/// Localizer for <see cref="ProjectedCapitalType"/>
	/// </summary>
	public class ProjectedCapitalTypeLocalizer : EnumLocalizer<ProjectedCapitalType>
	{
		/// <summary>
		/// Method that does all the work: maps enum value to string
		/// from resources
		/// has to be implemented for all elemnet in the attached enum
		/// </summary>
		/// <param name="value">enum value</param>
		/// <returns>localized string for the given element</returns>
		protected override string GetLocalizedEnumString(ProjectedCapitalType value)
		{
			// Only the two interest variants are mapped. Any other value, including one added to
			// the enum later, returns null from the default case.
			switch (value)
			{
				case ProjectedCapitalType.WithInterests:
					return Resources.ProjectedCapitalTypeWithInterests;
				case ProjectedCapitalType.WithoutInterests:
					return Resources.ProjectedCapitalTypeWithoutInterests;
				default:
                    // Returning null leaves the handling of unknown values to the caller, without
                    // an exception.
                    return null;
			}
		}
	}
}
