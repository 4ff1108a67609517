/*
 * Common base for side-bar list entries, both video rows and category header rows; IsEnabled
 * starts true.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.ViewModel.SideBar
{
    public class VideoBaseItemViewModel:ViewModelBase
    {
        public bool IsEnabled { get; set; }

        public VideoBaseItemViewModel()
        {
            IsEnabled = true;
        }
    }
}
