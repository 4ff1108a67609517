namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    /// <summary>
    /// The statistics ids of the Excel module's operations (the add-in logs its own under 11000 and 12000).
    /// </summary>
    internal enum StatisticOperation
    {
        OpenTemplate = 10000,
        OpenExcelScenario = 10001,
        UpdateExcelValues = 10002
    }
}
