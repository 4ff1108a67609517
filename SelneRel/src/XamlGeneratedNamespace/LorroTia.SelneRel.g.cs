#pragma warning disable 1591

namespace XamlGeneratedNamespace {
    
    
    /// <summary>
    /// GeneratedInternalTypeHelper
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class GeneratedInternalTypeHelper : global::System.Windows.Markup.InternalTypeHelper {

        protected override object CreateInstance(global::System.Type type, global::System.Globalization.CultureInfo culture) {
            return global::System.Activator.CreateInstance(type, ((global::System.Reflection.BindingFlags)(((global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public) 
                            | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.CreateInstance)))), null, null, culture);
        }

        protected override object GetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, global::System.Globalization.CultureInfo culture) {
            return propertyInfo.GetValue(target, global::System.Reflection.BindingFlags.Default, null, null, culture);
        }

        protected override void SetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, object value, global::System.Globalization.CultureInfo culture) {
            propertyInfo.SetValue(target, value, global::System.Reflection.BindingFlags.Default, null, null, culture);
        }

        protected override global::System.Delegate CreateDelegate(global::System.Type delegateType, object target, string handler) {
            return ((global::System.Delegate)(target.GetType().InvokeMember("_CreateDelegate", (global::System.Reflection.BindingFlags.InvokeMethod | (global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)), null, 
                            target, new object[] {
                                delegateType,
                                handler}, null)));
        }

        protected override void AddEventHandler(global::System.Reflection.EventInfo eventInfo, object target, global::System.Delegate handler) {
            eventInfo.AddEventHandler(target, handler);
        }
    }
}

namespace LorroTia.SelneRel {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application {
        
        private const string DEFAULT_FONT_FAMILY = "DefaultFontFamily";
        
        private static readonly LorroTia.EvriVia.Logging.ILogger Logger = LorroTia.EvriVia.Logging.LogManager.GetLogger(typeof(App));
        
        private bool _initializationCompleted;
        
        private bool _contentLoaded;
        
        public static LorroTia.SelneRel.Startup.ISplashStatus SplashScreen { get; private set; }
        
        private App() {
        }
        
        public App(LorroTia.SelneRel.Startup.ISplashStatus splashScreen) {
            this.InitializeComponent();
            SplashScreen = splashScreen;
            this.SetDefaultFontFamily();
        }
        
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            
            System.Threading.Tasks.Task intializeApplicationTask = new System.Threading.Tasks.Task(InitializeApplication);
            base.OnStartup(e);
            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureBegin);
            
            intializeApplicationTask.ContinueWith(t => {
                SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureEnd);
                SplashScreen.CloseSplashScreen();
                if (t.IsFaulted || !this._initializationCompleted) {
                    return;
                }
                this.MainWindow.Activate();

                ShowIntroWindow();
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            
            intializeApplicationTask.ContinueWith(RethrowExceptionInMainThread, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            
            intializeApplicationTask.ContinueWith(task => {
                SplashScreen.CloseSplashScreen();
            }, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted, System.Threading.Tasks.TaskScheduler.Default);

            intializeApplicationTask.ContinueWith(MeasureStartupTime);
            
            intializeApplicationTask.Start();
        }
        
        private void SetRasterizerLicense() {
            if (Apitron.Licensing.RasterizerLicense.LicenseState != Apitron.Licensing.LicenseState.Licensed) {
                Apitron.Licensing.RasterizerLicense.SetLicense("YOUR_APITRON_LICENSE_KEY");
            }
            if (Apitron.Licensing.RasterizerLicense.LicenseState != Apitron.Licensing.LicenseState.Licensed) {
                Logger.Error(string.Format("pdf to image licence is {0}", Apitron.Licensing.RasterizerLicense.LicenseState));
            }
        }
        
        private void MeasureStartupTime(System.Threading.Tasks.Task t) {
            this.Dispatcher.BeginInvoke(new System.Action(ApplicationEntryPoint.LogStartupTime), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }
        
        private void ShowIntroWindow() {
            if (!LorroTia.SelneRel.Properties.Settings.Default.DoNotShowTutorialAgain) {
                System.Windows.Window introWindow = new Views.Intro.IntroWindow();
                introWindow.Owner = this.MainWindow;
                introWindow.ShowDialog();
            }
        }
        
        private void SetDefaultFontFamily() {
            System.Windows.Documents.TextElement.FontFamilyProperty.OverrideMetadata(
                typeof(System.Windows.Documents.TextElement), 
                new System.Windows.FrameworkPropertyMetadata(FindResource(DEFAULT_FONT_FAMILY)));
            System.Windows.Controls.TextBlock.FontFamilyProperty.OverrideMetadata(
                typeof(System.Windows.Controls.TextBlock), 
                new System.Windows.FrameworkPropertyMetadata(FindResource(DEFAULT_FONT_FAMILY)));
        }
        
        private void InitializeApplication() {
            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureDiagnostics);
            this.ConfigureGlobalExceptionHandling();
            if (this.CheckForUpdateRegisterInstaller()) {
                return;
            }
            LorroTia.SelneRel.DataManager.Repository.Instance.InitializeDbAsync().ContinueWith(RethrowExceptionInMainThread, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            LorroTia.SelneRel.CantonFlag.ChangeLogHistoryInfoProvider changeLogHistoryInfoProvider = new LorroTia.SelneRel.CantonFlag.ChangeLogHistoryInfoProvider();
            LorroTia.SelneRel.CantonFlag.CantonInfoProviderController.Instance.RegisterInfoProvider(changeLogHistoryInfoProvider);
            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureComponents);
            this.Dispatcher.Invoke(new System.Action(this.ConfigureComponents));

            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.CheckLicense);
            if (!this.CheckLincense()) {
                return;
            }
            LorroTia.EvriVia.Licensing.Common.LicenseContract.LicenseContainer license = LorroTia.EvriVia.Licensing.Client.Business.Manager.GetLicense();
            bool isFive = license == null ? true : license.LicenseInformation.IsFive;
            if (isFive) {
                LorroTia.EvriVia.Statistics.Client.StatisticsSettings.Instance.IsStatisticsEnabled = false;
            }

            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureModules);
            this.Dispatcher.Invoke(new System.Action(this.ConfigureModules));

            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.ConfigureEnd);
            this.Dispatcher.Invoke(new System.Action(this.ConfigureHelp));
            //Set license for pdf to image
            this.Dispatcher.Invoke(new System.Action(SetRasterizerLicense));
            SplashScreen.ChangeStatusMessage(LorroTia.SelneRel.Startup.StatusMessage.LoadingData);

            SplashScreen.TopMost = false;

            this.Dispatcher.BeginInvoke(new System.Action(this.LoadFileFromCommandLineArgument));
            this.Dispatcher.Invoke(()=>{
            }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            this._initializationCompleted = true;
        }
        
        private void RethrowExceptionInMainThread(System.Threading.Tasks.Task task) {
            if (task.Exception != null && task.Exception.InnerException != null) {
                this.Dispatcher.Invoke(new System.Action(() => {
                    throw task.Exception.InnerException;
                }));
            }
        }
        
        private void LoadFileFromCommandLineArgument() {
            string[] args = System.Environment.GetCommandLineArgs();
            
            if (args.Length == 2) {
                string path = args[1];
                
                ViewModel.ViewModelLocator.MainWindow.LoadData(path);
            }
        }
        
        private bool CheckForUpdateRegisterInstaller() {
            if(global::SelneRel.Updater.ApplicationUpdateController.Instance.IsAutoUpdateEnabled) {
                bool doUpdateInProgress = this.Dispatcher.Invoke(() => global::SelneRel.Updater.ApplicationUpdateController.Instance.HasDownloadedUpdateReadyToInstall());
                
                if(doUpdateInProgress) {
                    SplashScreen.TopMost = false;
                    bool doUpdate = this.Dispatcher.Invoke(() => Views.ApplyUpdatesAskWindow.AskDoUpdate(this.MainWindow, global::SelneRel.Updater.ApplicationUpdateController.Instance));
                    if(doUpdate) {
                        doUpdate = this.Dispatcher.Invoke(Helpers.UpdaterHelper.CheckForUpdateConditions);
                    }

                    if(doUpdate && this.Dispatcher.Invoke(Helpers.UpdaterHelper.PerformUpdate)) {
                        return true;
                    }
                    SplashScreen.TopMost = true;
                } else {
                    this.Dispatcher.Invoke(() => {
                        global::SelneRel.Updater.ApplicationUpdateController.Instance.CheckAndDownloadUpdateAsync();
                    });
                }
            }

            return false;
        }
        
        private bool CheckLincense() {
            System.Version productVersion = LorroTia.EvriVia.UtilitiesStandard.Reflection.AssemblyHelper.GetProductVersion(typeof(App).Assembly);
            string applicationVersionString = productVersion.ToString();
            if (!this.Dispatcher.Invoke(() => LorroTia.EvriVia.Licensing.Client.FlowControl.Controller.CheckLicense(applicationVersionString, null, SelneRel.Resources.Icons.ApplicationIcon, this.MainWindow.Background))) {
                LorroTia.SelneRel.DataManager.Repository.Instance.TakeSnapshot();
                this.Dispatcher.Invoke(new System.Action(() => {
                    System.Windows.Application.Current.Shutdown();
                }), System.Windows.Threading.DispatcherPriority.Normal);
                return false;
            }
            return true;
        }

        private void ConfigureComponents() {
            System.Windows.EventManager.RegisterClassHandler(
                typeof(DevExpress.Xpf.Editors.TextEdit),
                System.Windows.UIElement.GotFocusEvent,
                new System.Windows.RoutedEventHandler((s, e) => {
                    var textEdit = (DevExpress.Xpf.Editors.TextEdit)s;
                    if (!textEdit.IsReadOnly) {
                        textEdit.Dispatcher.BeginInvoke(new System.Action(textEdit.SelectAll));
                    }
                }));
        }
        
        private void ConfigureGlobalExceptionHandling() {
            System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            System.Windows.Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
        }
        
        private void ConfigureModules() {
            string startupPath = LorroTia.EvriVia.UtilitiesStandard.Reflection.AssemblyHelper.GetStartupPath();
            if (string.IsNullOrWhiteSpace(startupPath)) {
                startupPath = System.Environment.CurrentDirectory;
            }
            LorroTia.SelneRel.ModuleHandler.ModuleLoading.PathTypeLocator resolver = new LorroTia.SelneRel.ModuleHandler.ModuleLoading.PathTypeLocator(startupPath);
            
            LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.Initialize(resolver, ViewModel.ViewModelLocator.MainWindow);

            LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.LoadModules();

            LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.InitializeModules();

            ActivateStartupModule();

            LorroTia.SelneRel.DataManager.Repository.Instance.TakeSnapshot();
        }
        
        private static void ActivateStartupModule() {
            System.Guid startupModuleId = LorroTia.SelneRel.SelneRelSettings.Instance.StartupModuleId;

            LorroTia.SelneRel.ModuleHandler.ITaxModule startupModule = LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.GetRegisteredModule(startupModuleId);
            if(startupModule == null) {
                startupModule = LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.GetRegisteredModule(LorroTia.SelneRel.SelneRelSettings.Instance.DefaultStartupModuleId);
            }
            if(startupModule == null) {
                return;
            }

            try {
                LorroTia.SelneRel.ModuleHandler.TaxModuleManager.Instance.ActivateModule(startupModule, true);
            } catch(System.Exception ex) {
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Startup module '{0}' could not be loaded", startupModuleId);
                Logger.Error(message, ex);
            }
        }
        
        private void ConfigureHelp() {
            string startupPath = LorroTia.EvriVia.UtilitiesStandard.Reflection.AssemblyHelper.GetAssemblyPath(System.Reflection.Assembly.GetExecutingAssembly());
            if (string.IsNullOrWhiteSpace(startupPath)) {
                startupPath = System.Environment.CurrentDirectory;
            }
            string filename = string.Format(System.Globalization.CultureInfo.CurrentCulture, LorroTia.SelneRel.Properties.Settings.Default.HelpFileFullName, System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            if (!System.IO.File.Exists(System.IO.Path.Combine(startupPath, filename))) {
                filename = LorroTia.SelneRel.Properties.Settings.Default.HelpFileFullNameFallBack;
            }

            LorroTia.SelneRel.Help.HelpProvider.HelpAttachedProperty.SetFilename(System.IO.Path.Combine(startupPath, filename));
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            if (LorroTia.SelneRel.Logic.GlobalExceptionHandler.HandleException(e.Exception)) {
                e.Handled = true;
            } else {
                e.Handled = true;
                e.Dispatcher.Invoke(new System.Action(delegate {
                    System.Windows.Application.Current.Shutdown();
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e) {
            LorroTia.SelneRel.Logic.GlobalExceptionHandler.HandleException(e.ExceptionObject);
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\App.xaml"

            System.Uri resourceLocater = new System.Uri("/SelneRel;component/app.xaml", System.UriKind.Relative);
            
            #line default
            #line hidden

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.STAThreadAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        public static void Main() {
            LorroTia.SelneRel.App app = new LorroTia.SelneRel.App();
            app.InitializeComponent();
            app.Run();
        }
    }
    
    /// <summary>
    /// ApplicationEntryPoint
    /// </summary>
    public sealed class ApplicationEntryPoint {
        
        private static readonly LorroTia.EvriVia.Logging.ILogger Logger = LorroTia.EvriVia.Logging.LogManager.GetLogger(typeof(ApplicationEntryPoint));
        
        private static readonly System.Diagnostics.Stopwatch StartupStopwatch = new System.Diagnostics.Stopwatch();
        
        private ApplicationEntryPoint() {
        }
        
        [System.STAThread] 
        public static void Main() {
            StartupStopwatch.Start();

            ConfigureLogging();
            
            Logic.AssemblyResolver.Instance.Initialize();

            UpgradeSettings();
            
            ConfigureLanguage();

            if (SelneRelSettings.Instance.IsCustomerExperienceProgramEnabledOverridden) {
                LorroTia.EvriVia.Statistics.Client.StatisticsSettings.Instance.IsStatisticsEnabled = SelneRelSettings.Instance.CustomerExperienceProgramEnabled;
            }

            LorroTia.SelneRel.Logic.ProxySettings.SetDefaultWebRequestProxySettings();

            System.Threading.ManualResetEvent waiter = new System.Threading.ManualResetEvent(false);
            LorroTia.SelneRel.Startup.ISplashStatus splashScreen = null;
            
            //http://msdn.microsoft.com/de-de/library/system.windows.threading.dispatcher.run.aspx
            System.Threading.Thread splashScreenThread;
            splashScreenThread = new System.Threading.Thread(() => {
                // is executed in different thread so the language is reset here
                ConfigureLanguage();

                splashScreen = new LorroTia.SelneRel.Startup.SplashScreenViewModel();
                var window = new LorroTia.SelneRel.Startup.SplashScreenWindow() { DataContext = splashScreen };
                window.Show();
                
                waiter.Set();
                System.Windows.Threading.Dispatcher.Run();
            }) {IsBackground = true, Name = "SelneRelSplashScreen"};
            
            // thread is started as STA thread
            splashScreenThread.SetApartmentState(System.Threading.ApartmentState.STA);
            splashScreenThread.Start();

            waiter.WaitOne();

            App app = new App(splashScreen);
            app.Run();
        }

        internal static void LogStartupTime() {
            StartupStopwatch.Stop();
            Logger.Performance("Startup time: ", StartupStopwatch.Elapsed);

            LorroTia.EvriVia.Statistics.Client.StatisticsManager.Instance.LogStatistic(10000, "SelneRel started", StartupStopwatch.ElapsedMilliseconds);
        }
        
        private static void UpgradeSettings() {
            LorroTia.SelneRel.Config.TaxSettingsProviderExtension.RegisterTaxSettingsProviderIfRequired(Properties.Settings.Default);
            if (Properties.Settings.Default.UpgradeRequired) {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Called when the Language in config file is changed. Needs to be called also at the very
        /// startup of the application, because platform depend language may differ from wanted language.
        /// 
        /// In all activities where you load something wich has Language dependency, this needs to be called first.
        /// </summary>
        private static void ConfigureLanguage() {
            LorroTia.EvriVia.UtilitiesStandard.Localization.Language activeLanguage = LorroTia.SelneRel.Logic.ActiveLanguageConfiguration.GetActiveLanguage();
            // changes culture for current UI thread (for working with port like wpf)
            System.Threading.Thread.CurrentThread.CurrentUICulture = activeLanguage.GetCultureInfo();
            // resets the cache
            LorroTia.SelneRel.Logic.ActiveLanguageConfiguration.Reset();
        }
        
        private static void ConfigureLogging() {
            System.Reflection.Assembly executingAssembly = typeof(ApplicationEntryPoint).Assembly;

            LorroTia.EvriVia.Logging.LogConfigurator.ConfigureFromAppConfig(executingAssembly);
            LorroTia.EvriVia.Logging.LogConfigurator.AddAppender(LorroTia.EvriVia.Logging.Appender.MemoryLogAppender.Default, executingAssembly);
            if (Properties.Settings.Default.DiagnosticsLogSize > 0) {
                LorroTia.EvriVia.Logging.Appender.MemoryLogAppender.Default.MaxLogSize = Properties.Settings.Default.DiagnosticsLogSize;
            }

            LorroTia.EvriVia.Logging.PerformanceLogging.PerformanceLogAppender.Default.IsEnabled = true;
        }
    }
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public class MainWindow : DevExpress.Xpf.Ribbon.DXRibbonWindow, System.Windows.Markup.IComponentConnector {
        
        private System.Windows.Input.ICommand _openPrintViewCommand;
        
        internal MainWindow mainWindow;
        
        internal DevExpress.Xpf.Bars.BarManager TaxBarManager;
        
        internal DevExpress.Xpf.Bars.BarButtonItem bSave;
        
        internal DevExpress.Xpf.Bars.BarButtonItem bOpen;
        
        internal DevExpress.Xpf.Bars.BarButtonItem bNew;
        
        internal DevExpress.Xpf.Bars.BarButtonItem bPrint;
        
        internal DevExpress.Xpf.Bars.BarStaticItem helpItem;
        
        internal DevExpress.Xpf.Bars.BarStaticItem tutorialItem;
        
        internal DevExpress.Xpf.Bars.BarStaticItem islLightClientItem;
        
        internal DevExpress.Xpf.Bars.BarStaticItem videoItem;
        
        internal DevExpress.Xpf.Bars.BarSplitButtonItem bHelp;
        
        internal DevExpress.Xpf.Bars.BarButtonItem bFeedback;
        
        internal DevExpress.Xpf.Bars.BarButtonItem updateItem;
        
        internal DevExpress.Xpf.Bars.BarEditItem StatusBarItemZoom;
        
        internal DevExpress.Xpf.Ribbon.RibbonControl MainRibbonControl;
        
        internal DevExpress.Xpf.Ribbon.BackstageViewControl backstageControl;
        
        internal DevExpress.Xpf.Ribbon.BackstageTabItem printTab;
        
        internal DevExpress.Xpf.Ribbon.RibbonStatusBarControl StatusBar;
        
        internal System.Windows.Controls.Grid ContentGrid;
        
        internal System.Windows.Controls.Frame contentFrame;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// Creates a new instance of the MainWindow class.
        /// </summary>
        public MainWindow() {
            this.InitializeComponent();
            
            this.Closing += this.ViewModel.MainWindowClosing;
            this.Closed += this.ViewModel.MainWindowClosed;
            this.Loaded += this.ViewModel.Loaded;

            LorroTia.EvriVia.WpfControls.UserControls.ProgressIndicator.DefaultLocation = this.ContentGrid;

            this.contentFrame.Navigated += this.ContentNavigated;

            this.ContentGrid.PreviewMouseWheel += this.MainWindowPreviewMouseWheel;
        }
        
        /// <summary>
        /// Gets the <see cref="LorroTia.SelneRel.ViewModel.MainWindowViewModel"/> instance assigned to this <see cref="MainWindow"/>.
        /// </summary>
        public LorroTia.SelneRel.ViewModel.MainWindowViewModel ViewModel {
            get {
                return (LorroTia.SelneRel.ViewModel.MainWindowViewModel)this.DataContext;
            }
        }

        public System.Windows.Input.ICommand OpenPrintViewCommand {
            get {
                return this._openPrintViewCommand ?? (this._openPrintViewCommand = new LorroTia.EvriVia.WpfControls.Commands.RelayCommand(this.OpenPrintView));
            }
        }
        
        private void OpenPrintView(object o) {
            this.backstageControl.IsOpen = true;
            this.backstageControl.SelectedTab = this.printTab;
        }
        
        private void ContentNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e) {

            this.contentFrame.NavigationService.RemoveBackEntry();
        }
        
        private void MainWindowPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != System.Windows.Input.ModifierKeys.None) {
                bool zoomIn = e.Delta > 0;
                this.ViewModel.ScaleContentGrid(zoomIn);
            }
        }
        
        private void LicensingPageActivated(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.ContentControl contentControl = (System.Windows.Controls.ContentControl)sender;
            contentControl.Content = new Views.Licensing.LicensingMenuView();
            contentControl.Loaded -= this.LicensingPageActivated;
        }
        
        private void AboutPageActivated(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.ContentControl contentControl = (System.Windows.Controls.ContentControl)sender;
            contentControl.Content = new Views.AboutPageView();
            contentControl.Loaded -= this.AboutPageActivated;
        }
        
        private void ReportingViewActivated(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.ContentControl contentControl = (System.Windows.Controls.ContentControl)sender;
            contentControl.Content = new Views.Reporting.ReportingView();
            contentControl.Loaded -= this.ReportingViewActivated;
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SelneRel;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return ((System.Delegate)(System.Delegate.CreateDelegate(delegateType, this, handler)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.mainWindow = ((MainWindow)(target));
            return;
            case 2:
            this.TaxBarManager = ((DevExpress.Xpf.Bars.BarManager)(target));
            return;
            case 3:
            this.bSave = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 4:
            this.bOpen = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 5:
            this.bNew = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 6:
            this.bPrint = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 7:
            this.helpItem = ((DevExpress.Xpf.Bars.BarStaticItem)(target));
            return;
            case 8:
            this.tutorialItem = ((DevExpress.Xpf.Bars.BarStaticItem)(target));
            return;
            case 9:
            this.islLightClientItem = ((DevExpress.Xpf.Bars.BarStaticItem)(target));
            return;
            case 10:
            this.videoItem = ((DevExpress.Xpf.Bars.BarStaticItem)(target));
            return;
            case 11:
            this.bHelp = ((DevExpress.Xpf.Bars.BarSplitButtonItem)(target));
            return;
            case 12:
            this.bFeedback = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 13:
            this.updateItem = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
            return;
            case 14:
            this.StatusBarItemZoom = ((DevExpress.Xpf.Bars.BarEditItem)(target));
            return;
            case 15:
            this.MainRibbonControl = ((DevExpress.Xpf.Ribbon.RibbonControl)(target));
            return;
            case 16:
            this.backstageControl = ((DevExpress.Xpf.Ribbon.BackstageViewControl)(target));
            return;
            case 17:
            this.printTab = ((DevExpress.Xpf.Ribbon.BackstageTabItem)(target));
            return;
            case 18:
            
            #line 67 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).Loaded += new System.Windows.RoutedEventHandler(this.ReportingViewActivated);
            
            #line default
            #line hidden
            return;
            case 19:
            
            #line 74 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).Loaded += new System.Windows.RoutedEventHandler(this.LicensingPageActivated);
            
            #line default
            #line hidden
            return;
            case 20:
            
            #line 101 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).Loaded += new System.Windows.RoutedEventHandler(this.AboutPageActivated);
            
            #line default
            #line hidden
            return;
            case 21:
            this.StatusBar = ((DevExpress.Xpf.Ribbon.RibbonStatusBarControl)(target));
            return;
            case 22:
            this.ContentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 23:
            this.contentFrame = ((System.Windows.Controls.Frame)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
    
    /// <summary>
    /// SelneRelConfig
    /// </summary>
    public class SelneRelConfig {
        
        private static SelneRelConfig _instance;
        
        private SelneRelConfig() {
        }
        
        public static SelneRelConfig Instance {
            get {
                return _instance ?? (_instance = new SelneRelConfig());
            }
        }
        
        public string ModulePath {
            get {
                return Properties.Settings.Default.ModulePath;
            }
        }
    }
}

#pragma warning restore 1591
