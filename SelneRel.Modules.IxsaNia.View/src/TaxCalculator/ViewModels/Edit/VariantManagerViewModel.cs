using System.Collections.ObjectModel;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Edit
{
    /// <summary>
    /// Edit mode of the providence capital payments: holds the variants whose persons' payments are edited.
    /// </summary>
    internal class VariantManagerViewModel : ViewModelBase
    {
        public VariantManagerViewModel(VariantViewModel variant)
        {
            Variants = new ObservableCollection<VariantCapitalPaymentsViewModel> { new VariantCapitalPaymentsViewModel(variant) };
        }

        public ObservableCollection<VariantCapitalPaymentsViewModel> Variants { get; }
    }
}
