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
        /// <summary>
        /// A choice from a list (the screen's drop-down). The data processors name it ListBox and,
        /// for an empty list, ComboBoxDropDownList: one display type under three names.
        /// </summary>
        Selector,
        ListBox = Selector,
        ComboBoxDropDownList = Selector,
        Report = Selector + 1,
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
