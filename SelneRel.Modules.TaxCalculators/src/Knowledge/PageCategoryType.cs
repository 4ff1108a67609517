using System;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// The knowledge center's page categories a start parameter opens, combinable.
    /// </summary>
    [Flags]
    public enum PageCategoryType
    {
        /// <summary>
        /// Each member is a single bit, so categories combine with |; None is zero, and
        /// HasFlag(None) is always true.
        /// </summary>
        None = 0,
        Default = 1,
        Module = 2,
        ModuleStart = 4,
        Canton = 8,
        Federal = 16,
        General = 32,
        Knowledge = 64,
        Provision = 128,
        ProvisionAnalyses = 256,
        Realestate = 512,
        SelfEmployed = 1024,
        TaxCalculator = 2048,
        TaxCalculatorCalculationLogic = 4096,
        TaxSavingAdvice = 8192,
        OasiCategory = 16384,
        Because3ACapitalInvestmentsTaxationReduced = 32768
    }
}
