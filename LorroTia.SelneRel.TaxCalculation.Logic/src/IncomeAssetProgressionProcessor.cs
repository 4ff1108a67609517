/*
 * Produces the progression report for income variants. CalculateProgression runs a new
 * ProgressionCalculator on the given parameter. BuildPlotModel merges colours from the report's
 * graphic styles with a default palette and hands the progression result to ProgressionLabels to
 * build an OxyPlot PlotModel. Neither override treats a null result as an error: each logs a
 * warning and returns the null to its caller.
 */
using System;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

using OxyPlot;

internal class IncomeAssetProgressionProcessor : ProgressionReportProcessorBase<IncomeVariant>
{
    private static readonly ILogger logger = LogManager.GetLogger(typeof(IncomeAssetProgressionProcessor));

    /// <summary>
    /// The value is fixed, so every instance reports the same DataProcessorId even though this is
    /// an instance field.
    /// </summary>
    private readonly Guid dataProcessorId = new Guid("{14BB9F60-2CF0-40E5-97D1-57B034A49BA7}");

    public override Guid DataProcessorId => dataProcessorId;

    public override string DataProcessorName => Resources.IAProgressionReportProcessorName;

    /// <summary>
    /// A constant module key that the base class uses for export.
    /// </summary>
    protected override string ExportModuleName => "tw_ia";

    protected override ProgressionResult CalculateProgression(ProgressionParameter progressionParameter)
    {
        logger.Debug("calculate progression for income asset");

        // A new calculator is created on each call, so no calculation state carries over from one
        // report to the next.
        var calculation = new ProgressionCalculator();

        var progression = calculation.Calculate(progressionParameter);

        // A null progression is only logged as a warning and is still returned, so the caller
        // decides how to handle a missing result.
        if (progression == null)
        {
            logger.Warn("calculated progression result for income asset is null");
        }

        return progression;
    }

    protected override PlotModel BuildPlotModel(ReportParameterContainer parameters, ProgressionResult progression, Language language, ProgressionColorPalette defaultColorPalette)
    {
        logger.Debug("calculate progression plot for income asset");

        // The method fills a fresh palette and only reads from defaultColorPalette, so the default
        // palette passed in is never changed here.
        var colorPalette = new ProgressionColorPalette();
        var graphicStyleColors = GraphicStyleColorsReader.GetColorsFromGraphicStyles(parameters);

        // Each of the six colours takes the graphic-style colour when ToColor yields a value and
        // the default otherwise; for example, if only TaxFederal is styled, the other five colours
        // come from defaultColorPalette.
        colorPalette.TaxCanton = graphicStyleColors.TaxCanton.ToColor() ?? defaultColorPalette.TaxCanton;
        colorPalette.TaxFederal = graphicStyleColors.TaxFederal.ToColor() ?? defaultColorPalette.TaxFederal;
        colorPalette.TaxParish = graphicStyleColors.TaxParish.ToColor() ?? defaultColorPalette.TaxParish;
        colorPalette.TaxMunicipality = graphicStyleColors.TaxMunicipality.ToColor() ?? defaultColorPalette.TaxMunicipality;
        colorPalette.MarginalTaxRate = graphicStyleColors.MarginalTaxRate.ToColor() ?? defaultColorPalette.MarginalTaxRate;
        colorPalette.AvarageTaxRate = graphicStyleColors.AvarageTaxRate.ToColor() ?? defaultColorPalette.AvarageTaxRate;

        var progressionPlotCalculation = new ProgressionLabels();

        // The merged palette, the language and the progression result together decide the plot; a
        // null plot is logged and passed on like a null progression.
        var progressionPlot = progressionPlotCalculation.CreatePlotModel(progression, language, colorPalette);

        if (progressionPlot == null)
        {
            logger.Warn("calculated progression plot result for income asset is null");
        }

        return progressionPlot;
    }
}
