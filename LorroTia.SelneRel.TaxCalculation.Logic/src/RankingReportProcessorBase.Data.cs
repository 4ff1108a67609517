using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

/// <summary>
/// The data half of the ranking processors: calculates the ranking from the pre-phase parameters,
/// exports parameter values and result as report data and attaches the chart (bars, or the Swiss
/// map for the heat map graphic type).
/// </summary>
internal abstract partial class RankingReportProcessorBase<TAnnex, T,
    TRankingRowResult, TRankingParameter, TColorPalette, TRankingResult, TExport>
{
    /// <summary>
    /// Returns null after a warning when the ranking parameter or the colour palette is missing or
    /// of another type, so callers must handle a null container.
    /// </summary>
    public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<TAnnex> data)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException("parameter");
        }

        // Only pre-phase custom parameters are read. Values with the same key from other
        // processing steps are ignored.
        var values = parameter.CustomParameters.Where(x => x.ProcessingStep == ReportParameterProcessingStepType.PrePhase).ToList();
        var rankingParameter = values.FirstOrDefault(x => x.ParameterKey == Constants.RANKING_PARAMETER)?.ParameterValue as TRankingParameter;
        var colorPalette = values.FirstOrDefault(x => x.ParameterKey == Constants.PALETTE_PARAMETER)?.ParameterValue as TColorPalette;
        if (rankingParameter == null || colorPalette == null)
        {
            Logger.Warn("missing some parameters");
            return null;
        }

        // A missing or differently typed graphic type falls back to the bar chart. The graphic
        // palette below falls back to Default in the same way.
        var graphicType = values.FirstOrDefault(x => x.ParameterKey == Constants.RANKING_GRAPHIC_TYPE_PARAMETER)?.ParameterValue as RankingGraphicType? ?? RankingGraphicType.BarChart;
        var graphicPalette = values.FirstOrDefault(x => x.ParameterKey == Constants.GRAPHIC_TYPE_COLOR_PALETTE_PARAMETER)?.ParameterValue as RankingGraphicColorPaletteType? ?? RankingGraphicColorPaletteType.Default;

        TRankingResult result = this.CalculateRanking(rankingParameter);
        var exportEntry = new ExportableObjectProcessor(this.ExportModuleName).ProcessHierarchicalObject("ranking", this.GetReportParameterValues(rankingParameter), result, "_1", true, null);
        var container = new ReportDataContainer { ReportData = ReportDataConverter.Instance.Convert(exportEntry) };

        // The report language must be a valid culture name, otherwise the CultureInfo constructor
        // throws.
        Language language = LanguageUtils.GetLanguage(new CultureInfo(parameter.GeneralParameters.Language));
        string svg = graphicType == RankingGraphicType.HeatMap
            ? this.BuildSvgData(rankingParameter, result, language, graphicPalette == RankingGraphicColorPaletteType.Alternative)
            : GraphicsHelper.ConvertGraphicModelToSvgString(this.CreateRankingPlot(parameter, result, language, colorPalette), 880, 500);
        container.GraphicData.Add(new ReportGraphicData { Id = FIRST_GRAPHIC_ID, GraphicsData = svg });

        // The SVG is already attached, so the report is told not to build a graphic from the data.
        // This changes the caller's parameter container.
        parameter.GeneralParameters.PrepareGraphicFromData = false;
        return container;
    }
}
