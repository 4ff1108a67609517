namespace LorroTia.SelneRel.Startup
{
    /// <summary>
    /// The start-up steps the splash screen reports.
    /// </summary>
    public enum StatusMessage
    {
        ConfigureBegin,
        ConfigureUI,
        ConfigureToolTips,
        ConfigureDiagnostics,
        ConfigureComponents,
        ConfigureModules,
        ConfigureHelp,
        ConfigureEnd,
        CheckLicense,
        LoadingData
    }
}
