/*
 * Computes cantonal figures for miscellaneous income and deductions from one PurchaseDetailModel,
 * and federal figures too unless onlyCanton is set. Received income is copied as a positive
 * amount, while each deduction is stored negated. Each total is therefore a plain sum of signed
 * values: income plus negative expenses plus the negative pillar 3a and Lob payments. Training
 * costs are the one clamped deduction, bounded per person by a minimum and a cap from the tax
 * wrapper, looked up by year and canton (null canton for federal). The public Add methods change
 * totals this method sets, so they must run after it.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using VelbeVik;

internal class VariousIncomeCalculator {

    /// <summary>
    /// When onlyCanton is true, no federal field is assigned here and the federal totals come back
    /// null.
    /// </summary>
    public DetailVariousResult CalculateVariousIncome(PurchaseDetailModel taxableIncomeDataIntern, bool onlyCanton) {
        DetailVariousResult result = new DetailVariousResult();
        result.Id = taxableIncomeDataIntern.Detail.Id;
        result.AlimoniesReceivedCanton = taxableIncomeDataIntern.Detail.AlimoniesReceived;
        result.AssistanceReceivedCanton = taxableIncomeDataIntern.Detail.AssistanceReceived;
        // Negating the deductions makes them subtract when the totals are formed by plain
        // addition. For example, 300 of charity donations becomes -300.
        result.DonationsCharityCanton = taxableIncomeDataIntern.Detail.DonationsCharity * -1;
        result.DonationsPoliticalPartiesCanton = taxableIncomeDataIntern.Detail.DonationsPoliticalParties * -1;
        result.HandicapExpensesCanton = taxableIncomeDataIntern.Detail.HandicapExpenses * -1;
        // The leading and second persons' Lob payments are pooled into one negative amount.
        result.PaymentLobCanton = (taxableIncomeDataIntern.Detail.PaymentLobLeading + taxableIncomeDataIntern.Detail.PaymentLobSecond) * -1;
        result.AlimoniesPayedCanton = taxableIncomeDataIntern.Detail.AlimoniesPayed * -1;
        result.AssistancePayedCanton = taxableIncomeDataIntern.Detail.AssistancePayed * -1;

        // Both limits are looked up for this year and canton. The federal pair below is looked up
        // with a null canton.
        decimal deductionInstruction = TaxWrapper.Instance.DeductionInstruction(taxableIncomeDataIntern.Year, taxableIncomeDataIntern.Canton);
        decimal minimalDeductionInstruction = TaxWrapper.Instance.MinimalDeductionInstruction(taxableIncomeDataIntern.Year, taxableIncomeDataIntern.Canton);
        // A person counts as earning if either the purchase result or the purchase detail shows
        // positive net employment income. Only an earning person gets the minimal training
        // deduction at cantonal level.
        bool showLeadingPersonLessProfessionalExpenses = taxableIncomeDataIntern.PurchaseResult.NetIncomeLeading > 0 || taxableIncomeDataIntern.PurchaseDetail.EmploymentNetLeading > 0;
        bool showSecondPersonLessProfessionalExpenses = taxableIncomeDataIntern.PurchaseResult.NetIncomeSecond > 0 || taxableIncomeDataIntern.PurchaseDetail.EmploymentNetSecond > 0;
        // Clamps the claimed costs. With a cap of 12000 and a minimum of 2000: claimed 500 by an
        // earning person gives Max(500, 2000) = 2000, so -2000. Claimed 15000 is capped to -12000.
        // Claimed 500 by a non-earner gives Max(500, 0) = 500, so -500.
        decimal trainingCostLeading = Math.Min(deductionInstruction, Math.Max(taxableIncomeDataIntern.Detail.TrainingCostsLeading, showLeadingPersonLessProfessionalExpenses ? minimalDeductionInstruction : 0)) * -1;
        decimal trainingCostSecond = Math.Min(deductionInstruction, Math.Max(taxableIncomeDataIntern.Detail.TrainingCostsSecond, showSecondPersonLessProfessionalExpenses ? minimalDeductionInstruction : 0)) * -1;
        // The second person's training cost counts only when the partnership has an active second
        // person. Otherwise the total is the leading person's share alone.
        result.TrainingCostsCanton = trainingCostLeading + (!CommonHelper.IsSecondPersonActive(taxableIncomeDataIntern.Partnership) ? 0 : trainingCostSecond);

        if (!onlyCanton) {
            result.AlimoniesReceivedFederal = result.AlimoniesReceivedCanton;
            result.AssistanceReceivedFederal = result.AssistanceReceivedCanton;

            // Unlike the cantonal rule, the federal minimum is applied to both persons whether or
            // not they have net income.
            decimal deductionInstructionFederal = TaxWrapper.Instance.DeductionInstruction(taxableIncomeDataIntern.Year, null);
            decimal minimalDeductionInstructionFederal = TaxWrapper.Instance.MinimalDeductionInstruction(taxableIncomeDataIntern.Year, null);
            decimal trainingCostLeadingFederal = Math.Min(deductionInstructionFederal, Math.Max(taxableIncomeDataIntern.Detail.TrainingCostsLeading, minimalDeductionInstructionFederal)) * -1;
            decimal trainingCostSecondFederal = Math.Min(deductionInstructionFederal, Math.Max(taxableIncomeDataIntern.Detail.TrainingCostsSecond, minimalDeductionInstructionFederal)) * -1;
            result.TrainingCostsFederal = trainingCostLeadingFederal + (!CommonHelper.IsSecondPersonActive(taxableIncomeDataIntern.Partnership) ? 0 : trainingCostSecondFederal);

            result.DonationsCharityFederal = result.DonationsCharityCanton;
            result.DonationsPoliticalPartiesFederal = result.DonationsPoliticalPartiesCanton;
            result.HandicapExpensesFederal = result.HandicapExpensesCanton;
            result.PaymentLobFederal = result.PaymentLobCanton;
            result.AlimoniesPayedFederal = result.AlimoniesPayedCanton;
            result.AssistancePayedFederal = result.AssistancePayedCanton;
            // The 3a figure is computed the same way as the cantonal one below, so both levels
            // carry the same value.
            result.Payment3AFederal = CalculatePayment3A(taxableIncomeDataIntern);
            result.Payment3ALobTotalFederal = result.Payment3AFederal + result.PaymentLobFederal;
        }

        result.Payment3ACanton = CalculatePayment3A(taxableIncomeDataIntern);
        result.Payment3ALobTotalCanton = result.Payment3ACanton + result.PaymentLobCanton;
        // Unlike the other deductions, insurance premiums are kept positive and left out of every
        // total this method builds.
        result.InsurancePrimes = CalculateInsurancePrimes(taxableIncomeDataIntern);

        // The second pillar flag is worked out by IncomeTaxCalculator from the taxpayer, the
        // second purchase result, the purchase detail and this detail.
        result.WithSocialDeduction = IncomeTaxCalculator.CalculateSecondPillarType(taxableIncomeDataIntern.TaxPayer, taxableIncomeDataIntern.SecondPurchaseResult, taxableIncomeDataIntern.PurchaseDetail, taxableIncomeDataIntern.Detail);

        // The expense totals are computed only after every signed deduction on result has been
        // set, because they read those fields.
        result.VariousExpensesTotalCanton = SumVariousExpensesCanton(taxableIncomeDataIntern.Detail, result);
        result.VariousExpensesTotalFederal = SumVariousExpensesFederal(taxableIncomeDataIntern.Detail, result, onlyCanton);

        result.VariousIncomeTotalCanton = SumVariousIncomeCanton(result);
        result.VariousIncomeTotalFederal = SumVariousIncomeFederal(result, onlyCanton);

        // The total income reads VariousIncomeTotalCanton and Payment3ALobTotalCanton from result,
        // so it must come last.
        result.TotalIncomeCanton = SumTotalIncomeCanton(result, result.VariousExpensesTotalCanton);
        result.TotalIncomeFederal = SumTotalIncomeFederal(result, result.VariousExpensesTotalFederal, onlyCanton);

        // This calculator contributes no asset amount.
        result.TotalAsset = 0;

        return result;
    }

    /// <summary>
    /// The explicit health premium is added together with any health and savings premium deductions
    /// already on result, each treated as zero when null. The federal total is nullable: after an
    /// onlyCanton run it stays null whatever is added. The total income fields are not recomputed.
    /// </summary>
    public void AddInsurancePrimesExpenses(DetailVariousResult result, decimal healthInsurancePrimesCanton, decimal? healthInsurancePrimesFederal) {
        result.VariousExpensesTotalCanton += healthInsurancePrimesCanton + (result.HealthInsurancePrimesCanton ?? 0) + (result.DeductionInsurancePrimesSavingsCantonal ?? 0);
        result.VariousExpensesTotalFederal += (healthInsurancePrimesFederal ?? 0) + (result.HealthInsurancePrimesFederal ?? 0) + (result.DeductionInsurancePrimesSavingsFederal ?? 0);
    }

    /// <summary>
    /// Adds the given premium values to the expense totals. A null federal value counts as zero,
    /// and a null federal total stays null.
    /// </summary>
    public void AddVariousExpenses(DetailVariousResult result, decimal valueInsurancePrimesCanton, decimal? valueInsurancePrimesFederal) {
        result.VariousExpensesTotalCanton += valueInsurancePrimesCanton;
        result.VariousExpensesTotalFederal += valueInsurancePrimesFederal ?? 0;
    }

    private decimal SumVariousIncomeCanton(DetailVariousResult result) {
        return
            result.AlimoniesReceivedCanton +
            result.AssistanceReceivedCanton;
    }

    /// <summary>
    /// Treats a null federal income field as zero. The result is null only in onlyCanton mode.
    /// </summary>
    private decimal? SumVariousIncomeFederal(DetailVariousResult result, bool onlyCanton) {
        if (onlyCanton) return null;
        decimal valueAlimoniesReceivedFederal = (result.AlimoniesReceivedFederal != null) ? result.AlimoniesReceivedFederal.Value : 0;
        decimal valueAssistanceReceivedFederal = (result.AssistanceReceivedFederal != null) ? result.AssistanceReceivedFederal.Value : 0;
        decimal totalVariousIncomeFederal = valueAlimoniesReceivedFederal + valueAssistanceReceivedFederal;
        return totalVariousIncomeFederal;
    }

    /// <summary>
    /// Care of infants and other payments are taken straight from the input detail, not negated
    /// here. Their sign is whatever the detail holds.
    /// </summary>
    private decimal SumVariousExpensesCanton(IncomeDetailVarious incomeDetailVarious, DetailVariousResult result) {
        return
            result.DonationsCharityCanton +
            result.DonationsPoliticalPartiesCanton +
            result.HandicapExpensesCanton +
            result.AlimoniesPayedCanton +
            result.AssistancePayedCanton +
            result.TrainingCostsCanton +
            incomeDetailVarious.CareOfInfantsCanton +
            incomeDetailVarious.OtherPaymentsCanton;
    }

    /// <summary>
    /// Mirrors the cantonal sum, with each null federal deduction counted as zero. Care of infants
    /// and other payments come from their own federal fields on the detail.
    /// </summary>
    private decimal? SumVariousExpensesFederal(IncomeDetailVarious incomeDetailVarious, DetailVariousResult result, bool onlyCanton) {
        if (onlyCanton) return null;
        decimal valueDonationsCharityFederal = (result.DonationsCharityFederal != null) ? result.DonationsCharityFederal.Value : 0;
        decimal valueDonationsPoliticalPartiesFederal = (result.DonationsPoliticalPartiesFederal != null) ? result.DonationsPoliticalPartiesFederal.Value : 0;
        decimal valueHandicapExpensesFederal = (result.HandicapExpensesFederal != null) ? result.HandicapExpensesFederal.Value : 0;
        decimal valueAlimoniesPayedFederal = (result.AlimoniesPayedFederal != null) ? result.AlimoniesPayedFederal.Value : 0;
        decimal valueAssistancePayedFederal = (result.AssistancePayedFederal != null) ? result.AssistancePayedFederal.Value : 0;
        decimal valueTrainingCostsFederal = (result.TrainingCostsFederal != null) ? result.TrainingCostsFederal.Value : 0;
        decimal totalVariousExpensesFederal = valueDonationsCharityFederal+
            valueDonationsPoliticalPartiesFederal+
            valueHandicapExpensesFederal+
            valueAlimoniesPayedFederal+
            valueAssistancePayedFederal+
            valueTrainingCostsFederal+
            incomeDetailVarious.CareOfInfantsFederal+
            incomeDetailVarious.OtherPaymentsFederal;

        return totalVariousExpensesFederal;
    }

    /// <summary>
    /// Adds the health and other premiums to both persons' 3b payments, all as given on the detail.
    /// </summary>
    private decimal CalculateInsurancePrimes(PurchaseDetailModel taxableIncomeDataIntern) {
        return
            taxableIncomeDataIntern.Detail.HealthInsurancePrimes +
            taxableIncomeDataIntern.Detail.OtherInsurancePrimes +
            taxableIncomeDataIntern.Detail.Payment3BLeading +
            taxableIncomeDataIntern.Detail.Payment3BSecond;
    }

    /// <summary>
    /// Pools both persons' 3a payments and negates them as a deduction. For example, 7000 and 3000
    /// give -10000.
    /// </summary>
    private decimal CalculatePayment3A(PurchaseDetailModel taxableIncomeDataIntern) {
        return (taxableIncomeDataIntern.Detail.Payment3ALeading + taxableIncomeDataIntern.Detail.Payment3ASecond) * -1;
    }

    /// <summary>
    /// For example, income 5000, expenses -4000 and 3a/Lob -10000 give a total of -9000.
    /// </summary>
    private decimal SumTotalIncomeCanton(DetailVariousResult result, decimal totalVariousExpensesCanton) {
        return result.VariousIncomeTotalCanton + totalVariousExpensesCanton + result.Payment3ALobTotalCanton;
    }

    /// <summary>
    /// Same sum as the cantonal total, with each null part counted as zero. The result is null in
    /// onlyCanton mode.
    /// </summary>
    private decimal? SumTotalIncomeFederal(DetailVariousResult result, decimal? deductionsVariousTotalFederal, bool onlyCanton) {
        if (onlyCanton) return null;
        decimal valueVariousIncomeFederal = (result.VariousIncomeTotalFederal != null) ? result.VariousIncomeTotalFederal.Value : 0;
        decimal valuevariousExpensesFederal = (deductionsVariousTotalFederal != null) ? deductionsVariousTotalFederal.Value : 0;
        decimal valuePayment3ALobFederal = (result.Payment3ALobTotalFederal != null) ? result.Payment3ALobTotalFederal.Value : 0;

        decimal totalIncome = valueVariousIncomeFederal + valuevariousExpensesFederal + valuePayment3ALobFederal;
        return totalIncome;
    }
}
