/*
 * Maps income-detail asset rows between the entity and the business object in both directions,
 * with identical field lists each way. The asset type is stored as the integer AssetTypeValue on
 * the entity and exposed as the AssetType enum on the business object.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailAssetMapper : Mapper<IncomeDetailAsset, IncomeDetailAssetEntity>
{
    protected override void Perform(IncomeDetailAssetEntity source, IncomeDetailAsset target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // The cast does not check the number against AssetType's members, so an unlisted integer
        // becomes an unnamed enum value, and the reverse overload turns it back into the same
        // number.
        target.AssetType = (AssetType)source.AssetTypeValue;
        target.Description = source.Description;
        target.Value = source.Value;
        target.Income = source.Income;
        target.Costs = source.Costs;
        target.ParticipationPart = source.ParticipationPart;
        target.IsBusinessAsset = source.IsBusinessAsset;
        target.IsCH = source.IsCH;
    }

    protected override void Perform(IncomeDetailAsset source, IncomeDetailAssetEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // Id and IncomeDetailId are carried over as well, so a business object saved back keeps
        // its row identity and its link to the parent income detail.
        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.AssetTypeValue = (int)source.AssetType;
        target.Description = source.Description;
        target.Value = source.Value;
        target.Income = source.Income;
        target.Costs = source.Costs;
        target.ParticipationPart = source.ParticipationPart;
        target.IsBusinessAsset = source.IsBusinessAsset;
        target.IsCH = source.IsCH;
    }
}
