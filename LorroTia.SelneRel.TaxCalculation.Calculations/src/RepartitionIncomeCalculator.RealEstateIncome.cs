/*
 * Sums the real estate amounts of each domicile into that domicile's repartition result and into
 * cantonal and federal totals on the shared taxpayer result, then derives the net income figures.
 * Each domicile gets only its cantonal sums stored on its own result, while its federal sums are
 * only added to the taxpayer totals. The taxpayer result is changed on every pass of the loop, and
 * the net totals are set after the loop has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

internal partial class RepartitionIncomeCalculator
{
    private static readonly ILogger Log = LogManager.GetLogger(typeof(RepartitionIncomeCalculator));

    #region Real Estate
    /// <summary>
    /// Each entry's DetailResult, its RepartitionIncome and its RealEstateResults are read without
    /// null checks. With an empty list the loop does nothing, but the two net totals are still
    /// recalculated from whatever totals the taxpayer result already holds.
    /// </summary>
    private void AddRealEstateIncome(IncomeTaxPayerResult incomeTaxPayerResult, List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> incomeDomicileResults)
    {
        foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> keyValuePair in incomeDomicileResults)
        {
            IncomeDomicileResult incomeDomicileResultAmounts = keyValuePair.Value;
            IncomeDomicileRepartitionIncomeResult incomeDomicileRepartitionIncomeResult = incomeDomicileResultAmounts.DetailResult.RepartitionIncome;
            // The per-domicile value is overwritten with =. Calling the method twice leaves the
            // domicile figures unchanged, but the taxpayer totals, which use +=, would count them
            // twice.
            incomeDomicileRepartitionIncomeResult.RealEstateNotionalRentalValue = incomeDomicileResultAmounts.DetailResult.RealEstateResults.Sum(v => v.NotionalRentalValueCanton);
            // The cantonal and federal totals get the cantonal and the federal sums. Both are
            // accumulated with +=, so any amounts already on the taxpayer result are kept and
            // added to.
            incomeTaxPayerResult.RepartitionIncome.RealEstateNotionalRentalValueCantonal += incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateNotionalRentalValue;
            IncomeTaxPayerRepartitionIncomeResult repartitionIncome = incomeTaxPayerResult.RepartitionIncome;
            decimal realEstateNotionalRentalValueFederal = repartitionIncome.RealEstateNotionalRentalValueFederal;
            IEnumerable<DetailRealEstateResult> realEstateResults = incomeDomicileResultAmounts.DetailResult.RealEstateResults;
            // Federal amounts are nullable, and GetValueOrDefault counts a missing one as 0.
            // Example: federal values 5000, null and 2000 give 7000, which is added to the
            // existing federal total.
            Func<DetailRealEstateResult, decimal> notionalRentalValueFederalSelector = v => v.NotionalRentalValueFederal.GetValueOrDefault();
            decimal notionalRentalValueFederalSum = realEstateResults.Sum(notionalRentalValueFederalSelector);
            // No federal figure is written to the domicile result; federal amounts exist only as
            // taxpayer-wide totals.
            repartitionIncome.RealEstateNotionalRentalValueFederal = realEstateNotionalRentalValueFederal + notionalRentalValueFederalSum;
            // Rental income follows the same pattern: a cantonal sum is stored per domicile and
            // added to the cantonal total, and a federal sum is added to the federal total.
            incomeDomicileRepartitionIncomeResult.RealEstateRentalIncome = incomeDomicileResultAmounts.DetailResult.RealEstateResults.Sum(v => v.RentalIncomeCanton);
            incomeTaxPayerResult.RepartitionIncome.RealEstateRentalIncomeCantonal += incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateRentalIncome;
            IncomeTaxPayerRepartitionIncomeResult repartitionIncome1 = incomeTaxPayerResult.RepartitionIncome;
            decimal rentalIncomeFederal = repartitionIncome1.RealEstateRentalIncomeFederal;
            IEnumerable<DetailRealEstateResult> realEstateResults1 = incomeDomicileResultAmounts.DetailResult.RealEstateResults;
            Func<DetailRealEstateResult, decimal> rentalIncomeFederalSelector = v => v.RentalIncomeFederal.GetValueOrDefault();
            decimal rentalIncomeFederalSum = realEstateResults1.Sum(rentalIncomeFederalSelector);
            repartitionIncome1.RealEstateRentalIncomeFederal = rentalIncomeFederal + rentalIncomeFederalSum;
            // Maintenance is handled the same way, using the expense fields of each real estate
            // result.
            incomeDomicileRepartitionIncomeResult.RealEstateMaintenance = incomeDomicileResultAmounts.DetailResult.RealEstateResults.Sum(v => v.ExpensesCanton);
            incomeTaxPayerResult.RepartitionIncome.RealEstateMaintenanceCantonal += incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateMaintenance;
            IncomeTaxPayerRepartitionIncomeResult repartitionIncome2 = incomeTaxPayerResult.RepartitionIncome;
            decimal maintenanceFederal = repartitionIncome2.RealEstateMaintenanceFederal;
            IEnumerable<DetailRealEstateResult> realEstateResults2 = incomeDomicileResultAmounts.DetailResult.RealEstateResults;
            Func<DetailRealEstateResult, decimal> maintenanceFederalSelector = v => v.ExpensesFederal.GetValueOrDefault();
            decimal maintenanceFederalSum = realEstateResults2.Sum(maintenanceFederalSelector);
            repartitionIncome2.RealEstateMaintenanceFederal = maintenanceFederal + maintenanceFederalSum;
            // Maintenance is added, not subtracted: the expenses are stored as negative amounts. Example:
            // 12000 notional value, 6000 rent and -3000 maintenance give 15000.
            incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateIncomeNet = incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateNotionalRentalValue + incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateRentalIncome + incomeDomicileResultAmounts.DetailResult.RepartitionIncome.RealEstateMaintenance;
        }
        // The net totals are assigned, not accumulated, and they are built from totals that
        // already include earlier amounts. Example: cantonal totals of 20000, 8000 and -5000 give
        // 23000.
        incomeTaxPayerResult.RepartitionIncome.RealEstateIncomeNetCantonal = incomeTaxPayerResult.RepartitionIncome.RealEstateNotionalRentalValueCantonal + incomeTaxPayerResult.RepartitionIncome.RealEstateRentalIncomeCantonal + incomeTaxPayerResult.RepartitionIncome.RealEstateMaintenanceCantonal;
        // The federal net uses only the federal totals. No per-domicile federal net exists to
        // match the cantonal one.
        incomeTaxPayerResult.RepartitionIncome.RealEstateIncomeNetFederal = incomeTaxPayerResult.RepartitionIncome.RealEstateNotionalRentalValueFederal + incomeTaxPayerResult.RepartitionIncome.RealEstateRentalIncomeFederal + incomeTaxPayerResult.RepartitionIncome.RealEstateMaintenanceFederal;
    }
    #endregion
}
