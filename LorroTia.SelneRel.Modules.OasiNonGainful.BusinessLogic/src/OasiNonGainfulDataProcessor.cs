/*
 * Produces report data for one OasiNonGainful variant. PrepareReportParameter stores the report
 * definition in a static field and offers the valid variants as choices for the Variant parameter.
 * BuildDataContainer then reads the chosen id, finds that variant, calculates its result and turns
 * it into a protocol XML string. PrepareReportParameter must run first, because the XML is built
 * with the static definition, and that field holds whichever definition was prepared last across
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Reporting
{
    /// <summary>
    /// Implementation of <see cref="IReportDataProcessor{TData}"/>.
    /// </summary>
	public class OasiNonGainfulDataProcessor : IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful>>, IReportDataProcessorDescriptor
	{
        #region fields
        /// <summary>
        /// Prepare finds this key in the definition ignoring case, while BuildDataContainer matches
        /// it exactly with ordinal comparison.
        /// </summary>
        private const string PARAM_VARIANT_SELECTOR = "Variant";

        /// <summary>
        /// Static, so shared by every instance; null until PrepareReportParameter has run.
        /// </summary>
        private static ReportDefinition definition;
        #endregion

        #region private methods
        private ReportDataContainer BuildVariantContainer(LorroTia.SelneRel.BusinessObjects.OasiNonGainful variant, ReportParameterContainer reportParameterContainer)
        {
            // The result is calculated first because the protocol document needs both the variant
            // and its result, together with the shared definition and the run's parameters.
            var result = GetVariantResult(variant);
            OasiNonGainfulProtocolDocument oasiNonGainfulProtocolDocumentCreator = new OasiNonGainfulProtocolDocument(variant, result, definition, reportParameterContainer);
            var xml = oasiNonGainfulProtocolDocumentCreator.CreateXmlString();

            return new ReportDataContainer { ReportData = xml };
        }
        #endregion

        #region IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful>> impl
        /// <inheritdoc/>
        public IList<string> GetValidModulePreparedParameterKeys() => new List<string>
        {
            PARAM_VARIANT_SELECTOR
        };

        /// <inheritdoc/>
        public Guid DataProcessorId => new Guid("39C6BC69-AE38-455F-AA7D-01601CDC1FBB");

        /// <inheritdoc/>
        public string DataProcessorName => BusinessLogic.Properties.Resources.OasiNonGainfulDataProcessorName;

        /// <inheritdoc/>
        public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful> data)
        {
            // Null arguments throw; a missing selection or an unknown id does not throw.
            if (data == null)
                throw new ArgumentNullException("data");
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            // Returned unchanged, with no ReportData, when no Variant parameter is present or no
            // variant has the selected id.
            ReportDataContainer result = new ReportDataContainer();
            // SingleOrDefault throws if two custom parameters carry the Variant key.
            var variantParameter =
           parameter.CustomParameters.SingleOrDefault(p => string.Equals(p.ParameterKey, PARAM_VARIANT_SELECTOR));

            if (variantParameter != null)
            {
                // The value must be a boxed int, otherwise the cast throws InvalidCastException.
                var variantId = (int)variantParameter.ParameterValue;
                // Duplicate ids in data make SingleOrDefault throw rather than pick one.
                var variant = data.SingleOrDefault(v => v.Id == variantId);

                if (variant != null)
                {
                    result = BuildVariantContainer(variant, parameter);
                }
            }

            return result;
        }
        /// <inheritdoc/>
        public void PrepareReportParameter(ReportDefinition reportDefinition, IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful> data)
        {
            // Assigned before data is checked, so a call that then throws on null data has still
            // replaced the shared definition.
            definition = reportDefinition ?? throw new ArgumentNullException("reportDefinition");
            // Marked here as well, so a later prepare of another report cannot leave this one
            // unmarked when the document is built with the shared definition.
            reportDefinition.OmitFirstTransformation = true;

            if (data == null)
                throw new ArgumentNullException("data");
            var variantSelectionParameter =
                reportDefinition.ReportParameter.SingleOrDefault(
                    p => string.Equals(p.ParameterKey, PARAM_VARIANT_SELECTOR, StringComparison.OrdinalIgnoreCase));

            // A definition without a Variant parameter gets no choice list, and the data is then
            // left unused.
            if (variantSelectionParameter != null)
            {
                // Only variants passing the calculator's structure check are offered, and the
                // failure reason is discarded. Each pair is description to id, and pairs are
                // appended, so preparing the same definition twice lists every variant twice.
                data
                    .Where(
                        variant =>
                        OasiNonGainfulCalculator.IsValidDataStructure(variant, out var _))
                    .ForEach(v => variantSelectionParameter.AvailableListObjects.Add(new KeyValuePair<string, object>(v.Description, v.Id)));
            }
        }
        #endregion
        /// <summary>
        /// takes a <paramref name="variant"/> as input to process and generate result and assigned prothocol.
        /// </summary>
        /// <param name="variant">variant which should be calculated</param>
        /// <returns>OasiNonGainfulResult for a given variant</returns>
        /// <exception cref="ArgumentNullException"><paramref name="variant"/> can not be null.</exception>
        protected OasiNonGainfulResult GetVariantResult(LorroTia.SelneRel.BusinessObjects.OasiNonGainful variant)
        {
            // Needed here because the method is protected and can be called without going through
            // BuildDataContainer.
            if (variant == null)
                throw new ArgumentNullException("variant");
            logger.DebugFormat("calculate result for variant {0} with id {1}", variant.Id, variant.Id);

            return OasiNonGainfulCalculator.Calculate(variant);
        }
        /// <summary>
        /// A single logger shared by all instances.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger(typeof(OasiNonGainfulDataProcessor));
    }
}
