/*
 * Maps each SavePlanDefinitionAsType value to its localized display text from the module's
 * resources.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class SavePlanDefinitionAsTypeLocalizer : EnumLocalizer<SavePlanDefinitionAsType>
    {
        /// <summary>
        /// NewTemplate and TemplateReplacement get their resource strings; any other value, such as
        /// an undefined integer cast to the enum, returns null.
        /// </summary>
        protected override string GetLocalizedEnumString(SavePlanDefinitionAsType value)
        {
            switch (value)
            {
                case SavePlanDefinitionAsType.NewTemplate: return Resources.SavePlanDefinitionAsNewTemplate;
                case SavePlanDefinitionAsType.TemplateReplacement: return Resources.SavePlanDefinitionAsTemplateReplacement;
                default: return null;
            }
        }
    }
}
