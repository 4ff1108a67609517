/*
 * Maps income-detail debts between the entity and the business object in both directions, storing
 * the debt type as the integer DebtTypeValue and exposing it as the DebtType enum.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailDebtMapper : Mapper<IncomeDetailDebt, IncomeDetailDebtEntity>
{
    protected override void Perform(IncomeDetailDebtEntity source, IncomeDetailDebt target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // The cast does not check the number against DebtType's members; for example, a stored 99
        // with no such member stays 99 here and is written back as 99 by the other overload.
        target.DebtType = (DebtType)source.DebtTypeValue;
        target.Description = source.Description;
        target.Amount = source.Amount;
        target.Interests = source.Interests;
    }

    protected override void Perform(IncomeDetailDebt source, IncomeDetailDebtEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.DebtTypeValue = (int)source.DebtType;
        target.Description = source.Description;
        target.Amount = source.Amount;
        target.Interests = source.Interests;
    }
}
