/*
 * Wraps a parish name for list controls: DisplayMember shows the name, and ValueMember returns the
 * view model itself as the selected value.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;

using System;

namespace LorroTia.SelneRel.Modules.TaxCalculators.ViewModel {
    public class ParishViewModel : ViewModelBase {
        public ParishViewModel(String parishName) {
            ParishName = parishName;
        }

        public String ParishName { get; private set; }

        public String DisplayMember {
            get { return ParishName; }
        }

        public ParishViewModel ValueMember {
            get { return this; }
        }
    }
}
