/*
 * Supplies the Providence Capital hooks that the generic ReportVariantProcessor base calls to
 * build a variant comparison report. It offers every variant as a description/id choice, turns the
 * chosen parameter value back into a variant by id, and calculates each variant with
 * ProvidenceCapitalCalculator. Each result becomes a graphic block of tax and net-capital sums
 * across all taxpayers and domiciles. Differences are measured against the main variant's total,
 * and the reset hook rebuilds taxpayer display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

internal class PrCVariantCompareDataProcessor : ReportVariantProcessor<ProvidenceCapitalVariant, ProvidenceCapitalVariantResult, PrCGraphicBlockData>
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(PrCVariantCompareDataProcessor));

    /// <summary>
    /// All variants this processor works with come from the repository singleton handed to the
    /// base.
    /// </summary>
    internal PrCVariantCompareDataProcessor() : base(ProvidenceCapitalVariantRepository.Instance)
    {
    }

    /// <summary>
    /// A fixed literal, so every call yields an equal Guid even though a new instance is built each
    /// time.
    /// </summary>
    public override Guid DataProcessorId => new Guid("{6DB1B02D-DB7A-4FB9-89CD-6881C1E9C947}");

    public override string DataProcessorName => Resources.PrCVariantCompareDataProcessorName;

    protected override ReportDataContainer BuildReportDataContainer(ProvidenceCapitalVariant mainVariant, IList<ProvidenceCapitalVariant> allVariants, GeneralReportParameters generalParameters)
    {
        // This mutates the caller's parameter object before delegating, so the base build sees
        // landscape and the flag stays set on that object afterwards.
        generalParameters.Landscape = true;
        return base.BuildReportDataContainer(mainVariant, allVariants, generalParameters);
    }

    protected override IList<KeyValuePair<string, object>> GetObjectForReportParameter(IList<ProvidenceCapitalVariant> allVariants)
    {
        Logger.DebugFormat("Get list of key value pairs for variant selection");
        // The description becomes the visible key and the id the stored value; pairs are not
        // deduplicated, so two variants with the same description give two pairs.
        return allVariants
            .Select(v => new KeyValuePair<string, object>(v.Description, v.Id))
            .ToList();
    }

    protected override bool TryGetVariant(IList<ProvidenceCapitalVariant> allVariants, CustomReportParameterValue parameter, out ProvidenceCapitalVariant selectedVariant)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException("parameter");
        }

        Logger.DebugFormat("Get variant related to parameter value");
        selectedVariant = null;
        // The lookup only runs if the parameter value converts to an int; otherwise the out value
        // stays null.
        if (this.TryGetInt(parameter.ParameterValue, out var variantId))
        {
            // SingleOrDefault returns null when no id matches and throws InvalidOperationException
            // if two variants share the id.
            selectedVariant = allVariants.SingleOrDefault(v => v.Id == variantId);
        }

        // This returns false both for a value that isn't an int and for an id with no matching
        // variant.
        return selectedVariant != null;
    }

    protected override ProvidenceCapitalVariantResult CreateResultData(ProvidenceCapitalVariant variant)
    {
        return ProvidenceCapitalCalculator.Calculate(variant);
    }

    protected override decimal CalculateDifference(ProvidenceCapitalVariantResult mainVariantResult, ProvidenceCapitalVariantResult comparingVariantResult)
    {
        if (mainVariantResult == null)
        {
            throw new ArgumentNullException("mainVariantResult");
        }

        if (comparingVariantResult == null)
        {
            throw new ArgumentNullException("comparingVariantResult");
        }

        // A positive result means the comparing variant costs more; for example a main total of
        // 1000 and a comparing total of 1200 give 200.
        return comparingVariantResult.VariantTotal - mainVariantResult.VariantTotal;
    }

    protected override BasicGraphicBlockData CreateGraphicBlock(ProvidenceCapitalVariant variant, ProvidenceCapitalVariantResult variantResult)
    {
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }

        if (variantResult == null)
        {
            throw new ArgumentNullException("variantResult");
        }

        var blockData = new PrCGraphicBlockData();

        // The loop adds every domicile result of every taxpayer into the one block, so a variant
        // with two taxpayers gives a single combined bar.
        foreach (var taxPayerResult in variantResult.TaxPayerResults)
        {
            foreach (var capitalDomicileResult in taxPayerResult.CapitalDomicileResults)
            {
                blockData.ParishTaxTotal += capitalDomicileResult.TaxesTotalResult.ParishTaxTotal;
                blockData.MunicipalityTax += capitalDomicileResult.TaxesTotalResult.MunicipalityTax;
                blockData.CantonTax += capitalDomicileResult.TaxesTotalResult.CantonTax;
                blockData.FederalTax += capitalDomicileResult.TaxesTotalResult.FederalTax;

                // Net capital per domicile is taxable leading plus taxable second minus total tax;
                // for example 100000 + 50000 − 12000 adds 138000.
                blockData.NetCapital += capitalDomicileResult.TaxableValueResult.TaxableCantonLeading +
                                        capitalDomicileResult.TaxableValueResult.TaxableCantonSecond -
                                        capitalDomicileResult.TaxesTotalResult.TotalTax;
            }
        }

        // The total is rebuilt from the four summed levels, not from TaxesTotalResult.TotalTax;
        // for example 3000 + 500 + 2000 + 1500 gives 7000.
        blockData.TotalTax = blockData.CantonTax + blockData.FederalTax + blockData.MunicipalityTax + blockData.ParishTaxTotal;
        blockData.Description = variant.Description;

        return blockData;
    }

    protected override void ResetVariant(ProvidenceCapitalVariant variant)
    {
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }

        // The leading taxpayer's display name is regenerated from the family, the partnership, its
        // current description and its assigned persons.
        variant.TaxPayerLeading.Description = PersonNameFormatter.GetPartnershipDisplayName(
            variant.Family,
            variant.Partnership,
            variant.TaxPayerLeading.Description,
            variant.TaxPayerLeading.AssignedPersons,
            false);

        var taxPayerSecond = variant.TaxPayerSecond;
        // A variant with no second taxpayer needs only the leading name, so the method stops here.
        if (taxPayerSecond == null)
        {
            return;
        }

        // The second taxpayer gets the same name rebuild, using its own description and assigned
        // persons.
        taxPayerSecond.Description = PersonNameFormatter.GetPartnershipDisplayName(
            variant.Family,
            variant.Partnership,
            variant.TaxPayerSecond.Description,
            variant.TaxPayerSecond.AssignedPersons,
            false);
    }
}
