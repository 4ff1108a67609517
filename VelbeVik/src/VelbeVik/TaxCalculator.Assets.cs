/*
 * Computes canton, municipality and parish tax on assets for one taxpayer, along with marginal
 * rates and the tax change for a caller-given change in assets. TaxesAssets loads canton data for
 * the year and rounds the taxable and rate-determining amounts on the assets scale. When qualified
 * participations are present, it splits taxable assets into a regular part and a privileged part.
 * It then runs one tariff pipeline up to three times with different asset offsets, and only the
 * first pass is returned; the other passes feed its marginal rates and TaxDifference. For canton
 * AI after 2010 it first runs TaxesIncome on values packed by BuildAdditionalParamsText and uses
 * that result to cap a reduction of each tax level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using VelbeVik.Models;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        /// <summary>
        /// Returns null for years before 1900. Otherwise it returns the pass with no offset, whose
        /// fields include marginal rates and TaxDifference taken from the extra passes. When
        /// taxParams.RatedefAssets is negative it is written back into taxParams, so the caller's
        /// object changes.
        /// </summary>
        public TaxesAssetsResults TaxesAssets(TaxesAssetsParams taxParams)
        {
            if (taxParams.Year < 1900)
                return null;

            // Holds one running total per pass: canton, municipality and parish tax plus
            // CalculateAssetsDeduction. Only the overall marginal rate uses these totals.
            decimal[] totalCorrectedTaxList = { 0, 0, 0 };
            // Offset added to both the taxable and the rate-determining assets in each pass: 0 in
            // the first, -10000 in the second, taxParams.DiffAmount in the third.
            decimal diffAmount = 0.0M;
            var results = new TaxesAssetsResults[3];
			// The canton code is uppercased with invariant culture so comparisons such as "AI"
			// match whatever the input case; a null code becomes empty.
			var canton = taxParams.ShortnameCanton != null ? taxParams.ShortnameCanton.ToUpper(CultureInfo.InvariantCulture) : string.Empty;
            var data = GetCantonData(taxParams.Year, canton);

            // Taxable assets after the canton's scale rounding; tax is spread over this base,
            // while ratedef below selects the rate.
            var ratedefTaxableAssets = data.ApplyScaleRounding(taxParams.TaxableAssets, EnmScaleType.Assets);
            var qualificationParticipation = taxParams.QualParticipation;

            // if the ratedefAssets value is less then 0, so we should Ratedef Taxable Assets as the value
            taxParams.RatedefAssets = taxParams.RatedefAssets < 0 ? ratedefTaxableAssets : taxParams.RatedefAssets;

            // Calculation ratedef value for the tax
            var ratedef = data.ApplyScaleRounding(taxParams.RatedefAssets, EnmScaleType.Assets);

            totalCorrectedTaxList[0] = 0.0M;

            TaxesIncomeResults taxesIncomeResult = null;
            // The text is semicolon-separated; for AI after 2010 it holds PrivilegedDividend then
            // RatedefIncome, both written in invariant culture so the parse below reads them back.
            string calcparams = BuildAdditionalParamsText(taxParams.Year, canton, taxParams.AdditionalParams);

            // TaxesIncome runs only when both fields parse, both are positive and
            // QualParticipation is positive; in every other case taxesIncomeResult stays null and
            // no reduction is applied later. Because the text is empty when AdditionalParams is
            // null, a non-null result also means AdditionalParams is set.
            if (canton == "AI" && taxParams.Year > 2010)
            {
                var taxIncomeValues = calcparams.Split(';');
                if (taxIncomeValues.Length >= 2)
                {
                    if (decimal.TryParse(taxIncomeValues[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var netIncome))
                    {
						if (decimal.TryParse(taxIncomeValues[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var taxIncome))
						{
							if (netIncome > 0.0M)
							{
								if (taxIncome > 0.0M)
								{
									if (taxParams.QualParticipation > 0)
									{
										// The first parsed value is passed in two positions and
										// the second once; from the result only CantonTax,
										// MunicipalityTax and ParishTaxTotal are read, as caps on
										// the reductions below.
										taxesIncomeResult = TaxesIncome(new TaxesIncomeParams(taxParams.Year, canton, taxParams.NameMunicipality, taxParams.NumPersons, taxParams.Tariff, taxParams.Tariff, 0,netIncome, taxParams.NumChildrenHalf,
											taxParams.Denomination, taxParams.DenominationSpouse, taxParams.NameParish, taxParams.NameParishSpouse, taxParams.NumChildren,
											0.0M, null, false, -1.0M, taxIncome, -1.0M, netIncome, true, null, false, false, false, false, EnmTaxPayee.All));
									}

								}
							}
						}
					}
                }
            }

            // Set only on the branch without a reduced capital rate; it makes
            // CantonUnitaryTaxRateReduced use CantonRatePart instead of the full rate.
            bool russiaCorrection = false;
            // Default split: all taxable assets are regular and none privileged, kept when the
            // canton does not assess participations on assets or QualParticipation is not
            // positive.
            decimal taxableAssetsRegularTaxPayees = ratedefTaxableAssets;
            decimal taxableAssetsPrivilegedTaxPayees = 0;

            /// <summary>
            /// Caclucation the base for the Canton Privileged Tax. Canton gives somw privileges for some investments.
            /// However it is getting complicated as the law says that the privilege part of the taxable base
            /// has to be equal or less then taxable assets.
            /// Finally if the condition, description above, is fullfiled, the resuled Canton taxable amount
            /// has been calculated.
            /// </summary>
            if (data.ParticipationData.AssessesAssets)
            {
                if (qualificationParticipation > 0.0M)
                {
                    if (data.HasReducedCapitalRate)
                    {
                        // The reduced-rate branch removes the non-deducted share of the
                        // participation from both amounts, each floored at zero. Example:
                        // deduction 0.4 and participation 50000 subtract 30000, so ratedef 400000
                        // becomes 370000 and taxable 200000 becomes 170000; the privileged part
                        // stays 0.
                        if (ratedef - qualificationParticipation * (1 - data.CalculateExtendedDeduction(false)) >= 0)
                        {
                            ratedef -= qualificationParticipation * (1 - data.CalculateExtendedDeduction(false));
                        }
                        else
                        {
                            ratedef = 0;
                        }
                        if (ratedefTaxableAssets - qualificationParticipation * (1 - data.CalculateExtendedDeduction(false)) >= 0)
                        {
                            ratedefTaxableAssets -= qualificationParticipation * (1 - data.CalculateExtendedDeduction(false));
                        }
                        else
                        {
                            ratedefTaxableAssets = 0;
                        }
                        taxableAssetsRegularTaxPayees = ratedefTaxableAssets;
                    }
                    else
                    {
                        /// <summary>
                        /// Some scales have a limit of taxation. It means that thet part investment privilege can overcome the limit
                        /// of taxation, thet should be taxable.
                        /// </summary>
                        if (qualificationParticipation > ratedefTaxableAssets)
                        {
                            taxableAssetsRegularTaxPayees = 0;
                            taxableAssetsPrivilegedTaxPayees = ratedefTaxableAssets;
                        }
                        else
                        {
                            taxableAssetsRegularTaxPayees = ratedefTaxableAssets - qualificationParticipation;
                            taxableAssetsPrivilegedTaxPayees = qualificationParticipation;
                        }
                        russiaCorrection = true;
                    }
                }
            }

            // Pass 0 is the actual case and pass 1 lowers assets by 10000 for marginal rates. Pass
            // 2 applies DiffAmount; when DiffAmount is zero the loop breaks, leaving results[2] as
            // a fresh empty result and TaxDifference untouched.
            int result = 0;
            while (result < 3)
            {
                results[result] = new TaxesAssetsResults();

                if (result > 0)
                {
                    if (result == 1)
                    {
                        // This fixed step is also the divisor of every marginal rate computed
                        // after pass 1.
                        diffAmount = -10000;
                    }
                    else if (result == 2)
                    {
                        if (taxParams.DiffAmount != 0)
                        {
                            diffAmount = taxParams.DiffAmount;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Scales tariff results from the rate-determining amount down to the taxable
                // amount, and falls back to 1 when ratedef plus offset is zero. Example: taxable
                // 200000 and ratedef 400000 with no offset give 0.5.
                decimal ratioCantonTaxableAssetsToCantonDefinition = ratedef + diffAmount == 0
                    ? 1
                    : (ratedefTaxableAssets + diffAmount) / (ratedef + diffAmount);
                // Stays 1 unless the non-reduced branch below sets it to the extended deduction;
                // it weights the privileged share in every level's tax.
                decimal taxRateNonReduced = 1;

                // Preliminary split for the result fields, replaced below when the canton assesses
                // participations on assets.
                results[result].CantonTaxableRegular = taxableAssetsRegularTaxPayees + diffAmount;
                results[result].CantonTaxablePrivileged = Math.Min(taxableAssetsPrivilegedTaxPayees,
                    ratedefTaxableAssets + diffAmount);

                // Based on ratedef without the pass offset, so CantonRateRegular is the same in
                // all passes.
                results[result].CantonRateRegular =
                    data.CalculateTariffWithOption(taxParams.Tariff, taxParams.NumPersons,
                        ratedef, taxParams.NumChildren, true);
                results[result].CantonRatePart = 1;
                results[result].CantonUnitaryTaxRateFull =
                    data.CalculateTariffWithOption(taxParams.Tariff, taxParams.NumPersons,
                        taxParams.RatedefAssets, taxParams.NumChildren, true);

                if (data.ParticipationData.AssessesAssets)
                {
                    if (!data.HasReducedCapitalRate)
                    {
                        taxRateNonReduced = data.CalculateExtendedDeduction(false);
                        results[result].CantonRatePart = taxRateNonReduced;

                        // Regular is the offset taxable amount minus the full participation,
                        // floored at zero; privileged is the participation capped at the offset
                        // taxable amount.
                        results[result].CantonTaxableRegular =
                            ratedefTaxableAssets + diffAmount - qualificationParticipation;

                        if (results[result].CantonTaxableRegular < 0)
                        {
                            results[result].CantonTaxableRegular = 0;
                        }

                        results[result].CantonTaxablePrivileged = qualificationParticipation;

                        if (qualificationParticipation > ratedefTaxableAssets + diffAmount)
                        {
                            results[result].CantonTaxablePrivileged =
                                ratedefTaxableAssets + diffAmount;
                        }
                    }
                    else
                    {
                        // Privileged is the deducted share of the participation, capped at offset
                        // taxable assets, and regular is the remainder, floored at zero.
                        results[result].CantonTaxablePrivileged =
                            qualificationParticipation * data.CalculateExtendedDeduction(false);

                        if (results[result].CantonTaxablePrivileged > ratedefTaxableAssets + diffAmount)
                        {
                            results[result].CantonTaxablePrivileged =
                                ratedefTaxableAssets + diffAmount;
                        }


                        results[result].CantonTaxableRegular = ratedefTaxableAssets + diffAmount -
                                                               results[result].CantonTaxablePrivileged;

                        if (results[result].CantonTaxableRegular < 0)
                        {
                            results[result].CantonTaxableRegular = 0;
                        }
                    }
                }


                if (data != null)
                {
                    // The full unitary rate is taken on the rate-determining amount including the
                    // pass offset.
                    results[result].CantonUnitaryTaxRateFull = data.CalculateTariffWithOption(taxParams.Tariff,
                        taxParams.NumPersons,
                        ratedef + diffAmount,
                        taxParams.NumChildren, true);

                    // Equals the full rate unless russiaCorrection is set, in which case it is
                    // multiplied by CantonRatePart.
                    results[result].CantonUnitaryTaxRateReduced =
                        results[result].CantonUnitaryTaxRateFull *
                        (russiaCorrection ? results[result].CantonRatePart : 1);

                    // The unitary tax is computed on the rate-determining amount and scaled to
                    // taxable assets. It is then split per unit of taxable assets into a
                    // privileged share weighted by taxRateNonReduced and a regular share. Example:
                    // 1000 over taxable 200000, with regular 150000, privileged 50000 and factor
                    // 0.4, gives 750 + 100 = 850.
                    decimal totalUnitaryTaxRateReduced =
                        data.CalculateTariffWithOption(taxParams.Tariff, taxParams.NumPersons,
                            ratedef + diffAmount, taxParams.NumChildren, false) *
                        ratioCantonTaxableAssetsToCantonDefinition;

                    // Both shares become 0 when taxable assets plus offset is zero, which keeps
                    // the division from running on zero.
                    decimal totalUnitaryTaxMunicipalityRateReduced = ratedefTaxableAssets + diffAmount == 0
                        ? 0
                        : totalUnitaryTaxRateReduced / (ratedefTaxableAssets + diffAmount) *
                          taxableAssetsPrivilegedTaxPayees * taxRateNonReduced;

                    totalUnitaryTaxRateReduced = ratedefTaxableAssets + diffAmount == 0
                        ? 0
                        : totalUnitaryTaxRateReduced / (ratedefTaxableAssets + diffAmount) *
                          Math.Max(0, taxableAssetsRegularTaxPayees + diffAmount);

                    // Rounded to one decimal away from zero and floored at zero; every level's tax
                    // uses this same rounding.
                    results[result].CantonUnitaryTax = Math.Max(0,
                        Math.Round(totalUnitaryTaxRateReduced + totalUnitaryTaxMunicipalityRateReduced, 1,
                            MidpointRounding.AwayFromZero));

                    // Canton tax follows the same pattern as the unitary tax: tariff on the
                    // rate-determining amount, scaled by the ratio, then split into a regular
                    // share and a weighted privileged share.
                    decimal taxTotalCanton = data.CalculateIncomeTariffC(taxParams.Tariff, taxParams.NumPersons,
                                                 ratedef + diffAmount,
                                                 taxParams.NameMunicipality,
                                                 taxParams.NumChildren) *
                                             ratioCantonTaxableAssetsToCantonDefinition;

                    // For municipality "Basel" the canton coefficient is 1, and below the
                    // municipality coefficient is 0.
                    results[result].CantonCoefficient = taxParams.NameMunicipality == "Basel"
                        ? 1
                        : data.CantonParams.NaturalPersonRate;

                    results[result].CantonCoefficientText = taxParams.NameMunicipality == "Basel"
                        ? "1"
                        : data.FormatDefaultText(false);

                    // The effective rate is tax over offset taxable assets, rounded to eight
                    // decimals, taken before the privileged split.
                    results[result].CantonRate = ratedefTaxableAssets + diffAmount == 0.0M
                        ? 0.0M
                        : Math.Round(taxTotalCanton / (ratedefTaxableAssets + diffAmount), 8,
                            MidpointRounding.AwayFromZero);

                    decimal totalTaxMunicipalityRate = ratedefTaxableAssets + diffAmount == 0
                        ? 0
                        : taxTotalCanton / (ratedefTaxableAssets + diffAmount) *
                          taxableAssetsPrivilegedTaxPayees * taxRateNonReduced;

                    taxTotalCanton = ratedefTaxableAssets + diffAmount == 0
                        ? 0
                        : taxTotalCanton / (ratedefTaxableAssets + diffAmount) *
                          Math.Max(0, taxableAssetsRegularTaxPayees + diffAmount);

                    results[result].CantonTax = Math.Max(0,
                        Math.Round(taxTotalCanton + totalTaxMunicipalityRate, 1, MidpointRounding.AwayFromZero));

                    // For AI the tax is reduced by its share attributable to the participation,
                    // using TotalAssets when given and TaxableAssets otherwise. The reduction is
                    // capped by the matching income tax and the result is floored at zero.
                    // Example: canton tax 900 on assets 300000 with participation 60000 gives a
                    // reduction of 180, unless the income canton tax is lower.
                    if (taxesIncomeResult != null)
                    {
                        if (ratedef > 0)
                        {
							var total = taxParams.AdditionalParams.TotalAssets;
                            decimal assets = total.HasValue ? total.GetValueOrDefault() : taxParams.TaxableAssets;
                            if (assets > 0)
                            {
                                decimal taxReduction =
                                    Math.Round(results[result].CantonTax / assets * qualificationParticipation,
                                        1,
                                        MidpointRounding.AwayFromZero);
                                results[result].CantonTax -= Math.Min(taxReduction, taxesIncomeResult.CantonTax);
                                if (results[result].CantonTax < 0)
                                {
                                    results[result].CantonTax = 0;
                                }
                            }
                        }
                    }

                    results[result].CantonVariableTax = results[result].CantonTax;
                    totalCorrectedTaxList[result] += results[result].CantonTax;
                }

                if (data != null)
                {
                    // Municipality and parish taxes are skipped when NameMunicipality is empty,
                    // leaving those fields at their defaults and out of the running total.
                    if (taxParams.NameMunicipality != "")
                    {
                        // Uses the same tariff, scale and split steps as the canton tax, with
                        // CalculateIncomeTariffD as the tariff.
                        var totalTaxMunicipality = data.CalculateIncomeTariffD(taxParams.Tariff,
                                                       taxParams.NumPersons,
                                                       ratedef + diffAmount,
                                                       taxParams.NameMunicipality,
                                                       taxParams.NumChildren) *
                                                   ratioCantonTaxableAssetsToCantonDefinition;

                        results[result].MunicipalityCoefficient = taxParams.NameMunicipality == "Basel"
                            ? 0
                            : data.CalculateTaxByKind(taxParams.NameMunicipality, EnmTaxKind.Asset);

                        results[result].MunicipalityCoefficientText = taxParams.NameMunicipality == "Basel"
                            ? "0"
                            : data.FormatText(taxParams.NameMunicipality, false);

                        results[result].MunicipalityRate = ratedefTaxableAssets + diffAmount == 0.0M
                            ? 0.0M
                            : Math.Round(totalTaxMunicipality / (ratedefTaxableAssets + diffAmount), 8,
                                MidpointRounding.AwayFromZero);

                        decimal totalTaxMunicipalityRate = ratedefTaxableAssets + diffAmount == 0
                            ? 0
                            : totalTaxMunicipality / (ratedefTaxableAssets + diffAmount) *
                              taxableAssetsPrivilegedTaxPayees * taxRateNonReduced;

                        totalTaxMunicipality = ratedefTaxableAssets + diffAmount == 0
                            ? 0
                            : totalTaxMunicipality / (ratedefTaxableAssets + diffAmount) *
                              Math.Max(0, taxableAssetsRegularTaxPayees + diffAmount);

                        results[result].MunicipalityTax = Math.Max(0,
                            Math.Round(totalTaxMunicipality + totalTaxMunicipalityRate, 1,
                                MidpointRounding.AwayFromZero));

                        // Applies the same participation reduction as for the canton tax, capped
                        // by the income result's MunicipalityTax.
                        if (taxesIncomeResult != null)
                        {
                            if (ratedef > 0)
                            {
                                var total = taxParams.AdditionalParams.TotalAssets;
                                decimal assets = total.HasValue ? total.GetValueOrDefault() : taxParams.TaxableAssets;
                                if (assets > 0)
                                {
                                    decimal taxReduction = Math.Round(
                                        results[result].MunicipalityTax / assets *
                                        qualificationParticipation, 1, MidpointRounding.AwayFromZero);
                                    results[result].MunicipalityTax -=
                                        Math.Min(taxReduction, taxesIncomeResult.MunicipalityTax);
                                    if (results[result].MunicipalityTax < 0)
                                    {
                                        results[result].MunicipalityTax = 0;
                                    }
                                }
                            }
                        }

                        results[result].MunicipalityVariableTax = results[result].MunicipalityTax;
                        totalCorrectedTaxList[result] += results[result].MunicipalityTax;
                    }
                }

                if (data != null)
                {
                    if (taxParams.NameMunicipality != "")
                    {
                        // The parish tariff takes both spouses' denominations and parishes in one
                        // call, while coefficients and labels are stored separately for taxpayer
                        // and spouse.
                        var totalAssetParish = data.CalculateIncomeTariffWithDenominationsByOption(taxParams.Tariff, taxParams.NumPersons,
                                                   ratedef + diffAmount, taxParams.NameMunicipality,
                                                   taxParams.Denomination, taxParams.DenominationSpouse,
                                                   taxParams.NumChildren,
                                                   taxParams.NameParish, taxParams.NameParishSpouse) *
                                               ratioCantonTaxableAssetsToCantonDefinition;

                        results[result].ParishCoefficient = data.CalculateKindedAmount(
                            taxParams.NameMunicipality,
                            taxParams.Denomination, taxParams.NameParish, EnmTaxKind.Asset);

                        results[result].ParishCoefficientText = data.FormatDenominatedLabel(
                            taxParams.NameMunicipality,
                            taxParams.Denomination,
                            taxParams.NameParish, false);

                        results[result].ParishCoefficientSpouse = data.CalculateKindedAmount(
                            taxParams.NameMunicipality,
                            taxParams.DenominationSpouse, taxParams.NameParishSpouse, EnmTaxKind.Asset);

                        results[result].ParishCoefficientSpouseText = data.FormatDenominatedLabel(
                            taxParams.NameMunicipality,
                            taxParams.DenominationSpouse,
                            taxParams.NameParishSpouse, false);

                        results[result].ParishRate = ratedefTaxableAssets + diffAmount == 0.0M
                            ? 0.0M
                            : Math.Round(totalAssetParish / (ratedefTaxableAssets + diffAmount), 8,
                                MidpointRounding.AwayFromZero);

                        decimal totalParishRate = ratedefTaxableAssets + diffAmount == 0
                            ? 0
                            : totalAssetParish / (ratedefTaxableAssets + diffAmount) *
                              taxableAssetsPrivilegedTaxPayees * taxRateNonReduced;

                        totalAssetParish = ratedefTaxableAssets + diffAmount == 0
                            ? 0
                            : totalAssetParish / (ratedefTaxableAssets + diffAmount) *
                              Math.Max(0, taxableAssetsRegularTaxPayees + diffAmount);

                        results[result].ParishTaxTotal = Math.Max(0,
                            Math.Round(totalAssetParish + totalParishRate, 1, MidpointRounding.AwayFromZero));

                        // Applies the same reduction again, capped by the income result's
                        // ParishTaxTotal.
                        if (taxesIncomeResult != null)
                        {
                            if (ratedef > 0)
                            {
                                var total = taxParams.AdditionalParams.TotalAssets;
                                decimal assets = total.HasValue ? total.GetValueOrDefault() : taxParams.TaxableAssets;
                                if (assets > 0)
                                {
                                    decimal taxReduction = Math.Round(
                                        results[result].ParishTaxTotal / assets * qualificationParticipation,
                                        1,
                                        MidpointRounding.AwayFromZero);
                                    results[result].ParishTaxTotal -=
                                        Math.Min(taxReduction, taxesIncomeResult.ParishTaxTotal);
                                    if (results[result].ParishTaxTotal < 0)
                                    {
                                        results[result].ParishTaxTotal = 0;
                                    }
                                }
                            }
                        }

                        results[result].ParishVariableTax = results[result].ParishTaxTotal;
                        totalCorrectedTaxList[result] += results[result].ParishTaxTotal;
                        // The CalculateAssetsDeduction value enters only the running total, which
                        // feeds MarginalTaxRate; TaxTotal below sums just the three levels.
                        totalCorrectedTaxList[result] +=
                            data.CalculateAssetsDeduction(taxParams, results[result], diffAmount);
                    }
                }

                // For every pass, TaxTotal equals the sum of canton, municipality and parish tax.
                results[result].CantonMunicipalityParishTaxTotal = results[result].CantonTax +
                                                                   results[result].MunicipalityTax +
                                                                   results[result].ParishTaxTotal;

                results[result].TaxTotal = results[result].CantonMunicipalityParishTaxTotal;

                // Marginal rates divide the change in tax by the -10000 offset and round to four
                // decimals. Example: canton tax 500 in pass 0 and 470 in pass 1 gives (470 - 500)
                // / -10000 = 0.003.
                if (result == 1)
                {
                    if (diffAmount != 0)
                    {
                        results[0].CantonMarginalRate = Math.Round(
                            (results[1].CantonTax - results[0].CantonTax) / diffAmount, 4,
                            MidpointRounding.AwayFromZero);
                        results[0].MunicipalityMarginalRate = Math.Round(
                            (results[1].MunicipalityTax - results[0].MunicipalityTax) / diffAmount, 4,
                            MidpointRounding.AwayFromZero);
                        results[0].ParishMarginalRate = Math.Round(
                            (results[1].ParishTaxTotal - results[0].ParishTaxTotal) / diffAmount, 4,
                            MidpointRounding.AwayFromZero);
                        results[0].MarginalTaxRate = Math.Round(
                            (totalCorrectedTaxList[1] - totalCorrectedTaxList[0]) / diffAmount, 4,
                            MidpointRounding.AwayFromZero);
                    }
                }

                // Sums the change between the DiffAmount pass and the base pass, only for the
                // levels flagged in TaxPayee. This is reached only when DiffAmount is non-zero.
                if (result == 2)
                {
                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Canton))
                    {
                        results[0].TaxDifference += results[2].CantonTax - results[0].CantonTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Municipality))
                    {
                        results[0].TaxDifference += results[2].MunicipalityTax - results[0].MunicipalityTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Church))
                    {
                        results[0].TaxDifference += results[2].ParishTaxTotal - results[0].ParishTaxTotal;
                    }
                }

                result++;
            }


            // Coefficients are attached only to the returned first pass.
            results[0].TaxCoefficients = data.BuildIncomeAssetCoefficients(taxParams.NameMunicipality, taxParams.Denomination,
                taxParams.DenominationSpouse, taxParams.NameParish, taxParams.NameParishSpouse);

            return results[0];
        }

        /// <summary>
        /// Packs canton-specific extra inputs into one string, empty when additionalParams is null
        /// or the canton has no branch. A value of -0.01 marks a missing number and becomes an
        /// empty field, so the separators still keep each field in place. Apart from the AI branch,
        /// numbers are written with the current culture.
        /// </summary>
        private string BuildAdditionalParamsText(int taxYear, string shortnameCanton, TaxesAssetsAdditionalParams additionalParams)
        {
            var result = new StringBuilder();
            if (additionalParams != null)
            {
                /// <summary>
                /// first extra calculationModel with shortnameCanton == 'AG'
                /// </summary>
                if (shortnameCanton == "AG")
                {
                    /// <summary>
                    /// NetIncome and IncomeTaxes added after ';'
                    /// </summary>
                    result.Append(additionalParams.NetIncome + ";");
                    result.Append(additionalParams.IncomeTaxes);
                }
                /// <summary>
                /// second extra calculationModel with shortnameCanton == "BE"
                /// </summary>
                if (shortnameCanton == "BE")
                {
                    // InvestmentIncome is appended alone, with no separator, and skipped when
                    // null.
                    if (additionalParams.InvestmentIncome != null)
                    {
                        result.Append(additionalParams.InvestmentIncome);
                    }
                }
                /// <summary>
                /// the third part of CalcParameter creation, only for canton "VD" and for "GE"
                /// </summary>
                if (shortnameCanton == "VD" || shortnameCanton == "GE")
                {
                    // Writes four fields, NetIncome, InvestmentIncome, TaxableIncome and
                    // RatedefIncome, each left empty when equal to -0.01.
                    result.Append((additionalParams.NetIncome != -0.01M ? additionalParams.NetIncome.ToString() : "") + ";");
                    result.Append((additionalParams.InvestmentIncome != -0.01M
                        ? additionalParams.InvestmentIncome.ToString()
                        : "") + ";");
                    result.Append((additionalParams.TaxableIncome != -0.01M ? additionalParams.TaxableIncome.ToString() : "") +
                                  ";");
                    result.Append(additionalParams.RatedefIncome != -0.01M ? additionalParams.RatedefIncome.ToString() : "");
                }
                // Writes the same fields as VD but without NetIncome, giving three fields; TI
                // after 2018 uses this layout too.
                if (shortnameCanton == "VS")
                {
                    result.Append((additionalParams.InvestmentIncome != -0.01M
                        ? additionalParams.InvestmentIncome.ToString()
                        : "") + ";");
                    result.Append((additionalParams.TaxableIncome != -0.01M ? additionalParams.TaxableIncome.ToString() : "") +
                                  ";");
                    result.Append(additionalParams.RatedefIncome != -0.01M ? additionalParams.RatedefIncome.ToString() : "");
                }
                if (shortnameCanton == "BS")
                {
                    // InvestmentIncome and SocialDeductionsIncome are written without the -0.01
                    // check; only RatedefIncome is blanked for it.
                    result.Append(additionalParams.InvestmentIncome + ";");
                    result.Append(additionalParams.SocialDeductionsIncome + ";");
                    result.Append(additionalParams.RatedefIncome != -0.01M ? additionalParams.RatedefIncome.ToString() : "");
                }
                if (shortnameCanton == "AI")
                {
                    if (taxYear > 2010)
                    {
                        // This is the only branch formatting with invariant culture, matching how
                        // TaxesAssets parses these two values.
                        result.Append(Convert.ToString(additionalParams.PrivilegedDividend, CultureInfo.InvariantCulture) + ";");
                        result.Append(Convert.ToString(additionalParams.RatedefIncome, CultureInfo.InvariantCulture));
                    }
                }
                if (shortnameCanton == "TI")
                {
                    if (taxYear > 2018)
                    {
                        result.Append((additionalParams.InvestmentIncome != -0.01M
                            ? additionalParams.InvestmentIncome.ToString()
                            : "") + ";");
                        result.Append((additionalParams.TaxableIncome != -0.01M ? additionalParams.TaxableIncome.ToString() : "") +
                            ";");
                        result.Append(additionalParams.RatedefIncome != -0.01M ? additionalParams.RatedefIncome.ToString() : "");
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Wrapper for the corresponding function in PensionDeductionRegistry class.
        /// </summary>
        public decimal GetPensionConversionRate(int taxYear, int age, EnmGender gender)
        {
            // The registry value for the year, age and gender is divided by 1000, so a stored 68
            // yields 0.068.
            return PensionDeductionRegistry.FindYear(taxYear).GetDeduction(age, gender) / 1000M;
        }
    }
}
