/*
 * Computes Swiss capital-benefit taxes for federal, canton, municipality and parish levels,
 * returning the first of up to three evaluated scenarios. Each capital method runs the same tax
 * computation on a base case, on the base lowered by 10000 to derive marginal rates, and on the
 * base shifted by DiffAmount to derive a tax difference; results of later passes are written back
 * into the base-case result. Tariff objects come from GetCantonData, keyed by year and canton
 * short name, with "CH" for the federal tariff. The tax-at-source overload that takes the full
 * parameter set copies the relevant fields and delegates, and the liquidation-benefit method is a
 * single pass whose components are chosen by tax payee flags.
 */
using System;
using System.Globalization;
using VelbeVik.Models;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        /// <summary>
        /// Taxes a capital benefit with ordinary canton, municipality, parish and federal tariffs.
        /// The tax rate is found on a rate-determining base that may include other capital, then
        /// scaled back to the share belonging to this capital.
        /// </summary>
        public TaxesProvidenceCapitalResults TaxesProvidenceCapital(TaxesProvidenceCapitalParams taxParams)
        {
            // Running total of all tax components for each pass, used for the overall marginal
            // rate and indexed by pass number.
            decimal[] taxAms =new decimal[3] { 0, 0, 0 };
            // Offset added to every base in the current pass: 0 on pass 0, -10000 on pass 1,
            // DiffAmount on pass 2.
            decimal t7amorig = (decimal)0.0;
            TaxesProvidenceCapitalResults[] results = new TaxesProvidenceCapitalResults[3];
            int i;
            // Stays null when no canton short name is given, which skips all canton, municipality
            // and parish taxes below.
            CantonTaxBase? tvcTariffCanton = null;
            if (!string.IsNullOrEmpty(taxParams.ShortnameCanton))
            {
                tvcTariffCanton = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);
            }

            // The first of each pair is the rounded taxable capital; the second is the rounded
            // rate-determining base.
            decimal newBaseCanton = 0.0m, newBaseCanton2 = 0.0m, newBaseCh = 0.0m;
            if (tvcTariffCanton != null)
            {
                newBaseCanton = tvcTariffCanton
                    .ApplyScaleRounding(taxParams.CapitalCanton, EnmScaleType.PensionCapital);
                // A negative RatedefCanton means no explicit rate base was supplied, so the base
                // is assembled from the capitals instead.
                if (taxParams.RatedefCanton < 0M)
                {
                    newBaseCanton2 = taxParams.CapitalCanton;
                    // Other capital joins the canton rate base only when the tariff's
                    // RoundingDigits is positive, and spouse capital only with HasSocialTax and
                    // two persons.
                    if (tvcTariffCanton.RoundingDigits > 0)
                        newBaseCanton2 += taxParams.OtherCapital;

                    if (tvcTariffCanton.HasSocialTax && taxParams.NumPersons == 2)
                        newBaseCanton2 += taxParams.OtherCapitalSpouse;
                }
                else
                    newBaseCanton2 = taxParams.RatedefCanton;

                newBaseCanton2 = tvcTariffCanton.ApplyScaleRounding(newBaseCanton2, EnmScaleType.PensionCapital);

            }

            CantonTaxBase? tvcTariffCh = GetCantonData(taxParams.Year, "CH");
            decimal newBaseCh2 = 0.0m;
            if (tvcTariffCh != null)
            {
                newBaseCh = tvcTariffCh.ApplyScaleRounding(taxParams.CapitalFederation, EnmScaleType.PensionCapital);
                // Unlike the canton, the federal rate base always adds other capital, plus spouse
                // capital when NumPersons is 2.
                if (taxParams.RatedefFederation < 0M)
                    newBaseCh2 = taxParams.CapitalFederation + taxParams.OtherCapital +
                                 ((taxParams.NumPersons == 2) ? taxParams.OtherCapitalSpouse : 0);
                else
                    newBaseCh2 = taxParams.RatedefFederation;

                newBaseCh2 = tvcTariffCh.ApplyScaleRounding(newBaseCh2, EnmScaleType.PensionCapital);
            }

            // Computed once from ages and genders with zero amounts and reused by every tariff
            // call in all passes.
            string specialvalueEncoded =
                TaxesProvidenceSpecialValue(taxParams.Age, taxParams.Gender, 0M, taxParams.AgeSpouse,
                    taxParams.GenderSpouse, 0M);

            // Pass 0 is the reported case, pass 1 feeds the marginal rates and pass 2 feeds
            // TaxDifference.
            for (i = 0; i < 3; i++)
            {
                results[i] = new TaxesProvidenceCapitalResults();
                switch (i)
                {
                    case 1:
                        t7amorig = -10000M;
                        break;
                    case 2:
                    {
                        // A zero DiffAmount skips the whole third pass through the loop's
                        // continue, so results[2] stays empty and TaxDifference keeps its initial
                        // value.
                        if (taxParams.DiffAmount == 0M)
                            continue;

                        t7amorig = taxParams.DiffAmount;
                        break;
                    }
                }

                // Share of the rate-base tax owed by this capital, falling back to 1 when the
                // denominator is zero. Example: capital 100000 with 50000 other capital gives
                // 100000/150000 ≈ 0.667 on pass 0 and 90000/140000 ≈ 0.643 on pass 1, if rounding
                // leaves these values unchanged.
                decimal sphIncome = (newBaseCanton2 + t7amorig == 0M) ? 1M : (newBaseCanton + t7amorig) / (newBaseCanton2 + t7amorig);

                // Federal share, computed like sphIncome but with the unrounded CapitalFederation
                // as numerator.
                decimal part = (newBaseCh2 + t7amorig == 0M) ? 1M : (taxParams.CapitalFederation + t7amorig) / (newBaseCh2 + t7amorig);
                if (tvcTariffCanton != null)
                {
                    // Tariff is applied to the rate base, multiplied by the capital share and
                    // rounded to one decimal place.
                    results[i].CantonTax = Math.Round(tvcTariffCanton.CalculateTariffByTextAlt(taxParams.Tariff,
                                taxParams.NumPersons, newBaseCanton2 + t7amorig, taxParams.NameMunicipality,
                                specialvalueEncoded)
                            * sphIncome, 1, MidpointRounding.AwayFromZero);
                    // The unitary tax applies this rate to the taxable capital itself rather than
                    // to the rate base.
                    results[i].CantonUnitaryTaxRate = tvcTariffCanton.CalculateTariffByCode(taxParams.Tariff,
                        taxParams.NumPersons,
                        newBaseCanton2 + t7amorig, specialvalueEncoded, true);
                    results[i].CantonUnitaryTax = Math.Round(results[i].CantonUnitaryTaxRate * (newBaseCanton + t7amorig),
                        1, MidpointRounding.AwayFromZero);
                    // Rates are tax divided by this pass's taxable capital, rounded to 8 places,
                    // and 0 when that capital is zero.
                    results[i].CantonRate = ((newBaseCanton + t7amorig == 0.0m)
                        ? 0.0m
                        : Math.Round(results[i].CantonTax / (newBaseCanton + t7amorig), 8,
                            MidpointRounding.AwayFromZero));
                    // The municipality named "Basel" gets a fixed canton coefficient of 1 and,
                    // below, a municipality coefficient of 0.
                    results[i].CantonCoefficient = (taxParams.NameMunicipality == "Basel")
                        ? 1m
                        : tvcTariffCanton.CantonParams.NaturalPersonRate;
                    results[i].CantonCoefficientText = taxParams.NameMunicipality == "Basel"
                        ? "1"
                        : tvcTariffCanton.FormatDefaultText(false);

                    // Pass 1 is reached only after pass 0, so results[0] is complete. Example:
                    // canton tax 8000 on pass 0 and 7500 on pass 1 gives (7500 - 8000) / -10000 =
                    // 0.05.
                    if (i == 1)
                    {
                        results[0].CantonMarginalRate = t7amorig == decimal.Zero
                            ? decimal.Zero
                            : Math.Round((results[1].CantonTax - results[0].CantonTax) / t7amorig, 4,
                                MidpointRounding.AwayFromZero);
                    }

                    taxAms[i] += results[i].CantonTax;

                    // Municipality and parish taxes are computed only when NameMunicipality is not
                    // the empty string.
                    if (taxParams.NameMunicipality != "")
                    {
                        results[i].MunicipalityTax = Math.Round(tvcTariffCanton.CalculateTariffByText(taxParams.Tariff,
                                    taxParams.NumPersons, newBaseCanton2 + t7amorig, taxParams.NameMunicipality,
                                    specialvalueEncoded)
                                * sphIncome, 1, MidpointRounding.AwayFromZero);
                        results[i].MunicipalityRate = ((newBaseCanton + t7amorig == 0.0m)
                            ? 0.0m
                            : Math.Round(results[i].MunicipalityTax / (newBaseCanton + t7amorig), 8,
                                MidpointRounding.AwayFromZero));
                        results[i].MunicipalityCoefficient = (taxParams.NameMunicipality == "Basel")
                            ? 0m
                            : tvcTariffCanton.CalculateTaxByKind(taxParams.NameMunicipality,
                                EnmTaxKind.Income);
                        results[i].MunicipalityCoefficientText = taxParams.NameMunicipality == "Basel"
                            ? "0"
                            : tvcTariffCanton.FormatText(taxParams.NameMunicipality, false);

                        if (i == 1)
                        {
                            results[0].MunicipalityMarginalRate = (t7amorig == decimal.Zero)
                                ? decimal.Zero
                                : Math.Round(
                                    (results[1].MunicipalityTax - results[0].MunicipalityTax) / t7amorig, 4,
                                    MidpointRounding.AwayFromZero);
                        }

                        taxAms[i] += results[i].MunicipalityTax;

                    }

                    if (taxParams.NameMunicipality != "")
                    {
                        // Parish tax covers both spouses' denominations and parishes in one call,
                        // scaled by the same share as the canton tax.
                        results[i].ParishTaxTotal = Math.Round(
                            tvcTariffCanton.CalculateTariffWithDenominationsByCode(taxParams.Tariff, taxParams.NumPersons,
                                    newBaseCanton2 + t7amorig, taxParams.NameMunicipality,
                                    taxParams.Denomination, taxParams.DenominationSpouse, specialvalueEncoded,
                                    taxParams.NameParish, taxParams.NameParishSpouse)
                                * sphIncome, 1, MidpointRounding.AwayFromZero);

                        results[i].ParishRate = (newBaseCanton + t7amorig == 0.0m) ? 0.0m :
                            Math.Round(results[i].ParishTaxTotal / (newBaseCanton + t7amorig), 8,
                                MidpointRounding.AwayFromZero);

                        results[i].ParishCoefficient =
                            tvcTariffCanton.CalculateKindedAmount(taxParams.NameMunicipality,
                                taxParams.Denomination, taxParams.NameParish, EnmTaxKind.Income);
                        results[i].ParishCoefficientText = tvcTariffCanton.FormatDenominatedLabel(
                            taxParams.NameMunicipality,
                            taxParams.Denomination, taxParams.NameParish, false);
                        // The spouse coefficient and label use the spouse's denomination and
                        // parish with the same municipality.
                        results[i].ParishCoefficientSpouse = tvcTariffCanton.CalculateKindedAmount(
                            taxParams.NameMunicipality, taxParams.DenominationSpouse,
                            taxParams.NameParishSpouse, EnmTaxKind.Income);
                        results[i].ParishCoefficientSpouseText = tvcTariffCanton.FormatDenominatedLabel(
                            taxParams.NameMunicipality,
                            taxParams.DenominationSpouse, taxParams.NameParishSpouse, false);

                        if (i == 1)
                        {
                            results[0].ParishMarginalRate = (t7amorig == decimal.Zero)
                                ? decimal.Zero
                                : Math.Round((results[1].ParishTaxTotal - results[0].ParishTaxTotal) / t7amorig, 4,
                                    MidpointRounding.AwayFromZero);
                        }

                        taxAms[i] += results[i].ParishTaxTotal;
                    }
                }

                // Reloads the federal tariff when it was missing or belongs to a different year
                // than requested.
                if (tvcTariffCh == null || tvcTariffCh.TaxYear != taxParams.Year)
                    tvcTariffCh = GetCantonData(taxParams.Year, "CH");

                // Federal tax keeps full precision; unlike the canton components, it is not
                // rounded to one decimal place.
                results[i].FederalTax = tvcTariffCh.CalculateTariffByCode(taxParams.TariffFederation,
                    taxParams.NumPersons,
                    newBaseCh2 + t7amorig, specialvalueEncoded, false) * part;
                results[i].FederalRate = (newBaseCh + t7amorig == 0.0m)
                    ? 0.0m
                    : Math.Round(results[i].FederalTax / (newBaseCh + t7amorig), 8,
                        MidpointRounding.AwayFromZero);

                if (i == 1)
                {
                    results[0].FederalMarginalRate = t7amorig == decimal.Zero
                        ? decimal.Zero
                        : Math.Round((results[1].FederalTax - results[0].FederalTax) / t7amorig, 4,
                            MidpointRounding.AwayFromZero);
                }

                taxAms[i] += results[i].FederalTax;

                // NetCapital subtracts the total from the canton capital, even when the federal
                // capital differs.
                results[i].CantonMunicipalityParishTaxTotal = results[i].CantonTax + results[i].MunicipalityTax +
                                                              results[i].ParishTaxTotal;
                results[i].TaxTotal = results[i].CantonMunicipalityParishTaxTotal + results[i].FederalTax;
                results[i].NetCapital = taxParams.CapitalCanton - results[i].TaxTotal;
                if (i == 1)
                {
                    // Overall marginal rate uses the summed totals of passes 0 and 1, covering
                    // every component computed in them.
                    results[0].MarginalTaxRate =
                        (t7amorig == decimal.Zero)
                            ? decimal.Zero
                            : Math.Round((taxAms[1] - taxAms[0]) / t7amorig, 4, MidpointRounding.AwayFromZero);
                }

                // Only pass 2 contributes to TaxDifference; the earlier passes stop here.
                if (i != 2)
                    continue;

                // Each payee flag adds that component's change between pass 2 and pass 0; the
                // church flag uses the ParishTax property rather than ParishTaxTotal.
                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Federal))
                    results[0].TaxDifference += results[2].FederalTax - results[0].FederalTax;

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Canton))
                    results[0].TaxDifference += results[2].CantonTax - results[0].CantonTax;

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Municipality))
                    results[0].TaxDifference += results[2].MunicipalityTax - results[0].MunicipalityTax;

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Church))
                    results[0].TaxDifference += results[2].ParishTax - results[0].ParishTax;
            }

            // A combined rate is given only when federal and canton capital are equal and
            // non-zero; otherwise it is 0.
            results[0].TotalTaxRate = taxParams.CapitalFederation == 0.0m ||
                                      taxParams.CapitalFederation != taxParams.CapitalCanton
                ? 0.0m
                : results[0].FederalRate + results[0].CantonRate + results[0].MunicipalityRate +
                  results[0].ParishRate;
            if (tvcTariffCanton != null)
            {
                // Coefficients are attached only when canton tariff data was found.
                results[0].TaxCoefficients = tvcTariffCanton.BuildIncomeAssetCoefficients(taxParams.NameMunicipality,
                    taxParams.Denomination, taxParams.DenominationSpouse, taxParams.NameParish,
                    taxParams.NameParishSpouse);
            }
            return results[0];
        }

        /// <summary>
        /// Tax-at-source variant: only canton and federal taxes are computed, using explicit rate
        /// bases where given and the capitals otherwise. Municipality and parish fields are not
        /// assigned here.
        /// </summary>
        public TaxesProvidenceCapitalResults TaxesProvidenceCapitalTas(
            TaxesProvidenceCapitalTaxAtSourceParams taxParams)
        {
            decimal t7amig = (decimal) 0.0;
            TaxesProvidenceCapitalResults[] taxesResults = new TaxesProvidenceCapitalResults[3];
            decimal[] taxAms;
            taxAms = new decimal[3] { 0, 0, 0 };
            int anz_tar = 3;
            // A non-negative rate definition replaces the capital as the base the tariff is
            // applied to.
            decimal accFederal  = taxParams.RatedefFederation >= 0M ? taxParams.RatedefFederation : taxParams.CapitalFederation;
            decimal accCanton = taxParams.RatedefCanton >= 0M ? taxParams.RatedefCanton : taxParams.CapitalCanton;

            CantonTaxBase? tvcTariffCanton = null;
            if (!string.IsNullOrEmpty(taxParams.ShortnameCanton))
                tvcTariffCanton = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);

            CantonTaxBase? tvcTariffCh = GetCantonData(taxParams.Year, "CH");

            for (int i = 0; i < anz_tar; i++)
            {
                taxesResults[i] = new TaxesProvidenceCapitalResults();
                switch (i)
                {
                    case 1:
                        t7amig = -10000M;
                        break;
                    case 2:
                    {
                        if (taxParams.DiffAmount == 0M)
                            continue;

                        t7amig = taxParams.DiffAmount;
                        break;
                    }
                }

                // In this method part scales the canton tax and sphIncome the federal tax, with
                // the canton capital share and the federal capital share respectively, each
                // falling back to 1 on a zero denominator.
                decimal part = (accCanton + t7amig == 0.0m) ? 1m :  (taxParams.CapitalCanton + t7amig) / (accCanton + t7amig);
                decimal sphIncome = (accFederal + t7amig == 0m) ? 1m :  (taxParams.CapitalFederation + t7amig) / (accFederal + t7amig);
                // Reset on every pass; it stays false when no canton tariff is loaded, so the
                // federal tax is then always computed.
                bool extraTariff = false;
                if (tvcTariffCanton != null)
                {
                    // The canton call reports through extraTariff whether the federal tax must be
                    // left out for this pass.
                    taxesResults[i].CantonTax = tvcTariffCanton.CalculateTariffDifference(taxParams.Tariff,
                        taxParams.TariffFederation, accCanton + t7amig, out extraTariff) * part;
                    // Unlike CantonRate, this rate is rounded to one decimal place, and the
                    // unitary tax is simply the canton tax.
                    taxesResults[i].CantonUnitaryTaxRate =
                        Math.Round(taxParams.CapitalCanton + t7amig == 0m ? decimal.Zero : taxesResults[i].CantonTax / (taxParams.CapitalCanton + t7amig),
                            1, MidpointRounding.AwayFromZero);
                    taxesResults[i].CantonUnitaryTax = taxesResults[i].CantonTax;
                    taxesResults[i].CantonRate = ((taxParams.CapitalCanton + t7amig) == decimal.Zero) ? decimal.Zero : Math.Round(taxesResults[i].CantonTax / (taxParams.CapitalCanton + t7amig), 8, MidpointRounding.AwayFromZero);
                    if (i == 1)
                    {
                        taxesResults[0].CantonMarginalRate = t7amig == decimal.Zero
                            ? decimal.Zero
                            : Math.Round((taxesResults[1].CantonTax - taxesResults[0].CantonTax) / t7amig, 4,
                                MidpointRounding.AwayFromZero);
                    }

                    taxAms[i] += taxesResults[i].CantonTax;
                }

                if (!extraTariff)
                {
                    // A missing federal tariff yields 0 through the null-conditional call and the
                    // null-coalescing fallback.
                    taxesResults[i].FederalTax =
                        tvcTariffCh?.CalculatePensionCapitalSource(taxParams.TariffFederation, accFederal + t7amig) *
                        sphIncome ?? decimal.Zero;
                    taxesResults[i].FederalRate = ((taxParams.CapitalFederation + t7amig) == decimal.Zero) ? decimal.Zero : Math.Round(taxesResults[i].FederalTax / (taxParams.CapitalFederation + t7amig), 8, MidpointRounding.AwayFromZero);

                    if (i == 1)
                    {
                        taxesResults[0].FederalMarginalRate = t7amig == decimal.Zero
                            ? decimal.Zero
                            : Math.Round((taxesResults[1].FederalTax - taxesResults[0].FederalTax) / t7amig, 4,
                                MidpointRounding.AwayFromZero);
                    }

                    taxAms[i] += taxesResults[i].FederalTax;
                }

                if (i == 1)
                {
                    taxesResults[0].MarginalTaxRate = (t7amig == decimal.Zero)
                        ? decimal.Zero
                        : Math.Round((taxAms[1] - taxAms[0]) / t7amig, 4, MidpointRounding.AwayFromZero);

                }

                // Unlike the ordinary method, the difference covers every computed component
                // regardless of payee flags.
                if (i == 2)
                    taxesResults[0].TaxDifference = taxAms[2] - taxAms[0];

                taxesResults[i].TaxTotal = taxesResults[i].FederalTax + taxesResults[i].CantonTax + taxesResults[i].MunicipalityTax + taxesResults[i].ParishTaxTotal;
                taxesResults[i].NetCapital = taxParams.CapitalCanton - taxesResults[i].TaxTotal;
            }

            // The combined rate sums only the federal and canton rates and requires equal,
            // non-zero capitals.
            taxesResults[0].TotalTaxRate = (taxParams.CapitalFederation == decimal.Zero) || (taxParams.CapitalFederation != taxParams.CapitalCanton) ? decimal.Zero: taxesResults[0].FederalRate + taxesResults[0].CantonRate;

            return taxesResults[0];
        }

        /// <summary>
        /// Adapts the full capital parameters to the tax-at-source form. Only the listed fields
        /// carry over, so municipality, denominations, persons, ages and payee flags do not affect
        /// the result.
        /// </summary>
        public TaxesProvidenceCapitalResults TaxesProvidenceCapitalTas(TaxesProvidenceCapitalParams taxParams)
        {
            var taxAtSourceParams = new TaxesProvidenceCapitalTaxAtSourceParams()
            {
                CapitalCanton = taxParams.CapitalCanton,
                CapitalFederation = taxParams.CapitalFederation,
                DiffAmount = taxParams.DiffAmount,
                RatedefFederation = taxParams.RatedefFederation,
                RatedefCanton = taxParams.RatedefCanton,
                ShortnameCanton = taxParams.ShortnameCanton,
                Tariff = taxParams.Tariff,
                TariffFederation = taxParams.TariffFederation,
                WithTentatives = taxParams.WithTentatives,
                Year = taxParams.Year
            };

            return TaxesProvidenceCapitalTas(taxAtSourceParams);
        }

        /// <summary>
        /// Single-pass tax on a liquidation benefit using income tariffs, where TaxPayee decides
        /// which components are computed and added to the sum.
        /// </summary>
        public TaxesLiquidationBenefitResults TaxesLiquidationBenefit(TaxesLiquidationBenefitParams taxParams)
        {
            decimal sum = 0.0M;
            var result = new TaxesLiquidationBenefitResults();

            if (!string.IsNullOrEmpty(taxParams.ShortnameCanton))
            {
                // Canton data is loaded before the short name is uppercased, so the lookup uses
                // the name exactly as supplied.
                CantonTaxBase tvcTariffCanton = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);

                // Uppercases the caller's ShortnameCanton in place on the passed parameter object.
                taxParams.ShortnameCanton = taxParams.ShortnameCanton != null ? taxParams.ShortnameCanton.ToUpper(CultureInfo.InvariantCulture) : String.Empty;

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Canton))
                {
                    // Canton tax uses CalculateIncomeTariffB and municipality tax
                    // CalculateIncomeTariffA, both on AmountCanton and rounded to one decimal
                    // place.
                    result.CantonTax = Math.Round(tvcTariffCanton.CalculateIncomeTariffB(taxParams.Tariff,
                        taxParams.NumPersons, taxParams.AmountCanton, taxParams.NameMunicipality, taxParams.NumChildren), 1, MidpointRounding.AwayFromZero);
                    sum += result.CantonTax;
                }

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Municipality))
                {
                    result.MunicipalityTax = Math.Round(tvcTariffCanton.CalculateIncomeTariffA(taxParams.Tariff,
                        taxParams.NumPersons, taxParams.AmountCanton, taxParams.NameMunicipality, taxParams.NumChildren), 1, MidpointRounding.AwayFromZero);
                    sum += result.MunicipalityTax;
                }

                if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Church))
                {
                    result.ParishTaxTotal = Math.Round(tvcTariffCanton.CalculateIncomeTariffWithDenominations(taxParams.Tariff,
                        taxParams.NumPersons, taxParams.AmountCanton, taxParams.NameMunicipality,
                        taxParams.Denomination, taxParams.DenominationSpouse, taxParams.NumChildren,
                        taxParams.NameParish, taxParams.NameParishSpouse), 1, MidpointRounding.AwayFromZero);
                    sum += result.ParishTaxTotal;
                }
            }

            // Federal tax is computed only with the Federal flag, independently of whether a
            // canton was given.
            if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Federal))
            {
                CantonTaxBase tvcTariffCh = GetCantonData(taxParams.Year, "CH");
                result.FederalTax = Math.Round(tvcTariffCh.CalculateTariffWithFlag(
                    taxParams.TariffFederation,
                    taxParams.NumPersons, taxParams.AmountFederation, taxParams.NumChildren, false), 1, MidpointRounding.AwayFromZero);
                sum += result.FederalTax;
            }

            // AverageTaxRate receives the summed tax, left unset with UnitaryRate, rounded to 4
            // places with MarginalTaxRate and to whole units otherwise; e.g. 12345.67 becomes
            // 12346.
            if (!taxParams.TaxKind.HasFlag(EnmTaxKind.UnitaryRate))
                result.AverageTaxRate = Math.Round(sum, taxParams.TaxKind.HasFlag(EnmTaxKind.MarginalTaxRate) ? 4 : 0, MidpointRounding.AwayFromZero);

            return result;
        }
    }
}
