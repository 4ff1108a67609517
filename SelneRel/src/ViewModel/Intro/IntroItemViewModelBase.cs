namespace LorroTia.SelneRel.ViewModel.Intro
{
    using LorroTia.EvriVia.WpfControls.ViewModel;

    /// <summary>Base class for all viewmodels of Items in the intro.</summary>
    public class IntroItemViewModelBase
        : ViewModelBase
    {
        /// <summary>Called before the intro leaves.</summary>
        public virtual void OnBeforePageLeave()
        {
        }
    }
}
