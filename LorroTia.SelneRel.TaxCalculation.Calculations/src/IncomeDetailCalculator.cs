/*
 * Builds the detailed income and asset result for one tax calculation: it copies the per-category
 * results from the DetailCalculationContext into a new IncomeDetailResult, then fills in cantonal
 * and federal deductions and category totals. Most deduction amounts come from
 * Wrapper.TaxWrapper.Instance, fed with TaxAmountTotals amounts, and are stored with their sign
 * flipped, so that a wrapper value of 3000 is kept as -3000. When bePartialTaxFederal is true, the
 * insurance, health, social-deduction and federal steps are skipped and those fields keep their
 * defaults, while the cantonal category totals are still summed. Several steps read values that
 * earlier steps wrote into the result, so the order of the steps inside CalculateIncomeDetail
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using Ex = LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using BO = LorroTia.SelneRel.BusinessObjects;
using Wrapper = LorroTia.SelneRel.TaxCalculation.Wrapper;
using ExIA = LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using ExWE = LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

/// <summary>
/// This class contains methods for the detailed individual calculations.
/// </summary>
internal class IncomeDetailCalculator
{
    /// <summary>
    /// Calculates the details for one tax result.
    /// </summary>
    /// <param name="totalParameter">The parameter for the total calculation.</param>
    /// <param name="parameter">The parameter for the detailed calculation.</param>
    /// <param name="purchaseResult">The purchase result.</param>
    /// <param name="parameterIncomeDetailPurchase">The parameter income detail purchase.</param>
    /// <param name="bePartialTaxFederal">if set to <c>true</c> [be partial tax federal].</param>
    /// <param name="dateDomicileStart">The date domicile start.</param>
    /// <param name="dateDomicileEnd">The date domicile stop.</param>
    /// <returns>The result of the detailed calculation.</returns>
    public ExIA.IncomeDetailResult CalculateIncomeDetail(TaxAmountTotals totalParameter, DetailCalculationContext parameter, ExIA.DetailPurchaseResult purchaseResult, LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase parameterIncomeDetailPurchase,
        bool bePartialTaxFederal, DateTime? dateDomicileStart, DateTime? dateDomicileEnd)
    {
        // Both arguments are checked before anything else is read, so a missing argument fails
        // with ArgumentNullException instead of a NullReferenceException deep inside a wrapper
        // call.
        if (totalParameter == null)
        {
            throw new ArgumentNullException("totalParameter");
        }

        if (parameter == null)
        {
            throw new ArgumentNullException("parameter");
        }

        // DateTime.MinValue and DateTime.MaxValue are rejected as calculation dates before any
        // result is built, so none of the date-based wrapper calls below ever receives either
        // value.
        if (parameter.CalculationDate == DateTime.MinValue || parameter.CalculationDate == DateTime.MaxValue)
        {
            throw new Ex.GeneralLogicException(
                string.Format(CultureInfo.CurrentCulture, "The end of the domicile period is not a valid date: '{0}'", parameter.CalculationDate), null);
        }

        // Each category collection is copied through ToList into a new Collection, so adding or
        // removing items on the result does not change the context's sequences; the items
        // themselves are the same objects. PurchaseResult, PensionResult and VariousResult are
        // taken over from the context rather than created here. Both surcharge values are computed
        // up front from the debt and real estate results, and the federal one is null when
        // bePartialTaxFederal is true.
        var incomeResult = new ExIA.IncomeDetailResult
                            {
                                PurchaseResult = parameter.PurchaseResult,
                                PensionResult = parameter.PensionResult,
                                VariousResult = parameter.VariousResult,
                                AssetsResults = new System.Collections.ObjectModel.Collection<ExIA.DetailAssetsResult>(parameter.AssetsResults.ToList()),
                                DebtResults = new System.Collections.ObjectModel.Collection<ExIA.DetailDebtResult>(parameter.DebtResults.ToList()),
                                ThirdPartyChildCareResults =
                                    new System.Collections.ObjectModel.Collection<ExIA.DetailThirdPartyChildCareResult>(parameter.ThirdPartyChildCareResults.ToList()),
                                RealEstateResults =
                                    new System.Collections.ObjectModel.Collection<ExIA.DetailRealEstateResult>(parameter.RealEstateResults.ToList()),
                                CorrectionResults =
                                    new System.Collections.ObjectModel.Collection<ExIA.DetailCorrectionResult>(parameter.CorrectionResults.ToList()),
                                BusinessResults =
                                    new System.Collections.ObjectModel.Collection<ExIA.DetailBusinessResult>(parameter.BusinessResults.ToList()),
                                SurchargeDebtInterestsCanton =
                                    this.CalculateSurchargeDebtInterestsCanton(parameter.Detail, parameter.DebtResults.ToList(), parameter.RealEstateResults.ToList(),
                                                                               parameter.Year),
                                SurchargeDebtInterestsFederal =
                                    this.CalculateSurchargeDebtInterestsFederal(parameter.Detail, parameter.DebtResults.ToList(), parameter.RealEstateResults.ToList(),
                                                                                parameter.Year, bePartialTaxFederal)
                            };

        // This sum must be set before CalculateHealthExpenses runs, because that method passes
        // incomeResult.SavingInterests into the insurance deduction. An empty AssetsResults gives
        // 0.
        incomeResult.SavingInterests = parameter.AssetsResults.Sum(ii => ii.SavingInterests);


        // This whole block runs only when the federal tax is not partial. It also holds the
        // cantonal insurance, health and social deductions, so with a partial federal tax those
        // cantonal fields stay at their defaults as well.
        if (bePartialTaxFederal == false)
        {
            // The child count and the half flag come from the intermediate result and are passed
            // unchanged to both insurance deduction calls below.
            var children = parameter.IntermediateResult.TaxPayerResult.ChildrenCount;
            bool childrenHalf = parameter.IntermediateResult.ChildrenHalf;

            // The cantonal call must come before the federal one and before
            // AddInsurancePrimesExpenses. Each call adds its 3B amount to a running 3A total, so
            // running either call a second time would count that amount twice.
            this.CalculateHealthExpenses(parameter, dateDomicileStart, dateDomicileEnd, incomeResult, children, childrenHalf, true); //Kanton!
            this.CalculateHealthExpenses(parameter, dateDomicileStart, dateDomicileEnd, incomeResult, children, childrenHalf, false);     // Federal

            // The cantonal and the federal health care deduction use the same canton and the same
            // health expenses and differ only in the total passed: Amount02 here and Amount03 in
            // the next call.
            decimal healthCareCanton = Wrapper.TaxWrapper.Instance.DeductionHealthCareCosts(parameter.Year, new CantonType?(parameter.Canton), totalParameter.Amount02,
                                                                                            parameter.Detail.Various.HealthExpenses);
            decimal healthCareFederal = Wrapper.TaxWrapper.Instance.DeductionHealthCareCosts(parameter.Year, new CantonType?(parameter.Canton), totalParameter.Amount03,
                                                                                             parameter.Detail.Various.HealthExpenses);

            // AddInsurancePrimesExpenses reads DeductionInsurancePrimesCanton and
            // DeductionInsurancePrimesFederal, which only exist on the result after both
            // CalculateHealthExpenses calls above have run.
            var variousCalculator = new VariousIncomeCalculator();
            variousCalculator.AddInsurancePrimesExpenses(parameter.VariousResult, incomeResult.DeductionInsurancePrimesCanton, incomeResult.DeductionInsurancePrimesFederal);
            variousCalculator.AddVariousExpenses(parameter.VariousResult, healthCareCanton, healthCareFederal);

            // The health deductions are stored on incomeResult.VariousResult after
            // AddVariousExpenses has received them. CalculateTotalIncomeCantonWithoutRepartition
            // and its federal counterpart later read these two fields.
            incomeResult.VariousResult.HealthExpensesCanton = healthCareCanton;
            incomeResult.VariousResult.HealthExpensesFederal = healthCareFederal;
        }

        // The cantonal pure income is always taken from FinalIncome, but the federal one is set
        // from OverriddenAmount only for a full federal tax. Otherwise it keeps its default, which
        // the federal total treats as zero.
        incomeResult.PureIncomeCanton = parameter.FinalIncome;
        if (bePartialTaxFederal == false)
        {
            incomeResult.PureIncomeFederal = parameter.OverriddenAmount;
        }

        incomeResult.NetAssets = parameter.FinalWealth;

        if (bePartialTaxFederal == false)
        {
            // The asset deduction must be set before the modest-income deductions below, because
            // CalculateAssetsWithDeduction adds result.DeductionAssets to Amount06.
            incomeResult.DeductionAssets = this.DeterminateDeductionAssets(totalParameter, parameter);

            // A canton gives the cantonal child deduction and null gives the federal one. Amount02
            // serves as the child allowance for the canton and Amount03 for the federal tax. The
            // per-child details are copied into a new list, and the total is stored negated.
            var deductionChildrenCanton = this.DeterminateDeductionChildrenByCanton(parameter, new CantonType?(parameter.Canton), totalParameter.Amount02);
            incomeResult.DeductionChildrenDetailsCanton = new List<ExIA.DeductionChild>(deductionChildrenCanton.DeductionChildList);
            incomeResult.DeductionChildrenCanton = this.DeterminateDeductionChildren(deductionChildrenCanton);

            var deductionChildrenFederal = this.DeterminateDeductionChildrenByCanton(parameter, null, totalParameter.Amount03);
            incomeResult.DeductionChildrenDetailsFederal = new List<ExIA.DeductionChild>(deductionChildrenFederal.DeductionChildList);
            incomeResult.DeductionChildrenFederal = this.DeterminateDeductionChildren(deductionChildrenFederal);

            // The child and personal deductions must be stored before
            // DeterminateDeductionModestIncomesCanton and DeterminateDeductionModestIncomesFederal
            // run, because both add these values to the income they pass on.
            incomeResult.DeductionIndividualCanton = this.DeterminateDeductionIndividualCantons(parameter, totalParameter);
            // Passing false as withoutFederal means the federal personal deduction, the
            // modest-income deduction and the dual income deduction below are never null on this
            // path.
            incomeResult.DeductionIndividualFederal = this.DeterminateDeductionIndividualFederal(parameter, totalParameter, false);

            incomeResult.DeductionLowIncomesCanton = this.DeterminateDeductionModestIncomesCanton(totalParameter, parameter, incomeResult);
            incomeResult.DeductionLowIncomesFederal = this.DeterminateDeductionModestIncomesFederal(totalParameter, parameter, incomeResult, false);

            // The cantonal dual income deduction takes its occupational expenses from the cantonal
            // purchase result. The federal call below also passes parameterIncomeDetailPurchase
            // and uses null as the canton.
            incomeResult.DeductionsDualIncomeCanton = this.CalculateDeductionsDualIncomeCanton(purchaseResult, parameter.Year, parameter.Partnership, totalParameter,
                                                                                               new CantonType?(parameter.Canton));
            incomeResult.DeductionsDualIncomeFederal = this.CalculateDeductionsDualIncomeFederal(parameterIncomeDetailPurchase, purchaseResult, parameter.Year,
                                                                                                 parameter.Partnership, totalParameter, null, false);

            // Every cantonal social deduction is summed together with the manual cantonal
            // correction. For example, children -6000, personal -2600, modest incomes 0 and dual
            // income -500 with a correction of 0 give -9100.
            incomeResult.SocialDeductionCanton = incomeResult.DeductionChildrenCanton + incomeResult.DeductionIndividualCanton +
                                                 incomeResult.DeductionLowIncomesCanton + incomeResult.DeductionsDualIncomeCanton + parameter.Detail.Various.SocialDeductionsCorrectionsCantonal;

            // These federal terms are nullable, but on this path none of them is null, because
            // withoutFederal is passed as false above.
            incomeResult.SocialDeductionFederal = incomeResult.DeductionChildrenFederal + incomeResult.DeductionIndividualFederal + incomeResult.DeductionLowIncomesFederal +
                                                  incomeResult.DeductionsDualIncomeFederal + parameter.Detail.Various.SocialDeductionsCorrectionsFederal;
            // The federal category totals are only summed when the federal tax is not partial;
            // with a partial federal tax they keep their defaults.
            incomeResult.TotalBusinessIncomeFederal = parameter.BusinessResults.Sum(ii => ii.TotalIncomeFederal);
            incomeResult.TotalRealEstateIncomeFederal = parameter.RealEstateResults.Sum(ii => ii.TotalIncomeFederal);
            incomeResult.TotalRealestateMortgagesInterestsFederal = parameter.RealEstateResults.Sum(ii => ii.MortgageInterestsFederal);
            incomeResult.TotalRealEstateRentalIncomeFederal = parameter.RealEstateResults.Sum(ii => ii.RentalIncomeFederal);
            incomeResult.TotalRealEstateNotionalRentalIncomeFederal = parameter.RealEstateResults.Sum(ii => ii.NotionalRentalValueFederal);
            incomeResult.TotalRealEstateExpensesFederal = parameter.RealEstateResults.Sum(ii => ii.ExpensesFederal);
            incomeResult.TotalRealEstateGroundRentFederal = parameter.RealEstateResults.Sum(ii => ii.GroundRentFederal);
            incomeResult.TotalAssetsIncomeFederal = parameter.AssetsResults.Sum(ii => ii.TotalIncomeFederal);
            incomeResult.TotalAssestIncomeReducedFederal = parameter.AssetsResults.Sum(ii => ii.IncomeReducedFederal);
            incomeResult.TotalDebtIncomeFederal = parameter.DebtResults.Sum(ii => ii.TotalIncomeFederal);
            // The federal correction total also includes the federal debt interest surcharge that
            // was worked out in the initializer.
            incomeResult.TotalCorrectionsIncomeFederal = parameter.CorrectionResults.Sum(ii => ii.TotalIncomeFederal) + incomeResult.SurchargeDebtInterestsFederal;
            // The asset social deduction is the already negated asset deduction plus the other
            // asset social deductions given in the detail.
            incomeResult.SocialDeductionAsset = incomeResult.DeductionAssets + parameter.Detail.Various.OtherSocialDeductionsAssets;
        }

        // From here on the totals are computed on every path: the cantonal income totals, the
        // asset totals and the child care expenses for both the canton and the federal tax. A
        // category with no entries adds up to 0.
        incomeResult.TotalBusinessIncomeCanton = parameter.BusinessResults.Sum(ii => ii.TotalIncomeCanton);
        incomeResult.TotalBusinessAssets = parameter.BusinessResults.Sum(ii => ii.TotalAsset);
        incomeResult.TotalThirdPartyChildCareExpensesCanton = parameter.ThirdPartyChildCareResults.Sum(ii => ii.ExpensesCanton);
        incomeResult.TotalThirdPartyChildCareExpensesFederal = parameter.ThirdPartyChildCareResults.Sum(ii => ii.ExpensesFederal);
        incomeResult.TotalRealEstateIncomeCanton = parameter.RealEstateResults.Sum(ii => ii.TotalIncomeCanton);
        incomeResult.TotalRealestateMortgagesInterestsCanton = parameter.RealEstateResults.Sum(ii => ii.MortgageInterestsCanton);
        incomeResult.TotalRealEstateRentalIncomeCanton = parameter.RealEstateResults.Sum(ii => ii.RentalIncomeCanton);
        incomeResult.TotalRealEstateNotionalRentalIncomeCanton = parameter.RealEstateResults.Sum(ii => ii.NotionalRentalValueCanton);
        incomeResult.TotalRealEstateExpensesCanton = parameter.RealEstateResults.Sum(ii => ii.ExpensesCanton);
        incomeResult.TotalRealEstateGroundRentCanton = parameter.RealEstateResults.Sum(ii => ii.GroundRentCanton);
        incomeResult.TotalRealEstateAssets = parameter.RealEstateResults.Sum(ii => ii.TotalAsset);
        incomeResult.TotalRealEstateTaxablePropertyValue = parameter.RealEstateResults.Sum(ii => ii.TaxablePropertyValue);
        incomeResult.TotalRealEstateMortgages = parameter.RealEstateResults.Sum(ii => ii.Mortgage);
        incomeResult.TotalAssetsIncomeCanton = parameter.AssetsResults.Sum(ii => ii.TotalIncomeCanton);
        incomeResult.TotalAssetsAssets = parameter.AssetsResults.Sum(ii => ii.TotalAsset);
        incomeResult.TotalAssestIncomeReducedCanton = parameter.AssetsResults.Sum(ii => ii.IncomeReducedCanton);
        incomeResult.TotalDebtIncomeCanton = parameter.DebtResults.Sum(ii => ii.TotalIncomeCanton);
        incomeResult.TotalDebtAssets = parameter.DebtResults.Sum(ii => ii.TotalAsset);
        // The cantonal correction total includes the cantonal debt interest surcharge, in the same
        // way as the federal one above.
        incomeResult.TotalCorrectionsIncomeCanton = parameter.CorrectionResults.Sum(ii => ii.TotalIncomeCanton) + incomeResult.SurchargeDebtInterestsCanton;
        // Both totals read values set earlier in this method. With a partial federal tax,
        // SocialDeductionAsset, SocialDeductionCanton and the health expenses come from their
        // defaults, because the block that sets them was skipped.
        incomeResult.TotalAssetWithoutRepartition = this.CalculateTotalAssetsWithoutRepartition(incomeResult);
        incomeResult.TotalIncomeCantonWithoutRepartition = this.CalculateTotalIncomeCantonWithoutRepartition(incomeResult);

        if (bePartialTaxFederal == false)
        {
            // The federal total without repartition is only computed for a full federal tax, so
            // with a partial federal tax it keeps its default.
            incomeResult.TotalIncomeFederalWithoutRepartition = this.CalculateTotalIncomeFederalWithoutRepartition(incomeResult);
        }

        return incomeResult;
    }

    /// <summary>
    /// Calculates the insurance prime deductions for the canton or the federal tax.
    /// </summary>
    /// <param name="dd">The detail parameter.</param>
    /// <param name="dateDomicileStart">The date of the start of the domicile</param>
    /// <param name="dateDomicileEnd">The date of the end of the domicile</param>
    /// <param name="incomeResult">The overall result.</param>
    /// <param name="children">The number of children.</param>
    /// <param name="childrenHalf">IF the children deduction is one half.</param>
    /// <param name="isCanton">If set to <c>true</c> the cantonal values are calculated, otherwise the federal ones.</param>
    void CalculateHealthExpenses(DetailCalculationContext dd, DateTime? dateDomicileStart, DateTime? dateDomicileEnd,
                                 ExIA.IncomeDetailResult incomeResult, int children, bool childrenHalf, bool isCanton = false)
    {
        // The leading and the second earner's 3B payments are added into one amount before the
        // call. Passing a null canton asks for the federal insurance deduction.
        // incomeResult.SavingInterests must already be set by the caller.
        Wrapper.ExchangeObjects.DeductionInsurance primes = IncomeTaxCalculator.CreateInsuranceDeduction(
            dd.Year,
            isCanton ? new CantonType?(dd.Canton) : null,
            dd.Partnership,
            dd.VariousResult.WithSocialDeduction,
            dd.Detail.Various.InsuranceDeductionsLumpsum,
            dd.Detail.Various.Payment3BLeading + dd.Detail.Various.Payment3BSecond,
            dd.Detail.Various.OtherInsurancePrimes,
            dd.Detail.Various.HealthInsurancePrimes,
            dd.Detail.Various.HealthInsurancePrimesReduction,
            incomeResult.SavingInterests,
            dateDomicileStart,
            dateDomicileEnd,
            dd.IntermediateResult.ChildParameters,
            dd.CalculationDate,
            children,
            childrenHalf);

        // Every amount from the insurance deduction is stored with its sign flipped. The 3B amount
        // is then added to the running 3A total, where a null 3B value adds 0.
        if (isCanton)
        {
            incomeResult.DeductionInsurancePrimesCanton = primes.CombinedDeduction * -1;
            incomeResult.VariousResult.Payment3BCanton = primes.Primes3B * -1;
            incomeResult.VariousResult.DeductionInsurancePrimesSavingsCantonal = primes.InterestsOnSavings * -1;
            incomeResult.VariousResult.HealthInsurancePrimesCanton = primes.PrimesHealthInsurance * -1;
            incomeResult.VariousResult.InsurancePrimesDeductionTotalWithout3BCanton = this.CalculateTotalInsurancePrimeDeduction(primes);
            // This is an accumulation, not an assignment, so calling this method twice with the
            // same flag adds the 3B amount twice.
            incomeResult.VariousResult.Payment3ALobTotalCanton += incomeResult.VariousResult.Payment3BCanton ?? 0M;
        }
        else
        {
            incomeResult.DeductionInsurancePrimesFederal = primes.CombinedDeduction * -1;
            incomeResult.VariousResult.Payment3BFederal = primes.Primes3B * -1;
            incomeResult.VariousResult.DeductionInsurancePrimesSavingsFederal = primes.InterestsOnSavings * -1;
            incomeResult.VariousResult.HealthInsurancePrimesFederal = primes.PrimesHealthInsurance * -1;
            incomeResult.VariousResult.InsurancePrimesDeductionTotalWithout3BFederal = this.CalculateTotalInsurancePrimeDeduction(primes);
            // This mirrors the cantonal branch for the federal fields, with the same accumulation
            // of the 3B amount into the federal 3A total.
            incomeResult.VariousResult.Payment3ALobTotalFederal += incomeResult.VariousResult.Payment3BFederal ?? 0M;
        }
    }

    /// <summary>
    /// Calculates the total insurance prime deduction.
    /// </summary>
    /// <param name="deduction">The deduction.</param>
    /// <returns> </returns>
    decimal CalculateTotalInsurancePrimeDeduction(Wrapper.ExchangeObjects.DeductionInsurance deduction)
    {
        // Null savings interests or health primes count as 0. For example, a combined deduction of
        // 2000, interests of 300 and no health primes give -2300.
        return ((deduction.CombinedDeduction + deduction.InterestsOnSavings.GetValueOrDefault() + deduction.PrimesHealthInsurance.GetValueOrDefault()) * decimal.MinusOne);
    }

    /// <summary>
    /// Calculates the total assets without repartition.
    /// </summary>
    /// <param name="incomeResult">The income result.</param>
    /// <returns></returns>
    decimal CalculateTotalAssetsWithoutRepartition(ExIA.IncomeDetailResult incomeResult)
    {
        // This adds the net assets to the asset social deduction. The asset social deduction is
        // negative when a deduction applies, so the sum is normally the smaller value.
        return incomeResult.NetAssets + incomeResult.SocialDeductionAsset;
    }

    /// <summary>
    /// Calculates the total income canton without repartition.
    /// </summary>
    /// <param name="incomeResult">The income result.</param>
    /// <returns></returns>
    decimal CalculateTotalIncomeCantonWithoutRepartition(ExIA.IncomeDetailResult incomeResult)
    {
        // The cantonal pure income, social deduction, child care expenses and health expenses are
        // added without any null handling, because these cantonal fields are set on every path or
        // keep their defaults.
        return incomeResult.PureIncomeCanton + incomeResult.SocialDeductionCanton + incomeResult.TotalThirdPartyChildCareExpensesCanton + incomeResult.VariousResult.HealthExpensesCanton;
    }

    /// <summary>
    /// Calculates the total income federal without repartition.
    /// </summary>
    /// <param name="incomeResult">The income result.</param>
    /// <returns></returns>
    decimal CalculateTotalIncomeFederalWithoutRepartition(ExIA.IncomeDetailResult incomeResult)
    {
        // Each federal term may be null when a step was skipped, so each one counts as 0 in that
        // case. A result with only PureIncomeFederal = 50000 gives 50000.
        return incomeResult.PureIncomeFederal.GetValueOrDefault() + incomeResult.SocialDeductionFederal.GetValueOrDefault() +
               incomeResult.TotalThirdPartyChildCareExpensesFederal.GetValueOrDefault() + incomeResult.VariousResult.HealthExpensesFederal.GetValueOrDefault();
    }

    /// <summary>
    /// Determinates the upper deduction as second earner canton.
    /// </summary>
    /// <param name="purchaseResult">The purchase result.</param>
    /// <param name="taxYear">The tax year.</param>
    /// <param name="taxPayerDetail">The tax payer detail.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="cantonType">Type of the canton.</param>
    /// <returns></returns>
    decimal CalculateDeductionsDualIncomeCanton(ExIA.DetailPurchaseResult purchaseResult,
                                                int taxYear,
                                                PartnershipType taxPayerDetail,
                                                TaxAmountTotals parameter, CantonType? cantonType)
    {
        // The incomes for the leading and the second earner are built from the amount sets
        // 04/07/13 and 05/08/14, with a zero in the second position, through SumNonNegativeTotal.
        decimal secondIncome = IncomeTaxCalculator.SumNonNegativeTotal(parameter.Amount04, decimal.Zero, parameter.Amount07, parameter.Amount13);
        decimal secondIncomeSecond = IncomeTaxCalculator.SumNonNegativeTotal(parameter.Amount05, decimal.Zero, parameter.Amount08, parameter.Amount14);
        decimal expensesLeading = purchaseResult.OccupationalExpensesTotalCantonLeading;
        decimal expensesSecond = purchaseResult.OccupationalExpensesTotalCantonSecond;

        // The second earner's expenses are passed before the leading expenses, which matches the
        // parameter order of CalculateDeductionsDualIncome. Swapping them would credit each earner
        // with the other's costs. The final result is negated.
        return this.CalculateDeductionsDualIncome(taxYear, taxPayerDetail, secondIncome, secondIncomeSecond, expensesSecond, expensesLeading, parameter.Amount09,
                                                  parameter.Amount10, parameter.Amount11, parameter.Amount12, cantonType) * decimal.MinusOne;
    }

    /// <summary>
    /// Determinates the upper deduction as second earner federal.
    /// </summary>
    /// <param name="parameterIncomeDetailPurchase">The parameter income detail purchase.</param>
    /// <param name="purchaseResult">The purchase result.</param>
    /// <param name="taxYear">The tax year.</param>
    /// <param name="taxPayerDetail">The tax payer detail.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="cantonType">Type of the canton.</param>
    /// <param name="withoutFederal">if set to <c>true</c> no federal deduction is calculated.</param>
    /// <returns></returns>
    decimal? CalculateDeductionsDualIncomeFederal(BO.IncomeDetailPurchase parameterIncomeDetailPurchase,
                                                  ExIA.DetailPurchaseResult purchaseResult,
                                                  int taxYear,
                                                  PartnershipType taxPayerDetail,
                                                  TaxAmountTotals parameter, CantonType? cantonType,
                                                  bool withoutFederal)
    {
        // withoutFederal returns null before any amount is read. The only caller in
        // CalculateIncomeDetail passes false.
        if (withoutFederal)
        {
            return null;
        }

        // The incomes are built the same way as in the cantonal method, so both dual income
        // deductions start from the same incomes.
        decimal secondIncome = IncomeTaxCalculator.SumNonNegativeTotal(parameter.Amount04, decimal.Zero, parameter.Amount07, parameter.Amount13);

        decimal secondIncomeSecond = IncomeTaxCalculator.SumNonNegativeTotal(parameter.Amount05, decimal.Zero, parameter.Amount08, parameter.Amount14);

        // Missing federal occupational expenses count as 0 instead of failing on .Value.
        decimal expensesLeading = purchaseResult.OccupationalExpensesTotalFederalLeading == null
            ? 0
            : purchaseResult.OccupationalExpensesTotalFederalLeading.Value;

        decimal expensesSecond = purchaseResult.OccupationalExpensesTotalFederalSecond == null
            ? 0
            : purchaseResult.OccupationalExpensesTotalFederalSecond.Value;

        // As in the cantonal method, the second earner's expenses come before the leading ones,
        // and the wrapper's result is stored negated.
        return this.CalculateDeductionsDualIncome(taxYear, taxPayerDetail, secondIncome, secondIncomeSecond, expensesSecond, expensesLeading,
                                                  parameter.Amount09, parameter.Amount10, parameter.Amount11, parameter.Amount12, cantonType) * decimal.MinusOne;
    }

    /// <summary>
    /// Calculates the deduction dual income.
    /// </summary>
    /// <param name="taxYear">The tax year.</param>
    /// <param name="taxPayerType">Type of the tax payer.</param>
    /// <param name="netIncomeLeading">The net income.</param>
    /// <param name="netIncomeSecond">The net income second.</param>
    /// <param name="expensesODSecond">The expensesO DS second.</param>
    /// <param name="expensesODLeading">The expensesO DL leading.</param>
    /// <param name="grossIncomeLeading">The gross income leading.</param>
    /// <param name="grossIncomeSecond">The gross income second.</param>
    /// <param name="secondExpensesLeading">The sec expenses leading.</param>
    /// <param name="secondExpensesSecond">The sec expenses second.</param>
    /// <param name="cantonType">Type of the canton.</param>
    /// <returns></returns>
    decimal CalculateDeductionsDualIncome(int taxYear, PartnershipType taxPayerType, decimal netIncomeLeading,
        decimal netIncomeSecond, decimal expensesODSecond, decimal expensesODLeading, decimal grossIncomeLeading,
        decimal grossIncomeSecond, decimal secondExpensesLeading, decimal secondExpensesSecond, CantonType? cantonType)
    {
        // Both expense amounts are negated before the wrapper call, so expenses of 4000 reach the
        // wrapper as -4000. The wrapper then receives them in leading-then-second order.
        decimal expensesLeadingNegative = expensesODLeading * decimal.MinusOne;
        decimal expensesSecondNegative = expensesODSecond * decimal.MinusOne;

        return Wrapper.TaxWrapper.Instance.DeductionSecondEarner(taxYear, cantonType, taxPayerType, netIncomeLeading, netIncomeSecond, expensesLeadingNegative, expensesSecondNegative, grossIncomeLeading, grossIncomeSecond, secondExpensesLeading, secondExpensesSecond);
    }

    /// <summary>
    /// Determinates the deduction individual cantons.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="taxParameter">The tax parameter.</param>
    /// <returns></returns>
    decimal DeterminateDeductionIndividualCantons(DetailCalculationContext parameter, TaxAmountTotals taxParameter)
    {
        // The cantonal personal deduction is the wrapper amount with its sign flipped.
        return this.DeterminateDeductionPersonal(parameter, new CantonType?(parameter.Canton), taxParameter) * decimal.MinusOne;
    }

    /// <summary>
    /// Determinates the deduction individual federal.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="taxParameter">The tax parameter.</param>
    /// <param name="withoutFederal">if set to <c>true</c> no federal deduction is calculated.</param>
    /// <returns></returns>
    decimal? DeterminateDeductionIndividualFederal(DetailCalculationContext parameter, TaxAmountTotals taxParameter, bool withoutFederal)
    {
        // A null result means no federal personal deduction. The only caller passes false, so it
        // always gets a value.
        if (withoutFederal)
        {
            return null;
        }
        return this.DeterminateDeductionPersonal(parameter, null, taxParameter) * decimal.MinusOne;
    }

    /// <summary>
    /// Determinates the deduction personal.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="cantonType">Type of the canton.</param>
    /// <param name="taxParameter">The tax parameter.</param>
    /// <returns></returns>
    decimal DeterminateDeductionPersonal(DetailCalculationContext parameter, CantonType? cantonType, TaxAmountTotals taxParameter)
    {
        // With child parameters, the wrapper receives them together with the calculation date.
        // Without them, it receives only the child count from the tax payer result. Both branches
        // pass Amount02, whether the deduction is cantonal or federal.
        if (parameter.IntermediateResult.ChildParameters != null)
        {
            return Wrapper.TaxWrapper.Instance.DeductionPersonal(parameter.Year, cantonType, parameter.Partnership, parameter.IntermediateResult.ChildParameters, taxParameter.Amount02, parameter.CalculationDate);
        }
        return Wrapper.TaxWrapper.Instance.DeductionPersonal(parameter.Year, cantonType, parameter.Partnership, parameter.IntermediateResult.TaxPayerResult.ChildrenCount, taxParameter.Amount02);
    }

    /// <summary>
    /// Determinates the deduction modest incomes canton.
    /// </summary>
    /// <param name="taxParameter">The tax parameter.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    decimal DeterminateDeductionModestIncomesCanton(TaxAmountTotals taxParameter, DetailCalculationContext parameter, ExIA.IncomeDetailResult result)
    {
        // Amount01 is passed as profit and Amount02 as allowance. The income is Amount02 reduced
        // by the already negative child and personal deductions, so 60000 with -6000 and -2000
        // gives 52000.
        decimal profit = taxParameter.Amount01;
        decimal income = taxParameter.Amount02 + result.DeductionChildrenCanton + result.DeductionIndividualCanton;
        // The assets combine Amount06 with the already negated asset deduction.
        decimal assets = this.CalculateAssetsWithDeduction(taxParameter.Amount06, result);
        decimal allowance = taxParameter.Amount02;
        return this.DeterminateDeductionModestIncomesPensioners(parameter, profit, allowance, income, assets, new CantonType?(parameter.Canton)) * decimal.MinusOne;
    }

    /// <summary>
    /// Determinates the deduction modest incomes federal.
    /// </summary>
    /// <param name="taxParameter">The tax parameter.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="result">The result.</param>
    /// <param name="withoutFederal">if set to <c>true</c> no federal deduction is calculated.</param>
    /// <returns></returns>
    decimal? DeterminateDeductionModestIncomesFederal(TaxAmountTotals taxParameter, DetailCalculationContext parameter, ExIA.IncomeDetailResult result, bool withoutFederal)
    {
        if (withoutFederal)
        {
            return null;
        }

        // Null federal child or personal deductions count as 0 in the income sum.
        decimal childrenFederal = result.DeductionChildrenFederal.HasValue ? result.DeductionChildrenFederal.Value : decimal.Zero;
        decimal individualFederal = result.DeductionIndividualFederal.HasValue ? result.DeductionIndividualFederal.Value : decimal.Zero;
        decimal income = taxParameter.Amount03 + childrenFederal + individualFederal;
        decimal assets = this.CalculateAssetsWithDeduction(taxParameter.Amount06, result);
        // Amount03 is passed both as profit and as allowance to the modest-income deduction.
        decimal profit = taxParameter.Amount03;
        return this.DeterminateDeductionModestIncomesPensioners(parameter, profit, profit, income, assets, null) * decimal.MinusOne;
    }

    /// <summary>
    /// Adds the deduction assets of the result to the given amount.
    /// </summary>
    /// <param name="amount">The amount.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    decimal CalculateAssetsWithDeduction(decimal amount, ExIA.IncomeDetailResult result)
    {
        // result.DeductionAssets must already be set. In CalculateIncomeDetail it is assigned
        // before either modest-income method is called.
        return amount + result.DeductionAssets;
    }

    /// <summary>
    /// Determinates the deduction modest incomes pensioners.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="profit">The live hood.</param>
    /// <param name="allowance">The allowance.</param>
    /// <param name="income">The income.</param>
    /// <param name="assets">The assets.</param>
    /// <param name="canton">The canton.</param>
    /// <returns></returns>
    decimal DeterminateDeductionModestIncomesPensioners(DetailCalculationContext parameter, decimal profit, decimal allowance, decimal income, decimal assets, CantonType? canton)
    {
        // With child parameters, the wrapper also receives the calculation date. Otherwise it
        // receives the plain child count. Both branches pass parameter.TaxYear as well as
        // parameter.Year.
        if (parameter.IntermediateResult.ChildParameters != null)
        {
            return Wrapper.TaxWrapper.Instance.DeductionModestIncomesPensioners(parameter.Year, canton, parameter.Partnership, parameter.IntermediateResult.ChildParameters,
                                                                               profit, allowance, income, assets, parameter.TaxYear, parameter.CalculationDate);
        }
        return Wrapper.TaxWrapper.Instance.DeductionModestIncomesPensioners(parameter.Year, canton, parameter.Partnership, parameter.IntermediateResult.TaxPayerResult.ChildrenCount,
                                                                           profit, allowance, income, assets, parameter.TaxYear);
    }

    /// <summary>
    /// Determinates the deduction children.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns></returns>
    decimal DeterminateDeductionChildren(ExWE.ChildrenDeduction parameter)
    {
        // The total of the children deduction is negated, so a total of 6000 becomes -6000.
        return parameter.Total * decimal.MinusOne;
    }

    /// <summary>
    /// Determinates the deduction children for the canton or, without canton, for the federal tax.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="canton">The canton.</param>
    /// <param name="childAllowance">The child allowance.</param>
    /// <returns></returns>
    ExWE.ChildrenDeduction DeterminateDeductionChildrenByCanton(DetailCalculationContext parameter, CantonType? canton, decimal childAllowance)
    {
        // With child parameters, the wrapper works from those parameters and the calculation date.
        // Otherwise it receives the child count and a weight per child.
        if (parameter.IntermediateResult.ChildParameters != null)
        {
            return Wrapper.TaxWrapper.Instance.DeductionIncomeChildren(parameter.CalculationDate, canton, parameter.IntermediateResult.ChildParameters, childAllowance);
        }

        // ChildrenHalf gives each child a weight of 0.5 instead of 1, so two children are passed
        // with a count of 2 and a weight of 0.5.
        decimal count = (parameter.IntermediateResult.ChildrenHalf ? 0.5M : 1M);
        return Wrapper.TaxWrapper.Instance.DeductionIncomeChildren(parameter.Year, canton, parameter.IntermediateResult.TaxPayerResult.ChildrenCount, count, childAllowance);
    }

    /// <summary>
    /// Determinates the deduction assets.
    /// </summary>
    /// <param name="totalParameter">The total parameter.</param>
    /// <param name="parameter">The parameter.</param>
    /// <returns></returns>
    decimal DeterminateDeductionAssets(TaxAmountTotals totalParameter, DetailCalculationContext parameter)
    {
        // The asset deduction is stored with its sign flipped, and later sums read it as a
        // negative amount.
        return this.CalculateDeductionAssets(totalParameter, parameter) * decimal.MinusOne;
    }

    /// <summary>
    /// Calculates the deduction assets.
    /// </summary>
    /// <param name="totalParameter">The total parameter.</param>
    /// <param name="parameter">The detailed parameter.</param>
    /// <returns></returns>
    decimal CalculateDeductionAssets(TaxAmountTotals totalParameter, DetailCalculationContext parameter)
    {
        // Both branches use the context's canton with Amount02 and Amount06. Only the branch
        // without child parameters passes the child count and ChildrenHalf, and only the branch
        // with child parameters passes the calculation date.
        if (parameter.IntermediateResult.ChildParameters != null)
        {
            return Wrapper.TaxWrapper.Instance.DeductionAssets(parameter.Year, parameter.Canton, parameter.Partnership,
                                                               parameter.IntermediateResult.ChildParameters,
                                                               totalParameter.Amount02, totalParameter.Amount06, parameter.CalculationDate);
        }
        return Wrapper.TaxWrapper.Instance.DeductionAssets(parameter.Year, parameter.Canton,
                                                           parameter.Partnership, parameter.IntermediateResult.TaxPayerResult.ChildrenCount,
                                                           parameter.IntermediateResult.ChildrenHalf, totalParameter.Amount02, totalParameter.Amount06);
    }

    /// <summary>
    /// Calculates the surcharge debt interests canton.
    /// </summary>
    /// <param name="detail">The income detail.</param>
    /// <param name="debtResults">The debt results.</param>
    /// <param name="realEstateResults">The real estate results.</param>
    /// <param name="ordinal">The ordinal.</param>
    /// <returns></returns>
    public decimal CalculateSurchargeDebtInterestsCanton(IncomeDetail detail, List<ExIA.DetailDebtResult> debtResults, List<ExIA.DetailRealEstateResult> realEstateResults, int ordinal)
    {
        // false selects the cantonal interest sum. The cantonal income of the detail's assets and
        // real estates is then passed with that interest to CalculateUnusedDebtInterest. The
        // caller passes parameter.Year as ordinal.
        decimal interest = IncomeTaxCalculator.SumDebtAndRealEstateInterest(debtResults, realEstateResults, false);
        return IncomeTaxCalculator.CalculateUnusedDebtInterest(IncomeTaxCalculator.SumCantonIncome(detail.Assets, detail.RealEstates), interest, ordinal);
    }

    /// <summary>
    /// Calculates the surcharge debt interests federal.
    /// </summary>
    /// <param name="detail">The income detail.</param>
    /// <param name="debtResults">The debt results.</param>
    /// <param name="realEstateResults">The real estate results.</param>
    /// <param name="ordinal">The ordinal.</param>
    /// <param name="bePartialTaxFederal">if set to <c>true</c> no federal surcharge is calculated.</param>
    /// <returns></returns>
    public decimal? CalculateSurchargeDebtInterestsFederal(IncomeDetail detail, List<ExIA.DetailDebtResult> debtResults, List<ExIA.DetailRealEstateResult> realEstateResults, int ordinal, bool bePartialTaxFederal)
    {
        // A partial federal tax returns null before any interest is summed, so
        // CalculateIncomeDetail adds nothing to the federal corrections in that case.
        if (bePartialTaxFederal)
        {
            return null;
        }

        // true selects the federal interest sum, which is then set against the federal income of
        // the detail's assets and real estates.
        decimal interest = IncomeTaxCalculator.SumDebtAndRealEstateInterest(debtResults, realEstateResults, true);
        return IncomeTaxCalculator.CalculateUnusedDebtInterest(IncomeTaxCalculator.SumFederalIncome(detail.Assets, detail.RealEstates), interest, ordinal);
    }
}
