using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// Kind of plan the user adds to an employment's second pillar: a LOB plan (central, intermediate,
    /// previous years), a bridging pension or a vested-benefit account or policy.
    /// </summary>
    [Serializable]
    public enum PlanType
    {
        CentralPlan,
        IntermediatePlan,
        PreviousYears,
        BridgingPension,
        VestedBenefitAccount,
        VestedBenefitPolice
    }

    /// <summary>
    /// Kind of asset held for provision.
    /// </summary>
    [Serializable]
    public enum ProvisionAssetType
    {
        Security,
        RealEstate,
        Miscellaneous
    }

    /// <summary>
    /// Texts of the <see cref="PlanType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class PlanTypeLocalizer : EnumLocalizer<PlanType>
    {
        protected override string GetLocalizedEnumString(PlanType value)
        {
            switch (value)
            {
                case PlanType.CentralPlan:
                    return Resources.PlanTypeCentralPlan;
                case PlanType.IntermediatePlan:
                    return Resources.PlanTypeIntermediatePlan;
                case PlanType.PreviousYears:
                    return Resources.PlanTypePreviousYears;
                case PlanType.BridgingPension:
                    return Resources.PlanTypeBridgingPension;
                case PlanType.VestedBenefitAccount:
                    return Resources.PlanTypeVestedBenefitAccount;
                case PlanType.VestedBenefitPolice:
                    return Resources.PlanTypeVestedBenefitPolice;
                default:
                    return null;
            }
        }
    }
}
