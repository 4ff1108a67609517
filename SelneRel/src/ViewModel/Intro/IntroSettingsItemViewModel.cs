/*
 * Builds the entries for the intro's quick-settings page and saves them when the page is left. The
 * three built-in option pages come first in fixed order, followed by every module settings page
 * that supplies a quick-options view, and each entry pairs the page with that view. Save calls
 * Save on each collected page, and the open command shows the full options window as a modal
 * dialog.
 */
namespace LorroTia.SelneRel.ViewModel.Intro
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.SelneRel.ModuleHandler;
    using LorroTia.SelneRel.Views.Options;

    /// <summary>Represents the settings page viewmodel.</summary>
    public class IntroSettingsItemViewModel
        : IntroItemViewModelBase
    {
        /// <summary>Gets a list of option pages that are quick options.</summary>
        public ObservableCollection<QuickSettingsPage> ModuleQuickOptionPages { get; set; } =
            new ObservableCollection<QuickSettingsPage>();

        private ICommand openOptionsCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntroSettingsItemViewModel"/> class.</summary>
        public IntroSettingsItemViewModel()
        {
            // The built-in pages are added without checking their quick view, so a null view here
            // makes the QuickSettingsPage constructor throw ArgumentNullException.
            var generalOptionsPage = new GerneralOptionsPage();
            this.ModuleQuickOptionPages.Add(new QuickSettingsPage(generalOptionsPage, generalOptionsPage.GetQuickOptionsView()));

            var personalizationOptionsPage = new PersonalizationOptionsPage();
            this.ModuleQuickOptionPages.Add(new QuickSettingsPage(personalizationOptionsPage, personalizationOptionsPage.GetQuickOptionsView()));

            var protocolOptionsPage = new ProtocolOptionsPage();
            this.ModuleQuickOptionPages.Add(new QuickSettingsPage(protocolOptionsPage, protocolOptionsPage.GetQuickOptionsView()));

            // Modules are visited in the order the manager returns them; a module with a null page
            // list is skipped, as are null pages and pages with no quick view, so the
            // QuickSettingsPage constructor never gets a null view here.
            foreach (var module in TaxModuleManager.Instance.GetRegisteredModules())
            {
                IEnumerable<IOptionsPage> settingsPages = module.GetSettingsPages();
                if (settingsPages != null)
                {
                    foreach (var page in settingsPages)
                    {
                        var view = page?.GetQuickOptionsView();
                        if (view != null)
                        {
                            QuickSettingsPage moduleQuickOptionsPageItem = new QuickSettingsPage(page, view);
                            this.ModuleQuickOptionPages.Add(moduleQuickOptionsPageItem);
                        }
                    }
                }
            }
        }

        /// <summary>Called before the intro leaves.</summary>
        public override void OnBeforePageLeave()
        {
            base.OnBeforePageLeave();
            // Settings are saved whenever the intro moves forward off this page, not only when the
            // intro finishes.
            this.Save();
        }

        /// <summary>Saves all settings and options.</summary>
        public void Save()
        {
            // Only pages in this collection are saved, so a module page without a quick view is
            // never saved from here.
            this.ModuleQuickOptionPages.ForEach(page => page.OptionsPage.Save());
        }

        /// <summary> Gets a command to open the option page.</summary>
        public ICommand OpenOptionsCommand =>
            this.openOptionsCommand ?? (this.openOptionsCommand = new RelayCommand(param => this.OpenOptionsWindow()));

        private void OpenOptionsWindow()
        {
            Window optionsWindow = new OptionsWindow
            {
                DataContext = new Options.OptionsWindowViewModel(),
                Owner = Application.Current.MainWindow
            };

            // ShowDialog blocks until the options window closes; setting Owner keeps it on top of
            // the main window.
            optionsWindow.ShowDialog();
        }
    }
}
