/*
 * Plugs inheritance and gift tax into the shared ranking report processor by overriding its
 * per-type steps. CalculateRanking delegates to IGLogic and copies the inherited amount and the
 * step results, sorted by total tax, into a new result. CreateRankingPlot builds a colour palette
 * from the report's graphic styles, falling back to the default palette one colour at a time, then
 * lets IGLogic draw the plot. GetReportParameterValues calculates the single variant again with
 * IGCalculator and wraps it for export. The class keeps no changing state beyond its static logger
 * and fixed identifier.
 */
using System;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting;
using OxyPlot;
using IGLogic = LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.IGLogic;
using IGRankingReportParameterValue = LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting.IGRankingReportParameterValue;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

/// <summary>
/// The type arguments tie the shared ranking processor to the inheritance gift variant, result,
/// row, parameter, palette and plot builder types, so the overrides below work on those concrete
/// types.
/// </summary>
internal class IGRankingProcessor : RankingReportProcessorBase<InheritanceGiftVariant, InheritanceGiftVariantResult, IGRankingRowResult, IGRankingParameter, IGRankingColorPalette, IGRankingResult, InheritanceGiftRankingPlotBuilder>
{ 
    /// <summary>
    /// The instance logger.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(IGRankingProcessor));

    /// <summary>
    /// The data processor id.
    /// </summary>
    private readonly Guid dataProcessorId = new Guid("{0699B0C3-5EA7-4708-93CD-CFBED6619E57}");

    /// <summary>
    /// Id of this data processor
    /// </summary>
    public override Guid DataProcessorId => dataProcessorId;

    /// <summary>
    /// Name of this data processor
    /// </summary>
    public override string DataProcessorName => LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources.IGRankingReportProcessorName;

    /// <summary>
    /// Gets the name of the export module.
    /// </summary>
    protected override string ExportModuleName => "tw_ig";

    /// <summary>
    /// Calculates the results.
    /// </summary>
    /// <param name="rankingParameter">The ranking parameter.</param>
    protected override IGRankingResult CalculateRanking(IGRankingParameter rankingParameter)
    {
        Logger.Debug("calculate ranking for inheritance gift");
        if (rankingParameter == null)
        {
            throw new ArgumentNullException(nameof(rankingParameter));
        }

        // The ranking from IGLogic is not returned directly; only its inherited amount and step
        // results are carried into a new IGRankingResult.
        var rankingResult = IGLogic.CalculateRanking(rankingParameter);

        var result = new IGRankingResult { InheritedAmount = rankingResult.InheritedAmount };
        
        // Steps are sorted by total tax before they are added, so the rows come out in ranking
        // order rather than in the order IGLogic returned them.
        var list = rankingResult.StepResults.OrderByTotalTax();
        result.StepResults.AddRange(list);

        return result;
    }

    /// <summary>
    /// Calculates the ranking plot.
    /// </summary>
    /// <param name="parameters">The parameter.</param>
    /// <param name="result">The result.</param>
    /// <param name="language">The language.</param>
    /// <param name="defaultColorPalette">The color palette.</param>
    protected override PlotModel CreateRankingPlot(
        ReportParameterContainer parameters,
        RankingResult<IGRankingRowResult> result,
        Language language,
        IGRankingColorPalette defaultColorPalette)
    {
        Logger.Debug("calculate ranking plot for inheritance gift");

        // A new palette is filled one colour at a time, so a graphic style replaces only the
        // colours it defines.
        var palette = new IGRankingColorPalette();

        // Reads the colours set in the report's graphic styles from the parameter container.
        var colorPalette = GraphicStyleColorsReader.GetColorsFromGraphicStyles(parameters);

        // A null ToColor result falls back to the same entry of the default palette; for example,
        // if the styles define only the canton inheritance tax colour, every other entry keeps its
        // default.
        palette.InheritanceTaxCanton = colorPalette.InheritanceTaxCanton.ToColor() ?? defaultColorPalette.InheritanceTaxCanton;
        palette.InheritancTaxMunicipality = colorPalette.InheritancTaxMunicipality.ToColor() ?? defaultColorPalette.InheritancTaxMunicipality;

        // Succession tax has only a canton colour, so no municipality entry is set for it.
        palette.SuccessionTaxCanton = colorPalette.SuccessionTaxCanton.ToColor() ?? defaultColorPalette.SuccessionTaxCanton;

        palette.TransferTaxCanton = colorPalette.TransferTaxCanton.ToColor() ?? defaultColorPalette.TransferTaxCanton;
        palette.TransferTaxMunicipality = colorPalette.TransferTaxMunicipality.ToColor() ?? defaultColorPalette.TransferTaxMunicipality;

        if (result == null)
        {
            throw new ArgumentNullException(nameof(result));
        }

        if (palette == null)
        {
            throw new ArgumentNullException(nameof(palette));
        }

        // The as cast yields null for any RankingResult that is not an IGRankingResult, and that
        // null is what IGLogic then receives.
        var plotResult = IGLogic.CreateRankingPlot(result as IGRankingResult, language, palette);

        // A null plot is only logged as a warning and is still returned, so callers must handle a
        // missing plot.
        if (plotResult == null)
        {
            Logger.Warn("calculated plot result for inheritance gift is null");
        }

        return plotResult;
    }

    /// <summary>
    /// Gets the values for the report.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    protected override RankingReportParameterValues GetReportParameterValues(IGRankingParameter parameter)
    {
        Logger.Debug("get exporting parameter values for ranking report of income asset calculator");
        if (parameter == null)
        {
            throw new ArgumentNullException(nameof(parameter));
        }

        // The variant is calculated here separately from the ranking, because the parameter value
        // object looks up this variant's taxpayer and domicile results.
        var variantResult = IGCalculator.Calculate(parameter.Variant);
        
        // The constructor throws if either argument is null, and it leaves the canton, beneficiary
        // and descriptions unset when no domicile result matches parameter.DomicileId.
        return new IGRankingReportParameterValue(parameter, variantResult);
    }

    /// <summary>
    /// Gets the reference municipality.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    protected override ReferenceCantonMunicipality GetReferenceMunicipality(IGRankingParameter parameter)
    {
        // The reference municipality comes from IGLogic, the same logic that calculates the
        // ranking.
        return IGLogic.GetReferenceMunicipality(parameter);
    }

    /// <summary>
    /// Gets the ranking year.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    protected override int GetRankingYear(IGRankingParameter parameter)
    {
        // The ranking year is the tax year that IGLogic derives from the parameter.
        return IGLogic.GetTaxYear(parameter);
    }
}
