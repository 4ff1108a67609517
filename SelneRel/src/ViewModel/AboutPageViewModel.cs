/*
 * Mirrors the shared update controller into bindable dependency properties for an about page and
 * offers commands to check for and apply updates. The constructor copies the controller's title,
 * version and auto-update settings, starts loading the changelog in the background, subscribes to
 * the controller's StateChanged event and then computes the displayed state once. Every later
 * StateChanged event recomputes the enable flags and the localized state text from the
 * controller's current state. Writing AutoUpdatesEnbabled, for example through a binding, pushes
 * the new value back to the controller. Setting AdditionalInfo keeps HasAdditionalInfo in step.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Helpers;
using LorroTia.SelneRel.Views;
using SelneRel.Updater;

namespace LorroTia.SelneRel.ViewModel
{
    using LorroTia.SelneRel.Properties;

#nullable enable
    public class AboutPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Each dependency property is registered under the name PropertyHelper takes from its CLR
        /// wrapper. WPF bindings call SetValue directly and skip the wrappers, so any logic tied to
        /// a change belongs in the metadata callbacks, as with AutoUpdateChanged and
        /// AdditionalInfoChanged.
        /// </summary>
        public static readonly DependencyProperty UpdaterTitleProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.UpdaterTitle), typeof(string), typeof(AboutPageViewModel),
                new PropertyMetadata(default(string)));

        public static readonly DependencyProperty CurrentVersionProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.CurrentVersion), typeof(Version), typeof(AboutPageViewModel),
                new PropertyMetadata(default(Version)));

        /// <summary>
        /// The change callback forwards user edits of this flag to the controller.
        /// </summary>
        public static readonly DependencyProperty AutoUpdatesEnbabledProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.AutoUpdatesEnbabled), typeof(bool), typeof(AboutPageViewModel),
                new PropertyMetadata(default(bool), AutoUpdateChanged));

        public static readonly DependencyProperty CanChangeAutoUpdateSettingProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.CanChangeAutoUpdateSetting), typeof(bool), typeof(AboutPageViewModel),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CurrentUpdateStateProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.CurrentUpdateState), typeof(string), typeof(AboutPageViewModel),
                new PropertyMetadata(default(string)));

        /// <summary>
        /// Defaults to null, so HasAdditionalInfo starts false. The callback recomputes
        /// HasAdditionalInfo whenever this value changes.
        /// </summary>
        public static readonly DependencyProperty AdditionalInfoProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.AdditionalInfo), typeof(string), typeof(AboutPageViewModel),
                new PropertyMetadata(null, AdditionalInfoChanged));

        public static readonly DependencyProperty HasAdditionalInfoProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.HasAdditionalInfo), typeof(bool), typeof(AboutPageViewModel),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CanCheckForUpdatesProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.CanCheckForUpdates), typeof(bool), typeof(AboutPageViewModel),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CanApplyUpdatesProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.CanApplyUpdates), typeof(bool), typeof(AboutPageViewModel),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty ChangeLogHtmlProperty =
            DependencyProperty.Register(PropertyHelper<AboutPageViewModel>.GetPropertyName(p => p.ChangeLogHtml), typeof(string), typeof(AboutPageViewModel),
                new PropertyMetadata(default(string)));

        /// <summary>
        /// The process-wide controller from ApplicationUpdateController.Instance. Every displayed
        /// value and flag is read from it.
        /// </summary>
        private readonly ApplicationUpdateController updater;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutPageViewModel" /> class.
        /// </summary>
        public AboutPageViewModel()
        {
            this.updater = ApplicationUpdateController.Instance;

            this.UpdaterTitle = this.updater.Title;
            this.CurrentVersion = this.updater.CurrentVersion;
            // The change callback fires only if this value differs from the default false. Even
            // then, the callback finds the controller already holds the same value and writes
            // nothing back.
            this.AutoUpdatesEnbabled = this.updater.IsAutoUpdateEnabled;
            this.CanChangeAutoUpdateSetting = this.updater.CanChangeAutoUpdateEnableState;
            // Must run on a thread with a synchronization context, such as the UI thread, because
            // SetChangelog schedules its continuation through
            // TaskScheduler.FromCurrentSynchronizationContext, which throws otherwise.
            this.SetChangelog();
            this.updater.StateChanged += this.UpdaterStateChanged;
            // Called after subscribing so the page shows the current state even if the controller
            // never raises StateChanged.
            this.SetCurrenState();
        }

        private void UpdaterStateChanged(object sender, UpdateChangedEventArgs e)
        {
            // The event data is passed on, but SetCurrenState reads everything from the controller
            // itself.
            this.SetCurrenState(e);
        }

        /// <summary>
        /// The cast holds because the property is registered with AboutPageViewModel as owner.
        /// Comparing first skips a write to the controller when the two values already match, as
        /// happens when the constructor copies the controller's value.
        /// </summary>
        private static void AutoUpdateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var instance = (AboutPageViewModel)dependencyObject;

            if (instance.updater.IsAutoUpdateEnabled != instance.AutoUpdatesEnbabled)
            {
                instance.updater.IsAutoUpdateEnabled = instance.AutoUpdatesEnbabled;
            }
        }

        public string UpdaterTitle
        {
            get { return (string)this.GetValue(UpdaterTitleProperty); }
            set { this.SetValue(UpdaterTitleProperty, value); }
        }

        public Version CurrentVersion
        {
            get { return (Version)this.GetValue(CurrentVersionProperty); }
            set { this.SetValue(CurrentVersionProperty, value); }
        }

        public bool AutoUpdatesEnbabled
        {
            get { return (bool)this.GetValue(AutoUpdatesEnbabledProperty); }
            set { this.SetValue(AutoUpdatesEnbabledProperty, value); }
        }

        public bool CanChangeAutoUpdateSetting
        {
            get { return (bool)this.GetValue(CanChangeAutoUpdateSettingProperty); }
            set { this.SetValue(CanChangeAutoUpdateSettingProperty, value); }
        }

        public string? CurrentUpdateState
        {
            get { return (string?)this.GetValue(CurrentUpdateStateProperty); }
            set { this.SetValue(CurrentUpdateStateProperty, value); }
        }

        public string? AdditionalInfo
        {
            get { return (string?)this.GetValue(AdditionalInfoProperty); }
            set { this.SetValue(AdditionalInfoProperty, value); }
        }

        public bool HasAdditionalInfo
        {
            get { return (bool)this.GetValue(HasAdditionalInfoProperty); }
            set { this.SetValue(HasAdditionalInfoProperty, value); }
        }

        public bool CanCheckForUpdates
        {
            get { return (bool)this.GetValue(CanCheckForUpdatesProperty); }
            set { this.SetValue(CanCheckForUpdatesProperty, value); }
        }

        public bool CanApplyUpdates
        {
            get { return (bool)this.GetValue(CanApplyUpdatesProperty); }
            set { this.SetValue(CanApplyUpdatesProperty, value); }
        }

        public string ChangeLogHtml
        {
            get { return (string)this.GetValue(ChangeLogHtmlProperty); }
            set { this.SetValue(ChangeLogHtmlProperty, value); }
        }

        public ICommand ApplyUpdateCommand
        {
            // Created on first access and cached, so bindings always receive the same command
            // instance.
            get { return this.applyUpdateCommand ?? (this.applyUpdateCommand = new RelayCommand(this.ApplyUpdate, null)); }
        }

        private ICommand? applyUpdateCommand;

        private void ApplyUpdate(object o)
        {
            // Re-checks the flag at run time, because the command object carries no enable logic
            // of its own.
            if (!this.CanApplyUpdates)
            {
                return;
            }

            // Yes saves the user's data before updating, No continues without saving, and Cancel
            // aborts.
            MessageBoxResult result = DXMessageBox.Show(
                Application.Current.MainWindow,
                Resources.OnClosingContentText,
                Resources.OnClosingTitleText,
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                MessageBoxOptions.None,
                FloatingMode.Window);

            // This check runs before the answer is examined, so a main window without a
            // MainWindowViewModel throws even when the user chose Cancel.
            if (!(Application.Current.MainWindow.DataContext is MainWindowViewModel dataContext))
            {
                throw new InvalidOperationException("DataContext of the main window is not set or not of type MainWindowViewModel.");
            }

            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            if (result == MessageBoxResult.Yes)
            {
                dataContext.SaveData();
            }

            // If the update conditions fail, the method stops here, possibly after the data has
            // already been saved.
            if (!UpdaterHelper.CheckForUpdateConditions())
            {
                return;
            }

            // The user confirms once more in a dedicated dialog. The progress indicator is
            // disposed as soon as TryPerformUpdate returns, so it covers only the synchronous part
            // of that call.
            if (ApplyUpdatesAskWindow.AskDoUpdate(Application.Current.MainWindow, ApplicationUpdateController.Instance))
            {
                using (ProgressIndicator.ShowProgressIndicator(null))
                {
                    this.updater.TryPerformUpdate();
                }
            }
        }

        public ICommand CheckForUpdateCommand
        {
            get { return this.checkForUpdateCommand ?? (this.checkForUpdateCommand = new RelayCommand(this.CheckForUpdate, null)); }
        }

        private ICommand? checkForUpdateCommand;

        private void CheckForUpdate(object o)
        {
            // Returns without acting while the controller is busy, because the flag is set from
            // !IsBusy in SetCurrenState.
            if (!this.CanCheckForUpdates)
            {
                return;
            }

            // The returned task is not awaited, so the command returns at once. The page changes
            // only when the controller raises StateChanged.
            this.updater.CheckForUpdateAsync();
        }

        private void SetCurrenState(UpdateChangedEventArgs? eventArgs = null)
        {
            // Updating the flags first keeps the buttons in step with IsBusy even if the text
            // formatting below throws.
            this.CanCheckForUpdates = !this.updater.IsBusy;
            // For example, UpdateAvailable with IsBusy false and CanPerformUpdateManually true
            // enables applying. If IsBusy is true, both this flag and CanCheckForUpdates become
            // false.
            this.CanApplyUpdates = this.updater.State.UpdaterState == UpdaterState.UpdateAvailable && !this.updater.IsBusy && this.updater.CanPerformUpdateManually;
            this.CurrentVersion = this.updater.CurrentVersion;
            // An empty string rather than null is passed to the failure formats, so their
            // placeholder shows as blank when the controller reports no message.
            var errorMsg = string.Empty;

            if (!string.IsNullOrEmpty(this.updater.State.ErrorMessage))
            {
                errorMsg = this.updater.State.ErrorMessage;
            }

            // Each known state maps to a localized resource. The three failure states embed
            // errorMsg, and UpdateAvailable embeds the offered version. Any other enum value shows
            // the "unknown" text.
            switch (this.updater.State.UpdaterState)
            {
                case UpdaterState.NoCheckPerformed:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateNoCheckPerformed;
                    break;
                case UpdaterState.ApplyingUpdate:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateApplyingUpdate;
                    break;
                case UpdaterState.CheckingForUpdate:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateCheckingForUpdate;
                    break;
                case UpdaterState.CheckingForUpdateFailed:
                    this.CurrentUpdateState = string.Format(CultureInfo.CurrentCulture, Resources.CurrentUpdateStateCheckingForUpdateFailed, errorMsg);
                    break;
                case UpdaterState.DownloadingUpdate:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateDownloading;
                    break;
                case UpdaterState.DownloadingUpdateFailed:
                    this.CurrentUpdateState = string.Format(CultureInfo.CurrentCulture, Resources.CurrentUpdateStateDownloadingFailed, errorMsg);
                    break;
                case UpdaterState.NoUpdateAvailable:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateNotAvailable;
                    break;
                case UpdaterState.UpdateAvailable:
                    this.CurrentUpdateState = string.Format(CultureInfo.CurrentCulture, Resources.CurrentUpdateStateAvailableVersion, this.updater.UpdateVersion);
                    break;
                case UpdaterState.ApplyingUpdateFailed:
                    this.CurrentUpdateState = string.Format(CultureInfo.CurrentCulture, Resources.CurrentUpdateStateApplyingUpdateFailed, errorMsg);
                    break;
                case UpdaterState.RestartRequired:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateRestartRequired;
                    break;
                default:
                    this.CurrentUpdateState = Resources.CurrentUpdateStateUnknown;
                    break;
            }

            // Assigned last. Its change callback updates HasAdditionalInfo only when the value
            // actually differs from the previous one.
            this.AdditionalInfo = this.updater.State.AdditionalInfo;
        }

        private void SetChangelog()
        {
            // Captured on the calling thread so the worker can use the same UI culture while it
            // produces the changelog.
            var currentUICulture = Thread.CurrentThread.CurrentUICulture;

            Task.Factory.StartNew(
                     () =>
                     {
                         // Thread-pool threads do not take the caller's UI culture, so it is set
                         // explicitly before FullChangeLogHtml is read.
                         Thread.CurrentThread.CurrentUICulture = currentUICulture;
                         return this.updater.FullChangeLogHtml;
                     })
                 .ContinueWith(t => this.ChangeLogHtml = t.Result, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private static void AdditionalInfoChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var instance = (AboutPageViewModel)dependencyObject;
            // Null and empty strings both give false. Any non-empty text, even whitespace, gives
            // true.
            instance.HasAdditionalInfo = !string.IsNullOrEmpty(instance.AdditionalInfo);
        }
    }
}
