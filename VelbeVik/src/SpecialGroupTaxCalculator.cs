/*
 * Supplies canton-specific overrides for one canton code, passed to the base as "SG", covering
 * progressive income and asset tariffs, corporate profit and capital tax, pension capital,
 * property gain, and gift and inheritance rates. Most tariffs walk a bracket scale looked up from
 * ScaleData for the current TaxYear, and each can return either an absolute amount or an average
 * rate. CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG to get profit tax that may be credited
 * against capital tax, and CalculateLegalBodyTaxG in turn uses CalculateAdditionalIncomeC for
 * associations before 2019. Year checks inside the methods switch between rule sets.
 * MunicipalityFactor is shared by the period amount and the real-estate gain coefficients.
 */
using System;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Models;

/// <summary>
/// Represents the tax calculator for the St. Gallen  area.
/// </summary>
internal class SpecialGroupTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Multiplier used both to scale the result of CalculatePeriodAmount and as the municipality
    /// factor in the real-estate gain coefficients.
    /// </summary>
    private const Decimal MunicipalityFactor = 2.2M;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpecialGroupTaxCalculator"/> class.
    /// </summary>
    public SpecialGroupTaxCalculator(Int32 year, XElement activeMask, Boolean isSelfLabeling, TaxCalculator source) :
        base("SG", year, activeMask, isSelfLabeling, source)
    {
    }
    /// <summary>
    /// Negative inputs become zero on every path, and flat-rate mode returns the value unchanged.
    /// Profit and capital values also pass through unchanged, so only the other scale types reach
    /// the base class rounding.
    /// </summary>
    public override Decimal ApplyScaleRounding(Decimal value, EnmScaleType scale)
    {
        if (value < 0M)
        {
            return 0;
        }
        if (IsFlatRate)
        {
            return value;
        }
        if (scale == EnmScaleType.Profit || scale == EnmScaleType.Capital)
        {
            return value;
        }
        return base.ApplyScaleRounding(value, scale);
    }
    /// <summary>
    /// Progressive income tariff: each bracket's X is a band width and Y its rate, and the loop
    /// consumes bands until the income is used up. Example with bands (10000, 0.01), (20000, 0.02):
    /// an income of 25000 gives 100 for the first band plus 15000 * 0.02 = 300, so the tax is 400
    /// and the rate is 0.016.
    /// </summary>
    public override Decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams addp, EnmTariffIncomeAssets tariff, Int32 ownerCnt, Decimal inc, Int32 encLoType, Int32 variant, bool as_rate)
    {
        // Rounding also turns negative income into zero, which the check below then returns as no
        // tax.
        inc = ApplyScaleRounding(inc, EnmScaleType.Income);
        if (inc <= 0M)
        {
            return 0.0M;
        }
        Decimal act_min = inc;
        // The reduced tariff takes the rate from half the income and applies it to the full
        // income. For example, 50000 is rated as 25000 (rate 0.016 above), and the tax is 0.016 *
        // 50000 = 800.
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            act_min = act_min / 2M;
        }
        if (act_min <= 0M)
        {
            return 0.0M;
        }
        Decimal tax_minim = act_min;
        Decimal grt_sum = 0.0M;
        // tax_minim is the part of the income not yet assigned to a band, while act_min stays at
        // the full rate-determining income.
        foreach (var grt in ScaleData.FindBracketScale(EnmScaleType.Income, "", EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
        {
            if (tax_minim >= grt.X && 0M < grt.X)
            {
                grt_sum += grt.X * grt.Y;
                tax_minim -= grt.X;
                continue;
            }
            // A band with zero width replaces the accumulated sum with a single rate on the whole
            // rate-determining income, then stops the walk.
            if (grt.X == 0M)
            {
                grt_sum = act_min * grt.Y;
                break;
            }
            grt_sum += tax_minim * grt.Y;
            break;
        }
        if (as_rate)
        {
            // The rate comes from the halved income under the reduced tariff, so it is the same
            // rate that the reduced branch below applies.
            return Math.Round(grt_sum / act_min, 4, MidpointRounding.AwayFromZero);
        }
        if (tariff == EnmTariffIncomeAssets.Reduced && act_min > 0M)
        {
            return Math.Round(grt_sum / act_min * inc, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(grt_sum, 1, MidpointRounding.AwayFromZero);
    }
    /// <summary>
    /// Profit tax for legal bodies. With accrue set, it returns the tax as a rate per unit of
    /// tax_body_part1. Otherwise it returns an amount reduced by the agree_rate share for every
    /// type except the special-rate type.
    /// </summary>
    public override Decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams addp, EnmLegalBodyType legal_type, Decimal tax_body_part1, Decimal tax_inc, Decimal value_ep, Decimal value_ip, Decimal agree_rate, Decimal value_sp, bool accrue)
    {
        // Bodies outside the limit checked by IsWithinLimit, tested against value_ep, owe no
        // profit tax here.
        if (IsWithinLimit(addp.IdealPurpose, value_ep) == false)
        {
            return 0.0M;
        }
        tax_body_part1 = ApplyScaleRounding(tax_body_part1, EnmScaleType.Profit);
        value_ep = ApplyScaleRounding(value_ep, EnmScaleType.Profit);
        // Because Profit values pass through ApplyScaleRounding unchanged apart from negatives,
        // this check effectively rejects zero or negative inputs, and it also guards the division
        // by tax_body_part1 below.
        if ((tax_body_part1 <= 0M) || (value_ep <= 0M))
        {
            return 0.0M;
        }
        Decimal tax_res = 0.0M;
        switch (legal_type)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                {
                    // Only the special-rate type goes through CalculateWithPeriodFactor. The
                    // lambda defers the flat rate calculation to that method.
                    tax_res = CalculateWithPeriodFactor(tax_body_part1, () => tax_body_part1 * CantonParams.ProfitTaxRate);
                }
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                {
                    tax_res = tax_body_part1 * CantonParams.ProfitTaxRate;
                }
                break;
            case EnmLegalBodyType.HoldingCompany:
                {
                    tax_res = 0.0M;
                }
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    if (TaxYear < 2019)
                    {
                        if (value_ep >= (Decimal)CantonParams.MinProfitAssociation)
                        {
                            // Before 2019 the income tariff on value_ep gives an effective rate,
                            // which is then applied to tax_body_part1. Example: value_ep 100000
                            // taxed at 5000 gives 5%, so a part1 of 80000 yields 4000.
                            tax_res = CalculateAdditionalIncomeC(null, EnmTariffIncomeAssets.Normal, 1, value_ep, 0, 0, false);
                            tax_res = tax_res / value_ep * tax_body_part1;
                            // The association rate acts as a floor. With a 6% floor, the 4000 from
                            // the example becomes 80000 * 0.06 = 4800.
                            if (tax_res / tax_body_part1 < CantonParams.ProfitTaxRateAssociation)
                            {
                                tax_res = tax_body_part1 * CantonParams.ProfitTaxRateAssociation;
                            }
                        }
                    }
                    else if (legal_type == EnmLegalBodyType.CollectiveCapitalInvestments)
                    {
                        tax_res = tax_body_part1 * CantonParams.ProfitTaxRateKkdg;
                    }
                    else if (value_ep >= (Decimal)CantonParams.MinProfitAssociation)
                    {
                        tax_res = tax_body_part1 * CantonParams.ProfitTaxRateAssociation;
                    }
                }
                break;
            default:
                {
                    tax_res = 0.0M;
                }
                break;
        }
        if (accrue)
        {
            tax_res /= tax_body_part1;
        }
        else
        {
            if (legal_type != EnmLegalBodyType.LegalBodyAtSpecialRate)
            {
                // For example, an agree_rate of 0.3 keeps 70% of the computed tax.
                tax_res *= (1M - agree_rate);
            }
        }
        return tax_res;
    }
    /// <summary>
    /// Applies the property gain scale to amt, then reduces the tax by a percentage per year of age
    /// above 15 and adds a surcharge for an age below 5. With as_rate set, it returns the result
    /// divided by amt.
    /// </summary>
    public override Decimal CalculateScaledAmountWithFlag(Decimal amt, Int32 age, Int32 relationScale = 0, bool isCourtOrdered = false, Int32 MOIBaseDate = 0, Decimal factorMOI = 1M, Decimal agree_rate = 1M, bool as_rate = false)
    {
        if (amt <= 0M)
        {
            return 0.0M;
        }
        // The scale is fetched once and used both for the full amount and for the fixed 500000
        // split point below.
        var grls = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, "", EnmScaleMaritalStatus.All, TaxYear, true);
        Decimal min = 500000.0M;
        Decimal rat, rat_max;
        Decimal res = grls.CalculateTax(amt, 1.0M, false);
        if (age > 15)
        {
            if (TaxYear >= 2021)
            {
                // From 2021 the reduction is 1% per year above 15, capped at 20%. Court-ordered
                // cases use 1.5% per year, capped at 40.5%. rat_max always stays on the 1%
                // schedule, so it is capped at 20%. Example: age 25 gives 10% for both.
                rat = rat_max = (age - 15) * 0.01M;
                if (isCourtOrdered)
                {
                    rat = (age - 15) * 0.015M;
                    if (rat > 0.405M)
                    {
                        rat = 0.405M;
                    }
                }
                else if (rat > 0.2M)
                {
                    rat = 0.2M;
                }
                if (rat_max > 0.2M)
                {
                    rat_max = 0.2M;
                }
            }
            else
            {
                // Before 2021 both rates start at 1.5% per year. The normal cap is 30% and the
                // court-ordered cap 40.5%, while rat_max is capped at 30%.
                rat = rat_max = (age - 15) * 0.015M;
                if (isCourtOrdered)
                {
                    if (rat > 0.405M)
                    {
                        rat = 0.405M;
                    }
                }
                else if (rat > 0.3M)
                {
                    rat = 0.3M;
                }
                if (rat_max > 0.3M)
                {
                    rat_max = 0.3M;
                }
            }
            // Above 500000 the tax is split: the share attributable to the first 500000 (its
            // average rate times 500000) is reduced by rat, and the remainder by rat_max. So the
            // higher court-ordered rate only affects the lower part.
            if (amt > min)
            {
                Decimal thrt_rat = grls.CalculateTax(min, 1.0M, false) / min;
                Decimal fix_res = min * thrt_rat * rat;
                Decimal add_res = (res - (min * thrt_rat)) * rat_max;
                res -= (fix_res + add_res);
            }
            else
            {
                res = res * (1M - rat);
            }
        }
        Decimal fct_marrief;
        if (age < 5)
        {
            // Each year below 5 adds 1%. For example, age 2 multiplies the result by 1.03 and age
            // 0 by 1.05.
            fct_marrief = (5 - age) * 0.01M;
        }
        else
        {
            fct_marrief = 0M;
        }
        res *= (1M + fct_marrief);
        if (as_rate)
        {
            if (amt != 0M)
            {
                return res / amt;
            }
            return 0M;
        }
        return res;
    }
    /// <summary>
    /// Capital tax for legal bodies: it applies a rate to value_tp, rescales the result to
    /// value_ep, enforces a minimum, and optionally subtracts profit tax. With as_rate set, it
    /// returns the plain rate before any of the adjustments after the switch.
    /// </summary>
    public override Decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams addp, EnmLegalBodyType legal_type, Decimal add_res, Decimal value_ep, Decimal value_sp = 0.0M, Decimal value_ip = 0.0M, Decimal value_tp = 0.0M, Decimal agree_rate = 0.0M, Decimal open_rate = 0.0M, int for_count = -1, bool as_rate = false)
    {
        // The limit is tested on value_tp, or on value_ep when value_tp is zero.
        if (IsWithinSecondLimit(addp.IdealPurpose, value_tp == 0.0M ? value_ep : value_tp) == false)
        {
            return 0.0M;
        }
        value_ep = ApplyScaleRounding(value_ep, EnmScaleType.Capital);
        value_tp = ApplyScaleRounding(value_tp, EnmScaleType.Capital);
        Decimal tax_res = 0.0M;
        Decimal min_res = 0.0M;
        switch (legal_type)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                {
                    tax_res = value_tp * CantonParams.CapitalTaxRate;
                    min_res = addp.IdealPurpose ? 0 : (Decimal)CantonParams.MinTaxCompany;
                }
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                {
                    tax_res = value_tp * CantonParams.CapitalTaxRateHolding;
                    // The holding minimum is scaled by value_ep / value_tp so that it matches the
                    // rescaling done below. The 0.0001 terms keep the division defined when
                    // value_tp is zero.
                    min_res = addp.IdealPurpose ? 0M : (Decimal)CantonParams.MinTaxHolding / (value_tp + 0.0001M) * (value_ep + 0.0001M);
                }
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    // Association-like bodies are taxed only from MinCapitalAssociation upward and
                    // have no minimum tax.
                    if (value_tp >= (Decimal)CantonParams.MinCapitalAssociation)
                    {
                        tax_res = value_tp * CantonParams.CapitalTaxRate;
                    }
                    else
                    {
                        tax_res = 0.0M;
                    }
                    min_res = 0.0M;
                }
                break;
            case EnmLegalBodyType.HoldingRegular:
            default:
                {
                    tax_res = 0.0M;
                    min_res = 0.0M;
                }
                break;
        }
        if (as_rate)
        {
            if (value_tp != 0M)
            {
                tax_res = tax_res / value_tp;
            }
            else
            {
                tax_res = 0M;
            }
            return tax_res;
        }
        if (BaseRateValue > 0M)
        {
            // The open_rate share of the tax is only charged at (1 - BaseRateValue). Example:
            // open_rate 0.4 and BaseRateValue 0.5 leave 0.6 + 0.4 * 0.5 = 80% of the tax.
            tax_res = tax_res * (1M - open_rate) + tax_res * open_rate * (1M - BaseRateValue);
        }
        if (for_count >= 0)
        {
            // Pro-rates the tax by days for a partial fiscal year. The minimum is pro-rated only
            // for the management, holding and domiciliary types.
            tax_res = tax_res / GetDaysInFiscalYear() * for_count;
            if (legal_type == EnmLegalBodyType.ManagementCompany || legal_type == EnmLegalBodyType.HoldingCompany || legal_type == EnmLegalBodyType.DomiciliaryCompany)
            {
                min_res = min_res / GetDaysInFiscalYear() * for_count;
            }
        }
        // Profit tax for the body type plus the special-rate part, both computed as amounts
        // (accrue false). It is only used for the credit at the end.
        var res_sp = CalculateLegalBodyTaxG(addp, legal_type, add_res, value_ep, value_ip, value_tp, agree_rate, open_rate, false);
        res_sp += CalculateLegalBodyTaxG(addp, EnmLegalBodyType.LegalBodyAtSpecialRate, value_sp, value_ep, value_sp, value_tp, agree_rate, open_rate, false);
        if (value_tp != 0M)
        {
            // Converts tax computed on value_tp into the value_ep share. This happens before the
            // minimum is applied, so the minimum is compared with the rescaled amount.
            tax_res = tax_res / value_tp * value_ep;
        }
        if (tax_res < min_res)
        {
            tax_res = min_res;
        }
        // When the credit is enabled, profit tax reduces capital tax, but never below zero.
        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            tax_res -= res_sp;
            if (tax_res < 0M)
            {
                tax_res = 0.0M;
            }
        }
        return tax_res;
    }
    /// <summary>
    /// Progressive asset tariff using the same band walk as the income tariff. The full amount is
    /// rounded to 0.1, and the rate to seven places.
    /// </summary>
    public override Decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, Int32 ownerCnt, Decimal ast, Int32 variant, bool as_rate = false)
    {
        ast = ApplyScaleRounding(ast, EnmScaleType.Assets);
        if (ast <= 0.0M)
        {
            return 0.0M;
        }
        Decimal act_min = ast;
        Decimal grt_sum = 0.0M;
        foreach (var grt in ScaleData.FindBracketScale(EnmScaleType.Assets, "", EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
        {
            if (act_min >= grt.X && 0M < grt.X)
            {
                grt_sum += grt.X * grt.Y;
                act_min -= grt.X;
                continue;
            }
            if (grt.X == 0M)
            {
                // Unlike the income walk, a zero-width band here replaces the sum with a flat rate
                // on the whole amount and then continues with the following bands instead of
                // stopping.
                grt_sum = ast * grt.Y;
                continue;
            }
            grt_sum += act_min * grt.Y;
            break;
        }
        if (as_rate == false)
        {
            return Math.Round(grt_sum, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(grt_sum / ast, 7, MidpointRounding.AwayFromZero);
    }
    /// <summary>
    /// Tax on pension capital. The rate depends on the tax year and tariff, and the result is the
    /// rate applied to pot_reg_val, rounded to 2 places, or the rate alone rounded to 6 places.
    /// </summary>
    public override Decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, Int32 ownerCnt, Decimal pot_reg_val, string testatorDOB, bool as_rate = false)
    {
        if (pot_reg_val <= 0.0M)
        {
            return 0.0M;
        }
        Decimal avg_pct, act_reg_pot = pot_reg_val;
        if (CantonParams.PensionCumulativeYears > 0)
        {
            // When cumulation applies, a value parsed from testatorDOB is added to the
            // rate-determining amount only. The tax base below remains pot_reg_val.
            act_reg_pot += ParseAuszahlungsParam(testatorDOB, Level.Three, 1);
        }
        if (TaxYear < 2007)
        {
            // Before 2007 the gender code decides the conversion table column. Codes other than 1
            // and 2 yield no tax.
            int nTax_sex = (int)ParseAuszahlungsParam(testatorDOB, Level.Two, 1);
            EnmGender gid;
            switch (nTax_sex)
            {
                case 1:
                    gid = EnmGender.Male;
                    break;
                case 2:
                    gid = EnmGender.Female;
                    break;
                default:
                    return 0.0M;
            }
            int nTax_Age = (int)ParseAuszahlungsParam(testatorDOB, Level.One, 1);
            // The capital is converted into an annual amount using the table's deduction per 1000.
            // The amount is rounded like income and raised to at least 20000 before it is rated on
            // the income tariff.
            Decimal amt = ApplyScaleRounding(act_reg_pot * PensionDeductionRegistry.FindYear(CantonParams.PensionRateTable).GetDeduction(nTax_Age, gid) / 1000, EnmScaleType.Income);
            if (amt < 20000M)
            {
                amt = 20000.0M;
            }
            avg_pct = CalculateAdditionalIncomeC(null, EnmTariffIncomeAssets.Normal, ownerCnt, amt, 0, 0, false) / amt;
            if (tariff == EnmTariffIncomeAssets.Reduced)
            {
                // The reduced tariff takes 75% of the average income rate.
                avg_pct *= 0.75M;
            }
        }
        else
        {
            if (TaxYear < 2016)
            {
                if (tariff == EnmTariffIncomeAssets.Reduced)
                {
                    avg_pct = 0.015M;
                }
                else
                {
                    avg_pct = 0.017M;
                }
                // From 2007 to 2015 the base rate rises 0.1 points per full 50000 step and is
                // capped at 4%. Example: 120000 gives floor(119999 / 50000) = 2, so a normal rate
                // of 1.7% + 0.2% = 1.9%.
                avg_pct += Math.Floor((act_reg_pot - 1) / 50000M) * 0.001M;
                if (avg_pct > 0.04M)
                {
                    avg_pct = 0.04M;
                }
            }
            else
            {
                // From 2016 the rates are flat, with no progression on the amount.
                if (tariff == EnmTariffIncomeAssets.Reduced)
                {
                    avg_pct = 0.02M;
                }
                else
                {
                    avg_pct = 0.022M;
                }
            }
        }
        if (as_rate == false)
        {
            return Math.Round(pot_reg_val * avg_pct, 2, MidpointRounding.AwayFromZero);
        }
        return Math.Round(avg_pct, 6, MidpointRounding.AwayFromZero);
    }
    public override Decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, Decimal tax_sum)
    {
        // Source tax on pension capital is a fixed share of the given tax sum, taken from the
        // canton parameters.
        return tax_sum * CantonParams.PensionSourceRate;
    }
    public override Boolean ShouldUseFlatCoefficients()
    {
        return true;
    }
    public override decimal CalculatePeriodAmount(string territory, decimal current_asset, int markerSpouse, int recipientAge = 0, bool recipientOver20 = false, int markerSpouse2 = 0, decimal furtherRate = 1, decimal agree_rate = 1)
    {
        // Computes the absolute scaled amount (as_rate false) and multiplies it by
        // MunicipalityFactor. The arguments are forwarded by position, so markerSpouse fills the
        // age parameter.
        return CalculateScaledAmountWithFlag(current_asset, markerSpouse, recipientAge, recipientOver20, markerSpouse2, furtherRate, agree_rate, false) * MunicipalityFactor;
    }
    public override decimal CalculateFullDenominatedAmount(string territory, EnmDenomination density, decimal current_asset, int markerSpouse, int recipientAge = 0, bool recipientOver20 = false, int markerSpouse2 = 0, decimal furtherRate = 1, decimal agree_rate = 1, string addDonor = null, bool as_rate = false)
    {
        return 0.0M;
    }
    public override TaxCoefficientsRealestateGain BuildRealestateGainCoefficients(string territory, EnmDenomination? density = default(EnmDenomination?), string addDonor = "")
    {
        // Keeps the base coefficients but overwrites the municipality factor with the class
        // constant and marks it as actual.
        var res = base.BuildRealestateGainCoefficients(territory, density, addDonor);
        res.Municipality.Factor = MunicipalityFactor;
        res.Municipality.Status = EnmCoefficientStatus.Actual;
        return res;
    }
    public override decimal CalculateAdjustedAmount(decimal res, bool accrue, bool is_just_first_branch)
    {
        return 0.0M;
    }
    public override decimal CalculateNamedAmount(string territory, decimal res, bool accrue, bool is_gain)
    {
        // Calls the base implementation directly, because this class's own CalculateAdjustedAmount
        // override returns 0.
        return base.CalculateAdjustedAmount(res, accrue, false);
    }
    /// <summary>
    /// Returns the exempt amount for a relationship degree: 25000 for parents, step- and foster
    /// relations and, from 2024, life partners. All other degrees get 10000.
    /// </summary>
    public override Decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relation, bool dep = false)
    {
        switch (relation)
        {
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Stepparent:
                {
                    return 25000.0M;
                }
            case EnmDegreeOfRelationship.StepGrandchild:
            case EnmDegreeOfRelationship.FosterParent:
                {
                    return 25000.0M;
                }
            case EnmDegreeOfRelationship.LifePartner:
                {
                    if (TaxYear >= 2024)
                    {
                        return 25000.0M;
                    }
                    return 10000.0M;
                }
            default:
                {
                    return 10000.0M;
                }
        }
    }
    /// <summary>
    /// Flat gift and inheritance rate on the whole amount by relationship degree, charged only when
    /// the canton is among the payees. Example: a gift of 100000 to a sibling yields 20000.
    /// </summary>
    public override Decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee payee, string incomeDate, Decimal amount, EnmDegreeOfRelationship degRelation, Decimal repk = 0)
    {
        Decimal res = 0.0M;
        if (payee.HasFlag(EnmTaxPayee.Canton) == false)
        {
            return res;
        }
        // Both checks use HasFlag, so a combined kind or payee qualifies as long as it includes
        // the required flag.
        if (taxKind.HasFlag(EnmTaxKind.Gift) == false && taxKind.HasFlag(EnmTaxKind.Heritage) == false)
        {
            return res;
        }
        Decimal rate;
        switch (degRelation)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.FosterChild:
                {
                    rate = 0.0M;
                }
                break;
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.StepGrandchild:
            case EnmDegreeOfRelationship.FosterParent:
                {
                    rate = 0.1M;
                }
                break;
            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.HalfSibling:
                {
                    rate = 0.2M;
                }
                break;
            default:
                {
                    rate = 0.3M;
                    // Life partners fall into the default group, and from 2024 they move from 30%
                    // to the 10% rate.
                    if (TaxYear >= 2024 && degRelation == EnmDegreeOfRelationship.LifePartner)
                    {
                        rate = 0.1M;
                    }
                }
                break;
        }
        res += amount * rate;
        return res;
    }
}
