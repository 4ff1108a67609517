using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Who pays a social security contribution; numbered as the engine's contributor type, so
    /// employee and employer together (1 | 2) are Other.
    /// </summary>
    [Serializable]
    public enum ContributorType
    {
        NotSet = 0,
        Employee = 1,
        Employer = 2,
        Other = 3
    }
}
