/*
 * Copies the income repartition settings of an income detail between the entity and the business
 * object in both directions. Apart from Id and IncomeDetailId, each property is a ManualAllocation
 * value for one income component. Both overloads copy the same ten properties one to one, with no
 * conversion.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailRepartitionIncomeMapper : Mapper<IncomeDetailRepartitionIncome, IncomeDetailRepartitionIncomeEntity>
{
    protected override void Perform(IncomeDetailRepartitionIncomeEntity source, IncomeDetailRepartitionIncome target)
    {
        // A null source or target throws before any assignment, leaving the target unchanged.
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.ManualAllocationEarnedIncome = source.ManualAllocationEarnedIncome;
        target.ManualAllocationFirstRepartitionInterestsOnDebt = source.ManualAllocationFirstRepartitionInterestsOnDebt;
        // The two NetYieldAssets values, One and Two, are separate properties copied
        // independently; nothing here combines them.
        target.ManualAllocationNetYieldAssetsOne = source.ManualAllocationNetYieldAssetsOne;
        target.ManualAllocationNetYieldAssetsTwo = source.ManualAllocationNetYieldAssetsTwo;
        // ManualAllocationPureIncome is copied alongside its Business and Realestate variants, and
        // no total is derived from them, so all three are stored as given.
        target.ManualAllocationPureIncome = source.ManualAllocationPureIncome;
        target.ManualAllocationPureIncomeBusiness = source.ManualAllocationPureIncomeBusiness;
        target.ManualAllocationPureIncomeRealestate = source.ManualAllocationPureIncomeRealestate;
        target.ManualAllocationSocialDeductions = source.ManualAllocationSocialDeductions;
    }

    protected override void Perform(IncomeDetailRepartitionIncome source, IncomeDetailRepartitionIncomeEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // The write direction mirrors the read direction field for field; a property added to one
        // overload must be added to the other, or it will be lost when data is saved or loaded.
        target.ManualAllocationEarnedIncome = source.ManualAllocationEarnedIncome;
        target.ManualAllocationFirstRepartitionInterestsOnDebt = source.ManualAllocationFirstRepartitionInterestsOnDebt;
        target.ManualAllocationNetYieldAssetsOne = source.ManualAllocationNetYieldAssetsOne;
        target.ManualAllocationNetYieldAssetsTwo = source.ManualAllocationNetYieldAssetsTwo;
        target.ManualAllocationPureIncome = source.ManualAllocationPureIncome;
        target.ManualAllocationPureIncomeBusiness = source.ManualAllocationPureIncomeBusiness;
        target.ManualAllocationPureIncomeRealestate = source.ManualAllocationPureIncomeRealestate;
        target.ManualAllocationSocialDeductions = source.ManualAllocationSocialDeductions;
    }
}
