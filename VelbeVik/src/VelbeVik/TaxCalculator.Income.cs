/*
 * Computes income tax at canton, municipality, parish and federal level and returns it as one
 * result object, or null when the year is below 1900. It first rounds each taxable and
 * rate-determining income with ApplyScaleRounding. It then separates qualified dividends from the
 * rest, either by shrinking the incomes themselves or by setting them aside as privileged income.
 * The loop runs the same per-level calculation for the base case, for income lowered by 1000, and
 * for income shifted by taxParams.DiffAmount when that is nonzero. Marginal rates and
 * TaxDifference are derived from those runs and written into the base result, which is the only
 * one returned.
 */
using System;
using VelbeVik.Models;


namespace VelbeVik
{
    public partial class TaxCalculator
    {
        public TaxesIncomeResults TaxesIncome(TaxesIncomeParams taxParams)
        {
            if (taxParams.Year < 1900)
            {
                //tax_year not selected
                return null;
            }

            // Scratch value reused by each level in turn: it holds the level's raw tax, then only
            // its regular-income share.
            decimal TaxTotal = 0;
            // Grand total for each loop run, indexed like res; it is read only to derive
            // MarginalTaxRate.
            decimal[] TaxTotalSum = new decimal[3];
            decimal DiffAmount = 0 / 10000M;
            decimal CantonIncomeTaxableGross = 0 / 10000M;
            decimal CantonSavingTaxable = 0 / 10000M;
            // Index 0 is the base case, index 1 has income lowered by 1000 and index 2 has income
            // shifted by taxParams.DiffAmount.
            TaxesIncomeResults[] res = new TaxesIncomeResults[3];

            string ShortNameCantonUpper = taxParams.ShortnameCanton;

            CantonTaxBase currCanton = null;
            if (!string.IsNullOrEmpty(ShortNameCantonUpper))
            {
                // When no canton short name is given, currCanton stays null, so the canton,
                // municipality and parish blocks are all skipped and only federal tax is computed.
                currCanton = GetCantonData(taxParams.Year, ShortNameCantonUpper);
            }

            decimal CantonTaxEquity = 0M;
            decimal CantonTaxEquityReducible = 0M;
            decimal CantonIncomeTaxable = 0M;
            if (currCanton != null)
            {
                TaxTotalSum[0] = 0 / 10000M;
                // CantonTaxEquity is the taxable income, CantonTaxEquityReducible the qualified
                // dividends, and CantonIncomeTaxable the income that sets the rate.
                CantonTaxEquity = currCanton.ApplyScaleRounding(taxParams.TaxableIncomeCanton, EnmScaleType.Income);
                CantonTaxEquityReducible = currCanton.ApplyScaleRounding(taxParams.QualDividendCanton, EnmScaleType.Income);
                // A negative rate-determining income means none was supplied, so the rounded
                // taxable income also serves as the rate base.
                CantonIncomeTaxable = taxParams.RatedefIncomeCanton < 0
                    ? CantonTaxEquity
                    : currCanton.ApplyScaleRounding(taxParams.RatedefIncomeCanton, EnmScaleType.Income);
                CantonIncomeTaxableGross = CantonTaxEquity;
                CantonSavingTaxable = 0M;

                if (currCanton.ParticipationData.AssessesIncome)
                {
                    if (CantonTaxEquityReducible > 0M)
                    {
                        if (currCanton.HasReducedRate)
                        {
                            // With a reduced rate, only the fraction (1 -
                            // CalculateBaseDeduction(false)) of the dividends is removed from both
                            // incomes, each floored at zero. Example: dividends 10000 and a
                            // deduction factor of 0.6 take 4000 off both. CantonSavingTaxable
                            // stays 0 on this path, so the split later taxes no privileged part
                            // separately.
                            CantonIncomeTaxable = (CantonIncomeTaxable - CantonTaxEquityReducible * (1 - currCanton.CalculateBaseDeduction(false)) >= 0)
                                ? CantonIncomeTaxable - CantonTaxEquityReducible * (1 - currCanton.CalculateBaseDeduction(false))
                                : 0M;
                            CantonTaxEquity = (CantonTaxEquity - CantonTaxEquityReducible * (1 - currCanton.CalculateBaseDeduction(false)) >= 0)
                                ? CantonTaxEquity - CantonTaxEquityReducible * (1 - currCanton.CalculateBaseDeduction(false))
                                : 0M;
                            CantonIncomeTaxableGross = CantonTaxEquity;
                        }
                        else
                        {
                            // Without a reduced rate, the dividends are moved out of regular
                            // income into CantonSavingTaxable. If they exceed taxable income, all
                            // of it becomes privileged and the regular part is zero.
                            if (CantonTaxEquityReducible > CantonTaxEquity)
                            {
                                CantonIncomeTaxableGross = 0 / 10000M;
                                CantonSavingTaxable = CantonTaxEquity;
                            }
                            else
                            {
                                CantonIncomeTaxableGross = CantonTaxEquity - CantonTaxEquityReducible;
                                CantonSavingTaxable = CantonTaxEquityReducible;
                            }
                        }
                    }
                }
            }

            // Federal parameters are always loaded under the "CH" key, whether or not a canton was
            // given.
            CantonTaxBase mod = GetCantonData(taxParams.Year, "CH");

            decimal FedIncomeTaxable = mod.ApplyScaleRounding(taxParams.TaxableIncomeFederation, EnmScaleType.Income);
            // As for the canton, a negative federal rate-determining income falls back to the
            // federal taxable income.
            decimal FedIncomeTaxableGross = taxParams.RatedefIncomeFederation < 0
                ? FedIncomeTaxable
                : mod.ApplyScaleRounding(taxParams.RatedefIncomeFederation, EnmScaleType.Income);


            decimal FedTaxEquityReducible = mod.ApplyScaleRounding(taxParams.QualDividendFederation, EnmScaleType.Income);

            //reduction of savings from income
            if (mod.CalculateBaseDeduction(false) < 1)
            {
                if (FedTaxEquityReducible > 0M)
                {
                    // A factor below 1 means part of the dividends is relieved. The fraction (1 -
                    // factor) of the dividends is removed from both federal incomes, each floored
                    // at zero. Example: gross 120000, dividends 10000 and factor 0.7 give 117000.
                    FedIncomeTaxableGross = FedIncomeTaxableGross - FedTaxEquityReducible * (1 - mod.CalculateBaseDeduction(false)) >= 0M
                        ? FedIncomeTaxableGross - FedTaxEquityReducible * (1 - mod.CalculateBaseDeduction(false))
                        : 0M;

                    FedIncomeTaxable = FedIncomeTaxable - FedTaxEquityReducible * (1 - mod.CalculateBaseDeduction(false)) >= 0M
                        ? FedIncomeTaxable - FedTaxEquityReducible * (1 - mod.CalculateBaseDeduction(false))
                        : 0M;
                }
            }

            // The counter selects the scenario: 0 has no shift, 1 has -1000, and 2 has
            // taxParams.DiffAmount. The third run is skipped by the break when DiffAmount is zero,
            // so res[2] then holds only an empty result.
            int tet = 0;
            while (tet < 3)
            {

                res[tet] = new TaxesIncomeResults();

                if (tet != 0)
                {
                    if (tet == 1)
                    {
                        DiffAmount = -1000M;
                    }
                    else if (taxParams.DiffAmount == 0) break;
                    else DiffAmount = taxParams.DiffAmount;
                }

                // This is the ratio of taxable to rate-determining income. Tax is computed on the
                // rate-determining income and then scaled down by it. Example: taxable 80000 and
                // rate base 100000 give 0.8. A zero denominator yields 1.
                decimal percentage = CantonIncomeTaxable + DiffAmount == 0 ? 1 : (CantonTaxEquity + DiffAmount) / (CantonIncomeTaxable + DiffAmount);
                // This weight applies to privileged income when tax is spread back over the income
                // parts. It stays 1 unless the canton assesses income without a reduced rate.
                decimal AnteilSavings = 1M;
                if (currCanton != null)
                {
                    // These defaults hold for a canton that does not assess income: regular part =
                    // gross + shift, and privileged part = savings capped at the shifted taxable
                    // income. The rate is taken from the rate-determining income with the last
                    // argument true.
                    res[tet].CantonTaxableRegular = CantonIncomeTaxableGross + DiffAmount;
                    res[tet].CantonTaxablePrivileged = Math.Min(CantonSavingTaxable, (CantonTaxEquity + DiffAmount));
                    res[tet].CantonRateRegular = currCanton.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                        taxParams.NumChildren, taxParams.NumChildrenHalf, true);
                    res[tet].CantonRatePartP = res[tet].CantonRateRegular;
                    res[tet].CantonRatePartB = res[tet].CantonRateRegular;

                    if (currCanton.ParticipationData.AssessesIncome)
                    {
                        if (!currCanton.HasReducedRate)
                        {
                            // The partial rates are the full rate scaled by
                            // CalculateBaseDeduction(false) and (true). The (false) factor also
                            // becomes AnteilSavings, so privileged income is later taxed at the
                            // average rate times that factor.
                            res[tet].CantonRatePartP = currCanton.CalculateBaseDeduction(false) * res[tet].CantonRateRegular;
                            res[tet].CantonRatePartB = currCanton.CalculateBaseDeduction(true) * res[tet].CantonRateRegular;
                            AnteilSavings = currCanton.CalculateBaseDeduction(false);
                            // The regular part is the shifted taxable income minus the dividends,
                            // floored at zero. The privileged part is the dividends, capped at the
                            // shifted taxable income.
                            res[tet].CantonTaxableRegular = CantonTaxEquity + DiffAmount - CantonTaxEquityReducible;
                            if (res[tet].CantonTaxableRegular < 0)
                            {
                                res[tet].CantonTaxableRegular = 0M;
                            }
                            res[tet].CantonTaxablePrivileged = CantonTaxEquityReducible;
                            if (CantonTaxEquityReducible > (CantonTaxEquity + DiffAmount))
                            {
                                res[tet].CantonTaxablePrivileged = (CantonTaxEquity + DiffAmount);
                            }
                        }
                        else
                        {
                            // With a reduced rate, the privileged part is the dividends times the
                            // deduction factor, capped at the shifted taxable income. The regular
                            // part is whatever remains, floored at zero.
                            res[tet].CantonTaxablePrivileged = CantonTaxEquityReducible * currCanton.CalculateBaseDeduction(false);
                            if (res[tet].CantonTaxablePrivileged > (CantonTaxEquity + DiffAmount))
                            {
                                res[tet].CantonTaxablePrivileged = (CantonTaxEquity + DiffAmount);
                            }

                            res[tet].CantonTaxableRegular = (CantonTaxEquity + DiffAmount) - res[tet].CantonTaxablePrivileged;
                            if (res[tet].CantonTaxableRegular < 0)
                            {
                                res[tet].CantonTaxableRegular = 0M;
                            }
                        }
                    }
                }

                decimal TaxRatePerCanton = 0 / 10000M;
                decimal TaxPerPart;
                decimal UnitaryTax;
                decimal FIXTAX;
                decimal taxReduction;
                decimal TaxtoPrivilegedIncome;

                if (currCanton != null)
                {
                    TaxRatePerCanton = 0 / 10000M;
                    // Only for one tax year and only when the canton object is a
                    // BernCantonTaxCalculator, an increment scales the unitary and canton tax by
                    // (1 - increment). In every other case the factor stays 1.
                    if (taxParams.Year == 2008 && currCanton is BernCantonTaxCalculator bern)
                    {
                        TaxRatePerCanton = bern.CalculateIncrement(CantonTaxEquity + DiffAmount);
                    }

                    res[tet].CantonUnitaryTaxRateFull = res[tet].CantonRateRegular;
                    res[tet].CantonUnitaryTaxRateReduced = res[tet].CantonRatePartP;

                    // The unitary tax is computed at the rate-determining income with the last
                    // argument false, then scaled by percentage.
                    UnitaryTax = currCanton.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                                     taxParams.NumChildren, taxParams.NumChildrenHalf, false)
                                 * (1 - TaxRatePerCanton) * percentage;
                    // The tax becomes an average rate over the shifted taxable income, which is
                    // then reapplied to each part separately. The privileged part pays rate ×
                    // min(savings, income) × AnteilSavings, and the regular part pays rate ×
                    // max(0, gross + shift). Example: rate 10%, regular 80000, privileged 20000,
                    // weight 0.5 gives 8000 + 1000.
                    TaxPerPart = CantonTaxEquity + DiffAmount == 0
                        ? 0
                        : (UnitaryTax / (CantonTaxEquity + DiffAmount) * Math.Min(CantonSavingTaxable, (CantonTaxEquity + DiffAmount)) * AnteilSavings);
                    UnitaryTax = CantonTaxEquity + DiffAmount == 0
                        ? 0
                        : (UnitaryTax / (CantonTaxEquity + DiffAmount) * Math.Max(0, CantonIncomeTaxableGross + DiffAmount));

                    // The sum is rounded to one decimal place, away from zero, and floored at
                    // zero.
                    res[tet].CantonUnitaryTax = Math.Max(0, Math.Round(UnitaryTax + TaxPerPart, 1, MidpointRounding.AwayFromZero));

                    FIXTAX = taxParams.IgnoreFixTaxCanton ? 0 : currCanton.GetFixedTax(taxParams.NumPersons); //EQ-KND-1050

                    // For "VD", children are passed straight into the tariff call, so no separate
                    // child reduction is derived.
                    if (currCanton.CantonName == "VD")
                    {
                        TaxTotal = currCanton.CalculateAdditionalIncomeA(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                                taxParams.NameMunicipality, taxParams.NumChildren, taxParams.NumChildrenHalf, false)
                        * (1 - TaxRatePerCanton) * percentage;

                        taxReduction = 0;
                    }
                    else
                    {
                        // Elsewhere the tax is computed without children. The child effect is
                        // measured separately as the difference between two Reduced-tariff,
                        // two-person calls at a fixed amount, with and without the children. That
                        // difference is scaled by min(1, percentage) and rounded to one decimal
                        // place.
                        TaxTotal = currCanton.CalculateAdditionalIncomeA(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                                taxParams.NameMunicipality, 0, 0, false)
                        * (1 - TaxRatePerCanton) * percentage;

                        taxReduction = Math.Round((currCanton.CalculateAdditionalIncomeA(taxParams.AdditionalParams, EnmTariffIncomeAssets.Reduced, 2, (decimal)(1 * 100000), taxParams.NameMunicipality, taxParams.NumChildren, taxParams.NumChildrenHalf, false) -
                                                currCanton.CalculateAdditionalIncomeA(taxParams.AdditionalParams, EnmTariffIncomeAssets.Reduced, 2, (decimal)(1 * 100000), taxParams.NameMunicipality, 0, 0, false)) *
                                                Math.Min(1, percentage), 1, MidpointRounding.AwayFromZero);

                        // A positive difference is dropped, so the child reduction can only lower
                        // the tax.
                        if (taxReduction > 0)
                        {
                            taxReduction = 0;
                        }
                    }

                    res[tet].CantonFixTax = FIXTAX;
                    // For the municipality "Basel", the canton coefficient and its text are forced
                    // to 1 and "1" instead of being read from the canton parameters.
                    res[tet].CantonCoefficient = (taxParams.NameMunicipality == "Basel") ? 1 : currCanton.CantonParams.NaturalPersonRate;
                    res[tet].CantonCoefficientText = (taxParams.NameMunicipality == "Basel") ? "1" : currCanton.FormatDefaultText(false);
                    res[tet].CantonChildrenReduction = taxReduction;

                    if (TaxTotal < 0)
                    {
                        TaxTotal = 0;
                    }

                    // The canton rate is the unsplit variable tax over the shifted taxable income,
                    // rounded to eight decimal places. A zero income gives a rate of 0.
                    res[tet].CantonRate = ((CantonTaxEquity + DiffAmount) == 0 ? 0 : Math.Round(TaxTotal / (CantonTaxEquity + DiffAmount), 8, MidpointRounding.AwayFromZero));
                   
                    // The same regular/privileged split as for the unitary tax is applied, now to
                    // the canton variable tax.
                    TaxtoPrivilegedIncome = (CantonTaxEquity + DiffAmount) == 0
                        ? 0
                        : TaxTotal / (CantonTaxEquity + DiffAmount) * Math.Min(CantonSavingTaxable, (CantonTaxEquity + DiffAmount)) * AnteilSavings;
                    TaxTotal = (CantonTaxEquity + DiffAmount) == 0
                        ? 0
                        : TaxTotal / (CantonTaxEquity + DiffAmount) * Math.Max(0, CantonIncomeTaxableGross + DiffAmount);

                    res[tet].CantonVariableTax = Math.Max(0, Math.Round(TaxTotal + TaxtoPrivilegedIncome, 1, MidpointRounding.AwayFromZero));
                    res[tet].CantonReduction = taxReduction; //EQ-KND-1090

                    // The fixed tax and the child reduction (zero or negative) are added to the
                    // rounded variable tax. The result is floored at zero before it joins this
                    // run's total.
                    res[tet].CantonTax = Math.Max(0, res[tet].CantonVariableTax + FIXTAX + taxReduction);
                    TaxTotalSum[tet] = TaxTotalSum[tet] + res[tet].CantonTax;
                }

                if (currCanton != null)
                {
                    // Municipality and parish tax are only computed when a municipality name is
                    // given.
                    if (taxParams.NameMunicipality != "")
                    {
                        // Tax at municipality level
                        FIXTAX = taxParams.IgnoreFixTaxMunicipality ? 0 : currCanton.CalculateLookupAmount(taxParams.NameMunicipality, taxParams.NumPersons); //EQ-KND-1050

                        // The "VD" versus other-canton handling mirrors the canton level, but here
                        // the (1 - increment) factor is not applied.
                        if (currCanton.CantonName == "VD")
                        {
                            TaxTotal = currCanton.CalculateAdditionalIncomeB(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons,
                                   CantonIncomeTaxable + DiffAmount, taxParams.NameMunicipality, taxParams.NumChildren, taxParams.NumChildrenHalf, false)
                               * percentage;

                            taxReduction = 0;

                        }
                        else
                        {
                            // The child reduction is derived as at canton level, using the
                            // municipality tariff call at the same fixed two-person amount.
                            TaxTotal = currCanton.CalculateAdditionalIncomeB(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons,
                                    CantonIncomeTaxable + DiffAmount, taxParams.NameMunicipality, 0, 0, false)
                                * percentage;

                            taxReduction = Math.Round((currCanton.CalculateAdditionalIncomeB(taxParams.AdditionalParams, EnmTariffIncomeAssets.Reduced, 2, (decimal)(1 * 100000), taxParams.NameMunicipality, taxParams.NumChildren,
                                           taxParams.NumChildrenHalf, false) -
                                           currCanton.CalculateAdditionalIncomeB(taxParams.AdditionalParams, EnmTariffIncomeAssets.Reduced, 2, (decimal)(1 * 100000), taxParams.NameMunicipality, 0, 0, false)) *
                                           Math.Min(1, percentage), 1, MidpointRounding.AwayFromZero);

                            if (taxReduction > 0)
                            {
                                taxReduction = 0;
                            }

                        }

                        res[tet].MunicipalityFixTax = FIXTAX; //EQ-KND-1050
                        // For "Basel", the municipality coefficient and its text are 0 and "0".
                        res[tet].MunicipalityCoefficient = (taxParams.NameMunicipality == "Basel")
                            ? 0
                            : currCanton.CalculateTaxByKind(taxParams.NameMunicipality, EnmTaxKind.Income); //EQ-KND-1080
                        res[tet].MunicipalityCoefficientText = (taxParams.NameMunicipality == "Basel")
                            ? "0"
                            : currCanton.FormatText(taxParams.NameMunicipality, false); //EQ-KND-1080
                        // The rate, the regular/privileged split and the rounding follow the
                        // canton level exactly, using the municipality tax.
                        res[tet].MunicipalityRate = ((CantonTaxEquity + DiffAmount) == 0 ? 0 : Math.Round(TaxTotal / (CantonTaxEquity + DiffAmount), 8, MidpointRounding.AwayFromZero));
                        TaxtoPrivilegedIncome = (CantonTaxEquity + DiffAmount) == 0
                            ? 0
                            : TaxTotal / (CantonTaxEquity + DiffAmount) * Math.Min(CantonSavingTaxable, (CantonTaxEquity + DiffAmount)) * AnteilSavings;
                        TaxTotal = (CantonTaxEquity + DiffAmount) == 0
                            ? 0
                            : TaxTotal / (CantonTaxEquity + DiffAmount) * Math.Max(0, CantonIncomeTaxableGross + DiffAmount);

                        res[tet].MunicipalityVariableTax = Math.Max(0, Math.Round(TaxTotal + TaxtoPrivilegedIncome, 1, MidpointRounding.AwayFromZero));
                        res[tet].MunicipalityReduction = taxReduction; //EQ-KND-1090
                        res[tet].MunicipalityTax = Math.Max(0, res[tet].MunicipalityVariableTax + FIXTAX + taxReduction);
                        TaxTotalSum[tet] = TaxTotalSum[tet] + res[tet].MunicipalityTax;
                    }
                }

                decimal TaxKir = 0;
                if (currCanton != null)
                {
                    if (taxParams.NameMunicipality != "")
                    {
                        // Tax at parish level
                        FIXTAX = taxParams.IgnoreFixTaxParishLeading ? 0 : currCanton.CalculateDenominatedAmountA(taxParams.NameMunicipality, taxParams.NumPersons,
                            taxParams.Denomination, taxParams.NameParish);
                        // The spouse's fixed amount is taken separately from the spouse's
                        // denomination and parish. It is zero when ignored.
                        decimal KirSpo = taxParams.IgnoreFixTaxParisSecond ? 0 : currCanton.CalculateDenominatedAmountB(taxParams.NameMunicipality, taxParams.NumPersons,
                             taxParams.DenominationSpouse, taxParams.NameParishSpouse); //EQ-KND-1050
                        // One call computes the parish tax for both denominations together, scaled
                        // by percentage.
                        TaxTotal = currCanton.CalculateAdditionalIncomeFull(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                                 taxParams.NameMunicipality, taxParams.Denomination, taxParams.DenominationSpouse, taxParams.NumChildren,
                                 taxParams.NumChildrenHalf, false, false, taxParams.NameParish, taxParams.NameParishSpouse) * percentage;

                        // For "BL", the share due to the Roman or Christian Catholic denominations
                        // is recomputed on its own, with any other denomination mapped to None.
                        // That share is removed before the split and added back whole.
                        if (ShortNameCantonUpper == "BL")
                        {
                            EnmDenomination Denomination = (taxParams.Denomination == EnmDenomination.RomanCatholic || taxParams.Denomination == EnmDenomination.ChristianCatholic) ? taxParams.Denomination : EnmDenomination.None;

                            EnmDenomination DenominationSpouse = (taxParams.DenominationSpouse == EnmDenomination.RomanCatholic || taxParams.DenominationSpouse == EnmDenomination.ChristianCatholic) ? taxParams.DenominationSpouse : EnmDenomination.None;

                            TaxKir = Math.Round(currCanton.CalculateAdditionalIncomeFull(taxParams.AdditionalParams, taxParams.Tariff, taxParams.NumPersons, CantonIncomeTaxable + DiffAmount,
                                    taxParams.NameMunicipality, Denomination, DenominationSpouse, taxParams.NumChildren,
                                    taxParams.NumChildrenHalf, false, false, taxParams.NameParish, taxParams.NameParishSpouse) * percentage, 1, MidpointRounding.AwayFromZero);

                        }

                        res[tet].ParishFixTax = FIXTAX;
                        res[tet].ParishFixTaxSpouse = KirSpo;
                        res[tet].ParishCoefficient = currCanton.CalculateKindedAmount(taxParams.NameMunicipality, taxParams.Denomination, taxParams.NameParish, EnmTaxKind.Income); //EQ-KND-1080
                        res[tet].ParishCoefficientText = currCanton.FormatDenominatedLabel(taxParams.NameMunicipality, taxParams.Denomination, taxParams.NameParish, false); //EQ-KND-1080
                        res[tet].ParishCoefficientSpouse = currCanton.CalculateKindedAmount(taxParams.NameMunicipality, taxParams.DenominationSpouse, taxParams.NameParishSpouse, EnmTaxKind.Income); //EQ-KND-1080
                        res[tet].ParishCoefficientSpouseText = currCanton.FormatDenominatedLabel(taxParams.NameMunicipality, taxParams.DenominationSpouse, taxParams.NameParishSpouse, false); //EQ-KND-1080
                        // The parish rate uses the full parish tax, including the BL share.
                        res[tet].ParishRate = ((CantonTaxEquity + DiffAmount) == 0 ? 0 : Math.Round(TaxTotal / (CantonTaxEquity + DiffAmount), 8, MidpointRounding.AwayFromZero));
                        // Only the tax minus the BL share is spread over the regular and
                        // privileged parts. Outside BL, TaxKir is 0, so the whole tax is split.
                        TaxtoPrivilegedIncome = (CantonTaxEquity + DiffAmount) == 0
                           ? 0
                           : (TaxTotal - TaxKir) / (CantonTaxEquity + DiffAmount) * Math.Min(CantonSavingTaxable, (CantonTaxEquity + DiffAmount)) * AnteilSavings;
                        TaxTotal = (CantonTaxEquity + DiffAmount) == 0
                            ? 0
                            : (TaxTotal - TaxKir) / (CantonTaxEquity + DiffAmount) * Math.Max(0, CantonIncomeTaxableGross + DiffAmount);

                        // The BL share is added back whole, so the privileged weighting does not
                        // reduce it.
                        res[tet].ParishVariableTax = Math.Max(0, Math.Round(TaxTotal + TaxtoPrivilegedIncome + TaxKir, 1, MidpointRounding.AwayFromZero));
                        // Both fixed amounts are added after the floor and rounding, with no
                        // further floor on the total.
                        res[tet].ParishTaxTotal = res[tet].ParishVariableTax + FIXTAX + KirSpo;

                        TaxTotalSum[tet] = TaxTotalSum[tet] + res[tet].ParishTaxTotal;
                    }
                }

                // This federal counterpart of percentage is the shifted taxable income over the
                // shifted rate-determining income. A zero denominator gives 1.
                decimal MaxCapitalRate = FedIncomeTaxableGross + DiffAmount == 0 ? 1 : ((FedIncomeTaxable + DiffAmount) / (FedIncomeTaxableGross + DiffAmount));
                // Reloads the federal data if it is missing or belongs to a different year than
                // requested.
                if (mod == null || mod.TaxYear != taxParams.Year)
                    mod = GetCantonData(taxParams.Year, "CH");
                // The gross federal tax keeps full precision for FederalRate. FederalTax is the
                // same amount rounded to one decimal place.
                res[tet].FederalGrossTax = mod.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.TariffFederation, taxParams.NumPersons, FedIncomeTaxableGross + DiffAmount, 0, 0,
                    false) * MaxCapitalRate;

                res[tet].FederalTax = Math.Round(mod.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.TariffFederation, taxParams.NumPersons, FedIncomeTaxableGross + DiffAmount, 0, 0,
                    false) * MaxCapitalRate, 1, MidpointRounding.AwayFromZero);

                // The federal child reduction is the difference of two two-person calls at a fixed
                // amount, with and without children, scaled by min(1, MaxCapitalRate). Unlike the
                // canton, it is neither rounded nor cleared when positive.
                taxReduction = (mod.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.TariffFederation, 2, (decimal)(1 * 100000), taxParams.NumChildren, taxParams.NumChildrenHalf, false) -
                            mod.CalculateAdditionalIncomeC(taxParams.AdditionalParams, taxParams.TariffFederation, 2, (decimal)(1 * 100000), 0, 0, false)) * Math.Min(1, MaxCapitalRate);

                res[tet].FederalTax += taxReduction;

                // FederalTax is floored at zero after the child reduction is added.
                if (res[tet].FederalTax < 0)
                {
                    res[tet].FederalTax = decimal.Zero;
                }

                TaxTotalSum[tet] = TaxTotalSum[tet] + res[tet].FederalTax;

                res[tet].FederalTaxableRegular = FedIncomeTaxable;
                // The privileged federal part is the dividends times the deduction factor, capped
                // at the shifted federal taxable income. The regular part is the remainder,
                // floored at zero.
                res[tet].FederalTaxablePrivileged = FedTaxEquityReducible * mod.CalculateBaseDeduction(false);
                if (res[tet].FederalTaxablePrivileged > (FedIncomeTaxable + DiffAmount))
                {
                    res[tet].FederalTaxablePrivileged = (FedIncomeTaxable + DiffAmount);
                }

                res[tet].FederalTaxableRegular = (FedIncomeTaxable + DiffAmount) - res[tet].FederalTaxablePrivileged;
                if (res[tet].FederalTaxableRegular < 0)
                {
                    res[tet].FederalTaxableRegular = 0M;
                }

                res[tet].FederalChildrenReduction = taxReduction;
                // The federal rate is the unrounded gross tax over the shifted taxable income, not
                // over the rate-determining income, rounded to eight decimal places.
                res[tet].FederalRate = ((FedIncomeTaxable + DiffAmount) == 0 ? 0 : Math.Round(res[tet].FederalGrossTax / (FedIncomeTaxable + DiffAmount), 8, MidpointRounding.AwayFromZero));

                if (currCanton != null)
                {
                    // A canton-specific amount is added to this run's grand total only, so it
                    // affects MarginalTaxRate but not res[tet].TaxTotal.
                    TaxTotalSum[tet] += currCanton.CalculateIncomeDeduction(taxParams, res[tet], DiffAmount);
                }

                // The totals are taken from the per-level results of this run.
                res[tet].CantonMunicipalityParishTaxTotal = res[tet].CantonTax + res[tet].MunicipalityTax + res[tet].ParishTaxTotal;
                res[tet].TaxTotal = res[tet].CantonMunicipalityParishTaxTotal + res[tet].FederalTax;

                // After the -1000 run, each marginal rate is (lowered tax - base tax) / -1000.
                // Example: canton tax 5000 falling to 4800 gives (4800 - 5000) / -1000 = 0.2.
                if (tet == 1 && DiffAmount != 0)
                {
                    res[0].CantonMarginalRate = Math.Round((res[1].CantonTax - res[0].CantonTax) / DiffAmount, 4, MidpointRounding.AwayFromZero);
                    res[0].MunicipalityMarginalRate = Math.Round((res[1].MunicipalityTax - res[0].MunicipalityTax) / DiffAmount, 4, MidpointRounding.AwayFromZero);
                    res[0].ParishMarginalRate = Math.Round((res[1].ParishTaxTotal - res[0].ParishTaxTotal) / DiffAmount, 4, MidpointRounding.AwayFromZero);
                    res[0].FederalMarginalRate = Math.Round((res[1].FederalTax - res[0].FederalTax) / DiffAmount, 4, MidpointRounding.AwayFromZero);

                    res[0].MarginalTaxRate = Math.Round((TaxTotalSum[1] - TaxTotalSum[0]) / DiffAmount, 4, MidpointRounding.AwayFromZero);
                }


                // After the DiffAmount run, the TaxPayee flags choose which levels' changes versus
                // the base case are added into res[0].TaxDifference.
                if (tet == 2)
                {
                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Federal))
                    {
                        res[0].TaxDifference += res[2].FederalTax - res[0].FederalTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Canton))
                    {
                        res[0].TaxDifference += res[2].CantonTax - res[0].CantonTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Municipality))
                    {
                        res[0].TaxDifference += res[2].MunicipalityTax - res[0].MunicipalityTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Church))
                    {
                        res[0].TaxDifference += res[2].ParishTaxTotal - res[0].ParishTaxTotal;
                    }
                }

                tet++;
            }

            // Coefficients are attached to the base result only, and are null when no canton was
            // loaded.
            res[0].TaxCoefficients = currCanton?.BuildIncomeAssetCoefficients(taxParams.NameMunicipality, taxParams.Denomination, taxParams.DenominationSpouse, taxParams.NameParish, taxParams.NameParishSpouse);

            return res[0];
        }
    }
}
