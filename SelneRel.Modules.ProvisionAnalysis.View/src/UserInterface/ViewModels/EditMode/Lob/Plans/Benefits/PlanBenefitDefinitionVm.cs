/*
 * Presents one retirement scenario of a plan (regular, first desired or final desired, fixed by
 * BenefitsType) as bindable properties, mapping each generic property onto the scenario-specific
 * member of either the editable plan input (parent.LobPlan) or the calculated result. Input-side
 * properties read and write parent.LobPlan, and their setters run inside a RecalcDelayed scope.
 * For the age and drawing-rate cases, the setters also run business-rule validation on the
 * provision variant before raising change notifications. Output-side properties read the cached
 * Result, which is refreshed when the parent's Result dependency property changes: the handler
 * copies parent.Result and raises the result-group notification. Many output figures also pick
 * their with-interest or without-interest variant from the general settings each time they are
 * read, and the subscription made in the constructor is undone by Dispose.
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
    /// One instance serves one scenario, and every switch below dispatches on BenefitsType. A value
    /// outside the three known members makes any getter throw ArgumentOutOfRangeException, as does
    /// each setter's default branch. Whoever constructs an instance must call Dispose, because the
    /// value-changed handler registered on the parent stays attached until then.
    /// </summary>
    public class PlanBenefitDefinitionVm : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Owning plan view model. It supplies the editable plan (LobPlan) and the current
        /// calculation result, and, through Parent.ProvisionViewModel.VariantViewModel, the
        /// provision variant and the general settings used by the getters and validations. It is
        /// also the object whose Result property is watched.
        /// </summary>
        private readonly BvgPlanViewModel parent;

        /// <summary>
        /// Group name tagged on the properties derived from Result or from BenefitsType.
        /// BvgDetailsResultChanged passes it to RaisePropertyChangedForGroup so those bindings
        /// re-read after a new result arrives.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        /// <summary>
        /// Group name tagged on the properties that read the editable plan inputs. No call in this
        /// class raises this group, so each of those setters raises its own property by name
        /// instead.
        /// </summary>
        private const string PLAN_GROUP = "ProvisionDetails";
        /// <summary>
        /// Group name raised after an age or drawing-rate edit; no property in this class carries
        /// this tag.
        /// </summary>
        private const string PLAN_BENEFITS_GROUP = "Benefits";

        /// <summary>
        /// The parent is passed to the base class as well as stored, and BenefitsType is fixed for
        /// the instance's lifetime. Result is not initialised here, so it stays null until the
        /// parent's Result changes after construction or Result is assigned directly. Until then
        /// the result-based values read as null, or as false for IsRetirementAgeOverriden.
        /// </summary>
        public PlanBenefitDefinitionVm(BvgPlanViewModel parent, LobPlanRetirementBenefitsType benefitsType) : base (parent)
        {
            this.parent = parent;
            BenefitsType = benefitsType;

            // Subscribed last, so the handler, which reads parent, cannot run before parent is
            // assigned.
            SubscribeEvents();
        }

        /// <summary>
        /// Cached copy of the parent's result, refreshed by BvgDetailsResultChanged. Assigning it
        /// directly through this public setter raises no notification, so bindings keep showing old
        /// values until a group notification is raised.
        /// </summary>
        public LobPlanResult Result { get; set; }

        /// <summary>
        /// Selects which scenario-specific member every property maps to. Because it has no setter,
        /// IsRegular and IsRegularOrFinalDesired are constant for each instance.
        /// </summary>
        public LobPlanRetirementBenefitsType BenefitsType { get; }

        #region ProvisionDetails

        /// <summary>
        /// Calculated age for this scenario, taken from Result, and null while no result is held.
        /// For example, with BenefitsType FinalDesiredRetirement it returns
        /// Result.RetirementFinalDesiredAge.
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
                }

                // Reached only when BenefitsType holds a value other than the three handled
                // members, since each case returns.
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// User-entered age for this scenario, stored on the plan rather than on the result. The
        /// regular scenario has no plan field here: the getter yields null and the setter rejects
        /// any write.
        /// </summary>
        [PropertyChangedGroup(PLAN_GROUP)]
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
                }

                throw new ArgumentOutOfRangeException();
            }
            set
            {
                // The write, the two validations and both notifications run inside the scope
                // returned by RecalcDelayed. The using block disposes that scope when it exits,
                // including when a step throws.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            // The regular age cannot be set through this property. The throw
                            // happens before anything is written, but still inside the
                            // RecalcDelayed scope, which is disposed on the way out.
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

                    // Validation runs after the write, so both rule checks run against the state
                    // that already holds the new age. Each check receives the whole provision
                    // variant, reached through the parent chain.
                    BusinessRules.ValidateStructureAffectedByEmployments(parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    BusinessRules.ValidateValuesAffectedByRetirementDates(parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);

                    // Raised by name because the PLAN_GROUP tag on this property is never raised
                    // as a group here. The Benefits group notification follows, so properties
                    // carrying that tag re-read as well.
                    RaisePropertyChanged(nameof(RetirementAgeOverriden));
                    RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);
                }
            }
        }

        /// <summary>
        /// Decided from the calculated result, not from the plan input: true when the result holds
        /// an age for this scenario. For the regular scenario it is therefore true whenever
        /// Result.RetirementAgeRegular is set, even though RetirementAgeOverriden always returns
        /// null there. With no result, Result?.X is null and the comparison gives false.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsRetirementAgeOverriden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementAgeRegular != null;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementFirstDesiredAge != null;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementFinalDesiredAge != null;
                }

                // As in RetirementAge, only an unknown BenefitsType reaches this throw.
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Depends only on BenefitsType, so its value never changes. It still carries the
        /// result-group tag and is re-announced with each new result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsRegular
        {
            get { return BenefitsType == LobPlanRetirementBenefitsType.RegularRetirement; }
        }

        /// <summary>
        /// True for the regular and final desired scenarios, false only for the first desired one.
        /// Example: FinalDesiredRetirement gives IsRegular false and this true, while
        /// FirstDesiredRetirement gives both false.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsRegularOrFinalDesired
        {
            get { return IsRegular || BenefitsType == LobPlanRetirementBenefitsType.FinalDesiredRetirement; }
        }

        /// <summary>
        /// Mandatory retirement capital available at this scenario's retirement, chosen in two
        /// steps. The WithIntrest general setting decides first, and it is read on every access
        /// rather than cached; BenefitsType decides second.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalMandatory
        {
            get
            {
                // When interest is switched off, the first switch returns the without-interest
                // figure. Each of its cases returns, so control reaches the second switch only
                // when WithIntrest is true or BenefitsType is unknown. Example: WithIntrest false
                // and FirstDesiredRetirement yields
                // RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalMandatoryWithoutInterests.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            // The null-conditional operator covers only Result. When Result is
                            // null the whole chain yields null, but when Result is set, the
                            // scenario benefits member after it is dereferenced without a guard.
                            return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalMandatoryWithoutInterests;
                    }
                // With-interest path. An unknown BenefitsType also arrives here after the first
                // switch finds no match, and then ends at the throw below.
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalMandatoryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same two-step selection as RetirementCapitalMandatory, reading the supplementary part of
        /// the available capital.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalSupplementary
        {
            get
            {
                // The interest setting is fetched through the full parent chain before Result is
                // looked at. Every link from parent.Parent to GeneralSettingsVm must therefore be
                // non-null whenever this getter runs, even while Result is null.
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalSupplementaryWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalSupplementaryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Total available capital for the scenario, with the same interest and scenario selection.
        /// The value is taken from the result as stored, not summed here from the mandatory and
        /// supplementary figures.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementCapitalTotal
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalTotalWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.AvailableRetirementCapitalTotalWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Plan-side mandatory conversion rate for this scenario. Unlike the age, all three
        /// scenarios, including regular, map to a plan field and can be read and written.
        /// </summary>
        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? PensionConversionRateMandatoryOverridden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return parent.LobPlan.PensionConversionRateMandatoryAtRegularRetirement;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return parent.LobPlan.PensionConversionRateMandatoryAtFirstDesiredRetirementAge;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return parent.LobPlan.PensionConversionRateMandatoryAtFinalDesiredRetirementAge;
                }

                throw new ArgumentOutOfRangeException();
            }
            set
            {
                // The setter stores the value and raises only its own name. It runs no
                // business-rule validation and raises no Benefits group, unlike the age and
                // drawing-rate setters. The calculated PensionConversionRateMandatory therefore
                // changes only when a new Result arrives.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            parent.LobPlan.PensionConversionRateMandatoryAtRegularRetirement = value;
                            break;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            parent.LobPlan.PensionConversionRateMandatoryAtFirstDesiredRetirementAge = value;
                            break;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            parent.LobPlan.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = value;
                            break;
                        default:
                            // Reached only for a BenefitsType outside the three members, before
                            // anything has been written.
                            throw new ArgumentOutOfRangeException();
                    }

                    RaisePropertyChanged(nameof(PensionConversionRateMandatoryOverridden));

                }
            }
        }

        /// <summary>
        /// Calculated mandatory rate for the scenario, read from Result and not from the plan, and
        /// null until a result exists. Unlike the capital and pension figures, it does not depend
        /// on the interest setting.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? PensionConversionRateMandatory
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.PensionConversionRateMandatoryAtRegularRetirement;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.PensionConversionRateMandatoryAtFirstDesiredRetirement;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.PensionConversionRateMandatoryAtFinalDesiredRetirementAge;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Plan-side supplementary conversion rate, mapped per scenario like the mandatory one and
        /// writable for all three.
        /// </summary>
        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? PensionConversionRateSupplementaryOverridden
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return parent.LobPlan.PensionConversionRateSupplementaryAtRegularRetirement;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return parent.LobPlan.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return parent.LobPlan.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge;
                }

                throw new ArgumentOutOfRangeException();
            }
            set
            {
                // Same pattern as the mandatory rate setter: store the value, then notify this
                // property alone, all inside the RecalcDelayed scope.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            parent.LobPlan.PensionConversionRateSupplementaryAtRegularRetirement = value;
                            break;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            parent.LobPlan.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge = value;
                            break;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            parent.LobPlan.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = value;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    RaisePropertyChanged(nameof(PensionConversionRateSupplementaryOverridden));
                }
            }
        }

        /// <summary>
        /// Calculated supplementary rate for the scenario, taken from Result and independent of the
        /// interest setting.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? PensionConversionRateSupplementary
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.PensionConversionRateSupplementaryAtRegularRetirement;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.PensionConversionRateSupplementaryAtFirstDesiredRetirement;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Calculated drawing rate from Result; for the regular scenario it reads
        /// DrawingRetirementBenefitsRegularDesiredRate. It has no interest variant, so the general
        /// settings are not consulted.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawingRetirementBenefitsRate
        {
            get
            {
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.DrawingRetirementBenefitsRegularDesiredRate;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.DrawingRetirementBenefitsFirstDesiredRate;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.DrawingRetirementBenefitsFinalDesiredRate;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Plan-side drawing rate, which maps to a plan field only for the first desired scenario;
        /// regular and final desired read null and reject writes. This property carries no group
        /// tag, so result-group notifications do not cover it, and its own setter is where it is
        /// raised by name.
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
                }

                throw new ArgumentOutOfRangeException();
            }
            set
            {
                // Inside the RecalcDelayed scope the setter stores the first desired rate,
                // validates, and then notifies.
                using (RecalcDelayed())
                {
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            // Both non-writable scenarios throw before any write, matching the
                            // null their getter returns.
                            throw new InvalidOperationException();
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            parent.LobPlan.DrawingRetirementBenefitsFirstDesiredRate = value;
                            break;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            throw new InvalidOperationException();
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Only the retirement-date value check runs here; the structure check made by
                    // the age setter is not made for a rate change. It runs after the write, so it
                    // sees the new rate.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);

                    RaisePropertyChanged(nameof(DrawingRetirementBenefitsRateOverriden));
                    // Same order as in the age setter: the property's own name first, then the
                    // Benefits group.
                    RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);
                }
            }
        }

        /// <summary>
        /// Drawn mandatory capital for the scenario, chosen by interest setting and BenefitsType
        /// like the available capital. The value sits one level deeper, in the Capital member of
        /// the drawn-capital object. Once Result is set, that intermediate object is also
        /// dereferenced without a null guard.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalMandatory
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithInterests.Capital;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalMandatoryWithInterests.Capital;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalMandatoryWithInterests.Capital;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Supplementary counterpart of DrawedCapitalMandatory, which also reads the nested Capital
        /// member.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalSupplementary
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithInterests.Capital;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalSupplementaryWithInterests.Capital;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalSupplementaryWithInterests.Capital;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Total drawn capital. Unlike the mandatory and supplementary figures, the result member
        /// here is read directly, with no nested Capital step.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DrawedCapitalTotal
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalTotalWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.DrawedRetirementCapitalTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.DrawedRetirementCapitalTotalWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Mandatory retirement pension for the scenario, using the usual two-step selection.
        /// WithIntrest false picks the WithoutInterests member; otherwise the WithInterests member
        /// is used.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionMandatory
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Supplementary retirement pension, selected the same way as the mandatory one.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionSupplementary
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionSupplementaryWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionSupplementaryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Total pension as stored in the result for the chosen scenario and interest mode; it is
        /// not computed here from the two parts.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementPensionTotal
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        //children pension

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionMandatory
        {
            // Mandatory children's pension from the scenario benefits object. Selection follows
            // the same interest-then-scenario order, and a null Result yields null.
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Total children's pension for the scenario. Like every result-tagged property, it is
        /// re-read after BvgDetailsResultChanged raises the result group.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionTotal
        {
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RetirementChildrenPensionSupplementary
        {
            // Supplementary children's pension. As in all these getters, a null Result gives null,
            // while an unknown BenefitsType still throws, because the switches decide before
            // Result is touched.
            get
            {
                if (!parent.Parent.ProvisionViewModel.VariantViewModel.GeneralSettingsVm.WithIntrest)
                    switch (BenefitsType)
                    {
                        case LobPlanRetirementBenefitsType.RegularRetirement:
                            return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                            return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionSupplementaryWithoutInterests;
                        case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                            return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionSupplementaryWithoutInterests;
                    }
                switch (BenefitsType)
                {
                    case LobPlanRetirementBenefitsType.RegularRetirement:
                        return Result?.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FirstDesiredRetirement:
                        return Result?.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionSupplementaryWithInterests;
                    case LobPlanRetirementBenefitsType.FinalDesiredRetirement:
                        return Result?.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionSupplementaryWithInterests;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        #endregion


        /// <summary>
        /// Detaches the handler from the parent's Result property. AddValueChanged keeps a
        /// reference to the registered handler and through it to this instance. Without this call
        /// the instance keeps receiving result updates and stays reachable for as long as that
        /// registration lives.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        /// <summary>
        /// Registers BvgDetailsResultChanged for changes of the parent's ResultProperty, a WPF
        /// dependency property, for this specific parent instance only.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel)).AddValueChanged(parent, BvgDetailsResultChanged);
        }

        private void UnsubscribeEvents()
        {
            // Must name the same property, owner type, parent and handler as SubscribeEvents; the
            // method group binds to this instance, so the same delegate target is matched.
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel)).RemoveValueChanged(parent, BvgDetailsResultChanged);
        }

        /// <summary>
        /// Copies the parent's new result into Result before raising the group notification.
        /// Raising first would let bindings re-read against the stale Result.
        /// </summary>
        private void BvgDetailsResultChanged(object sender, EventArgs e)
        {
            Result = parent.Result;
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }
    }
}
