using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting;

/// <summary>
/// Implements ReportVariantProcessor for inheritance/gift types.
/// </summary>
internal class InheritanceGiftVariantCompareProcessor :
    ReportVariantProcessor<
        InheritanceGiftVariant,
        InheritanceGiftVariantResult, IGGraphicBlockData>
{
    #region _ Fields _

    private static readonly ILogger logger = LogManager.
        GetLogger(typeof (InheritanceGiftVariantCompareProcessor));

    /// <summary>
    /// This id identifies the processor and must stay fixed, because saved report parameters may
    /// refer to it.
    /// </summary>
    private readonly Guid dataProcessorId =
        new Guid("{004E36F9-CE47-4672-8F48-FB59BD5360A8}");

    #endregion

    #region __ Constructors __

    /// <summary>
    /// Initializes a new instance of the <see cref="InheritanceGiftVariantCompareProcessor"/> class.
    /// </summary>
    internal InheritanceGiftVariantCompareProcessor()
        : base(InheritanceGiftVariantLogic.Instance)
    {
    }

    #endregion

    #region _ Properties _

    /// <summary>
    /// Gets the unique id of the data processor.
    /// </summary>
    /// <value>
    /// The unique id of the data processor.
    /// </value>
    public override Guid DataProcessorId
    {
        get { return dataProcessorId; }
    }

    /// <summary>
    /// Gets the name of the data processor.
    /// </summary>
    /// <value>
    /// The name of the data processor.
    /// </value>
    public override string DataProcessorName
    {
        get { return LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources.IGVariantCompareDataProcessorName; }
    }

    #endregion

    #region __ Methods __

    /// <summary>
    /// Gets the key value pairs to for pick list parameter selection of a variant.
    /// </summary>
    /// <param name="variants">The variants.</param>
    /// <returns>A list of key value pairs.</returns>
    protected override IList<KeyValuePair<string, object>> GetObjectForReportParameter(
        IList<InheritanceGiftVariant> variants)
    {
        logger.DebugFormat("Get list of key value pairs for variant selection");
        // The description is the display text and the id is the stored value; TryGetVariant later
        // matches on that id.
        return variants.Select(f => new KeyValuePair<string, object>(f.Description, f.Id)
        ).ToList();
    }

    /// <summary>
    /// Gets the variant to saved in the parameter.
    /// </summary>
    /// <param name="variants">The variants.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="variant">The variant.</param>
    /// <returns>True if found</returns>
    protected override bool TryGetVariant(
        IList<InheritanceGiftVariant> variants,
        CustomReportParameterValue parameter,
        out InheritanceGiftVariant variant)
    {
        if (parameter == null) throw new ArgumentNullException("parameter");
        logger.DebugFormat("Get variant related to parameter value");
        variant = null;

        int id;
        // A parameter value that cannot be read as an integer leaves the variant null, so the
        // method returns false instead of throwing.
        if (TryGetInt(parameter.ParameterValue, out id))
        {
            // SingleOrDefault throws if two variants share the same id; no match yields null and a
            // false result.
            variant = variants.SingleOrDefault(f => f.Id == id);
        }

        return variant != null;
    }

    /// <summary>
    /// Calculates the net proceeds.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <returns>The variant result.</returns>
    protected override InheritanceGiftVariantResult
        CreateResultData(InheritanceGiftVariant variant)
    {
        // Each call runs a full calculation; no result is cached here.
        return IGCalculator.Calculate(variant);
    }

    /// <summary>
    /// Gets the absolute difference between the main variant and the comparing variant.
    /// </summary>
    /// <param name="mainVariantResult">The main variant.</param>
    /// <param name="comparingVariantResult">The comparing variant.</param>
    /// <returns></returns>
    protected override decimal CalculateDifference(
        InheritanceGiftVariantResult mainVariantResult,
        InheritanceGiftVariantResult comparingVariantResult)
    {
        if (mainVariantResult == null) throw new ArgumentNullException("mainVariantResult");
        if (comparingVariantResult == null) throw new ArgumentNullException("comparingVariantResult");

        // The sign is kept: a positive result means the comparing variant costs more than the main
        // variant. With totals 12000 (main) and 15000 (comparing) the difference is 3000; swapping
        // them gives -3000.
        return comparingVariantResult.VariantTotal
                - mainVariantResult.VariantTotal;
    }

    /// <summary>
    /// Gets the block data for a specified variant/result.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <param name="variantResult">The variant result.</param>
    /// <returns>The data needed to show a block in variant comparison.</returns>
    protected override BasicGraphicBlockData CreateGraphicBlock(
        InheritanceGiftVariant variant,
        InheritanceGiftVariantResult variantResult)
    {
        if (variant == null) throw new ArgumentNullException("variant");
        if (variantResult == null) throw new ArgumentNullException("variantResult");

        IGGraphicBlockData data = new IGGraphicBlockData();
        // Totals are summed over every domicile of every tax payer, so one block shows the whole
        // variant. With no tax payers or no domiciles, all sums stay at their initial values.
        foreach (InheritanceGiftTaxPayerResult taxPayerResult in variantResult.TaxPayerResults)
        {
            foreach (
                InheritanceGiftDomicileResult taxView in taxPayerResult.DomicileResults)
            {
                InheritanceGiftDomicileResult taxes = taxView;
                data.MunicipalityTax += taxes.InheritanceGiftTaxes.
                    InheritanceTaxMunicipality;
                data.CantonTax += taxes.InheritanceGiftTaxes.InheritanceTaxCanton;
                data.SuccessionTax += taxes.InheritanceGiftTaxes.SuccessionTax;
                // NetSuccession is summed across domiciles like the taxes, so it is the combined
                // net amount after taxes.
                data.NetSuccession += taxes.TaxableValueResult.NetAmountAfterTaxes;
            }
        }
        // FederalTax and ParishTaxTotal are never set in the loop above, so they add only what the
        // block starts with; the sum is effectively canton, municipality and succession tax.
        data.TotalTax = data.CantonTax + data.FederalTax + data.MunicipalityTax +
                        data.ParishTaxTotal + data.SuccessionTax;
        // The description labels the block in the comparison chart and comes from the variant, not
        // from its result.
        data.Description = variant.Description;
        return data;
    }

    /// <summary>
    /// Resets the variant.
    /// </summary>
    /// <param name="variant">The variant.</param>
    protected override void ResetVariant(InheritanceGiftVariant variant)
    {
    }

    #endregion
}
