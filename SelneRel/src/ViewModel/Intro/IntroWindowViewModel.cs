/*
 * Runs the intro as a fixed sequence: the quick-settings page followed by twelve image slides,
 * with CurrentPage as the only position. Setting CurrentPage recomputes the next-button text, so
 * the last page shows the finish label. Moving next from the last page raises RequestClose instead
 * of advancing, and whoever subscribes closes the view. OnBeforePageLeave runs on the page being
 * left when stepping forward and from CloseView, but not when stepping back.
 */
namespace LorroTia.SelneRel.ViewModel.Intro
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.Properties;

    /// <summary>Represents a viewmodel for the intro.</summary>
    internal class IntroWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the pages in display order; a page's index in this collection is what both
        /// navigation commands step through.
        /// </summary>
        private Collection<IntroItemViewModelBase> pages;
        /// <summary>
        /// Kept apart from the list so CloseView can save the settings even when another page is
        /// current.
        /// </summary>
        private IntroSettingsItemViewModel quickSettingPage;
        private IntroItemViewModelBase currentPage;
        private string nextItemButtonText;
        private ICommand moveNextCommand;
        private ICommand previousItemCommand;

        /// <summary>Initializes a new instance of the <see cref="IntroWindowViewModel"/> class.</summary>
        public IntroWindowViewModel() => this.Initialize();

        /// <summary>Occurs when on close is requested.</summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Compares references with the final element; Last throws on an empty collection, which
        /// CreatePages never produces.
        /// </summary>
        private bool IsLastPage => this.CurrentPage == this.pages.Last();

        /// <summary>Closes the view.</summary>
        public void CloseView()
        {
            // When the settings page is current, its settings are saved twice: once through
            // OnBeforePageLeave and once directly below.
            this.CurrentPage.OnBeforePageLeave();
            this.quickSettingPage.Save();
        }

        /// <summary> Gets the current page view to show.</summary>
        public IntroItemViewModelBase CurrentPage
        {
            get => this.currentPage;

            private set
            {
                this.currentPage = value;
                // The button text is updated before the change notification, so listeners reacting
                // to CurrentPage already see the matching label.
                this.SetButtonText();
                this.RaisePropertyChanged(() => CurrentPage);
            }
        }

        /// <summary>Gets the text for the next item button.</summary>
        public string NextItemButtonText
        {
            get => this.nextItemButtonText;

            private set
            {
                // Raises the notification only when the text really changes, so stepping between
                // middle pages raises nothing.
                if (this.nextItemButtonText != value)
                {
                    this.nextItemButtonText = value;
                    this.RaisePropertyChanged(() => NextItemButtonText);
                }
            }
        }

        /// <summary> Gets or sets a value indicating whether the intro should be shown on startup.</summary>
        public bool ShowOnStartup
        {
            // The property name and the setting name say opposite things, so the value is
            // inverted in both directions.
            get => !Settings.Default.DoNotShowTutorialAgain;

            set
            {
                Settings.Default.DoNotShowTutorialAgain = !value;
                Settings.Default.Save();
                this.RaisePropertyChanged(() => ShowOnStartup);
            }
        }

        /// <summary>Gets the move next command.</summary>
        public ICommand MoveNextCommand
        {
            // CanExecute only requires a current page, so the button stays enabled on the last
            // page, where executing it closes the intro.
            get =>
                this.moveNextCommand ??
                (this.moveNextCommand = new RelayCommand(param => this.MoveToNextPage(), ce => this.CanMoveToNextPage()));
        }

        /// <summary>Gets the previous item command.</summary>
        public ICommand PreviousItemCommand
        {
            get =>
                this.previousItemCommand ??
                (this.previousItemCommand = new RelayCommand(param => this.PreviousItem(), ce => this.CanMoveToPreviousPage()));
        }

        private void Initialize()
        {
            this.CreatePages();

            // Guards the First call; with no pages CurrentPage stays null and both commands are
            // disabled.
            if (this.pages.Any())
            {
                this.CurrentPage = this.pages.First();
            }
        }

        /// <summary>
        /// The assignment inside the initializer keeps a reference to the settings page while
        /// placing it at index 0.
        /// </summary>
        private void CreatePages() => this.pages = new ObservableCollection<IntroItemViewModelBase>
        {
            (this.quickSettingPage = new IntroSettingsItemViewModel()),
            new IntroImageItemViewModel(Resources.Slide1),
            new IntroImageItemViewModel(Resources.Slide2),
            new IntroImageItemViewModel(Resources.Slide3),
            new IntroImageItemViewModel(Resources.Slide4),
            new IntroImageItemViewModel(Resources.Slide5),
            new IntroImageItemViewModel(Resources.Slide6),
            new IntroImageItemViewModel(Resources.Slide7),
            new IntroImageItemViewModel(Resources.Slide8),
            new IntroImageItemViewModel(Resources.Slide9),
            new IntroImageItemViewModel(Resources.Slide10),
            new IntroImageItemViewModel(Resources.Slide11),
            new IntroImageItemViewModel(Resources.Slide12)
        };

        private void PreviousItem()
        {
            if (this.CanMoveToPreviousPage())
            {
                int index = this.pages.IndexOf(this.CurrentPage);
                if (index > 0)
                {
                    // Stepping back does not call OnBeforePageLeave, so the settings page is not
                    // saved when leaving it backwards.
                    this.CurrentPage = this.pages[index - 1];
                }
            }
        }

        private bool CanMoveToPreviousPage() => this.pages.IndexOf(this.CurrentPage) > 0;

        private void MoveToNextPage()
        {
            if (this.CanMoveToNextPage())
            {
                int index = this.pages.IndexOf(this.CurrentPage);
                // With 13 pages, index 11 advances to page 12, while index 12 (the last page)
                // closes the intro; an index of -1, a current page not in the list, also closes
                // it.
                if (index < 0 || index >= this.pages.Count - 1)
                {
                    this.OnRequestClose();
                    return;
                }

                // The leave hook runs on the old page before CurrentPage changes.
                this.CurrentPage.OnBeforePageLeave();
                this.CurrentPage = this.pages[index + 1];
            }
        }

        private bool CanMoveToNextPage() => this.CurrentPage != null;

        private void OnRequestClose() => this.RequestClose?.Invoke(this, EventArgs.Empty);

        private void SetButtonText() => this.NextItemButtonText = this.IsLastPage ? Resources.ButtonTextIntroFinish : Resources.ButtonTextIntroNextPage;
    }
}
