using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common
{
    /// <summary>
    /// Provision parameter asked for by year; the numbers are the codes the Excel functions take.
    /// </summary>
    [Serializable]
    public enum ProvisionParameterType
    {
        OasiMinimalPension = 1,
        ThirdPillarContributionWithLob = 2,
        ThirdPillarContributionWithoutLob = 3,
        AccidentInsuranceMaximalInsuredSalary = 4,
        LobInterestRate = 5,
        LobCoordinationDeduction = 6
    }
}
