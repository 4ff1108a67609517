using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting
{
    /// <summary>
    /// A section a provision report layout can include, in the order the report prints them.
    /// </summary>
    [Serializable]
    public enum ReportSectionType
    {
        Title,
        Content,
        Introduction,
        BasicData,
        TotalOverview,
        PersonOverview,
        PersonNumbers,
        DetailScenario
    }
}
