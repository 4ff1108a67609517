/*
 * Filter criteria view models keep only a title and a getter/setter pair; Value reads the
 * underlying state on every access, and each set forwards to it and then raises PropertyChanged.
 */
using System;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter
{
    public class FilterCriteriaVm<T> : FilterCriteriaVmBase
    {
        private readonly Func<T> getValue;
        private readonly Action<T> setValue;

        protected FilterCriteriaVm(string title, Func<T> getValue, Action<T> setValue) : base(title)
        {
            this.getValue = getValue;
            this.setValue = setValue;
        }

        public T Value
        {
            get => getValue();
            set
            {
                setValue(value);
                // Raised even when the value is unchanged, since no comparison is made.
                RaisePropertyChanged(nameof(Value));
            }
        }
    }

    public class FilterCriteriaVmBase : LorroTia.EvriVia.WpfControls.ViewModel.ViewModelBase
    {
        public FilterCriteriaVmBase(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
    }
}
