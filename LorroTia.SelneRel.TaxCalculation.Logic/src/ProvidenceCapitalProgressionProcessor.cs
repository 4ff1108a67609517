using System;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Dataprocessor for Progression Reports
/// </summary>
class ProvidenceCapitalProgressionProcessor : ProgressionReportProcessorBase<ProvidenceCapitalVariant>
{
    /// <summary>
    /// Internally used to hold the DataProcessorId.
    /// </summary>
    private readonly Guid _dataProcessorId = new Guid("{9FBC371D-0C57-49AE-8BB4-5FA3B9AB4B34}");

    /// <summary>
    /// Gets the unique id which identifies this DataProcessor.
    /// </summary>
    /// <value>The id.</value>
    public override Guid DataProcessorId { get { return _dataProcessorId; } }

    /// <summary>
    /// Gets the name used to sort the data processor (as IList).
    /// </summary>
    /// <value>The name.</value>
    public override string DataProcessorName { get { return Resources.PrCProgressionReportProcessorName; } }

    /// <summary>
    /// the name of the export module
    /// </summary>
    protected override string ExportModuleName
    {
        // Module key under which this processor's exports are registered.
        get { return "tw_prc"; }
    }

    private static readonly ILogger _Logger = LogManager.GetLogger(typeof(ProvidenceCapitalProgressionProcessor));

    /// <summary>
    /// Calculates the specified progression.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <returns>The result.</returns>
    protected override ProgressionResult CalculateProgression(ProgressionParameter parameter)
    {
        _Logger.Debug("calculate progression for providence capital");
        var calculator = new ProvidenceCapitalProgression();
        var result = calculator.Calculate(parameter);
        // A null result is only logged and still returned, so the base class must cope with a
        // missing progression.
        if (result == null)
        {
            _Logger.Warn("calculatated progression result for providence capital is null");
        }
        return result;
    }

    /// <summary>
    /// calculates the plot
    /// </summary>
    /// <param name="parameterContainer">the parameter container for report calculation</param>
    /// <param name="progression">the progression result</param>
    /// <param name="language">the language</param>
    /// <param name="colorPalette">the color palette for graphic</param>
    /// <returns>the plot</returns>
    protected override OxyPlot.PlotModel BuildPlotModel(
        ReportParameterContainer parameterContainer,
        ProgressionResult progression,
        Language language,
        ProgressionColorPalette colorPalette)
    {
        _Logger.Debug("calculate progression plot for providence capital");
        // A fresh palette is built so the caller's colorPalette stays unchanged while serving as
        // the fallback.
        var providenceColorPalette = new ProgressionColorPalette();
        var graphicStyleColorPalette = GraphicStyleColorsReader.GetColorsFromGraphicStyles(parameterContainer);
        // Each colour from the report's graphic styles wins when it converts to a colour; when
        // ToColor yields null, the colour passed in is used instead, one colour at a time.
        providenceColorPalette.TaxCanton =
            graphicStyleColorPalette.TaxCanton.ToColor() ?? colorPalette.TaxCanton;
        providenceColorPalette.TaxFederal =
            graphicStyleColorPalette.TaxFederal.ToColor() ?? colorPalette.TaxFederal;
        providenceColorPalette.TaxMunicipality =
            graphicStyleColorPalette.TaxMunicipality.ToColor() ?? colorPalette.TaxMunicipality;
        providenceColorPalette.TaxParish =
            graphicStyleColorPalette.TaxParish.ToColor() ?? colorPalette.TaxParish;
        providenceColorPalette.AvarageTaxRate =
            graphicStyleColorPalette.AvarageTaxRate.ToColor() ?? colorPalette.AvarageTaxRate;
        providenceColorPalette.MarginalTaxRate =
            graphicStyleColorPalette.MarginalTaxRate.ToColor() ?? colorPalette.MarginalTaxRate;
        var plotBuilder = new ProvidenceCapitalProgressionPlot();
        var result = plotBuilder.CreatePlotModel(progression, language, providenceColorPalette);
        if (result == null)
        {
            // A missing plot is logged at debug level only and returned as null to the caller.
            _Logger.Debug("calculated progression plot result providence capital is null");
        }
        return result;
    }
}
