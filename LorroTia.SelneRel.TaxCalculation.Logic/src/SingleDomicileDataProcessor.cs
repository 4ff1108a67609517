/*
 * Produces report data for one domicile of an income and asset variant. CreateAvailableObjects
 * builds a tree of variants, taxpayers and domicile leaves, and the leaves' domicile ids come back
 * as the choice. SelectDataItem uses that id to find the variant, CreateItemKey calculates it, and
 * CreateItemDataContainer cuts both the variant and its result down to that one taxpayer and
 * domicile. CreateGraphicData builds a chart from a clone recalculated at taxable incomes shifted
 * between minus and plus a quarter of cantonal taxable income. CreateItemDataContainer changes the
 * objects it is given in place, while the chart calculation leaves the variant untouched.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
///     Asset and income reporting for a single domicile.
/// </summary>
internal class SingleDomicileDataProcessor : DomicileReportDataProcessor<IncomeVariant, IncomeVariantResult>
{
    private static readonly ILogger mLogger = LogManager.GetLogger(typeof (SingleDomicileDataProcessor));

    /// <summary>
    ///     The data processor unique id.
    /// </summary>
    private readonly Guid mDataProcessorId = new Guid("{1AB61D75-A253-42EF-865D-AF8815D448A7}");

    /// <summary>
    ///     Gets the unique id of the function.
    /// </summary>
    public override Guid DataProcessorId
    {
        get { return mDataProcessorId; }
    }

    public override string DataProcessorName
    {
        get { return Resources.IASingleDomicileDataProcessorName; }
    }

    /// <summary>
    ///     Calculates the specified variant.
    /// </summary>
    protected override IncomeVariantResult CreateItemKey(IncomeVariant variant)
    {
        // The null check comes before logging because the log call reads variant.Description and
        // variant.Id.
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }
        mLogger.DebugFormat("calulate result for variant {0} with id {1}", variant.Description, variant.Id);
        // The returned key is the full calculation result of the variant, not an identifier.
        IncomeVariantResult variantResult = IACalculator.Calculate(variant);
        return variantResult;
    }

    /// <summary>
    ///     Gets the variant based on the domicile id(choice of filter).
    /// </summary>
    protected override IncomeVariant SelectDataItem(IList<IncomeVariant> data, int choice)
    {
        mLogger.DebugFormat("Get the variant of the domicile with id {0}", choice);

        // SingleOrDefault returns null when no leading taxpayer owns the domicile id and throws
        // when two or more variants match, so domicile ids must be unique across the list.
        IncomeVariant selectedVariant = data.SingleOrDefault(q => q.TaxPayerLeading.Domiciles.Any(d => d.Id == choice));

        if (selectedVariant == null)
        {
            // Only searched when the leading taxpayers gave no match; the null check skips
            // variants that have a single taxpayer.
            selectedVariant = data.SingleOrDefault(q => q.TaxPayerSecond != null && q.TaxPayerSecond.Domiciles.Any(d => d.Id == choice));
        }

        if (selectedVariant == null)
        {
            // A missing domicile is only logged, and the caller receives null.
            mLogger.WarnFormat("Variant for domiclie {0} not found!", choice);
        }

        return selectedVariant;
    }

    /// <summary>
    ///     Builds the data container.
    /// </summary>
    protected override ReportDataContainer CreateItemDataContainer(IncomeVariant variant, IncomeVariantResult variantResult, int choice)
    {
        if (variant == null)
        {
            throw new ArgumentNullException("variant");
        }

        if (variantResult == null)
        {
            throw new ArgumentNullException("variantResult");
        }
        mLogger.DebugFormat("Building report data container for domicile {0}", choice);

        //find the taxpayer with this domicile variant 
        IncomeTaxPayer filteredTaxpayer = variant.TaxPayerLeading.Domiciles.Any(d => d.Id == choice) ?
            variant.TaxPayerLeading :
            variant.TaxPayerSecond;

        //and remove all other persons taxpayer from the generated asset and income variant
        variant.TaxPayerLeading = filteredTaxpayer;
        // The variant is changed in place: the taxpayer owning the domicile becomes the leading
        // one and the second is dropped, so the caller's object keeps only this taxpayer
        // afterwards.
        variant.TaxPayerSecond = null;
        // Single throws unless exactly one taxpayer result carries the filtered taxpayer's id.
        var taxpayerResult =
            variantResult.TaxPayerResults.Single(
                tResult => tResult.TaxPayerId == filteredTaxpayer.Id);
        // With results for taxpayers 5 and 7 and the domicile under 7, the list is rebuilt as just
        // the result for 7; a list with one entry is left alone.
        if (variantResult.TaxPayerResults.Count > 1)
        {
            variantResult.TaxPayerResults.Clear();
            variantResult.TaxPayerResults.Add(taxpayerResult);
        }

        //remove the other domiciles of the taxpayer that where left from the variant compution
        if (filteredTaxpayer.Domiciles.Count > 1)
        {
            // Both Single calls throw unless the chosen domicile appears exactly once in the
            // taxpayer's domiciles and in its results.
            IncomeDomicile filteredDomicile = filteredTaxpayer.Domiciles.Single(dom => dom.Id == choice);
            filteredTaxpayer.Domiciles.Clear();
            filteredTaxpayer.Domiciles.Add(filteredDomicile);
            var domicileResult = taxpayerResult.DomicileResults.Single(
                dResult => dResult.DomicileId == choice);
            taxpayerResult.DomicileResults.Clear();
            taxpayerResult.DomicileResults.Add(domicileResult);
        }

        //build the variants
        List<WrappedBusinessObject<IncomeVariant>> variants = new List<WrappedBusinessObject<IncomeVariant>> { new WrappedBusinessObject<IncomeVariant> { Variant = variant } };
        // The table builder takes collections of variants and results, so the single variant and
        // result are each wrapped in a one-element list.
        Collection<VariantResultWrapper<IncomeVariantResult>> variantResults = new Collection<VariantResultWrapper<IncomeVariantResult>> { new VariantResultWrapper<IncomeVariantResult> { Variant = variantResult } };
        IncomeAssetVariantContainer container = new IncomeAssetVariantContainer
        {
            ReportData = IncomeVariantTable.Instance.BuildDataContainer(variants, variantResults)
        };
        return container;
    }

    /// <summary>
    ///     Gets the graphic data for the domicile.
    /// </summary>
    protected override IEnumerable<ReportGraphicData> CreateGraphicData(IncomeVariant variant, IncomeVariantResult result, int domicileId)
    {
        mLogger.DebugFormat("Get graphics data for the domicile {0}", domicileId);

        // The graphic is computed from a clone of the variant, so the recalculations below do not
        // change it.
        IASingleDomicileGraphicData singleDomicileGraphic = GenerateGraphicData(variant, result, domicileId);

        // The single graphic is registered under the key "incomeGraphicData".
        var graphicDatas = IncomeVariantTable.Instance.SetGraphicData("incomeGraphicData", new List<GraphicData> {singleDomicileGraphic});

        return graphicDatas;
    }

    /// <summary>
    ///     Builds the parameter tree.
    /// </summary>
    protected override IEnumerable<KeyValuePair<string, object>> CreateAvailableObjects(ReportDefinition reportDefinition, IList<IncomeVariant> data)
    {
        // Only data is checked; reportDefinition is read without a null check.
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }
        mLogger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);

        // An unset IsDetailedReport counts as a non-detailed report.
        bool isDetailedReport = reportDefinition.IsDetailedReport.HasValue && reportDefinition.IsDetailedReport.Value;

        var IAVariants = data.ToList();
        if (isDetailedReport)
        {
            // Detailed reports keep only variants that have domicile details; the taxpayer and
            // domicile levels are filtered the same way below.
            IAVariants = IAVariants.Where(variant => IAHelper.HasDomicileDetails(variant)).ToList();
        }

        var collection = new List<KeyValuePair<string, object>>();

        ReportParameterHierarchyObject parameter;
        foreach (IncomeVariant variant in IAVariants)
        {
            // Variant and taxpayer nodes pass false as the second argument, while domicile leaves
            // pass true.
            parameter = new ReportParameterHierarchyObject(variant.Description, false, variant.Id);
            parameter.Children.AddRange(BuildTaxPayerChildrenOfVariant(isDetailedReport, variant));

            // Entries are keyed by description in a list of pairs, so variants with equal
            // descriptions both stay.
            collection.Add(new KeyValuePair<string, object>(variant.Description, parameter));
        }

        return collection;
    }

    /// <summary>
    /// Adds at most two taxpayer nodes, each with its domicile leaves, and falls back to a resource
    /// name when a taxpayer has no description.
    /// </summary>
    private static Collection<ReportParameterHierarchyObject> BuildTaxPayerChildrenOfVariant(bool isDetailedReport, IncomeVariant variant)
    {
        var result = new Collection<ReportParameterHierarchyObject>();
        PartnershipType partnership = CommonHelper.GetPartnership(variant.Family, variant.Partnership);
        if (variant.TaxPayerLeading != null && (!isDetailedReport || IAHelper.HasDomicileDetails(variant.TaxPayerLeading)))
        {
            var taxPayerOneParameter = new ReportParameterHierarchyObject(
                    !string.IsNullOrEmpty(variant.TaxPayerLeading.Description)
                        ? variant.TaxPayerLeading.Description
                        : Resources.TaxPayerLeadingDefaultName,
                        false, variant.TaxPayerLeading.Id);

            result.Add(taxPayerOneParameter);
            taxPayerOneParameter.Children.AddRange(BuildDomicileChildrenOfTaxPayer(variant.TaxPayerLeading, isDetailedReport));
        }

        // The second taxpayer appears only when the partnership derived from family and
        // partnership data marks it as active.
        if (variant.TaxPayerSecond != null && CommonHelper.IsSecondTaxPayerActive(partnership) && (!isDetailedReport || IAHelper.HasDomicileDetails(variant.TaxPayerSecond)))
        {
            var taxPayerTwoParameter = new ReportParameterHierarchyObject(
                    !string.IsNullOrEmpty(variant.TaxPayerSecond.Description)
                        ? variant.TaxPayerSecond.Description
                        : Resources.TaxPayerSecondDefaultName,
                        false, variant.TaxPayerSecond.Id);
            result.Add(taxPayerTwoParameter);
            taxPayerTwoParameter.Children.AddRange(BuildDomicileChildrenOfTaxPayer(variant.TaxPayerSecond, isDetailedReport));
        }
        return result;
    }

    private static Collection<ReportParameterHierarchyObject> BuildDomicileChildrenOfTaxPayer(IncomeTaxPayer taxpayer, bool isDetailedReport)
    {
        var result = new Collection<ReportParameterHierarchyObject>();
        // Only domiciles whose country has no value are listed; each leaf shows the municipality
        // and carries the domicile id that later arrives as the choice.
        foreach (IncomeDomicile domicile in taxpayer.Domiciles.Where(d => !d.DomicileData.Country.HasValue))
        {
            if (isDetailedReport && !IAHelper.HasDomicileDetails(domicile))
            {
                continue;
            }
            result.Add(new ReportParameterHierarchyObject(domicile.DomicileData.Municipality, true, domicile.Id));
        }
        return result;
    }

    private static IASingleDomicileGraphicData GenerateGraphicData(IncomeVariant variant, IncomeVariantResult result, int domicileId)
    {
        // Stays empty and is returned as is when the domicile, its taxable values or any part of
        // its result is missing.
        var graphicData = new IASingleDomicileGraphicData();

        //clone the variant to not change the results in root/reporting services process
        IncomeVariant iaVariant = variant.Clone();

        //find the taxpayer with this domicile variant 
        IncomeTaxPayer filteredTaxpayer = iaVariant.TaxPayerLeading.Domiciles.Any(d => d.Id == domicileId) ?
            iaVariant.TaxPayerLeading :
            iaVariant.TaxPayerSecond;

        //find the domicile and its result
        IncomeDomicile domicile = filteredTaxpayer.Domiciles.FirstOrDefault(d => d.Id == domicileId);

        // Single throws if the taxpayer has no result, while a missing domicile result is just
        // null and leaves the graphic empty.
        IncomeDomicileResult domicileResult = result.TaxPayerResults
            .Single(tResult => tResult.TaxPayerId == filteredTaxpayer.Id).DomicileResults
            .FirstOrDefault(dResult => dResult.DomicileId == domicileId);

        if (domicile != null && domicile.TaxableValues != null)
        {
            if (domicileResult != null && domicileResult.TaxableValueResult != null && domicileResult.AssetTaxesResult != null && domicileResult.IncomeTaxesResult != null)
            {
                graphicData.MarginalTaxRates.CurrentRate = domicileResult.IncomeTaxesResult.MarginalTaxRate;

                graphicData.CurrentBlock = new IASingleDomicileGraphicBlock
                {
                    AssetTax = domicileResult.AssetTaxesResult.TaxTotal,
                    CantonTax = domicileResult.IncomeTaxesResult.CantonTax,
                    FederalTax = domicileResult.IncomeTaxesResult.FederalTax,
                    MunicipalityTax = domicileResult.IncomeTaxesResult.MunicipalityTax,
                    ParishTaxTotal = domicileResult.IncomeTaxesResult.ParishTaxTotal,
                    Percent = string.Empty,
                    Title = domicileResult.TaxableValueResult.TaxableIncomeCanton
                };

                //---lowerBlock generating---
                decimal canton = domicileResult.TaxableValueResult.TaxableIncomeCanton;
                // The shift is a quarter of cantonal taxable income, and federal income moves by
                // the same absolute amount: canton 100000 gives 25000, so federal 90000 becomes
                // 65000.
                decimal federation = domicileResult.TaxableValueResult.TaxableIncomeFederation;
                decimal deductable = canton * 0.25m;

                // These writes go into the clone's domicile, which is then recalculated as a
                // whole.
                domicile.TaxableValues.TaxableIncomeCanton = canton - deductable;
                domicile.TaxableValues.TaxableIncomeFederation = federation - deductable;

                // The lower block describes the tax at the reduced income, and its marginal rate
                // becomes the minimal rate.
                var minusIAVariantResult = IACalculator.Calculate(iaVariant);
                domicileResult = minusIAVariantResult.TaxPayerResults
                            .Single(tResult => tResult.TaxPayerId == filteredTaxpayer.Id)
                            .DomicileResults.Single(dResult => dResult.DomicileId == domicileId);

                graphicData.LowerBlock = new IASingleDomicileGraphicBlock
                {
                    AssetTax = domicileResult.AssetTaxesResult.CantonMunicipalityParishTaxTotal,
                    CantonTax = domicileResult.IncomeTaxesResult.CantonTax,
                    FederalTax = domicileResult.IncomeTaxesResult.FederalTax,
                    MunicipalityTax = domicileResult.IncomeTaxesResult.MunicipalityTax,
                    ParishTaxTotal = domicileResult.IncomeTaxesResult.ParishTaxTotal,
                    Percent = Resources.MinusTwentyFivePercent,
                    Title = -deductable
                };
                //---lowerBlock generating---

                graphicData.MarginalTaxRates.MinimalRate = domicileResult.IncomeTaxesResult.MarginalTaxRate;

                // The first rate point sits at minus the shift, matching the lower block's income.
                var rateValue = new IncomeAssetRateValues { Rate = graphicData.MarginalTaxRates.MinimalRate, RelativeIncome = -deductable };
                graphicData.MarginalTaxRates.RateValues.Add(rateValue);

                //generate the rate levels, the last one is the upper block
                for (int i = 1; i <= 10; i++)
                {
                    // With a shift of 25000 the steps are 5000 apart: i from 1 to 10 gives -20000,
                    // -15000 … 0 at i = 5 … up to +25000, so with the first point there are eleven
                    // points from minus to plus the shift.
                    var rateValueN = new IncomeAssetRateValues { RelativeIncome = -deductable + i * deductable / 5 };
                    // Offsets are added to the original incomes each time, not to the previous
                    // step's values.
                    domicile.TaxableValues.TaxableIncomeCanton = canton + rateValueN.RelativeIncome;
                    domicile.TaxableValues.TaxableIncomeFederation = federation + rateValueN.RelativeIncome;

                    // Each step recalculates the whole cloned variant, so the loop runs ten full
                    // calculations.
                    Collection<IncomeTaxPayerResult> taxPayerResults = IACalculator.Calculate(iaVariant).TaxPayerResults;
                    Collection<IncomeDomicileResult> domicileResults = taxPayerResults.Single(tResult => tResult.TaxPayerId == filteredTaxpayer.Id).DomicileResults;
                    domicileResult = domicileResults.Single(dResult => dResult.DomicileId == domicileId);

                    // After the last pass domicileResult holds the result at plus the shift, and
                    // the upper block and maximal rate are taken from it.
                    rateValueN.Rate = domicileResult.IncomeTaxesResult.MarginalTaxRate;
                    graphicData.MarginalTaxRates.RateValues.Add(rateValueN);
                }

                //---upperBlock generating---
                var upperBlock = new IASingleDomicileGraphicBlock
                {
                    AssetTax = domicileResult.AssetTaxesResult.CantonMunicipalityParishTaxTotal,
                    CantonTax = domicileResult.IncomeTaxesResult.CantonTax,
                    FederalTax = domicileResult.IncomeTaxesResult.FederalTax,
                    MunicipalityTax = domicileResult.IncomeTaxesResult.MunicipalityTax,
                    ParishTaxTotal = domicileResult.IncomeTaxesResult.ParishTaxTotal,
                    Percent = Resources.PlusTwentyFivePercent,
                    Title = deductable
                };

                // The axis top is the upper block's total tax, rounded up by RoundToTen: a total
                // of 12345 gives 20000 and an axis step of 4000.
                graphicData.AxisTop = RoundToTen(upperBlock.AssetTax + upperBlock.CantonTax + upperBlock.FederalTax + upperBlock.MunicipalityTax + upperBlock.ParishTaxTotal);
                graphicData.AxisStep = graphicData.AxisTop / 5;
                graphicData.UpperBlock = upperBlock;
                //---upperBlock generating---

                graphicData.MarginalTaxRates.MaximalRate = domicileResult.IncomeTaxesResult.MarginalTaxRate;
            }
        }
        // Holds the current, lower and upper blocks and the rate points only when every input was
        // present.
        return graphicData;
    }

    //Rounds up to a value with a single leading digit for the chart axis
    private static decimal RoundToTen(decimal value)
    {
        // Each pass divides by ten, keeps the whole part plus one, and multiplies back: 124
        // becomes 13, then 2, so the result is 200. Exact values also go up (20 gives 30), and
        // values of 10 or less, including negatives, are returned unchanged.
        if (value > 10)
        {
            return RoundToTen(Math.Floor(value / 10) + 1) * 10;
        }
        return value;
    }

    protected override void PrepareItem(IncomeVariant variant)
    {
        if (variant == null)
            throw new ArgumentNullException("variant");

        // The leading taxpayer's description is replaced by a display name built from family,
        // partnership, the current description and the assigned persons; this description later
        // labels the tree nodes.
        variant.TaxPayerLeading.Description =
            PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership,
                variant.TaxPayerLeading.Description, variant.TaxPayerLeading.AssignedPersons, false);

        // A variant with one taxpayer stops here, so only an existing second taxpayer is renamed.
        if (variant.TaxPayerSecond == null)
            return;
        variant.TaxPayerSecond.Description =
            PersonNameFormatter.GetPartnershipDisplayName(variant.Family, variant.Partnership,
                variant.TaxPayerSecond.Description, variant.TaxPayerSecond.AssignedPersons, false);
    }
}
