/*
 * Maps a real-estate asset between the business object and its database entity, in both
 * directions. Most fields are copied directly. The liquidation kind is the exception: the business
 * object holds it as a LiquidationType enum and the entity holds it as an integer, so each
 * direction casts it.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class AssetRealEstateMapper : Mapper<AssetRealEstate, AssetRealEstateEntity> {
        /// <summary>
        /// Load direction, entity to business object. Both arguments are checked for null before
        /// anything is copied.
        /// </summary>
        protected override void Perform(AssetRealEstateEntity source, AssetRealEstate target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;
            target.CommercialPropertyValue = source.CommercialPropertyValue;
            // C# does not check enum casts, so a stored integer with no matching LiquidationType
            // member still loads, as an unnamed enum value, and does not throw.
            target.Liquidation = (LiquidationType)source.Liquidation;
            target.AnnualRentalIncome = source.AnnualRentalIncome;
            target.AnnualExpenses = source.AnnualExpenses;
            target.SellDate = source.SellDate;
        }

        protected override void Perform(AssetRealEstate source, AssetRealEstateEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;
            target.CommercialPropertyValue = source.CommercialPropertyValue;
            // Stores the enum's underlying number: a member whose value is 2 is saved as 2.
            // Renumbering LiquidationType members would therefore change the meaning of rows that
            // are already saved.
            target.Liquidation = (int)source.Liquidation;
            target.AnnualRentalIncome = source.AnnualRentalIncome;
            target.AnnualExpenses = source.AnnualExpenses;
            target.SellDate = source.SellDate;
        }
    }
}
