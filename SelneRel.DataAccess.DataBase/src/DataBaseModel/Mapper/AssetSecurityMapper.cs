/*
 * Maps a security asset between the business object and its database entity, in both directions.
 * All values are copied as they are, except the liquidation kind, which is cast between the
 * LiquidationType enum and the entity's integer column. Both methods fill an existing target and
 * throw on a null argument before writing.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class AssetSecurityMapper : Mapper<AssetSecurity, AssetSecurityEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(AssetSecurityEntity source, AssetSecurity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;
            target.ReportingDate = source.ReportingDate;
            target.ExistingCapital = source.ExistingCapital;
            // The integer from the entity is cast back to LiquidationType without any range check,
            // so an undefined number becomes an unnamed enum value.
            target.Liquidation = (LiquidationType)source.Liquidation;
            target.AnnualContributionWithoutRisk = source.AnnualContributionWithoutRisk;
            // The interest rate is copied unchanged, so both sides must use the same scale, for
            // example 0.02 on both sides or 2 on both sides.
            target.InterestRate = source.InterestRate;
            target.LiquidationDate = source.LiquidationDate;
        }

        protected override void Perform(AssetSecurity source, AssetSecurityEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;
            target.ReportingDate = source.ReportingDate;
            target.ExistingCapital = source.ExistingCapital;
            // Persists the enum's numeric value, which ties stored rows to the current numbering
            // of LiquidationType members.
            target.Liquidation = (int)source.Liquidation;
            target.AnnualContributionWithoutRisk = source.AnnualContributionWithoutRisk;
            target.InterestRate = source.InterestRate;
            target.LiquidationDate = source.LiquidationDate;
        }
    }
}
