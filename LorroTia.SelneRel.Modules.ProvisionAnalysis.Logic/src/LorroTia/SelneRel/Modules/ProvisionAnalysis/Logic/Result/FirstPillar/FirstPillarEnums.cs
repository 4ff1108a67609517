using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    /// <summary>
    /// Whether an OASI retirement pension follows the rules before (Old) or after (New) the OASI 21 reform.
    /// </summary>
    [Serializable]
    public enum RetirementPensionType
    {
        Old,
        New,
        Single,
        Divorced
    }

    /// <summary>
    /// How a year of the individual OASI account counts: youth years, years single or in
    /// partnership, and future years still to come.
    /// </summary>
    [Serializable]
    public enum IKItemMarkType
    {
        Youth,
        Single,
        InPartnership,
        Future,
        FirstPvkgEntry
    }
}
