/*
 * A pair of an integer value and its display text, used as one selectable option.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class ValueDescriptionVm : ViewModelBase
    {
        private string description;
        public ValueDescriptionVm(int value, string description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Changing Value raises no notification, unlike Description.
        /// </summary>
        public int Value { get; set; }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }       
    }
}
