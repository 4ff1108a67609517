/*
 * Presents one retirement scenario of a BvgPlanViewModel (regular, first desired or final desired,
 * fixed at construction) as bindable properties. Each property switches on BenefitsType to pick
 * the matching field. Calculated figures are read from Result, and user-entered overrides are read
 * from and written to the parent's LobPlan. The general setting WithIntrest chooses between the
 * with-interest and without-interest field on every get and set. Setters write inside a
 * RecalcDelayed scope and raise change notifications, and a mandatory override raises its total
 * whenever the total would be lower. Result is refreshed through a value-changed handler on the
 * parent's ResultProperty, which Dispose must remove.
 */
using System;
using System.ComponentModel;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans.Benefits
{
    /// <summary>
    /// Create one instance per benefits type. Construction subscribes to the parent at once, and
    /// Dispose must be called to unsubscribe. Until then the descriptor registration keeps this
    /// instance's handler attached to the parent.
    /// </summary>
    public class InsuranceCertificateBenefitDefinitionVm : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Source of the editable plan data (parent.LobPlan), of the general settings and variant
        /// reached through parent.Parent, and of the Result dependency property that the handler
        /// watches; it is set once in the constructor.
        /// </summary>
        private readonly BvgPlanViewModel parent;
        /// <summary>
        /// Group name carried by the properties that read from parent.LobPlan. Setters and the
        /// result handler raise this group so the Has… flags and the override values are re-read
        /// after a change.
        /// </summary>
        private const string PLAN_BENEFITS_GROUP = "Benefits";
        /// <summary>
        /// Group name carried by the properties that read from Result. BvgDetailsResultChanged
        /// raises it each time the parent publishes a new result, so every calculated value is
        /// re-read in one pass.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        /// <summary>
        /// Result is not copied from the parent here. Until the parent's ResultProperty next
        /// changes, every calculated property returns null and IsRetirementAgeOverriden returns
        /// false.
        /// </summary>
        public InsuranceCertificateBenefitDefinitionVm(BvgPlanViewModel parent,
            LobPlanRetirementBenefitsType benefitsType) : base(parent)
        {
            BenefitsType = benefitsType;
            this.parent = parent;

            // Subscribing comes after parent is stored because the handler reads parent.Result.
            // The handler fires only on later changes, not for the value the parent holds now.
            SubscribeEvents();
        }

        /// <summary>
        /// Fixed for the lifetime of the instance and used by every switch below. A value outside
        /// the three known members makes each getter and setter throw ArgumentOutOfRangeException.
        /// </summary>
        public LobPlanRetirementBenefitsType BenefitsType { get; }

        /// <summary>
        /// True only for the regular scenario, whose age and drawing rate overrides read null and
        /// whose override setters throw.
        /// </summary>
        public bool IsRegular => BenefitsType == LobPlanRetirementBenefitsType.RegularRetirement;

        /// <summary>
        /// True for the regular and final desired scenarios, that is, every scenario except first
        /// desired. First desired is the only one whose drawing rate override can be set.
        /// </summary>
        public bool IsRegularOrFinalDesired => IsRegular ||
                                               BenefitsType ==
                                               LobPlanRetirementBenefitsType.FinalDesiredRetirement;

        /// <summary>
        /// Assigned by BvgDetailsResultChanged from the parent. Assigning it directly raises no
        /// notification, so bindings keep showing old values until one of the groups is raised.
        /// </summary>
        public LobPlanResult Result { get; set; }

        /// <summary>
        /// Checks the plan's first-desired benefits object on LobPlan, not the result, and
        /// parent.LobPlan must itself be non-null. The first-desired override setters write through
        /// that object without a null check, so it must exist before they run.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public bool HasRetirementFirstDesired => parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge != null;

        /// <summary>
        /// Same check for the final-desired benefits object on LobPlan. The final-desired override
        /// setters dereference it directly, so it must be non-null before any of them is used.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public bool HasRetirementFinalDesired => parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge != null;

        #region Drawing Retirement Benefits Rate

        /// <summary>
        /// Calculated rate for the chosen scenario. Unlike most result values, it has a single
        /// field per scenario and does not depend on WithIntrest.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawingRetirementBenefitsRate
        {
            get
            {
                // When Result is null, each branch's null-conditional yields null instead of
                // throwing. Only an unknown BenefitsType throws.
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.DrawingRetirementBenefitsRegularDesiredRate;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.DrawingRetirementBenefitsFirstDesiredRate;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.DrawingRetirementBenefitsFinalDesiredRate;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

        }

        /// <summary>
        /// Only the first desired scenario has a stored override. The other two always read null,
        /// and their setter throws InvalidOperationException, so the view must keep this field
        /// read-only for them. The property carries no PropertyChangedGroup attribute, and its only
        /// notification in this class is the explicit one in its setter.
        /// </summary>
        public decimal? DrawingRetirementBenefitsRateOverriden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return null;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return parent.LobPlan.DrawingRetirementBenefitsFirstDesiredRate;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return null;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
            set
            {
                // The write, the validation and both notifications run inside the scope returned
                // by RecalcDelayed. A using block disposes that scope when the block ends,
                // including when one of the throws below leaves it early.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            // The regular scenario has no stored drawing rate override. The throw
                            // happens before anything is written or validated, so LobPlan stays
                            // unchanged.
                            throw new InvalidOperationException();
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            // A null value is stored as is, which leaves the first-desired rate
                            // override empty.
                            parent.LobPlan.DrawingRetirementBenefitsFirstDesiredRate = value;
                            break;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            // Final desired is rejected like regular, even though
                            // RetirementAgeOverriden accepts writes for that scenario.
                            throw new InvalidOperationException();
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Runs after the write so the check sees the new rate. The whole provision
                    // variant, reached through parent.Parent, is passed in rather than this plan
                    // alone.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(
                        parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);

                    // Raised by name because this property belongs to neither group.
                    RaisePropertyChanged(nameof(DrawingRetirementBenefitsRateOverriden));
                    // Re-reads the Has… flags and every override bound to LobPlan. This matters
                    // because the validation just run may have touched values in the variant.
                    RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);
                }
            }

        }
        #endregion

        #region Retirement Age
        /// <summary>
        /// Calculated retirement age for the scenario taken from Result. It reads null while no
        /// result has arrived.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementAge
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementAgeRegular;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementFirstDesiredAge;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementFinalDesiredAge;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }

        }

        /// <summary>
        /// The regular scenario reads null and rejects writes. First and final desired map to
        /// separate LobPlan fields, so the two scenarios keep independent ages, for example 62 for
        /// first desired and 65 for final desired.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public int? RetirementAgeOverriden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return null;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return parent.LobPlan.RetirementFirstDesiredAge;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return parent.LobPlan.RetirementFinalDesiredAge;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
            set
            {
                // Same order as the drawing rate setter: write, validate the variant, then notify,
                // all in one RecalcDelayed scope.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            // Throws before any write, so a regular scenario never changes either
                            // desired age.
                            throw new InvalidOperationException();
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            parent.LobPlan.RetirementFirstDesiredAge = value;
                            break;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            parent.LobPlan.RetirementFinalDesiredAge = value;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Validation sees the age just stored. A null value is written as null and
                    // passed through the same validation.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(
                        parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    // This property also carries the plan group attribute, so the explicit raise
                    // and the group raise both cover it.
                    RaisePropertyChanged(nameof(RetirementAgeOverriden));                    
                    RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);                                        
                }
            }
        }


        /// <summary>
        /// Tests the calculated age in Result, not the value stored on LobPlan. It is true when the
        /// result carries an age for this scenario, and false when it does not or when Result is
        /// null, because Result?.X is then null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsRetirementAgeOverriden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        // For the regular scenario this reports whether the result has a regular
                        // age, although RetirementAgeOverriden never holds a value for that
                        // scenario.
                        return Result?.RetirementAgeRegular != null;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementFirstDesiredAge != null;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementFinalDesiredAge != null;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion Retirement Age

        #region Capital

        #region Capital Mandatory
        /// <summary>
        /// Calculated mandatory capital available at the scenario's retirement. Result?.
        /// short-circuits the whole chain when Result is null. When Result exists, its benefits
        /// object for the scenario must be non-null, because the following member access has no
        /// null-conditional.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalMandatory
        {
            get
            {
                // WithIntrest is read on every call, so toggling the general setting switches
                // which field is shown. This class raises nothing when that setting changes, so
                // displayed values only refresh on the next notification.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalMandatoryWithoutInterests
                            ,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .AvailableRetirementCapitalMandatoryWithoutInterests
                        ,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .AvailableRetirementCapitalMandatoryWithoutInterests
                        ,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                // Interest mode: the same three sources are used, reading the with-interest
                // fields.
                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalMandatoryWithInterests
                    ,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement
                        .AvailableRetirementCapitalMandatoryWithInterests
                    ,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge
                        .AvailableRetirementCapitalMandatoryWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

        }

        /// <summary>
        /// User-entered mandatory capital stored on LobPlan in the field for the current interest
        /// mode. The getter tolerates a missing benefits object through ?. and returns null. The
        /// setter writes through that object directly, so it must exist before a value is set.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementCapitalMandatoryOverridden
        {
            get
            {
                // Reads the without-interest override; the with-interest field of the same object
                // is kept separately and is not consulted here.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementCapitalMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementCapitalMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementCapitalMandatoryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementCapitalMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementCapitalMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementCapitalMandatoryWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                // Everything below, including the possible cascade into the total's setter,
                // happens inside this scope.
                using (RecalcDelayed())
                {
                    // Only the field for the current interest mode is written; the other mode's
                    // field keeps its earlier value.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                // Dereferences the regular benefits object without a null check,
                                // so that object must already exist on LobPlan.
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementCapitalMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementCapitalMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementCapitalMandatoryWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementCapitalMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementCapitalMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementCapitalMandatoryWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Notifies before the total is adjusted, so the total's own notification, if
                    // any, follows this one.
                    RaisePropertyChanged(nameof(RetirementCapitalMandatoryOverridden));
                    // Reads the total override for the same interest mode after the write.
                    // Example: mandatory 120 with a stored total of 100 gives true and 120, so the
                    // total becomes 120. With a total of 150, nothing changes. With no stored
                    // total, the mandatory value is copied into it, even when that value is null.
                    if (GetCorrectedTotalValueInCaseOverMandatory(value, RetirementCapitalTotalOverridden, out decimal? nveltag))
                    {
                        // Goes through the total's setter, which opens a nested RecalcDelayed
                        // scope, clamps again against the mandatory value just written (120
                        // against 120 stays 120) and raises the total's change.
                        RetirementCapitalTotalOverridden = nveltag;
                    }                   
                }
            }
        }
        #endregion Capital Mandatory

        #region Capital Supplementary
        /// <summary>
        /// Calculated only. There is no supplementary capital override on LobPlan, so nothing here
        /// is editable. When Result is non-null it must carry a benefits object for the scenario.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalSupplementary
        {
            get
            {
                // Selects the without-interest supplementary field when the interest setting is
                // off; the with-interest branch below mirrors it.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement
                            .AvailableRetirementCapitalSupplementaryWithoutInterests
                        ,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .AvailableRetirementCapitalSupplementaryWithoutInterests
                        ,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .AvailableRetirementCapitalSupplementaryWithoutInterests
                        ,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement
                        .AvailableRetirementCapitalSupplementaryWithInterests
                    ,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement
                        .AvailableRetirementCapitalSupplementaryWithInterests
                    ,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge
                        .AvailableRetirementCapitalSupplementaryWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
        }
        #endregion Capital Supplementary

        #region Capital Total
        /// <summary>
        /// Calculated available total capital for the scenario and interest mode, shown beside
        /// RetirementCapitalTotalOverridden.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalTotal
        {
            get
            {
                // The first desired branch reads RetirementBenefitsAtFirstDesiredRetirement on the
                // result, while the override getters read
                // RetirementBenefitsAtFirstDesiredRetirementAge on LobPlan; they are different
                // objects.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .AvailableRetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .AvailableRetirementCapitalTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalTotalWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }

        }

        /// <summary>
        /// Stored total capital override. Its setter never stores a value below the mandatory
        /// capital override of the same scenario and interest mode.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementCapitalTotalOverridden
        {
            get
            {
                // A missing benefits object on LobPlan yields null here rather than an exception.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementCapitalTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementCapitalTotalWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                using (RecalcDelayed())
                {
                    // Clamped before writing. Example: with a mandatory override of 70, a typed 50
                    // is stored as 70, a typed 90 stays 90, and a cleared total becomes 70. With
                    // no mandatory override, any typed value, including null, is stored as typed.
                    value = GetValidTotalValueRespectingMandatory(value, RetirementCapitalMandatoryOverridden);

                    // The interest mode is read again here. It matches the mode the clamp used to
                    // read the mandatory value, so both refer to the same pair of fields.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                // Like the mandatory setter, this writes through the benefits
                                // object directly, so it must exist on LobPlan.
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementCapitalTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementCapitalTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementCapitalTotalWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementCapitalTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementCapitalTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementCapitalTotalWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Only this property is raised. There is no validation call and no cascade,
                    // because a total edit never changes the mandatory value.
                    RaisePropertyChanged(nameof(RetirementCapitalTotalOverridden));
                }

            }
        }

        #endregion Capital Total

        #endregion Capital

        #region CapitalDrawn
        #region CapitalDrawnMandatory
        /// <summary>
        /// Capital drawn from the mandatory part, read from the Capital member of the drawn-capital
        /// object. When Result is non-null, both the scenario's benefits object and that
        /// drawn-capital object must be non-null, since neither access is null-conditional.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalMandatory
        {
            get
            {
                // Without interest, reads the Capital of the without-interest drawn object; the
                // branch below reads the with-interest one.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement
                            .DrawedRetirementCapitalMandatoryWithoutInterests.Capital
                        ,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .DrawedRetirementCapitalMandatoryWithoutInterests.Capital
                        ,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .DrawedRetirementCapitalMandatoryWithoutInterests.Capital
                        ,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithInterests.Capital
                    ,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement
                        .DrawedRetirementCapitalMandatoryWithInterests.Capital
                    ,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge
                        .DrawedRetirementCapitalMandatoryWithInterests.Capital
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }
        #endregion
        #region Capital Drawn Supplementary
        /// <summary>
        /// Same shape as DrawedCapitalMandatory for the supplementary part. It is read-only, with
        /// no counterpart on LobPlan.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalSupplementary
        {
            get
            {
                // Result?. guards only Result itself; the two members that follow must be present
                // whenever a result exists.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement
                            .DrawedRetirementCapitalSupplementaryWithoutInterests.Capital
                        ,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .DrawedRetirementCapitalSupplementaryWithoutInterests.Capital
                        ,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .DrawedRetirementCapitalSupplementaryWithoutInterests.Capital
                        ,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithInterests
                        .Capital,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement
                        .DrawedRetirementCapitalSupplementaryWithInterests.Capital,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge
                        .DrawedRetirementCapitalSupplementaryWithInterests.Capital
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }
        #endregion

        #region Capital Drawn Total

        /// <summary>
        /// Unlike the mandatory and supplementary parts, the drawn total is read directly as a
        /// value, with no Capital member in between.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalTotal
        {
            get
            {
                // Picks the without-interest drawn total when the interest setting is off.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .DrawedRetirementCapitalTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .DrawedRetirementCapitalTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalTotalWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }        
        }
        #endregion
        #endregion CapitalDrawn

        #region Pension

        #region Pension Mandatory

        /// <summary>
        /// Calculated mandatory pension for the scenario. The pension values use the same
        /// calculated/override pairing as the capital values, with their own fields.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionMandatory
        {
            get
            {
                // Without-interest branch; Result null gives null for every scenario.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }

        }

        /// <summary>
        /// Stored mandatory pension override. Like the capital override, the getter returns null
        /// for a missing benefits object, while the setter requires that object to exist.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementPensionMandatoryOverridden
        {
            get
            {
                // Reads from LobPlan, so it is tagged with the plan group and re-read when that
                // group is raised.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementPensionMandatoryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementPensionMandatoryWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                // All writes and the possible cascade into the pension total share this
                // RecalcDelayed scope.
                using (RecalcDelayed())
                {
                    // Branches first on interest mode, then on scenario, giving six possible
                    // target fields. Only one of them is written per call.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementPensionMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementPensionMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementPensionMandatoryWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementPensionMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementPensionMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementPensionMandatoryWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Raised before the cascade so that the total's notification follows this one.
                    RaisePropertyChanged(nameof(RetirementPensionMandatoryOverridden));
                    // Same correction as for capital, against the pension total override. Example:
                    // mandatory 2000 with a total of 1500 turns the total into 2000. Equal values
                    // such as 2000 and 2000 leave it alone, because the comparison is strictly
                    // greater.
                    if (GetCorrectedTotalValueInCaseOverMandatory(value, RetirementPensionTotalOverridden, out decimal? nveltag))
                    {
                        // Assigning through the property reuses the total setter's clamp, nested
                        // scope and notification.
                        RetirementPensionTotalOverridden = nveltag;
                    }
                }
            }

        }
        #endregion

        #region Pension Supplementary
        /// <summary>
        /// Calculated only, with no override on LobPlan. A missing Result gives null.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionSupplementary
        {
            get
            {
                // Without-interest supplementary pension; the scenario's benefits object must be
                // non-null when a result exists.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .RetirementPensionSupplementaryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionSupplementaryWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
        }
        #endregion

        #region Pension Total
        /// <summary>
        /// Calculated pension total for the scenario and interest mode, displayed beside
        /// RetirementPensionTotalOverridden.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionTotal
        {
            get
            {
                // Chooses the without-interest field when the general setting has interest
                // switched off.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }

        }

        /// <summary>
        /// Stored pension total override. Its setter clamps against
        /// RetirementPensionMandatoryOverridden for the same scenario and mode.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementPensionTotalOverridden
        {
            get
            {
                // Null-conditional access makes a missing benefits object read as null instead of
                // throwing.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementPensionTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementPensionTotalWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                using (RecalcDelayed())
                {
                    // Clamps before storing. Example: with a mandatory override of 1800, a typed
                    // 1200 stores 1800, and a typed null also stores 1800. A typed 2500 is kept.
                    value = GetValidTotalValueRespectingMandatory(value, RetirementPensionMandatoryOverridden);

                    // The interest mode decides which of the two total fields receives the clamped
                    // value.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementPensionTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementPensionTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementPensionTotalWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementPensionTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementPensionTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementPensionTotalWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Only this property is raised. The plan group is not, so the Has… flags are
                    // not re-read after a total edit.
                    RaisePropertyChanged(nameof(RetirementPensionTotalOverridden));
                }

            }
        }

        #endregion Pension Total

        #region Pension Children Mandatory
        /// <summary>
        /// Calculated mandatory children pension for the scenario and interest mode.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionMandatory
        {
            get
            {
                // When Result is non-null, its benefits object for the scenario must be present,
                // because only Result is null-guarded.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

        }
        /// <summary>
        /// The third mandatory/total override pair, handled in the same way as the capital and
        /// pension pairs.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementChildrenPensionMandatoryOverridden
        {
            get
            {
                // Reads the without-interest children pension override; null when the benefits
                // object or the field is empty.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementChildrenPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementChildrenPensionMandatoryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementChildrenPensionMandatoryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementChildrenPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementChildrenPensionMandatoryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementChildrenPensionMandatoryWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                // The write and the cascade into the children pension total share this scope.
                using (RecalcDelayed())
                {
                    // Writes only the field for the current interest mode.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementChildrenPensionMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementChildrenPensionMandatoryWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementChildrenPensionMandatoryWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementChildrenPensionMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementChildrenPensionMandatoryWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementChildrenPensionMandatoryWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Notifies the mandatory value first, before any change to the total.
                    RaisePropertyChanged(nameof(RetirementChildrenPensionMandatoryOverridden));
                    // Cascades to the children pension total. Example: mandatory 600 with no
                    // stored total copies 600 into it. With 800 stored, nothing changes. With 500
                    // stored, the total becomes 600.
                    if (GetCorrectedTotalValueInCaseOverMandatory(value, RetirementChildrenPensionTotalOverridden, out decimal? nveltag))
                    {
                        // Goes through the total setter, which clamps once more against the value
                        // just stored and raises its own change.
                        RetirementChildrenPensionTotalOverridden = nveltag;
                    }
                }
            }
        }
        #endregion

        #region Pension Children Supplementary
        /// <summary>
        /// Calculated only. No override exists on LobPlan for the supplementary children pension.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionSupplementary
        {
            get
            {
                // Selects the without-interest supplementary field; the with-interest branch
                // mirrors it.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement
                            .RetirementChildrenPensionSupplementaryWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement
                            .RetirementChildrenPensionSupplementaryWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge
                            .RetirementChildrenPensionSupplementaryWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionSupplementaryWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement
                        .RetirementChildrenPensionSupplementaryWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionSupplementaryWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

        }
        #endregion

        #region Pension Children Total
        /// <summary>
        /// The group attribute lets this value be refreshed by
        /// RaisePropertyChangedForGroup(RESULT_GROUP) when the result changes.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionTotal
        {
            // Falls back to the without-interest fields when WithIntrest is off. Result null
            // yields null in either branch.
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => Result
                            ?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                            ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                            ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => Result
                        ?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => Result
                        ?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => Result
                        ?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithInterests
                    ,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }

        }

        /// <summary>
        /// Stored children pension total override. Its setter clamps against
        /// RetirementChildrenPensionMandatoryOverridden for the same scenario and mode.
        /// </summary>
        [PropertyChangedGroup(PLAN_BENEFITS_GROUP)]
        public decimal? RetirementChildrenPensionTotalOverridden
        {
            get
            {
                // Missing benefits objects on LobPlan read as null here.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    return BenefitsType switch
                    {
                        LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                            .RetirementBenefitsAtRegularRetirement?.RetirementChildrenPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementChildrenPensionTotalWithoutInterests,
                        LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                            .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementChildrenPensionTotalWithoutInterests,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return BenefitsType switch
                {
                    LobPlanRetirementBenefitsType.RegularRetirement => parent.LobPlan
                        .RetirementBenefitsAtRegularRetirement?.RetirementChildrenPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FirstDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFirstDesiredRetirementAge?.RetirementChildrenPensionTotalWithInterests,
                    LobPlanRetirementBenefitsType.FinalDesiredRetirement => parent.LobPlan
                        .RetirementBenefitsAtFinalDesiredRetirementAge?.RetirementChildrenPensionTotalWithInterests,
                    _ => throw new ArgumentOutOfRangeException()
                };

            }
            set
            {
                using (RecalcDelayed())
                {
                    // Clamps before writing. Example: with a mandatory override of 400, a typed
                    // 300 stores 400, a typed 450 stays 450, and a cleared total becomes 400.
                    value = GetValidTotalValueRespectingMandatory(value, RetirementChildrenPensionMandatoryOverridden);
                    // The same interest mode decides both the clamp source above and the target
                    // field below.
                    if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementChildrenPensionTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementChildrenPensionTotalWithoutInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementChildrenPensionTotalWithoutInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        switch (BenefitsType)
                        {
                            case LobPlanRetirementBenefitsType.RegularRetirement:
                                parent.LobPlan.RetirementBenefitsAtRegularRetirement
                                    .RetirementChildrenPensionTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFirstDesiredRetirementAge
                                    .RetirementChildrenPensionTotalWithInterests = value;
                                break;
                            case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                                parent.LobPlan.RetirementBenefitsAtFinalDesiredRetirementAge
                                    .RetirementChildrenPensionTotalWithInterests = value;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Only this property is raised. No validation runs and the mandatory value is
                    // not touched.
                    RaisePropertyChanged(nameof(RetirementChildrenPensionTotalOverridden));
                }

            }
        }

        #endregion Pension Children Total

        #endregion Pension

        #region Helper Methods for Recalculations
        /// <summary>
        /// Decides whether a total must follow a newly set mandatory value. It returns true with
        /// correctedTotal set to mandatory when no total is stored, even if mandatory is also null,
        /// or when mandatory exceeds total. Otherwise it returns false with correctedTotal null,
        /// including when mandatory is null and a total exists. Example: (120, 100) gives true and
        /// 120, while (100, 100) gives false.
        /// </summary>
        private bool GetCorrectedTotalValueInCaseOverMandatory(decimal? mandatory, decimal? total, out decimal? correctedTotal)
        {
            if (!total.HasValue)
            {
                // Copies mandatory into an empty total. With both null this still returns true,
                // and the total setter then stores null again and raises its change.
                correctedTotal = mandatory;
                return true;
            }
            if (mandatory.HasValue && mandatory.Value > total.Value)
            {
                correctedTotal = mandatory.Value;
                return true;
            }
            // The null only satisfies the out parameter. The three callers read nveltag only when
            // the method returns true.
            correctedTotal = null;
            return false;
        }
        /// <summary>
        /// A maximum that treats null as absent. A null total takes the mandatory value, a null
        /// mandatory leaves the total as given, and otherwise the larger of the two wins. Example:
        /// (50, 70) gives 70, (90, 70) gives 90, and (null, null) gives null.
        /// </summary>
        private decimal? GetValidTotalValueRespectingMandatory(decimal? total, decimal? mandatory)
        {
            if (!total.HasValue)
            {
                return mandatory;
            }
            if (mandatory.HasValue && mandatory.Value > total.Value)
            {
                // Raises the total to the mandatory value; equal values fall through unchanged.
                total = mandatory;                
            }
            return total;
        }
        #endregion

        #region BVG Plan ViewModel Interface

        /// <summary>
        /// Watches value changes of ResultProperty on this particular parent instance through the
        /// dependency property descriptor. The same handler delegate must be passed to
        /// RemoveValueChanged to undo the registration.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel))
                .AddValueChanged(parent, BvgDetailsResultChanged);
        }

        /// <summary>
        /// Mirrors SubscribeEvents with the same property, owner type, instance and handler, which
        /// RemoveValueChanged needs in order to find the registration.
        /// </summary>
        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel))
                .RemoveValueChanged(parent, BvgDetailsResultChanged);
        }


        /// <summary>
        /// Runs each time the parent's Result dependency property changes value. The sender and
        /// event arguments are ignored, and the new value is read straight from the parent.
        /// </summary>
        private void BvgDetailsResultChanged(object sender, EventArgs e)
        {
            // The result is copied first so that the getters triggered by the notifications below
            // read the new value rather than the old one.
            Result = parent.Result;
            RaisePropertyChangedForGroup(RESULT_GROUP);
            // The plan group is raised too, so the overrides and Has… flags are re-read along with
            // the calculated values.
            RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);
        }



        #endregion

        /// <summary>
        /// Only unsubscribes. It neither clears Result nor touches the parent or LobPlan, and
        /// calling it twice repeats the removal. Without this call, the descriptor registration
        /// keeps this instance's handler attached to the parent.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }
    }
}
