/*
 * Wraps a single Enterprise in an EnterpriseViewModel and exposes it through the Enterprises
 * collection for binding.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel
{
    public class LegalBodyManagerViewModel : ViewModelBase
    {
        public ObservableCollection<EnterpriseViewModel> Enterprises { get; } = new ObservableCollection<EnterpriseViewModel>();

        public LegalBodyManagerViewModel([NotNull] Enterprise enterprise)
        {
            if (enterprise == null)
            {
                throw new ArgumentNullException(nameof(enterprise));
            }

            // The collection gets exactly one entry, here, and a null enterprise is rejected
            // before any view model is created.
            Enterprises.Add(new EnterpriseViewModel(enterprise));
        }
    }
}
