/*
 * Hosts an edit form in an Xceed ChildWindow placed inside its parent element. Setting EditContent
 * wraps the value in a fresh ContentControl and opens the window, or closes it when the value is
 * null. The window is centred once the new content loads, and on later layout passes it is kept
 * within WindowMargin of the parent's edges. Internal relay commands forward to the bindable
 * OkCommand, CancelCommand and ResetCommand. Closing asks whether to save, discard or stay, unless
 * DoShowAskDialog is off (then it saves) or a forwarded command is running, which the askToClose
 * flag tracks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using Xceed.Wpf.Toolkit;
using System.ComponentModel;
using Point = System.Windows.Point;
using DevExpress.Xpf.Core;

namespace LorroTia.EvriVia.WpfControls.UserControls
{
	/// <summary>
	/// Interaction logic for EditModeView.xaml
	/// </summary>
	public partial class EditModeView : ChildWindow
	{
		#region Dependency Properties

		public static readonly DependencyProperty ResetCommandProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ResetCommand),
				typeof (ICommand), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty OkCommandProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.OkCommand),
				typeof(ICommand), typeof(EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty CancelCommandProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CancelCommand),
				typeof(ICommand), typeof(EditModeView),
				new PropertyMetadata(null));

		/// <summary>
		/// The four button visibilities default to Visible, so a caller hides a button by setting
		/// its property to Collapsed or Hidden.
		/// </summary>
		public static readonly DependencyProperty CloseEditButtonVisibilityProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CloseEditButtonVisibility),
				typeof(Visibility), typeof(EditModeView),
				new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty ResetButtonVisibilityProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ResetButtonVisibility),
				typeof(Visibility), typeof(EditModeView),
				new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty OkButtonVisibilityProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.OkButtonVisibility),
				typeof(Visibility), typeof(EditModeView),
				new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty CancelButtonVisibilityProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CancelButtonVisibility),
				typeof(Visibility), typeof(EditModeView),
				new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// When true (the default), OnClosing shows a Yes/No/Cancel prompt; when false, closing
		/// runs the Ok path without asking.
		/// </summary>
		public static readonly DependencyProperty DoShowAskDialogProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.DoShowAskDialog),
				typeof(bool), typeof(EditModeView),
				new PropertyMetadata(true));

		/// <summary>
		/// FillParent stretches the window to the parent minus the margin on all sides; any other
		/// value, WrapChild by default, sizes the width to the content and only clamps the
		/// horizontal position.
		/// </summary>
		public static readonly DependencyProperty LayoutModeProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.LayoutMode),
				typeof (LayoutMode), typeof (EditModeView),
				new PropertyMetadata(LayoutMode.WrapChild));

		/// <summary>
		/// ContentValueChanged rebuilds the hosted container on every change, so changing this
		/// value is what opens and closes the window.
		/// </summary>
		public static readonly DependencyProperty EditContentProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.EditContent),
				typeof (object), typeof (EditModeView),
				new PropertyMetadata(null, ContentValueChanged));

		public static readonly DependencyProperty EditContentTemplateProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.EditContentTemplate),
				typeof(DataTemplate), typeof(EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty EditContentTemplateSelectorProperty =
		DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.EditContentTemplateSelector),
				typeof(DataTemplateSelector), typeof(EditModeView),
				new PropertyMetadata(null));

		/// <summary>
		/// Gap in device-independent units kept between the window and the parent's edges by
		/// EditModeViewLayoutUpdated; the default is 15.
		/// </summary>
		public static readonly DependencyProperty WindowMarginProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.WindowMargin),
				typeof (double), typeof (EditModeView),
				new PropertyMetadata(15.0d));

		public static readonly DependencyProperty CancelButtonStyleProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CancelButtonStyle),
				typeof (Style), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty OkButtonStyleProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.OkButtonStyle),
				typeof (Style), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty ResetButtonStyleProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ResetButtonStyle),
				typeof (Style), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty CloseEditButtonStyleProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CloseEditButtonStyle),
				typeof (Style), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty CloseDialogQuestionProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CloseDialogQuestion),
				typeof(string), typeof(EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty ResetDialogQuestionProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ResetDialogQuestion),
				typeof(string), typeof(EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty CloseDialogTitleProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.CloseDialogTitle),
				typeof (string), typeof (EditModeView),
				new PropertyMetadata(null));

		public static readonly DependencyProperty ContentMarginProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ContentMargin),
				typeof (Thickness), typeof (EditModeView),
				new PropertyMetadata(new Thickness(5, 15, 5, 5)));

		/// <summary>
		/// When true, OnClosing always cancels the close and instead queues a WindowState update
		/// that follows whether EditContent is null at that time.
		/// </summary>
		public static readonly DependencyProperty ReUseWindowCloseBugWorkaroundProperty =
			DependencyProperty.Register(PropertyHelper<EditModeView>.GetPropertyName(p => p.ReUseWindowCloseBugWorkaround),
				typeof(bool), typeof(EditModeView),
				new PropertyMetadata(false));

		#endregion

		#region Event Handler
		/// <summary>
		/// Static callback for EditContent; the type check skips any other DependencyObject.
		/// </summary>
		private static void ContentValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			EditModeView window = dependencyObject as EditModeView;
			if (window == null)
				return;

			window.SetContent();
		}
		
		#endregion

		#region Constructor
		public EditModeView()
		{
			InitializeComponent();
			// Positioning depends on the parent's size, which is known only after layout, so it is
			// redone from LayoutUpdated rather than set once here.
			LayoutUpdated += EditModeViewLayoutUpdated;
		}
		
		#endregion

		#region private methods

		/// <summary>
		/// Builds a new ContentControl each time instead of reusing one, so its Loaded event fires
		/// again and the new content is centred afresh.
		/// </summary>
		private void SetContent()
		{
			ContentControl controlContainer = new ContentControl
			{
				Content = EditContent,
				ContentTemplate = EditContentTemplate,
				ContentTemplateSelector = EditContentTemplateSelector
			};
			// Subscribed before the container is placed in the tree, so the Loaded event is not
			// missed.
			controlContainer.Loaded += ContentControlContainerLoaded;
			contentControl.Content = controlContainer;
			// Null content closes the window; any other value opens it, so the caller controls
			// visibility through EditContent alone.
			WindowState = EditContent == null ? Xceed.Wpf.Toolkit.WindowState.Closed : Xceed.Wpf.Toolkit.WindowState.Open;
			// Forces the next layout pass to reposition the window even when the parent has not
			// moved or resized.
			isChanged = true;
		}
		#endregion

		#region EventHandler

		/// <summary>
		/// Parent geometry from the previous layout pass, compared against the current values to
		/// avoid repositioning on every pass.
		/// </summary>
		private Size lastParentSize;
		private Point lastParentPosition;

		private void EditModeViewLayoutUpdated(object sender, EventArgs e)
		{
			FrameworkElement parent = Parent as FrameworkElement;
			if (parent != null)
			{
				Point parentPosition = parent.GetPosition();
				Size parentSize = parent.GetSize();
				// Repositions only when the parent moved or resized, or when new content was set.
				if (parentPosition != lastParentPosition || parentSize != lastParentSize || isChanged)
				{
					Top = WindowMargin;
					// Example: parent ActualHeight 600 with margin 15 gives Top 15 and Height 570;
					// a parent of 30 or less leaves Height unchanged.
					double height = parent.ActualHeight - 2 * WindowMargin;
					if (height > 0)
						Height = height;

					// isChanged is cleared only in the else branch, so in FillParent mode the
					// block also runs on every pass while isChanged stays true.
					if (LayoutMode == LayoutMode.FillParent)
					{
						Left = WindowMargin;
						double width = parent.ActualWidth - 2 * WindowMargin;
						if (width > 0)
							Width = width;
					}
					else
					{
						if (Left < WindowMargin)
							Left = WindowMargin;

						// NaN lets the width follow the content, and the right-edge check below
						// uses ActualWidth.
						Width = double.NaN;
						// Example: parent width 800, window 300, margin 15 and Left 520 gives 820
						// > 785, so Left becomes 800 - 300 - 15 = 485.
						if (Left + ActualWidth > (parent.ActualWidth - WindowMargin))
						{
							Left = parent.ActualWidth - ActualWidth - WindowMargin;
						}
						isChanged = false;
					}
				}

				// Stored on every pass, including passes where nothing moved, so the next
				// comparison is always against the latest geometry.
				lastParentPosition = parentPosition;
				lastParentSize = parentSize;
			}
		}

		/// <summary>
		/// Centres the window once, using its measured size; the handler unsubscribes first, so
		/// reloading the same container does not re-centre it. Example: parent 800x600 and window
		/// 300x200 give Left 250 and Top 200.
		/// </summary>
		private void ContentControlContainerLoaded(object sender, RoutedEventArgs e)
		{
			((ContentControl)sender).Loaded -= ContentControlContainerLoaded;
			FrameworkElement parent = Parent as FrameworkElement;
			if (parent != null)
			{
				Left = (parent.ActualWidth - ActualWidth) / 2; 
				Top = (parent.ActualHeight - ActualHeight) / 2;
			}
		}

		/// <summary>
		/// Escape calls the window's parameterless Close, not the private Close(object) used by
		/// InternalCloseCommand.
		/// </summary>
		private void ChildWindowKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Close();
			}
		}

		#endregion
		
		#region Overriden Methods
		/// <summary>
		/// Decides what a close means for the edited content before the window goes away.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// With no content there is nothing to save, so the close proceeds without asking.
			if (EditContent == null)
				return;

			// askToClose is false while Ok, Cancel or Reset run their bound command, so a close
			// raised during that command skips the prompt.
			if (!askToClose)
				return;

			if (DoShowAskDialog)
			{
				var result = DXMessageBox.Show(
					DevExpress.Xpf.Core.Native.LayoutHelper.GetRoot(this) as Window, CloseDialogQuestion, CloseDialogTitle, MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question, MessageBoxResult.Yes,
					MessageBoxOptions.None);

				// Yes runs Ok, No falls to default and runs Cancel, and Cancel keeps the window
				// open.
				switch (result)
				{
					case MessageBoxResult.Cancel:
						e.Cancel = true;
						break;
					case MessageBoxResult.Yes:
						Ok(null);
						break;
					default:
						Cancel(null);
						break;
				}
			}
			else
			{
				Ok(null);
			}

			// Without this flag the close continues normally after Ok or Cancel has run.
			if (!ReUseWindowCloseBugWorkaround) return;
			// Queued on the dispatcher so WindowState is read after the command above has had its
			// effect on EditContent.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				WindowState = EditContent == null ? Xceed.Wpf.Toolkit.WindowState.Closed : Xceed.Wpf.Toolkit.WindowState.Open;
			}));
			// The close itself is always cancelled in this mode; the queued WindowState change
			// opens or closes the window instead.
			e.Cancel = true;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Lazily created once and cached in internalCloseCommand; the same pattern is used for the
		/// reset, OK and cancel commands below.
		/// </summary>
		public ICommand InternalCloseCommand => internalCloseCommand ??
		                                        (internalCloseCommand =
			                                        new RelayCommand(Close));

		/// <summary>
		/// The close command runs the Ok path, saving through OkCommand rather than closing the
		/// window directly.
		/// </summary>
		private void Close(object param)
		{
			Ok(param);
		}

		private RelayCommand internalCloseCommand;

		public ICommand InternalResetCommand => internalResetCommand ??
		                                        (internalResetCommand =
			                                        new RelayCommand(Reset, CanReset));

		/// <summary>
		/// Does nothing when no ResetCommand is bound; otherwise it asks for confirmation and runs
		/// the command only on Yes.
		/// </summary>
		private void Reset(object param)
		{
			if (ResetCommand != null)
			{
				// Suppresses the close prompt in OnClosing while the confirmation and the reset
				// command run.
				askToClose = false;
				var dialogResult = DXMessageBox.Show(
					DevExpress.Xpf.Core.Native.LayoutHelper.GetRoot(this) as Window, ResetDialogQuestion, CloseDialogTitle, MessageBoxButton.YesNo, MessageBoxImage.Question,
					MessageBoxResult.Yes,
					MessageBoxOptions.None);
				if (dialogResult == MessageBoxResult.Yes)
				{
					ResetCommand.Execute(param);
				}
				askToClose = true;
			}
		}

		/// <summary>
		/// An unbound command counts as executable, so the button stays enabled and a click does
		/// nothing.
		/// </summary>
		private bool CanReset(object o)
		{
			return ResetCommand == null || ResetCommand.CanExecute(o);
		}

		private RelayCommand internalResetCommand;

		public ICommand InternalOkCommand => internalOkCommand ??
		                                     (internalOkCommand = new RelayCommand(Ok, CanOk));

		/// <summary>
		/// Forwards to OkCommand; askToClose is cleared around the call so any close it triggers is
		/// not prompted again.
		/// </summary>
		private void Ok(object param)
		{
			if (OkCommand != null)
			{
				askToClose = false;
				OkCommand.Execute(param);
				askToClose = true;
			}
		}

		private bool CanOk(object o)
		{
			return OkCommand == null || OkCommand.CanExecute(o);
		}

		private RelayCommand internalOkCommand;

		public ICommand InternalCancelCommand => internalCancelCommand ??
		                                         (internalCancelCommand =
			                                         new RelayCommand(Cancel, CanCancel));

		/// <summary>
		/// Same pattern as Ok, for discarding changes through CancelCommand.
		/// </summary>
		private void Cancel(object param)
		{
			if (CancelCommand != null)
			{
				askToClose = false;
				CancelCommand.Execute(param);
				askToClose = true;
			}
		}

		private bool CanCancel(object o)
		{
			return CancelCommand == null || CancelCommand.CanExecute(o);
		}

		private RelayCommand internalCancelCommand;


		public ICommand ResetCommand
		{
			get { return (ICommand)GetValue(ResetCommandProperty); }
			set { SetValue(ResetCommandProperty, value); }
		}

		public ICommand OkCommand
		{
			get { return (ICommand)GetValue(OkCommandProperty); }
			set { SetValue(OkCommandProperty, value); }
		}

		public ICommand CancelCommand
		{
			get { return (ICommand)GetValue(CancelCommandProperty); }
			set { SetValue(CancelCommandProperty, value); }
		}

		public Visibility CloseEditButtonVisibility
		{
			get { return (Visibility)GetValue(CloseEditButtonVisibilityProperty); }
			set { SetValue(CloseEditButtonVisibilityProperty, value); }
		}

		public Visibility ResetButtonVisibility
		{
			get { return (Visibility)GetValue(ResetButtonVisibilityProperty); }
			set { SetValue(ResetButtonVisibilityProperty, value); }
		}

		public Visibility OkButtonVisibility
		{
			get { return (Visibility)GetValue(OkButtonVisibilityProperty); }
			set { SetValue(OkButtonVisibilityProperty, value); }
		}

		public Visibility CancelButtonVisibility
		{
			get { return (Visibility) GetValue(CancelButtonVisibilityProperty); }
			set { SetValue(CancelButtonVisibilityProperty, value); }
		}

		public bool DoShowAskDialog
		{
			get { return (bool) GetValue(DoShowAskDialogProperty); }
			set { SetValue(DoShowAskDialogProperty, value); }
		}

		public LayoutMode LayoutMode
		{
			get { return (LayoutMode)GetValue(LayoutModeProperty); }
			set { SetValue(LayoutModeProperty, value); }
		}

		public object EditContent
		{
			get { return GetValue(EditContentProperty); }
			set { SetValue(EditContentProperty, value); }
		}

		public DataTemplate EditContentTemplate
		{
			get { return (DataTemplate) GetValue(EditContentTemplateProperty); }
			set { SetValue(EditContentTemplateProperty, value); }
		}

		public DataTemplateSelector EditContentTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(EditContentTemplateSelectorProperty); }
			set { SetValue(EditContentTemplateSelectorProperty, value); }
		}

		public double WindowMargin
		{
			get { return (double)GetValue(WindowMarginProperty); }
			set { SetValue(WindowMarginProperty, value); }
		}

		public Style CancelButtonStyle
		{
			get { return (Style)GetValue(CancelButtonStyleProperty); }
			set { SetValue(CancelButtonStyleProperty, value); }
		}

		public Style OkButtonStyle
		{
			get { return (Style)GetValue(OkButtonStyleProperty); }
			set { SetValue(OkButtonStyleProperty, value); }
		}

		public Style ResetButtonStyle
		{
			get { return (Style)GetValue(ResetButtonStyleProperty); }
			set { SetValue(ResetButtonStyleProperty, value); }
		}

		public Style CloseEditButtonStyle
		{
			get { return (Style)GetValue(CloseEditButtonStyleProperty); }
			set { SetValue(CloseEditButtonStyleProperty, value); }
		}

		public string CloseDialogQuestion
		{
			get { return (string)GetValue(CloseDialogQuestionProperty); }
			set { SetValue(CloseDialogQuestionProperty, value); }
		}

		public string ResetDialogQuestion
		{
			get { return (string)GetValue(ResetDialogQuestionProperty); }
			set { SetValue(ResetDialogQuestionProperty, value); }
		}

		public string CloseDialogTitle
		{
			get { return (string)GetValue(CloseDialogTitleProperty); }
			set { SetValue(CloseDialogTitleProperty, value); }
		}

		public Thickness ContentMargin
		{
			get { return (Thickness)GetValue(ContentMarginProperty); }
			set { SetValue(ContentMarginProperty, value); }
		}

		public bool ReUseWindowCloseBugWorkaround
		{
			get { return (bool)GetValue(ReUseWindowCloseBugWorkaroundProperty); }
			set { SetValue(ReUseWindowCloseBugWorkaroundProperty, value); }
		}

		#endregion


		/// <summary>
		/// Shared by OnClosing and the forwarding methods; true except while a bound command is
		/// executing.
		/// </summary>
		private bool askToClose = true;
		/// <summary>
		/// Starts true so the first layout pass positions the window; SetContent sets it again for
		/// each new content.
		/// </summary>
		private bool isChanged = true;
	}

	/// <summary>
	/// Value holder for a position and size, with IsDefined telling a real location apart from
	/// Undefined.
	/// </summary>
	struct Location
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;
		public bool IsDefined;

		public Location(double x, double y, double width, double height)
		{
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
			this.IsDefined = true;
		}

		/// <summary>
		/// Returns a location with all coordinates zero and IsDefined false; the constructor always
		/// sets IsDefined to true.
		/// </summary>
		public static Location Undefined
		{
			get { return new Location { IsDefined = false }; }
		}
	}
}
