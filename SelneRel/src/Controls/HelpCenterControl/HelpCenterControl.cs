/*
 * A templated WPF control for a help panel that expands and collapses with animations and lists
 * categories, videos and link commands for its template to bind to. Toggling IsExpanded, through
 * ExpandCommand or directly, runs Initialize. OnApplyTemplate runs it too. Initialize looks up the
 * named template parts and starts storyboards from GenerateStoryBoard that size each part for the
 * current state. Changing SelectedCategory moves SelectedTransitionId one step up or down,
 * depending on where the old and new items sit in Categories. NewVideosCount keeps HasNewVideos in
 * step.
 */
#nullable enable
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;

namespace LorroTia.SelneRel.Controls.HelpCenterControl
{
	public class HelpCenterControl : Control
	{
		/// <summary>
		/// Template parts cached by Initialize. Each one stays null if the template has no element
		/// of that name and type, so every use below is guarded by a null check.
		/// </summary>
		private Grid transitionGrid;
		private ListBox videoCategoryListBox;
		private Border helpBorder;
		private StackPanel youtubeChaelStackPanel;
		private TextBlock helpText;
		private TextBlock infomailText;
		private TextBlock feedBackText;

		/// <summary>
		/// Assigns every dependency property field here, so all are registered before any instance
		/// exists. Each is registered under the name PropertyHelper returns for its property
		/// expression. The style-key override makes WPF apply the default style keyed by this type.
		/// </summary>
		static HelpCenterControl()
		{
			IsExpandedProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.IsExpanded), typeof(bool), typeof(HelpCenterControl), new FrameworkPropertyMetadata(false, OnExpandedChanged));
			CategoriesProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.Categories), typeof(IEnumerable), typeof(HelpCenterControl), new PropertyMetadata(default(IEnumerable)));
			SelectedCategoryProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.SelectedCategory), typeof(object), typeof(HelpCenterControl), new PropertyMetadata(default(object), OnSelectedCategoryChanged));
			CategoriesTemplateProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.CategoriesTemplate), typeof(DataTemplate), typeof(HelpCenterControl), new PropertyMetadata(default(DataTemplate)));
			VideosProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.Videos), typeof(IEnumerable), typeof(HelpCenterControl), new FrameworkPropertyMetadata(default(IEnumerable)));
			SelectedItemProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.SelectedItem), typeof(object), typeof(HelpCenterControl), new PropertyMetadata(default(object)));
			VideoDataTemplateSelectorProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.VideoDataTemplateSelector), typeof(DataTemplateSelector), typeof(HelpCenterControl), new PropertyMetadata(default(DataTemplateSelector)));
			OpenYoutubeChannelCommandProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.OpenYoutubeChannelCommand), typeof(ICommand), typeof(HelpCenterControl), new PropertyMetadata(default(ICommand)));
			OpenInfomailCommandProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.OpenInfomailCommand), typeof(ICommand), typeof(HelpCenterControl), new PropertyMetadata(default(ICommand)));
			OpenHelpCommandProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.OpenHelpCommand), typeof(ICommand), typeof(HelpCenterControl), new PropertyMetadata(default(ICommand)));
			OpenFeedbackCommandProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.OpenFeedbackCommand), typeof(ICommand), typeof(HelpCenterControl), new PropertyMetadata(default(ICommand)));
			AllowSendFeedbackProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.AllowSendFeedback), typeof(bool), typeof(HelpCenterControl), new FrameworkPropertyMetadata(default(bool)));
			NewVideosCountProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.NewVideosCount), typeof(int), typeof(HelpCenterControl), new FrameworkPropertyMetadata(0, OnNewVideoCountChanged));
			HasNewVideosProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.HasNewVideos), typeof(bool), typeof(HelpCenterControl), new FrameworkPropertyMetadata(false));
			SelectedTransitionIdProperty = DependencyProperty.Register(PropertyHelper<HelpCenterControl>.GetPropertyName(p => p.SelectedTransitionId), typeof(int), typeof(HelpCenterControl), new FrameworkPropertyMetadata(0));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(HelpCenterControl), new FrameworkPropertyMetadata(typeof(HelpCenterControl)));
		}
		/// <summary>
		/// Calling Initialize after base.OnApplyTemplate means GetTemplateChild can find the parts.
		/// It also moves them to the sizes for the current IsExpanded value; before the template
		/// exists, the lookups return null and no animation runs.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Initialize();
		}

		public bool IsExpanded
		{
			get { return (bool) GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		#region IsExpanded

		/// <summary>
		/// Defaults to false. Every change runs OnExpandedChanged, which restarts the expand or
		/// collapse animations.
		/// </summary>
		private static readonly DependencyProperty IsExpandedProperty;

		#region OnExpandedChanged
		private static void OnExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as HelpCenterControl)?.Initialize();
		}
		#endregion
		#endregion

		public IEnumerable Categories
		{
			get { return (IEnumerable)GetValue(CategoriesProperty); }
			set { SetValue(CategoriesProperty, value); }
		}

		#region Categories

		public static readonly DependencyProperty CategoriesProperty;

		#endregion

		#region SelectedCategory

		public static readonly DependencyProperty SelectedCategoryProperty;

		/// <summary>
		/// Only works when Categories is an IList; otherwise the id is left unchanged. On the first
		/// selection (old value null), the id becomes the new item's index, or -1 if it is not in
		/// the list. Later changes move the id by exactly one, whatever the distance. For example,
		/// in [A, B, C] selecting B first gives 1, then moving from A to C gives id+1, and from C
		/// to A gives id-1.
		/// </summary>
		private static void OnSelectedCategoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var helpCenterControl = d as HelpCenterControl;
			if (helpCenterControl == null)
			{
				return;
			}

			var itemsSource = helpCenterControl.Categories as IList;
			if (itemsSource == null)
			{
				return;
			}

			if (e.OldValue == null)
			{
				helpCenterControl.SelectedTransitionId = itemsSource.IndexOf(e.NewValue);
				return;
			}

			var oldIndex = itemsSource.IndexOf(e.OldValue);
			var newIndex = itemsSource.IndexOf(e.NewValue);
			// A new value that is not in the list, such as null when the selection is cleared,
			// leaves the id untouched.
			if (newIndex == -1)
			{
				return;
			}

			// An old value missing from the list has index -1. Any found new index is then
			// greater, so the id goes up.
			if (newIndex > oldIndex)
			{
				// Math.Max only matters when the id is negative. For example, -1 from a first
				// selection that was not in the list becomes 0 here.
				helpCenterControl.SelectedTransitionId = Math.Max(0, helpCenterControl.SelectedTransitionId + 1);
				return;
			}

			// Clamped at 0, so going backwards from 0 stays at 0 instead of becoming -1.
			helpCenterControl.SelectedTransitionId = Math.Max(0, helpCenterControl.SelectedTransitionId - 1);
		}


		public object SelectedCategory
		{
			get { return GetValue(SelectedCategoryProperty); }
			set { SetValue(SelectedCategoryProperty, value); }
		}
		#endregion
		#region CategoriesTemplate
		public static readonly DependencyProperty CategoriesTemplateProperty;

		public DataTemplate CategoriesTemplate
		{
			get { return (DataTemplate)GetValue(CategoriesTemplateProperty); }
			set { SetValue(CategoriesTemplateProperty, value); }
		}
		#endregion
		#region Videos
		private static readonly DependencyProperty VideosProperty;

		public IEnumerable Videos
		{
			get { return (IEnumerable)GetValue(VideosProperty); }
			set { SetValue(VideosProperty, value); }
		}
		#endregion
		#region SelectedItem
		private static readonly DependencyProperty SelectedItemProperty;

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
		#endregion

		#region VideoDataTemplateSelector
		public static readonly DependencyProperty VideoDataTemplateSelectorProperty;

		public DataTemplateSelector VideoDataTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(VideoDataTemplateSelectorProperty); }
			set { SetValue(VideoDataTemplateSelectorProperty, value); }
		}
		#endregion


		/// <summary>
		/// Created once, on first access. The command parameter is ignored and each execution flips
		/// IsExpanded.
		/// </summary>
		private ICommand expandCommand;
		public ICommand ExpandCommand => expandCommand ?? (expandCommand = new RelayCommand(param => Expand()));


		private void Expand()
		{
			IsExpanded = !IsExpanded;
		}


		#region OpenYoutubeChannelCommand

		public static readonly DependencyProperty OpenYoutubeChannelCommandProperty;

		public ICommand OpenYoutubeChannelCommand
		{
			get { return (ICommand)GetValue(OpenYoutubeChannelCommandProperty); }
			set { SetValue(OpenYoutubeChannelCommandProperty, value); }
		}
		#endregion

		#region OpenInfomailCommand

		public static readonly DependencyProperty OpenInfomailCommandProperty;

		public ICommand OpenInfomailCommand
		{
			get { return (ICommand)GetValue(OpenInfomailCommandProperty); }
			set { SetValue(OpenInfomailCommandProperty, value); }
		}
		#endregion

		#region OpenHelpCommand

		public static readonly DependencyProperty OpenHelpCommandProperty;

		public ICommand OpenHelpCommand
		{
			get { return (ICommand)GetValue(OpenHelpCommandProperty); }
			set { SetValue(OpenHelpCommandProperty, value); }
		}
		#endregion
		#region OpenFeedBackCommand

		public static readonly DependencyProperty OpenFeedbackCommandProperty;

		public ICommand OpenFeedbackCommand
		{
			get { return (ICommand)GetValue(OpenFeedbackCommandProperty); }
			set { SetValue(OpenFeedbackCommandProperty, value); }
		}
		#endregion

		#region AllowSendFeedback

		private static readonly DependencyProperty AllowSendFeedbackProperty;

		public bool AllowSendFeedback
		{
			get { return (bool)GetValue(AllowSendFeedbackProperty); }
			set { SetValue(AllowSendFeedbackProperty, value); }
		}
		#endregion

		#region NewVideosCount

		private static readonly DependencyProperty NewVideosCountProperty;

		#region OnNewVideoCountChanged
		/// <summary>
		/// Keeps HasNewVideos equal to "count is above zero": 3 gives true, 0 or a negative count
		/// gives false. If HasNewVideos is set directly, it holds that value until the next count
		/// change.
		/// </summary>
		private static void OnNewVideoCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is HelpCenterControl helpCenterControl)
			{
				helpCenterControl.HasNewVideos = (int)e.NewValue > 0;
			}
		}
		#endregion


		public int NewVideosCount
		{
			get { return (int)GetValue(NewVideosCountProperty); }
			set { SetValue(NewVideosCountProperty, value); }
		}

		#endregion


		#region HasNewVideos

		private static readonly DependencyProperty HasNewVideosProperty;

		public bool HasNewVideos
		{
			get { return (bool)GetValue(HasNewVideosProperty); }
			set { SetValue(HasNewVideosProperty, value); }
		}
		#endregion


		#region SelectedTransitionId

		/// <summary>
		/// Defaults to 0. In this class it is only written by OnSelectedCategoryChanged.
		/// </summary>
		private static readonly DependencyProperty SelectedTransitionIdProperty;

		public int SelectedTransitionId
		{
			get { return (int)GetValue(SelectedTransitionIdProperty); }
			set { SetValue(SelectedTransitionIdProperty, value); }
		}

		#endregion



		/// <summary>
		/// Safe to call many times: lookups happen only while a field is still null, and each call
		/// starts fresh storyboards. The animations set only To, so they start from the current
		/// value. Toggling mid-animation continues from wherever the part currently is. A newly
		/// begun storyboard takes over the property from the previous one.
		/// </summary>
		private void Initialize()
		{
			if (transitionGrid == null)
			{
				transitionGrid = GetTemplateChild("TransitionGrid") as Grid;
			}

			if (videoCategoryListBox == null)
			{
				videoCategoryListBox = GetTemplateChild("VideoCategoryListBox") as ListBox;
			}

			if (helpBorder == null)
			{
				helpBorder = GetTemplateChild("HelpBorder") as Border;
			}

			if (youtubeChaelStackPanel == null)
			{
				youtubeChaelStackPanel = GetTemplateChild("YoutubeChaelStackPanel") as StackPanel;
			}

			if (helpText == null)
			{
				helpText = GetTemplateChild("HelpText") as TextBlock;
			}

			if (infomailText == null)
			{
				infomailText = GetTemplateChild("InfomailText") as TextBlock;
			}

			if (feedBackText == null)
			{
				feedBackText = GetTemplateChild("FeedBackText") as TextBlock;
			}

			// Expanded sizes: grid and help border width 300 over 200 ms, list box 300 wide and 50
			// high over 100 ms. Help border height is 35 and the three texts are 275 wide, all
			// over 200 ms.
			if (IsExpanded)
			{
				if (transitionGrid != null)
				{
					GenerateStoryBoard("Width", transitionGrid, 300, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (videoCategoryListBox != null)
				{
					GenerateStoryBoard("Width", videoCategoryListBox, 300, TimeSpan.FromMilliseconds(100))
						.Begin();

					GenerateStoryBoard("Height", videoCategoryListBox, 50, TimeSpan.FromMilliseconds(100))
						.Begin();
				}

				if (helpBorder != null)
				{
					GenerateStoryBoard("Width", helpBorder, 300, TimeSpan.FromMilliseconds(200))
						.Begin();
					GenerateStoryBoard("Height", helpBorder, 35, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (youtubeChaelStackPanel != null)
				{
					// Zero-duration animations hide the stack panel at once when expanding,
					// instead of shrinking it visibly.
					GenerateStoryBoard("Width", youtubeChaelStackPanel, 0, TimeSpan.FromMilliseconds(0))
						.Begin();
					GenerateStoryBoard("Height", youtubeChaelStackPanel, 0, TimeSpan.FromMilliseconds(0))
						.Begin();
				}

				if (helpText != null)
				{
					GenerateStoryBoard("Width", helpText, 275, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (infomailText != null)
				{
					GenerateStoryBoard("Width", infomailText, 275, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (feedBackText != null)
				{
					GenerateStoryBoard("Width", feedBackText, 275, TimeSpan.FromMilliseconds(200))
						.Begin();
				}
			}
			else
			{
				// Collapsed state: grid, list box, help border and texts all go to 0. The list box
				// and texts take 200 ms, the help border 100 ms.
				if (transitionGrid != null)
				{
					GenerateStoryBoard("Width", transitionGrid, 0, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (videoCategoryListBox != null)
				{
					GenerateStoryBoard("Width", videoCategoryListBox, 0, TimeSpan.FromMilliseconds(200))
						.Begin();

					GenerateStoryBoard("Height", videoCategoryListBox, 0, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (helpBorder != null)
				{
					GenerateStoryBoard("Width", helpBorder, 0, TimeSpan.FromMilliseconds(100))
						.Begin();
					GenerateStoryBoard("Height", helpBorder, 0, TimeSpan.FromMilliseconds(100))
						.Begin();
				}

				if (youtubeChaelStackPanel != null)
				{
					// The one-second begin time holds back the stack panel's return to 25 by 50
					// until the other collapse animations, each 200 ms or less, have finished.
					GenerateStoryBoard("Width", youtubeChaelStackPanel, 25, TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1))
						.Begin();
					GenerateStoryBoard("Height", youtubeChaelStackPanel, 50, TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1))
						.Begin();
				}

				if (helpText != null)
				{
					GenerateStoryBoard("Width", helpText, 0, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (infomailText != null)
				{
					GenerateStoryBoard("Width", infomailText, 0, TimeSpan.FromMilliseconds(200))
						.Begin();
				}

				if (feedBackText != null)
				{
					GenerateStoryBoard("Width", feedBackText, 0, TimeSpan.FromMilliseconds(200))
						.Begin();
				}
			}
		}
		/// <summary>
		/// Builds a one-animation storyboard. The caller must call Begin, as every caller in
		/// Initialize does. Only To is set, so the animation runs from the element's current value
		/// with a sine ease-out. Because the storyboard keeps its end value, the property stays at
		/// To after it completes. A null beginTime means start at once. SetTarget uses a direct
		/// element reference, so no name scope is needed. propertyPath must name a double-valued
		/// property of the element, such as "Width" or "Height".
		/// </summary>
		private Storyboard GenerateStoryBoard(string propertyPath, DependencyObject element, double to, Duration duration, TimeSpan? beginTime = null)
		{
			var actualBeginTime = beginTime is { } value ? value : TimeSpan.FromMilliseconds(0);
			var widthAnimation = new DoubleAnimation
			{
				EasingFunction = new SineEase
				{
					EasingMode = EasingMode.EaseOut
				},
				To = to,
				Duration = duration,
				BeginTime = actualBeginTime,
			};
			Storyboard.SetTarget(widthAnimation, element);
			Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(propertyPath));
			var storyboard = new Storyboard
			{
				Children = { widthAnimation }
			};
			return storyboard;
		}
	}
}
