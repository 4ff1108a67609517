/*
 * Localizes the three listed ProvisionAssetType members (security, real estate and miscellaneous)
 * to resource strings for display.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

	public class ProvisionAssetTypeLocalizer : EnumLocalizer<ProvisionAssetType>
	{
		protected override string GetLocalizedEnumString(ProvisionAssetType value)
		{
			switch (value)
			{
				case ProvisionAssetType.Security:
					return Resources.ProvisionAssetTypeSecurity;

				case ProvisionAssetType.RealEstate:
					return Resources.ProvisionAssetTypeRealEstate;

				case ProvisionAssetType.Miscellaneous:
					return Resources.ProvisionAssetTypeMiscellaneous;
			}

			// A value that is not one of the three listed members gives null.
			return null;
		}
	}
}
