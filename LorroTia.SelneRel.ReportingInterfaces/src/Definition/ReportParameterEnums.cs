namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    public enum ReportParameterType
    {
        Normal,
        Required,
        Custom,
        Computed
    }

    public enum ReportParameterDisplayType
    {
        Text,
        Boolean,
        Integer,
        Hierarchy,
        Selector,
        ListBox,
        ComboBoxDropDownList,
        Report,
        NotDisplayed
    }

    public enum ReportParameterProcessingStepType
    {
        Default,
        PrePhase,
        Module,
        Preview
    }

    public enum ReportParameterPreparingType
    {
        Custom,
        Module,
        ModulePrepared,
        WithoutContent
    }
}
