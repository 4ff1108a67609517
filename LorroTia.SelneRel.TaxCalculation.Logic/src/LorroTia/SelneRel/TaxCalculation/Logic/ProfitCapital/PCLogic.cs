using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using OxyPlot;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital
{
    /// <summary>
    /// Logic implementation to call basic Profit&Capital functionalities.
    /// </summary>
    public static class PCLogic
    {
        #region members

        #region private

        private static readonly ILogger logger = LogManager.GetLogger(typeof(PCLogic));

        #endregion

        #endregion

        #region methods

        #region static

        /// <summary>
        /// Gets the tax coefficients for the given parameters.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="nameMunicipality">The name municipality.</param>
        /// <param name="legalBodyType">Type of the legal body.</param>
        /// <returns></returns>
        public static TaxCoefficientsProfitCapital GetTaxCoefficientsProfitCapital(int year, CantonType canton, string nameMunicipality, LegalFormType legalBodyType)
        {
            return TaxWrapper.Instance.GetTaxCoefficientsProfitCapital(year, canton, nameMunicipality, legalBodyType);
        }

        /// <summary>
        /// Calculates the ranking variant result.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public static PCRankingResult CalculateRanking(PCRankingParameter parameter)
        {
            // Null is rejected up front because the catch block below reads parameter.Variant.Year
            // to build its message and would otherwise fail inside the handler.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Any failure of the ranking calculation is logged with a dump of the full parameter
            // and rethrown as GeneralLogicException, so callers see one exception type with the
            // original kept as the inner exception.
            try
            {
                return RankingCalculator.CalculateRanking(parameter);
            }
            catch (Exception ex)
            {
                // The message is formatted with the current culture and carries only the variant
                // year; the other inputs are found in the dumped parameter.
                string msg = string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.ExceptionTextCalculateRankingFailed,
                        parameter.Variant.Year);
                logger.ErrorDumpObject(msg, parameter, ex);
                throw new GeneralLogicException(msg, ex);
            }
        }

        /// <summary>
        /// Creates the ranking plot.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="language">The language.</param>
        /// <param name="colorPalette">The color palette.</param>
        /// <returns></returns>
        public static PlotModel CreateRankingPlot(PCRankingResult result, Language language, PCRankingColorPalette colorPalette)
        {
            PCRankingPlotBuilder pcPlotCreator = new PCRankingPlotBuilder();
            return pcPlotCreator.BuildRankingPlot(result, language, colorPalette);
        }

        /// <summary>
        /// Gets the export data with the calculated results and the cloned source variants.
        /// </summary>
        /// <param name="variants">The variants.</param>
        /// <returns>The source data</returns>
        public static ExportData GetExportData(ICollection<ProfitCapitalVariant> variants)
        {
            if (variants == null)
            {
                throw new ArgumentNullException("variants");
            }
            
            // Each variant is calculated in collection order, so the result list lines up
            // one-to-one with the source list built below from the same collection.
            var result = new List<VariantResultWrapper<ProfitCapitalVariantResult>>();
            foreach (var v in variants)
            {
                // A calculation failure here is not caught, so one bad variant stops the whole
                // export.
                var var = PCCalculator.Calculate(v);
                result.Add(new VariantResultWrapper<ProfitCapitalVariantResult> { Variant = var });
            }

            var source = new List<WrappedBusinessObject<ProfitCapitalVariant>>();
            // The source variants are cloned so the export data holds copies, not the caller's
            // live objects.
            source.AddRange(variants.Select(v => new WrappedBusinessObject<ProfitCapitalVariant> { Variant = v.Clone() }));

            // An empty collection yields empty source and result lists; no calculation runs.
            return ProfitCapitalVariantRepository.Instance.GetExportData(source, result);
        }

        /// <summary>
        /// Gets the export keyword.
        /// </summary>
        /// <typeparam name="T">Type fromt he selector.</typeparam>
        /// <typeparam name="TValue">Value of the selector.</typeparam>
        /// <param name="selector">The selector.</param>
        public static string GetExportKeyword<T, TValue>(System.Linq.Expressions.Expression<Func<T, TValue>> selector)
        {
            // Keywords are resolved against both the variant type and the result type, so a
            // selector may point into either one.
            return ProfitCapitalVariantRepository.Instance.GetExportKeyword(selector, typeof(ProfitCapitalVariant), typeof(ProfitCapitalVariantResult));
        }

        /// <summary>
        /// Gets the available export keywords.
        /// </summary>
        /// <returns>List of supported keywords.</returns>
        public static ICollection<string> GetAvailableExportKeywords()
        {
            return ProfitCapitalVariantRepository.Instance.GetAvailableExportKeywords();
        }

        /// <summary>
        /// Gets the report definition.
        /// </summary>
        /// <returns>The report definition.</returns>
        public static ReportDefinition GetReportDefinition(Guid archiveId)
        {
            return ReportManager.GetReportDefintion(archiveId);
        }

        /// <summary>
        /// Gets the complete Taxpayer description.
        /// </summary>
        /// <param name="enterprise">The enterprise.</param>
        /// <param name="taxpayer">The taxpayer.</param>
        /// <returns>Complete description</returns>
        public static string GetTaxpayerDescription(Enterprise enterprise, ProfitCapitalTaxPayer taxpayer)
        {
            if (taxpayer == null)
            {
                throw new ArgumentNullException("taxpayer");
            }

            // The enterprise is not checked for null here; only the taxpayer is required.
            return EnterpriseNameHelper.ResolveEnterpriseName(enterprise, taxpayer.Description);
        }

        /// <summary>
        /// Gets the reference municipality.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Reference municipality.</returns>
        public static ReferenceCantonMunicipality GetReferenceMunicipality(PCRankingParameter parameter)
        {
            // Taxpayers are searched in order and the first one owning the domicile wins;
            // SingleOrDefault throws if one taxpayer holds the same domicile id twice.
            ProfitCapitalDomicile reference = null;
            foreach (ProfitCapitalTaxPayer payer in parameter.Variant.TaxPayers)
            {
                reference = payer.Domiciles.SingleOrDefault(d => d.Id == parameter.DomicileId);
                if (reference != null)
                {
                    break;
                }
            }

            // Null is returned, not an exception, when no taxpayer owns the requested domicile.
            return reference == null ? null : ReferenceCantonMunicipality.FromDomicileData(reference.DomicileData);
        }

        /// <summary>
        /// Gets the tax year used by calculation.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Calculation tax year.</returns>
        public static int GetTaxYear(PCRankingParameter parameter)
        {
            // Unlike CalculateRanking, a null parameter is not checked and ends in a
            // NullReferenceException.
            return parameter.Variant.Year;
        }
        #endregion

        #endregion
    }
}
