/*
 * Builds report data for one inheritance and gift domicile at a time. A domicile id picks the
 * variant that holds it, and that variant is run through IGCalculator. Its result becomes the item
 * key, which is passed back in as variantResult. CreateItemDataContainer then trims the variant
 * and its result in place, down to the matching taxpayer, domicile and domicile result, before the
 * shared variant logic builds the report. The graphic path reads that domicile's tax amounts into
 * one graphic object. A separate method turns all variants into a tree of variant, taxpayer and
 * domicile nodes.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting;

using Resources = LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources;

#endregion Usings

/// <summary>
/// Data processor for single domiciles, therefore no Municipality-ranking
/// possible. Generates a graphic for the taxes.
/// </summary>
internal class InheritanceGiftSingleDomicileProcessor
    : DomicileReportDataProcessor<InheritanceGiftVariant, InheritanceGiftVariantResult>
{
    #region constants and static variables

    private static readonly ILogger _logger = LogManager
        .GetLogger(typeof(InheritanceGiftSingleDomicileProcessor));

    #endregion

    #region membervariables

    /// <summary>
    /// Fixed id exposed through DataProcessorId; every instance returns the same value.
    /// </summary>
    private readonly Guid _dataProcessorId =
        new Guid("{95307D57-5CF1-4258-9585-9EA1FE84A659}");

	#endregion

	public override Guid DataProcessorId => this._dataProcessorId;

	public override string DataProcessorName =>
		Resources.IGSingleDomicileDataProcessorName;

	protected override InheritanceGiftVariant SelectDataItem(
        IList<InheritanceGiftVariant> data, int domicileId)
    {
        _logger.DebugFormat(
            "Get the variant of the domicile with id {0}", domicileId);

        // SingleOrDefault returns null when no variant has a taxpayer with this domicile id, and
        // throws InvalidOperationException when two or more do, so the id must occur in only one
        // variant of data.
        var result = data.SingleOrDefault(
            item => item.TaxPayers.Any(
                taxPayer => taxPayer.Domiciles.Any(
                    domicile => domicile.Id == domicileId)));
        // A missing variant is only logged, and the caller receives null instead of an exception.
        if (result is null)
        {
            _logger.WarnFormat(
                "Variant for domiclie {0} not found!", domicileId);
        }
        return result;
    }

	protected override InheritanceGiftVariantResult CreateItemKey(
        InheritanceGiftVariant variant)
    {
        if (variant is null)
        {
            throw new ArgumentNullException(nameof(variant));
        }

        _logger.DebugFormat(
            "calulate result for variant {0} with id {1}",
            variant.Description,
            variant.Id);
        // The calculated result is what later arrives as variantResult in CreateItemDataContainer
        // and CreateGraphicData.
        return IGCalculator.Calculate(variant);
    }

    protected override ReportDataContainer CreateItemDataContainer(
        InheritanceGiftVariant variant,
        InheritanceGiftVariantResult variantResult,
        int domicileId)
    {
        // Local predicates capture domicileId, so the taxpayer and domicile result lookups below
        // both match on the same id.
        Boolean IsTaxpayer(InheritanceGiftTaxPayer taxPayer)
            => taxPayer.Domiciles.Any(
                domicile => domicile.Id == domicileId);
        Boolean IsDomicileResult(InheritanceGiftDomicileResult taxPayer)
            => taxPayer.DomicileId == domicileId;

        if (variant is null)
        {
            throw new ArgumentNullException(nameof(variant));
        }
        if (variantResult is null)
        {
            throw new ArgumentNullException(nameof(variantResult));
        }
        _logger.DebugFormat("Building report data container for domicile {0}", domicileId);

        // Throws if two taxpayers of the variant both hold this domicile id.
        var taxPayer = variant.TaxPayers.SingleOrDefault(IsTaxpayer);
        // The caller's variant is changed in place: its taxpayer list is replaced by the single
        // lookup result, so later readers of the same object see only this taxpayer.
        variant.TaxPayers.Clear();
        variant.TaxPayers.Add(taxPayer);

        if (!(taxPayer is null))
        {
            var domicile = taxPayer.Domiciles.SingleOrDefault(
                domicile_ => domicile_.Id == domicileId);
            // The domicile list is cut down only when a match was found; otherwise it keeps all
            // its entries.
            if (!(domicile is null))
            {
                taxPayer.Domiciles.Clear();
                taxPayer.Domiciles.Add(domicile);
            }

            // Results are linked to taxpayers by id, not by object reference.
            var taxPayerResult = variantResult.TaxPayerResults.SingleOrDefault(
                taxPayerResult_ => taxPayerResult_.TaxPayerId == taxPayer.Id);
            // remove all other taxpayer results from the report
            if (variantResult.TaxPayerResults.Count > 1)
            {
                // Trimming happens only with more than one result. For example, a single result
                // with TaxPayerId 7 and a taxpayer with Id 3 leaves the list untouched,
                // taxPayerResult stays null and the domicile result step below is skipped.
                variantResult.TaxPayerResults.Clear();
                variantResult.TaxPayerResults.Add(taxPayerResult);
            }

            if (!(taxPayerResult is null))
            {
                // Throws if two domicile results carry the same DomicileId.
                var domicileResult = taxPayerResult.DomicileResults.SingleOrDefault(IsDomicileResult);
                taxPayerResult.DomicileResults.Clear();
                taxPayerResult.DomicileResults.Add(domicileResult);
            }
        }

        // BuildDataContainer takes collections of wrapped variants and results, so the one trimmed
        // variant and its result are each wrapped in a one-element list.
        var infos = new List<WrappedBusinessObject<InheritanceGiftVariant>>
                    {
                        new WrappedBusinessObject<InheritanceGiftVariant>
                        {
                            Variant = variant
                        }
                    };
        var results = new Collection<VariantResultWrapper<InheritanceGiftVariantResult>>
                      {
                          new VariantResultWrapper<InheritanceGiftVariantResult>
                          {
                              Variant = variantResult
                          }
                      };
        return new InheritanceGiftVariantContainer
               {
                   ReportData = InheritanceGiftVariantLogic.Instance.BuildDataContainer(infos, results)
               };
    }

	protected override IEnumerable<ReportGraphicData> CreateGraphicData(
		InheritanceGiftVariant variant,
        InheritanceGiftVariantResult variantResult,
        int domicileId)
    {
        _logger.DebugFormat(
            "Get graphics data for the domicile {0}", domicileId);
        var graphicData = GetGraphicData(variant, variantResult, domicileId);
        // The graphic data is registered under the fixed key inheritanceGiftGraphicData as a list
        // holding one entry.
        return InheritanceGiftVariantLogic.Instance.SetGraphicData(
            "inheritanceGiftGraphicData",
            new List<GraphicData> { graphicData });
    }

    /// <summary>
    /// The returned pairs are keyed by variant description, and each value is the variant's tree.
    /// Variants with equal descriptions give pairs with equal keys, which the list keeps side by
    /// side.
    /// </summary>
    protected override IEnumerable<KeyValuePair<string, object>> CreateAvailableObjects(
        ReportDefinition reportDefinition, IList<InheritanceGiftVariant> data)
    {
        Collection<ReportParameterHierarchyObject> GetTaxpayers(InheritanceGiftVariant variant)
        {
            var result = new Collection<ReportParameterHierarchyObject>();
            foreach (var taxpayer in variant.TaxPayers)
            {
                // A taxpayer without a description gets the default name from the resources.
                var taxpayerName =
                    String.IsNullOrEmpty(taxpayer.Description)
                    ? Resources.TaxPayerLeadingDefaultName
                    : taxpayer.Description;
                // Variant and taxpayer nodes pass false as the second argument, and only domicile
                // nodes pass true.
                var taxpayerTreeObject = new ReportParameterHierarchyObject(
                    taxpayerName, false, taxpayer.Id);
                taxpayerTreeObject.Children.AddRange(GetDomiciles(taxpayer));
                result.Add(taxpayerTreeObject);
            }
            return result;
        }

        Collection<ReportParameterHierarchyObject> GetDomiciles(InheritanceGiftTaxPayer taxPayer)
        {
            var result = new Collection<ReportParameterHierarchyObject>();
            foreach (var domcile in taxPayer.Domiciles)
            {
                // A domicile without a description is labelled with its municipality.
                var domicileDescription =
                    String.IsNullOrEmpty(domcile.Description)
                    ? domcile.Municipality
                    : domcile.Description;
                var domicileTreeObject = new ReportParameterHierarchyObject(
                    domicileDescription, true, domcile.Id);
                result.Add(domicileTreeObject);
            }
            return result;
        }

        // A null data list is rejected before any logging or tree building.
        if (data is null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        _logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);
        var returnValue = new List<KeyValuePair<string, object>>();
        foreach (var variant in data)
        {
            var parameterObject = new ReportParameterHierarchyObject(
                variant.Description, false, variant.Id);
            parameterObject.Children.AddRange(GetTaxpayers(variant));
            returnValue.Add(new KeyValuePair<String, object>(
                variant.Description, parameterObject));
        }
        return returnValue;
    }
	
    /// <summary>
    /// Empty override: items need no preparation before the other steps run.
    /// </summary>
    protected override void PrepareItem(InheritanceGiftVariant data)
    {
        // not needed for this dataprocessor
    }
	
    /// <summary>
    /// Generates the graphic data for the given variant
    /// and calculation result.
    /// </summary>
    /// <param name="variant">The variant to calculate taxes on.</param>
    /// <param name="variantResult">
    /// The variant calculation result.
    /// </param>
    /// <param name="domicileId">The id of the domicile.</param>
    /// <returns>The grpahic data for the graphic</returns>
    private static IGSingleDomicileGraphicData GetGraphicData(
        InheritanceGiftVariant variant,
        InheritanceGiftVariantResult variantResult,
        int domicileId)
    {
        IGSingleDomicileGraphicData result =
            new IGSingleDomicileGraphicData();

        // The taxpayer is searched in a clone of the variant. Only its Id is carried over to
        // variantResult, so the clone and the result are joined by id alone.
        var variantClone = variant.Clone();
        var taxpayer = variantClone.TaxPayers.SingleOrDefault(
            taxpayer_ => taxpayer_.Domiciles.Any(
                domicile => domicile.Id == domicileId));

        // When nothing matches, an empty graphic object is returned instead of null, so the caller
        // always gets one entry.
        if (taxpayer is null)
        {
            return result;
        }

        // FirstOrDefault here, unlike SingleOrDefault elsewhere, accepts duplicate domicile ids
        // and takes the first one.
        var domicile = taxpayer.Domiciles
            .FirstOrDefault(domicile_ => domicile_.Id == domicileId);
        // Single throws when no taxpayer result, or more than one, has the taxpayer's id. This is
        // the only lookup in the method that fails loudly rather than returning an empty result.
        var domicileResult = variantResult.TaxPayerResults
            .Single(taxPayerResult => taxPayerResult.TaxPayerId == taxpayer.Id)
            .DomicileResults
            .FirstOrDefault(domicileResult_ => domicileResult_.DomicileId == domicileId);
        // A missing TaxableValue on the domicile also ends with the empty object, even though the
        // fields copied below come only from domicileResult.
        if (domicile is null ||
            domicile.TaxableValue is null ||
            domicileResult is null)
        {
            return result;
        }

        // Each figure is copied from the domicile result's realestate transfer, inheritance gift
        // and taxable value sub-results into the flat graphic object.
        result.Canton = domicileResult.Canton;
        result.CantonTransferTax = domicileResult.RealestateTransferTaxes.CantonTax;
        result.MunicipalityTransferTax = domicileResult.RealestateTransferTaxes.MunicipalityTax;
        result.SuccessionTax = domicileResult.InheritanceGiftTaxes.SuccessionTax;
        result.CantonInheritanceTax = domicileResult.InheritanceGiftTaxes.InheritanceTaxCanton;
        result.MunicipalityInheritanceTax = domicileResult.InheritanceGiftTaxes.InheritanceTaxMunicipality;
        // The net succession is the taxable value's amount after taxes, as reported by the
        // calculation result.
        result.NetSuccession = domicileResult.TaxableValueResult.NetAmountAfterTaxes;
        return result;
    }
}
