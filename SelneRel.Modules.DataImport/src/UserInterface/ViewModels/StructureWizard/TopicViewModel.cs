namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.StructureWizard
{
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using LorroTia.EvriVia.UtilitiesStandard.Reflection;
	using LorroTia.EvriVia.WpfControls.Commands;
	using LorroTia.EvriVia.WpfControls.ViewModel;

	/// <summary>
	/// One entry of the structure page's tree: a domicile with its entries as children, or an
	/// entry (business, real estate, correction) that moves to the neighbouring domicile.
	/// </summary>
	public class TopicViewModel : ViewModelBase
	{
		public static readonly DependencyProperty IconProperty = DependencyProperty.Register(PropertyHelper<TopicViewModel>.GetPropertyName(x => x.Icon), typeof(ImageSource), typeof(TopicViewModel), new PropertyMetadata(default(ImageSource)));

		private readonly StructureWizardPageViewModel page;

		public TopicViewModel(StructureWizardPageViewModel page, object dataObject, string title, ImageSource icon)
		{
			this.page = page;
			DataObject = dataObject;
			Title = title;
			Icon = icon;
			MoveUpCommand = new RelayCommand(o => page.MoveItem(this, true), o => page != null && page.CanMoveUp(this));
			MoveDownCommand = new RelayCommand(o => page.MoveItem(this, false), o => page != null && page.CanMoveDown(this));
		}

		public object DataObject { get; }

		public string Title { get; }

		public ImageSource Icon
		{
			get => (ImageSource)GetValue(IconProperty);
			private set => SetValue(IconProperty, value);
		}

		public ObservableCollection<TopicViewModel> ChildTopics { get; } = new ObservableCollection<TopicViewModel>();

		public ICommand MoveUpCommand { get; }

		public ICommand MoveDownCommand { get; }

		public string MoveUpDescription => page?.GetMoveDescription(this, true);

		public string MoveDownDescription => page?.GetMoveDescription(this, false);
	}
}
