namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Figure of the OASI contribution calculation for non-gainfully employed persons; paired one to one
    /// with the engine's EnmOasiNonGainfulCalculationTarget.
    /// </summary>
    public enum OasiNonGainfulCalculationType
    {
        ContributionNet,
        MandatoryContribution,
        EligibleContribution,
        RelevantAmount
    }
}
