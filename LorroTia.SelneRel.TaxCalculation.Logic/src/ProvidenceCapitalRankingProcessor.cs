/*
 * Supplies the providence capital hooks of RankingReportProcessorBase. The ranking is computed by
 * ProvidenceCapitalLogic and copied into a new result whose step results are ordered by total tax.
 * The plot uses colours read from the report's graphic styles, falling back colour by colour to
 * the default palette. Export parameter values come from a fresh calculation of the variant, and
 * reference municipality and tax year are delegated to ProvidenceCapitalLogic.
 */
using System;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using OxyPlot;

internal class ProvidenceCapitalRankingProcessor :
    RankingReportProcessorBase<
        ProvidenceCapitalVariant, ProvidenceCapitalVariantResult,
        ProvidenceCapitalRankingRowResult, ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingColorPalette,
        ProvidenceCapitalRankingResult, ProvidenceCapitalRankingPlot>
{
    private static readonly ILogger Log = LogManager.GetLogger(typeof(ProvidenceCapitalRankingProcessor));

    /// <summary>
    /// Fixed identifier returned by DataProcessorId, identical for every instance.
    /// </summary>
    private readonly Guid _dataProcessorId = new Guid("{6F088D54-B452-485B-8766-9B18BD526288}");

    public override Guid DataProcessorId => _dataProcessorId;

    public override string DataProcessorName => Resources.PrCRankingReportProcessorName;

    protected override string ExportModuleName => "tw_prc";

    protected override ProvidenceCapitalRankingResult CalculateRanking(ProvidenceCapitalRankingParameter rankingParameter)
    {
        Log.Debug("calculate ranking for providence capital");

        if (rankingParameter == null) throw new ArgumentNullException(nameof(rankingParameter));

        var result = ProvidenceCapitalLogic.CalculateRanking(rankingParameter);
        // Only the summary fields are copied in the initializer; step results are added separately
        // after sorting.
        var rankingResult = new ProvidenceCapitalRankingResult
        {
            RateDefiningFederal = result.RateDefiningFederal,
            RateDefiningCanton = result.RateDefiningCanton,
            TotalPaymentsLeading = result.TotalPaymentsLeading,
            TotalPaymentsSecond = result.TotalPaymentsSecond,
            AgeLeading = result.AgeLeading,
            AgeSecond = result.AgeSecond,
            GenderLeading = result.GenderLeading,
            GenderSecond = result.GenderSecond,
            IsAgeAndGenderRelevant = result.IsAgeAndGenderRelevant
        };

        // Step results are ordered by total tax before they are appended, so the ranking result
        // holds them in ranked order.
        var sortedResult = RankingHelper.OrderByTotalTax(result.StepResults);
        rankingResult.StepResults.AddRange(sortedResult);

        return rankingResult;
    }

    protected override PlotModel CreateRankingPlot(
        ReportParameterContainer reportParameters,
        RankingResult<ProvidenceCapitalRankingRowResult> result,
        Language selectedCulture,
        ProvidenceCapitalRankingColorPalette defaultPalette)
    {
        Log.Debug("calculate ranking plot for providence capital");

        // A new palette is built on each call, so the default palette passed in is never modified.
        var pclrp = new ProvidenceCapitalRankingColorPalette();
        var graphicsStyleColors = GraphicStyleColorsReader.GetColorsFromGraphicStyles(reportParameters);
        // When ToColor yields null, ?? takes the default colour. Each of the four colours falls
        // back on its own, so styles that set only TaxFederal keep the default canton,
        // municipality and parish colours.
        pclrp.TaxCanton = graphicsStyleColors.TaxCanton.ToColor() ?? defaultPalette.TaxCanton;
        pclrp.TaxFederal = graphicsStyleColors.TaxFederal.ToColor() ?? defaultPalette.TaxFederal;
        pclrp.TaxMunicipality = graphicsStyleColors.TaxMunicipality.ToColor() ?? defaultPalette.TaxMunicipality;
        pclrp.TaxParish = graphicsStyleColors.TaxParish.ToColor() ?? defaultPalette.TaxParish;

        // Checked only after the palette is built, so graphic styles are read even when the
        // exception follows.
        if (result == null) throw new ArgumentNullException(nameof(result));
        if (pclrp == null) throw new ArgumentNullException("palette");

        // The as cast passes null instead of throwing when result is a RankingResult of another
        // concrete type.
        var plotResult = ProvidenceCapitalLogic.CreateRankingPlot(
            result as ProvidenceCapitalRankingResult, selectedCulture, pclrp);

        // A null plot is only logged and is still returned to the caller.
        if (plotResult == null)
        {
            Log.Warn("calculated plot result for providence capital is null");
        }

        return plotResult;
    }

    protected override RankingReportParameterValues GetReportParameterValues(
        ProvidenceCapitalRankingParameter parameter)
    {
        Log.Debug("get the export values of parameter for providence capital ranking protocol");

        if (parameter == null) throw new ArgumentNullException(nameof(parameter));

        // The variant is calculated again here, separately from the ranking, to supply the
        // partnership, taxpayer and domicile results that the parameter values read.
        var result = ProvidenceCapitalCalculator.Calculate(parameter.Variant);

        return new PrCRankingReportParameterValues(parameter, result);
    }

    /// <summary>
    /// Passed straight to ProvidenceCapitalLogic, with no null check on parameter, unlike the other
    /// overrides.
    /// </summary>
    protected override ReferenceCantonMunicipality GetReferenceMunicipality(
        ProvidenceCapitalRankingParameter parameter)
    {
        return ProvidenceCapitalLogic.GetReferenceMunicipality(parameter);
    }

    protected override int GetRankingYear(ProvidenceCapitalRankingParameter parameter)
    {
        return ProvidenceCapitalLogic.GetTaxYear(parameter);
    }
}
