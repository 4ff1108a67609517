/*
 * Modal dialog that shows an update's change log and asks whether to apply it. AskDoUpdate copies
 * the updater's state into dependency properties, shows the window, writes the auto-update
 * checkbox back when allowed, and returns true only when the apply command closed it with
 * DialogResult true. The property names are taken from lambdas so the registered names stay equal
 * to the CLR property names that XAML binds to.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;
using Five.Services.Knowledge.Core.Model;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace LorroTia.SelneRel.Views
{
    /// <summary>
    /// Interaction logic for ApplyUpdatesAskWindow.xaml
    /// </summary>
    public partial class ApplyUpdatesAskWindow : TaxWindow.TaxWindow
    {
        #region Fields (1) 

        /// <summary>
        /// Each registration takes its name from the matching CLR property through PropertyHelper,
        /// so renaming the property keeps bindings working; defaults are null or false.
        /// </summary>
        public static readonly DependencyProperty ChangeLogHtmlProperty = DependencyProperty.Register(PropertyHelper<ApplyUpdatesAskWindow>.GetPropertyName(p => p.ChangeLogHtml), typeof(string), typeof(ApplyUpdatesAskWindow), new PropertyMetadata(default(string)));
        public static readonly DependencyProperty CheckForUpdatesProperty = DependencyProperty.Register(PropertyHelper<ApplyUpdatesAskWindow>.GetPropertyName(p => p.CheckForUpdates), typeof(bool), typeof(ApplyUpdatesAskWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty CanModifiyCheckForUpdatesProperty = DependencyProperty.Register(PropertyHelper<ApplyUpdatesAskWindow>.GetPropertyName(p => p.CanModifiyCheckForUpdates), typeof(bool), typeof(ApplyUpdatesAskWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty CurrentVersionProperty = DependencyProperty.Register(PropertyHelper<ApplyUpdatesAskWindow>.GetPropertyName(p => p.CurrentVersion), typeof(System.Version), typeof(ApplyUpdatesAskWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty UpdateVersionProperty = DependencyProperty.Register(PropertyHelper<ApplyUpdatesAskWindow>.GetPropertyName(p => p.UpdateVersion), typeof(System.Version), typeof(ApplyUpdatesAskWindow), new PropertyMetadata(null));

        /// <summary>
        /// Created lazily on first read and then cached, so bindings always receive the same
        /// command instances.
        /// </summary>
        private ICommand _applyUpdateCommand;
        private ICommand _cancelUpdateCommand;

        #endregion Fields 
        #region Constructors (1) 

        public ApplyUpdatesAskWindow() 
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (1) 

        public static bool AskDoUpdate(Window owner, global::SelneRel.Updater.IUpdater updater)
        {
            // Checked before any window is created.
            if (updater == null)
                throw new System.ArgumentNullException(nameof(updater));
            var updateChangedLog = updater.UpdateChangeLogHtml;
            var w = new ApplyUpdatesAskWindow()
            {
                Owner = owner,
                ChangeLogHtml = updateChangedLog,
                CheckForUpdates = updater.IsAutoUpdateEnabled,
                CanModifiyCheckForUpdates = updater.CanChangeAutoUpdateEnableState,
                CurrentVersion = updater.CurrentVersion,
                UpdateVersion = updater.UpdateVersion
            };
            // Focus, activation and Topmost are set before ShowDialog to push the dialog in front
            // of other windows.
            w.Focus();
            w.Activate();
            w.Topmost = true;
            // Blocks until ApplyUpdate or CancelUpdate closes the window, or it is closed some
            // other way.
            bool? result = w.ShowDialog();
            // The checkbox state is written back whatever the answer was, but only if the updater
            // allows the change.
            if (updater.CanChangeAutoUpdateEnableState)
            {
                updater.IsAutoUpdateEnabled = w.CheckForUpdates;
            }
            // A null result, e.g. from closing the window without either command, counts as no.
            return result.HasValue && result.Value;
        }

        // Properties (5) 
        public string ChangeLogHtml
        {
            get { return (string)GetValue(ChangeLogHtmlProperty); }
            set { SetValue(ChangeLogHtmlProperty, value); }
        }

        public bool CheckForUpdates
        {
            get { return (bool)GetValue(CheckForUpdatesProperty); }
            set { SetValue(CheckForUpdatesProperty, value); }
        }

        public bool CanModifiyCheckForUpdates
        {
            get { return (bool)GetValue(CanModifiyCheckForUpdatesProperty); }
            set { SetValue(CanModifiyCheckForUpdatesProperty, value); }
        }

        public System.Version CurrentVersion
        {
            get { return (System.Version)GetValue(CurrentVersionProperty); }
            set { SetValue(CurrentVersionProperty, value); }
        }

        public System.Version UpdateVersion
        {
            get { return (System.Version)GetValue(UpdateVersionProperty); }
            set { SetValue(UpdateVersionProperty, value); }
        }

        public ICommand ApplyUpdateCommand { get { return _applyUpdateCommand ?? (_applyUpdateCommand = new RelayCommand(ApplyUpdate)); } }
        private void ApplyUpdate(object o)
        {
            // This true value is what makes AskDoUpdate return true.
            DialogResult = true;
            Close();
        }

        public ICommand CancelUpdateCommand { get { return _cancelUpdateCommand ?? (_cancelUpdateCommand = new RelayCommand(CancelUpdate)); } }
        private void CancelUpdate(object o)
        {
            // False makes AskDoUpdate return false.
            DialogResult = false;
            Close();
        }
        #endregion Methods 
    }
}
