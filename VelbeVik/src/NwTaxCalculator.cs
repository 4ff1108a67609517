/*
 * Computes canton "NW" taxes by overriding CantonTaxBase hooks: income tax from a bracket scale,
 * wealth and special-tariff rates derived from that income scale, legal-body profit and capital
 * taxes, property-gain and gift or inheritance amounts, and a dividend-related reduction. Most
 * methods read their rates from CantonParams and TaxYear set up by the base constructor. Several
 * outputs feed one another: CalculateAdditionalIncomeC supplies the average rate used by
 * CalculateTariffByCode and CalculateTariffWithFlag. CalculateLegalBodyTaxH calls
 * CalculateLegalBodyTaxG for the profit part, and CalculateLegalBodyTaxF builds on H for years
 * before 2008. Most methods return a rate instead of an amount when returnRate is true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks; using VelbeVik; using VelbeVik.Models;
using System.Xml.Linq;

/// <summary>
/// Canton-specific overrides; the canton code and inputs go to the base constructor, which the
/// methods rely on for CantonParams, ScaleData and TaxYear.
/// </summary>
internal class NwTaxCalculator : CantonTaxBase {
    public NwTaxCalculator(int year, XElement incomeXml, bool option, VelbeVik.TaxCalculator calculator) : base("NW", year, incomeXml, option, calculator) { }

    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal income, int children, int days, bool returnRate) {
        // Income is rounded to the scale step first, and non-positive income returns 0, so the
        // division by income at the end never sees zero.
        income = ApplyScaleRounding(income, EnmScaleType.Income);
        if (income <= 0) { return 0.0M; }

        decimal rateBasis = income;

        // Reduced tariff: the scale is evaluated at income divided by SplittingDivisor, and the
        // average rate found there is applied to the full income. Example with divisor 2: income
        // 100000 gives rateBasis 50000; the scale tax at 50000 divided by 50000, times 100000, is
        // the result.
        if (tariff == EnmTariffIncomeAssets.Reduced) {
            rateBasis = ApplyScaleRounding(income / CantonParams.SplittingDivisor, EnmScaleType.Income);

            if (rateBasis <= 0) {
                return 0.0M;
            }
        }

        var scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal tax = scale.CalculateTax(rateBasis, 1.0M, false);

        if (tariff == EnmTariffIncomeAssets.Reduced) {
            if (rateBasis > 0) { tax = tax / rateBasis * income; }
        }

        if (!returnRate) {
            // Rounds the amount to the nearest 0.05: 123.47 * 20 = 2469.4, which rounds to 2469,
            // and 2469 / 20 = 123.45.
            return Math.Round(tax * 20, 0, MidpointRounding.AwayFromZero) / 20;
        }

        // Rate mode returns the average rate on the full income, rounded to six decimals.
        return Math.Round(tax / income, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams legalParams, EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal determiningProfit, decimal taxableCapital, decimal reductionShare, decimal reliefShare, bool returnRate) {
        decimal tax;
        // The lambda captures the variable profit, not its current value, so when it is invoked it
        // uses the rounded profit assigned on the next line.
        Func<decimal> scaledProfit = () => profit * CantonParams.ProfitTaxRate;

        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        determiningProfit = ApplyScaleRounding(determiningProfit, EnmScaleType.Profit);
        // Returns 0 when IsWithinLimit holds for the ideal-purpose flag and the rounded
        // determining profit, and also when either profit is non-positive. This guarantees profit
        // > 0 for the division in rate mode.
        if (IsWithinLimit(legalParams.IdealPurpose, determiningProfit)) { return 0.0M; }
        if (profit <= 0 || determiningProfit <= 0) { return 0.0M; }

        switch (bodyType) {
            case EnmLegalBodyType.LegalBodyAtSpecialRate: tax = CalculateWithPeriodFactor(profit, scaledProfit); break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                tax = scaledProfit(); break;
            case EnmLegalBodyType.HoldingCompany:
                tax = 0M; break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            // These bodies pay the association rate only when the determining profit reaches
            // MinProfitAssociation; otherwise they pay nothing.
            case EnmLegalBodyType.OtherLegalBody: tax = determiningProfit >= CantonParams.MinProfitAssociation ? profit * CantonParams.ProfitTaxRateAssociation : 0.0M; break;
            case EnmLegalBodyType.CollectiveCapitalInvestments: tax = profit * CantonParams.ProfitTaxRateKkdg; break;
            default: tax = 0.0M; break;
        }

        // Rate mode returns tax per unit of profit before any reduction. In amount mode,
        // reductionShare lowers every type except the special-rate one. For example, a share of
        // 0.3 keeps 70 % of the tax.
        if (returnRate) {
            tax /= profit;
        } else {
            if (bodyType != EnmLegalBodyType.LegalBodyAtSpecialRate) {
                tax *= (1 - reductionShare);
            }
        }

        return tax;
    }

    public override decimal CalculateScaledAmountWithFlag(decimal amount, int year, int days = 0, bool flag = false, int index = 0, decimal factor = 1M, decimal secondFactor = 1M, bool returnRate = false) {
        if (amount <= 0) { return 0.0M; }
        decimal tax;

        // The property-gain rate comes from the scale looked up by the year argument, not by the
        // amount; the result is either that rate or rate times amount.
        var scale = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        tax = scale.FindRate(year);

        if (!returnRate) {
            return tax * amount;
        } else {
            return tax;
        }
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams legalParams, EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal specialProfit = 0M, decimal determiningProfit = 0M, decimal taxableCapital = 0M,
        decimal reductionShare = 0M, decimal reliefShare = 0M, int days = -1, bool returnRate = false) {
        decimal capitalTax, minTax;

        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
        // When taxableCapital is 0, the limit is checked against capital instead.
        if (IsWithinSecondLimit(legalParams.IdealPurpose, taxableCapital == 0 ? capital : taxableCapital)) { return 0.0M; }

        switch (bodyType) {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                capitalTax = taxableCapital * CantonParams.CapitalTaxRate;
                minTax = legalParams.IdealPurpose ? 0 : CantonParams.MinTaxCompany;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                capitalTax = taxableCapital * CantonParams.CapitalTaxRateHolding;
                minTax = legalParams.IdealPurpose ? 0 : CantonParams.MinTaxCompany;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                capitalTax = taxableCapital >= CantonParams.MinCapitalAssociation ? taxableCapital * CantonParams.CapitalTaxRate : 0.0M;
                minTax = 0.0M;
                break;
            default:
                capitalTax = 0.0M; minTax = 0.0M;
                break;
        }

        // Rate mode stops here, before relief, proration and minimums; a zero taxable capital
        // yields rate 0 rather than a division by zero.
        if (returnRate) {
            if (taxableCapital != 0) { capitalTax = capitalTax / taxableCapital; } else { capitalTax = 0M; }
            return capitalTax;
        }

        // Relief applies only to reliefShare of the tax, reduced by BaseRateValue. Example: tax
        // 1000, share 0.4, base 0.25 gives 600 + 1000*0.4*0.75 = 900.
        if (BaseRateValue > 0) { capitalTax = capitalTax * (1 - reliefShare) + capitalTax * reliefShare * (1 - BaseRateValue); }

        // A non-negative days value prorates the tax as days over GetDaysInFiscalYear(). The
        // minimum is prorated only for corporate entities, cooperatives and investment companies;
        // days = -1 skips proration.
        if (days >= 0) {
            capitalTax = capitalTax / GetDaysInFiscalYear() * days;
            if (bodyType == EnmLegalBodyType.CorporateEntity || bodyType == EnmLegalBodyType.Cooperative || bodyType == EnmLegalBodyType.InvestmentCompany) {
                minTax = minTax / GetDaysInFiscalYear() * days;
            }
        }
        // Profit tax is needed here only for crediting and the minimum test. The second call adds
        // tax on specialProfit at the special rate; a zero specialProfit makes that call return 0.
        decimal profitTax = CalculateLegalBodyTaxG(legalParams, bodyType, profit, capital, determiningProfit, taxableCapital, reductionShare, reliefShare, false);
        profitTax = profitTax + CalculateLegalBodyTaxG(legalParams, EnmLegalBodyType.LegalBodyAtSpecialRate, specialProfit, capital, specialProfit, taxableCapital, reductionShare, reliefShare, false);

        // The tax computed on taxable capital is rescaled to total capital. Example: tax 500 on
        // taxable 500000 with capital 1000000 becomes 1000.
        if (taxableCapital != 0) { capitalTax = capitalTax / taxableCapital * capital; }

        if (bodyType == EnmLegalBodyType.CorporateEntity || bodyType == EnmLegalBodyType.Cooperative || bodyType == EnmLegalBodyType.InvestmentCompany) {
            if (capitalTax < minTax) { capitalTax = minTax; } // min taxation for corporate entities
        }

        // When enabled, profit tax is credited against capital tax, which cannot go below zero.
        if (CantonParams.CreditProfitAgainstCapitalTax) {
            capitalTax -= profitTax;
            if (capitalTax < 0) { capitalTax = 0M; }
        }

        // For the other types, a shortfall against minTax is added to the capital tax. In practice
        // this matters for holding, domiciliary and management companies, because minTax is zero
        // for the rest.
        if (capitalTax + profitTax < minTax) {
            if (bodyType != EnmLegalBodyType.CorporateEntity && bodyType != EnmLegalBodyType.Cooperative && bodyType != EnmLegalBodyType.InvestmentCompany) {
                capitalTax = minTax - profitTax; // min taxation
            }
        }

        // Capital tax for management companies is capped at 10000.
        if (bodyType == EnmLegalBodyType.ManagementCompany) { if (capitalTax > 10000) { capitalTax = 10000; } }

        return capitalTax;
    }

    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, int children, bool returnRate = false) {
        assets = ApplyScaleRounding(assets, EnmScaleType.Assets);
        if (assets <= 0) { return 0.0M; }

        // A flat wealth rate from CantonParams is used; tariff, persons and children do not affect
        // it. The amount is rounded to one decimal.
        decimal rate = CantonParams.WealthTaxRateAlt;

        if (!returnRate) {
            return Math.Round(assets * rate, 1, MidpointRounding.AwayFromZero);
        }
        return rate;
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, string payoutParameters, bool returnRate = false) {
        decimal basis = 0M;
        if (assets <= 0) { return 0.0M; }

        // Only a fraction of the average income-tax rate applies: 0.4 before 2021, 0.25 from 2021.
        decimal rate = TaxYear < 2021 ? 0.4M : 0.25M;

        basis = assets;

        // The rate basis can grow by amounts parsed from payoutParameters, for cumulative years
        // and, for couples, the spouse's share. The tax itself is still applied to assets only.
        if (CantonParams.PensionCumulativeYears > 0) {
            basis = basis + ParseAuszahlungsParam(payoutParameters, Level.Three, 1);
        }

        if (numPersons == 2) {
            if (CantonParams.PensionCumulativeCouple) {
                basis = basis + ParseAuszahlungsParam(payoutParameters, Level.Three, 2);
            }
        }

        // Average income-tax rate on the basis times the fraction. Example: basis 200000 with
        // income tax 10000 gives 0.05 * 0.25 = 0.0125. The result is floored at MinPensionRate.
        decimal rateLarger = CalculateAdditionalIncomeC(null, tariff, numPersons, basis, 0, 0, false) / basis * rate;

        if (rateLarger < CantonParams.MinPensionRate) { rateLarger = CantonParams.MinPensionRate; }

        if (!returnRate) {
            return Math.Round(assets * rateLarger, 2, MidpointRounding.AwayFromZero);
        }
        return Math.Round(rateLarger, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffWithFlag(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, int children, bool returnRate = false) {
        if (assets <= 0) { return 0.0M; }

        // The income-scale rate is looked up at LiquidityRateBest times assets, then bounded. The
        // upper bound applies only when LiquidityMaxRate is positive; the lower bound always
        // applies. A positive LiquidityRateShare then scales the rate.
        decimal basis = CantonParams.LiquidityRateBest * assets;

        decimal rate = CalculateAdditionalIncomeC(null, tariff, numPersons, basis, children, 0, true);
        if (CantonParams.LiquidityMaxRate > 0) {
            if (rate > CantonParams.LiquidityMaxRate) { rate = CantonParams.LiquidityMaxRate; }
        }

        if (rate < CantonParams.LiquidityMinRate) { rate = CantonParams.LiquidityMinRate; }

        if (CantonParams.LiquidityRateShare > 0) { rate = CantonParams.LiquidityRateShare * rate; }

        if (!returnRate) {
            return Math.Round(rate * assets, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Source tax on pension capital is a plain proportion with no rounding or tariff distinction.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount) {
        return amount * CantonParams.PensionSourceRate;
    }

    public override decimal CalculateIncomeDeduction(TaxesIncomeParams incomeParams, TaxesIncomeResults results, decimal abzug) {
        // The reduction applies only from 2008, and only when movable-property income is supplied
        // and the taxable base plus abzug is non-zero.
        if (incomeParams.AdditionalParams == null) { return 0; }

        if (incomeParams.AdditionalParams.IncomeMovablePropertyWithoutPrivilegedDividends == null) { return 0; }

        if (incomeParams.Year < 2008) { return 0; }

        if ((incomeParams.TaxableIncomeCanton + abzug) == 0) { return 0; }

        decimal erlosBeg = 0;

        // The reduced base is the movable-property income, capped at the taxable income plus
        // abzug.
        decimal giroSubject = Math.Min(incomeParams.TaxableIncomeCanton + abzug, incomeParams.AdditionalParams.IncomeMovablePropertyWithoutPrivilegedDividends.Value);

        // The reduction rate is 20 % of the regular canton rate. Example: base 10000 at regular
        // rate 0.05 gives rate 0.01, so the unitary tax falls by 100; with canton coefficient 1.5,
        // the canton tax falls by 150.
        decimal cantonRate = results.CantonRateRegular * 0.2M;
        decimal tax = -(giroSubject * cantonRate);
        // Mutates results: each negative amount is added to its running total and stored as the
        // matching reduction. The unitary change is not part of the returned sum.
        results.CantonUnitaryTax += tax;

        tax = -(giroSubject * cantonRate * results.CantonCoefficient);
        decimal erlosCanton = erlosBeg + tax;
        results.CantonReduction = tax;
        results.CantonTax += tax;

        tax = -(giroSubject * cantonRate * results.MunicipalityCoefficient);
        decimal erlosMuninipality = erlosCanton + tax;
        results.MunicipalityReduction = tax;
        results.MunicipalityTax += tax;

        decimal unitaryCoefficient = results.ParishCoefficient;
        // For two persons, the parish coefficient is the mean of both spouses' coefficients.
        if (incomeParams.NumPersons == 2) { unitaryCoefficient = (results.ParishCoefficient + results.ParishCoefficientSpouse) / 2; }

        tax = -(giroSubject * cantonRate * unitaryCoefficient);
        decimal erlos = erlosMuninipality + tax;
        results.ParishReduction = tax;
        results.ParishTaxTotal += tax;

        // Returns the negative sum of the canton, municipality and parish reductions.
        return erlos;
    }

    public override string FormatDefaultText(bool useSecondRate = false) {
        string steueran = null;
        // The second rate serves legal persons. The value is multiplied by 100 when CantonParams
        // marks rates as percentages, and trailing zeros are then trimmed.
        decimal tarif = (useSecondRate ? CantonParams.LegalPersonRate : CantonParams.NaturalPersonRate) * (CantonParams.RateInPercent ? 100.0M : 1.0M);

        steueran = NumberStringExtensions.TrimTrailingZeros(tarif.ToString(CultureInfo.InvariantCulture));

        // "*" marks a rate whose RateValidUntil is before TaxYear, provided ValidToYear is also
        // before TaxYear or RateValidUntil is set. Otherwise "**" marks a provisional rate.
        if (CantonParams.RateValidUntil < TaxYear && (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0)) {
            steueran += "*";
        } else if (CantonParams.ProvisionRateApplies) {
            steueran += "**";
        }

        return steueran;
    }

    public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxKind, EnmLegalBodyType bodyType) {
        // Before 2008 the natural-person rate serves as the multiplier; from 2008 the factor is 1.
        if (TaxYear < 2008) { return CantonParams.NaturalPersonRate; }
        return 1M;
    }

    public override decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams legalParams, EnmLegalBodyType bodyType, decimal profit, decimal capital, string municipality, decimal specialProfit = 0M, decimal determiningProfit = 0M, decimal taxableCapital = 0M, decimal reductionShare = 0M, decimal reliefShare = 0M, int days = -1) {
        decimal lltax;
        decimal profitTax = 0M; decimal otherTax = 0M;
        // A zero taxable capital defaults to capital, so the minimum ratio below becomes 1.
        if (taxableCapital == 0.0M) {
            taxableCapital = capital;
        }

        // Before 2008 this tax is the H capital tax multiplied by the income tax kind factor for
        // the municipality. From 2008 it is 0 and returned immediately.
        if (TaxYear < 2008) {
            lltax = CalculateLegalBodyTaxH(legalParams, bodyType, profit, capital, specialProfit, determiningProfit, taxableCapital, reductionShare, reliefShare, days, false) * CalculateTaxByKind(municipality, EnmTaxKind.Income);
        } else {
            lltax = 0.0M;
        }

        if (TaxYear > 2007) {
            return lltax;
        }

        switch (bodyType) {
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Associations, foundations and other legal bodies get no minimum top-up.
                return lltax;
        }

        profitTax = CalculateLegalBodyTaxC(legalParams, bodyType, profit, capital, determiningProfit, taxableCapital, 0M, 0M)
            + CalculateLegalBodyTaxE(legalParams, bodyType, profit, capital, municipality, determiningProfit, taxableCapital, 0M, 0M);
        otherTax = CalculateLegalBodyTaxD(legalParams, bodyType, profit, capital, specialProfit, 0M, 0M, 0M, 0M, -1);

        // The company minimum is scaled by capital over taxable capital. The 0.0001 offsets keep a
        // zero denominator from failing, and if the C, E and D taxes fall short, the shortfall
        // goes into this tax.
        if (lltax + profitTax + otherTax < CantonParams.MinTaxCompany / (taxableCapital + 0.0001M) * (capital + 0.0001M)) { // min taxation
            lltax = CantonParams.MinTaxCompany / (taxableCapital + 0.0001M) * (capital + 0.0001M) - profitTax - otherTax;
        }

        return lltax;
    }

    public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal income, decimal assets, decimal reductionUnits, decimal capital, decimal additionalAmount = 0M, int days = 0) {
        decimal tarif = 0M;

        // Only partnership types other than the two named ones get an amount, and only when days
        // is positive.
        if (partnership != EnmPartnership.ENUM_ERBENGEMEINSCHAFT && partnership != EnmPartnership.ENUM_EINFACHE_GESELLSCHAFT) {
            if (days <= 0) { return 0.0M; }

            tarif = DeductionData.Personal.Pensioner;

            if (!(reductionUnits > 0)) { return tarif; }

            // Each reduction unit lowers the Pensioner value by 0.05, floored at 0. Example: 1.0
            // with 4 units gives 0.8.
            return Math.Max(tarif - 0.05M * reductionUnits, 0.0M);
        }

        return 0.0M;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee payee, string municipality, decimal amount, EnmDegreeOfRelationship relationship, decimal previousAmount = 0M) {
        decimal fct = 0.0M;

        if (payee.HasFlag(EnmTaxPayee.Municipality)) {
            fct += 0.0M;
        }

        if (payee.HasFlag(EnmTaxPayee.Canton)) {
            // Municipality and estate components add nothing. Cantonal tax is computed only for
            // gift or inheritance kinds; other kinds return early.
            if (taxKind.HasFlag(EnmTaxKind.EstateOfInheritance)) {
                fct += 0.0M;
            }
            if (!taxKind.HasFlag(EnmTaxKind.Gift) && !taxKind.HasFlag(EnmTaxKind.Heritage)) {
                return fct;
            }

            decimal canton;
            // The rate depends on the relationship. Parent and in-law rates drop to 0 from 2011,
            // and unlisted relationships get the highest rate, 0.15. Example: 100000 to an uncle
            // gives 10000.
            switch (relationship) {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.LifePartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.FosterChild:
                    canton = 0.0M;
                    break;

                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.FosterParent:
                    canton = TaxYear < 2011 ? 0.03M : 0.0M;
                    break;

                case EnmDegreeOfRelationship.ParentInLaw:
                case EnmDegreeOfRelationship.ChildInLaw:
                    canton = TaxYear < 2011 ? 0.05M : 0.0M;
                    break;

                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.GreatGrandparent:
                case EnmDegreeOfRelationship.Stepsibling:
                case EnmDegreeOfRelationship.HalfSibling:
                    canton = 0.05M;
                    break;

                case EnmDegreeOfRelationship.Uncle:
                case EnmDegreeOfRelationship.Cousin:
                    canton = 0.1M;
                    break;

                case EnmDegreeOfRelationship.SiblingInLaw:
                    canton = 0.15M;
                    break;

                default:
                    canton = 0.15M;
                    break;
            }

            fct += amount * canton;

            // A negative amount would give a negative tax; this clamps the result to zero.
            if (fct < 0) { fct = 0.0M; }
        }

        return fct;
    }
}
