using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    /// <summary>
    /// Kind of an LOB pension: the retirement pension from capital with or without interest, and
    /// the pensions a plan pays on retirement, death and disability.
    /// </summary>
    [Serializable]
    public enum PensionKind
    {
        WithoutInterests,
        WithInterests,
        OldAgePension,
        SurvivorsPension,
        DisabilityPension,
        OrphanPension,
        PartnerPension
    }
}
