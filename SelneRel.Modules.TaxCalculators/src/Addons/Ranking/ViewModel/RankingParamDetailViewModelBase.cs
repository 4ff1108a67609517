/*
 * Abstract base for ranking parameter-detail view models; it only keeps the Messenger passed in by
 * the subclass.
 */
using DevExpress.Mvvm;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    public abstract class RankingParamDetailViewModelBase : ViewModelBase
    {
        protected RankingParamDetailViewModelBase(Messenger messenger)
        {
            Messenger = messenger;
        }

        protected Messenger Messenger { get; private set; }
    }
}
