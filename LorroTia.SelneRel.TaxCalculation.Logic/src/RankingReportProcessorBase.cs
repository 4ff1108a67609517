/*
 * Base for ranking reports, generic over the row, result, parameter, colour palette and plot
 * builder types. Parameter preparation fills the graphic type choices and, when the graphic type
 * parameter is present, the colour palette choices, each with a localized label paired with its
 * enum value. BuildSvgData finds the reference municipality's row in the ranking's step results
 * and hands its Bfs number to a new TExport builder, which produces the map SVG. Subclasses
 * provide the identity, the calculation, the plot, the reference municipality, the year and the
 * report parameter values.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

internal abstract partial class RankingReportProcessorBase<TAnnex, T,
    TRankingRowResult, TRankingParameter, TColorPalette, TRankingResult, TExport> : LorroTia.SelneRel.ReportingInterfaces.Logic.IReportDataProcessor<IList<TAnnex>>, IReportDataProcessorDescriptor
    where TRankingRowResult : RankingRowResult
    where TRankingParameter : RankingParameter
    where TColorPalette : class
    where TRankingResult : RankingResult<TRankingRowResult>
    where TExport : RankingPlotBuilder<TRankingRowResult, TRankingResult, TColorPalette>, new()
{
    private const string FIRST_GRAPHIC_ID = "1";

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(RankingReportProcessorBase<TAnnex, T, TRankingRowResult, TRankingParameter, TColorPalette, TRankingResult, TExport>));

    /// <summary>
    /// These localizers supply the display labels for the enum values offered in
    /// PrepareReportParameter.
    /// </summary>
    private readonly RankingGraphicTypeLocalizer rankingGraphicTypeLocalizer = new RankingGraphicTypeLocalizer();

    private readonly RankingGraphicColorPaletteTypeLocalizer rankingGraphicColorPaletteTypeLocalizer = new RankingGraphicColorPaletteTypeLocalizer();

    public abstract Guid DataProcessorId { get; }

    public abstract string DataProcessorName { get; }

    protected abstract string ExportModuleName { get; }

    protected abstract TRankingResult CalculateRanking(TRankingParameter rankingParameter);

    protected abstract PlotModel CreateRankingPlot(ReportParameterContainer reportParameter, RankingResult<TRankingRowResult> result, Language language, TColorPalette colorPalette);

    protected abstract ReferenceCantonMunicipality GetReferenceMunicipality(TRankingParameter rankingParameter);

    protected abstract int GetRankingYear(TRankingParameter rankingParameter);

    protected abstract RankingReportParameterValues GetReportParameterValues(TRankingParameter rankingParameter);

    public IList<string> GetValidModulePreparedParameterKeys()
    {
        // There are four keys: the ranking parameter, the colour palette and the two graphic type
        // choices.
        return new List<string> { "RankingParameter", "ColorPalette", "GraphicTypeColorPalette", "GraphicTypeParameter" };
    }

    /// <summary>
    /// Both arguments must be non-null, although the list is only checked. The exception for a null
    /// list names the argument "data".
    /// </summary>
    public void PrepareReportParameter(ReportDefinition reportDefinition, IList<TAnnex> additionalReportParameter)
    {
        if (reportDefinition == null)
        {
            throw new ArgumentNullException("reportDefinition");
        }

        if (additionalReportParameter == null)
        {
            throw new ArgumentNullException("data");
        }

        ReportParameterDefinitionCollection reportParameter = reportDefinition.ReportParameter;

        // The list is materialised once and used for both key lookups. SingleOrDefault throws if
        // two definitions share a key.
        var dynamicParameters = reportParameter.Where(x => x.PreparingType == ReportParameterPreparingType.WithoutContent).ToList();
        var customGraphicTypeParameter = dynamicParameters.SingleOrDefault(x => x.ParameterKey == "GraphicTypeParameter");
        // The colour palette options are filled only inside this branch, so without a graphic type
        // parameter neither list receives entries.
        if (customGraphicTypeParameter != null)
        {
            // Each entry pairs the localized label, used as the key, with the enum value the
            // report later receives.
            customGraphicTypeParameter.AvailableListObjects.Add(new KeyValuePair<string, object>(rankingGraphicTypeLocalizer.GetLocalizedString(RankingGraphicType.BarChart), RankingGraphicType.BarChart));
            customGraphicTypeParameter.AvailableListObjects.Add(new KeyValuePair<string, object>(rankingGraphicTypeLocalizer.GetLocalizedString(RankingGraphicType.HeatMap), RankingGraphicType.HeatMap));

            var customColorPaletteParameter = dynamicParameters.SingleOrDefault(x => x.ParameterKey == "GraphicTypeColorPalette");
            if (customColorPaletteParameter != null)
            {
                // The Alternative entry is built first but is added after Default.
                KeyValuePair<string, object> trafficLightVariant = new KeyValuePair<string, object>(rankingGraphicColorPaletteTypeLocalizer.GetLocalizedString(RankingGraphicColorPaletteType.Alternative), RankingGraphicColorPaletteType.Alternative);                    

                // Default is listed before Alternative.
                customColorPaletteParameter.AvailableListObjects.Add(new KeyValuePair<string, object>(rankingGraphicColorPaletteTypeLocalizer.GetLocalizedString(RankingGraphicColorPaletteType.Default), RankingGraphicColorPaletteType.Default));
                customColorPaletteParameter.AvailableListObjects.Add(trafficLightVariant);
            }
        }
    }

    /// <summary>
    /// This overload takes a single definition and is empty here.
    /// </summary>
    protected virtual void PrepareReportParameter(CustomReportParameterDefinition customReportParameterDefinition)
    {
    }
            
    /// <summary>
    /// Resolves the reference municipality and the year through the subclass, finds the reference
    /// row's Bfs number, and passes the cantons, that number, the result and the language to a
    /// freshly created TExport.
    /// </summary>
    private string BuildSvgData(TRankingParameter rankingParameter, TRankingResult rankingResult, Language language, bool prepareGraphic)
    {
        var generator = new TExport();
        var reference = GetReferenceMunicipality(rankingParameter);

        // The ranking year is passed to the builder as its step count argument.
        var stepCount = GetRankingYear(rankingParameter);
        
        // The canton must match exactly, while the municipality is compared ignoring case, so
        // "Bern" matches "BERN". SingleOrDefault throws if several rows match.
        var referenceResult = rankingResult.StepResults.SingleOrDefault(x => x.CantonType == reference.Canton && string.Equals(x.Municipality, reference.Municipality, StringComparison.InvariantCultureIgnoreCase));            
        int? referenceBfs = referenceResult?.Bfs;

        // Without a matching row, referenceBfs is null. The method then throws instead of building
        // a map with no reference.
        if (referenceBfs == null)
        {
            throw new InvalidOperationException($"bfs for municipality {reference.Municipality} and canton {reference.Canton} not found.");
        }

        // A null parameter or null Cantons falls back to an empty collection.
        var cantons = ((RankingParameter)rankingParameter)?.Cantons ?? new Collection<CantonType>();

        // Value cannot throw here because the null case has already thrown above.
        return generator.BuildMapSvg(cantons, referenceBfs.Value, rankingResult, language, stepCount, prepareGraphic);
    }
}
