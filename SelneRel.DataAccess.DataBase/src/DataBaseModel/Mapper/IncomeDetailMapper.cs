/*
 * Maps the income-detail header between the entity and the business object, copying only its Id
 * and the IncomeDomicileId it belongs to; no other property on either object is read or written
 * here.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailMapper : Mapper<IncomeDetail, IncomeDetailEntity>
{
    protected override void Perform(IncomeDetailEntity source, IncomeDetail target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        // Both overloads copy the same two keys, so identity and the domicile link survive a round
        // trip unchanged.
        target.Id = source.Id;
        target.IncomeDomicileId = source.IncomeDomicileId;
    }

    protected override void Perform(IncomeDetail source, IncomeDetailEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDomicileId = source.IncomeDomicileId;
    }
}
