/*
 * Chooses the data template for an edit-mode item by testing its view model type against six
 * detail view model types, one after another. Each type has its own template property, and
 * anything unmatched falls back to EditTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.EditMode
{
	internal class EditModeViewTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Template properties are plain settable properties; one left unset makes SelectTemplate
		/// return null for its view model type.
		/// </summary>
		public DataTemplate EarnedIncomeDataTemplate { get; set; }

		public DataTemplate FirstPillarItemDataTemplate { get; set; }

		public DataTemplate UvgzDataTemplate { get; set; }

		public DataTemplate BvgDataTemplate { get; set; }

		public DataTemplate ThirdPillarDataTemplate { get; set; }

		public DataTemplate AssetDataTemplate { get; set; }
		/// <summary>
		/// Fallback template for any item that matches none of the six type tests.
		/// </summary>
		public DataTemplate EditTemplate { get; set; }

		/// <summary>
		/// The tests run in order and the first match wins, so a derived view model type listed
		/// after its base type would get the base type's template.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is DetailVmEarnedIncome)
			{
				return EarnedIncomeDataTemplate;
			}

			if (item is DetailVmFirstPillar)
			{
				return FirstPillarItemDataTemplate;
			}

			if (item is DetailVmUVGZ)
			{
				return UvgzDataTemplate;
			}

			if (item is DetailVmBVG)
			{
				return BvgDataTemplate;
			}

			if (item is DetailVmThirdPillar)
			{
				return ThirdPillarDataTemplate;
			}

			if (item is DetailVmAsset)
			{
				return AssetDataTemplate;
			}

			// Null items and any unlisted view model type end up here.
			return EditTemplate;
		}
	}
}
