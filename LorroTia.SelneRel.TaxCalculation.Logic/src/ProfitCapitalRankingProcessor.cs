/*
 * Supplies the profit and capital parts of a ranking report, while the shared report workflow
 * lives in the base class. It computes a ranking and orders its step rows by total tax. It builds
 * a plot whose colors come from the report's graphic styles, falling back to a given palette. It
 * also supplies export parameter values, the reference municipality and the tax year. The
 * overrides delegate their calculations to PCLogic or PCCalculator, and three of them reject a
 * null argument and log at debug level on entry.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using OxyPlot;
using LorroTia.SelneRel.Reporting.Graphics;

internal class
    ProfitCapitalRankingProcessor : RankingReportProcessorBase<ProfitCapitalVariant, ProfitCapitalVariantResult,
        PCRankingRowResult,
        PCRankingParameter, PCRankingColorPalette, PCRankingResult, PCRankingPlotBuilder>
{
    #region build-in

    /// <summary>
    /// One static logger is shared by all instances and tagged with this processor's type.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProfitCapitalRankingProcessor));

    /// <summary>
    /// Fixed identifier returned by DataProcessorId, so every instance reports the same id.
    /// </summary>
    private readonly Guid _id = new Guid("{77854179-6B71-44DE-AB05-0339629DC42F}");
    
    #endregion

    #region properties

    /// <inheritdoc />
    public override Guid DataProcessorId => _id;

    /// <inheritdoc />
    public override string DataProcessorName => Resources.PCRankingReportProcessorName;

    /// <inheritdoc />
    protected override string ExportModuleName => "tw_ig";

    #endregion

    #region methods

    #region abstract methods

    /// <inheritdoc />
    protected override PCRankingResult CalculateRanking(PCRankingParameter rankingParameter)
    {
        Logger.Debug(@"calculate ranking for profit capital");
        // Null is rejected before anything is handed to PCLogic.
        if (rankingParameter == null)
        {
            throw new ArgumentNullException(nameof(rankingParameter));
        }

        var rankingResult = PCLogic.CalculateRanking(rankingParameter);
        // Only the four capital and profit totals are copied here. Step rows are added after
        // sorting, so the result holds them in total-tax order rather than in the order PCLogic
        // returned them.
        var result = new PCRankingResult
        {
            CapitalBeforeTaxes = rankingResult.CapitalBeforeTaxes,
            CapitalAfterTaxes = rankingResult.CapitalAfterTaxes,
            ProfitBeforeTaxes = rankingResult.ProfitBeforeTaxes,
            ProfitAfterTaxes = rankingResult.ProfitAfterTaxes
        };

        var sortedRows = RankingHelper.OrderByTotalTax(rankingResult.StepResults);

        // The sorted rows are appended to the StepResults collection that the new result object
        // already holds.
        result.StepResults.AddRange(sortedRows);

        return result;
    }


    /// <inheritdoc />
    protected override PlotModel CreateRankingPlot(ReportParameterContainer parameter, RankingResult<PCRankingRowResult> result, Language language, PCRankingColorPalette palette)
    {
        Logger.Debug(@"calculate ranking plot for profit capital");
        if (result == null)
        {
            throw new ArgumentNullException(nameof(result));
        }

        // This is checked up front because every color below may fall back to this palette.
        if (palette == null)
        {
            throw new ArgumentNullException(nameof(palette));
        }

        // A fresh palette is filled instead of changing the one passed in. A graphic-style color
        // wins whenever ToColor yields a value, and a null falls back to the matching palette
        // color. For example, with no canton style color, TaxCanton comes from the palette.
        var rankingPalette = new PCRankingColorPalette();
        var graphicColors = GraphicStyleColorsReader.GetColorsFromGraphicStyles(parameter);
        rankingPalette.TaxCanton = graphicColors.TaxCanton.ToColor() ?? palette.TaxCanton;
        rankingPalette.TaxFederal = graphicColors.TaxFederal.ToColor() ?? palette.TaxFederal;
        rankingPalette.TaxMunicipality = graphicColors.TaxMunicipality.ToColor() ?? palette.TaxMunicipality;
        rankingPalette.TaxParish = graphicColors.TaxParish.ToColor() ?? palette.TaxParish;

        // The base-typed result is converted with as, which yields null for any type other than
        // PCRankingResult.
        var plotModel = PCLogic.CreateRankingPlot(result as PCRankingResult, language, rankingPalette);

        // A null plot is only logged and is still returned to the caller.
        if (plotModel == null)
        {
            Logger.Warn(@"calculated plot result for profit capital is null");
        }

        return plotModel;
    }

    /// <inheritdoc />
    protected override RankingReportParameterValues GetReportParameterValues(PCRankingParameter parameter)
    {
        Logger.Debug(@"get exporting parameter values for ranking report of profit capital calculator");

        if (parameter == null)
        {
            throw new ArgumentNullException(nameof(parameter));
        }

        // The parameter's variant is calculated so that the export values carry its full
        // calculation result alongside the ranking parameter.
        var calculationResult = PCCalculator.Calculate(parameter.Variant);

        return new PCRankingReportParameterValue(parameter, calculationResult);
    }

    /// <inheritdoc />
    protected override ReferenceCantonMunicipality GetReferenceMunicipality(PCRankingParameter parameter)
    {
        return PCLogic.GetReferenceMunicipality(parameter);
    }


    /// <inheritdoc />
    protected override int GetRankingYear(PCRankingParameter parameter)
    {
        // The ranking year is the tax year that PCLogic derives from the parameter.
        return PCLogic.GetTaxYear(parameter);
    }

    #endregion

    #endregion
}
