using System;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Enums
{
    /// <summary>Real estate taxes to add up (worksheet codes: 1 regular, 2 additional, 3 both).</summary>
    [Flags]
    public enum RealEstateTaxType
    {
        TaxRegular = 1,
        TaxAdditional = 2
    }
}
