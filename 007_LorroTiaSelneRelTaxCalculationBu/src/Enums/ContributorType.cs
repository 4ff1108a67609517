using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Who pays a social security contribution.
    /// </summary>
    [Serializable]
    [Flags]
    public enum ContributorType
    {
        NotSet = 0,
        Employee = 1,
        Employer = 2,
        Other = 4
    }
}
