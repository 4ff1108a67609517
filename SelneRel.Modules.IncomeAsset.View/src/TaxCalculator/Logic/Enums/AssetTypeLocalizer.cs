/*
 * Turns each AssetType value into its localized display text from the module's resource strings,
 * as the EnumLocalizer base class requires.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic.Enums
{
    internal class AssetTypeLocalizer : EnumLocalizer<AssetType>
    {
        /// <summary>
        /// Each listed member returns its own resource entry.
        /// </summary>
        protected override string GetLocalizedEnumString(AssetType value)
        {
            switch (value)
            {
                case AssetType.Participation:
                    return Resources.EnumAssetTypeParticipation;
                case AssetType.Account:
                    return Resources.EnumAssetTypeAccount;
                case AssetType.Misc:
                    return Resources.EnumAssetTypeMisc;
                case AssetType.Savings:
                    return Resources.EnumAssetTypeSavings;
                case AssetType.LifeInsurance:
                    return Resources.EnumAssetTypeLifeInsurance;
                case AssetType.Vehicles:
                    return Resources.EnumAssetTypeVehicles;
                case AssetType.UndistributedInheritance:
                    return Resources.EnumAssetTypeUndistributedInheritance;
                case AssetType.Securities:
                    return Resources.EnumAssetTypeSecurities;
                case AssetType.Usufruct:
                    return Resources.EnumAssetTypeUsufruct;
            }
            // Reached for any value without a case above, such as an integer cast to AssetType
            // outside the listed members. The caller then gets null instead of a resource string.
            return null;
        }
    }
}
