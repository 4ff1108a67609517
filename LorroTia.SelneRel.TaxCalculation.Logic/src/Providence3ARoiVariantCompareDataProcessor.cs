/*
 * Processes report variants for comparing ROI variants. It offers the variants for selection as
 * description/id pairs, maps a selected parameter value back to a variant by integer id, and gets
 * results from Providence3ARoiCalculator. BuildReportDataContainer calculates the main variant and
 * each comparing variant. It writes all of their results into the report data XML through
 * RoiProtocolDocumentCreator and renders one combined SVG plot through RoiPlotBuilder. It then
 * clears PrepareGraphicFromData on the report parameters. The per-variant graphic block and
 * difference overrides return null and zero.
 */
using LorroTia.EvriVia.Logging;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.Providence3aRoi;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.BusinessObjects;

internal class Providence3ARoiVariantCompareDataProcessor
    : ReportVariantProcessor<Providence3ARoiVariant, Providence3ARoiVariantResult, BasicGraphicBlockData>
{
    private const string SingleVariantGraphicId = "1";
    private static readonly ILogger _log = LogManager.GetLogger(typeof(Providence3ARoiVariantCompareDataProcessor));
    /// <summary>
    /// Fixed identifier returned by DataProcessorId, the same for every instance of this processor.
    /// </summary>
    private readonly Guid _dataProcessorId = new Guid("{85D16634-CBFB-4385-964A-019587E3E7A4}");

    #region - Constructors -

    public Providence3ARoiVariantCompareDataProcessor(
        ProcessorDataSource<WrappedBusinessObject<Providence3ARoiVariant>, VariantResultWrapper<Providence3ARoiVariantResult>> dependecies)
        : base(dependecies)
    {
        //Nothing here
    }

    /// <summary>
    /// Internal parameterless constructor that gives the base class the RoiReportKind singleton
    /// instead of a dependency source.
    /// </summary>
    internal Providence3ARoiVariantCompareDataProcessor() : base(RoiReportKind.Instance)
    {
        //Nothing here
    }

    #endregion

    #region - Public/Protected Members -


    public override Guid DataProcessorId
    {
        get { return _dataProcessorId; }
    }

    public override string DataProcessorName
    {
        get { return "Providence3ARoiSingleVariantDataProcessor"; }
    }

    /// <summary>
    /// Each variant becomes a pair with its Description as the display text and its Id as the
    /// value. TryGetVariant later matches on that Id, so the two methods must agree on using Id.
    /// </summary>
    protected override IList<KeyValuePair<string, object>> GetObjectForReportParameter(
        IList<Providence3ARoiVariant> variants)
    {
        _log.DebugFormat(
            "Get list of key value pairs for variant selection",
            Array.Empty<object>());
        return variants.Select
            (
                entry => new KeyValuePair<string, object>(entry.Description, entry.Id)
            ).ToList();
    }

    /// <summary>
    /// Parses the parameter value as an integer and looks for the variant with that Id. A null
    /// parameter throws. An unparsable value or a missing match returns false with result set to
    /// null.
    /// </summary>
    protected override bool TryGetVariant(
        IList<Providence3ARoiVariant> variants, CustomReportParameterValue parameter,
        out Providence3ARoiVariant result)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        _log.DebugFormat(
            "Get variant related to parameter value",
            Array.Empty<object>());
        result = null;
        int value;
        if (TryGetInt(parameter.ParameterValue, out value))
            result = variants.SingleOrDefault(entry => entry.Id == value);
        return result != null;
    }

    /// <summary>
    /// Each call computes a fresh result from the calculator, and this processor keeps no cache.
    /// </summary>
    protected override Providence3ARoiVariantResult CreateResultData(Providence3ARoiVariant variant)
    {
        return Providence3ARoiCalculator.Calculate(variant);
    }

    protected override void ResetVariant(Providence3ARoiVariant variant)
    {
        //Nothing to do here
    }

    protected override ReportDataContainer BuildReportDataContainer(
        Providence3ARoiVariant mainVariant, IList<Providence3ARoiVariant> comparingVariants,
        GeneralReportParameters reportParameters)
    {
        if (mainVariant == null)
            throw new ArgumentNullException("mainVariant");
        if (comparingVariants == null)
            throw new ArgumentNullException("comparingVariants");
        ReportDataContainer reportDataContainer = new ReportDataContainer();
        Providence3ARoiVariantResult result = Providence3ARoiCalculator.Calculate(mainVariant);
        Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> variantResultDictionary =
            new Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult>();
        // Dictionary.Add throws on a duplicate key. A comparing variant equal to the main variant,
        // or listed twice, therefore makes this method fail.
        variantResultDictionary.Add(mainVariant, result);
        foreach (Providence3ARoiVariant comparingVariant in comparingVariants)
        {
            Providence3ARoiVariantResult comparingResult = Providence3ARoiCalculator.Calculate(comparingVariant);
            variantResultDictionary.Add(comparingVariant, comparingResult);
        }

        reportDataContainer.ReportData = SerializeData(variantResultDictionary);
        // reportParameters.Language must be a culture name the CultureInfo constructor accepts, or
        // it throws.
        Language language =
            LanguageUtils.GetLanguage(new CultureInfo(reportParameters.Language));
        RoiPlotBuilder plotBuilder = new RoiPlotBuilder();
        // A single graphic with id "1" shows all variants together, not one graphic per variant.
        reportDataContainer.GraphicData.Add(new ReportGraphicData()
        {
            Id = "1",
            GraphicsData =
                ProduceGraphic(plotBuilder, variantResultDictionary, language, reportParameters)
        });
        // The SVG has already been supplied in GraphicData. The caller's parameters object keeps
        // this false after the method returns.
        reportParameters.PrepareGraphicFromData = false;

        return reportDataContainer;
    }

    /// <summary>
    /// Builds the plot model from every variant result and converts it to an SVG string sized 600
    /// by 300.
    /// </summary>
    private string ProduceGraphic(RoiPlotBuilder plotBuilder,
        Dictionary<Providence3ARoiVariant,
            Providence3ARoiVariantResult> variantResultDictionary,
        Language language,
        GeneralReportParameters parameters)
    {
        return
            GraphicsHelper.ConvertGraphicModelToSvgString(plotBuilder.BuildPlotModel(variantResultDictionary,
                language, parameters), 600, 300);
    }

    /// <summary>
    /// Serializes every variant result with the processor's CurrentReportDefinition and
    /// CurrentParameters, unlike the single-variant creator, which takes one variant.
    /// </summary>
    private string SerializeData(Dictionary<Providence3ARoiVariant,
        Providence3ARoiVariantResult> variantResultDictionary)
    {
        return new RoiProtocolDocumentCreator(variantResultDictionary,
            CurrentReportDefinition, CurrentParameters).CreateXmlString();
    }

    /// <summary>
    /// The combined SVG from BuildReportDataContainer takes the place of per-variant graphic
    /// blocks, so none is created here.
    /// </summary>
    protected override BasicGraphicBlockData CreateGraphicBlock(Providence3ARoiVariant variant,
        Providence3ARoiVariantResult variantResults)
    {
        return null;
    }

    /// <summary>
    /// Returns zero for every pair of results, so no difference is reported between the main and a
    /// comparing variant.
    /// </summary>
    protected override decimal CalculateDifference(Providence3ARoiVariantResult mainVariant,
        Providence3ARoiVariantResult comparingVariant)
    {
        return Decimal.Zero;
    }

    #endregion
}
