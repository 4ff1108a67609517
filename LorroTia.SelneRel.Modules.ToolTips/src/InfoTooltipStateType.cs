namespace LorroTia.SelneRel.Modules.ToolTips
{
    /// <summary>
    /// How an information tooltip presents itself: plain, as information, as a warning, as
    /// important, in the look its template defines, or in the look its state flags give it.
    /// </summary>
    public enum InfoTooltipStateType
    {
        None,
        Info,
        Warning,
        Important,
        TemplateDefined,
        OverwritableByStateFlags
    }
}
