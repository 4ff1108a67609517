/*
 * Builds a DetailPurchaseResult for one detail record from a PurchaseCalculationInput. It always
 * fills the cantonal figures, and fills the matching federal figures only when p_fTaxCalculation
 * is false. BuildPurchaseResult fills the result in a fixed order because later steps read fields
 * set by earlier ones: social deductions feed the net incomes, the net incomes feed the lump-sum
 * occupational expense lookups, and the per-person expense totals feed the total incomes.
 * Deductions are stored as negative amounts, so the totals are plain sums. Federal lookups go
 * through the TaxWrapper singleton with a null canton.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Holds no fields; every method works only on its arguments, the result being built and
/// TaxWrapper.Instance.
/// </summary>
internal class PurchaseResultCalculator
{
    /// <summary>
    /// When p_fTaxCalculation is true, most federal fields are left unassigned;
    /// EmploymentGrossFederal and TotalIncomeFederal get null, and OtherIncomeFederal is still
    /// filled.
    /// </summary>
    public DetailPurchaseResult BuildPurchaseResult(PurchaseCalculationInput p_oApplication, bool p_fTaxCalculation)
    {
        var oResult = new DetailPurchaseResult();
        oResult.Id = p_oApplication.Detail.Id;

        // Family allowances count as income, so the sum of both persons is kept positive, unlike
        // the deduction totals below.
        oResult.FamilyAllowanceCanton = p_oApplication.Detail.FamilyAllowancesLeading + p_oApplication.Detail.FamilyAllowancesSecond;

        if (!p_fTaxCalculation)
        {
            oResult.FamilyAllowanceFederal = p_oApplication.Detail.FamilyAllowancesLeading +
                                             p_oApplication.Detail.FamilyAllowancesSecond;
        }

        // Both persons go through CalculateSocialLeading, which returns the supplied deduction if
        // there is one and otherwise asks TaxWrapper to compute it from that person's gross. The
        // per-person values stay as returned; only the totals are negated.
        oResult.SocialDeductionsLeading = CalculateSocialLeading(p_oApplication, p_oApplication.Detail.EmploymentGrossLeading, p_oApplication.Detail.SocialDeductionsLeading);
        oResult.SocialDeductionsSecond = CalculateSocialLeading(p_oApplication, p_oApplication.Detail.EmploymentGrossSecond, p_oApplication.Detail.SocialDeductionsSecond);

        // GetSocialTotal negates the sum, so deductions of 3000 and 1500 give -4500.
        oResult.SocialDeductionsCanton = GetSocialTotal(oResult.SocialDeductionsLeading, oResult.SocialDeductionsSecond);
        if (!p_fTaxCalculation)
        {
            oResult.SocialDeductionsFederal = GetSocialTotal(oResult.SocialDeductionsLeading, oResult.SocialDeductionsSecond);
        }

        oResult.EmploymentGrossCanton = GetGrossCanton(p_oApplication);
        oResult.EmploymentGrossFederal = GetGrossFederal(p_oApplication, p_fTaxCalculation);

        // Must run after the social deductions are set, because GetIncomeNet reads the per-person
        // SocialDeductions values from oResult when no positive net income was entered.
        oResult.NetIncomeLeading = GetIncomeNetLeading(p_oApplication, oResult);
        oResult.NetIncomeSecond = GetIncomeNetSecond(p_oApplication, oResult);
        oResult.NetIncome = GetIncomeNetTotal(oResult);
        // Computed the same way as NetIncome: the sum of both per-person net incomes.
        oResult.EmploymentNetCanton = GetIncomeNetCanton(oResult);
        if (!p_fTaxCalculation)
        {
            oResult.EmploymentNetFederal = GetIncomeNetCanton(oResult);
        }

        // An explicit flag on the detail wins; without one, any positive contribution counts as
        // having one.
        oResult.HasLobLeading = HasLeading(p_oApplication.Detail.LobContributionsLeading, p_oApplication.Detail.HasLobLeading);
        oResult.HasLobSecond = HasLeading(p_oApplication.Detail.LobContributionsSecond, p_oApplication.Detail.HasLobSecond);
        oResult.LobContributionsCanton = GetLobContributionsCanton(p_oApplication);
        if (!p_fTaxCalculation)
        {
            oResult.LobContributionsFederal = GetLobContributionsCanton(p_oApplication);
        }


        // The canton-specific travel deduction comes from TaxWrapper and is negated to match the
        // sign of the other deductions.
        oResult.OccupationalExpensesTravelCostsCantonLeading = TaxWrapper.Instance.DeductionTravelCosts(p_oApplication.Year, p_oApplication.Canton, p_oApplication.ParentDetail.Purchase.OccupationalExpensesTravelCostsLeading) * (-1);
        {
            oResult.OccupationalExpensesTravelCostsCantonSecond = TaxWrapper.Instance.DeductionTravelCosts(p_oApplication.Year, p_oApplication.Canton, p_oApplication.ParentDetail.Purchase.OccupationalExpensesTravelCostsSecond) * (-1);
            if (!p_fTaxCalculation)
            {
                // Passing null instead of a canton makes TaxWrapper return the federal amount for
                // the same travel costs.
                oResult.OccupationalExpensesTravelCostsFederalLeading = TaxWrapper.Instance.DeductionTravelCosts(p_oApplication.Year, null, p_oApplication.ParentDetail.Purchase.OccupationalExpensesTravelCostsLeading) * (-1);
                oResult.OccupationalExpensesTravelCostsFederalSecond = TaxWrapper.Instance.DeductionTravelCosts(p_oApplication.Year, null, p_oApplication.ParentDetail.Purchase.OccupationalExpensesTravelCostsSecond) * (-1);
            }
            // Lunch and weekly-stay costs are copied from the purchase data and only negated, with
            // no TaxWrapper lookup or cap.
            oResult.OccupationalExpensesLunchOutCostsCantonLeading = p_oApplication.ParentDetail.Purchase.OccupationalExpensesLunchOutCostsLeading * (-1);
            oResult.OccupationalExpensesLunchOutCostsCantonSecond = p_oApplication.ParentDetail.Purchase.OccupationalExpensesLunchOutCostsSecond * (-1);
            if (!p_fTaxCalculation)
            {
                oResult.OccupationalExpensesLunchOutCostsFederalLeading = p_oApplication.ParentDetail.Purchase.OccupationalExpensesLunchOutCostsLeading * (-1);
                oResult.OccupationalExpensesLunchOutCostsFederalSecond = p_oApplication.ParentDetail.Purchase.OccupationalExpensesLunchOutCostsSecond * (-1);
            }
            oResult.OccupationalExpensesWeeklyStayCostsCantonLeading = p_oApplication.ParentDetail.Purchase.OccupationalExpensesWeeklyStayCostsLeading * (-1);
            oResult.OccupationalExpensesWeeklyStayCostsCantonSecond = p_oApplication.ParentDetail.Purchase.OccupationalExpensesWeeklyStayCostsSecond * (-1);
            if (!p_fTaxCalculation)
            {
                oResult.OccupationalExpensesWeeklyStayCostsFederalLeading = p_oApplication.ParentDetail.Purchase.OccupationalExpensesWeeklyStayCostsLeading * (-1);
                oResult.OccupationalExpensesWeeklyStayCostsFederalSecond = p_oApplication.ParentDetail.Purchase.OccupationalExpensesWeeklyStayCostsSecond * (-1);
            }
            // Needs NetIncomeLeading and NetIncomeSecond from above, because the lump-sum path
            // passes both incomes to TaxWrapper.DeductionOccupationsExpenses.
            oResult.OccupationalExpensesCantonLeading = CalculateExpenses(p_oApplication, oResult, p_oApplication.Canton, true);
            oResult.OccupationalExpensesCantonSecond = CalculateExpenses(p_oApplication, oResult, p_oApplication.Canton, false);
            if (!p_fTaxCalculation)
            {
                oResult.OccupationalExpensesFederalLeading = CalculateExpenses(p_oApplication, oResult, null, true);
                oResult.OccupationalExpensesFederalSecond = CalculateExpenses(p_oApplication, oResult, null, false);
            }
            // A person gets the secondary-income deduction only when their purchase flag is set;
            // otherwise the amount is 0.
            oResult.OccupationalExpensesSecondIncomeCantonLeading = (p_oApplication.ParentDetail.Purchase.OccupationalExpensesSecondIncomeLeading
                ? TaxWrapper.Instance.DeductionSecondaryIncome(p_oApplication.Year, p_oApplication.Canton, p_oApplication.ParentDetail.Purchase.OtherIncomeLeading)
                : 0M) * (-1);
            oResult.OccupationalExpensesSecondIncomeCantonSecond = (p_oApplication.ParentDetail.Purchase.OccupationalExpensesSecondIncomeSecond
                ? TaxWrapper.Instance.DeductionSecondaryIncome(p_oApplication.Year, p_oApplication.Canton, p_oApplication.ParentDetail.Purchase.OtherIncomeSecond)
                : 0M) * (-1);
            if (!p_fTaxCalculation)
            {
                oResult.OccupationalExpensesSecondIncomeFederalLeading = (p_oApplication.ParentDetail.Purchase.OccupationalExpensesSecondIncomeLeading
                    ? TaxWrapper.Instance.DeductionSecondaryIncome(p_oApplication.Year, null, p_oApplication.ParentDetail.Purchase.OtherIncomeLeading)
                    : 0M) * (-1);
                oResult.OccupationalExpensesSecondIncomeFederalSecond = (p_oApplication.ParentDetail.Purchase.OccupationalExpensesSecondIncomeSecond
                    ? TaxWrapper.Instance.DeductionSecondaryIncome(p_oApplication.Year, null, p_oApplication.ParentDetail.Purchase.OtherIncomeSecond)
                    : 0M) * (-1);
            }


            // The per-person cantonal total adds the already negative components to the
            // correction, which is taken as entered. For example, travel -1200, lunch -800, weekly
            // stay 0, expenses -2000, secondary income 0 and correction 300 give -3700.
            decimal leading = oResult.OccupationalExpensesTravelCostsCantonLeading + oResult.OccupationalExpensesLunchOutCostsCantonLeading + oResult.OccupationalExpensesWeeklyStayCostsCantonLeading + oResult.OccupationalExpensesCantonLeading + oResult.OccupationalExpensesSecondIncomeCantonLeading + p_oApplication.ParentDetail.Purchase.OccupationalExpensesCorrectionCantonLeading;
            decimal second = oResult.OccupationalExpensesTravelCostsCantonSecond + oResult.OccupationalExpensesLunchOutCostsCantonSecond + oResult.OccupationalExpensesWeeklyStayCostsCantonSecond + oResult.OccupationalExpensesCantonSecond + oResult.OccupationalExpensesSecondIncomeCantonSecond + p_oApplication.ParentDetail.Purchase.OccupationalExpensesCorrectionCantonSecond;

            oResult.OccupationalExpensesTotalCantonLeading = leading;
            oResult.OccupationalExpensesTotalCantonSecond = second;

            oResult.OccupationalExpensesTotalCanton = oResult.OccupationalExpensesTotalCantonLeading + oResult.OccupationalExpensesTotalCantonSecond;

            if (!p_fTaxCalculation)
            {
                // Lifted addition on decimal? gives null if any nullable operand is null;
                // GetTotalIncomeFederal later treats a null per-person total as zero.
                decimal? federalLeading = oResult.OccupationalExpensesTravelCostsFederalLeading + oResult.OccupationalExpensesLunchOutCostsFederalLeading + oResult.OccupationalExpensesWeeklyStayCostsFederalLeading + oResult.OccupationalExpensesFederalLeading + oResult.OccupationalExpensesSecondIncomeFederalLeading + p_oApplication.ParentDetail.Purchase.OccupationalExpensesCorrectionFederalLeading;
                decimal? federalSecond = oResult.OccupationalExpensesTravelCostsFederalSecond + oResult.OccupationalExpensesLunchOutCostsFederalSecond + oResult.OccupationalExpensesWeeklyStayCostsFederalSecond + oResult.OccupationalExpensesFederalSecond + oResult.OccupationalExpensesSecondIncomeFederalSecond + p_oApplication.ParentDetail.Purchase.OccupationalExpensesCorrectionFederalSecond;

                oResult.OccupationalExpensesTotalFederalLeading = federalLeading;
                oResult.OccupationalExpensesTotalFederalSecond = federalSecond;

                oResult.OccupationalExpensesTotalFederal = oResult.OccupationalExpensesTotalFederalLeading + oResult.OccupationalExpensesTotalFederalSecond;
            }


        }


        // OtherIncomeFederal is assigned whatever the flag, and uses the same cantonal sum.
        oResult.OtherIncomeCanton = GetOtherIncomesCanton(p_oApplication);
        oResult.OtherIncomeFederal = GetOtherIncomesCanton(p_oApplication);


        // Non-gainful OASI contributions are negated, so they lower the total income.
        oResult.OasiContributionsNonGainfulCanton = GetOasiContributionsNonGainfulCanton(p_oApplication);
        if (!p_fTaxCalculation)
        {
            oResult.OasiContributionsNonGainfulFederal = GetOasiContributionsNonGainfulCanton(p_oApplication);
        }

        // Must come last among the income figures, because it sums the net income, expense totals,
        // other income and OASI values set above.
        oResult.TotalIncomeCanton = GetTotalIncomeCanton(oResult);
        oResult.TotalIncomeFederal = GetTotalIncomeFederal(oResult, p_fTaxCalculation);


        // The asset total is always zero in this result.
        oResult.TotalAsset = 0M;

        return oResult;

    }

    private decimal GetOasiContributionsNonGainfulCanton(PurchaseCalculationInput p_oApplication)
    {
        return (p_oApplication.Detail.OasiContributionsNonGainfulLeading + p_oApplication.Detail.OasiContributionsNonGainfulSecond) * -1;
    }

    /// <summary>
    /// Both per-person social deductions are summed and negated; 2000 and 0 give -2000.
    /// </summary>
    private decimal GetSocialTotal(decimal p_decLeading, decimal p_decSecond)
    {
        return (p_decLeading + p_decSecond) * -1;
    }

    private decimal GetGrossCanton(PurchaseCalculationInput p_oApplication)
    {
        return p_oApplication.Detail.EmploymentGrossLeading + p_oApplication.Detail.EmploymentGrossSecond;
    }

    /// <summary>
    /// Returns null in tax-calculation mode, unlike GetGrossCanton, which always returns the sum.
    /// </summary>
    private decimal? GetGrossFederal(PurchaseCalculationInput p_oApplication, bool p_fTaxCalculation)
    {
        return p_fTaxCalculation
            ? default(decimal?)
            : p_oApplication.Detail.EmploymentGrossLeading + p_oApplication.Detail.EmploymentGrossSecond;
    }

    /// <summary>
    /// Both per-person methods pass that person's fields to GetIncomeNet, plus the social deduction
    /// already stored on the result.
    /// </summary>
    private decimal GetIncomeNetLeading(PurchaseCalculationInput p_oApplication, DetailPurchaseResult p_oResult)
    {
        return GetIncomeNet(p_oApplication.Detail.EmploymentNetLeading, p_oApplication.Detail.EmploymentGrossLeading, p_oApplication.Detail.LobContributionsLeading, p_oResult.SocialDeductionsLeading, p_oApplication.Detail.FamilyAllowancesLeading);
    }

    private decimal GetIncomeNetSecond(PurchaseCalculationInput p_oApplication, DetailPurchaseResult p_oResult)
    {
        return GetIncomeNet(p_oApplication.Detail.EmploymentNetSecond, p_oApplication.Detail.EmploymentGrossSecond, p_oApplication.Detail.LobContributionsSecond, p_oResult.SocialDeductionsSecond, p_oApplication.Detail.FamilyAllowancesSecond);
    }

    private decimal GetIncomeNetTotal(DetailPurchaseResult p_oResult)
    {
        return p_oResult.NetIncomeLeading + p_oResult.NetIncomeSecond;
    }

    private decimal GetOtherIncomesCanton(PurchaseCalculationInput p_oApplication)
    {
        return p_oApplication.Detail.OtherIncomeLeading + p_oApplication.Detail.OtherIncomeSecond;
    }


    /// <summary>
    /// Returns the flag if it is set, otherwise whether the amount is greater than zero.
    /// </summary>
    private bool HasLeading(decimal p_decimalLeading, bool? p_flagLeading)
    {
        return p_flagLeading ?? (p_decimalLeading > 0);
    }

    /// <summary>
    /// Negated sum of both persons' contributions, so the amount enters totals as a deduction.
    /// </summary>
    private decimal GetLobContributionsCanton(PurchaseCalculationInput p_oApplication)
    {
        return (p_oApplication.Detail.LobContributionsLeading + p_oApplication.Detail.LobContributionsSecond) * -1;
    }


    private decimal GetIncomeNetCanton(DetailPurchaseResult p_oResult)
    {
        return p_oResult.NetIncomeLeading + p_oResult.NetIncomeSecond;
    }

    /// <summary>
    /// A supplied deduction is used as is, even when it is 0; only a null value triggers the
    /// TaxWrapper calculation for the given income and year.
    /// </summary>
    private decimal CalculateSocialLeading(PurchaseCalculationInput p_oApplication, decimal p_decimalIncome, decimal? p_decimalSocialDeductions)
    {
        if(p_decimalSocialDeductions != null)
        {
            return p_decimalSocialDeductions.Value;
        }
        else
        {
            ContributionType types = this.ConvertContributionTypes();
            ContributorType contributor = this.ConvertContributorType();
            return TaxWrapper.Instance.CalculateDeduction(p_oApplication.Year, p_decimalIncome, types, contributor);
        }
    }

    /// <summary>
    /// Combines four flags of ContributionType into one value with bitwise OR, so one
    /// CalculateDeduction call covers all of them.
    /// </summary>
    private ContributionType ConvertContributionTypes()
    {
        return ContributionType.OASI_Balance | ContributionType.CI | ContributionType.UVG_normal | ContributionType.NBU;
    }

    private ContributorType ConvertContributorType()
    {
        // Both contributor flags are set, so CalculateDeduction gets a value that names employee
        // and employer together.
        return ContributorType.Employee | ContributorType.Employer;
    }



    /// <summary>
    /// With the lump-sum flag set, the entered expenses are compared with the TaxWrapper amount and
    /// the larger is kept. Without it, the entered amount is used directly. Either way the result
    /// is negated, so entered 1500 against an allowed 2000 gives -2000.
    /// </summary>
    private decimal CalculateExpenses(PurchaseCalculationInput p_oApplication, DetailPurchaseResult p_oResult, CantonType? p_cCanton, bool p_fLeading)
    {
        if (p_fLeading)
        {
            return (p_oApplication.Detail.OccupationalExpensesLumpsumLeading
                ? this.GetValidExpensesReal(p_oApplication.Detail.OccupationalExpensesLeading, this.ProofExpensesAndNotNull(p_oApplication, p_cCanton, p_oResult.NetIncomeLeading, p_oResult.NetIncomeSecond, TargetPersonType.Leading))
                : p_oApplication.Detail.OccupationalExpensesLeading) * -1;

        }
        return (p_oApplication.Detail.OccupationalExpensesLumpsumSecond
            ? this.GetValidExpensesReal(p_oApplication.Detail.OccupationalExpensesSecond, this.ProofExpensesAndNotNull(p_oApplication, p_cCanton, p_oResult.NetIncomeLeading, p_oResult.NetIncomeSecond, TargetPersonType.Second))
            : p_oApplication.Detail.OccupationalExpensesSecond) * -1;
    }

    /// <summary>
    /// Passes its arguments straight to ProofExpenses and returns its result unchanged.
    /// </summary>
    private decimal ProofExpensesAndNotNull(PurchaseCalculationInput p_oApplication, CantonType? p_cCanton, decimal p_decIncomeLeading, decimal p_decIncomeSecond, TargetPersonType p_eIsLeading)
    {
        return this.ProofExpenses(p_oApplication, p_cCanton, p_decIncomeLeading, p_decIncomeSecond, p_eIsLeading);
    }

    /// <summary>
    /// Returns the larger of the two values, or the allowed value when none was entered; 3000
    /// against 2000 gives 3000.
    /// </summary>
    private decimal GetValidExpensesReal(decimal? p_decExpenses, decimal p_decValid)
    {
        if (p_decExpenses == null)
        {
            return p_decValid;
        }
        if (p_decExpenses.Value > p_decValid)
        {
            return p_decExpenses.Value;
        }

        return p_decValid;
    }

    /// <summary>
    /// A positive entered net wins. Zero, a negative amount or null falls back to gross minus LOB
    /// minus social plus family, so 80000, 4000, 5000 and 2400 give 73400.
    /// </summary>
    private decimal GetIncomeNet(decimal? p_decNet, decimal p_decGross, decimal p_decLob, decimal p_decSocial, decimal p_decFamily)
    {
        if (p_decNet.HasValue && p_decNet.Value > 0)
        {
            return p_decNet.Value;
        }

        return p_decGross - p_decLob - p_decSocial + p_decFamily;
    }

    private decimal ProofExpenses(PurchaseCalculationInput p_oApplication, CantonType? p_cCanton, decimal p_decIncomeLeading, decimal p_decIncomeSecond, TargetPersonType p_eIsLeading)
    {
        // The canton decides between cantonal and federal rules (null for federal). Both incomes
        // and the Partnership value are passed, along with which person the amount is for.
        return TaxWrapper.Instance.DeductionOccupationsExpenses(p_oApplication.Year, p_cCanton, p_oApplication.Partnership, p_decIncomeLeading, p_decIncomeSecond, p_eIsLeading);
    }

    private decimal GetTotalIncomeCanton(DetailPurchaseResult p_oResult)
    {

        // The expense totals and OASI amounts are negative here, so adding them reduces the net
        // employment income.
        decimal decimalTotal = p_oResult.EmploymentNetCanton + p_oResult.OccupationalExpensesTotalCantonLeading + p_oResult.OccupationalExpensesTotalCantonSecond + p_oResult.OtherIncomeCanton + p_oResult.OasiContributionsNonGainfulCanton;


        // A negative sum is clamped to zero; for example, -500 becomes 0.
        return Math.Max(0M, decimalTotal);
    }





    private decimal? GetTotalIncomeFederal(DetailPurchaseResult p_oResult, bool p_fTaxCalculation)
    {
        // No federal total is produced in tax-calculation mode, matching the federal fields
        // skipped above.
        if (p_fTaxCalculation)
        {
            return null;
        }

        // Each nullable part is replaced by zero, so the sum is never null and the .Value read
        // below cannot fail.
        decimal? net = (p_oResult.EmploymentNetFederal ?? 0M)
                       + (p_oResult.OccupationalExpensesTotalFederalLeading ?? 0M)
                       + (p_oResult.OccupationalExpensesTotalFederalSecond ?? 0M)
                       + (p_oResult.OtherIncomeFederal ?? 0M)
                       + (p_oResult.OasiContributionsNonGainfulFederal ?? 0M);

        decimal? totalIncomeFederal = net;

        return Math.Max(0M, totalIncomeFederal.Value);

    }




}
