/*
 * Exposes inheritance and gift tax, real-estate transfer tax and legal-body profit and capital tax
 * queries on the partial TaxWrapper. It turns wrapper-level enums and parameter objects into the
 * calculation engine's types, calls the shared TaxLogic singleton and maps the results back.
 * Cantons go through CantonMapper, while relationships, languages and legal forms go through their
 * converter singletons, before TaxLogic.Instance is called and a mapper singleton converts the
 * reply. Failures inside a try block are logged through Logger and rethrown as
 * GeneralWrapperException with the original as inner exception. Conversions placed before a try
 * propagate unwrapped. No state is kept here beyond the singletons, and the methods need no call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.TextLookup;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    public partial class TaxWrapper
    {
        /// <summary>
        /// Builds one combined engine parameter per input, in input order, sends the whole batch to
        /// TaxLogic in a single call and maps each returned row to an
        /// InheritanceGiftTaxesListResult. The loop sits inside the try, so a conversion failure
        /// for any one entry, or a null list, aborts the whole batch and surfaces as
        /// GeneralWrapperException with no partial result.
        /// </summary>
        public IList<InheritanceGiftTaxesListResult> GetInheritanceTaxesList(IList<IGCalculationParameter> parameters)
        {
            try
            {
                List<TaxesGiftHeritageRealEstateParams> param = new List<TaxesGiftHeritageRealEstateParams>();
                foreach (IGCalculationParameter parameter in parameters)
                {
                    // The beneficiary type becomes the engine's degree of relationship, while the
                    // canton is mapped anew for each params object below.
                    EnmDegreeOfRelationship relationship = RelationshipTypeConverter.Instance.Convert(parameter.BeneficiaryType);
                    // Positional constructor: values must follow the engine constructor's order,
                    // so swapping two decimals such as GrossAmount and NetAmount would still
                    // compile but change the calculation. The last argument is fixed to false for
                    // every entry.
                    TaxesGiftHeritageParams taxesGiftHeritage = new TaxesGiftHeritageParams(
                        parameter.TaxYear,
                        CantonMapper.Instance.Map(parameter.Canton),
                        parameter.Municipality,
                        relationship,
                        parameter.GrossAmount,
                        parameter.NetAmount,
                        parameter.RateDefAmount,
                        parameter.IsGift,
                        parameter.InheritanceTotal,
                        false);

                    TaxesGiftHeritageRealEstateParams taxesGiftHeritageRealEstateParams = new TaxesGiftHeritageRealEstateParams
                    {
                        TaxesGiftHeritage = taxesGiftHeritage,
                        IsInitialMunicipality = parameter.IsInitialMunicipality
                    };

                    // The transfer-tax part is attached only when requested; otherwise
                    // TaxesRealEstateTransfer keeps its initial value and the engine gets only the
                    // gift or inheritance part. Both parts use the same GrossAmount, so a gross
                    // amount of 500000 feeds both calculations.
                    if (parameter.CalculateTransferTax)
                    {
                        taxesGiftHeritageRealEstateParams.TaxesRealEstateTransfer = new TaxesRealEstateTransferParams(
                            parameter.TaxYear,
                            CantonMapper.Instance.Map(parameter.Canton),
                            parameter.Municipality,
                            parameter.GrossAmount,
                            parameter.HasReducedTransferTax,
                            false);
                    }

                    param.Add(taxesGiftHeritageRealEstateParams);
                }

                // ToList materializes the mapping inside the try, so mapper exceptions are also
                // caught and wrapped instead of escaping later during enumeration.
                return WrappedObjects.TaxLogic.Instance.TaxesGiftHeritageRealEstateList(param)
                        .Select(r => InheritanceGiftTaxesListResultsMapper.Instance.Map(r))
                        .ToList();
            }
            catch (Exception ex)
            {
                // The same resource text serves as log entry and wrapper message, and the original
                // exception stays attached as inner exception.
                Logger.Error(Resources.ExceptionTextGetInheritanceTaxes, ex);
                throw new GeneralWrapperException(Resources.ExceptionTextGetInheritanceTaxes, ex);
            }
        }

        /// <summary>
        /// The relationship conversion and canton mapping run before the try, so a failure there
        /// reaches the caller as thrown by the converter or mapper, not as GeneralWrapperException.
        /// The decimal from TaxLogic is returned unchanged.
        /// </summary>
        public decimal ExcemptionGiftHeritage(int year, CantonType canton, BeneficiaryType beneficiary, bool isGift)
        {
            EnmDegreeOfRelationship relationship = RelationshipTypeConverter.Instance.Convert(beneficiary);
            string mapped = CantonMapper.Instance.Map(canton);
            try
            {
                // The exemption is always requested for all tax payees, and the final
                // false argument is fixed for every call.
                return WrappedObjects.TaxLogic.Instance.ExemptionGiftHeritage(year, EnmTaxPayee.All, mapped, relationship, isGift, false);
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.ExceptionTextExemptionGiftHeritage, ex);
                throw new GeneralWrapperException(Resources.ExceptionTextExemptionGiftHeritage, ex);
            }
        }

        /// <summary>
        /// Returns the list TaxLogic gives for the mapped canton and year; the wrapper adds no copy
        /// and no mapping, and canton mapping failures escape unwrapped.
        /// </summary>
        public IList<string> GetInheitanceGiftRelevantMunicipalities(int year, CantonType canton)
        {
            string mapped = CantonMapper.Instance.Map(canton);
            try
            {
                return WrappedObjects.TaxLogic.Instance.CantonMunicipalityListTaxesGiftHeritage(year, mapped);
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.ExceptionTextMunicipalityListTaxesGiftHeritage, ex);
                throw new GeneralWrapperException(Resources.ExceptionTextMunicipalityListTaxesGiftHeritage, ex);
            }
        }

        /// <summary>
        /// Parameters arrive as canton then year, but TaxLogic takes year first, so keep that order
        /// when editing the call. The engine's flag is returned as is.
        /// </summary>
        public bool TaxesGiftHeritageWithMunicipality(CantonType canton, int year)
        {
            string mapped = CantonMapper.Instance.Map(canton);
            try
            {
                return WrappedObjects.TaxLogic.Instance.TaxesGiftHeritageWithMunicipality(year, mapped);
            }
            catch (Exception ex)
            {
                // The message is formatted with the mapped canton string rather than the enum, so
                // the text shows the engine's canton value.
                string message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextIsMunicipalityRelevantForInheritanceTaxes, mapped);
                Logger.Error(message, ex);
                throw new GeneralWrapperException(message, ex);
            }
        }

        /// <summary>
        /// Same shape as the method above: canton then year here, year then mapped canton for
        /// TaxLogic, and the error text formatted with the mapped canton.
        /// </summary>
        public bool IsMunicipalityRelevantForTransferTaxes(CantonType canton, int year)
        {
            string mapped = CantonMapper.Instance.Map(canton);
            try
            {
                return WrappedObjects.TaxLogic.Instance.IsMunicipalityRelevantForTransferTax(year, mapped);
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextIsMunicipalityRelevantForTransferTaxes, mapped);
                Logger.Error(message, ex);
                throw new GeneralWrapperException(message, ex);
            }
        }

        /// <summary>
        /// Chooses GiftTaxLine2 when forGift is true and InheritanceTaxLine2 otherwise, and passes
        /// the converted relationship as the only entry of the object list given to CantonText,
        /// together with the converted language. All three conversions run before the try and are
        /// not wrapped.
        /// </summary>
        public string GetInheitanceGiftRelationshipTooltipText(BeneficiaryType relationshipType, CantonType canton, int year, bool forGift, BusinessObjects.Language language)
        {
            string cantonMapped = CantonMapper.Instance.Map(canton);
            EnmDegreeOfRelationship relationship = RelationshipTypeConverter.Instance.Convert(relationshipType);
            EnmLanguage enmLanguage = LanguageTypeConverter.Instance.Convert(language);
            try
            {
                return WrappedObjects.TaxLogic.Instance.CantonText(year, cantonMapped, forGift ? EnmTextType.GiftTaxLine2 : EnmTextType.InheritanceTaxLine2, new List<object> { relationship }, enmLanguage);
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.ExceptionTextGetInheitanceGiftRelationshipTooltipText, ex);
                throw new GeneralWrapperException(Resources.ExceptionTextGetInheitanceGiftRelationshipTooltipText, ex);
            }
        }

        /// <summary>
        /// The legal form is converted once and reused in the call and in both message texts, so
        /// the message shows the converted engine value, not the wrapper enum.
        /// </summary>
        public bool IsProfitSpecialRateCantonActive(int variantYear, LegalFormType legalFormType)
        {
            EnmLegalBodyType enmLegalForm = LegalBodyTypeConverter.Instance.Convert(legalFormType);
            try
            {
                return WrappedObjects.TaxLogic.Instance.IsProfitsAtSpecialRateCantonActivated(variantYear, enmLegalForm);
            }
            catch (Exception ex)
            {
                Logger.Error($"could not load value for year: {variantYear} and legal type: {enmLegalForm}", ex);
                throw new GeneralWrapperException($"could not load value for year: {variantYear} and legal type: {enmLegalForm}", ex);
            }
        }

        /// <summary>
        /// Conversion runs before the try; only the TaxLogic call is wrapped, with a fixed English
        /// message.
        /// </summary>
        public bool IsProfitRealEstateActive(int variantYear, LegalFormType legalFormType)
        {
            EnmLegalBodyType enmLegalForm = LegalBodyTypeConverter.Instance.Convert(legalFormType);
            try
            {
                return WrappedObjects.TaxLogic.Instance.IsProfitRealestateActivated(variantYear, enmLegalForm);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get profit real estate value", ex);
                throw new GeneralWrapperException("Cannot get profit real estate value", ex);
            }
        }

        /// <summary>
        /// The municipality name is forwarded without mapping, and the engine's coefficients object
        /// is converted to the wrapper's ProfitCapital type before it is returned.
        /// </summary>
        public BusinessObjects.ProfitCapital.TaxCoefficientsProfitCapital GetTaxCoefficientsProfitCapital(int year, CantonType canton, string nameMunicipality, LegalFormType legalBodyType)
        {
            EnmLegalBodyType enmLegalBody = LegalBodyTypeConverter.Instance.Convert(legalBodyType);

            string mappedCanton = CantonMapper.Instance.Map(canton);

            try
            {
                var coefficients = WrappedObjects.TaxLogic.Instance.GetTaxCoefficientsProfitCapital(year, mappedCanton, nameMunicipality, enmLegalBody);
                return TaxCoefficientsProfitCapitalMapper.Instance.Map(coefficients);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get tax coefficients", ex);
                throw new GeneralWrapperException("Cannot get tax coefficients", ex);
            }
        }

        /// <summary>
        /// A null parameter is rejected with ArgumentException before any mapping, and that
        /// exception is not wrapped. The canton list is also mapped before the try, so a null
        /// cantons sequence or a mapping failure escapes unwrapped. The result holds one ranking
        /// row per engine result, in the engine's order.
        /// </summary>
        public IList<PCRankingRowResult> CalculateProfitCapitalBeforeTaxesRanking(IEnumerable<CantonType> cantons, PCCalculationBeforeParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentException("Parameter not found");
            }

            // ToList maps every canton once, here, instead of lazily inside the engine; an empty
            // sequence yields an empty list.
            List<string> mappedCantons = cantons.Select(canton => CantonMapper.Instance.Map(canton)).ToList();

            string mappedCanton = CantonMapper.Instance.Map(parameter.Canton);
            EnmLegalBodyType enmLegalBody = LegalBodyTypeConverter.Instance.Convert(parameter.LegalFormType);

            // ProfitSpecialRateCanton sits between CapitalRealestates and Capital, the same
            // position it takes in GetTaxesLegalBodiesBeforeTaxesParams. Most arguments are
            // decimals, so a misplaced one compiles and only changes the results.
            TaxesLegalBodiesBeforeTaxesListParams taxesLegalBodies = new TaxesLegalBodiesBeforeTaxesListParams(
                mappedCantons,
                parameter.TaxYear,
                mappedCanton,
                parameter.NameMunicipality,
                enmLegalBody,
                parameter.ProfitFederation,
                parameter.ProfitCanton,
                parameter.ProfitRealestatesFederation,
                parameter.ProfitRealestatesCanton,
                parameter.CapitalRealestates,
                parameter.ProfitSpecialRateCanton,
                parameter.Capital,
                parameter.IdealPurpose,
                parameter.NetParticipationDedutionFederation,
                parameter.NetParticipationDedutionCanton,
                parameter.NetParticipationDedutionCapital,
                parameter.ProportionalCapital,
                parameter.DividendNextYear,
                parameter.DiffAmount,
                parameter.WithTentatives,
                parameter.RateDefProfitFederation,
                parameter.RateDefProfitCanton,
                parameter.RateDefProfitRegular,
                parameter.RateDefCapital,
                parameter.Period,
                parameter.RealEstateValue,
                parameter.GrossIncomeWholeSale,
                parameter.GrossIncomeFabrication,
                parameter.GrossIncomeMisc,
                parameter.InvestedCapital);

            try
            {
                // ToList runs inside the try so errors raised while mapping each row are wrapped
                // as well.
                return WrappedObjects.TaxLogic.Instance.TaxesLegalBodiesBeforeTaxesList(taxesLegalBodies)
                       .Select(assetsResultse => TaxesProfitCapitalResultsMapper.Instance.Map(assetsResultse))
                       .ToList();
            }
            catch (Exception e)
            {
                // Both ranking methods share this resource text, so the message alone does not
                // tell which ranking failed.
                var message = Resources.ExceptionTextCalculationLegalBodiesRankingFailed;
                Logger.Error(message, e);
                throw new GeneralWrapperException(message, e);
            }
        }

        /// <summary>
        /// Mirrors the before-tax ranking but starts from taxable amounts, with the same null check
        /// and unwrapped canton mapping. Unlike GetTaxesLegalBodiesAfterTaxes, the taxable amounts
        /// are passed without Math.Floor and no tax payee argument is given.
        /// </summary>
        public IList<PCRankingRowResult> CalculateProfitCapitalAfterTaxesRanking(IEnumerable<CantonType> cantons, PCCalculationAfterParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentException("Parameter not found");
            }

            List<string> mappedCantons = cantons.Select(canton => CantonMapper.Instance.Map(canton)).ToList();

            string mappedCanton = CantonMapper.Instance.Map(parameter.Canton);
            EnmLegalBodyType enmLegalBody = LegalBodyTypeConverter.Instance.Convert(parameter.LegalFormType);

            // TaxableProfitSpecialRateCanton follows TaxableCapital and precedes IdealPurpose, the
            // same order as the single after-tax params built in GetTaxesLegalBodiesAfterTaxes.
            TaxesLegalBodiesAfterTaxesListParams taxesLegalBodies = new TaxesLegalBodiesAfterTaxesListParams(
                mappedCantons,
                parameter.TaxYear,
                mappedCanton,
                parameter.NameMunicipality,
                enmLegalBody,
                parameter.TaxableProfitFederation,
                parameter.TaxableProfitCanton,
                parameter.TaxableProfitRegular,
                parameter.TaxableCapital,
                parameter.TaxableProfitSpecialRateCanton,
                parameter.IdealPurpose,
                parameter.ParticipationDedutionFederation,
                parameter.ParticipationDedutionCanton,
                parameter.ParticipationDedutionCapitalRate,
                parameter.ProportionalCapital,
                parameter.DividendNextYear,
                parameter.DiffAmount,
                parameter.WithTentatives,
                parameter.RateDefProfitFederation,
                parameter.RateDefProfitCanton,
                parameter.RateDefProfitRegular,
                parameter.RateDefCapital,
                parameter.Period,
                parameter.RealEstateValue,
                parameter.GrossIncomeWholeSale,
                parameter.GrossIncomeFabrication,
                parameter.GrossIncomeMisc,
                parameter.InvestedCapital);

            try
            {
                return WrappedObjects.TaxLogic.Instance.TaxesLegalBodiesAfterTaxesList(taxesLegalBodies)
                       .Select(assetsResultse => TaxesProfitCapitalResultsMapper.Instance.Map(assetsResultse))
                       .ToList();
            }
            catch (Exception e)
            {
                var message = Resources.ExceptionTextCalculationLegalBodiesRankingFailed;
                Logger.Error(message, e);
                throw new GeneralWrapperException(message, e);
            }
        }

        /// <summary>
        /// The wrapper exception carries the inner exception's own message, while the log entry
        /// uses the resource text.
        /// </summary>
        public IEnumerable<int> GetFiscalYearsLegalBodies()
        {
            try
            {
                return WrappedObjects.TaxLogic.Instance.FiscalYearsLegalBodies();
            }
            catch (Exception e)
            {
                Logger.Error(Resources.ExceptionTextGetLegalBodiesFiscalYearsNotDetermined, e);
                throw new GeneralWrapperException(e.Message, e);
            }
        }

        /// <summary>
        /// start and end default to null and are passed through unchanged, so callers may omit
        /// both. The exception text is formatted with the year and the unmapped canton enum, while
        /// the log entry uses a fixed English text.
        /// </summary>
        public int GetNumDaysForRateDefiningValues(int year, CantonType canton, DateTime? start = null, DateTime? end = null)
        {
            var mappedCanton = CantonMapper.Instance.Map(canton);
            try
            {
                return WrappedObjects.TaxLogic.Instance.NumDays(year, mappedCanton, start, end);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to get num of days", ex);
                throw new GeneralWrapperException(
                    string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextNumDaysNotCalculated, year, canton),
                    ex);
            }
        }

        /// <summary>
        /// Builds the engine params through GetTaxesLegalBodiesBeforeTaxesParams inside the try, so
        /// canton or legal form conversion failures are wrapped here, unlike in the after-tax
        /// variant. Both out values are set only on success; if anything throws, the method exits
        /// by exception and they are never observed.
        /// </summary>
        public ProfitCapitalTaxesResult GetTaxesLegalBodiesBeforeTaxes(
            int year,
            CantonType canton,
            string nameMunicipality,
            LegalFormType legalForm,
            decimal profitFederation,
            decimal profitCanton,
            decimal profitRealestatesFederation,
            decimal profitRealestatesCanton,
            decimal capitalRealestates,
            decimal capital,
            decimal netParticipationDecutionFederation,
            decimal netParticipationDecutionCanton,
            decimal netParticipationDecutionCapital,
            decimal proportionalCapital,
            decimal dividendNextYear,
            decimal diffAmount,
            bool withTentatives,
            decimal rateDefProfitsFederation,
            decimal rateDefProfitsCanton,
            decimal rateDefProfitsRegular,
            decimal rateDefCapital,
            int period,
            decimal realEstateValue,
            decimal grossIncomeWholesale,
            decimal grossIncomeFabrication,
            decimal grossIncomeMisc,
            decimal investedCapital,
            decimal profitSpecialRateCanton,
            bool idealPurpose,
            out decimal taxableProfitRealEstates,
            out decimal taxableProfitSpecialRateCanton)
        {
            try
            {
                // Arguments are reordered for the builder: profitSpecialRateCanton moves ahead of
                // capital and idealPurpose follows capital, although this method takes both near
                // the end of its list. Match by name when editing, since most positions are
                // decimals.
                var taxesLegalBodies = GetTaxesLegalBodiesBeforeTaxesParams(
                    year,
                    canton,
                    nameMunicipality,
                    legalForm,
                    profitFederation,
                    profitCanton,
                    profitRealestatesFederation,
                    profitRealestatesCanton,
                    capitalRealestates,
                    profitSpecialRateCanton,
                    capital,
                    idealPurpose,
                    netParticipationDecutionFederation,
                    netParticipationDecutionCanton,
                    netParticipationDecutionCapital,
                    proportionalCapital,
                    dividendNextYear,
                    diffAmount,
                    withTentatives,
                    rateDefProfitsFederation,
                    rateDefProfitsCanton,
                    rateDefProfitsRegular,
                    rateDefCapital,
                    period,
                    realEstateValue,
                    grossIncomeWholesale,
                    grossIncomeFabrication,
                    grossIncomeMisc,
                    investedCapital);

                // Both out values are read from the raw engine result before it is mapped to
                // ProfitCapitalTaxesResult.
                var results = WrappedObjects.TaxLogic.Instance.TaxesLegalBodiesBeforeTaxes(taxesLegalBodies);
                taxableProfitRealEstates = results.TaxableProfitRealEstates;
                taxableProfitSpecialRateCanton = results.TaxableProfitSpecialRateCanton;
                return ProfitCapitalTaxesResultsMapper.Instance.Map(results);
            }
            catch (Exception ex)
            {
                // The message is formatted with the canton enum and the year from the same
                // resource the after-tax method uses.
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonMunicipalityListNotLoad, canton, year);
                Logger.Error(message, ex);
                throw new GeneralWrapperException(message, ex);
            }
        }

        /// <summary>
        /// Public builder with no try block: mapping or conversion failures reach the caller
        /// directly. It converts only canton and legal form and forwards every other value
        /// unchanged, in the same order, to the TaxesLegalBodiesBeforeTaxesParams constructor.
        /// </summary>
        public TaxesLegalBodiesBeforeTaxesParams GetTaxesLegalBodiesBeforeTaxesParams(
            int year,
            CantonType canton,
            string nameMunicipality,
            LegalFormType legalForm,
            decimal profitFederation,
            decimal profitCanton,
            decimal profitRealestatesFederation,
            decimal profitRealestatesCanton,
            decimal capitalRealestates,
            decimal profitSpecialRateCanton,
            decimal capital,
            bool idealPurpose,
            decimal netParticipationDecutionFederation,
            decimal netParticipationDecutionCanton,
            decimal netParticipationDecutionCapital,
            decimal proportionalCapital,
            decimal dividendNextYear,
            decimal diffAmount,
            bool withTentatives,
            decimal rateDefProfitsFederation,
            decimal rateDefProfitsCanton,
            decimal rateDefProfitsRegular,
            decimal rateDefCapital,
            int period,
            decimal realEstateValue,
            decimal grossIncomeWholesale,
            decimal grossIncomeFabrication,
            decimal grossIncomeMisc,
            decimal investedCapital)
        {
            string mappedCanton = CantonMapper.Instance.Map(canton);
            EnmLegalBodyType mappedLegalForm = LegalBodyTypeConverter.Instance.Convert(legalForm);

            return new TaxesLegalBodiesBeforeTaxesParams(
                year,
                mappedCanton,
                nameMunicipality,
                mappedLegalForm,
                profitFederation,
                profitCanton,
                profitRealestatesFederation,
                profitRealestatesCanton,
                capitalRealestates,
                profitSpecialRateCanton,
                capital,
                idealPurpose,
                netParticipationDecutionFederation,
                netParticipationDecutionCanton,
                netParticipationDecutionCapital,
                proportionalCapital,
                dividendNextYear,
                diffAmount,
                withTentatives,
                rateDefProfitsFederation,
                rateDefProfitsCanton,
                rateDefProfitsRegular,
                rateDefCapital,
                period,
                realEstateValue,
                grossIncomeWholesale,
                grossIncomeFabrication,
                grossIncomeMisc,
                investedCapital);
        }

        /// <summary>
        /// Canton and legal form are converted before the try, so failures there escape unwrapped,
        /// unlike in the before-tax variant.
        /// </summary>
        public ProfitCapitalTaxesResult GetTaxesLegalBodiesAfterTaxes(
            int year,
            CantonType canton,
            string nameMunicipality,
            LegalFormType legalForm,
            decimal taxableFederation,
            decimal taxableProfitCanton,
            decimal taxableProfitRegular,
            decimal taxableCapital,
            decimal participationDecutionFederation,
            decimal participationDecutionCanton,
            decimal participationDecutionCapital,
            decimal proportionalCapital,
            decimal dividendNextYear,
            decimal diffAmount,
            bool withTentatives,
            decimal rateDefProfitsFederation,
            decimal rateDefProfitsCanton,
            decimal rateDefProfitsRegular,
            decimal rateDefCapital,
            int period,
            decimal realEstateValue,
            decimal grossIncomeWholesale,
            decimal grossIncomeFabrication,
            decimal grossIncomeMisc,
            decimal investedCapital,
            decimal taxableProfitSpecialRateCanton,
            bool idealPurpose)
        {
            string mappedCanton = CantonMapper.Instance.Map(canton);
            EnmLegalBodyType mappedLegalForm = LegalBodyTypeConverter.Instance.Convert(legalForm);

            try
            {
                // The four general taxable amounts are rounded down with Math.Floor, while
                // taxableProfitSpecialRateCanton is passed unrounded. Math.Floor rounds toward
                // negative infinity, so 12345.99 becomes 12345 and -0.5 becomes -1. The tax payee
                // is fixed to EnmTaxPayee.All as the last argument.
                TaxesLegalBodiesAfterTaxesParams taxesLegalBodies = new TaxesLegalBodiesAfterTaxesParams(
                    year,
                    mappedCanton,
                    nameMunicipality,
                    mappedLegalForm,
                    Math.Floor(taxableFederation),
                    Math.Floor(taxableProfitCanton),
                    Math.Floor(taxableProfitRegular),
                    Math.Floor(taxableCapital),
                    taxableProfitSpecialRateCanton,
                    idealPurpose,
                    participationDecutionFederation,
                    participationDecutionCanton,
                    participationDecutionCapital,
                    proportionalCapital,
                    dividendNextYear,
                    diffAmount,
                    withTentatives,
                    rateDefProfitsFederation,
                    rateDefProfitsCanton,
                    rateDefProfitsRegular,
                    rateDefCapital,
                    period,
                    realEstateValue,
                    grossIncomeWholesale,
                    grossIncomeFabrication,
                    grossIncomeMisc,
                    investedCapital,
                    EnmTaxPayee.All);

                // Unlike the before-tax variant, no intermediate amounts are handed back; only the
                // mapped result is returned.
                var results = WrappedObjects.TaxLogic.Instance.TaxesLegalBodiesAfterTaxes(taxesLegalBodies);
                return ProfitCapitalTaxesResultsMapper.Instance.Map(results);
            }
            catch (Exception ex)
            {
                // Same message as the before-tax method, formatted with the canton enum and the
                // year.
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonMunicipalityListNotLoad, canton, year);
                Logger.Error(message, ex);
                throw new GeneralWrapperException(message, ex);
            }
        }
    }
}
