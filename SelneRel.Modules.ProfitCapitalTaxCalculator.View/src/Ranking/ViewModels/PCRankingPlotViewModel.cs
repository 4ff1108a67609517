/*
 * Supplies the profit/capital specifics to the shared municipality-map ranking plot base: the
 * overrides delegate to PCLogic for the tax year, the reference municipality and the plot itself,
 * and the title comes from the resources. Each plot is built with one color palette that is
 * created on first use and then reused.
 */
using OxyPlot;
using SelneRel.Modules.Utilities.Ranking;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using Resources = LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties.Resources;
using DefaultPlotColors = SelneRel.Modules.Utilities.Ranking.DefaultPlotColors;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties.Resources;

  public class PCRankingPlotViewModel : RankingPlotViewModelBaseMunicipalityMap<PCRankingParameter, PCRankingResult, PCRankingRowResult, PCMapToolTipViewModel, PCMapToolTip>
  {
    /// <summary>
    /// Stays null until ColorPalette is first read.
    /// </summary>
    private PCRankingColorPalette colorPalette;

    protected override int GetTaxYear(PCRankingParameter parameter)
    {
      return PCLogic.GetTaxYear(parameter);
    }

    protected override PlotModel GetPlot(PCRankingResult result, Language language)
    {
      return PCLogic.CreateRankingPlot(result, language, this.ColorPalette);
    }

    protected override string GetPlotTitle()
    {
      return Resources.RankingPlotTitle;
    }

    protected override global::LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking.ReferenceCantonMunicipality GetReferenceMunicipality(PCRankingParameter parameter)
    {
      return PCLogic.GetReferenceMunicipality(parameter);
    }

    /// <summary>
    /// Built on first read from the default colors for the federal, canton, municipality and parish
    /// tax parts; later reads return the same instance, so changes made to it affect every later
    /// plot.
    /// </summary>
    public PCRankingColorPalette ColorPalette
    {
      get
      {
        if (this.colorPalette == null)
          this.colorPalette = new PCRankingColorPalette()
          {
            TaxFederal = DefaultPlotColors.TaxFederal,
            TaxCanton = DefaultPlotColors.Canton,
            TaxMunicipality = DefaultPlotColors.MunicipalityDark,
            TaxParish = DefaultPlotColors.Parish
          };
        return this.colorPalette;
      }
    }
  }
}
