namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.StructureWizard
{
	using LorroTia.SelneRel.Modules.DataImport.DataModel;

	/// <summary>
	/// A domicile of the structure page's tree, with the canton it lies in (none abroad).
	/// </summary>
	public class DomicileTopicViewModel : TopicViewModel
	{
		public DomicileTopicViewModel(IncomeDomicile incomeDomicile, string title, BusinessObjects.CantonType? canton)
			: base(null, incomeDomicile, title, null)
		{
			Canton = canton;
		}

		public BusinessObjects.CantonType? Canton { get; }
	}
}
