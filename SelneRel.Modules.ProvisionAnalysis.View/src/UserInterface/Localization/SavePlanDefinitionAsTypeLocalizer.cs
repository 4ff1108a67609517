/*
 * Maps the two SavePlanDefinitionAsType choices, save as a new template or replace an existing
 * one, to localized resource strings.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
	public class SavePlanDefinitionAsTypeLocalizer : EnumLocalizer<SavePlanDefinitionAsType>
	{
		protected override string GetLocalizedEnumString(SavePlanDefinitionAsType value)
		{
			switch (value)
			{
				case SavePlanDefinitionAsType.NewTemplate:
					return Resources.SavePlanDefinitionAsNewTemplate;

				case SavePlanDefinitionAsType.TemplateReplacement:
					return Resources.SavePlanDefinitionAsTemplateReplacement;
			}

			// Any value other than the two listed members gives null.
			return null;
		}
	}
}
