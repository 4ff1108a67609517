/*
 * Base view model for wizard pages that keeps Title and IsCompleted as WPF dependency properties,
 * so bindings receive change notification. It also offers two virtual hooks, one that derived
 * pages can use to answer whether moving forward is allowed and one for activation.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
	public class WizardPageViewModelBase : ViewModelBase
	{

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(PropertyHelper<WizardPageViewModelBase>.GetPropertyName(x => x.Title), typeof(string), typeof(WizardPageViewModelBase), new PropertyMetadata(default(string)));

		public static readonly DependencyProperty IsCompletedProperty = DependencyProperty.Register(PropertyHelper<WizardPageViewModelBase>.GetPropertyName(x => x.IsCompleted), typeof(bool), typeof(WizardPageViewModelBase), new PropertyMetadata(default(bool)));

		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public bool IsCompleted
		{
			get => (bool)GetValue(IsCompletedProperty);
			set => SetValue(IsCompletedProperty, value);
		}

		/// <summary>
		/// The base version always returns true; a derived page may override it to return false
		/// instead.
		/// </summary>
		public virtual bool OnBeforeGoForward()
		{
			return true;
		}

		public virtual void OnActivated()
		{
			// Do nothing at this point
		}
	}
}
