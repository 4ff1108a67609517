using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Properties = LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Handles the graphic presentation of the tax compare of an <see cref="IncomeVariant" />.  
/// </summary>
class IncomeVariantCompareDataProcessor : ReportVariantProcessor<IncomeVariant, IncomeVariantResult, IAGraphicBlockData>
{
    /// <summary>
    /// One shared logger for all instances of this processor.
    /// </summary>
    private static readonly ILogger Log = LogManager.GetLogger(typeof(IncomeVariantCompareDataProcessor));

    internal IncomeVariantCompareDataProcessor()
        : base(IncomeVariantTable.Instance)
    {}

    /// <summary>
    /// Gets the data processor id.
    /// </summary>
    /// <value>The data processor id.</value>
    public override Guid DataProcessorId
    {
        get
        {
            // Fixed id that identifies this processor; changing it breaks any saved reference to
            // it.
            return new Guid("{64221149-D2EB-4896-9692-266F80B0365D}");
        }
    }

    /// <summary>
    /// Gets the name of the data processor.
    /// </summary>
    /// <value>The name of the data processor.</value>
    public override string DataProcessorName
    {
        get
        {
            return Properties.Resources.IAVariantCompareDataProcessorName;
        }
    }

    /// <summary>
    /// Gets a list of variant id and description pairs.
    /// </summary>
    /// <param name="variants">The variants.</param>
    /// <returns></returns>
    protected override IList<KeyValuePair<string, object>> GetObjectForReportParameter(IList<IncomeVariant> variants)
    {
        Log.DebugFormat("Get list of key value pairs for variant selection");
        // Description is the key and the id is the value, so the selection list shows
        // descriptions; variants with equal descriptions give duplicate keys in the list.
        return variants.Select(v => new KeyValuePair<string, object>(v.Description, v.Id)).ToList();
    }

    /// <summary>
    /// Gets the variant related to the given <see cref="CustomReportParameterValue"/>.
    /// </summary>
    /// <param name="variants">The variants.</param>
    /// <param name="parameterValue">The parameter value.</param>
    /// <param name="variant">The variant.</param>
    /// <returns></returns>
    protected override bool TryGetVariant(IList<IncomeVariant> variants, CustomReportParameterValue parameterValue, out IncomeVariant variant)
    {
        // The exception names "parameter" although the argument is parameterValue.
        if (parameterValue == null)
        {
            throw new ArgumentNullException("parameter");
        }

        Log.DebugFormat("Get variant related to parameter value");
        variant = null;
        // Only a value that TryGetInt accepts as an integer can select a variant; anything else
        // yields false with variant set to null.
        int variantId;
        if (TryGetInt(parameterValue.ParameterValue, out variantId))
        {
            // SingleOrDefault throws if two variants share the id, and gives null when none
            // matches, which makes the method return false.
            variant = variants.SingleOrDefault(v => v.Id == variantId);
        }

        return variant != null;
    }

    /// <summary>
    /// Calculates the tax of the given variant.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <returns></returns>
    protected override IncomeVariantResult CreateResultData(IncomeVariant variant)
    {
        // Runs the full tax calculation for the variant each time this is called.
        return IACalculator.Calculate(variant);
    }

    /// <summary>
    /// Calculates the difference between the totals of the two variant results.
    /// </summary>
    /// <param name="mainVariantResult">The main variant result.</param>
    /// <param name="comparingVariantResult">The comparing variant result.</param>
    /// <returns></returns>
    protected override decimal CalculateDifference(IncomeVariantResult mainVariantResult, IncomeVariantResult comparingVariantResult)
    {
        if (mainVariantResult == null)
        {
            throw new ArgumentNullException("mainVariantResult");
        }
        if (comparingVariantResult == null)
        {
            throw new ArgumentNullException("comparingVariantResult");
        }

        // Positive when the comparing variant costs more than the main one; for example, 12,000
        // against 10,000 gives 2,000.
        return comparingVariantResult.VariantTotal - mainVariantResult.VariantTotal;
    }

    /// <summary>
    /// Creates the graphic data block for the compare tax graphic.
    /// </summary>
    /// <param name="variant">The variant.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    protected override BasicGraphicBlockData CreateGraphicBlock(IncomeVariant variant, IncomeVariantResult result)
    {
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }
        if (result == null)
        {
            throw new ArgumentNullException("result");
        }
        // All tax sums start at zero, so a result with no tax payers or no domiciles gives a block
        // of zeros.
        IAGraphicBlockData dataBlock = new IAGraphicBlockData();
        // Sums over every tax payer and every domicile, so a variant with two payers in two
        // domiciles adds four sets of taxes.
        foreach (IncomeTaxPayerResult taxPayerResult in result.TaxPayerResults)
        {
            foreach (IncomeDomicileResult residenceResult in taxPayerResult.DomicileResults)
            {
                dataBlock.FederalTax += residenceResult.IncomeTaxesResult.FederalTax;
                dataBlock.CantonTax += residenceResult.IncomeTaxesResult.CantonTax;
                dataBlock.MunicipalityTax += residenceResult.IncomeTaxesResult.MunicipalityTax;
                // Asset tax comes from the asset result, while the other four parts come from the
                // income result of the same domicile.
                dataBlock.AssetTax += residenceResult.AssetTaxesResult.TaxTotal;
                dataBlock.ParishTaxTotal += residenceResult.IncomeTaxesResult.ParishTaxTotal;
            }
        }

        // Total is computed after the loop from the five sums; for example, federal 1,000, canton
        // 3,000, municipal 2,000, parish 200 and asset 500 give 6,700.
        dataBlock.TotalTax = dataBlock.AssetTax + dataBlock.CantonTax + dataBlock.FederalTax +
                             dataBlock.MunicipalityTax + dataBlock.ParishTaxTotal;
        dataBlock.Description = variant.Description;

        return dataBlock;
    }

    /// <summary>
    /// Handles the quotation marks.
    /// </summary>
    /// <param name="variant">The variant.</param>
    protected override void ResetVariant(IncomeVariant variant)
    {
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }
        // The leading tax payer is always renamed, so TaxPayerLeading must not be null.
        variant.TaxPayerLeading.Description = PersonNameFormatter.GetPartnershipDisplayName(
            variant.Family, variant.Partnership, variant.TaxPayerLeading.Description, variant.TaxPayerLeading.AssignedPersons, false);
        IncomeTaxPayer secondTaxPayer = variant.TaxPayerSecond;
        // A variant with a single tax payer stops here and leaves the second description
        // untouched.
        if (secondTaxPayer == null)
        {
            return;
        }
        secondTaxPayer.Description =
            PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership, variant.TaxPayerSecond.Description, variant.TaxPayerSecond.AssignedPersons, false);
    }
}
