namespace LorroTia.SelneRel.ViewModel.Intro
{
    using System;

    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.ModuleHandler;

    /// <summary>Represents the quick settings pages.</summary>
    public class QuickSettingsPage
        : ViewModelBase
    {
        private const string DEFAULT_MATERIAL_DESIGN_ICON_KIND = "Settings";

        /// <summary>Initializes a new instance of the <see cref="QuickSettingsPage"/> class.</summary>
        /// <param name="optionsPage">The options page.</param>
        /// <param name="view">The view.</param>
        public QuickSettingsPage(IOptionsPage optionsPage, object view)
        {
            // Title and MaterialDesignIconKind dereference OptionsPage, so a null page is refused
            // here rather than failing later in a binding.
            if (optionsPage == null)
            {
                throw new ArgumentNullException(nameof(optionsPage));
            }

            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            this.OptionsPage = optionsPage;
            this.View = view;
        }

        /// <summary> Gets or sets the view of the option page.</summary>
        public object View { get; set; }

        /// <summary>Gets or sets the options page.</summary>
        public IOptionsPage OptionsPage { get; set; }

        /// <summary>Gets the option page title.</summary>
        public string Title => this.OptionsPage.MenuTitle;

        /// <summary>Gets the material design icon kind.</summary>
        public string MaterialDesignIconKind =>
            !string.IsNullOrWhiteSpace(this.OptionsPage.MaterialDesignIconKind) ? this.OptionsPage.MaterialDesignIconKind : DEFAULT_MATERIAL_DESIGN_ICON_KIND;
    }
}
