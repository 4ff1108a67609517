using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting;
using Properties = LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Data processor
/// </summary>
internal class RGSingleDomicileDataProcessor : DomicileReportDataProcessor<RealestateSaleVariant, RealestateSaleVariantResult>
{
    #region Constants, enums, delegates, events

    /// <summary>
    /// The logger
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(RGSingleDomicileDataProcessor));

    /// <summary>
    /// The parameter name transfer taxpayer type
    /// </summary>
    private const string ParameterTransferTaxpayerType = "TransferTaxPayer";

    #endregion

    #region Construction and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="RGSingleDomicileDataProcessor"/> class.
    /// </summary>
    public RGSingleDomicileDataProcessor()
    {
    }

    #endregion

    #region IDataProcessor Members

    /// <summary>
    /// Gets the parameter keys that are prepared by this module
    /// </summary>
    /// <returns>
    /// The base keys extended by the transfer taxpayer key
    /// </returns>
    public override IList<string> GetValidModulePreparedParameterKeys()
    {
        // The transfer taxpayer key is added to the base keys so the framework asks this class to
        // prepare that parameter.
        var keys = base.GetValidModulePreparedParameterKeys();
        keys.Add(ParameterTransferTaxpayerType);

        return keys;
    }

    #endregion

    #region DomicileReportDataProcessor overrides

    /// <summary>
    /// Handles parameter request for the transfer taxpayer type
    /// </summary>
    /// <param name="reportDefinition">The report definition</param>
    /// <param name="customReportParameterDefinition">The custom report parameter definition</param>
    /// <param name="variants">All sale variants</param>
    /// <returns>
    /// True if current value has been set
    /// </returns>
    protected override bool IsParameterPrepared(ReportDefinition reportDefinition, CustomReportParameterDefinition customReportParameterDefinition, IList<RealestateSaleVariant> variants)
    {
        IList<EnumLocalized<RealestateTransferTaxPayerType>> availableTransferTaxPayerTypes;

        if (customReportParameterDefinition.ParameterKey.Equals(ParameterTransferTaxpayerType, StringComparison.Ordinal))
        {
            // The list is rebuilt on every request so entries are not added twice.
            customReportParameterDefinition.AvailableListObjects.Clear();

            var localizer = new RealestateTransferTaxPayerTypeLocalizer();
            availableTransferTaxPayerTypes = localizer.GetLocalizedEnumList();

            foreach (var taxpayerType in availableTransferTaxPayerTypes)
            {
                customReportParameterDefinition.AvailableListObjects.Add(new KeyValuePair<string, object>(taxpayerType.Description, taxpayerType.Value));
            }

            // The first localized entry is the default when there are no variants; this indexing
            // throws if the localizer returns an empty list.
            customReportParameterDefinition.CurrentValue = availableTransferTaxPayerTypes[0].Value;

            if (variants.Count > 0)
            {
                // With variants present, the first variant's own transfer taxpayer type overrides
                // the default, so the report opens with the value already stored on the data.
                customReportParameterDefinition.CurrentValue = variants[0].RealestateTransferTaxPayerType;
            }

            return true;
        }

        return base.IsParameterPrepared(reportDefinition, customReportParameterDefinition, variants);
    }

    /// <summary>
    /// Applies the transfer taxpayer type of the given parameter values to the variant.
    /// </summary>
    /// <param name="parameterValues">The parameter values.</param>
    /// <param name="variant">The variant.</param>
    /// <returns>
    /// False if no transfer taxpayer value is given, otherwise the result of the base class
    /// </returns>
    protected override bool IsItemIncluded(IList<CustomReportParameterValue> parameterValues, RealestateSaleVariant variant)
    {
        // SingleOrDefault throws if the transfer taxpayer parameter is given twice; without it the
        // variant is excluded.
        var parameterValue = parameterValues.SingleOrDefault(value => value.ParameterKey.Equals(ParameterTransferTaxpayerType, StringComparison.Ordinal));
        if (parameterValue == null)
        {
            return false;
        }

        // The chosen transfer taxpayer type is written into the variant before the base check, so
        // the later calculation uses the user's choice; the stored value must be a
        // RealestateTransferTaxPayerType or the cast throws.
        variant.RealestateTransferTaxPayerType = (RealestateTransferTaxPayerType)parameterValue.ParameterValue;

        return base.IsItemIncluded(parameterValues, variant);
    }

    /// <summary>
    /// Gets the variant for the selected domicile.
    /// </summary>
    /// <param name="variants">All sale variants.</param>
    /// <param name="selectedReportParameter">The selected report parameter.</param>
    /// <returns>
    /// The variant for the selected domicile or null
    /// </returns>
    protected override RealestateSaleVariant SelectDataItem(IList<RealestateSaleVariant> variants, int selectedReportParameter)
    {
        Logger.DebugFormat("Get the variant of the domicile with id {0}", selectedReportParameter);

        // Searches the leading taxpayer first; SingleOrDefault throws if more than one variant
        // holds a domicile with this id, so domicile ids must be unique across the variants passed
        // in.
        var variant = variants.SingleOrDefault(var => var.TaxPayerLeading.Domiciles.Any(dom => dom.Id == selectedReportParameter));
        if (variant == null)
        {
            // The second taxpayer may be absent; the null-conditional comparison with true treats
            // a missing second taxpayer as no match.
            variant = variants.SingleOrDefault(var => var.TaxPayerSecond?.Domiciles.Any(dom => dom.Id == selectedReportParameter) == true);
        }

        // A missing variant is only logged; the null is returned to the base class, and
        // CreateItemKey throws on it.
        if (variant == null)
        {
            Logger.WarnFormat("Variant for domiclie {0} not found!", selectedReportParameter);
        }

        return variant;
    }

    /// <summary>
    /// Calculates the variant result.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <returns>
    /// The variant result
    /// </returns>
    protected override RealestateSaleVariantResult CreateItemKey(RealestateSaleVariant variant)
    {
        if (variant == null)
        {
            throw new ArgumentNullException(nameof(variant));
        }

        Logger.DebugFormat("calulate result for variant {0} with id {1}", variant.Description, variant.Id);
        // The result is calculated from the variant as it stands, including the transfer taxpayer
        // type set in IsItemIncluded.
        return LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain.RGCalculator.Calculate(variant);
    }
    
    /// <summary>
    /// Gets the report data container for the given selected report parameter and calculation result.
    /// </summary>
    /// <param name="variant">The sale variant</param>
    /// <param name="variantResult">The sale variant result</param>
    /// <param name="selectedReportParameter">The selected report parameter.</param>
    /// <returns>
    /// The report data container for the given selected report parameter and calculation result
    /// </returns>
    protected override ReportDataContainer CreateItemDataContainer(RealestateSaleVariant variant, RealestateSaleVariantResult variantResult, int selectedReportParameter)
    {
        if (variant == null)
        {
            throw new ArgumentNullException(nameof(variant));
        }

        if (variantResult == null)
        {
            throw new ArgumentNullException(nameof(variantResult));
        }

        Logger.DebugFormat("Building report data container for domicile {0}", selectedReportParameter);

        // If the selected domicile is not on the leading taxpayer, the second taxpayer is taken;
        // the domicile was already matched by SelectDataItem, so one of the two holds it.
        var taxpayer = variant.TaxPayerLeading.Domiciles.Any(dom => dom.Id == selectedReportParameter) ? variant.TaxPayerLeading : variant.TaxPayerSecond;

        // The variant is narrowed in place to the one taxpayer that owns the selected domicile, so
        // the report handler sees a single taxpayer; the caller's variant object stays changed
        // after this call.
        variant.TaxPayerLeading = taxpayer;
        variant.TaxPayerSecond = null;
        // Single throws if the result has no entry for this taxpayer or more than one, so the
        // calculated result must belong to the same variant as the taxpayer picked above.
        RealestateSaleTaxPayerResult selectedTaxPayerResult = variantResult.TaxPayerResults.Single(tpr => tpr.TaxPayerId == taxpayer.Id);
        // With only one taxpayer result, the list already holds the selected one and is left as it
        // is.
        if (variantResult.TaxPayerResults.Count > 1)
        {
            variantResult.TaxPayerResults.Clear();
            variantResult.TaxPayerResults.Add(selectedTaxPayerResult); // Select the taxpayer result with the domicile as leading
        }

        // A single domicile is already the selected one, so trimming is needed only when the
        // taxpayer has several; Single throws if the selected id is absent from the domiciles or
        // their results.
        if (taxpayer.Domiciles.Count > 1)
        {
            var selectedDomicile = taxpayer.Domiciles.Single(dom => dom.Id == selectedReportParameter);
            taxpayer.Domiciles.Clear();
            taxpayer.Domiciles.Add(selectedDomicile);

            var selectedDomicileResult = selectedTaxPayerResult.DomicileResults.Single(dr => dr.DomicileId == selectedReportParameter);
            selectedTaxPayerResult.DomicileResults.Clear();
            selectedTaxPayerResult.DomicileResults.Add(selectedDomicileResult);
        }

        var variants = new List<WrappedBusinessObject<RealestateSaleVariant>> { new WrappedBusinessObject<RealestateSaleVariant> { Variant = variant } };
        var variantResults = new System.Collections.ObjectModel.Collection<VariantResultWrapper<RealestateSaleVariantResult>> { new VariantResultWrapper<RealestateSaleVariantResult> { Variant = variantResult } };

        return new RealestateGainVariantContainer
        {
            ReportData = RGVariantContainerHandler.Instance.BuildDataContainer(variants, variantResults)
        };
    }

    /// <summary>
    /// Gets the report graphic data for the given parameter.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <param name="variantResult">The variant result.</param>
    /// <param name="selectedReportParameter">The selected report parameter.</param>
    /// <returns>
    /// The report graphic data
    /// </returns>
    protected override IEnumerable<ReportGraphicData> CreateGraphicData(RealestateSaleVariant variant, RealestateSaleVariantResult variantResult, int selectedReportParameter)
    {
        Logger.DebugFormat("Get graphics data for the domicile {0}", selectedReportParameter);
        var graphicData = BuildGraphicDataContainer(variant, variantResult, selectedReportParameter);

        return RGVariantContainerHandler.Instance.SetGraphicData("realestateGainGraphicData", new List<LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting.GraphicData> { graphicData });
    }

    /// <summary>
    /// Prepares the report definition.
    /// </summary>
    /// <param name="reportDefinition">The report definition.</param>
    /// <param name="data">The data.</param>
    /// <returns>
    /// The report definition data
    /// </returns>
    protected override IEnumerable<KeyValuePair<string, object>> CreateAvailableObjects(ReportDefinition reportDefinition, IList<RealestateSaleVariant> data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        Logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);

        var keys = new List<KeyValuePair<string, object>>();
        // Each variant becomes a non-selectable tree node holding its taxpayers, whose domiciles
        // are the selectable leaves; the tree id for a leaf is the domicile id later passed as the
        // selected report parameter.
        foreach (RealestateSaleVariant variant in data)
        {
            var tree = new ReportParameterHierarchyObject(variant.Description, false, variant.Id);
            tree.Children.AddRange(GetDomiciles(variant));

            keys.Add(new KeyValuePair<string, object>(variant.Description, tree));                
        }

        return keys;
    }

    /// <summary>
    /// Prepares the taxpayer descriptions of the variant.
    /// </summary>
    /// <param name="variant">The variant.</param>
    protected override void PrepareItem(RealestateSaleVariant variant)
    {
        if (variant == null)
        {
            throw new ArgumentNullException(nameof(variant));
        }

        // Descriptions are rebuilt from family and partnership data before the parameter tree is
        // built, so the tree labels use these descriptions.
        variant.TaxPayerLeading.Description = RGLogic.GetTaxpayerDescriptionFromFamily(variant.Family, variant.RealEstatePartnership, variant.TaxPayerLeading.Description, variant.TaxPayerLeading.AssignedPersons);
        var taxPayerSecond = variant.TaxPayerSecond;
        if (taxPayerSecond == null)
        {
            return;
        }

        taxPayerSecond.Description = RGLogic.GetTaxpayerDescriptionFromFamily(variant.Family, variant.RealEstatePartnership, variant.TaxPayerSecond.Description, variant.TaxPayerSecond.AssignedPersons);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the Module Name.
    /// </summary>
    /// <value>The module id.</value>
    public override Guid DataProcessorId => new Guid("{DAF99430-B735-492C-B310-D729C992226D}");

    #endregion

    /// <summary>
    /// Gets the name under which this dataProcessor Could be available in the UI
    /// </summary>
    /// <value>The name of the module.</value>
    public override string DataProcessorName => Properties.Resources.RGSingleDomicileDataProcessorName;

    /// <summary>
    /// Gets the domiciles.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <returns>
    /// The domiciles
    /// </returns>
    private static System.Collections.ObjectModel.Collection<ReportParameterHierarchyObject> GetDomiciles(RealestateSaleVariant variant)
    {
        var domiciles = new System.Collections.ObjectModel.Collection<ReportParameterHierarchyObject>();

        if (variant.TaxPayerLeading != null)
        {
            // An empty taxpayer description falls back to a default resource name so the tree node
            // always has a label.
            ReportParameterHierarchyObject taxpayerReport = new ReportParameterHierarchyObject(!string.IsNullOrEmpty(variant.TaxPayerLeading.Description) ? variant.TaxPayerLeading.Description : Properties.Resources.TaxPayerLeadingDefaultName, false, variant.TaxPayerLeading.Id);
            domiciles.Add(taxpayerReport);
            taxpayerReport.Children.AddRange(GetDomiciles(variant.TaxPayerLeading));
        }

        // The second taxpayer is shown only when the partnership derived from family and
        // partnership settings makes it active, even if a second taxpayer object exists.
        RealEstatePartnershipType partnershipType = RGCalculator.GetPartnership(variant.Family, variant.RealEstatePartnership);
        if (variant.TaxPayerSecond != null && RGCalculator.IsSecondTaxPayerActive(partnershipType))
        {
            ReportParameterHierarchyObject taxPayerReport = new ReportParameterHierarchyObject(!string.IsNullOrEmpty(variant.TaxPayerSecond.Description) ? variant.TaxPayerSecond.Description : Properties.Resources.TaxPayerSecondDefaultName, false, variant.TaxPayerSecond.Id);
            domiciles.Add(taxPayerReport);
            taxPayerReport.Children.AddRange(GetDomiciles(variant.TaxPayerSecond));
        }

        return domiciles;
    }

    /// <summary>
    /// Gets the domiciles.
    /// </summary>
    /// <param name="taxPayer">The taxpayer.</param>
    /// <returns>
    /// The domiciles
    /// </returns>
    private static System.Collections.ObjectModel.Collection<ReportParameterHierarchyObject> GetDomiciles(RealestateSaleTaxPayer taxPayer)
    {
        var domiciles = new System.Collections.ObjectModel.Collection<ReportParameterHierarchyObject>();
        foreach (RealestateSaleDomicile domicile in taxPayer.Domiciles)
        {
            // Only domicile nodes are marked selectable, and they are labelled by municipality.
            domiciles.Add(new ReportParameterHierarchyObject(domicile.DomicileData.Municipality, true, domicile.Id));
        }

        return domiciles;
    }

    /// <summary>
    /// Builds the graphic data container.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <param name="variantResult">The variant result.</param>
    /// <param name="domicileId">The domicile id.</param>
    /// <returns>
    /// The graphic data
    /// </returns>
    private static RGSingleDomicileGraphicData BuildGraphicDataContainer(RealestateSaleVariant variant, RealestateSaleVariantResult variantResult, int domicileId)
    {
        RGSingleDomicileGraphicData graphicData = new RGSingleDomicileGraphicData();
        // Works on a clone so that picking the taxpayer and domicile here leaves the passed
        // variant unchanged; the result object is only read.
        RealestateSaleVariant selectedVariant = variant.Clone();

        RealestateSaleTaxPayer relevantTaxPayer = selectedVariant.TaxPayerLeading.Domiciles.Any(dom => dom.Id == domicileId) ?
            selectedVariant.TaxPayerLeading :
            selectedVariant.TaxPayerSecond;

        RealestateSaleDomicile relevantDomicile = relevantTaxPayer.Domiciles.FirstOrDefault(dom => dom.Id == domicileId);
        RealestateSaleDomicileResult relevantDomicileResult = variantResult.TaxPayerResults.Single(tpr => tpr.TaxPayerId == relevantTaxPayer.Id).DomicileResults.FirstOrDefault(dr => dr.DomicileId == domicileId);

        // Missing domicile, taxable value or domicile result yields an empty graphic data object
        // instead of an exception, so the chart still gets one entry.
        if (relevantDomicile == null || relevantDomicile.TaxableValue == null || relevantDomicileResult == null)
        {
            return graphicData;
        }

        graphicData.Canton = relevantDomicile.DomicileData.Canton;
        graphicData.TotalTax = relevantDomicileResult.TaxesGain.TotalTax;
        graphicData.ParishTaxTotal = relevantDomicileResult.TaxesGain.ParishTaxTotal;
        graphicData.CantonTax = relevantDomicileResult.TaxesGain.CantonTax;
        graphicData.MunicipalityTax = relevantDomicileResult.TaxesGain.MunicipalityTax;
        graphicData.NetGain = relevantDomicileResult.TaxableValueResult.NetGain;
        // Only the transfer tax due from the seller is charted; the share paid by the buyer is not
        // part of the graphic data.
        graphicData.TransferSellerTax = relevantDomicileResult.TaxesTransfer.TransferDueSellerTax;

        return graphicData;
    }
}
