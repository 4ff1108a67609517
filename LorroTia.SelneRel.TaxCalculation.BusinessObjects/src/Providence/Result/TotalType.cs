using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    /// <summary>
    /// Point a benefit total is taken at: the event itself, the end of the children's pensions, the
    /// earlier and the later OASI retirement of the couple.
    /// </summary>
    [Serializable]
    public enum TotalType
    {
        Oasi = 1,
        OasiWm = 2,
        Iv = 3,
        IvWm = 4
    }
}
