/*
 * Pairs an IncomeTaxPayer with a ready-made description text so the taxpayer can be offered as a
 * selectable item.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Items
{
    public class TaxpayerItemViewModel : ViewModelBase
    {
        public TaxpayerItemViewModel(IncomeTaxPayer incomeTaxPayer, string personLeadingDescription)
        {
            this.TaxPayer = incomeTaxPayer;
            this.Description = personLeadingDescription;
        }

        public string Description { get; private set; }

        public IncomeTaxPayer TaxPayer { get; private set; }
    }
}
