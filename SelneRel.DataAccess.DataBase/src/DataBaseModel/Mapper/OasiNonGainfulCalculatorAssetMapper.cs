/*
 * Copies the asset figures of an OASI non-gainful calculation between the business
 * OasiNonGainfulAsset and OasiNonGainfulCalculatorAssetEntity. Two members have different names on
 * the two sides: the parent key is OasiNonGainfulId in the business object and
 * OasiNonGainfulCalculatorId in the entity, and the business Total is stored as
 * TotalValueOverridden. Each direction maps the same pairs, so a round trip returns the same
 * values.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class OasiNonGainfulCalculatorAssetMapper : Mapper<OasiNonGainfulAsset, OasiNonGainfulCalculatorAssetEntity>
    {
        protected override void Perform(OasiNonGainfulCalculatorAssetEntity source, OasiNonGainfulAsset target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.OasiNonGainfulId = source.OasiNonGainfulCalculatorId;
            target.AssetsWithUsufruct = source.AssetsWithUsufruct;
            target.RealEstateNetAssets = source.RealEstateNetAssets;
            target.SavingsAccounts = source.SavingsAccounts;
            target.Securities = source.Securities;
            // Total is read from the stored override column, not summed from the four asset values
            // above. For example, assets of 100, 200, 300 and 400 with a stored override of 50
            // still give a Total of 50.
            target.Total = source.TotalValueOverridden;
        }


        protected override void Perform(OasiNonGainfulAsset source, OasiNonGainfulCalculatorAssetEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.OasiNonGainfulCalculatorId = source.OasiNonGainfulId;
            target.AssetsWithUsufruct = source.AssetsWithUsufruct;
            target.RealEstateNetAssets = source.RealEstateNetAssets;
            target.SavingsAccounts = source.SavingsAccounts;
            target.Securities = source.Securities;
            // This is the mirror of the reverse mapping: whatever Total the business object holds
            // is written as the override column.
            target.TotalValueOverridden = source.Total;
        }
    }
}
