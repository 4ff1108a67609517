namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    /// <summary>
    /// How an edited plan definition is saved as a template.
    /// </summary>
    public enum SavePlanDefinitionAsType
    {
        NewTemplate,
        TemplateReplacement
    }
}
