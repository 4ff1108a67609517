using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.Controls.SwissMapControl;
using LorroTia.SelneRel.Controls.SwissMapControl.DataModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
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

        /// <summary>
        /// The map of the tax year, its ranked municipalities coloured against the reference one.
        /// </summary>
        public SwissMapData MapData { get; private set; }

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
            MapData = BuildMapData();
            RaisePropertyChanged(() => TaxYear);
            RaisePropertyChanged(() => ReferenceMunicipality);
            RaisePropertyChanged(() => MapData);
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

        /// <summary>
        /// Colours the ranked municipalities as the reports' map does; the municipality layer shows
        /// each one's tooltip, built from GetToolTip when it first opens.
        /// </summary>
        private SwissMapData BuildMapData()
        {
            var mapData = SwissMapController.Instance.BuildMapDataStructure(TaxYear);
            var rows = Result?.StepResults;
            if (rows == null || rows.Count == 0)
                return mapData;

            var referenceBfs = GetReferenceRowResult()?.Bfs ?? 0;
            var (minTax, maxTax, _, referenceTax) = rows.GetMinMaxDeltaTaxValue(referenceBfs);
            SwissMapController.Instance.SetMapColorGradients(mapData, new HashSet<IMapFeature>(), minTax, maxTax, referenceTax,
                referenceBfs, rows.Select(row => Tuple.Create(row.Bfs, row.TotalTax)).ToList());

            foreach (var row in rows)
            {
                var municipality = mapData.Municipalities.GetByBfs(row.Bfs);
                if (municipality != null)
                    municipality.FeatureStyle.ToolTip = new Lazy<FrameworkElement>(() => GetToolTip(municipality.Bfs));
            }

            // The map sets the hovered municipality's tooltip as this control's data context.
            var toolTipControl = new ContentControl();
            toolTipControl.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Lazy<FrameworkElement>.Value)));
            mapData.Municipalities.ToolTipControl = toolTipControl;
            return mapData;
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
