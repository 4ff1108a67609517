/*
 * Turns profit and capital variants into report comparison data. Variants are offered for
 * selection as description and id pairs, and a chosen report parameter is mapped back to a variant
 * by its integer id. Each variant is calculated with PCCalculator, and the difference between two
 * variants is the change in their totals. The domicile results of every taxpayer are summed into
 * one graphic block per variant.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{
    /// <summary>
    /// Provides the GraphicDatas for two variants to compare the result.
    /// </summary>
    internal class ProfitCapitalExportDataProcessor : ReportVariantProcessor<ProfitCapitalVariant, ProfitCapitalVariantResult, PCGraphicBlockData>
    {
        /// <summary>
        /// Logger Instance
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger(typeof(ProfitCapitalExportDataProcessor));

        #region Guid

        // eindeutige ID des Reportgenerators
        private readonly static Guid dataProcessorId = new Guid("{13DFCF80-6024-4A4E-8A5E-BE6DD6BB48CA}");

        #endregion Guid

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalExportDataProcessor" /> class.
        /// </summary>
        internal ProfitCapitalExportDataProcessor() : base(ProfitCapitalVariantRepository.Instance)
        {
        }

        #endregion ctors

        #region properties

        /// <summary>
        /// Gets the unique id of the data processor
        /// </summary>
        public override Guid DataProcessorId
        {
            // Returns the same static GUID for every instance, so all instances report one
            // identity.
            get { return dataProcessorId; }
        }

        /// <summary>
        /// Gets the name of the data processor
        /// </summary>
        public override string DataProcessorName
        {
            get { return Resources.PCVariantCompareDataProcessorName; }
        }

        #endregion properties

        #region overall methods

        /// <summary>
        /// Gets a list of KeyValuePairs to select the variants
        /// </summary>
        protected override IList<KeyValuePair<string, object>> GetObjectForReportParameter(IList<ProfitCapitalVariant> variants)
        {
            logger.DebugFormat("Get list of key value pairs for variant selection");

            // The description becomes the display key and the Id the value; TryGetVariant later
            // expects that value to read back as an int.
            return variants.Select(_ => new KeyValuePair<string,
                                                         object>(_.Description, _.Id)).ToList();
        }

        /// <summary>
        /// tries to get the ProfitCapitalVariant instance from Parameters
        /// </summary>
        protected override bool TryGetVariant(IList<ProfitCapitalVariant> existingVariants, CustomReportParameterValue parameter, out ProfitCapitalVariant variant)
        {
            // A null parameter is rejected outright, while a missing or non-matching id only
            // yields false.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            logger.DebugFormat("Get variant related to parameter value");
            // The out value must be set on every path, so it starts as null and stays null unless
            // a match is found.
            variant = null;

            int variantId;

            // When the value cannot be read as an int, no lookup is made and the method returns
            // false.
            if (TryGetInt(parameter.ParameterValue, out variantId))
            {
                // SingleOrDefault gives null when no variant has this id and throws when several
                // share it.
                variant = existingVariants.SingleOrDefault(_ => _.Id == variantId);
            }

            return variant != null;
        }

        #endregion
        
        #region ProfitCapitalVariant specific methods

        /// <summary>
        /// Calculate ProfitCapitalVariant
        /// </summary>
        protected override ProfitCapitalVariantResult CreateResultData(ProfitCapitalVariant variant)
        {
            // Each call runs a full calculation, so the result is not reused between calls.
            return PCCalculator.Calculate(variant);
        }

        /// <summary>
        /// Calculate the difference between two variant results
        /// </summary>
        protected override decimal CalculateDifference(ProfitCapitalVariantResult mainVariantResult, ProfitCapitalVariantResult comparingVariantResult)
        {
            if (mainVariantResult == null)
            {
                throw new ArgumentNullException("mainVariantResult");
            }

            if (comparingVariantResult == null)
            {
                throw new ArgumentNullException("comparingVariantResult");
            }

            // Comparing minus main means a positive value is an increase, e.g. main total 1000 and
            // comparing total 1200 give 200.
            return comparingVariantResult.VariantTotal - mainVariantResult.VariantTotal;
        }

        #endregion  

        #region PCVariantComparePDFHelper
        /// <summary>
        /// generates the bar chart compare data
        /// </summary>
        protected override Common.Reporting.BasicGraphicBlockData CreateGraphicBlock(ProfitCapitalVariant variant, ProfitCapitalVariantResult variantResult)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (variantResult == null)
            {
                throw new ArgumentNullException("variantResult");
            }

            var pcGraphicBlockData = new PCGraphicBlockData();

            // Values are summed across all domiciles of all taxpayers, so a variant without
            // taxpayers or domiciles adds nothing to the new block.
            foreach (var taxpayerRes in variantResult.TaxPayerResults)
            {
                foreach (var domicile in taxpayerRes.DomicileResults)
                {
                    // aggregate Values

                    pcGraphicBlockData.CantonTax += domicile.TaxesResult.ProfitCantonTax;
                    pcGraphicBlockData.MunicipalityTax += domicile.TaxesResult.ProfitMunicipalityTax;
                    pcGraphicBlockData.ParishTaxTotal += domicile.TaxesResult.ProfitParishTax;
                    // Gain is the canton before-tax total minus capital and profit taxes, e.g.
                    // 100000 - 5000 - 15000 = 80000, added up per domicile.
                    pcGraphicBlockData.GainAfterTaxes += domicile.DetailResult.BeforeTaxesCantonTotal - domicile.TaxesResult.CapitalTotalTaxes - domicile.TaxesResult.ProfitTotalTaxes;
                    pcGraphicBlockData.FederalTax += domicile.TaxesResult.ProfitFederalTax;
                    // TotalTax takes each domicile's TotalTaxes directly rather than adding up the
                    // separate parts above.
                    pcGraphicBlockData.TotalTax += domicile.TaxesResult.TotalTaxes;
                }
            }

            // The description is set after aggregation so the block can be labelled with its
            // variant.
            pcGraphicBlockData.Description = variant.Description;

            return pcGraphicBlockData;
        }


        /// <summary>
        /// resolves the enterprise name for each tax payer of the variant.
        /// </summary>
        /// <param name="variant">variant to process</param>
        protected override void ResetVariant(ProfitCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            foreach (var taxPayer in variant.TaxPayers)
            {
                // Runs once per taxpayer, pairing the variant's enterprise with that taxpayer's
                // description.
                EnterpriseNameHelper.ResolveEnterpriseName(variant.Enterprise, taxPayer.Description);
            }
        }
        #endregion
    }
}
