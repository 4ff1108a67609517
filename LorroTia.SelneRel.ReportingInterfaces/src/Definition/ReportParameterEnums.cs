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
        /// <summary>
        /// A choice from a tree of ReportParameterHierarchyObject (the screen's tree). The data
        /// processors that fill such a tree for the domicile call it ListBox.
        /// </summary>
        Hierarchy,
        /// <summary>
        /// A choice from a list (the screen's drop-down), which the provision processors call
        /// ComboBoxDropDownList.
        /// </summary>
        Selector,
        ListBox = Hierarchy,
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
