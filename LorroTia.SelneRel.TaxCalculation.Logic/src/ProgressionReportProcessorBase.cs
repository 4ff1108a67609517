/*
 * Builds the data container for a progression report from its pre-phase custom parameters. The
 * progression parameter and the colour palette are read from those parameters, and a subclass
 * computes the result. The result is exported into a hierarchical entry and converted into report
 * data. A plot built by the subclass is rendered to SVG and added as the container's graphic.
 * Subclasses supply the identity, the export module name, the calculation and the plot.
 * PrepareReportParameter only passes each definition prepared without content to a virtual hook,
 * which does nothing here.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

internal abstract class ProgressionReportProcessorBase<TAnnex> : LorroTia.SelneRel.ReportingInterfaces.Logic.IReportDataProcessor<IList<TAnnex>>, IReportDataProcessorDescriptor
{
    /// <summary>
    /// Passed to the export processor as the reference value for the hierarchical "progression"
    /// entry.
    /// </summary>
    private const string UNKNOWN_REFERENCE_VALUE = "_1";

    /// <summary>
    /// Id of the single graphic that BuildDataContainer adds to the container.
    /// </summary>
    private const string FIRST_GRAPHIC_ID = "1";

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProgressionReportProcessorBase<TAnnex>));

    public abstract Guid DataProcessorId { get; }

    public abstract string DataProcessorName { get; }

    protected abstract string ExportModuleName { get; }

    protected abstract ProgressionResult CalculateProgression(ProgressionParameter progressionParameter);

    protected abstract PlotModel BuildPlotModel(ReportParameterContainer reportParameter, ProgressionResult result, Language language, ProgressionColorPalette colorPalette);

    public IList<string> GetValidModulePreparedParameterKeys()
    {
        Logger.Debug("get valid module parameters");

        // These are the same two keys that BuildDataContainer looks up among the pre-phase custom
        // parameters.
        return new List<string> { "ProgressionParameter", "ColorPalette" };
    }

    /// <summary>
    /// Returns null, after logging a warning, when either pre-phase parameter is absent. The
    /// additionalParameter list is never read.
    /// </summary>
    public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<TAnnex> additionalParameter)
    {
        if (parameter == null)
        {
            throw new ArgumentNullException("parameter");
        }

        Logger.Debug("Build report data container");

        // Only PrePhase values count. If a key appears twice, FirstOrDefault takes the first
        // occurrence.
        var reportParameterValues = parameter.CustomParameters.Where(x => x.ProcessingStep == ReportParameterProcessingStepType.PrePhase).ToList();
        CustomReportParameterValue progressionParameter = reportParameterValues.FirstOrDefault(x => x.ParameterKey == "ProgressionParameter");
        CustomReportParameterValue colorPaletteParameter = reportParameterValues.FirstOrDefault(x => x.ParameterKey == "ColorPalette");

        ReportDataContainer container = null;

        if (progressionParameter != null && colorPaletteParameter != null)
        {
            // The as casts give null for a value of another type, and that null is passed on
            // unchanged to the calculation, the export and the plot builder.
            var annex = progressionParameter.ParameterValue as ProgressionParameter;

            ProgressionResult result = this.CalculateProgression(annex);
            var colorPalette = colorPaletteParameter.ParameterValue as ProgressionColorPalette;

            HierarchicalExportEntry exportEntry = new ExportableObjectProcessor(this.ExportModuleName).ProcessHierarchicalObject("progression", annex, result, UNKNOWN_REFERENCE_VALUE, true, null);

            container = new ReportDataContainer { ReportData = ReportDataConverter.Instance.Convert(exportEntry) };

            // The culture comes from the general parameters' language name, and new CultureInfo
            // throws for a name it does not know.
            Language language = LanguageUtils.GetLanguage(new CultureInfo(parameter.GeneralParameters.Language));

            Logger.DebugFormat("Build plot with language {0}, derived from {1}", new object[] { language, parameter.GeneralParameters.Language });

            PlotModel model = this.BuildPlotModel(parameter, result, language, colorPalette);

            // The plot is rendered into an SVG string at 880 by 500 and stored under the fixed
            // graphic id.
            container.GraphicData.Add(new ReportGraphicData
            {
                Id = FIRST_GRAPHIC_ID,
                GraphicsData = GraphicsHelper.ConvertGraphicModelToSvgString(model, 880, 500)
            });

            // The flag is changed on the caller's parameter object, so it stays false after this
            // method returns.
            parameter.GeneralParameters.PrepareGraphicFromData = false;
        }
        else
        {
            Logger.Warn("missing some parameters");
        }

        return container;
    }

    public void PrepareReportParameter(ReportDefinition reportDefinition, IList<TAnnex> additionalReportParameter)
    {
        if (reportDefinition == null)
        {
            throw new ArgumentNullException("reportDefinition");
        }

        // Only definitions marked WithoutContent reach the hook. The foreach casts each one to
        // CustomReportParameterDefinition, so an element of another type throws
        // InvalidCastException.
        var costumReportParameterDefinitions = reportDefinition.ReportParameter.Where(x => x.PreparingType == ReportParameterPreparingType.WithoutContent);
        foreach (CustomReportParameterDefinition customReportParameterDefinition in costumReportParameterDefinitions)
        {
            this.OnPrepareCustomParameter(customReportParameterDefinition);
        }
    }

    /// <summary>
    /// Hook for subclasses, called once per matching definition; it is empty here.
    /// </summary>
    protected virtual void OnPrepareCustomParameter(CustomReportParameterDefinition customReportParameterDefinition)
    {
    }
}
