/*
 * Copies business-activity income data between the business object and its database entity in both
 * directions. Unlike the neighbouring mappers, the business-to-entity overload comes first, which
 * has no effect on behaviour because overload resolution picks the method by argument types. Every
 * property, BusinessType included, is assigned directly with no cast, so each pair of properties
 * must have matching or implicitly convertible types. Both overloads copy the same seventeen
 * fields in the same order, so a field added to only one of them would be lost on a round trip.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailBusinessMapper : Mapper<IncomeDetailBusiness, IncomeDetailBusinessEntity>
{
    protected override void Perform(IncomeDetailBusiness source, IncomeDetailBusinessEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.Assets = source.Assets;
        target.Description = source.Description;
        target.EndDate = source.EndDate;
        target.IsLeading = source.IsLeading;
        target.IsMain = source.IsMain;
        target.OutsideCapital = source.OutsideCapital;
        target.Profit = source.Profit;
        target.StartDate = source.StartDate;
        target.HasLob = source.HasLob;

        // BusinessType is assigned without the int/enum cast used for type fields in the other
        // mappers, so both sides must declare the same type for it; changing it on one side only
        // breaks this line and its mirror below.
        target.BusinessType = source.BusinessType;
        target.RateOfReturnOnEquity = source.RateOfReturnOnEquity;
        target.InterestsOnDebts = source.InterestsOnDebts;
        target.OpeningBalance = source.OpeningBalance;
        target.LiquidationBalance = source.LiquidationBalance;
        target.OutsideCapitalLiquidation = source.OutsideCapitalLiquidation;
    }

    protected override void Perform(IncomeDetailBusinessEntity source, IncomeDetailBusiness target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        target.Assets = source.Assets;
        target.Description = source.Description;
        target.EndDate = source.EndDate;
        target.IsLeading = source.IsLeading;
        target.IsMain = source.IsMain;
        target.OutsideCapital = source.OutsideCapital;
        target.Profit = source.Profit;
        target.StartDate = source.StartDate;
        target.HasLob = source.HasLob;

        target.BusinessType = source.BusinessType;
        target.RateOfReturnOnEquity = source.RateOfReturnOnEquity;
        target.InterestsOnDebts = source.InterestsOnDebts;
        target.OpeningBalance = source.OpeningBalance;
        target.LiquidationBalance = source.LiquidationBalance;
        target.OutsideCapitalLiquidation = source.OutsideCapitalLiquidation;
    }
}
