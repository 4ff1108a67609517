/*
 * Integer filter criterion that also exposes the list of selectable values; the chosen value
 * itself lives behind the delegates.
 */
using System;
using System.Collections.Generic;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter
{
    public class IntegerSelectionFilterCriteriaVm : FilterCriteriaVm<int>
    {
        public IList<int> Values { get; }

        public IntegerSelectionFilterCriteriaVm(string title, Func<int> getValue, Action<int> setValue, IList<int> values) : base(title, getValue, setValue)
        {
            Values = values;
        }
    }
}
