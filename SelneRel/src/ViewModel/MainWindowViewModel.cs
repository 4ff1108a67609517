namespace LorroTia.SelneRel.ViewModel
{
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Ribbon;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.Helper;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.DataManager.ImportExport;
    using LorroTia.SelneRel.Exceptions;
    using LorroTia.SelneRel.Helpers;
    using LorroTia.SelneRel.Logic;
    using LorroTia.SelneRel.Logic.SideBar;
    using LorroTia.SelneRel.Messaging;
    using LorroTia.SelneRel.ModuleHandler;
    using LorroTia.SelneRel.ModuleHandler.Events;
    using LorroTia.SelneRel.Notification;
    using LorroTia.SelneRel.Properties;
    using LorroTia.SelneRel.ViewModel.CantonFlagChangeLog;
    using LorroTia.SelneRel.ViewModel.Feedback;
    using LorroTia.SelneRel.ViewModel.OpenFile;
    using LorroTia.SelneRel.ViewModel.Recent;
    using LorroTia.SelneRel.ViewModel.SideBar;
    using LorroTia.SelneRel.Views;
    using LorroTia.SelneRel.Views.CantonFlagChangeLog;
    using LorroTia.SelneRel.Views.Feedback;
    using LorroTia.SelneRel.Views.Options;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using global::SelneRel.Updater;

    /// <summary>
    /// Main-window view-model class
    /// </summary>
    public class MainWindowViewModel : LorroTia.EvriVia.WpfControls.ViewModel.ViewModelBase, IUserInterfaceInteractionHandler
    {
        /// <summary>
        /// Logger instance
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(MainWindowViewModel));

        /// <summary>
        /// Zoom limits
        /// </summary>
        private const double MIN_ZOOM_FACTOR = 0.5;
        private const double MAX_ZOOM_FACTOR = 2.0;

        private const string ISL_LIGHT_CLIENT = @"ISL Light Client.exe";
        private const string SELNEREL_DEFAULT_FILE_FILTER = "*.txwx";


        private bool isSaveUnderCancled = false;
        private TaxModuleManager moduleManager;
        private FeedbackWindow feedbackWindow;

        /// <summary>
        /// Backend field for Close-command
        /// </summary>
        private RelayCommand closeApplicationCommand;

        /// <summary>
        /// Backend field for New-File-Command
        /// </summary>
        private RelayCommand newFileCommand;

        /// <summary>
        /// Backend field for Open-File-Command
        /// </summary>
        private RelayCommand openFileCommand;

        /// <summary>
        /// Backend field for Open-Options-Command
        /// </summary>
        private RelayCommand openOptionsCommand;

        /// <summary>
        /// Backend field for Save-File-Command
        /// </summary>
        private RelayCommand saveFileCommand;

        /// <summary>
        /// Backend field for Save-File-Under-Command
        /// </summary>
        private RelayCommand saveFileUnderCommand;

        /// <summary>
        /// Backend field for send-feedback-Command
        /// </summary>
        private RelayCommand sendFeedbackCommand;

        /// <summary>
        /// Backend field for Show-Informations-Command
        /// </summary>
        private RelayCommand openIntroCommand;

        /// <summary>
        /// Constructor for <see cref="MainWindowViewModel"/>
        /// </summary>
        public MainWindowViewModel()
        {
            Title = Resources.MainViewModelTitleText;
            OpenFileName = string.Empty;
            RecentItems = new ObservableCollection<RecentItemViewModel>();
            RecentItemsPinned = new ObservableCollection<RecentItemViewModel>();
            Pages = new ObservableCollection<RibbonPage>();
            ContextualPages = new ObservableCollection<RibbonPageCategory>();
            TemporaryNotifications = new ObservableCollection<TemporaryNotificationViewModel>();
            // NotificationIsVisible follows this collection: it is true whenever it holds at least
            // one entry.
            TemporaryNotifications.CollectionChanged += this.NotificationsCollectionChanged;
            Notifications = new ObservableCollection<NotificationViewModelBase>();
            LoadWindowPosition();

            // Module events are wired before the recent items and the side bar are set up.
            this.SetTaxModuleHandler(TaxModuleManager.Instance);

            this.InitializeRecentItems();
            this.InitializeHelpCenter();

            // To let the MainWindowViewModel listen to the to-change-log-view open-call
            Messenger.Default.Register<CantonFlagChangeLogMessage>(this, this.OnOpenChangeLogView);

            // To let the MainWindowViewModel listen to adding new IOpenFileProvider
            OpenFileProviderViewModels = new ObservableCollection<OpenFileProviderViewModel>();
            // The handler is attached before the two built-in providers register below, so both
            // pass through OnFileOpenProviderAdded.
            OpenFileProviderController.Instance.ProviderAdded += this.OnFileOpenProviderAdded;

            // Register simple open-file-provider for opening a dossier
            OpenFileProviderController.Instance.RegisterOpenFileProvider(
                new SimpleOpenFileProvider(
                    2,
                    Resources.SimpleOpenFileProviderDescription,
                    SelneRel.Resources.Icons.BrowseFile,
                    () => this.LoadData())
            );

            // Register recent-items-open-file-provider for opening a dossier
            OpenFileProviderController.Instance.RegisterOpenFileProvider(
                    new RecentItemsOpenFileProvider()
            );
        }

        /// <summary>
        /// Invokes after a new <see cref="IOpenFileProvider"/> got added.
        /// Find its correct position in <see cref="OpenFileProviderViewModels"/>.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="provider">The added provider</param>
        private void OnFileOpenProviderAdded(object sender, IOpenFileProvider provider)
        {
            // wrap provider to view-model
            var providerVmToAdd = new OpenFileProviderViewModel(provider);
            // Providers are kept in ascending Sequence order. A new provider goes right after the
            // last one whose Sequence is lower or equal, so providers with equal Sequence keep
            // their registration order.
            var providerVmToAddSequence = providerVmToAdd.Sequence;

            // find provider view model with highes sequence below or equal the sequence of provider to add
            var preProvider = OpenFileProviderViewModels
                .OrderByDescending(item => item.Sequence)
                .FirstOrDefault(item => item.Sequence <= providerVmToAddSequence);

            // if there is some other open-provider registered
            var isAOtherProviderRegistered = OpenFileProviderViewModels.Any();

            // if no provider with a lower or equal sequence is registered
            if (preProvider == null)
            {
                // if there is some providers registered
                // so there is some providers with higher order number
                // => add to low order collection end = count - 1
                // otherwise the collection is empty, so add it to the first and only item
                var addPosition = isAOtherProviderRegistered ? OpenFileProviderViewModels.Count - 1 : 0;

                OpenFileProviderViewModels.Insert(addPosition, providerVmToAdd);
            }
            else
            {
                // insert after found pre-provider
                var preProviderIndex = OpenFileProviderViewModels.IndexOf(preProvider);
                OpenFileProviderViewModels.Insert(preProviderIndex + 1, providerVmToAdd);
            }

            // if there is no selected provider and other providers are registered
            // select the first registered provider
            if (isAOtherProviderRegistered && SelectedOpenFileProviderViewModel == null)
            {
                SelectedOpenFileProviderViewModel = OpenFileProviderViewModels.First();
            }
        }

        /// <summary>
        /// Gets the currently opened filename
        /// </summary>
        public string OpenFileName { get; private set; }

        /// <summary>
        /// Gets or sets all open file view moels
        /// </summary>
        public ObservableCollection<OpenFileProviderViewModel> OpenFileProviderViewModels { get; set; }

        /// <summary>
        /// Backend field object for <see cref="OpenFileProviderViewModel"/>
        /// </summary>
        private OpenFileProviderViewModel selectedOpenFileProviderViewModel;

        /// <summary>
        /// Gets or sets the selected open file provider
        /// </summary>
        public OpenFileProviderViewModel SelectedOpenFileProviderViewModel
        {
            get { return this.selectedOpenFileProviderViewModel; }
            set
            {
                this.selectedOpenFileProviderViewModel = value;
                this.RaisePropertyChanged(nameof(SelectedOpenFileProviderViewModel));
            }
        }

        /// <summary>
        /// Gets if the help-center should be included
        /// </summary>
        public bool IncludeHelpCenter
        {
            get { return SelneRelSettings.Instance.IncludeHelpCenter; }
        }

        /// <summary>
        /// Gets the help-center view-model
        /// </summary>
        public SideBarViewModel SideBarViewModel { get; set; }

        /// <summary>
        /// Backend field for updater to notify uses about available updates
        /// </summary>
        private bool isUpdateAvailable;

        /// <summary>
        /// Gets or sets if the app can be updated
        /// </summary>
        public bool IsUpdateAvailable
        {
            get { return this.isUpdateAvailable; }
            set
            {
                this.isUpdateAvailable = value;
                this.RaisePropertyChanged(nameof(IsUpdateAvailable));
            }
        }

        /// <summary>
        /// Backend field for update-notification
        /// </summary>
        private bool isUpdateNotificationOpen;

        /// <summary>
        /// Gets or sets if the notification about available updates should be displayed
        /// </summary>
        public bool IsUpdateNotificationOpen
        {
            get { return this.isUpdateNotificationOpen; }
            set
            {
                this.isUpdateNotificationOpen = value;
                this.RaisePropertyChanged(nameof(IsUpdateNotificationOpen));
            }
        }

        /// <summary>
        /// Backend field for changelog-view
        /// </summary>
        private CantonFlagChangeLogView cantonFlagChangeLogView;

        /// <summary>
        /// Gets or sets the changelog-view
        /// </summary>
        public CantonFlagChangeLogView CantonFlagChangeLogView
        {
            get { return this.cantonFlagChangeLogView; }
            set
            {
                this.cantonFlagChangeLogView = value;
                this.RaisePropertyChanged(() => this.CantonFlagChangeLogView);
            }
        }

        /// <summary>
        /// Backend field for <see cref="IsChangeLogViewVisible"/>.
        /// </summary>
        private bool isChangeLogViewVisible;

        /// <summary>
        /// Gets or sets if the changelog-view is visible
        /// </summary>
        public bool IsChangeLogViewVisible
        {
            get { return this.isChangeLogViewVisible; }
            set
            {
                this.isChangeLogViewVisible = value;
                this.RaisePropertyChanged(() => this.IsChangeLogViewVisible);
            }
        }

        /// <summary>
        /// Gets or sets the window title
        /// Dependency property
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Represents the <see cref="Content"/> property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.Content),
            typeof(object),
            typeof(MainWindowViewModel));

        /// <summary>
        /// Gets or sets the grid content
        /// </summary>
        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Represents the <see cref="WindowPositionLeft"/>
        /// </summary>
        public static readonly DependencyProperty WindowPositionLeftProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.WindowPositionLeft),
            typeof(int),
            typeof(MainWindowViewModel));

        /// <summary>
        /// Represents the <see cref="WindowPositionTop"/>
        /// </summary>
        public static readonly DependencyProperty WindowPositionTopProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.WindowPositionTop),
            typeof(int),
            typeof(MainWindowViewModel));

        /// <summary>
        /// Represents the <see cref="WindowHeight"/>
        /// </summary>
        public static readonly DependencyProperty WindowHeightProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.WindowHeight),
            typeof(int),
            typeof(MainWindowViewModel));

        /// <summary>
        /// Represets the <see cref="WindowWidth"/>
        /// </summary>
        public static readonly DependencyProperty WindowWidthProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.WindowWidth),
            typeof(int),
            typeof(MainWindowViewModel));

        /// <summary>
        /// Represents the <see cref="WindowState"/>
        /// </summary>
        public static readonly DependencyProperty WindowStateProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.WindowState),
            typeof(WindowState),
            typeof(MainWindowViewModel),
            new PropertyMetadata(WindowState.Normal));

        /// <summary>
        /// Represents the <see cref="Title"/> property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.Title),
            typeof(string),
            typeof(MainWindowViewModel),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the windows left position
        /// </summary>
        public int WindowPositionLeft
        {
            get { return (int)GetValue(WindowPositionLeftProperty); }
            set { SetValue(WindowPositionLeftProperty, value); }
        }

        /// <summary>
        /// Gets or sets the windows top position
        /// </summary>
        public int WindowPositionTop
        {
            get { return (int)GetValue(WindowPositionTopProperty); }
            set { SetValue(WindowPositionTopProperty, value); }
        }

        /// <summary>
        /// Gets or sets the windows height
        /// </summary>
        public int WindowHeight
        {
            get { return (int)GetValue(WindowHeightProperty); }
            set { SetValue(WindowHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the windows width
        /// </summary>
        public int WindowWidth
        {
            get { return (int)GetValue(WindowWidthProperty); }
            set { SetValue(WindowWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the windows state
        /// Dependency property
        /// </summary>
        public WindowState WindowState
        {
            get { return (WindowState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }

        /// <summary>
        /// Gets the temporary notifications that will only be visible for 5 seconds
        /// </summary>
        public ObservableCollection<TemporaryNotificationViewModel> TemporaryNotifications { get; private set; }

        /// <summary>
        /// Gets the notifications.
        /// </summary>
        public ObservableCollection<NotificationViewModelBase> Notifications { get; private set; }

        /// <summary>
        /// Represents the <see cref="NotificationIsVisible"/> property.
        /// </summary>
        public static readonly DependencyProperty NotificationIsVisibleProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.NotificationIsVisible),
            typeof(bool),
            typeof(MainWindowViewModel),
            new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets if the notifications are visible.
        /// </summary>
        public bool NotificationIsVisible
        {
            get { return (bool)GetValue(NotificationIsVisibleProperty); }
            set { SetValue(NotificationIsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets the ribbon pages
        /// </summary>
        public ObservableCollection<RibbonPage> Pages { get; private set; }

        /// <summary>
        /// Gets the contextual ribbont pages
        /// </summary>
        public ObservableCollection<RibbonPageCategory> ContextualPages { get; private set; }

        /// <summary>
        /// Gets or sets the last recent items
        /// </summary>
        public ObservableCollection<RecentItemViewModel> RecentItems { get; private set; }

        /// <summary>
        /// Gets or sets the last recent items
        /// </summary>
        public ObservableCollection<RecentItemViewModel> RecentItemsPinned { get; private set; }

        /// <summary>
        /// Represents the <see cref="ContentZoomFactor"/> property.
        /// </summary>
        public static readonly DependencyProperty ContentZoomFactorProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.ContentZoomFactor),
            typeof(double),
            typeof(MainWindowViewModel),
            new PropertyMetadata(1.0, null, CoerceZoomFactor));

        /// <summary>
        /// Gets or sets the content zoom factor for easier feature readability
        /// </summary>
        public double ContentZoomFactor
        {
            get { return (double)GetValue(ContentZoomFactorProperty); }
            set { SetValue(ContentZoomFactorProperty, value); }
        }

        /// <summary>
        /// Gets the max allowed zoom factor
        /// </summary>
        public double ContentZoomFactorMax
        {
            get { return MAX_ZOOM_FACTOR; }
        }

        /// <summary>
        /// Gets the min allowed zoom factor
        /// </summary>
        public double ContentZoomFactorMin
        {
            get { return MIN_ZOOM_FACTOR; }
        }

        /// <summary>
        /// Gets if the feedback page should be included
        /// </summary>
        public bool IncludeSendFeedback
        {
            get { return SelneRelSettings.Instance.IncludeSendFeedback; }
        }

        /// <summary>
        /// Represents the <see cref="IsApplicationMenuOpen"/> property.
        /// </summary>
        public static readonly DependencyProperty IsApplicationMenuOpenProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.IsApplicationMenuOpen),
            typeof(bool),
            typeof(MainWindowViewModel),
            new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets if the application menu is open.
        /// </summary>
        public bool IsApplicationMenuOpen
        {
            get { return (bool)GetValue(IsApplicationMenuOpenProperty); }
            set { SetValue(IsApplicationMenuOpenProperty, value); }
        }

        public ICommand DoUpdateCommand
        {
            // Each command is created the first time it is read, and the same instance is returned
            // after that.
            get { return this.doUpdateCommand ??= new RelayCommand(delegate { this.DoUpdate(); }); }
        }

        public ICommand CloseUpdateCommand
        {
            get { return this.closeUpdateCommand ??= new RelayCommand(delegate { this.HideUpdateNotification(); }); }
        }

        public ICommand UpdateNotificationCommand
        {
            get { return this.updateNotificationCommand ??= new RelayCommand(delegate { this.UpdateNotificationClicked(); }); }
        }

        public ICommand CloseChangeLogViewCommand
        {
            get { return this.closeChangeLogViewCommand ??= new RelayCommand(delegate { this.CloseChangeLogView(); }); }
        }

        /// <summary>
        /// Gets the command to close the application
        /// </summary>
        public ICommand CloseApplicationCommand
        {
            get
            {
                return this.closeApplicationCommand ??= new RelayCommand(delegate
                {
                    // Closing goes through the main window, so MainWindowClosing and its module
                    // and save checks still apply.
                    Application.Current.MainWindow.Close();
                });
            }
        }

        /// <summary>
        /// Gets the command to open the options-view
        /// </summary>
        public ICommand OpenOptionsCommand
        {
            get
            {
                return this.openOptionsCommand ??= new RelayCommand(delegate { this.OpenOptionsWindow(); });
            }
        }

        /// <summary>
        /// Gets the command to create a new tax dossier
        /// </summary>
        public ICommand NewFileCommand
        {
            get { return this.newFileCommand ??= new RelayCommand(delegate { this.NewData(); }); }
        }

        /// <summary>
        /// Gets the command to save the current tax dossier
        /// </summary>
        public ICommand SaveFileCommand
        {
            get { return this.saveFileCommand ??= new RelayCommand(delegate { this.SaveData(); }); }
        }

        /// <summary>
        /// Gets the command to save the current tax dossier under a diffrent name
        /// </summary>
        public ICommand SaveFileUnderCommand
        {
            get { return this.saveFileUnderCommand ??= new RelayCommand(delegate { this.SaveDataUnder(); }); }
        }

        /// <summary>
        /// Gets the command to open a new tax dossier
        /// </summary>
        public ICommand OpenFileCommand
        {
            get { return this.openFileCommand ??= new RelayCommand(delegate { this.LoadData(); }); }
        }

        /// <summary>
        /// Gets the command to open the send feedback view.
        /// </summary>
        public ICommand SendFeedbackCommand
        {
            get { return this.sendFeedbackCommand ??= new RelayCommand(this.SendFeedback); }
        }

        /// <summary>
        /// Gets the command to open the information-window
        /// </summary>
        public ICommand OpenIntroCommand
        {
            get { return this.openIntroCommand ??= new RelayCommand(OpenIntro); }
        }

        /// <summary>
        /// Backend field for CloseUpdate-command
        /// </summary>
        private RelayCommand closeUpdateCommand;
        private RelayCommand doUpdateCommand;

        /// <summary>
        /// Gets the <see cref="ICommand"/> to start the isl light client.
        /// </summary>
        public ICommand StartIslCommand
        {
            get { return this.startIslCommand ??= new RelayCommand(this.StartIsl); }
        }

        /// <summary>
        /// Backend field for UpdateNotification-command
        /// </summary>
        private RelayCommand updateNotificationCommand;

        /// <summary>
        /// Backend field for OpenVideo-command
        /// </summary>
        private RelayCommand openVideoCommand;
        private RelayCommand startIslCommand;
        private RelayCommand closeChangeLogViewCommand;

        /// <summary>
        /// Gets the <see cref="ICommand"/> to open the video channel.
        /// </summary>
        public ICommand OpenVideoCommand
        {
            get { return this.openVideoCommand ??= new RelayCommand(OpenVideoSite); }
        }

        /// <summary>
        /// Gets if the remote support page should be included
        /// </summary>
        public bool IncludeRemoteSupport
        {
            get { return SelneRelSettings.Instance.IncludeRemoteSupport; }
        }

        /// <summary>
        /// Opens the video channel website.
        /// </summary>
        /// <param name="obj">Not used</param>
        private static void OpenVideoSite(object obj)
        {
            var url = YoutubeVideoProvider.Instance.GetChannelUrl();
            // A blank channel URL turns the command into a no-op.
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            VideoHelper.OpenChannel(url);
        }

        /// <summary>
        /// Gets a rigbon page by caption and shared key.
        /// </summary>
        /// <param name="caption">The displayed caption</param>
        /// <param name="sharedKey">An optional unique key. Ribbons with a unique key are shared</param>
        /// <returns>A ribbon page wiht the given caption and key</returns>
        public RibbonPage GetRibbonPage(string caption, string sharedKey = null)
        {
            // A non-empty sharedKey returns the page already registered for it, so several callers
            // can share one tab. Without a key, a new page is created and appended to Pages on
            // every call.
            if (!string.IsNullOrEmpty(sharedKey) && this.sharedKeyToRibbonPage.TryGetValue(sharedKey, out var ribonPage))
            {
                return ribonPage;
            }


            var newPage = new RibbonPage() { Caption = caption };

            if (!string.IsNullOrEmpty(sharedKey))
            {
                this.sharedKeyToRibbonPage.Add(sharedKey, newPage);
            }

            this.Pages.Add(newPage);
            return newPage;
        }

        /// <summary>
        /// Gets a contextual tab by key or creates a new one if no tab was found.
        /// </summary>
        /// <param name="key">The ribbon page key</param>
        /// <param name="caption">The on displayed ribbon page caption</param>
        /// <returns>A ribbon page object</returns>
        public RibbonPageCategory GetContextualTab(string key, string caption)
        {
            // An empty key is rejected as well as null. This is because the key becomes the
            // category Name that ActivateContextualTab matches on.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            // SingleOrDefault throws if two pages share a name. GetContextualTab is the only place
            // shown that adds contextual pages, and it returns an existing page before it creates
            // one, which keeps names unique.
            var page = this.ContextualPages.SingleOrDefault(p => string.Equals(p.Name, key, StringComparison.Ordinal));
            if (page != null)
            {
                return page;
            }


            var newPage = new RibbonPageCategory { Name = key, Caption = caption };

            this.ContextualPages.Add(newPage);

            return newPage;
        }

        /// <summary>
        /// Activates a ribbon page (visible = true) and deactivates all other pages (visible = false)
        /// </summary>
        /// <param name="key">The search key of the page to activate</param>
        public void ActivateContextualTab(string key)
        {
            // While this lock is held, any change of SelectedRibbonPage caused by the visibility
            // updates below is reverted by SelectedRibbonChanged.
            this.ribbonPageLocked = true;

            // Exactly the pages whose Name matches key become visible; all others are hidden. The
            // comparison is ordinal, so it is case-sensitive. An unknown key hides every
            // contextual page.
            this.ContextualPages.ForEach(item => item.IsVisible = string.Equals(item.Name, key, StringComparison.Ordinal));

            this.ribbonPageLocked = false;
        }

        /// <summary>
        /// Activates a ribbon page (visible = true) and deactivates all other pages (visible = false)
        /// </summary>
        /// <param name="key">The ribbon page to activate</param>
        public void ActivateRibbonPageTab(string key)
        {
            // GetRibbonPage is called with an empty caption. If no page is registered under key
            // yet, a new page with no caption is created and added to Pages before it is selected.
            var page = this.GetRibbonPage(string.Empty, key);
            this.SetRibbonPage(page);
        }

        /// <summary>
        /// Saves the current main window positions to settings.
        /// </summary>
        public void SaveWindowPosition()
        {
            Settings.Default.WindowState = (int)this.WindowState;

            // Bounds are stored only in the Normal state. Saving while maximized keeps the last
            // normal bounds to restore to.
            if (this.WindowState == WindowState.Normal)
            {
                Settings.Default.WindowPositionLeft = this.WindowPositionLeft;
                Settings.Default.WindowPostionTop = this.WindowPositionTop;
                Settings.Default.WindowHeight = this.WindowHeight;
                Settings.Default.WindowWidth = this.WindowWidth;
            }

            Settings.Default.WindowZoomFactor = this.ContentZoomFactor;
            Settings.Default.Save();
        }

        /// <summary>
        /// Scales the inner content
        /// </summary>
        /// <param name="up">
        /// if true the ContentZoomFactor is incremented by ten percent otherwise the factor
        /// is decremented by ten percent
        /// </param>
        public void ScaleContentGrid(bool up)
        {
            // Each step multiplies the current factor rather than adding to it. For example, 1.0
            // becomes 1.1 and then 1.21, and 1.1 times 0.9 gives 0.99, not 1.0. The result is
            // clamped by CoerceZoomFactor.
            var factor = up ? 1.1 : 0.9;
            this.ContentZoomFactor = this.ContentZoomFactor * factor;
        }

        private void ApplicationUpdaterStateChanged(object sender, UpdateChangedEventArgs e)
        {
            // Only NewVersionAvailable opens the notification. Every other state clears
            // availability but leaves the notification's open state as it is.
            if (e.UpdaterState.UpdaterState == UpdaterState.UpdateAvailable)
            {
                this.IsUpdateAvailable = true;
                this.IsUpdateNotificationOpen = true;
            }
            else
            {
                this.IsUpdateAvailable = false;
            }
        }

        private void OnChanglogViewClose(object sender, EventArgs e)
        {
            this.CloseChangeLogView();
        }

        private static object CoerceZoomFactor(DependencyObject dependencyObject, object baseValue)
        {
            if (!(baseValue is double cursorFactor))
            {
                return null;
            }

            // This clamps the factor to the range 0.5 to 2.0. For example, 2.3 becomes 2.0 and 0.4
            // becomes 0.5. The value passed in when the setting is restored is clamped the same
            // way.
            cursorFactor = Math.Min(MAX_ZOOM_FACTOR, cursorFactor);
            cursorFactor = Math.Max(MIN_ZOOM_FACTOR, cursorFactor);
            return cursorFactor;
        }

        private void NotificationsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.NotificationIsVisible = this.TemporaryNotifications.Count > 0;
        }

        /// <summary>
        /// Handels the after deactivate module event.
        /// </summary>
        private void ModuleManagerAfterDeactivateModule(object sender, TaxModuleEventArgs e)
        {
            this.SetActiveModuleContent();
        }

        /// <summary>
        ///  Handels the after activate module event
        /// </summary>
        private void ModuleManagerAfterActivateModule(object sender, TaxModuleEventArgs e)
        {
            this.SetActiveModuleContent();
        }

        public void MainWindowClosed(object sender, EventArgs e)
        {
            // The recent lists are written only when the main window has closed.
            this.UpdateRecentItems();
        }

        public void Loaded(object sender, RoutedEventArgs e)
        {
            // The updater notification is wired only when the active language code is exactly
            // "de-CH". It is queued on the dispatcher so it runs after the current loading work
            // has finished.
            if (ActiveLanguageConfiguration.GetActiveLanguage().LanguageCode == "de-CH")
            {
                // start updater delayed, run once the current code execution/rendering settles down
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.InitializeUpdaterNotification));
            }
        }

        /// <summary>
        /// Initializes the application update notification
        /// </summary>
        private void InitializeUpdaterNotification()
        {
            ApplicationUpdateController.Instance.StateChanged += ApplicationUpdaterStateChanged;

            // An update already found before the handler was attached marks the update as
            // available. In that case the notification is not opened.
            if (ApplicationUpdateController.Instance.State.UpdaterState == UpdaterState.UpdateAvailable)
            {
                this.IsUpdateAvailable = true;
            }
        }

        /// <summary>
        /// Invokes if the main window is going to close.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The closing event arguments</param>
        internal void MainWindowClosing(object sender, CancelEventArgs e)
        {
            // closing is only performed if all modules agree
            foreach (var module in this.moduleManager.AllModules)
            {
                if (!module.ApplicationIsClosing())
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The e != null test comes before the prompt, so a call without arguments never asks
            // the user. Cancel in the prompt, or a cancelled save dialog, keeps the window open.
            if (Repository.Instance.HasChangedSinceLastSnapshot() && e != null && !this.LetUserConfirmedSaveCurrentSnapshotReturnDone())
            {
                e.Cancel = true;
            }

            // The window position is saved even when the close was cancelled just above.
            this.SaveWindowPosition();
        }

        /// <summary>
        /// Invokes after the user got asked to save the current dossier
        /// </summary>
        /// <returns>true if save or no to saving was selected</returns>
        internal bool LetUserConfirmedSaveCurrentSnapshotReturnDone()
        {
            var result = DXMessageBox.Show(Application.Current.MainWindow, Resources.OnClosingContentText, Resources.OnClosingTitleText, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);

            switch (result)
            {
                case MessageBoxResult.Yes:
                    this.SaveFileCommand.Execute(null);
                    // Choosing Yes saves through the command. The close goes on only if the save
                    // dialog was not cancelled.
                    return !this.isSaveUnderCancled;
                case MessageBoxResult.Cancel:
                    // stop close
                    return false;
                case MessageBoxResult.No:
                default:
                    return true;
            }
        }

        private void ModuleManagerOnBeforeModuleViewChange(object sender, TaxModuleEventArgs taxModuleEventArgs)
        {
            this.SetActiveModuleContent();
        }

        private void InitializeHelpCenter()
        {
            if (!this.IncludeHelpCenter)
            {
                return;
            }

            this.SideBarViewModel = new SideBarViewModel(this);
        }

        private void UpdateNotificationClicked()
        {
            this.IsUpdateNotificationOpen = !this.IsUpdateNotificationOpen;
        }

        private void DoUpdate()
        {
            // Unsaved changes are resolved first. Cancel leaves the update notification open.
            if (!this.AskToSaveCurrentDossier())
            {
                return;
            }

            // An update runs only if the user agrees and UpdaterHelper.CheckForUpdateConditions
            // returns true. In every other case the notification is just hidden.
            if (ApplyUpdatesAskWindow.AskDoUpdate(Application.Current.MainWindow, ApplicationUpdateController.Instance)
                && UpdaterHelper.CheckForUpdateConditions())
            {
                this.IsUpdateAvailable = false;
                UpdaterHelper.PerformUpdate();
            }

            this.HideUpdateNotification();
        }

        private void HideUpdateNotification()
        {
            this.IsUpdateNotificationOpen = false;
        }

        private void OnOpenChangeLogView(CantonFlagChangeLogMessage message)
        {
            if (message == null)
            {
                return;
            }

            using (ProgressIndicator.ShowProgressIndicator())
            {
                var cflcvm = CantonFlagChangeLogViewModel.Instance;
                // The change-log view-model is a single shared instance and is retargeted to the
                // requested canton on every message.
                cflcvm.SelectedCanton = message.Canton;


                // if changelog-view isn't initialized, do so
                if (this.CantonFlagChangeLogView == null)
                {
                    // wire up close event
                    cflcvm.Close += this.OnChanglogViewClose;

                    this.CantonFlagChangeLogView = new CantonFlagChangeLogView
                    {
                        DataContext = cflcvm
                    };
                }

                // and make the view visible
                this.IsChangeLogViewVisible = true;
            }
        }

        /// <summary>
        /// Sets or changes the tax module manager
        /// </summary>
        /// <param name="manager">The manager to use</param>
        private void SetTaxModuleHandler(TaxModuleManager manager)
        {
            // Handlers on the previous manager are detached before switching, so its events no
            // longer reach this view-model.
            if (this.moduleManager != null)
            {
                this.moduleManager.AfterActivateModule -= this.ModuleManagerAfterActivateModule;
                this.moduleManager.AfterDeactivateModule -= this.ModuleManagerAfterDeactivateModule;
                this.moduleManager.BeforeModuleViewChange -= this.ModuleManagerOnBeforeModuleViewChange;
            }

            this.moduleManager = manager;

            if (this.moduleManager != null)
            {
                this.moduleManager.AfterActivateModule += this.ModuleManagerAfterActivateModule;
                this.moduleManager.AfterDeactivateModule += this.ModuleManagerAfterDeactivateModule;
                this.moduleManager.BeforeModuleViewChange += this.ModuleManagerOnBeforeModuleViewChange;
            }
        }

        /// <summary>
        /// Sets the view of the active module to the Content-Presenter (visible)
        /// </summary>
        private void SetActiveModuleContent()
        {
            object view = null;

            // The active module's View is shown only if it is a UserControl. Any other view type,
            // or no active module, leaves the content empty.
            if (this.moduleManager is { ActiveModule: not null })
            {
                view = this.moduleManager.ActiveModule.View as System.Windows.Controls.UserControl;
            }

            this.Content = view;
        }

        private void LoadWindowPosition()
        {
            this.WindowState = (WindowState)Settings.Default.WindowState;
            // The stored integer may not be a defined WindowState value, so an undefined value
            // falls back to Normal.
            if (!Enum.IsDefined(typeof(WindowState), this.WindowState))
            {
                this.WindowState = WindowState.Normal;
            }

            if (this.WindowState != WindowState.Maximized)
            {
                var top = Settings.Default.WindowPositionLeft;
                var left = Settings.Default.WindowPostionTop;
                var height = Settings.Default.WindowHeight;
                var width = Settings.Default.WindowWidth;
                if (top < 0)
                {
                    top = 0;
                }

                if (left < 0)
                {
                    left = 0;
                }

                // A stored height below 50 is treated as invalid and replaced by the setting's
                // default. If there is no default, 600 is used.
                if (height < 50)
                {
                    if (!SettingsHelper.TryGetDefaultSettingValue((Settings x) => x.WindowHeight, out height))
                    {
                        // Fallback
                        height = 600;
                    }
                }

                // A stored width below 50 is treated as invalid and replaced by the setting's
                // default. If there is no default, 800 is used.
                if (width < 50)
                {
                    if (!SettingsHelper.TryGetDefaultSettingValue((Settings x) => x.WindowWidth, out width))
                    {
                        // Fallback
                        width = 800;
                    }
                }

                // If the window would run past the virtual screen, it is moved to 0 and shrunk to
                // at most the work-area width. For example, with a screen width of 1920, a
                // position of 1500 and a width of 800, the total is 2300, so the position becomes
                // 0.
                if (top + width > SystemParameters.VirtualScreenWidth)
                {
                    top = 0;
                    width = (int)Math.Min(width, SystemParameters.WorkArea.Width);
                }

                // The vertical direction gets the same treatment as the horizontal one, using the
                // virtual screen height and the work-area height.
                if (left + height > SystemParameters.VirtualScreenHeight)
                {
                    left = 0;
                    height = (int)Math.Min(height, SystemParameters.WorkArea.Height);
                }

                this.WindowPositionLeft = top;
                this.WindowPositionTop = left;
                this.WindowHeight = height;
                this.WindowWidth = width;
                this.WindowState = (WindowState)Settings.Default.WindowState;

                if (!Enum.IsDefined(typeof(WindowState), this.WindowState))
                {
                    this.WindowState = WindowState.Normal;
                }

                this.ContentZoomFactor = Settings.Default.WindowZoomFactor;
            }
        }

        private void CloseChangeLogView()
        {
            this.IsChangeLogViewVisible = false;
        }

        private void OpenOptionsWindow()
        {
            Window optionsWindow = new OptionsWindow { DataContext = new Options.OptionsWindowViewModel() };
            optionsWindow.Owner = Application.Current.MainWindow;
            // The options window is modal and owned by the main window, so this call returns only
            // after it closes.
            optionsWindow.ShowDialog();
        }

        private void NewData()
        {
            // Initialization steps
            if(!AskToSaveCurrentDossier())
            {
                return;
            }

            using (ProgressIndicator.ShowProgressIndicator(Application.Current.MainWindow))
            {
                // Clearing OpenFileName makes the next Save ask for a file name.
                this.OpenFileName = null;
                this.SetTitleText(this.OpenFileName);
                // The repository is cleared while the progress indicator is shown.
                Repository.Instance.Clear();

                // also close the App-Menu if it is open
                this.IsApplicationMenuOpen = false;
            }
        }

        public void SaveData()
        {
            // If OpenFileName is null or empty, for example after New or an import, this falls
            // through to the save dialog.
            this.SaveDataUnder(this.OpenFileName);
        }

        private void SaveDataUnder(string fName = null)
        {
            // The flag is reset on every save. Callers read it right after SaveData to tell a
            // cancelled dialog apart from a completed save.
            isSaveUnderCancled = false;
            IExportFilter selectedExporter = null;
            if (string.IsNullOrEmpty(fName))
            {
                // display file dialog
                SaveFileDialog dialog = new SaveFileDialog
                {
                    AddExtension = true,
                    Filter = Resources.DefaultSaveTaxFileDialogFilter,
                    Title = Resources.SaveAsFileDialogTitle
                };

                if (!string.IsNullOrWhiteSpace(this.OpenFileName))
                {
                    // initialize starting directory to name of current file
                    dialog.InitialDirectory = Path.GetDirectoryName(this.OpenFileName);
                }
                else
                {
                    var defaultSaveDirectory = SelneRelSettings.Instance.DefaultSaveDirecotryPath;
                    if (!string.IsNullOrWhiteSpace(defaultSaveDirectory))
                    {
                        // Environment variables in the configured directory are expanded before
                        // use. The folder is used as the start directory only if it exists.
                        defaultSaveDirectory = Environment.ExpandEnvironmentVariables(defaultSaveDirectory);
                        var defaultSaveLocalDir = new Uri(defaultSaveDirectory);
                        if (Directory.Exists(defaultSaveLocalDir.LocalPath))
                        {
                            dialog.InitialDirectory = defaultSaveLocalDir.LocalPath;
                        }
                    }
                }

                // open the save-file view
                var filterDict = new Dictionary<int, IExportFilter>();
                // Filter indexes in the save dialog start at 1, and index 1 is the built-in tax
                // file type. With two registered exporters, they map to indexes 2 and 3.
                var index = 2; // because of the default tax-filter at index 1
                foreach (var importer in DataImporterExporterManager.Instance.RegisteredExporters)
                {
                    // Each exporter adds a "name|pattern" pair to the dialog filter. The order of
                    // this loop must match the index counter so that FilterIndex maps back to the
                    // right exporter.
                    dialog.Filter += "|" + importer.FilterName + "|" + importer.FileFilter;
                    filterDict.Add(index, importer);
                    index++;
                }

                var dialogResult = dialog.ShowDialog();
                if (!dialogResult.HasValue || !dialogResult.Value)
                {
                    // The cancel is recorded so that AskToSaveCurrentDossier and
                    // LetUserConfirmedSaveCurrentSnapshotReturnDone return false and abort the
                    // action that triggered the question.
                    this.isSaveUnderCancled = true;
                    return;
                }

                fName = dialog.FileName;

                // A FilterIndex of 1 leaves selectedExporter null, which means a native save. An
                // index missing from filterDict is only logged, and the file is then saved
                // natively as well.
                if (dialog.FilterIndex > 1 && !filterDict.TryGetValue(dialog.FilterIndex, out selectedExporter))
                {
                    Logger.ErrorFormat("Cannot find filter from index {0}", dialog.FilterIndex);
                }
            }

            // A read-only target is refused before OpenFileName or any file is touched. Its recent
            // entry is dropped so the user is not offered it again.
            if (File.Exists(fName) && (File.GetAttributes(fName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // If the filepath is set to read-only, delete it from the recent items.
                this.RemoveRecentItem(fName);

                Logger.Info(Resources.ReadOnlyFileText);
                MessageBoxTaxHelper.Show(Resources.ReadOnlyFileTitle, Resources.ReadOnlyFileText, MessageBoxButton.OK, MessageBoxImage.Warning);
                this.isSaveUnderCancled = true;
                return;
            }

            // Do not save in opened filename if the save is an export.
            if (selectedExporter == null)
            {
                this.OpenFileName = fName;
            }

            using (ProgressIndicator.ShowProgressIndicator(Application.Current.MainWindow))
            {
                if (selectedExporter != null)
                {
                    selectedExporter.SaveData(fName);
                }
                else
                {
                    // prepare dossier if neceesary
                    Repository.Instance.SaveDossier();
                    Repository.Instance.Save(fName);
                    // Only native saves enter the recent list; exported files do not.
                    this.AddRecentItem(fName);
                }

                this.SetTitleText(fName);
                // The snapshot is taken after a native write, so HasChangedSinceLastSnapshot reports no
                // changes until the next edit. Exports take no snapshot.
                if (selectedExporter == null)
                {
                    Repository.Instance.TakeSnapshot();
                }
                this.IsApplicationMenuOpen = false;
            }
        }

        public void AfterDataImport(string fName)
        {
            using (ProgressIndicator.ShowProgressIndicator(Application.Current.MainWindow))
            {
                // An import has no native file behind it. OpenFileName is cleared so Save asks for
                // a name, while the title still shows the imported file.
                this.OpenFileName = null;
                this.SetTitleText(fName);
                this.IsApplicationMenuOpen = false;
            }
        }

        internal void LoadData(string fName = null)
        {
            // Unsaved changes are handled before any dialog opens. Cancel, or a cancelled save
            // dialog, aborts the load.
            if (!this.AskToSaveCurrentDossier())
            {
                return;
            }

            if (string.IsNullOrEmpty(fName))
            {
                // Generate filter out of available file-importers
                string importFilter = DataImporterExporterManager.Instance.RegisteredImporters.Aggregate(SELNEREL_DEFAULT_FILE_FILTER,
                    (current, entry) => current + string.Format(CultureInfo.InvariantCulture, ",{0}", entry.FileFilter));

                string orFilter = DataImporterExporterManager.Instance.RegisteredImporters.Aggregate(SELNEREL_DEFAULT_FILE_FILTER,
                    (current, entry) => current + string.Format(CultureInfo.InvariantCulture, ";{0}", entry.FileFilter));

                OpenFileDialog dialog = new OpenFileDialog
                {
                    CheckFileExists = true,
                    Filter = string.Format(Resources.DefaultOpenTaxFileDialogFilter, importFilter, orFilter),
                    Title = Resources.OpenFileDialogTitle
                };

                var dialogResult = dialog.ShowDialog();
                if (!dialogResult.HasValue || !dialogResult.Value)
                {
                    return;
                }

                fName = dialog.FileName;
            }
            else if (!File.Exists(fName))
            {
                this.RemoveRecentItem(fName);
                Logger.Info(Resources.FileNotFoundText);
                MessageBoxTaxHelper.Show(Resources.FileNotFoundTitle, Resources.FileNotFoundText, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            try
            {
                using (ProgressIndicator.ShowProgressIndicator(Application.Current.MainWindow))
                {
                    // The first registered importer that accepts the file is used. If none accepts
                    // it, null is passed to Load.
                    IImportFilter selectedImporter = DataImporterExporterManager.Instance.RegisteredImporters
                        .FirstOrDefault(importer => importer.CanHandleFile(fName));

                    Repository.Instance.Load(fName, selectedImporter);

                    // Determine if SelneRelFilter was selected by checking the extension of the selected file.
                    string extension = Path.GetExtension(fName);
                    // The extension is turned back into a pattern and compared with the native
                    // one, ignoring case. For example, ".TXWX" becomes "*.TXWX", which matches
                    // "*.txwx". Only native files become OpenFileName and enter the recent list.
                    if (string.Equals(SELNEREL_DEFAULT_FILE_FILTER, string.Format(CultureInfo.InvariantCulture, "*{0}", extension), StringComparison.OrdinalIgnoreCase))
                    {
                        this.OpenFileName = fName;
                        this.AddRecentItem(this.OpenFileName);
                    }
                    else
                    {
                        // Imported files get no OpenFileName, so the next Save asks for a name
                        // instead of writing over the foreign file.
                        this.OpenFileName = null;
                    }

                    this.SetTitleText(fName);
                    // The snapshot marks the freshly loaded state as unchanged for later save
                    // prompts.
                    Repository.Instance.TakeSnapshot();
                    this.IsApplicationMenuOpen = false;
                }
            }
            catch (MissingDossierException)
            {
                MessageBoxTaxHelper.Show(Application.Current.MainWindow, Resources.LoadDossierErrorTitle, Resources.NoDossierText, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TooManyDossiersException)
            {
                MessageBoxTaxHelper.Show(Application.Current.MainWindow, Resources.LoadDossierErrorTitle, Resources.MoreDossiersText, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                MessageBoxTaxHelper.Show(Application.Current.MainWindow, Resources.LoadDossierErrorTitle, e.Message, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Asks the user to decide if the current dossier should be saved
        /// </summary>
        /// <returns>Returns true if the user should not save or saved the dossier; otherwise false.</returns>
        public bool AskToSaveCurrentDossier()
        {
            // The user is only asked when the repository differs from the last snapshot. Otherwise
            // this returns true and the caller goes ahead.
            if (Repository.Instance.HasChangedSinceLastSnapshot())
            {
                var confirmSave = DXMessageBox.Show(Application.Current.MainWindow, Resources.SaveCurrentDossierMessage, Resources.SaveCurrentDossierTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);

                switch (confirmSave)
                {
                    case MessageBoxResult.No:
                        // No falls through to return true, which discards the changes.
                        break;

                    case MessageBoxResult.Yes:
                        this.SaveData();
                        // Yes returns true only when the save was not cancelled in its file
                        // dialog.
                        return !this.isSaveUnderCancled;

                    case MessageBoxResult.Cancel:
                        return false;
                }
            }

            return true;
        }

        private void SetTitleText(string fullFileName)
        {
            // Sets title of main window while a new or an existing tax context will be loaded
            if (string.IsNullOrEmpty(fullFileName))
            {
                this.Title = Resources.MainViewModelTitleText;
            }
            else
            {
                FileInfo info = new FileInfo(fullFileName);
                // Only the file name part is shown in the title, not the folder.
                this.Title = string.Format(CultureInfo.CurrentCulture, Resources.MainViewModelTitleTextWithOpenedFile, info.Name, Resources.MainViewModelTitleText);
            }
        }

        private void InitializeRecentItems()
        {
            StringCollection recentItemsStingCollection = RecentlyUsedSettings.Instance.LastRecentlyUsedList;
            StringCollection pinnedItemsStringCollection = RecentlyUsedSettings.Instance.LastRecentlyUsedPinnedList;

            if (recentItemsStingCollection != null)
            {
                foreach (string fn in recentItemsStingCollection)
                {
                    // Unpinned entries are restored before pinned ones. Each call removes any
                    // earlier entry with the same path, so a path stored in both lists ends up
                    // pinned.
                    this.AddRecentItem(fn, false, false);
                }
            }

            if (pinnedItemsStringCollection != null)
            {
                foreach (string fn in pinnedItemsStringCollection)
                {
                    this.AddRecentItem(fn, true, false);
                }
            }
        }

        private void OnRecentItemClicked(object sender, EventArgs e)
        {
            RecentItemViewModel item = sender as RecentItemViewModel;
            if (item != null)
            {
                this.LoadData(item.FilePath);
            }
        }

        /// <summary>
        /// A null isPinned means "keep whatever pin state the path already has", as used after a
        /// save or load. true or false is passed when restoring the persisted lists at startup.
        /// </summary>
        private void AddRecentItem(string openFileName, bool? isPinned = null, bool insertAtTop = true)
        {
            var addItemIsPinned = isPinned ?? false;

            if (!isPinned.HasValue)
            {
                RecentItemViewModel pinnedItem =
                    RecentItemsPinned.FirstOrDefault(fn => string.Equals(fn.FilePath, this.OpenFileName, StringComparison.OrdinalIgnoreCase));
                if (pinnedItem != null)
                {
                    addItemIsPinned = pinnedItem.IsPinned;
                }
            }

            // Any existing entry for the path is removed first, so a path appears at most once
            // across both lists. The removal also drops that entry's event handlers.
            this.RemoveRecentItem(openFileName);
            RecentItemViewModel newItem = new RecentItemViewModel(openFileName, addItemIsPinned);
            newItem.RecentItemClicked += this.OnRecentItemClicked;
            newItem.PinUnpinClicked += this.OnPinUnpinItemClicked;

            // New activity goes to the top. Startup passes insertAtTop false so the stored order
            // is rebuilt as it was.
            if (insertAtTop)
            {
                if (newItem.IsPinned)
                {
                    this.RecentItemsPinned.Insert(0, newItem);
                }
                else
                {
                    this.RecentItems.Insert(0, newItem);
                }
            }
            else
            {
                if (newItem.IsPinned)
                {
                    this.RecentItemsPinned.Add(newItem);
                }
                else
                {
                    this.RecentItems.Add(newItem);
                }
            }
        }

        private void OnPinUnpinItemClicked(object sender, EventArgs e)
        {
            RecentItemViewModel item = sender as RecentItemViewModel;
            if (item != null)
            {
                // IsPinned has already been toggled on the item when this runs. The item is moved
                // to the list that matches its new state, and the Contains checks keep it from
                // being added twice.
                if (item.IsPinned)
                {
                    if (!this.RecentItemsPinned.Contains(item))
                    {
                        this.RecentItemsPinned.Add(item);
                    }

                    if (this.RecentItems.Contains(item))
                    {
                        this.RecentItems.Remove(item);
                    }
                }
                else
                {
                    if (this.RecentItemsPinned.Contains(item))
                    {
                        this.RecentItemsPinned.Remove(item);
                    }

                    if (!this.RecentItems.Contains(item))
                    {
                        this.RecentItems.Add(item);
                    }
                }
            }

            // These notifications let bindings showing or hiding each list section refresh after
            // an item moves.
            this.RaisePropertyChanged(() => this.RecentItemsContainsPinnedItems);
            this.RaisePropertyChanged(() => this.RecentItemsContainsUnpinnedItems);
        }

        public bool RecentItemsContainsPinnedItems
        {
            get { return this.RecentItemsPinned.Any(); }
        }

        public bool RecentItemsContainsUnpinnedItems
        {
            get { return this.RecentItems.Any(); }
        }

        private void RemoveRecentItem(string openFileName)
        {
            // Paths are compared ignoring case. The unpinned list is searched first, and only one
            // entry is removed per call.
            RecentItemViewModel item = this.RecentItems.FirstOrDefault(ri => string.Equals(ri.FilePath, openFileName, StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                item.RecentItemClicked -= this.OnRecentItemClicked;
                item.PinUnpinClicked -= this.OnPinUnpinItemClicked;
                this.RecentItems.Remove(item);
                return;
            }

            // Otherwise check pinned items
            item = this.RecentItemsPinned.FirstOrDefault(ri => string.Equals(ri.FilePath, openFileName, StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                item.RecentItemClicked -= this.OnRecentItemClicked;
                item.PinUnpinClicked -= this.OnPinUnpinItemClicked;
                this.RecentItemsPinned.Remove(item);
            }
        }

        private void UpdateRecentItems()
        {
            StringCollection recentItems = new StringCollection();
            StringCollection pinnedItems = new StringCollection();

            // At most the first 10 entries of each list are persisted. Recent entries beyond that
            // are dropped at the next start.
            foreach (RecentItemViewModel rItem in this.RecentItems.Take(10))
            {
                recentItems.Add(rItem.FilePath);
            }

            foreach (RecentItemViewModel rItem in this.RecentItemsPinned.Take(10))
            {
                pinnedItems.Add(rItem.FilePath);
            }

            RecentlyUsedSettings.Instance.LastRecentlyUsedList = recentItems;
            RecentlyUsedSettings.Instance.LastRecentlyUsedPinnedList = pinnedItems;
            RecentlyUsedSettings.Instance.Save();
        }

        private void SendFeedback(object o)
        {
            // An existing feedback window is reused unless it is disabled or has been closed.
            // Closing it sets the field back to null.
            if (this.feedbackWindow == null || !this.feedbackWindow.IsEnabled)
            {
                this.feedbackWindow = new FeedbackWindow(new FeedbackViewModel());
            }

            this.feedbackWindow.Owner = Application.Current.MainWindow;
            this.feedbackWindow.Closed += this.FeedbackWindowOnClosed;

            // Show is skipped for a window that is already visible, and Activate brings it to the
            // front either way.
            if (!this.feedbackWindow.IsVisible)
            {
                this.feedbackWindow.Show();
            }

            this.feedbackWindow.Activate();
        }

        private static void OpenIntro(object o)
        {
            Window information = new Views.Intro.IntroWindow();
            information.Owner = Application.Current.MainWindow;
            // The intro window is modal and owned by the main window.
            information.ShowDialog();
        }

        private void StartIsl(object o)
        {
            try
            {
                var islStartInfo = new ProcessStartInfo(ISL_LIGHT_CLIENT);
                // The executable name has no path. The working directory is set to this assembly's
                // folder, and a client placed there is expected to be found.
                islStartInfo.WorkingDirectory = AssemblyHelper.GetAssemblyPath(this.GetType().Assembly);
                Process.Start(islStartInfo);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot start isl light client", ex);

                var errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCannotStartIsl, ex.Message);
                DXMessageBox.Show(
                    Application.Current.MainWindow,
                    errorMessage,
                    Resources.ErrorTitleCannotStartIsl,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        private void FeedbackWindowOnClosed(object sender, EventArgs eventArgs)
        {
            if (this.feedbackWindow == null)
            {
                return;
            }

            // Clearing the field makes the next feedback request build a new window, because a
            // closed WPF window cannot be shown again.
            this.feedbackWindow.Closed -= this.FeedbackWindowOnClosed;
            this.feedbackWindow = null;
        }

        /// <summary>
        /// Value of the currently selected ribbon page change callback
        /// </summary>
        /// <param name="dependencyObject">Instance of MainWindowViewModel</param>
        /// <param name="dependencyPropertyChangedEventArgs">Empty</param>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            (dependencyObject as MainWindowViewModel)?.SelectedRibbonChanged(dependencyPropertyChangedEventArgs.OldValue);
        }

        /// <summary>
        /// Get or sets the current selected ribbon page
        /// </summary>
        public RibbonPage SelectedRibbonPage
        {
            get => (RibbonPage)this.GetValue(SelectedRibbonPageProperty);
            // Setting this property raises PropertyChangedCallback, which may queue a restore of
            // the previous page while contextual tabs are being switched.
            set => this.SetValue(SelectedRibbonPageProperty, value);
        }

        private void SelectedRibbonChanged(object oldValue)
        {
            // This only acts while ActivateContextualTab holds ribbonPageLocked. It also needs a
            // previous page to go back to, and ribbonPageChanging must not already be set.
            // Toggling contextual tab visibility can make the ribbon pick a different page. This
            // handler undoes that change so the user stays on the page they had.
            if (!this.ribbonPageLocked || oldValue == null || this.ribbonPageChanging)
            {
                return;
            }

            // This flag is set before queuing the restore. It keeps further selection changes from
            // queuing more restores until SetRibbonPage clears it in its finally block.
            this.ribbonPageChanging = true;
            // The restore is queued on the dispatcher rather than run inside the change callback.
            // It therefore runs after ActivateContextualTab has finished and released
            // ribbonPageLocked. This means setting SelectedRibbonPage back to the old page does
            // not trigger another restore.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
            delegate
            {
                // restore when re-selecting a ribbon page
                this.SetRibbonPage((RibbonPage)oldValue);
            }));
        }

        private void SetRibbonPage(RibbonPage value)
        {
            try
            {
                // Assigning the property raises PropertyChangedCallback, which calls
                // SelectedRibbonChanged. This happens while ribbonPageChanging is still true, so
                // that call returns early.
                this.SelectedRibbonPage = value;
            }
            finally
            {
                // The flag is cleared in finally so that an exception from the ribbon cannot leave
                // restoring switched off for good.
                this.ribbonPageChanging = false;
            }
        }

        /// <inheritdoc />
        public void SetOverlayContent(object view)
        {
            this.OverlayContent = view;
        }

        public object OverlayContent
        {
            get { return GetValue(OverlayContentProperty); }
            set { SetValue(OverlayContentProperty, value); }
        }

        public static readonly DependencyProperty OverlayContentProperty =
            DependencyProperty.Register(
                PropertyHelper<MainWindowViewModel>.GetPropertyName(x => x.OverlayContent),
                typeof(object),
                typeof(MainWindowViewModel));

        /// <summary>
        /// Represents the <see cref="SelectedRibbonPage"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SelectedRibbonPageProperty = DependencyProperty.Register(
            PropertyHelper<MainWindowViewModel>.GetPropertyName(p => p.SelectedRibbonPage),
            typeof(RibbonPage),
            typeof(MainWindowViewModel),
            new PropertyMetadata(null, PropertyChangedCallback));

        /// <summary>
        /// ribbonPageChanging and ribbonPageLocked together control the restore of the previous
        /// ribbon page in SelectedRibbonChanged.
        /// </summary>
        private bool ribbonPageChanging;
        private bool ribbonPageLocked;
        /// <summary>
        /// This maps shared keys to the pages created for them. Only non-empty keys are stored.
        /// </summary>
        private readonly Dictionary<string, RibbonPage> sharedKeyToRibbonPage = new Dictionary<string, RibbonPage>();
    }
}
