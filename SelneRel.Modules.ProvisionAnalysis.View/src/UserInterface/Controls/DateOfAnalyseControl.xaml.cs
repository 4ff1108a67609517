/*
 * User control that holds an analysis date in a DateTime dependency property, which binds two-way
 * by default, and offers a button handler that resets the date to today.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Controls
{
	public partial class DateOfAnalyseControl : UserControl
	{
		/// <summary>
		/// The DateTime.Today default is read once, when the class is first initialized, so after
		/// midnight a new control still defaults to the earlier day.
		/// </summary>
		public static readonly DependencyProperty DateOfAnalyseProperty =
			DependencyProperty.Register(
				PropertyHelper<DateOfAnalyseControl>.GetPropertyName(p => p.DateOfAnalyse),
				typeof(DateTime),
				typeof(DateOfAnalyseControl),
				new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public DateOfAnalyseControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Bindings and XAML call GetValue and SetValue directly, so any logic added to this
		/// wrapper would be skipped for them.
		/// </summary>
		public DateTime DateOfAnalyse
		{
			get
			{
				return (DateTime)GetValue(DateOfAnalyseProperty);
			}

			set
			{
				SetValue(DateOfAnalyseProperty, value);
			}
		}

		/// <summary>
		/// Setting the value through the wrapper lets the two-way binding push today's date back to
		/// its source.
		/// </summary>
		private void OnTodayButtonClicked(object sender, RoutedEventArgs e)
		{
			DateOfAnalyse = DateTime.Today;
		}
	}
}
