/*
 * Builds per-domicile report data for profit-and-capital variants by overriding the steps of
 * DomicileReportDataProcessor. It picks the variant that holds a given domicile id, calculates
 * that variant's result, and then narrows both the variant and the result to the one tax payer and
 * domicile for the report container. Chart values are read from a clone of the variant.
 * CreateAvailableObjects builds the selection tree of variants, tax payers and domiciles.
 * CreateItemDataContainer trims the variant and result objects in place, so anything holding them
 * afterwards sees the trimmed collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

internal class PcSingleDomicileDataProcessor : DomicileReportDataProcessor<ProfitCapitalVariant, ProfitCapitalVariantResult>
{
    /// <summary>
    /// Returns the fixed Guid in idDataProcessor, so every instance reports the same id.
    /// </summary>
    public override Guid DataProcessorId
    {
        get
        {
            return this.idDataProcessor;
        }
    }

    public override string DataProcessorName
    {
        get
        {
            return Resources.PCSingleDomicileDataProcessorName;
        }
    }

    /// <summary>
    /// Matches a variant when any of its tax payers owns a domicile with this id. If two variants
    /// share that domicile id, SingleOrDefault throws. If none match, the method logs a warning and
    /// returns null.
    /// </summary>
    protected override ProfitCapitalVariant SelectDataItem(IList<ProfitCapitalVariant> variants, int domicileId)
    {
        Logger.DebugFormat("Get the variant of the domicile with id {0}", domicileId);
        var variant = variants.SingleOrDefault(t => t.TaxPayers.Any(tp => tp.Domiciles.Any(d => d.Id == domicileId)));
        if (variant == null)
        {
            Logger.WarnFormat("Variant for domiclie {0} not found!", domicileId);
        }

        return variant;
    }

    protected override ProfitCapitalVariantResult CreateItemKey(ProfitCapitalVariant variant)
    {
        if (variant == null) throw new ArgumentNullException("variant");
        Logger.DebugFormat("calulate result for variant {0} with id {1}", variant.Description, variant.Id);
        // The result is calculated from the variant before it is trimmed. CreateItemDataContainer
        // later receives both objects and trims them together.
        return PCCalculator.Calculate(variant);
    }

    /// <summary>
    /// Narrows the variant and result objects it receives in place: it clears their collections and
    /// refills them with the single matching entry. A variant with three tax payers ends up with
    /// one.
    /// </summary>
    protected override ReportDataContainer CreateItemDataContainer(ProfitCapitalVariant variant, ProfitCapitalVariantResult variantResult, int domicileId)
    {
        if (variant == null) throw new ArgumentNullException("variant");
        if (variantResult == null) throw new ArgumentNullException("variantResult");
        Logger.DebugFormat("Building report data container for domicile {0}", domicileId);
        // SingleOrDefault throws if two tax payers in the variant both own this domicile id.
        var taxPayer = variant.TaxPayers.SingleOrDefault(tp => tp.Domiciles.Any(d => d.Id == domicileId));
        variant.TaxPayers.Clear();
        variant.TaxPayers.Add(taxPayer);
        if (taxPayer != null)
        {
            var domicile = taxPayer.Domiciles.SingleOrDefault(d => d.Id == domicileId);
            // The domicile list is narrowed only when the domicile is found; otherwise the tax
            // payer keeps all its domiciles.
            if (domicile != null)
            {
                taxPayer.Domiciles.Clear();
                taxPayer.Domiciles.Add(domicile);
            }

            var taxPayerResult = variantResult.TaxPayerResults.SingleOrDefault(tp => tp.TaxPayerId == taxPayer.Id);
            // The result list is replaced only when it holds more than one entry, so a single
            // entry is kept as it stands.
            if (variantResult.TaxPayerResults.Count > 1)
            {
                variantResult.TaxPayerResults.Clear();
                variantResult.TaxPayerResults.Add(taxPayerResult);
            }

            if (taxPayerResult != null)
            {
                var domicileResult  = taxPayerResult.DomicileResults.SingleOrDefault(d => d.DomicileId == domicileId);
                taxPayerResult.DomicileResults.Clear();
                taxPayerResult.DomicileResults.Add(domicileResult);
            }
        }
        
        // BuildDataContainer takes collections, so the one trimmed variant and its result are each
        // wrapped in a one-element list.
        var variantData = new List<WrappedBusinessObject<ProfitCapitalVariant>>
        {
            new WrappedBusinessObject<ProfitCapitalVariant> { Variant = variant }
        };
        var variants = new Collection<VariantResultWrapper<ProfitCapitalVariantResult>>
        {
            new VariantResultWrapper<ProfitCapitalVariantResult> { Variant = variantResult }
        };

        return new IncomeAssetVariantContainer
        {
            ReportData = ProfitCapitalVariantRepository.Instance.BuildDataContainer(variantData, variants)
        };
    }

    /// <summary>
    /// The chart data is one PCSingleDomicileGraphicData item, passed under the
    /// "inheritanceGiftGraphicData" key.
    /// </summary>
    protected override IEnumerable<ReportGraphicData> CreateGraphicData(ProfitCapitalVariant variant, ProfitCapitalVariantResult variantResult, int domicileId)
    {
        Logger.DebugFormat("Get graphics data for the domicile {0}", domicileId);
        var pcSingleDomicileGraphicData = PcSingleDomicileDataProcessor.PrepareData(variant, variantResult, domicileId);

        return ProfitCapitalVariantRepository.Instance.SetGraphicData("inheritanceGiftGraphicData", new List<GraphicData>
        {
            pcSingleDomicileGraphicData
        });
    }

    /// <summary>
    /// Returns one hierarchy root per variant, keyed by its description; reportDefinition is not
    /// read. A List is used, so variants with equal descriptions give duplicate keys rather than an
    /// error.
    /// </summary>
    protected override IEnumerable<KeyValuePair<string, object>> CreateAvailableObjects(ReportDefinition reportDefinition, IList<ProfitCapitalVariant> data)
    {
        if (data == null) throw new ArgumentNullException("data");
        Logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);
        
        var reportParameterValueHierarchy = new List<KeyValuePair<string, object>>();
        foreach (var profitCapitalVariant in data)
        {
            // Variant and tax payer nodes are built with false, and domicile nodes with true. Each
            // node carries its object's Id, so a domicile node holds the same id the other methods
            // filter on.
            var profitCapitalVariantNode = new ReportParameterHierarchyObject(profitCapitalVariant.Description, false, profitCapitalVariant.Id);
            profitCapitalVariantNode.Children.AddRange(BuildPCTaxPayerTree(profitCapitalVariant));
            reportParameterValueHierarchy.Add(new KeyValuePair<string, object>(profitCapitalVariant.Description, profitCapitalVariantNode));
        }
        
        return reportParameterValueHierarchy;
    }

    private static Collection<ReportParameterHierarchyObject> BuildPCTaxPayerTree(ProfitCapitalVariant variant)
    {
        var taxPayerReports = new Collection<ReportParameterHierarchyObject>();
        foreach (var taxPayer in variant.TaxPayers)
        {
            // Tax payers with a null or empty description get the resource default name as their
            // label.
            var taxPayerReport = new ReportParameterHierarchyObject(string.IsNullOrEmpty(taxPayer.Description) ? Resources.TaxPayerLeadingDefaultName : taxPayer.Description, false, taxPayer.Id);
            taxPayerReport.Children.AddRange(BuildPCDomicileTree(taxPayer));
            taxPayerReports.Add(taxPayerReport);
        }

        return taxPayerReports;
    }

    private static Collection<ReportParameterHierarchyObject> BuildPCDomicileTree(ProfitCapitalTaxPayer taxPayer)
    {
        var domicileReports = new Collection<ReportParameterHierarchyObject>();
        foreach (var domicile in taxPayer.Domiciles)
        {
            // Domicile nodes are labelled by the municipality in their DomicileData.
            var domicileReport = new ReportParameterHierarchyObject(domicile.DomicileData.Municipality, true, domicile.Id);
            domicileReports.Add(domicileReport);
        }

        return domicileReports;
    }

    /// <summary>
    /// Fills in only the descriptions that are null or empty, from the variant's enterprise, and
    /// leaves any set description unchanged.
    /// </summary>
    protected override void PrepareItem(ProfitCapitalVariant variant)
    {
        if (variant == null) throw new ArgumentNullException("variant");
        foreach (var taxPayer in variant.TaxPayers.Where(tp => string.IsNullOrEmpty(tp.Description)))
        {
            taxPayer.Description = EnterpriseNameHelper.ResolveEnterpriseName(variant.Enterprise, taxPayer.Description);
        }
    }

    /// <summary>
    /// Returns a default PCSingleDomicileGraphicData with unset fields when the tax payer, the
    /// domicile, its taxable values or the domicile result is missing.
    /// </summary>
    private static PCSingleDomicileGraphicData PrepareData(ProfitCapitalVariant variant, ProfitCapitalVariantResult variantResult, int domicileId)
    {
        PCSingleDomicileGraphicData pcSingleDomicileGraphicData = new PCSingleDomicileGraphicData();
        // The charting works on a clone. CreateItemDataContainer trims the same variant in place,
        // and the clone keeps this method from depending on which of the two runs first.
        ProfitCapitalVariant variantClone = variant.Clone();
        var taxPayer = variantClone.TaxPayers.SingleOrDefault(tp => tp.Domiciles.Any(d => d.Id == domicileId));
        if (taxPayer != null)
        {
            var domicile = taxPayer.Domiciles.FirstOrDefault(d => d.Id == domicileId);
            // Single throws unless exactly one tax payer result matches the tax payer's id, so a
            // missing result raises an exception here instead of returning empty chart data.
            var domicileResult = variantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == taxPayer.Id).DomicileResults.FirstOrDefault(d => d.DomicileId == domicileId);
            if (domicile != null
                && domicile.ProfitCapitalTaxableValues != null
                && domicileResult != null)
            {
                pcSingleDomicileGraphicData.Description = taxPayer.Description;
                pcSingleDomicileGraphicData.FederalTax = domicileResult.TaxesResult.ProfitFederalTax;
                pcSingleDomicileGraphicData.CantonTax = domicileResult.TaxesResult.ProfitCantonTax;
                pcSingleDomicileGraphicData.MunicipalityTax = domicileResult.TaxesResult.ProfitMunicipalityTax;
                // Subtracts both tax totals from the canton's before-tax total. For example,
                // 100000 − 5000 capital tax − 15000 profit tax gives 80000.
                pcSingleDomicileGraphicData.GainAfterTaxes = domicileResult.DetailResult.BeforeTaxesCantonTotal - domicileResult.TaxesResult.CapitalTotalTaxes - domicileResult.TaxesResult.ProfitTotalTaxes;
                pcSingleDomicileGraphicData.CapitalTax = domicileResult.TaxesResult.CapitalTotalTaxes;
                pcSingleDomicileGraphicData.ParishTax = domicileResult.TaxesResult.ProfitParishTax;
            }
        }
        return pcSingleDomicileGraphicData;
    }

    private readonly Guid idDataProcessor = new Guid("{14C8C4EE-DAA0-4EE3-8D99-F4D52822F738}");

    /// <summary>
    /// One static logger is shared by all instances of this processor.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(PcSingleDomicileDataProcessor));
}
