/*
 * Wizard page view model carrying an HTML string as a WPF dependency property, with its page title
 * taken from the module's resources when it is constructed.
 */
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Modules.DataImport.Properties;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
	public class UserInfoWizardPageViewModel : WizardPageViewModelBase
	{
		/// <summary>
		/// The registered name is read from the property expression, so it follows renames of
		/// UserInfoHtml; the default value is null.
		/// </summary>
		public static readonly DependencyProperty UserInfoHtmlProperty = DependencyProperty.Register(PropertyHelper<UserInfoWizardPageViewModel>.GetPropertyName(x => x.UserInfoHtml), typeof(string), typeof(UserInfoWizardPageViewModel), new PropertyMetadata(default(string)));

		public UserInfoWizardPageViewModel()
		{
			Title = Properties.Resources.ImportWizardPageInfo;
		}

		public string UserInfoHtml
		{
			get => (string)GetValue(UserInfoHtmlProperty);
			set => SetValue(UserInfoHtmlProperty, value);
		}
	}
}
