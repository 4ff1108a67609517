/*
 * Represents one selectable side-bar tab: a fixed category type plus a header text and a selection
 * flag, both raising change notifications. The side bar keeps IsSelected exclusive across its tabs
 * whenever its selected category changes.
 */
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.ViewModel.SideBar
{
    public class VideoCategoryViewModel:ViewModelBase
    {

        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return this.isSelected;

            }
            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }

        }

        /// <summary>
        /// Set once in the constructor; the side bar compares it with the webinar type to choose
        /// the webinar-only view.
        /// </summary>
        public VideoCategoryType VideoCategory { get; }

        private string _categoryHeaderText;

        public string CategoryHeaderText
        {
            get
            {
                return this._categoryHeaderText;
            }
            set
            {
                this._categoryHeaderText = value;
                this.RaisePropertyChanged("CategoryHeaderText");
            }
        }

        public VideoCategoryViewModel(VideoCategoryType category, string categoryHeaderText)
        {
            this.VideoCategory = category;
            this.CategoryHeaderText = categoryHeaderText;
            this.IsSelected = false;
        }


    }
}
