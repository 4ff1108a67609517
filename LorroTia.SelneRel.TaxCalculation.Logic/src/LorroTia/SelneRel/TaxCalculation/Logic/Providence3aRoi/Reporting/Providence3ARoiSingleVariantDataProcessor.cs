/*
 * Turns a list of 3a-ROI variants into report input in two steps. PrepareReportParameter offers
 * each variant as a choice for the "Variant" parameter, with its Id as the value.
 * BuildDataContainer later reads that Id back, finds the matching variant, runs
 * Providence3ARoiCalculator on it and stores the protocol document's XML string as the report
 * data.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.Calculations.Providence3aRoi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi.Reporting
{
    /// <summary>Data processor for the 3a-ROI variant report.</summary>
    public class Providence3ARoiSingleVariantDataProcessor : IReportDataProcessor<IList<Providence3ARoiVariant>>, IReportDataProcessorDescriptor
    {
        private readonly Guid _dataProcessorId = new Guid("E1CB34C3-2E2A-455B-A87E-514D6D1A8301");
        public Guid DataProcessorId => _dataProcessorId;

        /// <summary>
        /// Matched case-insensitively when preparing the definition but ordinally, so
        /// case-sensitively, when reading custom parameters.
        /// </summary>
        private const string VariantParameterKey = "Variant";

        public IList<string> GetValidModulePreparedParameterKeys() => new List<string> { VariantParameterKey };

        public string DataProcessorName => GetType().Name;

        public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<Providence3ARoiVariant> data)
        {
            Providence3ARoiVariant variant = null;
            var container = new ReportDataContainer();

            // SingleOrDefault throws if two custom parameters share this key. If none matches, an
            // empty container is returned.
            var variantParameter = parameter.CustomParameters.SingleOrDefault(value => string.Equals(value.ParameterKey, VariantParameterKey));
            if (variantParameter != null)
            {
                // The unboxing cast needs a boxed int. Any other type, even a long, throws
                // InvalidCastException.
                int variantId = (int)variantParameter.ParameterValue;
                // An Id with no matching variant leaves ReportData unset. Duplicate Ids make
                // SingleOrDefault throw.
                variant = data.SingleOrDefault(item => item.Id == variantId);
                if (variant != null)
                {
                    var result = Providence3ARoiCalculator.Calculate(variant);
                    var documentCreator = new Providence3ARoiProtocolDocumentCreator(variant, result, parameter);
                    container.ReportData = documentCreator.CreateXmlString();
                }
            }
            return container;
        }

        public void PrepareReportParameter(ReportDefinition reportDefinition, IList<Providence3ARoiVariant> data)
        {
            var parameterDefinitions = reportDefinition.ReportParameter;
            var variantDefinition = parameterDefinitions.SingleOrDefault(definition => string.Equals(definition.ParameterKey, VariantParameterKey, StringComparison.OrdinalIgnoreCase));
            if (variantDefinition != null)
            {
                // Entries are appended to the existing list, so a second call adds each variant
                // again.
                data.ForEach(item => variantDefinition.AvailableListObjects.Add(new KeyValuePair<string, object>(item.Description, item.Id)));
            }
            // Set even when no "Variant" definition exists.
            reportDefinition.OmitFirstTransformation = true;
        }
    }
}
