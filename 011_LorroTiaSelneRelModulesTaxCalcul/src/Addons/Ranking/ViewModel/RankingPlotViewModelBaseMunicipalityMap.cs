using System.Linq;
using System.Windows;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using ResourceGraphics = LorroTia.SelneRel.Modules.TaxCalculators.Properties.Resources;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    /// <summary>
    /// A ranking plot with a map of the ranked municipalities of the tax year: each municipality is
    /// compared against the reference municipality (the domicile's), and its tooltip is the
    /// calculator's tooltip view over the two rows.
    /// </summary>
    public abstract class RankingPlotViewModelBaseMunicipalityMap<TRankingParameter, TRankingResult, TRankingRowResult, TToolTipViewModel, TToolTip>
        : RankingPlotViewModelBase<TRankingParameter, TRankingResult, TRankingRowResult>
        where TRankingParameter : RankingParameter
        where TRankingResult : RankingResult<TRankingRowResult>
        where TRankingRowResult : RankingRowResult
        where TToolTipViewModel : RankingMapToolTipViewModel<TRankingParameter, TRankingResult, TRankingRowResult>, new()
        where TToolTip : FrameworkElement, new()
    {
        public int TaxYear { get; private set; }

        public ReferenceCantonMunicipality ReferenceMunicipality { get; private set; }

        public string LabelLessTaxes => ResourceGraphics.MapLabelLessTaxes;

        public string LabelMoreTaxes => ResourceGraphics.MapLabelMoreTaxes;

        public string LabelTaxes => ResourceGraphics.MapLabelTaxes;

        protected abstract int GetTaxYear(TRankingParameter parameter);

        protected abstract ReferenceCantonMunicipality GetReferenceMunicipality(TRankingParameter parameter);

        public override void RefreshPlot(TRankingParameter parameter, TRankingResult result)
        {
            TaxYear = GetTaxYear(parameter);
            ReferenceMunicipality = GetReferenceMunicipality(parameter);
            base.RefreshPlot(parameter, result);
            RaisePropertyChanged(() => TaxYear);
            RaisePropertyChanged(() => ReferenceMunicipality);
        }

        /// <summary>
        /// The ranked row of a municipality (by its BFS number), or null when it is not ranked.
        /// </summary>
        public TRankingRowResult GetRowResult(int bfs)
        {
            return Result?.StepResults.FirstOrDefault(row => row.Bfs == bfs);
        }

        /// <summary>
        /// The tooltip of a ranked municipality, or null when it is not ranked.
        /// </summary>
        public FrameworkElement GetToolTip(int bfs)
        {
            var rowResult = GetRowResult(bfs);
            if (rowResult == null)
                return null;

            var viewModel = new TToolTipViewModel();
            viewModel.SetDataPreventPropertyChanged(Parameter, Result, rowResult, GetReferenceRowResult());
            return new TToolTip { DataContext = viewModel };
        }

        private TRankingRowResult GetReferenceRowResult()
        {
            if (Result == null || ReferenceMunicipality == null)
                return null;

            return Result.StepResults.FirstOrDefault(row => row.CantonType == ReferenceMunicipality.Canton
                                                            && row.Municipality == ReferenceMunicipality.Municipality);
        }
    }
}
