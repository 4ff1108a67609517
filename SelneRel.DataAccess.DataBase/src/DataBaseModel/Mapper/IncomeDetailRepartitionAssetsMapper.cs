/*
 * Copies the asset repartition settings of an income detail between the entity and the business
 * object in both directions: the three manual allocation amounts and RepartitionFactor, plus Id
 * and the parent IncomeDetailId.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailRepartitionAssetsMapper : Mapper<IncomeDetailRepartitionAssets, IncomeDetailRepartitionAssetsEntity>
{
    protected override void Perform(IncomeDetailRepartitionAssetsEntity source, IncomeDetailRepartitionAssets target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // The manual allocation values are copied as stored and are not checked against the factor
        // or against each other, so an allocation and a factor that disagree are kept as they are.
        target.ManualAllocationAssetsTotal = source.ManualAllocationAssetsTotal;
        target.ManualAllocationNetAssets = source.ManualAllocationNetAssets;
        target.ManualAllocationTaxableAssets = source.ManualAllocationTaxableAssets;
        target.RepartitionFactor = source.RepartitionFactor;
    }

    protected override void Perform(IncomeDetailRepartitionAssets source, IncomeDetailRepartitionAssetsEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // This overload copies the same six properties as the read direction, so values survive a
        // round trip exactly.
        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.ManualAllocationAssetsTotal = source.ManualAllocationAssetsTotal;
        target.ManualAllocationNetAssets = source.ManualAllocationNetAssets;
        target.ManualAllocationTaxableAssets = source.ManualAllocationTaxableAssets;
        target.RepartitionFactor = source.RepartitionFactor;
    }
}
