/*
 * A view model for a splash screen that shows a localized status line, the product version and the
 * current year, and that other threads can drive. The constructor captures the dispatcher of the
 * thread it runs on, so it must be built on the thread that owns the splash UI.
 * ChangeStatusMessage and CloseSplashScreen both go through that dispatcher with Invoke, which
 * blocks the caller until the work has run there. ChangeStatusMessage maps a StatusMessage value
 * to a resource string and writes it into the StatusText dependency property. CloseSplashScreen
 * raises BeforeClosingSplashScreen on that thread, and ShutDown ends the dispatcher's message
 * loop.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using Properties = LorroTia.SelneRel.Properties;

namespace LorroTia.SelneRel.Startup
{
    public class SplashScreenViewModel : ViewModelBase, ISplashStatus
    {
        /// <summary>
        /// Holds the StatusText value; the registered name is taken from the StatusText expression
        /// rather than written as a literal.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty =
            DependencyProperty.Register(
                PropertyHelper<SplashScreenViewModel>.GetPropertyName(x => x.StatusText),
                typeof(object),
                typeof(SplashScreenViewModel)
                );

        /// <summary>
        /// Captured once at construction; every cross-thread call and ShutDown target this
        /// dispatcher, not the caller's.
        /// </summary>
        private readonly Dispatcher currentDispatcher;
        private bool topMost;

        public SplashScreenViewModel()
        {
            currentDispatcher = Dispatcher.CurrentDispatcher;
            topMost = true;
        }

        /// <summary>
        /// Raised on the captured dispatcher by CloseSplashScreen with fresh CancelEventArgs whose
        /// Cancel value is not read afterwards.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> BeforeClosingSplashScreen;

        public string StatusText
        {
            get
            {
                return (string)GetValue(StatusTextProperty);
            }
            set
            {
                SetValue(StatusTextProperty, value);
            }
        }

        public string VersionText
        {
            // Recomputed from the executing assembly on every read.
            get { return GetVersionText(); }
        }

        public int CopyrightYear
        {
            // Taken from the local clock on every read.
            get { return DateTime.Today.Year; }
        }

        public void ShutDown()
        {
            // Stops the message loop of the dispatcher captured at construction, whichever thread
            // calls it.
            currentDispatcher.InvokeShutdown();
        }

        public bool TopMost
        {
            get
            {
                return false;
            }
            set
            {
                topMost = value;
                RaisePropertyChanged(() => TopMost);
            }
        }

        private string GetVersionText()
        {
            var productVersion = AssemblyHelper.GetProductVersion(Assembly.GetExecutingAssembly());
            return string.Format(CultureInfo.CurrentCulture, Properties.Resources.SplashScreenVersionFormat, productVersion.Major, productVersion.Minor, productVersion.Build);
        }

        public void ChangeStatusMessage(StatusMessage statusMessage)
        {
            // Runs synchronously on the captured thread because a dependency property can only be
            // written from the thread that owns its object.
            currentDispatcher.Invoke(() =>
                {
                    SetCurrentStatusMessage(statusMessage);
                });
        }

        public void CloseSplashScreen()
        {
            // With no subscribers nothing is marshaled; with subscribers the event is raised on
            // the captured thread and the caller waits until the handlers return.
            if (BeforeClosingSplashScreen != null)
            {
                currentDispatcher.Invoke(() => { BeforeClosingSplashScreen.Invoke(this, new System.ComponentModel.CancelEventArgs()); });
            }
        }

        void SetCurrentStatusMessage(StatusMessage statusMessage)
        {
            // A StatusMessage value not listed below keeps this empty string, which clears the
            // displayed text.
            var statusText = string.Empty;

            switch (statusMessage)
            {
                case StatusMessage.ConfigureBegin:
                    statusText = Properties.Resources.TextConfigureBegin;
                    break;
                case StatusMessage.ConfigureUI:
                    statusText = Properties.Resources.TextConfigureUi;
                    break;
                case StatusMessage.ConfigureToolTips:
                    statusText = Properties.Resources.TextConfigureToolTips;
                    break;
                case StatusMessage.ConfigureDiagnostics:
                    statusText = Properties.Resources.TextConfigureDiagnostics;
                    break;
                case StatusMessage.ConfigureComponents:
                    statusText = Properties.Resources.TextConfigureComponents;
                    break;
                case StatusMessage.ConfigureModules:
                    statusText = Properties.Resources.TextConfigureModules;
                    break;
                case StatusMessage.ConfigureHelp:
                    statusText = Properties.Resources.TextConfigureHelp;
                    break;
                case StatusMessage.ConfigureEnd:
                    statusText = Properties.Resources.TextConfigureEnd;
                    break;
                case StatusMessage.CheckLicense:
                    statusText = Properties.Resources.TextCheckLicense;
                    break;
                case StatusMessage.LoadingData:
                    statusText = Properties.Resources.TextLoadingData;
                    break;
            }

            // Reached only through ChangeStatusMessage's Invoke, so this write always happens on
            // the owning thread.
            StatusText = statusText;
        }
    }
}
