/*
 * Groups links under a category name with an active flag; the observable collection starts empty,
 * so bound views see links added to it later.
 */
using System.Collections.ObjectModel;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    public class LinkCategoryVm : ViewModelBase
    {
        public LinkCategoryVm()
        {
            Links = new ObservableCollection<LinkVm>();
        }

        public ObservableCollection<LinkVm> Links { get; set; }
        public string CategoryName { get; set; }
        public bool IsActive { get; set; }
    }
}
