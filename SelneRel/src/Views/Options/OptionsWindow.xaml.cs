using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;
using LorroTia.SelneRel.ViewModel.Options;

using System.Windows.Input;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Interaction logic for OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : TaxWindow.TaxWindow
    {
        #region Commands

        /// <summary>
        /// Created on first read of the matching command property and reused after, so a binding
        /// always gets the same instance.
        /// </summary>
        private RelayCommand cmd_closeWindowCommand;
        private RelayCommand cmd_saveSettingsCommand;

        /// <summary>
        /// A command for closing the window. You, know... ... to close it. :)
        /// </summary>
        public ICommand CloseWindowCommand
        {
            get
            {
                if(cmd_closeWindowCommand == null)
                {
                    cmd_closeWindowCommand = new RelayCommand(param =>
                    {
                        // Closes without saving; nothing entered in the window is kept through
                        // this path.
                        this.Close();
                    });
                }

                return cmd_closeWindowCommand;
            }
        }

        /// <summary>
        /// Command for saving the OptionsWindows settings, before the close.
        /// </summary>
        public ICommand SaveSetttingsCommand
        {
            get
            {
                if(cmd_saveSettingsCommand == null)
                {
                    // The command is named with three t's; XAML bindings must use that spelling or
                    // they fail silently.
                    cmd_saveSettingsCommand = new RelayCommand(param =>
                    {
                        SaveSettings();
                    });
                }

                return cmd_saveSettingsCommand;
            }
        }

        /// <summary>
        /// The Link to the ViewModel to make the following code blocks readable.
        /// </summary>
        private OptionsWindowViewModel ViewModel
        {
            // Cast throws if the DataContext is null's replacement of another type; it must be an
            // OptionsWindowViewModel before saving.
            get { return (OptionsWindowViewModel)this.DataContext; }
        }

        #endregion
        public OptionsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards the save call to the ViewModel and closes the window.
        /// </summary>
        private void SaveSettings()
        {
            // Saving runs before Close so the view model still has its bound values; if it throws,
            // the window stays open.
            ViewModel.SaveSettings();
            this.Close();
        }
    }
}
