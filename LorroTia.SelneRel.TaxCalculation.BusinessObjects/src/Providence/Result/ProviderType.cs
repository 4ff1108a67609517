using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    /// <summary>
    /// Who pays a benefit; the numbers are the codes the provision analysis maps.
    /// </summary>
    [Serializable]
    public enum ProviderType
    {
        NotSet = 0,
        Oasi = 10,
        AccidentInsurance = 20,
        AdditionalAccidentInsurance = 30,
        AdditionalAccidentInsuranceWithMaxSalary = 31,
        Lob = 40,
        LobCadre = 50,
        Income = 80,
        LobEnclosing = 130,
        FinanceRealEstate = 160,
        FinanceSecurity = 170,
        FinanceMisc = 180,
        Policy = 190,
        Bank = 200,
        BridgingPension = 210
    }
}
