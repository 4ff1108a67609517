/*
 * Copies pension income figures between the entity and the business object in both directions.
 * Every pension kind is held as a pair of Leading and Second properties. Both overloads copy the
 * same twelve properties one to one with no conversion, so each pair is kept exactly as stored.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailPensionMapper : Mapper<IncomeDetailPension, IncomeDetailPensionEntity>
{
    protected override void Perform(IncomeDetailPensionEntity source, IncomeDetailPension target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // The null checks above run first, so a null argument throws before any field of the
        // target is changed.
        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.LifeAnnuitiesLeading = source.LifeAnnuitiesLeading;
        target.LifeAnnuitiesSecond = source.LifeAnnuitiesSecond;
        // Each Leading property goes to Leading and each Second to Second; nothing is summed or
        // swapped between the two, and the LobPension80 pair is copied separately from the
        // LobPension pair.
        target.LobPension80Leading = source.LobPension80Leading;
        target.LobPension80Second = source.LobPension80Second;
        target.LobPensionLeading = source.LobPensionLeading;
        target.LobPensionSecond = source.LobPensionSecond;
        target.OasiPensionLeading = source.OasiPensionLeading;
        target.OasiPensionSecond = source.OasiPensionSecond;
        target.OtherPensionLeading = source.OtherPensionLeading;
        target.OtherPensionSecond = source.OtherPensionSecond;
    }

    protected override void Perform(IncomeDetailPension source, IncomeDetailPensionEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // Id and IncomeDetailId come first so that a saved entity keeps its row key and its parent
        // link.
        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.LifeAnnuitiesLeading = source.LifeAnnuitiesLeading;
        target.LifeAnnuitiesSecond = source.LifeAnnuitiesSecond;
        target.LobPension80Leading = source.LobPension80Leading;
        target.LobPension80Second = source.LobPension80Second;
        target.LobPensionLeading = source.LobPensionLeading;
        target.LobPensionSecond = source.LobPensionSecond;
        target.OasiPensionLeading = source.OasiPensionLeading;
        target.OasiPensionSecond = source.OasiPensionSecond;
        target.OtherPensionLeading = source.OtherPensionLeading;
        target.OtherPensionSecond = source.OtherPensionSecond;
    }
}
