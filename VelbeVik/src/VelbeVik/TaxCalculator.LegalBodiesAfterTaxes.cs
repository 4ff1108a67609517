/*
 * Computes a legal body's profit and capital taxes at canton, municipality and parish level, plus
 * a federal profit tax, and returns one result object. TaxesLegalBodiesAfterTaxes normalizes the
 * input, then runs up to three passes over the same formulas. The first pass is the base case. The
 * other passes shift the taxable amounts so that marginal rates and tax differences can be derived
 * from the changes in totals. Minimum taxes and an adjustment floor are added on each pass, and
 * coefficients and label texts are filled in on the first result only.
 * TaxesLegalBodiesBeforeTaxesList instead repeats a before-tax calculation once for every
 * municipality of each requested canton.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using VelbeVik.Interface;
using VelbeVik.Models;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        /// <summary>
        /// Returns null for a year outside 1900–2200 or when no data exists for the canton.
        /// Otherwise it returns only the first-pass result, with marginal rates and differences
        /// taken from the other passes. It mutates taxParams: canton upper-cased, municipality
        /// trimmed, negatives clamped, deductions capped.
        /// </summary>
        public TaxesLegalBodiesResults TaxesLegalBodiesAfterTaxes(TaxesLegalBodiesAfterTaxesParams taxParams)
        {
            // Both bounds are inclusive, so 1900 and 2200 are still calculated.
            if (taxParams.Year < 1900 || taxParams.Year > 2200) return null;
            // Index 0 is the base case. Index 1 shifts profit by -1000 for the marginal rate.
            // Index 2 shifts by DiffAmount and is used only for the differences.
            var res = new TaxesLegalBodiesResults[3];
            // ShortnameCanton and NameMunicipality must be non-null here, because ToUpper and Trim
            // are called on them directly.
            taxParams.ShortnameCanton = taxParams.ShortnameCanton.ToUpper();
            taxParams.NameMunicipality = taxParams.NameMunicipality.Trim();
            // Offset added to profit, and later to capital, on passes 1 and 2. It stays 0 on pass
            // 0.
            decimal integrateTaxDecimal = 0.0m;
            // Reused per pass, first for the profit total and then overwritten by the capital
            // total of the same pass.
            decimal[] totalTaxes = { 0.0m, 0, 0 };

            // Data under the key "CH" supplies every federal figure. The canton data below
            // supplies all other levels.
            var OTax = GetCantonData(taxParams.Year, "CH");
            var STax = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);
            if (STax == null) return null;

            // Negative taxable amounts are floored to zero on taxParams itself, so the
            // rate-determining defaults below also see the clamped values.
            if (taxParams.TaxableProfitFederation < 0) taxParams.TaxableProfitFederation = 0;
            if (taxParams.TaxableProfitCanton < 0) taxParams.TaxableProfitCanton = 0;
            if (taxParams.TaxableProfitRegular < 0) taxParams.TaxableProfitRegular = 0;
            if (taxParams.TaxableProfitSpecialRateCanton < 0) taxParams.TaxableProfitSpecialRateCanton = 0;
            if (taxParams.TaxableCapital < 0) taxParams.TaxableCapital = 0;

            decimal taxableProfitsFederation = taxParams.TaxableProfitFederation;
            decimal taxableProfitsCanton = taxParams.TaxableProfitCanton;
            decimal taxableProfitsRegular = taxParams.TaxableProfitRegular;
            decimal taxableProfitsSpecialRateCanton = taxParams.TaxableProfitSpecialRateCanton;
            decimal TaxableCapital = taxParams.TaxableCapital;
            // When the canton sets MinShareCapitalPaidIn, taxable capital is at least the invested
            // capital. For example, capital 50,000 with invested 100,000 is taxed as 100,000.
            if (STax.CantonParams.MinShareCapitalPaidIn)
                if (taxParams.InvestedCapital > TaxableCapital)
                    TaxableCapital = taxParams.InvestedCapital;

            // A missing rate-determining amount falls back to the matching taxable amount.
            // Explicitly supplied rate-determining values are not clamped.
            decimal ratedefProfitsCanton = taxParams.RatedefProfitCanton ?? taxParams.TaxableProfitCanton;
            decimal ratedefProfitsFederation = taxParams.RatedefProfitFederation ?? taxParams.TaxableProfitFederation;
            var ratedefProfitRegular = taxParams.RatedefProfitRegular ?? taxParams.TaxableProfitRegular;
            decimal ratedefCapital = taxParams.RatedefCapital ?? TaxableCapital;
            // The same invested-capital floor applies to the rate-determining capital, so both
            // capital figures stay consistent.
            if (STax.CantonParams.MinShareCapitalPaidIn)
                if (taxParams.InvestedCapital > ratedefCapital)
                    ratedefCapital = taxParams.InvestedCapital;

            // Participation deductions are treated as fractions and capped at 1.0. Values below
            // zero are kept as given.
            if (taxParams.ParticipationDeductionFederation > 1.0m)
                taxParams.ParticipationDeductionFederation = 1.0m;
            if (taxParams.ParticipationDeductionCanton > 1.0m)
                taxParams.ParticipationDeductionCanton = 1.0m;
            if (taxParams.ParticipationDeductionCapital > 1.0m)
                taxParams.ParticipationDeductionCapital = 1.0m;

            // Each pass allocates its own result object, so later passes never overwrite res[0]
            // except through the explicit marginal and difference fields.
            for (int TaxIteration = 0; TaxIteration < 3; TaxIteration++)
            {
                res[TaxIteration] = new TaxesLegalBodiesResults();
                if (TaxIteration > 0)
                {
                    if (TaxIteration == 1)
                        integrateTaxDecimal = -1000.0m;
                    else
                    {
                        // With no DiffAmount the third pass is skipped. res[2] is allocated but
                        // left empty, and nothing after the loop reads it.
                        if (taxParams.DiffAmount == 0) break;
                        integrateTaxDecimal = taxParams.DiffAmount;
                    }
                }

                res[TaxIteration].ImputationCapitalTax = STax.CantonParams.CreditProfitAgainstCapitalTax;
                res[TaxIteration].HasParticipationDeductionCapital = STax.BaseRateValue > 0;
                res[TaxIteration].TaxableProfitRealEstates = taxableProfitsRegular;
                res[TaxIteration].TaxableProfitSpecialRateCanton = taxableProfitsSpecialRateCanton;

                // The unitary figures use the unshifted canton profit on every pass. The final
                // argument true yields a figure kept to 7 decimals as a rate.
                res[TaxIteration].ProfitUnitaryTaxRate = Math.Round(STax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, ratedefProfitsCanton, ratedefCapital, 0, 0, true), 7, MidpointRounding.AwayFromZero);
                res[TaxIteration].ProfitUnitaryTax = Math.Round(STax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, ratedefProfitsCanton, ratedefCapital, taxParams.ParticipationDeductionCanton, 0, false), 1, MidpointRounding.AwayFromZero);
                // The deduction amount is the tax without deduction minus the tax with it. For
                // example, 12,000 − 9,000 gives 3,000. It is 0 when the canton deduction is zero
                // or negative.
                res[TaxIteration].ProfitUnitaryParticipationDeduction = taxParams.ParticipationDeductionCanton <= 0? 0 : Math.Round(STax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, ratedefProfitsCanton, ratedefCapital, 0, 0, false), 1, MidpointRounding.AwayFromZero) - res[TaxIteration].ProfitUnitaryTax;
                // Canton, municipality and parish profit taxes add the pass offset to both the
                // taxable and the rate-determining profit, so pass 1 computes tax on 1,000 less
                // profit.
                res[TaxIteration].ProfitCantonTax = Math.Round(STax.CalculateLegalBodyTaxC(taxParams, taxParams.LegalForm, taxableProfitsCanton + integrateTaxDecimal, TaxableCapital, ratedefProfitsCanton + integrateTaxDecimal, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].ProfitMunicipalityTax = Math.Round(STax.CalculateLegalBodyTaxE(taxParams, taxParams.LegalForm, taxableProfitsCanton + integrateTaxDecimal, TaxableCapital, taxParams.NameMunicipality, ratedefProfitsCanton + integrateTaxDecimal, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].ProfitParishTax = Math.Round(STax.CalculateLegalBodyTaxA(taxParams, taxParams.LegalForm, taxableProfitsCanton + integrateTaxDecimal, TaxableCapital, taxParams.NameMunicipality, ratedefProfitsCanton + integrateTaxDecimal, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);

                // Taux d'imposition spécial
                if (IsProfitRealestateActivated(taxParams.Year, taxParams.LegalForm) ||
                    IsProfitsAtSpecialRateCantonActivated(taxParams.Year, taxParams.LegalForm))
                {
                    // Holding companies tax their regular profit as HoldingRegular. Every other
                    // form taxes the canton special-rate profit as LegalBodyAtSpecialRate.
                    var ratedefSpecialRate = (taxParams.LegalForm == EnmLegalBodyType.HoldingCompany) ? taxableProfitsRegular : taxableProfitsSpecialRateCanton;
                    var typeLegalSpecialRate = (taxParams.LegalForm == EnmLegalBodyType.HoldingCompany) ? EnmLegalBodyType.HoldingRegular : EnmLegalBodyType.LegalBodyAtSpecialRate;
                    // The rate-determining amount is the special-rate profit when that mode is
                    // active for the year and form. Otherwise it is the regular rate-determining
                    // profit.
                    var ratedefProfitsSpecialCanton = IsProfitsAtSpecialRateCantonActivated(taxParams.Year, taxParams.LegalForm) ? taxParams.TaxableProfitSpecialRateCanton : ratedefProfitRegular;

                    // Grundstückgewinn
                    if (IsProfitRealestateActivated(taxParams.Year, taxParams.LegalForm))
                    {
                        // The unitary rate is replaced by the special-rate one only in the
                        // real-estate case. In the special-rate-only case the regular rate stays.
                        res[TaxIteration].ProfitUnitaryTaxRate = Math.Round(STax.CalculateLegalBodyTaxG(taxParams, typeLegalSpecialRate, ratedefSpecialRate, TaxableCapital, ratedefProfitsSpecialCanton, ratedefCapital, 0, 0, true), 7, MidpointRounding.AwayFromZero);
                    }
                    // Special-rate amounts are not shifted by the pass offset, so they are equal
                    // on every pass and cancel out of the marginal rate.
                    res[TaxIteration].ProfitUnitaryTax += Math.Round(STax.CalculateLegalBodyTaxG(taxParams, typeLegalSpecialRate, ratedefSpecialRate, TaxableCapital, ratedefProfitsSpecialCanton, ratedefCapital, taxParams.ParticipationDeductionCanton, 0, false), 1, MidpointRounding.AwayFromZero);
                    // The chained assignment stores the special-rate part separately and also adds
                    // it into the canton profit tax. The municipality and parish lines below do
                    // the same.
                    res[TaxIteration].ProfitCantonTax += res[TaxIteration].ProfitCantonTaxSpecialRate = Math.Round(STax.CalculateLegalBodyTaxC(taxParams, typeLegalSpecialRate, ratedefSpecialRate, TaxableCapital, ratedefProfitsSpecialCanton, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);
                    res[TaxIteration].ProfitFederalTaxSpecialRate = Math.Round(OTax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, ratedefSpecialRate, 0, ratedefProfitsSpecialCanton, 0, taxParams.ParticipationDeductionFederation, 0.0m, false), 1, MidpointRounding.AwayFromZero);
                    res[TaxIteration].ProfitMunicipalityTax += res[TaxIteration].ProfitMunicipalityTaxSpecialRate = Math.Round(STax.CalculateLegalBodyTaxE(taxParams, typeLegalSpecialRate, ratedefSpecialRate, TaxableCapital, taxParams.NameMunicipality, ratedefProfitsSpecialCanton, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);
                    res[TaxIteration].ProfitParishTax += res[TaxIteration].ProfitParishTaxSpecialRate = Math.Round(STax.CalculateLegalBodyTaxA(taxParams, typeLegalSpecialRate, ratedefSpecialRate, TaxableCapital, taxParams.NameMunicipality, ratedefProfitsSpecialCanton, ratedefCapital, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital), 1, MidpointRounding.AwayFromZero);
                }

                // The rates divide by the unshifted taxable canton profit, and are 0 when that
                // profit is zero. For example, 8,500 tax on 100,000 profit gives 0.085.
                res[TaxIteration].ProfitCantonMunicipalityTotalTax = res[TaxIteration].ProfitCantonTax + res[TaxIteration].ProfitMunicipalityTax + res[TaxIteration].ProfitParishTax;
                res[TaxIteration].ProfitCantonRate = taxableProfitsCanton == 0 ? 0 : res[TaxIteration].ProfitCantonTax / taxableProfitsCanton;
                res[TaxIteration].ProfitMunicipalityRate = taxableProfitsCanton == 0 ? 0 : res[TaxIteration].ProfitMunicipalityTax / taxableProfitsCanton;
                res[TaxIteration].ProfitParishRate = taxableProfitsCanton == 0 ? 0 : res[TaxIteration].ProfitParishTax / taxableProfitsCanton;
                res[TaxIteration].ProfitCantonMunicipalityParishRate = res[TaxIteration].ProfitCantonRate + res[TaxIteration].ProfitMunicipalityRate + res[TaxIteration].ProfitParishRate;

                // Taxe fédérale sur le bénéfice imposable
                res[TaxIteration].ProfitFederalTax = Math.Round(OTax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsFederation, 0, ratedefProfitsFederation, 0, taxParams.ParticipationDeductionFederation, 0.0m, false), 1, MidpointRounding.AwayFromZero);
                // Computed like the canton deduction, as the federal tax without deduction minus
                // the tax with it, and 0 when the federal deduction is not positive.
                res[TaxIteration].ProfitFederalParticipationDeduction = taxParams.ParticipationDeductionFederation <= 0? 0 : Math.Round(OTax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsFederation, 0, ratedefProfitsFederation, 0, 0, 0.0m, false), 1, MidpointRounding.AwayFromZero) - res[TaxIteration].ProfitFederalTax;
                // Unlike the other rates, the federal rate is stored unrounded.
                res[TaxIteration].ProfitFederalRate = OTax.CalculateLegalBodyTaxG(taxParams, taxParams.LegalForm, taxableProfitsFederation, 0, ratedefProfitsFederation, 0, 0, 0, true);

                // Total des impôts
                totalTaxes[TaxIteration] = res[TaxIteration].ProfitCantonTax + res[TaxIteration].ProfitMunicipalityTax + res[TaxIteration].ProfitParishTax + res[TaxIteration].ProfitFederalTax;
                // The profit total includes the federal tax. The special-rate federal figure is
                // stored separately and not added.
                res[TaxIteration].ProfitTotalTaxes = totalTaxes[TaxIteration];

                if (TaxIteration == 1)
                {
                    // Marginal profit rate is the change in totals over the offset. For example,
                    // totals of 10,000 and 9,790 with offset -1000 give (9,790 − 10,000) / −1000 =
                    // 0.21.
                    if (integrateTaxDecimal != 0) res[0].ProfitMarginalTaxRate = (res[1].ProfitTotalTaxes - res[0].ProfitTotalTaxes) / integrateTaxDecimal;
                }

                // Each level is included in the difference only when its flag is set in TaxPayee,
                // so several flags accumulate.
                if (TaxIteration == 2)
                {
                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Federal)) res[0].ProfitTaxDifference += res[2].ProfitFederalTax - res[0].ProfitFederalTax;
                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Canton))
                    {
                        res[0].ProfitTaxDifference += res[2].ProfitCantonTax - res[0].ProfitCantonTax;
                        res[0].CapitalTaxDifference += res[2].CapitalCantonTax - res[0].CapitalCantonTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Municipality))
                    {
                        res[0].ProfitTaxDifference += res[2].ProfitMunicipalityTax - res[0].ProfitMunicipalityTax;
                        res[0].CapitalTaxDifference += res[2].CapitalMunicipalityTax - res[0].CapitalMunicipalityTax;
                    }

                    if (taxParams.TaxPayee.HasFlag(EnmTaxPayee.Church))
                    {
                        res[0].ProfitTaxDifference += res[2].ProfitParishTax - res[0].ProfitParishTax;
                        res[0].CapitalTaxDifference += res[2].CapitalParishTax - res[0].CapitalParishTax;
                    }
                }

                // The capital part of passes 1 and 2 uses its own offset: DiffAmount if given,
                // otherwise -10000. Pass 2 always has a non-zero DiffAmount here.
                if (TaxIteration > 0)
                {
                    if (taxParams.DiffAmount == 0.0m) { integrateTaxDecimal = -10000.0m; } else { integrateTaxDecimal = taxParams.DiffAmount; }
                }

                // calcul de Capital
                res[TaxIteration].CapitalUnitaryTaxRate = Math.Round(STax.CalculateLegalBodyTaxH(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital, 0, 0, -1, true), 8, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalUnitaryTax = Math.Round(STax.CalculateLegalBodyTaxH(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital, 0, taxParams.ParticipationDeductionCapital, -1, false), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalUnitaryParticipationDeduction = taxParams.ParticipationDeductionCapital <= 0? 0 : Math.Round(STax.CalculateLegalBodyTaxH(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital, 0, 0, -1, false), 1, MidpointRounding.AwayFromZero) - res[TaxIteration].CapitalUnitaryTax;
                // Canton capital tax on the shifted capital and shifted rate-determining capital,
                // for the tax period in taxParams.Period.
                res[TaxIteration].CapitalCantonTax = Math.Round(STax.CalculateLegalBodyTaxD(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital + integrateTaxDecimal, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                if (TaxableCapital + integrateTaxDecimal != 0) res[TaxIteration].CapitalCantonRate = res[TaxIteration].CapitalCantonTax / (TaxableCapital + integrateTaxDecimal);
                // The gross tax repeats the call with all profit arguments set to zero. The
                // imputation amount is gross minus net. For example, gross 2,000 and net 1,400
                // give 600.
                res[TaxIteration].CapitalCantonGrossTax = Math.Round(STax.CalculateLegalBodyTaxD(taxParams, taxParams.LegalForm, 0, TaxableCapital + integrateTaxDecimal, 0, 0, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalCantonImputationAmount = res[TaxIteration].CapitalCantonGrossTax - res[TaxIteration].CapitalCantonTax;
                res[TaxIteration].CapitalMunicipalityTax = Math.Round(STax.CalculateLegalBodyTaxF(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital + integrateTaxDecimal, taxParams.NameMunicipality, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalMunicipalityGrossTax = Math.Round(STax.CalculateLegalBodyTaxF(taxParams, taxParams.LegalForm, 0, TaxableCapital + integrateTaxDecimal, taxParams.NameMunicipality, 0, 0, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalMunicipalityImputationAmount = res[TaxIteration].CapitalMunicipalityGrossTax - res[TaxIteration].CapitalMunicipalityTax;
                res[TaxIteration].CapitalParishTax = Math.Round(STax.CalculateLegalBodyTaxB(taxParams, taxParams.LegalForm, taxableProfitsCanton, TaxableCapital + integrateTaxDecimal, taxParams.NameMunicipality, taxableProfitsSpecialRateCanton, ratedefProfitsCanton, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalParishGrossTax = Math.Round(STax.CalculateLegalBodyTaxB(taxParams, taxParams.LegalForm, 0, TaxableCapital + integrateTaxDecimal, taxParams.NameMunicipality, 0, 0, ratedefCapital + integrateTaxDecimal, taxParams.ParticipationDeductionCanton, taxParams.ParticipationDeductionCapital, taxParams.Period), 1, MidpointRounding.AwayFromZero);
                res[TaxIteration].CapitalParishImputationAmount = res[TaxIteration].CapitalParishGrossTax - res[TaxIteration].CapitalParishTax;
                // Overwrites this pass's profit total in totalTaxes. The profit total is already
                // kept in ProfitTotalTaxes.
                totalTaxes[TaxIteration] = res[TaxIteration].CapitalCantonTax + res[TaxIteration].CapitalMunicipalityTax + res[TaxIteration].CapitalParishTax;
                res[TaxIteration].CapitalTotalTaxes = totalTaxes[TaxIteration];
                if (TaxIteration == 1)
                {
                    // Same scheme on capital totals. For example, 5,000 and 4,980 with offset
                    // -10,000 give 0.002.
                    if (integrateTaxDecimal != 0) res[0].CapitalMarginalTaxRate = (totalTaxes[1] - totalTaxes[0]) / integrateTaxDecimal;
                }

                if (TaxIteration == 2) res[0].CapitalTaxDifference = totalTaxes[2] - totalTaxes[0];

                res[TaxIteration].TotalTaxes = res[TaxIteration].ProfitTotalTaxes + res[TaxIteration].CapitalTotalTaxes;
                // Minimum taxes come from the real-estate value and from the three gross-income
                // amounts together with invested capital. The same figures are produced on every
                // pass, because no offset enters them.
                res[TaxIteration].MinimalTaxRealEstate = STax.CalculateLegalBodyAmount(taxParams.RealEstateValue, taxParams.NameMunicipality, taxParams.LegalForm);
                res[TaxIteration].MinimalTaxGrossIncome = STax.CalculateThreePartTotal(taxParams.GrossIncomeWholesale, taxParams.GrossIncomeFabrication, taxParams.GrossIncomeMisc, taxParams.InvestedCapital);
                res[TaxIteration].MinimalTaxNet = res[TaxIteration].MinimalTaxRealEstate + res[TaxIteration].MinimalTaxGrossIncome;
                // When TauxEffectifMaximumEstDependent is false, only the excess of the minimum
                // tax over the non-federal taxes is charged. For example, a minimum of 3,000
                // against totals of 12,000, of which 10,000 are federal, leaves 1,000. When the
                // flag is true, the full minimum is added.
                if (!STax.CantonParams.TauxEffectifMaximumEstDependent) res[TaxIteration].MinimalTaxNet = (res[TaxIteration].MinimalTaxNet > (res[TaxIteration].TotalTaxes - res[TaxIteration].ProfitFederalTax) ? res[TaxIteration].MinimalTaxNet - (res[TaxIteration].TotalTaxes - res[TaxIteration].ProfitFederalTax) : 0);
                // The charged minimum counts as capital tax and therefore also enters the overall
                // total.
                res[TaxIteration].CapitalTotalTaxes += res[TaxIteration].MinimalTaxNet;
                res[TaxIteration].TotalTaxes += res[TaxIteration].MinimalTaxNet;

                // Gap between the legal-form adjustment amount and the non-federal taxes,
                // including the minimum tax just added.
                decimal TAEmt = STax.GetLegalBodyAdjustment(taxParams.LegalForm, taxParams.IdealPurpose) - (res[TaxIteration].TotalTaxes - res[TaxIteration].ProfitFederalTax);

                // A positive gap raises the canton capital tax to that amount. For example, 500
                // against 300 non-federal taxes adds 200. A zero or negative gap changes nothing.
                if (TAEmt > 0)
                {
                    res[TaxIteration].CapitalCantonTax += TAEmt;
                    res[TaxIteration].CapitalTotalTaxes += TAEmt;
                    res[TaxIteration].TotalTaxes += TAEmt;
                }

                // Echoes the deductions after capping, not the caller's raw values.
                res[TaxIteration].ParticipationDeductionCanton = taxParams.ParticipationDeductionCanton;
                res[TaxIteration].ParticipationDeductionFederation = taxParams.ParticipationDeductionFederation;
                res[TaxIteration].ParticipationDeductionCapital = taxParams.ParticipationDeductionCapital;
                // Capital rates use the unshifted capital and include any minimum tax and
                // adjustment folded into the canton capital tax. They are 0 when capital is zero.
                res[TaxIteration].CapitalCantonRate = TaxableCapital == 0? 0: res[TaxIteration].CapitalCantonTax / TaxableCapital;
                res[TaxIteration].CapitalMunicipalityRate = TaxableCapital == 0? 0: res[TaxIteration].CapitalMunicipalityTax / TaxableCapital;
                res[TaxIteration].CapitalParishRate = TaxableCapital == 0 ? 0 : res[TaxIteration].CapitalParishTax / TaxableCapital;
                res[TaxIteration].CapitalCantonMunicipalityParishRate = res[TaxIteration].CapitalCantonRate + res[TaxIteration].CapitalMunicipalityRate + res[TaxIteration].CapitalParishRate;
            }

            // Coefficients and label texts depend only on canton, municipality and legal form, so
            // they are set once, on the returned first-pass result.
            res[0].TaxCoefficients = STax.BuildProfitCapitalCoefficients(taxParams.NameMunicipality, taxParams.LegalForm);
            res[0].NumberOfDaysInTaxPeriod = taxParams.Period;
            res[0].NumberOfDaysInTaxYear = STax.GetDaysInFiscalYear();
            res[0].CantonCoefficientText = STax.FormatDefaultText(true);
            res[0].MunicipalityCoefficientText = STax.FormatText(taxParams.NameMunicipality, true);
            // The parish label is requested with the default denomination and an empty string.
            res[0].ParishCoefficientText = STax.FormatDenominatedLabel(taxParams.NameMunicipality, default(EnmDenomination), string.Empty, true);
            res[0].CapitalCantonCoefficient = STax.GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, taxParams.LegalForm);
            res[0].CapitalMunicipalityCoefficient = STax.GetLegalBodyRate(taxParams.NameMunicipality, EnmTaxKindLegal.Capital, taxParams.LegalForm);
            res[0].CapitalParishCoefficient = STax.CalculateLegalTaxByKind(taxParams.NameMunicipality, EnmTaxKindLegal.Capital);
            res[0].ProfitCantonCoefficient = STax.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, taxParams.LegalForm);
            res[0].ProfitMunicipalityCoefficient = STax.GetLegalBodyRate(taxParams.NameMunicipality, EnmTaxKindLegal.Profits, taxParams.LegalForm);
            res[0].ProfitParishCoefficient = STax.CalculateLegalTaxByKind(taxParams.NameMunicipality, EnmTaxKindLegal.Profits);

            // res[1] and res[2] are discarded. Their only effect is the marginal rates and
            // differences written into res[0].
            return res[0];
        }

        /// <summary>
        /// Produces one result per municipality in each requested canton, in the canton data's
        /// order. The caller's parameter objects are reused and left holding the last
        /// municipality's name.
        /// </summary>
        public List<TaxesLegalBodiesListResults> TaxesLegalBodiesBeforeTaxesList(List<TaxesLegalBodiesBeforeTaxesParams> taxesParamsList)
        {
            // Starts at default and is replaced with a new object for every municipality before it
            // is added.
            TaxesLegalBodiesListResults taxesListResults = default;
            var results = new List<TaxesLegalBodiesListResults>();
            foreach (var taxParams in taxesParamsList)
            {
                // The canton shortname is used as given, without the upper-casing the other method
                // applies.
                var STax = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);
                foreach (var municipality in STax.CantonData)
                {
                    // Each calculation reads the municipality from taxParams, so it must be set
                    // before TaxesLegalBodiesBeforeTaxes is called.
                    taxParams.NameMunicipality = municipality.Name;
                    taxesListResults = new TaxesLegalBodiesListResults
                    {
                        TaxesResults = this.TaxesLegalBodiesBeforeTaxes(taxParams),
                        NameMunicipality = municipality.Name,
                        ShortnameCanton = taxParams.ShortnameCanton,
                        FsoNumber = municipality.StatisticalId
                    };
                    // A municipality is flagged when its name equals the canton's MainLocation,
                    // ignoring case under invariant culture rules.
                    if (string.Equals(municipality.Name, STax.MainLocation,StringComparison.InvariantCultureIgnoreCase))
                    {
                        taxesListResults.IsCapital = true;
                    }

                    results.Add(taxesListResults);
                }
            }

            return results;
        }
    }
}
