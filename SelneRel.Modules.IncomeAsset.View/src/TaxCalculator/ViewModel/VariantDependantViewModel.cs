/*
 * Base for view models that hold a VariantViewModel, with a public way to raise change
 * notifications for a named property group.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class VariantDependantViewModel : ViewModelBasePropertyChangedGroup
    {
        public VariantDependantViewModel(VariantViewModel variantViewModel)
        {
            VariantViewModel = variantViewModel;
        }

        public VariantViewModel VariantViewModel { get; protected set; }

        /// <summary>
        /// Passes the group name on to the base class's RaisePropertyChangedForGroup.
        /// </summary>
        public void RaisePropertyChangedGroup(string groupName)
        {
            RaisePropertyChangedForGroup(groupName);
        }
    }
}
