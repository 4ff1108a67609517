using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common
{
    /// <summary>
    /// Employee social security contribution whose rate is asked for; the numbers are the codes
    /// the Excel functions take.
    /// </summary>
    [Serializable]
    public enum ContributionType
    {
        Oasi = 1,
        InvalidityInsurance = 2,
        IncomeCompensation = 3,
        LossOfAquisitionInsurance = 4,
        LossOfAquisitionInsuranceSolidarity = 5
    }
}
