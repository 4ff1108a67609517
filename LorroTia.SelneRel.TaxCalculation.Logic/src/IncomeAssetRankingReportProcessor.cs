/*
 * Connects the income-asset calculator to a generic ranking report base class. The base class
 * supplies the flow, and this class fills in the income-asset steps. It computes the ranking
 * through IALogic, sorts the rows by total tax and builds the chart with a palette merged from the
 * report's graphic styles. For export, it recalculates the single variant to produce the report
 * parameter values. Every member is stateless apart from the fixed processor id, so the overrides
 * can run in any order.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using OxyPlot;

internal class IncomeAssetRankingReportProcessor
: RankingReportProcessorBase<IncomeVariant, IncomeVariantResult, IARankingRowResult, IARankingParameter, IARankingColorPalette, IARankingResult, RankingSeriesBuilder>
{
    private static readonly ILogger _Logger = LogManager.GetLogger(typeof (IncomeAssetRankingReportProcessor));
    /// <summary>
    /// This fixed identifier is returned as DataProcessorId, so changing it gives the processor a
    /// different identity wherever that id is used.
    /// </summary>
    private readonly Guid _dataProcessorId = new Guid("{32FE882F-7689-468E-82E2-5EFB216DB5B6}");

    public override Guid DataProcessorId
    {
        get { return _dataProcessorId; }
    }

    public override string DataProcessorName
    {
        get { return Resources.IARankingReportProcessorName; }
    }

    protected override string ExportModuleName
    {
        get { return "tw_ia"; }
    }

    /// <summary>
    /// A null result from IALogic does not propagate: it is logged as a warning and an empty
    /// IARankingResult is returned instead.
    /// </summary>
    protected override IARankingResult CalculateRanking(IARankingParameter rankingParameter)
    {
        IARankingResult rankingResult;

        _Logger.Debug("calculate ranking for income asset");

        if (rankingParameter == null)
            throw new ArgumentNullException("rankingParameter");

        rankingResult = IALogic.CalculateRanking(rankingParameter);
        var result = new IARankingResult();

        if (rankingResult != null)
        {
            IEnumerable<IARankingRowResult> ordered;

            // note: default ordering
            ordered = rankingResult.StepResults.OrderByTotalTax();

            // Only the ordered step rows are copied into the fresh result. No other data from the
            // IALogic result is carried over.
            result.StepResults.AddRange(ordered);
        }
        else
            _Logger.Warn("calculate ranking result for income asset is null");

        return result;
    }

    protected override PlotModel CreateRankingPlot(ReportParameterContainer graphicStyles, RankingResult<IARankingRowResult> result, Language language, IARankingColorPalette rankingPalette)
    {
        PlotModel model;

        _Logger.Debug("calculate ranking plot for income asset");

        // Each of the four tax colors comes from the graphic styles when ToColor yields a value,
        // and otherwise from the palette passed in. For example, if the styles define only a
        // canton color, TaxCanton comes from the styles and the federal, municipality and parish
        // colors come from rankingPalette.
        var defaultPalette = new IARankingColorPalette();
        var reader = GraphicStyleColorsReader.GetColorsFromGraphicStyles(graphicStyles);

        defaultPalette.TaxCanton = (reader.TaxCanton.ToColor() ?? rankingPalette.TaxCanton);
        defaultPalette.TaxFederal = (reader.TaxFederal.ToColor() ?? rankingPalette.TaxFederal);
        defaultPalette.TaxMunicipality = (reader.TaxMunicipality.ToColor() ?? rankingPalette.TaxMunicipality);
        defaultPalette.TaxParish = (reader.TaxParish.ToColor() ?? rankingPalette.TaxParish);

        if (result == null)
            throw new ArgumentNullException("result");

        if (defaultPalette == null)
            throw new ArgumentNullException("palette");

        // Because of the `as` cast, IALogic receives null whenever result is a RankingResult that
        // is not an IARankingResult.
        model = IALogic.CreateRankingPlot(result as IARankingResult, language, defaultPalette);

        if (model == null)
            _Logger.Warn("calculated plot result for income asset is null");

        return model;
    }

    protected override RankingReportParameterValues GetReportParameterValues(IARankingParameter parameter)
    {
        _Logger.Debug("get exporting parameter values for ranking report of income asset calculator");

        if (parameter == null)
            throw new ArgumentNullException("parameter");

        // note: had to do the calculation again cause not clear how to make this with ranking flow
        IncomeVariantResult calculationResult = IACalculator.Calculate(parameter.Variant);

        return new IARankingReportParameterValues(parameter, calculationResult);
    }

    /// <summary>
    /// Choosing the reference municipality is delegated entirely to IALogic, with no checks in this
    /// class.
    /// </summary>
    protected override ReferenceCantonMunicipality GetReferenceMunicipality(IARankingParameter parameter)
    {
        return IALogic.GetReferenceMunicipality(parameter);
    }

    /// <summary>
    /// Liefert die Steuerperiode
    /// </summary>
    /// <param name="parameter">Analyseparameter</param>
    /// <returns>Steuerperiode</returns>
    protected override int GetRankingYear(IARankingParameter parameter)
    {
        return IALogic.GetTaxYear(parameter);
    }
}
