/*
 * Represents one selectable canton row in the ranking filter: a fixed canton value and display
 * name, plus a tick flag and an enabled flag. Canton and Name are set only in the constructor.
 * Both flags raise a property change only when their value actually changes, so assigning the same
 * value again produces no notification.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects;

    public class RankingCantonViewModel : ViewModelBase
    {
        #region Fields

        private bool isChecked;

        private bool isEnabled;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The enabled flag is written through its field, so construction raises no change
        /// notification; IsChecked starts false.
        /// </summary>
        public RankingCantonViewModel(string cantonName, CantonType canton, bool isEnabled)
        {
            this.Canton = canton;
            this.isEnabled = isEnabled;
            this.Name = cantonName;
        }

        #endregion

        #region Public Properties

        public CantonType Canton { get; }

        public string Name { get; }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // An equal value returns early, so assigning the current value notifies no one.
                if (this.isChecked == value)
                {
                    return;
                }

                this.isChecked = value;

                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                if (this.isEnabled == value)
                {
                    return;
                }

                this.isEnabled = value;

                this.RaisePropertyChanged(() => this.IsEnabled);
            }
        }

        #endregion
    }
}
