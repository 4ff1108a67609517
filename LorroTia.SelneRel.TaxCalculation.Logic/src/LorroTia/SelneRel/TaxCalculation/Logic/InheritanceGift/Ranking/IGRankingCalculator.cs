/*
 * Ranks inheritance or gift tax for one domicile of a variant across a list of cantons. It clones
 * the variant, finds the taxpayer and domicile for the requested domicile id in the clone, and
 * runs one baseline calculation to capture the inherited amount. For each canton it rewrites the
 * location on the clone and on that domicile, recalculates, and turns the result into a
 * calculation parameter. All parameters go to the tax wrapper in one batch, and the returned rows
 * are mapped into ranking rows, marked for cheapest and most expensive, and wrapped with summary
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using osl = LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Ranking
{
    public static class IGRankingCalculator
    {
        public static IGRankingResult CalculateRanking(IGRankingParameter parameter)
        {
            // The loop rewrites Canton and Municipality on this clone, while the original canton,
            // municipality and year are still read from parameter.Variant.
            var variant = parameter.Variant.Clone();

            // Taken from the clone, so later changes to references.Domicile act on the domicile
            // the calculator sees; throws ArgumentException if no taxpayer has the domicile id.
            var references = GetTaxPayerAndDomicileFromVariant(variant, parameter.DomicileId);

            // Baseline run before any canton is changed; its result supplies InheritedAmount for
            // the summary.
            var variantResult = IGCalculator.Calculate(variant);

            // Single throws if no taxpayer or more than one taxpayer has a domicile with this id,
            // or if one taxpayer's results list it twice.
            var taxableValueResult = variantResult.TaxPayerResults.Single(t => t.DomicileResults.Any(d => d.DomicileId == parameter.DomicileId)).DomicileResults.Single(d => d.DomicileId == parameter.DomicileId);

            var calculationParameter = new Collection<IGCalculationParameter>();

            foreach (var canton in parameter.Cantons)
            {
                // Default municipality for each canton is its principal city for the variant's
                // year.
                var municipalityName = TaxWrapper.Instance.GetPrincipalCity(canton, parameter.Variant.Year);
                // Only the variant's own canton may keep a user-entered municipality; e.g. cantons
                // A and B with variant canton B and municipality "X" give A its principal city and
                // B "X". A blank municipality falls back to the principal city.
                var variantCanton = canton == parameter.Variant.Canton;

                if (variantCanton)
                {
                    if (!string.IsNullOrWhiteSpace(parameter.Variant.Municipality))
                    {
                        municipalityName = parameter.Variant.Municipality;
                    }
                }

                variant.Canton = canton;
                variant.Municipality = municipalityName;

                // The domicile gets the same location as the variant, so both agree before the
                // recalculation.
                references.Domicile.Canton = canton;
                references.Domicile.Municipality = municipalityName;
                variantResult = IGCalculator.Calculate(variant);

                // Looked up by the stored taxpayer and domicile ids; Single throws if either is
                // missing or duplicated in the result.
                var domicileResult = variantResult.TaxPayerResults.Single(t => t.TaxPayerId == references.TaxPayer.Id).DomicileResults.Single(d => d.DomicileId == references.Domicile.Id);
                calculationParameter.Add(CreateParameterForCalculation(variantResult, references, domicileResult, variant, municipalityName, variantCanton));
            }

            // One wrapper call for all cantons; rows keep the order the wrapper returns.
            var results = TaxWrapper.Instance.GetInheritanceTaxesList(calculationParameter).Select(tl => new IGRankingRowResult
            {
                CantonType = tl.Canton,
                Municipality = tl.Municipality,
                Bfs = tl.FsoNumber,
                IsCapital = tl.IsCapital,
                SuccessionTax = tl.InheritanceGiftTaxes.SuccessionTax,
                SuccessionRate = tl.InheritanceGiftTaxes.SuccessionRate,
                InheritanceRateCanton = tl.InheritanceGiftTaxes.InheritanceRateCanton,
                InheritanceTaxCanton = tl.InheritanceGiftTaxes.InheritanceTaxCanton,
                CantonUnitaryTax = tl.InheritanceGiftTaxes.CantonUnitaryTax,
                Exemption = tl.InheritanceGiftTaxes.Exemption,
                MarginalTaxRate = tl.InheritanceGiftTaxes.MarginalTaxRate,
                InheritanceRateMunicipality = tl.InheritanceGiftTaxes.InheritanceRateMunicipality,
                InheritanceTaxMunicipality = tl.InheritanceGiftTaxes.InheritanceTaxMunicipality,
                MunicipalityTaxImplemented = tl.InheritanceGiftTaxes.MunicipalityTaxImplemented,
                Difference = tl.DiffTaxes,
                TotalInheritanceTaxes = tl.InheritanceGiftTaxes.TotalInheritanceTaxes,
                TotalInheritanceRates = tl.InheritanceGiftTaxes.TotalInheritanceRates,
                AverageTaxRate = tl.InheritanceGiftTaxes.InheritanceRateCanton + tl.InheritanceGiftTaxes.InheritanceRateMunicipality + tl.InheritanceGiftTaxes.SuccessionRate,
                NetTaxableAmount = tl.InheritanceGiftTaxes.NetAmount,
                TotalTax = tl.TotalTaxes,
                TotalTransferTax = tl.RealestateSaleTransferTaxes.TotalTax,
                TotalTransferTaxRate = tl.RealestateSaleTransferTaxes.TotalTaxRate,
                TransferTaxCanton = tl.RealestateSaleTransferTaxes.CantonTax,
                TransferTaxMunicipality = tl.RealestateSaleTransferTaxes.MunicipalityTax
            }).ToList();

            // Marks the cheapest and most expensive municipality within the mapped rows.
            results.SetLowestAndMostExpensiveMunicipality();

            // TotalSuccession comes from the last canton's calculation, or from the baseline when
            // Cantons is empty, while InheritedAmount always comes from the baseline.
            var rankingResult =
                new IGRankingResult
                {
                    InheritedAmount = taxableValueResult.TaxableValueResult.InheritedAmount,
                    Beneficiary = references.TaxPayer.RelationshipType,
                    TaxYear = parameter.Variant.Year,
                    TotalSuccession = variantResult.TotalSuccession,
                    IsGift = parameter.Variant.IsGift
                };

            rankingResult.StepResults.AddRange(results);

            return rankingResult;
        }

        /// <summary>
        /// Copies the per-canton totals and taxable values into a wrapper parameter. Transfer tax
        /// is requested only for a real-estate domicile whose tariff type is not NoTax;
        /// HasReducedTransferTax checks just for ReducedTax and does not check IsRealEstate.
        /// </summary>
        private static IGCalculationParameter CreateParameterForCalculation(InheritanceGiftVariantResult variantResult, IGRankingCalculator.TaxPayerDomicilePair references, InheritanceGiftDomicileResult domicile, InheritanceGiftVariant variant, string municipalityName, bool variantCanton)
        {
            var calculationParameter = new IGCalculationParameter
            {
                InheritanceTotal = variantResult.TotalSuccession,
                BeneficiaryType = references.TaxPayer.RelationshipType,
                Canton = variant.Canton,
                NetAmount = domicile.TaxableValueResult.TaxableValue,
                GrossAmount = domicile.TaxableValueResult.InheritedAmount,
                RateDefAmount = domicile.TaxableValueResult.RatedefiningValue,
                IsGift = variant.IsGift,
                Municipality = municipalityName,
                TaxYear = variant.Year,
                IsInitialMunicipality = variantCanton,
                CalculateTransferTax = references.Domicile.IsRealEstate && references.Domicile.RealestateTransferTaxType != RealestateSaleTransferTaxTariffType.NoTax,
                HasReducedTransferTax = references.Domicile.RealestateTransferTaxType == RealestateSaleTransferTaxTariffType.ReducedTax
            };

            return calculationParameter;
        }

        /// <summary>
        /// Returns the first taxpayer, in list order, that owns a domicile with the given id,
        /// together with that domicile.
        /// </summary>
        private static IGRankingCalculator.TaxPayerDomicilePair GetTaxPayerAndDomicileFromVariant(InheritanceGiftVariant variant, int domicileId)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            InheritanceGiftTaxPayer taxPayer = null;
            InheritanceGiftDomicile domicile = null;

            // SingleOrDefault throws if one taxpayer holds two domiciles with the same id;
            // domicile is overwritten on each pass, so the break keeps the match.
            foreach (InheritanceGiftTaxPayer t in variant.TaxPayers)
            {
                domicile = t.Domiciles.SingleOrDefault(d => d.Id == domicileId);
                if (domicile != null)
                {
                    taxPayer = t;
                    break;
                }
            }

            // Reached with nulls when no taxpayer owns the id, including when TaxPayers is empty.
            if (taxPayer == null || domicile == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, osl.ExceptionTextIgRankingArgumentDomcileNotInParameter, domicileId));
            }

            return new IGRankingCalculator.TaxPayerDomicilePair(taxPayer, domicile);
        }

        /// <summary>
        /// Holds the matched taxpayer and domicile; the private setters let only the constructor
        /// assign them, though the referenced objects stay mutable.
        /// </summary>
        private class TaxPayerDomicilePair
        {
            private InheritanceGiftTaxPayer taxPayer;

            private InheritanceGiftDomicile domicile;

            public TaxPayerDomicilePair(InheritanceGiftTaxPayer taxPayer, InheritanceGiftDomicile domicile)
            {
                this.TaxPayer = taxPayer;
                this.Domicile = domicile;
            }

            public InheritanceGiftTaxPayer TaxPayer
            {
                get
                {
                    return this.taxPayer;
                }
                private set
                {
                    this.taxPayer = value;
                }
            }

            public InheritanceGiftDomicile Domicile
            {
                get
                {
                    return this.domicile;
                }
                private set
                {
                    this.domicile = value;
                }
            }
        }
    }
}
