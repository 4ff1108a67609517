using System.Threading;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using OxyPlot;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    /// <summary>
    /// The ranking's chart: redrawn by the calculator's plot logic for every new result, in the
    /// language of the user interface.
    /// </summary>
    public abstract class RankingPlotViewModelBase<TRankingParameter, TRankingResult, TRankingRowResult> : ViewModelBase
        where TRankingParameter : RankingParameter
        where TRankingResult : RankingResult<TRankingRowResult>
        where TRankingRowResult : RankingRowResult
    {
        private PlotModel plotModel;

        public PlotModel PlotModel
        {
            get => plotModel;
            private set
            {
                plotModel = value;
                RaisePropertyChanged(() => PlotModel);
            }
        }

        public string PlotTitle => GetPlotTitle();

        protected TRankingParameter Parameter { get; private set; }

        protected TRankingResult Result { get; private set; }

        protected abstract PlotModel GetPlot(TRankingResult result, Language language);

        protected abstract string GetPlotTitle();

        public virtual void RefreshPlot(TRankingParameter parameter, TRankingResult result)
        {
            // Parameter and Result are set before GetPlot, so GetPlot and GetPlotTitle can read
            // the new values. PlotTitle is raised afterwards for the same reason.
            Parameter = parameter;
            Result = result;
            // The language is taken from the UI culture when the refresh runs. A later culture
            // change shows only after the next refresh.
            PlotModel = GetPlot(result, LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture));
            RaisePropertyChanged(() => PlotTitle);
        }
    }
}
