/*
 * Spreads one domicile's deduction figures across every domicile of a taxpayer and onto the
 * taxpayer's cantonal and federal totals. The cantonal amounts come from the passed domicile
 * result, while training costs are capped per domicile canton through TaxWrapper. Per-domicile
 * totals are built first, because the taxpayer's cantonal training and total figures are then read
 * back from one selected domicile.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;

internal partial class RepartitionIncomeCalculator
{
    /// <summary>
    /// Writes into each entry's Value and into taxPayerResult, and returns nothing. Every
    /// per-domicile figure except training costs is copied from incomeDomicile and domicileResult,
    /// not from the entry itself, so all entries receive the same amounts. Only the canton used for
    /// the training limits differs between entries. Throws when no entry passes the filter's
    /// IsCantonWithoutCountry predicate.
    /// </summary>
    private void DistributeDeductions(IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, ICollection<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> domiciles, IncomeDomicile incomeDomicile, IncomeDomicileResult domicileResult, int year)
    {
        // The filter needs TaxPayer set before its predicate is used in First below.
        RepartitionIncomeCalculator.CantonForeignDomicileFilter filter = new RepartitionIncomeCalculator.CantonForeignDomicileFilter();
        filter.TaxPayer = taxPayer;
        foreach (KeyValuePair<IncomeDomicile, IncomeDomicileResult> entry in domiciles)
        {
            IncomeDomicile domicile = entry.Key;
            IncomeDomicileResult result = entry.Value;
            // Cantonal values are copied unchanged from the shared domicile result; only training
            // costs are computed per entry.
            result.DetailResult.RepartitionIncome.OasiContributionsNonGainful = domicileResult.DetailResult.PurchaseResult.OasiContributionsNonGainfulCanton;
            result.DetailResult.RepartitionIncome.OtherDeductionsHandicap = domicileResult.DetailResult.VariousResult.HandicapExpensesCanton;
            result.DetailResult.RepartitionIncome.AlimoniesPayments = domicileResult.DetailResult.VariousResult.AlimoniesPayedCanton;
            result.DetailResult.RepartitionIncome.AssistancePayments = domicileResult.DetailResult.VariousResult.AssistancePayedCanton;
            // The minimum and maximum training deductions depend on the entry's own canton and the
            // tax year, so they are looked up inside the loop.
            decimal maximalDeduction = TaxWrapper.Instance.DeductionInstruction(year, new CantonType?(domicile.DomicileData.Canton));
            decimal minimalDeduction = TaxWrapper.Instance.MinimalDeductionInstruction(year, new CantonType?(domicile.DomicileData.Canton));
            bool leadingEmployed;
            // A spouse counts as employed when the net leading income is positive. Otherwise the
            // nullable net employment income is checked, where a null value counts as zero.
            if ((!(domicileResult.DetailResult.PurchaseResult.NetIncomeLeading > decimal.Zero) ? 0 : 1) == 0)
            {
                decimal? employmentNet = incomeDomicile.IncomeDetails.Purchase.EmploymentNetLeading;
                leadingEmployed = employmentNet.GetValueOrDefault() > decimal.Zero;
            }
            else
            {
                leadingEmployed = true;
            }
            bool secondEmployed;
            // Same test as for the leading person, applied to the second person's net income and
            // net employment income.
            if ((!(domicileResult.DetailResult.PurchaseResult.NetIncomeSecond > decimal.Zero) ? 0 : 1) == 0)
            {
                decimal? employmentNet = incomeDomicile.IncomeDetails.Purchase.EmploymentNetSecond;
                secondEmployed = employmentNet.GetValueOrDefault() > decimal.Zero;
            }
            else
            {
                secondEmployed = true;
            }
            // The claimed training costs are raised to the minimum only for an employed person,
            // then capped at the maximum and negated. Example: costs 300, minimum 2000, maximum
            // 12000, employed gives max(300, 2000) = 2000, then min(12000, 2000) = 2000, stored as
            // -2000. When not employed, max(300, 0) = 300 is stored as -300.
            decimal trainingCostsLeading = System.Math.Min(maximalDeduction, System.Math.Max(incomeDomicile.IncomeDetails.Various.TrainingCostsLeading, (!leadingEmployed ? 0 : 1) != 0 ? minimalDeduction : decimal.Zero)) * decimal.MinusOne;
            decimal trainingCostsSecond = System.Math.Min(maximalDeduction, System.Math.Max(incomeDomicile.IncomeDetails.Various.TrainingCostsSecond, (!secondEmployed ? 0 : 1) != 0 ? minimalDeduction : decimal.Zero)) * decimal.MinusOne;
            // The combined training costs are negative or zero, unlike the copied fields, which
            // keep the sign they have in the source.
            result.DetailResult.RepartitionIncome.TrainingCosts = trainingCostsLeading + trainingCostsSecond;
            result.DetailResult.RepartitionIncome.MedicalCareCosts = domicileResult.DetailResult.VariousResult.HealthExpensesCanton;
            result.DetailResult.RepartitionIncome.DonationsCharity = domicileResult.DetailResult.VariousResult.DonationsCharityCanton;
            result.DetailResult.RepartitionIncome.DonationsPoliticalParties = domicileResult.DetailResult.VariousResult.DonationsPoliticalPartiesCanton;
            result.DetailResult.RepartitionIncome.OtherDeductionsCareOfInfants = incomeDomicile.IncomeDetails.Various.CareOfInfantsCanton;
            result.DetailResult.RepartitionIncome.OtherDeductions = incomeDomicile.IncomeDetails.Various.OtherPaymentsCanton;
            // The per-domicile total adds all ten cantonal items, including the negated training
            // costs, so it must come after every field above is set.
            result.DetailResult.RepartitionIncome.OtherDeductionsTotal = result.DetailResult.RepartitionIncome.OasiContributionsNonGainful + result.DetailResult.RepartitionIncome.AlimoniesPayments + result.DetailResult.RepartitionIncome.AssistancePayments + result.DetailResult.RepartitionIncome.TrainingCosts + result.DetailResult.RepartitionIncome.MedicalCareCosts + result.DetailResult.RepartitionIncome.DonationsCharity + result.DetailResult.RepartitionIncome.DonationsPoliticalParties + result.DetailResult.RepartitionIncome.OtherDeductions + result.DetailResult.RepartitionIncome.OtherDeductionsCareOfInfants + result.DetailResult.RepartitionIncome.OtherDeductionsHandicap;
        }
        // Enumerable.First throws InvalidOperationException if no domicile passes the predicate.
        // This must run after the loop, because the totals read from it are filled in there.
        KeyValuePair<IncomeDomicile, IncomeDomicileResult> mainDomicile = domiciles.First(filter.IsCantonWithoutCountry);
        taxPayerResult.RepartitionIncome.OasiContributionsNonGainfulCantonal = domicileResult.DetailResult.PurchaseResult.OasiContributionsNonGainfulCanton;
        // A null federal value becomes zero, so the later federal sum never sees a null.
        taxPayerResult.RepartitionIncome.OasiContributionsNonGainfulFederal = ((!domicileResult.DetailResult.PurchaseResult.OasiContributionsNonGainfulFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.PurchaseResult.OasiContributionsNonGainfulFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.OtherDeductionsHandicapCantonal = new decimal?(domicileResult.DetailResult.VariousResult.HandicapExpensesCanton);
        taxPayerResult.RepartitionIncome.OtherDeductionsHandicapFederal = domicileResult.DetailResult.VariousResult.HandicapExpensesFederal;
        taxPayerResult.RepartitionIncome.AlimoniesPaymentsCantonal = domicileResult.DetailResult.VariousResult.AlimoniesPayedCanton;
        taxPayerResult.RepartitionIncome.AlimoniesPaymentsFederal = ((!domicileResult.DetailResult.VariousResult.AlimoniesPayedFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.AlimoniesPayedFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.AssistancePaymentsCantonal = domicileResult.DetailResult.VariousResult.AssistancePayedCanton;
        taxPayerResult.RepartitionIncome.AssistancePaymentsFederal = ((!domicileResult.DetailResult.VariousResult.AssistancePayedFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.AssistancePayedFederal.Value : decimal.Zero);
        // The cantonal training costs come from the selected domicile, because only there are they
        // capped by that canton's limits. Using domicileResult here would skip those limits.
        taxPayerResult.RepartitionIncome.TrainingCostsCantonal = mainDomicile.Value.DetailResult.RepartitionIncome.TrainingCosts;
        taxPayerResult.RepartitionIncome.TrainingCostsFederal = ((!domicileResult.DetailResult.VariousResult.TrainingCostsFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.TrainingCostsFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.MedicalCareCostsCantonal = domicileResult.DetailResult.VariousResult.HealthExpensesCanton;
        taxPayerResult.RepartitionIncome.MedicalCareCostsFederal = ((!domicileResult.DetailResult.VariousResult.HealthExpensesFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.HealthExpensesFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.DonationsCharityCantonal = domicileResult.DetailResult.VariousResult.DonationsCharityCanton;
        taxPayerResult.RepartitionIncome.DonationsCharityFederal = ((!domicileResult.DetailResult.VariousResult.DonationsCharityFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.DonationsCharityFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.DonationsPoliticalPartiesCantonal = domicileResult.DetailResult.VariousResult.DonationsPoliticalPartiesCanton;
        taxPayerResult.RepartitionIncome.DonationsPoliticalPartiesFederal = ((!domicileResult.DetailResult.VariousResult.DonationsPoliticalPartiesFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.DonationsPoliticalPartiesFederal.Value : decimal.Zero);
        taxPayerResult.RepartitionIncome.OtherDeductionsCareOfInfantsCantonal = new decimal?(incomeDomicile.IncomeDetails.Various.CareOfInfantsCanton);
        taxPayerResult.RepartitionIncome.OtherDeductionsCareOfInfantsFederal = new decimal?(incomeDomicile.IncomeDetails.Various.CareOfInfantsFederal);
        taxPayerResult.RepartitionIncome.OtherDeductionsCantonal = incomeDomicile.IncomeDetails.Various.OtherPaymentsCanton;
        taxPayerResult.RepartitionIncome.OtherDeductionsFederal = incomeDomicile.IncomeDetails.Various.OtherPaymentsFederal;
        // The cantonal total is also taken from the selected domicile, so it already holds that
        // domicile's capped training costs.
        taxPayerResult.RepartitionIncome.OtherDeductionsTotalCantonal = mainDomicile.Value.DetailResult.RepartitionIncome.OtherDeductionsTotal;
        IncomeTaxPayerRepartitionIncomeResult repartitionIncome = taxPayerResult.RepartitionIncome;
        // The federal sum reads care of infants straight from the input rather than from the
        // nullable field set above, and it leaves handicap out. Handicap is added separately after
        // its null is mapped to zero.
        decimal federalTotal = taxPayerResult.RepartitionIncome.OasiContributionsNonGainfulFederal + taxPayerResult.RepartitionIncome.AlimoniesPaymentsFederal + taxPayerResult.RepartitionIncome.AssistancePaymentsFederal + taxPayerResult.RepartitionIncome.TrainingCostsFederal + taxPayerResult.RepartitionIncome.MedicalCareCostsFederal + taxPayerResult.RepartitionIncome.DonationsCharityFederal + taxPayerResult.RepartitionIncome.DonationsPoliticalPartiesFederal + taxPayerResult.RepartitionIncome.OtherDeductionsFederal + incomeDomicile.IncomeDetails.Various.CareOfInfantsFederal;
        decimal handicapFederal = ((!domicileResult.DetailResult.VariousResult.HandicapExpensesFederal.HasValue ? 0 : 1) != 0 ? domicileResult.DetailResult.VariousResult.HandicapExpensesFederal.Value : decimal.Zero);
        // The federal total is the nine federal items plus handicap, where a null handicap value
        // counts as zero.
        repartitionIncome.OtherDeductionsTotalFederal = federalTotal + handicapFederal;
    }
}
