using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using OxyPlot;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital {
    /// <summary>
    /// Zentraler Einstiegspunkt für die Berechnungen für Vorsorgekapital
    /// </summary>
    public static class ProvidenceCapitalLogic {
        /// <summary>
        /// One logger for the whole static class; only CalculateRanking writes to it, so failures
        /// in the other entry points reach the caller without being logged here.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProvidenceCapitalLogic));


        /// <summary>
        /// Ermittelt die ProvidenceCapital-Steuersatzkoeffizienten für die angegebenen Parameter.
        /// </summary>
        /// <param name="year">Zu untersuchender Zeitraum</param>
        /// <param name="canton">Kantonskennung</param>
        /// <param name="nameMunicipality">Name der Gemeinde</param>
        /// <param name="denominationLeading">Konfession des Haupt-Steuerpflichtigen</param>
        /// <param name="denominationSecond">Konfession des Mit-Steuerpflichtigen</param>
        /// <param name="nameParishLeading">Namen der Kirchengemeinde</param>
        /// <param name="nameParishSecond">Namen der Kirchengemeinde</param>
        /// <returns><see cref="TaxCoefficientsIncomeAsset"/></returns>
        public static TaxCoefficientsIncomeAsset GetTaxCoefficientsProvidenceCapital(int year, CantonType canton,
            string nameMunicipality, DenominationType? denominationLeading = null, DenominationType? denominationSecond = null,
            string nameParishLeading = "", string nameParishSecond = "") {
            // All seven arguments pass straight to the wrapper; the income/asset coefficients
            // double as the capital withdrawal coefficients, and the empty-string parish defaults
            // are passed on unchanged.
            var result = TaxWrapper.Instance.GetTaxCoefficientsIncomeAsset(year, canton, nameMunicipality, denominationLeading, denominationSecond, nameParishLeading, nameParishSecond);
            return result;
        }

        /// <summary>
        /// Calculates the providence capital progression for the given parameter.
        /// </summary>
        /// <param name="parameter">The <see cref="ProgressionParameter"/>.</param>
        /// <returns>The <see cref="ProgressionResult"/>.</returns>
        public static ProgressionResult CalculateProgression(ProgressionParameter parameter) {
            // A new progression calculator is made on every call, so no state is shared between
            // calls or threads.
            var progressionCalculator = new ProvidenceCapitalProgression();
            return progressionCalculator.Calculate(parameter);
        }

        /// <summary>
        /// Creates a plot from the given <see cref="ProgressionResult"/>.
        /// </summary>
        /// <param name="progressionResult">The <see cref="ProgressionResult"/> to create the plot for.</param>
        /// <param name="language">The <see cref="Language"/> for translation.</param>
        /// <param name="colorPalette">The <see cref="ProgressionColorPalette"/> used for rendering.</param>
        /// <returns>The <see cref="PlotModel"/>.</returns>
        public static PlotModel CreateProgressionPlot(ProgressionResult progressionResult, Language language, ProgressionColorPalette colorPalette) {
            // A fresh plot creator per call; the returned PlotModel belongs to the caller and is
            // built from the given palette and language only.
            var progressionPlotCreator = new ProvidenceCapitalProgressionPlot();
            return progressionPlotCreator.CreatePlotModel(progressionResult, language, colorPalette);
        }

        /// <summary>
        /// Calculates the providence tax ranking.
        /// </summary>
        /// <param name="parameter">The <see cref="ProvidenceCapitalRankingParameter"/> to calculate for.</param>
        /// <returns>The <see cref="ProvidenceCapitalRankingResult"/>.</returns>
        public static ProvidenceCapitalRankingResult CalculateRanking(ProvidenceCapitalRankingParameter parameter) {
            // Checked before the try block so a null argument surfaces as ArgumentNullException
            // rather than being wrapped in GeneralLogicException.
            if (parameter == null) {
                throw new ArgumentNullException(nameof(parameter));
            }
            try {
                // Any exception from the calculator is caught below, so callers only ever see
                // GeneralLogicException (or the null check above) from this method.
                return ProvidenceCapitalRankingCalculator.CalculateRanking(parameter);
            } catch (Exception e) {
                // The variant is formatted into the resource text with the current culture; the
                // same message is used for the log entry and the thrown exception.
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCalculateRankingFailed, parameter.Variant);
                // The whole parameter object is dumped with the error so the failing input can be
                // reproduced from the log.
                Logger.ErrorDumpObject(message, parameter, e);
                // The original exception is kept as InnerException so its stack trace survives the
                // rethrow.
                throw new GeneralLogicException(message, e);
            }
        }

        /// <summary>
        /// Creates a plot from the given <see cref="ProvidenceCapitalRankingResult"/>.
        /// </summary>
        /// <param name="result">The <see cref="ProvidenceCapitalRankingResult"/> to create the plot for.</param>
        /// <param name="language">The <see cref="Language"/> for translation.</param>
        /// <param name="colorPalette">The <see cref="ProvidenceCapitalRankingColorPalette"/> used for rendering.</param>
        /// <returns>The <see cref="PlotModel"/>.</returns>
        public static PlotModel CreateRankingPlot(ProvidenceCapitalRankingResult result, Language language, ProvidenceCapitalRankingColorPalette colorPalette) {
            // A fresh ranking plot creator per call, as for the progression plot.
            var rankingPlotCreator = new ProvidenceCapitalRankingPlot();
            return rankingPlotCreator.BuildRankingPlot(result, language, colorPalette);
        }

        /// <summary>
        /// Liefert den Tooltip-Text zu den steuerbaren Werten für das angegebene Jahr und den angegebenen Kanton.
        /// </summary>
        /// <param name="year">Das Jahr für welches der Text geliefert werden soll.</param>
        /// <param name="canton">Der betreffende Kanton als Kantonstyp.</param>
        /// <param name="language">The <see cref="Language"/> used for translation.</param>
        /// <returns>Tooltip - Text</returns>
        public static string GetProvidenceCapitalTaxableValuesTooltipText(int year, CantonType canton, Language language) {
            var result = TaxWrapper.Instance.GetProvidenceCapitalTaxableValuesTooltipText(year, canton, language);
            return result;
        }

        /// <summary>
        /// Erstellt die Export - Daten für die gegebene Liste an Berechnungs - Varianten.
        /// </summary>
        /// <param name="variants">Berechnungs-Varianten die exportiert werden sollen.</param>
        /// <returns>Export-Daten</returns>
        public static ExportData GetExportData(ICollection<ProvidenceCapitalVariant> variants) {
            // Null is rejected, but an empty collection is allowed and yields export data built
            // from two empty lists.
            if (variants == null) {
                throw new ArgumentNullException(nameof(variants));
            }
            var results = new List<VariantResultWrapper<ProvidenceCapitalVariantResult>>();
            // Every variant is calculated again here; a calculation failure aborts the whole
            // export, since nothing is caught.
            foreach (var variant in variants) {
                var result = ProvidenceCapitalCalculator.Calculate(variant);
                // Results are added in the same order as the variants, so index i of results
                // belongs to index i of variantsClone.
                results.Add(new VariantResultWrapper<ProvidenceCapitalVariantResult> { Variant = result });
            }
            var variantsClone = new List<WrappedBusinessObject<ProvidenceCapitalVariant>>();
            // Clones are exported so the repository works on copies and the caller's variants are
            // not handed over directly.
            variantsClone.AddRange(variants.Select(x=> new WrappedBusinessObject<ProvidenceCapitalVariant> {Variant = x.Clone()}));
            return ProvidenceCapitalVariantRepository.Instance.GetExportData(variantsClone, results);
        }


        /// <summary>
        /// Liefert den Namen des angegebenen Feldes.
        /// </summary>
        /// <typeparam name="T">The 'T' type.</typeparam>
        /// <typeparam name="TValue">The 'TValue' type.</typeparam>
        /// <param name="selector">The selector expression.</param>
        /// <returns>string</returns>
        public static string GetExportKeyword<T, TValue>(Expression<Func<T, TValue>> selector) {
            // The keyword is resolved against both the variant type and the result type, so the
            // selector may point at either.
            var result = ProvidenceCapitalVariantRepository.Instance.GetExportKeyword(selector, typeof(ProvidenceCapitalVariant), typeof(ProvidenceCapitalVariantResult));
            return result;
        }


        /// <summary>
        /// Liefert eine Liste der verfügbaren Export Schlüsselwörter.
        /// </summary>
        /// <returns>string[]</returns>
        public static ICollection<string> GetAvailableExportKeywords() {
            var result = ProvidenceCapitalVariantRepository.Instance.GetAvailableExportKeywords();
            return result;
        }

        /// <summary>
        /// Gets the <see cref="ReportDefinition"/> for the given archive id.
        /// </summary>
        /// <param name="archiveId">The archive id to get the report definition for.</param>
        /// <returns>The <see cref="ReportDefinition"/>.</returns>
        public static ReportDefinition GetReportDefinition(Guid archiveId) {
            // Pure pass-through; an unknown archive id is handled by the report manager, not here.
            return LorroTia.SelneRel.Reporting.ReportManager.GetReportDefintion(archiveId);
        }

        /// <summary>
        /// Gibt die Steuerpflichtigen Beschreibung anhand der übergebenen Parameter zurück. 
        /// </summary>
        /// <param name="family">Das Anzeigestammndatum Family. Aus der Familie können mehrere Steuerpflchtige Beschreibungen konstruiert werden.</param>
        /// <param name="partnership">Gemeinschaft Kz um die Steuerpflichtigen Beschreibung von der Beschreibung die in Family steht eventuell anpassen zu können.</param>
        /// <param name="taxpayerDescription">Bestehende Steuerpflichtigen Beschreibung. Kann auch Empty oder Null sein, dann wird komplett vom Family Object aufgebaut. Wenn nicht Null oder Empty dann wird die Steuerpflichtigen Beschreibung nur angepasst.</param>
        /// <param name="assignedPerson">Gewünschte zuordnung</param>
        /// <returns>Steuerpflichtigen Beschreibung</returns>
        public static string GetTaxpayerDescriptionFromFamily(Family family, PartnershipType? partnership, string taxpayerDescription, AssignedPersonsType assignedPerson) {
            // The final false argument is fixed for this entry point; all other inputs pass
            // through unchanged.
            var result = PersonNameFormatter.GetPartnershipDisplayName(family, partnership, taxpayerDescription, assignedPerson, false);
            return result;
        }

        /// <summary>
        /// Ermittelt die Referenzgemeinde für den Entscheid anhand der gegebenen <see cref="ProvidenceCapitalRankingParameter"/> 
        /// </summary>
        /// <param name="parameter">Die zu verwendenden <see cref="ProvidenceCapitalRankingParameter"/></param>
        /// <returns>Die Referenzgemeinde oder <see cref="null"/>.</returns>
        public static ReferenceCantonMunicipality GetReferenceMunicipality(ProvidenceCapitalRankingParameter parameter) {
            // The domicile is looked up first at the leading taxpayer, then at the second one;
            // SingleOrDefault throws if one taxpayer holds two domiciles with the same id.
            var relevantDomicile = parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(x => x.Id == parameter.DomicileId);
            // parameter, Variant and TaxPayerLeading are not checked for null; only a missing
            // domicile is treated as a normal case.
            if (relevantDomicile == null) {
                relevantDomicile = parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(x => x.Id == parameter.DomicileId);
            }
            // If neither taxpayer owns the domicile id, there is no reference municipality and
            // null is returned instead of throwing.
            if (relevantDomicile == null) {
                return null;
            }
            var result = ReferenceCantonMunicipality.FromDomicileData(relevantDomicile.DomicileData);

            return result;
        }

        /// <summary>
        /// Ermittelt das Referenzjahr für den Entscheid anhand der gegebenen <see cref="ProvidenceCapitalRankingParameter"/> .
        /// </summary>
        /// <param name="parameter">Die zu verwendenden <see cref="ProvidenceCapitalRankingParameter"/></param>
        /// <returns>Das Referenzjahr oder <see cref="DateTime.Today" />.</returns>
        public static int GetTaxYear(ProvidenceCapitalRankingParameter parameter) {
            // Same two-step lookup as GetReferenceMunicipality, leading taxpayer before the second
            // one.
            var relevantDomicile = parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(x => x.Id == parameter.DomicileId);
            if (relevantDomicile == null) {
                relevantDomicile = parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(x => x.Id == parameter.DomicileId);
            }
            // With no matching domicile the current calendar year is used, so the result depends
            // on the day of the call.
            return relevantDomicile?.Year ?? DateTime.Today.Year;
        }
    }
}
