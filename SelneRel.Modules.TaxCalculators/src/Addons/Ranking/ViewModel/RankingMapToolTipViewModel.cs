/*
 * Abstract base for ranking map tooltip view models, typed by the parameter, result and row-result
 * classes of one ranking. It supplies three fixed colour brushes and requires subclasses to accept
 * a parameter, a result, a row result and a reference row result through
 * SetDataPreventPropertyChanged.
 */
using System.Windows;
using System.Windows.Media;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using ResourceGraphics = LorroTia.SelneRel.Modules.TaxCalculators.Properties.Resources;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    public abstract class RankingMapToolTipViewModel<TRankingParameter, TRankingResult, TRowResult> : ViewModelBase
        where TRankingParameter : RankingParameter
        where TRankingResult : RankingResult<TRowResult>
        where TRowResult : RankingRowResult
    {
        /// <summary>
        /// Each getter returns the shared predefined brush from Brushes rather than creating a new
        /// instance.
        /// </summary>
        protected Brush LessTaxColorBrush
        {
            get { return Brushes.LimeGreen; }
        }

        protected Brush MoreTaxColorBrush
        {
            get { return Brushes.OrangeRed; }
        }

        protected Brush NeutralTaxColorBrush
        {
            get { return Brushes.Black; }
        }

        public abstract void SetDataPreventPropertyChanged(TRankingParameter parameter, TRankingResult result, TRowResult rowResult, TRowResult referenceRowResult);
    }
}
