/*
 * Maps a provision record, which holds income, Oasi, Lob, third-pillar and asset totals, between
 * the business object and its database entity, with one Perform overload per direction. Most
 * fields share a name and are copied as they are. Two asset totals, however, are stored under
 * different names, and two enum fields become int columns. Both overloads throw
 * ArgumentNullException on a null source or target and overwrite the supplied target in place.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvisionMapper : Mapper<Provision, ProvisionEntity>
    {
        protected override void Perform(ProvisionEntity source, Provision target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.IsLeading = source.IsLeading;
            // ProvisionVariantId is copied unchanged, so the record keeps its link to the same
            // variant in both directions.
            target.ProvisionVariantId = source.ProvisionVariantId;
            target.GrossIncomeTotal = source.GrossIncomeTotal;
            // EmploymentType is optional. A null column gives a null enum, and a stored int
            // becomes the member with that underlying value, without a range check.
            target.EmploymentType = source.EmploymentTypeValue.HasValue ? (EmploymentType?)source.EmploymentTypeValue.Value : null;
            target.OasiIncomeBeforeMarriage = source.OasiIncomeBeforeMarriage;
            target.OasiIncomeDuringMarriage = source.OasiIncomeDuringMarriage;
            target.OasiIncomeUntilRetirement = source.OasiIncomeUntilRetirement;
            target.LobExistingCapitalTotal = source.LobExistingCapitalTotal;
            target.LobRetirementCapitalTotal = source.LobRetirementCapitalTotal;
            target.LobSurvivorsPensionIllnessTotal = source.LobSurvivorsPensionIllnessTotal;
            target.LobDisabilityPensionIllnessTotal = source.LobDisabilityPensionIllnessTotal;
            target.ThirdPillarAnnualPremiumTotal = source.ThirdPillarAnnualPremiumTotal;
            target.ThirdPillarExistingCapitalTotal = source.ThirdPillarExistingCapitalTotal;
            target.ThirdPillarRetirementCapitalTotal = source.ThirdPillarRetirementCapitalTotal;
            target.ThirdPillarDisabilityPensionTotal = source.ThirdPillarDisabilityPensionTotal;
            target.ThirdPillarDeathCapitalTotal = source.ThirdPillarDeathCapitalTotal;
            // The names differ here: the entity's AssetsTotal feeds AssetRetirementCapital, and
            // AssetsIncomeTotal feeds AssetRetirementPension. The reverse overload writes them
            // back to the same columns, so a round trip keeps both values.
            target.AssetRetirementCapital = source.AssetsTotal;
            target.AssetRetirementPension = source.AssetsIncomeTotal;
            // The calculation method is a non-nullable int on the entity, so every row yields some
            // enum value, even one that no member names.
            target.OasiCalculationMethodType = (ProvisionOasiCalculationMethodType)source.OasiCalculationMethodType;
        }
        protected override void Perform(Provision source, ProvisionEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.IsLeading = source.IsLeading;
            target.ProvisionVariantId = source.ProvisionVariantId;
            target.GrossIncomeTotal = source.GrossIncomeTotal;
            target.EmploymentTypeValue = source.EmploymentType.HasValue ? (int?)source.EmploymentType.Value : null;
            target.OasiIncomeBeforeMarriage = source.OasiIncomeBeforeMarriage;
            target.OasiIncomeDuringMarriage = source.OasiIncomeDuringMarriage;
            target.OasiIncomeUntilRetirement = source.OasiIncomeUntilRetirement;
            target.LobExistingCapitalTotal = source.LobExistingCapitalTotal;
            target.LobRetirementCapitalTotal = source.LobRetirementCapitalTotal;
            target.LobSurvivorsPensionIllnessTotal = source.LobSurvivorsPensionIllnessTotal;
            target.LobDisabilityPensionIllnessTotal = source.LobDisabilityPensionIllnessTotal;
            target.ThirdPillarAnnualPremiumTotal = source.ThirdPillarAnnualPremiumTotal;
            target.ThirdPillarExistingCapitalTotal = source.ThirdPillarExistingCapitalTotal;
            target.ThirdPillarRetirementCapitalTotal = source.ThirdPillarRetirementCapitalTotal;
            target.ThirdPillarDisabilityPensionTotal = source.ThirdPillarDisabilityPensionTotal;
            target.ThirdPillarDeathCapitalTotal = source.ThirdPillarDeathCapitalTotal;
            // This mirrors the renamed asset fields in the read overload: AssetRetirementCapital
            // goes to AssetsTotal, and AssetRetirementPension goes to AssetsIncomeTotal.
            target.AssetsTotal = source.AssetRetirementCapital;
            target.AssetsIncomeTotal = source.AssetRetirementPension;
            target.OasiCalculationMethodType = (int)source.OasiCalculationMethodType;
        }
    }
}
