/*
 * Computes, for each person group in a performance, the compensation, the tax from a scale looked
 * up by canton and date, and totals per group and per person. Compensation is the amount minus
 * expenses, or 80 percent of it without expenses. The tax rate comes from the bracket matching
 * each person's floored share. Groups marked AfterTaxes treat their amount as a net figure and
 * gross it up, repeating the rate lookup until the rate stops changing. Taxes not paid by the
 * group are grossed up once more by dividing by one minus the rate. Group totals are summed into
 * the performance result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Models;

internal static class PerformanceCalculator
{
    /// <summary>
    /// Share of the amount treated as compensation when no expenses are given.
    /// </summary>
    private const decimal CompensationFlatRate = 0.80m;

    internal static PerformanceResults CalculatePerformance(PerformanceParams performanceParams) 
    {
        PersonGroupResults personGroupResult;

        PerformanceResults results = new PerformanceResults()
        {
            PerformanceId = performanceParams.PerformanceId,
        };

        List<PersonGroupResults> personGroupResultsList = new List<PersonGroupResults>();
        // groups
        foreach (PersonGroupParams personGroupsParam in performanceParams.PersonGroupsParams)
        {
            personGroupResult = new PersonGroupResults()
            {
                GroupId = personGroupsParam.GroupId,
            };

            // groups person count
            switch (personGroupsParam.NumberOfPersons) 
            {
                // output group results
                case 0:
                    // A group with no persons gets no tax, and its per-person amount equals the
                    // whole group amount.
                    personGroupResult.TotalTaxes = decimal.Zero;
                    personGroupResult.TotalAmountPerPerson = personGroupsParam.TotalAmount;
                    personGroupResult.TaxesPerPerson = decimal.Zero;
                    break;
                default:
                    decimal compensation;
                    decimal numberOfPersons;
                    decimal compensationTaxBenefit;
                    decimal taxRateResult;
                    decimal taxRateResultInitial;
                    bool rateChange;

                    compensation = CalculatePersonCompensation(personGroupsParam.TotalAmount, personGroupsParam.Expenses);

                    numberOfPersons = personGroupsParam.NumberOfPersons;
                    // The per-person share is floored before the bracket lookup. Example: 1000
                    // split over 3 gives 333.
                    compensationTaxBenefit = Math.Floor(compensation / numberOfPersons);
                    taxRateResult = DetermineTaxRate(performanceParams.Canton, performanceParams.Date, compensationTaxBenefit);

                    if (!personGroupsParam.AfterTaxes)
                    {
                        // Taxes are based on the compensation, not the full amount, so expenses
                        // and the flat rate lower them.
                        personGroupResult.TotalTaxes = DetermineSumTaxes(compensation, taxRateResult, personGroupsParam.TaxesPaidByGroup);
                        personGroupResult.TotalAmount = personGroupsParam.TotalAmount;
                    }
                    else
                    {
                        // For AfterTaxes the given amount is the net target, and the gross is
                        // solved for using the first rate estimate.
                        decimal totalAmountCompensated = CalculatePersonCompensationTotalAmount(personGroupsParam.TotalAmount, taxRateResult, personGroupsParam.Expenses, personGroupsParam.TaxesPaidByGroup);

                        // The rate depends on the gross, which in turn depends on the rate, so the
                        // loop recomputes both until two rate lookups in a row agree.
                        do 
                        {
                            taxRateResultInitial = taxRateResult;

                            compensation = CalculatePersonCompensation(totalAmountCompensated, personGroupsParam.Expenses);
                            compensationTaxBenefit = Math.Floor(compensation / numberOfPersons);
                            taxRateResult = DetermineTaxRate(performanceParams.Canton, performanceParams.Date, compensationTaxBenefit);

                            if (taxRateResult != taxRateResultInitial)
                            {
                                // The gross is always recomputed from the original net amount, not
                                // from the previous gross.
                                totalAmountCompensated = CalculatePersonCompensationTotalAmount(personGroupsParam.TotalAmount, taxRateResult, personGroupsParam.Expenses, personGroupsParam.TaxesPaidByGroup);
                            }
                            rateChange = taxRateResult != taxRateResultInitial;
                        }
                        while (rateChange);

                        personGroupResult.TotalAmount = totalAmountCompensated;
                        personGroupResult.TotalTaxes = DetermineSumTaxes(compensation, taxRateResult, personGroupsParam.TaxesPaidByGroup);
                    }

                    // Per-person figures divide the unfloored totals, so they can have more
                    // decimals than the floored share used for the rate.
                    personGroupResult.TotalAmountPerPerson = personGroupResult.TotalAmount / numberOfPersons;
                    personGroupResult.TaxesPerPerson = personGroupResult.TotalTaxes / numberOfPersons;
                    break;
            }

            // Computed after the switch, so groups with no persons also get these values.
            personGroupResult.TotalAmountWithoutTaxes = personGroupResult.TotalAmount - personGroupResult.TotalTaxes;
            personGroupResult.TotalAmountWithoutTaxesPerPerson = personGroupResult.TotalAmountPerPerson - personGroupResult.TaxesPerPerson;

            personGroupResultsList.Add(personGroupResult);

            // sum results
            results.TotalAmount += personGroupResult.TotalAmount;
            // Performance totals add up every group, including those with no persons.
            results.TotalTaxes += personGroupResult.TotalTaxes;
        }

        results.PersonGroupsResults = personGroupResultsList;
        results.TotalAmountWithoutTaxes = results.TotalAmount - results.TotalTaxes;

        return results;
    }

    /// <summary>
    /// Ermittlung der Aufwandsentschädigung
    /// </summary>
    private static decimal CalculatePersonCompensation(decimal totalAmount, decimal? expenses)
    {
        // With no expenses the flat rate applies, with zero expenses the full amount is kept, and
        // otherwise the expenses are subtracted.
        decimal compensation = totalAmount;

        if (!expenses.HasValue)
        {
            compensation *= CompensationFlatRate;
        }
        else 
        {
            if (expenses != 0) 
            {
                compensation -= expenses.Value;
            }
        }
        return compensation;
    }

    /// <param name="totalAmount">Gesamtbetrag</param>
    /// <param name="taxRate">Steuersatz</param>
    /// <param name="expenses">Berufsauslagen in CHF (optional)</param>
    /// <param name="taxesPaidByGroup">Steuern werden durch die Gruppe übernommen</param>
    private static decimal CalculatePersonCompensationTotalAmount(decimal totalAmount, decimal taxRate, decimal? expenses, bool taxesPaidByGroup) 
    {
        decimal compensationTotalAmount;
        // The factor is the rate, or rate / (1 - rate) when the persons bear the tax themselves.
        // Example: a rate of 0.2 gives a factor of 0.25.
        decimal taxFactor = taxRate;

        if (!taxesPaidByGroup)
        {
            taxFactor = DetermineTaxesBruttoBuilder(taxFactor, taxRate);
        }

        if (!expenses.HasValue)
        {
            // Solves G - factor * 0.8 * G = net. Example: net 1000 with a factor of 0.1 gives 1000
            // / 0.92 = 1086.96, whose tax of 86.96 on 869.57 leaves 1000.
            compensationTotalAmount = totalAmount / (1 - CompensationFlatRate * taxFactor);
        }
        else if (expenses != 0)
        {
            // Solves G - factor * (G - expenses) = net for G.
            compensationTotalAmount = (totalAmount - expenses.Value * taxFactor) / (1 - taxFactor);
        }
        else
        {
            compensationTotalAmount = totalAmount / (1 - taxFactor);
        }
        return compensationTotalAmount;
    }

     /// <param name="compensation">Aufwandsentschädigung</param>
     private static decimal DetermineSumTaxes(decimal compensation, decimal taxRate, bool taxesPaidByGroup) 
    {
        // Example: compensation 1000 at a rate of 0.1 gives 100, or 100 / 0.9 = 111.11 when the
        // group does not pay the taxes.
        decimal taxes = compensation * taxRate;

        if (!taxesPaidByGroup) 
        {
            taxes = DetermineTaxesBruttoBuilder(taxes, taxRate);
        } 
        return taxes;
    }

    /// <summary>
    /// Grosses up by dividing by one minus the rate; a rate of exactly 1 throws
    /// DivideByZeroException.
    /// </summary>
    private static decimal DetermineTaxesBruttoBuilder(decimal aggregate, decimal taxRate) 
    {
        decimal taxes;
        taxes = aggregate / (1 - taxRate);
        return taxes;
    }

    private static decimal DetermineTaxRate(string tarifLocation, DateTime dateTime, decimal takings) 
    {
        decimal taxRate;

        // Uses the TaxAtSourceArtists scale for all marital statuses in the date's year.
        List<ScalePoint> scales = TaxCalculator.Default.GetCantonData(dateTime.Year, tarifLocation).ScaleData.FindBracketScale(EnmScaleType.TaxAtSourceArtists, null, EnmScaleMaritalStatus.All, dateTime.Year, true).Brackets;

        // Keeps the brackets whose lower bound is at or below the takings and puts the highest
        // first. Example: bounds 0 at 0.05 and 1000 at 0.1 with takings 1500 give 0.1.
        scales = (from scale in scales 
                       where takings >= scale.X
                       orderby scale.X descending
                       select scale).ToList();
        // Takings below every bracket give a rate of zero.
        taxRate = scales.Count > 0 ? scales[0].Y : decimal.Zero;
        return taxRate;
    }
}
