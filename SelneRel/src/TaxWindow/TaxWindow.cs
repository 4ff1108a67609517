/*
 * A DXWindow base for dialogs with a configurable button bar: one left and three right buttons,
 * each with dependency properties for content, command and visibility. It also carries help and
 * feedback button visibilities and a default-button choice. The constructor loads the window style
 * from a XAML resource file in this assembly and makes Esc close the window. Three lazily created
 * commands open the feedback window, a button's context menu, or a modal tutorial window. One
 * feedback window is kept while it is open and is released when it closes, so a later request
 * builds a new one.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.ViewModel.Feedback;
using LorroTia.SelneRel.Views.Feedback;
using LorroTia.SelneRel.Views.Intro;

namespace LorroTia.SelneRel.TaxWindow
{
    public class TaxWindow : DXWindow
    {
        /// <summary>
        /// The feedback window reused across command calls; it is set back to null by
        /// FeedbackWindowOnClosed.
        /// </summary>
        private FeedbackWindow feedbackWindow;
        private ICommand openFeedbackWindowCommand;
        private ICommand openPopupCommand;
        private ICommand openTutorialCommand;

        /// <summary>
        /// Created on first read and cached, so every later read and binding gets the same
        /// RelayCommand instance.
        /// </summary>
        public ICommand OpenFeedbackWindowCommand
        {
            get
            {
                return openFeedbackWindowCommand
                       ?? (openFeedbackWindowCommand = new RelayCommand(OpenFeedbackWindow));
            }
        }

        public ICommand OpenPopupCommand
        {
            // Cached like OpenFeedbackWindowCommand; the command parameter is passed on to
            // OpenPopup.
            get { return openPopupCommand ?? (openPopupCommand = new RelayCommand(OpenPopup)); }
        }

        public ICommand OpenTutorialCommand
        {
            // Cached like the other commands; each execution opens a fresh tutorial window.
            get { return openTutorialCommand ?? (openTutorialCommand = new RelayCommand(OpenTutorial)); }
        }

        /// <summary>
        /// A new IntroWindow is built on each call and shown modally with this window as owner, so
        /// ShowDialog blocks until it is closed.
        /// </summary>
        private void OpenTutorial(object obj)
        {
            var iw = new IntroWindow();
            iw.Owner = this;
            iw.ShowDialog();
        }

        /// <summary>
        /// Relative pack URI into this assembly; the loaded dictionary is expected to hold the key
        /// TaxWindowStyle.
        /// </summary>
        private static readonly Uri StyleUri = new Uri("/SelneRel;component/TaxWindow/TaxWindowStyle.xaml", UriKind.Relative);

        public TaxWindow()
        {
            // The Style assigned next is a local value and takes precedence over any style this
            // key would locate.
            DefaultStyleKey = typeof(TaxWindow);
            // No theme dictionary holds that style (its ThemeInfo attribute would make the program's
            // assembly unreadable where WPF is absent), so the window takes it from its own file.
            Style = (Style)((ResourceDictionary)Application.LoadComponent(StyleUri))["TaxWindowStyle"];

            // KeyDown bubbles up from focused children, so Esc pressed anywhere inside closes the
            // window unless a child marks the event handled first.
            KeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Close window on Esc.
            if (e.Key == Key.Escape)
            {
                Close();
            }
           
        }

        private void OpenFeedbackWindow(object obj)
        {
            // A new window is built when none is held or the held one has IsEnabled false;
            // otherwise the existing instance is reused.
            if (feedbackWindow == null || !feedbackWindow.IsEnabled)
            {
                feedbackWindow = new FeedbackWindow(new FeedbackViewModel());
            }
            feedbackWindow.Owner = this;
            feedbackWindow.Closed += FeedbackWindowOnClosed;
            // Show runs only for a hidden window, while Activate brings the window to the front in
            // both cases.
            if (!feedbackWindow.IsVisible)
            {
                feedbackWindow.Show();
            }
          
            feedbackWindow.Activate();
        }

        /// <summary>
        /// Dropping the reference makes the next command call build a new window, since a closed
        /// WPF window cannot be shown again.
        /// </summary>
        private void FeedbackWindowOnClosed(object sender, EventArgs e)
        {
            // Covers a Closed notification that arrives after the field has already been cleared.
            if (feedbackWindow == null)
            {
                return;
            }

            feedbackWindow.Closed -= FeedbackWindowOnClosed;
            feedbackWindow = null;
        }
        
        private void OpenPopup(object obj)
        {
            // The command parameter must be the Button itself; any other parameter makes this a
            // no-op.
            var button = obj as System.Windows.Controls.Button;
            if (button != null)
            {
                // Opens the button's own ContextMenu just below it, so a Button without a
                // ContextMenu throws NullReferenceException here.
                button.ContextMenu.IsEnabled = true;
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                button.ContextMenu.IsOpen = true;
            }
        }

        public Visibility SeperatorVisibility
        {
            get
            {
                // Any one of the four buttons being Visible is enough; for example, RightButton2
                // alone Visible gives Visible. Hidden counts as not visible, and with all four at
                // their Collapsed defaults the result is Collapsed.
                if ((LeftButton1Visibility == Visibility.Visible) ||
                    (RightButton1Visibility == Visibility.Visible) ||
                    (RightButton2Visibility == Visibility.Visible) ||
                    (RightButton3Visibility == Visibility.Visible))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        
        public DefaultButtonType DefaultButton
        {
            // Falls back to RightButton1 unless set; see DefaultButtonProperty.
            get { return (DefaultButtonType)GetValue(DefaultButtonProperty); }
            set { SetValue(DefaultButtonProperty, value); }
        }

        public Visibility RightButton3Visibility
        {
            get { return (Visibility)GetValue(RightButton3VisibilityProperty); }
            set { SetValue(RightButton3VisibilityProperty, value); }
        }

        public Visibility RightButton2Visibility
        {
            get { return (Visibility)GetValue(RightButton2VisibilityProperty); }
            set { SetValue(RightButton2VisibilityProperty, value); }
        }

        public Visibility RightButton1Visibility
        {
            get { return (Visibility)GetValue(RightButton1VisibilityProperty); }
            set { SetValue(RightButton1VisibilityProperty, value); }
        }

        public Visibility LeftButton1Visibility
        {
            get { return (Visibility)GetValue(LeftButton1VisibilityProperty); }
            set { SetValue(LeftButton1VisibilityProperty, value); }
        }

        public string LeftButton1Content
        {
            get { return (string)GetValue(LeftButton1ContentProperty); }
            set { SetValue(LeftButton1ContentProperty, value); }
        }
        public string RightButton2Content
        {
            get { return (string)GetValue(RightButton2ContentProperty); }
            set { SetValue(RightButton2ContentProperty, value); }
        }
        public string RightButton1Content
        {
            get { return (string)GetValue(RightButton1ContentProperty); }
            set { SetValue(RightButton1ContentProperty, value); }
        }
        public string RightButton3Content
        {
            get { return (string)GetValue(RightButton3ContentProperty); }
            set { SetValue(RightButton3ContentProperty, value); }
        }

        /// <summary>
        /// The four button commands have no default and stay null until assigned.
        /// </summary>
        public ICommand LeftButtonCommand
        {
            get { return (ICommand)GetValue(LeftButtonCommandProperty); }
            set { SetValue(LeftButtonCommandProperty, value); }
        }
        public ICommand RightButton1Command
        {
            get { return (ICommand)GetValue(RightButton1CommandProperty); }
            set { SetValue(RightButton1CommandProperty, value); }
        }
        public ICommand RightButton2Command
        {
            get { return (ICommand)GetValue(RightButton2CommandProperty); }
            set { SetValue(RightButton2CommandProperty, value); }
        }
        public ICommand RightButton3Command
        {
            get { return (ICommand)GetValue(RightButton3CommandProperty); }
            set { SetValue(RightButton3CommandProperty, value); }
        }

        /// <summary>
        /// Help and feedback visibilities default to Visible, unlike the bar buttons.
        /// </summary>
        public Visibility HelpButtonVisiblity
        {
            get { return (Visibility)GetValue(HelpButtonVisiblityProperty); }
            set { SetValue(HelpButtonVisiblityProperty, value); }
        }

        public Visibility FeedBackButtonVisiblity
        {
            get { return (Visibility)GetValue(FeedBackButtonVisiblityProperty); }
            set { SetValue(FeedBackButtonVisiblityProperty, value); }
        }

        /// <summary>
        /// Overrides feedback visibility settings to
        /// hide the button when sending feedback is not included
        /// </summary>
        public bool HideFeedbackButtonOverride
        {
            // The inverse of IncludeSendFeedback, read from the settings singleton on every
            // access.
            get { return !SelneRelSettings.Instance.IncludeSendFeedback; }
        }
        
        /// <summary>
        /// Registered with FrameworkPropertyMetadata whose default is Visible, as is
        /// FeedBackButtonVisiblityProperty below.
        /// </summary>
        public static readonly DependencyProperty HelpButtonVisiblityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.HelpButtonVisiblity),
                typeof(Visibility),
                typeof(TaxWindow),
                new FrameworkPropertyMetadata(Visibility.Visible)
            );

        public static readonly DependencyProperty FeedBackButtonVisiblityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.FeedBackButtonVisiblity),
                typeof(Visibility),
                typeof(TaxWindow),
                new FrameworkPropertyMetadata(Visibility.Visible)
            );

        public static readonly DependencyProperty LeftButtonCommandProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.LeftButtonCommand),
                typeof(ICommand),
                typeof(TaxWindow)
                );
        public static readonly DependencyProperty RightButton1CommandProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton1Command),
                typeof(ICommand),
                typeof(TaxWindow)
                );
        public static readonly DependencyProperty RightButton2CommandProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton2Command),
                typeof(ICommand),
                typeof(TaxWindow)
                );
        public static readonly DependencyProperty RightButton3CommandProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton3Command),
                typeof(ICommand),
                typeof(TaxWindow)
                );

        /// <summary>
        /// The content properties are registered without metadata, so each starts out null.
        /// </summary>
        public static readonly DependencyProperty LeftButton1ContentProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.LeftButton1Content),
                typeof(object),
                typeof(TaxWindow)
                );
        public static readonly DependencyProperty RightButton1ContentProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton1Content),
                typeof(object),
                typeof(TaxWindow));
        public static readonly DependencyProperty RightButton2ContentProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton2Content),
                typeof(object),
                typeof(TaxWindow));
        public static readonly DependencyProperty RightButton3ContentProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton3Content),
                typeof(object),
                typeof(TaxWindow));

        /// <summary>
        /// All four bar buttons start Collapsed, so a window shows none of them until a visibility
        /// is set, and SeperatorVisibility stays Collapsed until then.
        /// </summary>
        public static readonly DependencyProperty LeftButton1VisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.LeftButton1Visibility),
                typeof(Visibility),
                typeof(TaxWindow),
                new PropertyMetadata(Visibility.Collapsed)
                );
        public static readonly DependencyProperty RightButton1VisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton1Visibility),
                typeof(Visibility),
                typeof(TaxWindow),
                new PropertyMetadata(Visibility.Collapsed)
                );
        public static readonly DependencyProperty RightButton2VisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton2Visibility),
                typeof(Visibility),
                typeof(TaxWindow),
                new PropertyMetadata(Visibility.Collapsed)
                );
        public static readonly DependencyProperty RightButton3VisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.RightButton3Visibility),
                typeof(Visibility),
                typeof(TaxWindow),
                new PropertyMetadata(Visibility.Collapsed)
                );

        /// <summary>
        /// RightButton1 is the default when DefaultButton is never set.
        /// </summary>
        public static readonly DependencyProperty DefaultButtonProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxWindow>.GetPropertyName(p => p.DefaultButton),
                typeof(DefaultButtonType),
                typeof(TaxWindow),
                new PropertyMetadata(DefaultButtonType.RightButton1)
                );
    }
}
