/*
 * Filter criterion holding a yes/no value that is read and written through the supplied delegates.
 */
using System;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter
{
    public class BooleanFilterCriteriaVm : FilterCriteriaVm<bool>
    {
        public BooleanFilterCriteriaVm(string title, Func<bool> getValue, Action<bool> setValue) : base(title, getValue, setValue)
        {
        }
    }
}
