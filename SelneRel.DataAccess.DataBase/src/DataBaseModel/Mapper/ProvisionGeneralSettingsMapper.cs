/*
 * Copies the general provision settings between the business object and its database entity, with
 * one Perform overload per direction. Both overloads throw ArgumentNullException for a null source
 * or target. They then assign every field straight across with no cast, including
 * GapCalculationTypeRetirement, unlike the gap types in the personal settings mapper. The two
 * overloads list their assignments in slightly different orders, but each line touches a separate
 * property, so the order has no effect.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvisionGeneralSettingsMapper : Mapper<ProvisionGeneralSettings, ProvisionGeneralSettingsEntity>
    {
        protected override void Perform(ProvisionGeneralSettingsEntity source, ProvisionGeneralSettings target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionVariantId = source.ProvisionVariantId;
            // Rates are copied as stored, with no scaling, so a rate read from the entity reaches
            // the business object in the unit it was saved in.
            target.InterestOnCapitalRate = source.InterestOnCapitalRate;
            target.InflationRate = source.InflationRate;
            // The flags are copied one for one, with WithIntrest spelled as it stands on both
            // types. A flag added to the settings must be added to both overloads; otherwise it is
            // either not saved or not loaded.
            target.WithAssets = source.WithAssets;
            target.WithOffers = source.WithOffers;
            target.WithSpouseBenefits = source.WithSpouseBenefits;
            target.UsePartnerRegularBenefits = source.UsePartnerRegularBenefits;
            target.WithIncome = source.WithIncome;
            target.WithIntrest = source.WithIntrest;
            target.InclusiveTaxes = source.InclusiveTaxes;
            target.UseCapitalAsPension = source.UseCapitalAsPension;
            target.WithShortTermDisability = source.WithShortTermDisability;
            target.GapCalculationTypeRetirement = source.GapCalculationTypeRetirement;
            target.GapCalculationRetirementUntilAge = source.GapCalculationRetirementUntilAge;
        }

        protected override void Perform(ProvisionGeneralSettings source, ProvisionGeneralSettingsEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionVariantId = source.ProvisionVariantId;
            target.InterestOnCapitalRate = source.InterestOnCapitalRate;
            target.InflationRate = source.InflationRate;
            target.WithAssets = source.WithAssets;
            target.WithOffers = source.WithOffers;
            target.WithSpouseBenefits = source.WithSpouseBenefits;
            target.UsePartnerRegularBenefits = source.UsePartnerRegularBenefits;
            target.WithShortTermDisability = source.WithShortTermDisability;
            target.WithIncome = source.WithIncome;
            target.WithIntrest = source.WithIntrest;
            target.InclusiveTaxes = source.InclusiveTaxes;
            target.UseCapitalAsPension = source.UseCapitalAsPension;
            target.GapCalculationTypeRetirement = source.GapCalculationTypeRetirement;
            target.GapCalculationRetirementUntilAge = source.GapCalculationRetirementUntilAge;
        }
    }
}
