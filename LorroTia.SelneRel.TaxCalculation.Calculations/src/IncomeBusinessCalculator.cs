using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;

/// <summary>
/// Calculates detail business logic.
/// </summary>
internal class IncomeBusinessCalculator
{
    /// <summary>
    ///  Calculated canton and optional federal profit given income detail business.
    /// </summary>
    /// <param name="detailParam">Income detail business to calculate.</param>
    /// <param name="existingCantonDomicile">Canton domicile.</param>
    /// <param name="isCantonOnly">If true only canton values are calculated. Otherwise federal values are calculated as well.</param>
    /// <returns><see cref="DetailBusinessResult"/>.</returns>
    public DetailBusinessResult CalculateBusinessResult(TaxInputBase<IncomeDetailBusiness> detailParam,
        IncomeDomicile existingCantonDomicile,
        bool isCantonOnly)
    {
        // Whole-period figures for a business holding, limited to the period of residence in the
        // domicile canton.
        decimal rateOfReturnEquity = default(decimal);
        // Outside capital is always stored as zero or negative, so adding it to assets subtracts
        // debt. For example, assets of 50000 and outside capital of 20000 give a total of 30000.
        var result = new DetailBusinessResult
        {
            Id = detailParam.Detail.Id,
            Assets = detailParam.Detail.Assets,
            ProfitCanton = detailParam.Detail.Profit,
            OutsideCapital = detailParam.Detail.OutsideCapital > 0 ? detailParam.Detail.OutsideCapital * -1 : detailParam.Detail.OutsideCapital,
            ProfitFederal = detailParam.Detail.Profit
        };

        // This zeroes profits when the business period does not fall within the domicile period.
        // It must run before the result is returned, because both profits start out as the full
        // figure.
        CalculateProfit(existingCantonDomicile, result, detailParam, isCantonOnly);

        // Assets are checked only against the end of the domicile period. A business that ends on
        // or before that date contributes no assets.
        CalculateAsset(existingCantonDomicile, detailParam, result);

        result.PeriodLength = CommonLogic.CalculateDifferenceInDaysBetweenToAndFromDateInPeriod(
                   detailParam.Year, detailParam.Canton,
                   detailParam.Detail.StartDate, detailParam.Detail.EndDate,
                   existingCantonDomicile.StartDate, existingCantonDomicile.EndDate);

        // The rate comes from the domicile canton, not the item's own canton. An overriding value
        // on the item takes precedence.
        rateOfReturnEquity = TaxWrapper.Instance.GetRateOfReturnOnEquity(detailParam.Year, existingCantonDomicile.DomicileData.Canton);

        result.RateOfReturnOnEquity = Utilities.GetValueFromOverriddenOrDefaultValue(detailParam.Detail.RateOfReturnOnEquity, rateOfReturnEquity);

        return result;
    }

    /// <summary>
    /// Calculates profit and whether there is partial taxation on profit. This method sets total profits, as well as ProfitCanton and ProfitFederal.
    /// </summary>
    /// <param name="existingCantonDomicile">Canton domicile.</param>
    /// <param name="result">Result detail business.</param>
    /// <param name="businessInput">Income detail business to calculate.</param>
    /// <param name="isCantonOnly">If true calculates only canton profit, otherwise also federal.</param>
    private void CalculateProfit(IncomeDomicile existingCantonDomicile,
        DetailBusinessResult result,
        TaxInputBase<IncomeDetailBusiness> businessInput,
        bool isCantonOnly)
    {
        var existedFrom = businessInput.Detail.StartDate;
        var existedUntil = businessInput.Detail.EndDate;

        if (CommonLogic.IsInPeriod(existingCantonDomicile.StartDate, existingCantonDomicile.EndDate, existedFrom, existedUntil))
        {
            result.TotalIncomeCanton = result.ProfitCanton;
            if (!isCantonOnly)
            {
                // A null federal profit counts as zero.
                result.TotalIncomeFederal = result.ProfitFederal.HasValue ? result.ProfitFederal.Value : default(decimal);
            }
        }
        else
        {
            result.TotalIncomeCanton = decimal.Zero;
            result.ProfitCanton = decimal.Zero;
            if (!isCantonOnly)
            {
                // Federal profit is cleared only when federal values were requested. In
                // canton-only mode it keeps the input profit.
                result.TotalIncomeFederal = result.ProfitFederal = default(decimal);
            }
        }
    }

    /// <summary>
    /// Calculates total income asset and set it in result detail business.
    /// </summary>
    /// <param name="existingCantonDomicile">Canton domicile..</param>
    /// <param name="businessInput">Income detail business to calculate.</param>
    /// <param name="result">Result detail business which should be assigned.</param>
    private void CalculateAsset(IncomeDomicile existingCantonDomicile, TaxInputBase<IncomeDetailBusiness> businessInput, DetailBusinessResult result)
    {
        DateTime? detailFrom = businessInput.Detail.StartDate;
        DateTime? detailUntil = businessInput.Detail.EndDate;
        var cantonUntil = existingCantonDomicile.EndDate;

        // Assets are counted when the business is still running at the end of the domicile period.
        // That includes open-ended start or end dates, and a business with no dates at all.
        if ((!detailFrom.HasValue && !detailUntil.HasValue)
            || (!detailUntil.HasValue && cantonUntil > detailFrom)
            || (!detailFrom.HasValue && cantonUntil < detailUntil)
            || (detailFrom < cantonUntil && detailUntil > cantonUntil))
        {
            result.TotalAsset = result.Assets + result.OutsideCapital;
        }
        else
        {
            result.TotalAsset = decimal.Zero;
            result.Assets = decimal.Zero;
            result.OutsideCapital = decimal.Zero;
        }
    }
}
