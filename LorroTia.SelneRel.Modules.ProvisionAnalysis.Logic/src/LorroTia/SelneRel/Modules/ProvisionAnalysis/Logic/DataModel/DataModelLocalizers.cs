using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// Texts of the <see cref="PillarType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class PillarTypeLocalizer : EnumLocalizer<PillarType>
    {
        protected override string GetLocalizedEnumString(PillarType value)
        {
            switch (value)
            {
                case PillarType.NotSet:
                    return Resources.PillarTypeNotSet;
                case PillarType.FirstPillar:
                    return Resources.PillarTypeFirstPillar;
                case PillarType.SecondPillar:
                    return Resources.PillarTypeSecondPillar;
                case PillarType.ThirdPillar:
                    return Resources.PillarTypeThirdPillar;
                case PillarType.Finance:
                    return Resources.PillarTypeFinance;
                case PillarType.Income:
                    return Resources.PillarTypeIncome;
                // A value without a case yields null rather than an exception. Each member added
                // to PillarType needs its own case and resource text here, or callers receive
                // null.
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Texts of the <see cref="BenefitType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class BenefitTypeLocalizer : EnumLocalizer<BenefitType>
    {
        protected override string GetLocalizedEnumString(BenefitType value)
        {
            switch (value)
            {
                case BenefitType.NotSet:
                    return Resources.BenefitTypeNotSet;
                case BenefitType.Asset:
                    return Resources.BenefitTypeAsset;
                case BenefitType.BankAccount:
                    return Resources.BenefitTypeBankAccount;
                case BenefitType.DisabilityPension:
                    return Resources.BenefitTypeDisabilityPension;
                case BenefitType.DisabilityChildrenPension:
                    return Resources.BenefitTypeDisabilityChildrenPension;
                case BenefitType.DeathCapital:
                    return Resources.BenefitTypeDeathCapital;
                case BenefitType.DisabilityCapital:
                    return Resources.BenefitTypeDisabilityCapital;
                case BenefitType.Income:
                    return Resources.BenefitTypeIncome;
                case BenefitType.LobMinimalPension:
                    return Resources.BenefitTypeLobMinimalPension;
                case BenefitType.OrphanPension:
                    return Resources.BenefitTypeOrphanPension;
                case BenefitType.RetirementCapital:
                    return Resources.BenefitTypeRetirementCapital;
                case BenefitType.RetirementChildrenPension:
                    return Resources.BenefitTypeRetirementChildrenPension;
                case BenefitType.RetirementPension:
                    return Resources.BenefitTypeRetirementPension;
                case BenefitType.SurvivorIndemnification:
                    return Resources.BenefitTypeSurvivorIndemnification;
                case BenefitType.SurvivorPension:
                    return Resources.BenefitTypeSurvivorPension;
                case BenefitType.WageContinuation:
                    return Resources.BenefitTypeWageContinuation;
                case BenefitType.DailyAllowance:
                    return Resources.BenefitTypeDailyAllowance;
                case BenefitType.AssetIncome:
                    return Resources.BenefitTypeAssetIncome;
                case BenefitType.SurrenderValue:
                    return Resources.BenefitTypeSurrenderValue;
                case BenefitType.BridgingPension:
                    return Resources.BenefitTypeBridgingPension;
                // Each BenefitType member added without a case here gets a null text, the same as
                // in the other localizers.
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Texts of the <see cref="ProviderType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class ProviderTypeLocalizer : EnumLocalizer<ProviderType>
    {
        /// <summary>
        /// Bank accounts and policies are named after the pillar they belong to (vested benefits in
        /// the second, pillar 3 in the third); every other provider as without a pillar.
        /// </summary>
        public string GetLocalizedString(ProviderType value, PillarType pillar)
        {
            switch (value)
            {
                // Cases are tested top to bottom. These four guards never overlap, so their order
                // among themselves does not matter. An unguarded Bank or Policy case placed above
                // them would shadow them.
                case ProviderType.Bank when pillar == PillarType.SecondPillar:
                    return Resources.ProviderTypeBankSecondPillar;
                case ProviderType.Bank when pillar == PillarType.ThirdPillar:
                    return Resources.ProviderTypeBankThirdPillar;
                case ProviderType.Policy when pillar == PillarType.SecondPillar:
                    return Resources.ProviderTypePolicySecondPillar;
                case ProviderType.Policy when pillar == PillarType.ThirdPillar:
                    return Resources.ProviderTypePolicyThirdPillar;
                default:
                    // Bank or Policy under any pillar other than second or third (NotSet,
                    // FirstPillar, Finance, Income) ends up here, as does every other provider.
                    // The one-argument call resolves to the inherited overload, not back to this
                    // method, so it cannot recurse.
                    return GetLocalizedString(value);
            }
        }

        /// <summary>
        /// This path knows nothing of the pillar. Callers that have one should use the two-argument
        /// overload so that banks and policies get their pillar-specific texts.
        /// </summary>
        protected override string GetLocalizedEnumString(ProviderType value)
        {
            switch (value)
            {
                case ProviderType.NotSet:
                    return Resources.ProviderTypeNotSet;
                case ProviderType.Oasi:
                    return Resources.ProviderTypeOasi;
                case ProviderType.AccidentInsurance:
                    return Resources.ProviderTypeAccidentInsurance;
                case ProviderType.AdditionalAccidentInsurance:
                    return Resources.ProviderTypeAdditionalAccidentInsurance;
                case ProviderType.Lob:
                    return Resources.ProviderTypeLob;
                case ProviderType.LobCadre:
                    return Resources.ProviderTypeLobCadre;
                case ProviderType.Income:
                    return Resources.ProviderTypeIncome;
                case ProviderType.LobEnclosing:
                    return Resources.ProviderTypeLobEnclosing;
                case ProviderType.FinanceRealEstate:
                    return Resources.ProviderTypeFinanceRealEstate;
                case ProviderType.FinanceSecurity:
                    return Resources.ProviderTypeFinanceSecurity;
                case ProviderType.FinanceMisc:
                    return Resources.ProviderTypeFinanceMisc;
                // Policy and Bank texts here carry no pillar. They are what the two-argument
                // overload falls back to when the pillar is neither second nor third.
                case ProviderType.Policy:
                    return Resources.ProviderTypePolicy;
                case ProviderType.Bank:
                    return Resources.ProviderTypeBank;
                case ProviderType.BridgingPension:
                    return Resources.ProviderTypeBridgingPension;
                default:
                    // A ProviderType member added without a case here also makes the two-argument
                    // overload return null, because that overload falls back to this path.
                    return null;
            }
        }
    }

    /// <summary>
    /// Texts of the <see cref="PersonSelectionType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class PersonSelectionTypeLocalizer : EnumLocalizer<PersonSelectionType>
    {
        protected override string GetLocalizedEnumString(PersonSelectionType value)
        {
            switch (value)
            {
                // There is no case for a not-set value. Any PersonSelectionType other than these
                // three yields null, so callers showing the text must handle null.
                case PersonSelectionType.Leading:
                    return Resources.PersonSelectionTypeLeading;
                case PersonSelectionType.Second:
                    return Resources.PersonSelectionTypeSecond;
                case PersonSelectionType.Both:
                    return Resources.PersonSelectionTypeBoth;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Texts of the <see cref="EventType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class EventTypeLocalizer : EnumLocalizer<EventType>
    {
        protected override string GetLocalizedEnumString(EventType value)
        {
            switch (value)
            {
                case EventType.None:
                    return Resources.EventTypeNone;
                case EventType.Retirement:
                    return Resources.EventTypeRetirement;
                case EventType.DisabilityIllness:
                    return Resources.EventTypeDisabilityIllness;
                case EventType.DisabilityAccident:
                    return Resources.EventTypeDisabilityAccident;
                case EventType.DeathIllness:
                    return Resources.EventTypeDeathIllness;
                case EventType.DeathAccident:
                    return Resources.EventTypeDeathAccident;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Texts of the <see cref="TotalisationType"/> values in the current UI language; null for a value without text.
    /// </summary>
    public class TotalisationTypeLocalizer : EnumLocalizer<TotalisationType>
    {
        protected override string GetLocalizedEnumString(TotalisationType value)
        {
            switch (value)
            {
                // Only these four totalisations have texts. Any other TotalisationType value
                // yields null.
                case TotalisationType.Today:
                    return Resources.TotalisationTypeToday;
                case TotalisationType.AfterChildren:
                    return Resources.TotalisationTypeAfterChildren;
                case TotalisationType.Retirement:
                    return Resources.TotalisationTypeRetirement;
                case TotalisationType.RetirementBoth:
                    return Resources.TotalisationTypeRetirementBoth;
                default:
                    return null;
            }
        }
    }
}
