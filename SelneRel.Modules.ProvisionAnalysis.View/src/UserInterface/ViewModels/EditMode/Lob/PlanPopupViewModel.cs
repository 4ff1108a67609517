/*
 * Lets the user pick a plan type and, for the BVG plan types, an employment, then creates the
 * matching plan and its view model on the parent detail view model. The constructor snapshots the
 * provision's employments and the localized plan type list. Refresh then filters both against the
 * BVG plans the parent already holds. Changing the selected plan type re-filters the employments.
 * Accept creates the plan for the selected type and refreshes, so the newly blocked choices drop
 * out; both Accept and Cancel run inside a RecalcDelayed scope.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob
{
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
    using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Popup window view model to create new Plan object. 
    /// </summary>
    public class PlanPopupViewModel : PopupViewModelBase
    {
        /// <summary>
        /// Supplies the complete localized plan type list, which Initialize caches in
        /// availabelPlanTypes.
        /// </summary>
        private readonly PlanTypeLocalizer planTypeLocalizer = new PlanTypeLocalizer();

        private readonly DateTime dateOfAnalysis;

        private readonly DetailVmBVG parent;

        /// <summary>
        /// Snapshot of the provision's employments taken once in Initialize; every later filter
        /// works on this list rather than rereading the provision.
        /// </summary>
        private readonly List<Employment> availableEmployments = new List<Employment>();

        /// <summary>
        /// Written only through SelectedPlanTypeChanged, so each assignment also re-filters the
        /// employments.
        /// </summary>
        private PlanType selctedPlanType;

        /// <summary>
        /// Full localized list that offered entries are looked up from with Single, so each plan
        /// type value must occur exactly once in it.
        /// </summary>
        private IList<EnumLocalized<PlanType>> availabelPlanTypes;

        private Employment selectedEmployment;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanPopupViewModel"/> class.
        /// </summary>
        /// <param name="parent">Detail view model.</param>
        /// <param name="dateOfAnalysis">Date of analysis.</param>
        /// <param name="title">The title.</param>
        public PlanPopupViewModel(DetailVmBVG parent, DateTime dateOfAnalysis, string title)
            : base(title, parent)
        {
            this.parent = parent;
            this.dateOfAnalysis = dateOfAnalysis;
            // Initialization and the first refresh run inside the parent's RecalcDelayed scope,
            // which is disposed only after both finish.
            using (this.parent.RecalcDelayed())
            {
                // Must precede Refresh, because the refresh filters the employment snapshot and
                // looks up entries in the cached localized list.
                this.Initialize();
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the available plan types.
        /// </summary>
        /// <value>The available plan types.</value>
        public ObservableCollection<EnumLocalized<PlanType>> AvailabelPlanTypes { get; set; } = new ObservableCollection<EnumLocalized<PlanType>>();

        /// <summary>
        /// Gets or sets the available employments.
        /// </summary>
        /// <value>The available employments.</value>
        public ObservableCollection<Employment> AvailableEmployments { get; set; } = new ObservableCollection<Employment>();

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            this.RefreshAvailableEmployments();
            this.RefreshAvailabelPlanTypes();
        }

        /// <summary>
        /// Accept of popup window base.
        /// </summary>
        public override void Accept()
        {
            this.AcceptItem();
        }

        /// <summary>
        /// Cancel of popup window base.
        /// </summary>
        public override void Cancel()
        {
            // Uses this instance's RecalcDelayed rather than the parent's; after the parent
            // cancels, Refresh rebuilds both lists from the parent's current plans.
            using (this.RecalcDelayed())
            {
                this.parent.Cancel();
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the selctedPlanType
        /// </summary>
        public PlanType SelctedPlanType
        {
            get
            {
                return this.selctedPlanType;
            }

            set
            {
                // Even reassigning the same value re-runs the employment filtering and raises the
                // change notification.
                this.SelectedPlanTypeChanged(value);
            }
        }

        /// <summary>
        /// Gets or sets the employment when the linked employment option is available.
        /// </summary>
        public Employment SelctedEmployment
        {
            get
            {
                return this.selectedEmployment;
            }

            set
            {
                this.selectedEmployment = value;
                this.RaisePropertyChanged(() => this.SelctedEmployment);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can link employment.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can link employment; otherwise, <c>false</c>.
        /// </value>
        public bool CanLinkEmployment { get; set; }

        private void Initialize()
        {
            this.availabelPlanTypes = this.planTypeLocalizer.GetLocalizedEnumList();
            // If EarnedIncomeDetails is null the snapshot stays empty, so only the three plan
            // types that need no employment are offered later.
            var lst = this.parent.ProvisionViewModel.Provision.EarnedIncomeDetails?.Employments;
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    this.availableEmployments.Add(item);
                }
            }
        }

        private void SelectedPlanTypeChanged(PlanType planType)
        {
            this.selctedPlanType = planType;
            this.RefreshAvailableEmployments();
            this.RaisePropertyChanged(() => this.SelctedPlanType);
        }

        /// <summary>
        /// Used for plan types that are not linked to an employment: it empties the list and hides
        /// the employment choice.
        /// </summary>
        private void RearrangeEmployments()
        {
            this.AvailableEmployments.Clear();
            this.CanLinkEmployment = false;
            this.RaisePropertyChanged(() => this.CanLinkEmployment);
        }

        /// <summary>
        /// Keeps only the snapshot employments that CanAddEmployment accepts for the given BVG plan
        /// type and preselects the first, or null when none qualify.
        /// </summary>
        private void RearrangeEmployments(LobPlanType lobPlanType)
        {
            this.AvailableEmployments.Clear();
            this.CanLinkEmployment = true;
            this.RaisePropertyChanged(() => this.CanLinkEmployment);
            var employees = new List<Employment>();
            foreach (var item in this.availableEmployments)
            {
                if (this.CanAddEmployment(item, lobPlanType))
                {
                    employees.Add(item);
                }
            }

            this.AvailableEmployments.AddRange(employees);
            this.SelctedEmployment = this.AvailableEmployments.FirstOrDefault();
        }

        /// <summary>
        /// Accepts at most one plan of each BVG type per employment, except PreviousYears, which is
        /// unlimited; Mandatory and IntermediatePlan also exclude each other. For example, an
        /// employment that already has a Mandatory plan is rejected for Mandatory and
        /// IntermediatePlan but accepted for PreviousYears.
        /// </summary>
        private bool CanAddEmployment(Employment employment, LobPlanType selectedLobPlanType)
        {
            // Plans are matched to the employment by Id, not by reference.
            var allBvgPlans = this.parent.Plans.OfType<BvgPlanViewModel>()
                .Where(p => p.LobPlan.Employment.Id == employment.Id).ToList();
            if (!selectedLobPlanType.Equals(LobPlanType.PreviousYears)
                &&
                allBvgPlans.Any(p => p.LobPlan.LobPlanType == selectedLobPlanType))
            {
                return false;
            }

            switch (selectedLobPlanType)
            {
                case LobPlanType.Mandatory:
                    if (allBvgPlans.Any(p => p.LobPlan.LobPlanType == LobPlanType.IntermediatePlan))
                    {
                        return false;
                    }

                    break;
                case LobPlanType.IntermediatePlan:
                    if (allBvgPlans.Any(p => p.LobPlan.LobPlanType == LobPlanType.Mandatory))
                    {
                        return false;
                    }

                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// CentralPlan maps to the Mandatory BVG type; the other two BVG plan types keep their
        /// names, and an unlisted plan type throws.
        /// </summary>
        private void RefreshAvailableEmployments()
        {
            switch (this.SelctedPlanType)
            {
                case PlanType.CentralPlan:
                    this.RearrangeEmployments(LobPlanType.Mandatory);
                    break;
                case PlanType.IntermediatePlan:
                    this.RearrangeEmployments(LobPlanType.IntermediatePlan);
                    break;
                case PlanType.PreviousYears:
                    this.RearrangeEmployments(LobPlanType.PreviousYears);
                    break;
                case PlanType.VestedBenefitAccount:
                    this.RearrangeEmployments();
                    break;
                case PlanType.VestedBenefitPolice:
                    this.RearrangeEmployments();
                    break;
                case PlanType.BridgingPension:
                    this.RearrangeEmployments();
                    break;
                default:
                    throw new System.InvalidOperationException();
            }

            // For the non-BVG types the list was just emptied, so this clears the selected
            // employment to null.
            this.SelctedEmployment = this.AvailableEmployments.FirstOrDefault();
        }

        private void AcceptItem()
        {
            // Creation and the following refresh share one RecalcDelayed scope.
            using (this.RecalcDelayed())
            {
                switch (this.SelctedPlanType)
                {
                    case PlanType.CentralPlan:
                        this.CreateLobPlan(LobPlanType.Mandatory);
                        break;
                    case PlanType.IntermediatePlan:
                        this.CreateLobPlan(LobPlanType.IntermediatePlan);
                        break;
                    case PlanType.PreviousYears:
                        this.CreateLobPlan(LobPlanType.PreviousYears);
                        break;
                    case PlanType.VestedBenefitAccount:
                        this.CreateVestedBenefitsAccount();
                        break;
                    case PlanType.VestedBenefitPolice:
                        this.CreateVestedBenefitsPolice();
                        break;
                    case PlanType.BridgingPension:
                        this.CreateBridgingPension();
                        break;
                    default:
                        throw new System.InvalidOperationException();
                }

                // Rebuilds the offered types and employments so the plan just added blocks the
                // duplicate or conflicting choices; this also resets the selection to the first
                // offered type.
                this.Refresh();
            }
        }

        /// <summary>
        /// Adds the new plan both to the parent's LobDetails.LobPlans and, wrapped in a view model,
        /// through AddLobbPlanVm.
        /// </summary>
        private void CreateLobPlan(LobPlanType lobPlanType)
        {
            var lbpPlan = BusinessObjectFactory.CreateLobPlan(this.SelctedEmployment, lobPlanType, this.dateOfAnalysis);

            this.parent.LobDetails.LobPlans.Add(lbpPlan);
            var viewModel = new BvgPlanViewModel(0, this.parent, lbpPlan, this.dateOfAnalysis);
            this.parent.AddLobbPlanVm(viewModel);
        }

        private void CreateVestedBenefitsAccount()
        {
            var lbpPlan = Repository.Instance.ProvisionVariants.CreateVestedBenefitsAccounty();
            // Only the vested benefits account gets a reporting date here: the end of the year
            // before the analysis date, as computed by ProvisionAnalysisCalculator.
            lbpPlan.ReportingDate = ProvisionAnalysisCalculator.GetEndOfPreviousYear(this.dateOfAnalysis);
            var viewModel = new VestedBenefitsAccountPlanViewModel(0, this.parent, lbpPlan);
            this.parent.AddVestedBenefitAccoutPlan(viewModel);
        }

        private void CreateVestedBenefitsPolice()
        {
            // Unlike the BVG and account plans, this one is created without the analysis date.
            var lbpPlan = BusinessObjectFactory.CreateVestedBenefitsPolicy();
            var viewModel = new VestedBenefitsPolicePlanViewModel(0, this.parent, lbpPlan);
            this.parent.AddVestedBenefiPolice(viewModel);
        }

        private void CreateBridgingPension()
        {
            var lbpPlan = BusinessObjectFactory.CreateCreateBridgingPension();
            var viewModel = new BridgingPensionPlanViewModel(0, this.parent, lbpPlan);
            this.parent.AddBridgingPension(viewModel);
        }

        /// <summary>
        /// Offers types in a fixed order: CentralPlan, PreviousYears and IntermediatePlan when some
        /// employment qualifies, then the three non-BVG types unconditionally. Because those three
        /// are always present, First below never finds an empty list.
        /// </summary>
        private void RefreshAvailabelPlanTypes()
        {
            var newTypes = new List<EnumLocalized<PlanType>>();
            this.AvailabelPlanTypes.Clear();

            this.AddAvailablePlanType(LobPlanType.Mandatory, PlanType.CentralPlan, newTypes);
            this.AddAvailablePlanType(LobPlanType.PreviousYears, PlanType.PreviousYears, newTypes);

            // IntermediatePlan is offered when at least one snapshot employment passes
            // CanAddEmployment for it.
            if (this.availableEmployments.Any(emp => this.CanAddEmployment(emp, LobPlanType.IntermediatePlan)))
            {
                newTypes.Add(this.availabelPlanTypes.Single(i => i.Value == PlanType.IntermediatePlan));
            }

            newTypes.Add(this.availabelPlanTypes.Single(item => item.Value == PlanType.VestedBenefitAccount));
            newTypes.Add(this.availabelPlanTypes.Single(item => item.Value == PlanType.VestedBenefitPolice));
            newTypes.Add(this.availabelPlanTypes.Single(item => item.Value == PlanType.BridgingPension));

            this.AvailabelPlanTypes.AddRange(newTypes);
            // The setter re-filters the employments for the new default selection and already
            // raises the change notification.
            this.SelctedPlanType = this.AvailabelPlanTypes.First().Value;
            this.RaisePropertyChanged(() => this.SelctedPlanType);
        }

        /// <summary>
        /// Adds planType to newTypes when at least one snapshot employment is still free for
        /// lobPlanType. For PreviousYears, existing PreviousYears plans are dropped from the
        /// comparison first, so the type is offered whenever the snapshot holds any employment.
        /// </summary>
        private void AddAvailablePlanType(LobPlanType lobPlanType, PlanType planType, List<EnumLocalized<PlanType>> newTypes)
        {
            var lobPlans = parent.Plans.OfType<BvgPlanViewModel>().ToList();
            if (lobPlanType.Equals(LobPlanType.PreviousYears))
            {
                foreach (var lp in lobPlans.Where(lp => lp.LobPlan.LobPlanType.Equals(lobPlanType)).ToList())
                {
                    lobPlans.Remove(lp);
                }
            }

            // Keeps employments without a plan of lobPlanType. With employments A (has Mandatory)
            // and B (no plans), only B remains for Mandatory, so CentralPlan is offered.
            var employments =
                this.availableEmployments.Where(employ =>
                    !lobPlans.Any(lobPlan => lobPlan.LobPlan.LobPlanType == lobPlanType
                    && lobPlan.LobPlan.Employment.Id == employ.Id));
            // CentralPlan also excludes employments that already have an IntermediatePlan, which
            // matches the mutual exclusion in CanAddEmployment.
            if (planType == PlanType.CentralPlan)
            {
                employments = employments
                    .Where(emp => !lobPlans.Any(lobPlan => lobPlan.LobPlan.LobPlanType == LobPlanType.IntermediatePlan && lobPlan.LobPlan.Employment.Id == emp.Id)).ToList();
            }

            if (employments.Any())
            {
                newTypes.Add(this.availabelPlanTypes.Single(i => i.Value == planType));
            }
        }
    }
}
