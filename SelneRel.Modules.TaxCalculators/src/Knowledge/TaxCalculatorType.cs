using System;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// The calculators a knowledge filter can name, combinable.
    /// </summary>
    [Flags]
    public enum TaxCalculatorType
    {
        None = 0,
        IncomeAsset = 1,
        ProvidenceCapital = 2,
        Realestate = 4,
        InheritanceGift = 8,
        ProfitCapital = 16
    }
}
