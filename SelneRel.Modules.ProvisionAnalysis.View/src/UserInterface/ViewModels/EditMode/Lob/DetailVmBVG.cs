/*
 * Keeps the second-pillar detail page in step with a LobDetails object and its four kinds of
 * entry: LOB plans, vested-benefit accounts, vested-benefit policies and bridging pensions. Each
 * entry is wrapped in a plan view model held in the one Plans list, and Refresh matches that list
 * against the business lists by Id, creating wrappers that are missing and disposing ones that are
 * stale. Selecting a plan puts it into the per-kind collection matching its type, so the view
 * shows only that plan's editor. The add and remove methods change both Plans and the provision's
 * LobDetails lists, and move the selection. Result changes reach this class through a
 * value-changed subscription on ProvisionViewModel.Result; Dispose has to run to drop that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Investments;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.ReturnOnInvestments;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob
{
	public class DetailVmBVG : DetailVm
	{
		/// <summary>
		/// Group name on HasBvgPlans and HasPurchases, so ProvisionResultsChanged can raise both
		/// with one call.
		/// </summary>
		private const string RESULT_GROUP = "Result";

		/// <summary>
		/// ProvisionViewModel is assigned before SubscribeEvents because that method reads it to
		/// register the result listener; the subscription runs inside the scope returned by
		/// RecalcDelayed, which the using block closes.
		/// </summary>
		public DetailVmBVG(PersonEditVm parent, ProvisionViewModel provisionViewModel, LobDetails lobDetails)
			: base(provisionViewModel, DetailContentType.Lob)
		{
			Parent = parent;
			ProvisionViewModel = provisionViewModel;
			LobDetails = lobDetails;
			using (RecalcDelayed())
			{
				SubscribeEvents();
			}
		}

		public override ProvisionAnalysis.Logic.DataModel.PillarType Pillar { get; } = ProvisionAnalysis.Logic.DataModel.PillarType.SecondPillar;

		public ObservableCollection<BvgPlanViewModel> BvgPlans { get; set; } = new ObservableCollection<BvgPlanViewModel>();

		public ObservableCollection<VestedBenefitsAccountPlanViewModel> VestedBenefitsAccountPlans { get; set; } = new ObservableCollection<VestedBenefitsAccountPlanViewModel>();

		public ObservableCollection<VestedBenefitsPolicePlanViewModel> VestedBenefitsPolicePlans { get; set; } = new ObservableCollection<VestedBenefitsPolicePlanViewModel>();

		public ObservableCollection<BridgingPensionPlanViewModel> BridgingPensionPlans { get; set; } = new ObservableCollection<BridgingPensionPlanViewModel>();

		public ObservableCollection<InvestmentViewModel> Investments { get; set; } = new ObservableCollection<InvestmentViewModel>();

		public ObservableCollection<ReturnOnInvestmentsViewModel> ReturnOnInvestments { get; set; } = new ObservableCollection<ReturnOnInvestmentsViewModel>();

		public ObservableCollection<PlanViewModelBase> Plans { get; set; } = new ObservableCollection<PlanViewModelBase>();

		/// <summary>
		/// Hides the base Parent with the typed PersonEditVm; ResetDetail uses it to reach the
		/// sibling detail views.
		/// </summary>
		public new PersonEditVm Parent { get; }

		public override ImageSource NavigationImage
		{
			get { return Icons.IconProvisionAnalysisBvg; }
		}

		public override bool HasDetails
		{
			// True once LobDetails is set by the constructor, CreateAndInitializeDetails or the
			// setter; ResetDetail makes it false again.
			get { return LobDetails != null; }
		}

		/// <summary>
		/// Each of the four kinds is matched the same way: take a snapshot of the existing wrappers
		/// of that kind, walk the business list, reuse the wrapper with a matching Id or create and
		/// append one, then dispose and drop the old wrappers that were not matched. The business
		/// lists are copied with ToList before the loops.
		/// </summary>
		public override void Refresh()
		{
			// With no details, every wrapper is disposed and all lists are emptied; the popup view
			// model and the selection field are left as they were.
			if (LobDetails == null)
			{
				ClearPlans();
				return;
			}

			// These snapshots are taken before anything is added, so the removal loops below only
			// look at wrappers that existed when Refresh began.
			var bvgPlans = Plans.OfType<BvgPlanViewModel>().ToList();
			var vestedBenefitsAccountPlans = Plans.OfType<VestedBenefitsAccountPlanViewModel>().ToList();
			var vestedBenefitsPolicyPlans = Plans.OfType<VestedBenefitsPolicePlanViewModel>().ToList();
			var bridgingPensionPlans = Plans.OfType<BridgingPensionPlanViewModel>().ToList();

			var newBvgPlans = new HashSet<BvgPlanViewModel>();
			foreach (var lobPlan in LobDetails.LobPlans.ToList())
			{
				// SingleOrDefault throws if two existing wrappers carry the same LobPlan Id.
				var bvgPlan = bvgPlans.SingleOrDefault(p => p.LobPlan.Id == lobPlan.Id);
				if (bvgPlan == null)
				{
					// A LOB plan without a PlanDefinition gets no new wrapper, but a wrapper that
					// already exists for it is kept.
					if (lobPlan.PlanDefinition == null)
						continue;
					// Plans.Count is the position the new wrapper will take; with three plans
					// listed, the new one is passed 3 and lands at index 3.
					bvgPlan = new BvgPlanViewModel(Plans.Count, this, lobPlan, ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis);
					Plans.Add(bvgPlan);
				}

				// The benefit type is checked again on every refresh, including for reused
				// wrappers.
				var retirementBenefitsType = bvgPlan.LobPlanRetirementBenefitsType;
				// A plan cannot keep a first or final desired-age benefit type unless that age is
				// set; otherwise the type falls back to RegularRetirement. && binds tighter than ||, so each
				// half pairs one type with its own age check.
				if (retirementBenefitsType == LobPlanRetirementBenefitsType.FirstDesiredRetirement && !bvgPlan.HasRetirementFirstDesiredAge ||
					retirementBenefitsType == LobPlanRetirementBenefitsType.FinalDesiredRetirement && !bvgPlan.HasRetirementFinalDesiredAge)
					retirementBenefitsType = LobPlanRetirementBenefitsType.RegularRetirement;
				bvgPlan.LobPlanRetirementBenefitsType = retirementBenefitsType;

				newBvgPlans.Add(bvgPlan);
			}

			// An old wrapper whose LobPlan no longer appears is disposed and taken out of Plans,
			// and also out of BvgPlans, which holds it if it was the selected plan.
			var bpArr = new BvgPlanViewModel[bvgPlans.Count];
			bvgPlans.CopyTo(bpArr, 0);
			foreach (var bvgPlan in bpArr)
			{
				if (newBvgPlans.Contains(bvgPlan))
					continue;
				bvgPlan.Dispose();
				Plans.Remove(bvgPlan);
				BvgPlans.Remove(bvgPlan);
			}

			var newVestedBenefitAccountPlans = new HashSet<VestedBenefitsAccountPlanViewModel>();
			// Unlike LOB plans, every vested-benefit account gets a wrapper, whatever its content.
			foreach (var account in LobDetails.VestedBenefitsAccounts.ToList())
			{
				var vba = vestedBenefitsAccountPlans.SingleOrDefault(p => p.VestedBenefitsAccount.Id == account.Id);
				if (vba == null)
				{
					vba = new VestedBenefitsAccountPlanViewModel(Plans.Count, this, account);

					Plans.Add(vba);
				}

				newVestedBenefitAccountPlans.Add(vba);
			}

			var vbaArr = new VestedBenefitsAccountPlanViewModel[vestedBenefitsAccountPlans.Count];
			vestedBenefitsAccountPlans.CopyTo(vbaArr, 0);
			foreach (var vbaPlan in vbaArr)
			{
				if (newVestedBenefitAccountPlans.Contains(vbaPlan))
					continue;
				vbaPlan.Dispose();
				Plans.Remove(vbaPlan);
				VestedBenefitsAccountPlans.Remove(vbaPlan);
			}

			var newVestedBenefitPolicyPlans = new HashSet<VestedBenefitsPolicePlanViewModel>();
			// Same matching as for accounts, keyed on the policy Id.
			foreach (var account in LobDetails.VestedBenefitsPolicies.ToList())
			{
				var polPlan = vestedBenefitsPolicyPlans.SingleOrDefault(p => p.VestedBenefitsPolicy.Id == account.Id);
				if (polPlan == null)
				{
					polPlan = new VestedBenefitsPolicePlanViewModel(Plans.Count, this, account);

					Plans.Add(polPlan);
				}

				newVestedBenefitPolicyPlans.Add(polPlan);
			}

			var vpArr = new VestedBenefitsPolicePlanViewModel[vestedBenefitsPolicyPlans.Count];
			vestedBenefitsPolicyPlans.CopyTo(vpArr, 0);
			foreach (var vpPlan in vpArr)
			{
				if (newVestedBenefitPolicyPlans.Contains(vpPlan))
					continue;
				vpPlan.Dispose();
				Plans.Remove(vpPlan);
				VestedBenefitsPolicePlans.Remove(vpPlan);
			}

			var newBridgingPensionPlans = new HashSet<BridgingPensionPlanViewModel>();
			// Same matching again, keyed on the bridging pension Id.
			foreach (var bridgingPension in LobDetails.BridgingPensions.ToList())
			{
				var bridgingPensionPlan = bridgingPensionPlans.SingleOrDefault(p => p.BridgingPension.Id == bridgingPension.Id);
				if (bridgingPensionPlan == null)
				{
					bridgingPensionPlan = new BridgingPensionPlanViewModel(Plans.Count, this, bridgingPension);

					Plans.Add(bridgingPensionPlan);
				}

				newBridgingPensionPlans.Add(bridgingPensionPlan);
			}

			var bpeArr = new BridgingPensionPlanViewModel[bridgingPensionPlans.Count];
			bridgingPensionPlans.CopyTo(bpeArr, 0);
			foreach (var bpePlan in bpeArr)
			{
				if (newBridgingPensionPlans.Contains(bpePlan))
					continue;
				bpePlan.Dispose();
				Plans.Remove(bpePlan);
				BridgingPensionPlans.Remove(bpePlan);
			}

			// A new popup view model is built on every refresh with the current analysis date; the
			// auto-property raises nothing by itself, so the change is raised by hand.
			PlanPopupViewModel = new PlanPopupViewModel(this,
			ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis, Properties.Resources.AddNewPlan);
			RaisePropertyChanged(() => PlanPopupViewModel);

			// Selection resets to the first plan, or to null when there are none. If that plan is
			// already selected, the setter returns early and the per-kind collections stay as they
			// are. Opening the plans view closes the other two views.
			SelectedPlanVm = Plans.FirstOrDefault();
			IsPlansViewOpen = true;
		}

		public override string Title
		{
			get { return Properties.Resources.DetailBvgTitle; }
		}

		public LobDetails LobDetails { get; set; }

		[PropertyChangedGroup(RESULT_GROUP)]
		public bool HasBvgPlans
		{
			// Computed from Plans on each read; bindings learn of changes only when the Result
			// group is raised.
			get { return Plans.OfType<BvgPlanViewModel>().Any(); }
		}

		[PropertyChangedGroup(RESULT_GROUP)]
		public bool HasPurchases
		{
			// True when any LOB plan wrapper has at least one purchase.
			get { return Plans.OfType<BvgPlanViewModel>().Any(p => p.Purchases.Any()); }
		}

		private bool isInvestmentViewOpen;
		/// <summary>
		/// The three view flags act as a radio group: a setter writes the other two backing fields
		/// directly and raises change for all three. Setting any of them to false leaves all three
		/// closed.
		/// </summary>
		public bool IsInvestmentViewOpen
		{
			get { return isInvestmentViewOpen; }
			set
			{
				isInvestmentViewOpen = value;
				isPlansViewOpen = false;
				isReturnOfInvestmentViewOpen = false;
				RaisePropertyChanged("IsInvestmentViewOpen");
				RaisePropertyChanged(() => IsReturnOfInvestmentViewOpen);
				RaisePropertyChanged(() => IsPlansViewOpen);
			}
		}

		private bool isPlansViewOpen;
		public bool IsPlansViewOpen
		{
			get { return isPlansViewOpen; }
			set
			{
				isPlansViewOpen = value;
				isInvestmentViewOpen = false;
				isReturnOfInvestmentViewOpen = false;
				RaisePropertyChanged("IsPlansViewOpen");
				RaisePropertyChanged(() => IsReturnOfInvestmentViewOpen);
				RaisePropertyChanged(() => IsInvestmentViewOpen);
			}
		}

		private bool isReturnOfInvestmentViewOpen;
		public bool IsReturnOfInvestmentViewOpen
		{
			get { return isReturnOfInvestmentViewOpen; }
			set
			{
				isPlansViewOpen = false;
				isInvestmentViewOpen = false;
				isReturnOfInvestmentViewOpen = value;
				RaisePropertyChanged("IsReturnOfInvestmentViewOpen");
				RaisePropertyChanged(() => IsInvestmentViewOpen);
				RaisePropertyChanged(() => IsPlansViewOpen);
			}
		}

		private PlanViewModelBase selectedPlanVm;
		/// <summary>
		/// Guarded by reference equality. The setter empties all four per-kind collections and then
		/// adds the value to the one matching its runtime type. Null leaves all four empty. For a
		/// LOB plan, UpdatePlanDefinitionVisibility runs after it is added.
		/// </summary>
		public PlanViewModelBase SelectedPlanVm
		{
			get { return selectedPlanVm; }
			set
			{
				if (ReferenceEquals(value, selectedPlanVm))
					return;

				selectedPlanVm = value;

				BvgPlans.Clear();
				VestedBenefitsAccountPlans.Clear();
				VestedBenefitsPolicePlans.Clear();
				BridgingPensionPlans.Clear();

				var vm = value as BvgPlanViewModel;
				if (vm != null)
				{
					BvgPlans.Add(vm);
					vm.UpdatePlanDefinitionVisibility();
				}

				var vbaVm = value as VestedBenefitsAccountPlanViewModel;
				if (vbaVm != null)
				{
					VestedBenefitsAccountPlans.Add(vbaVm);
				}

				var vbpVm = value as VestedBenefitsPolicePlanViewModel;
				if (vbpVm != null)
				{
					VestedBenefitsPolicePlans.Add(vbpVm);
				}

				var bpVm = value as BridgingPensionPlanViewModel;
				if (bpVm != null)
				{
					BridgingPensionPlans.Add(bpVm);
				}

				RaisePropertyChanged("SelectedPlanVm");
			}
		}

		public PlanPopupViewModel PlanPopupViewModel { get; set; }

		bool isRemovePopupOpen;
		bool isPopupOpen;
		public bool IsPopupOpen
		{
			get { return isPopupOpen; }
			set
			{
				isPopupOpen = value;
				RaisePropertyChanged("IsPopupOpen");
			}
		}

		ICommand isPopupOpenCommand;
		public ICommand IsPopupOpenCommand
		{
			// Created once on first read and reused afterwards.
			get { return isPopupOpenCommand ?? (isPopupOpenCommand = new RelayCommand(OpenPopup)); }
		}

		/// <summary>
		/// PlanPopupViewModel is assigned only in Refresh, so Refresh must have run before this
		/// command fires; the popup content is refreshed before it is shown.
		/// </summary>
		private void OpenPopup(object obj)
		{
			PlanPopupViewModel.Refresh();
			IsPopupOpen = true;
		}

		public bool IsRemovePopupOpen
		{
			get { return isRemovePopupOpen; }
			set
			{
				isRemovePopupOpen = value;
				RaisePropertyChanged("IsRemovePopupOpen");
			}
		}

		ICommand removePopupOkCommand;
		public ICommand RemovePopupOkCommand
		{
			get { return removePopupOkCommand; }
			set
			{
				removePopupOkCommand = value;
				RaisePropertyChanged("RemovePopupOkCommand");
			}
		}

		string removePopupMessage;
		public string RemovePopupMessage
		{
			get { return removePopupMessage; }
			set
			{
				removePopupMessage = value;
				RaisePropertyChanged("RemovePopupMessage");
			}
		}

		public InvestmentViewModel InvestmentsViewModel { get; private set; }

		public ProvisionViewModel ProvisionViewModel { get; }

		public bool IsLobRegistrationTypePlanDefinition { get; set; }

		public bool IsPartnershipConcubinage
		{
			// Read live from the variant's family each time, with no change notification.
			get { return ProvisionViewModel.VariantViewModel.ProvisionVariant.Family.Partnership == BusinessObjects.PartnershipType.Concubinage; }
		}

		/// <summary>
		/// These dependency properties notify bindings through SetValue, unlike the plain
		/// properties here, which call RaisePropertyChanged. The registered name comes from the
		/// property expression, and the default is false.
		/// </summary>
		public static readonly DependencyProperty IsPlanDefinitionHiddenProperty = DependencyProperty.Register(PropertyHelper<DetailVmBVG>.GetPropertyName(p => p.IsPlanDefinitionHidden), typeof(bool), typeof(DetailVmBVG), new PropertyMetadata(false));
		public bool IsPlanDefinitionHidden
		{
			get { return (bool)GetValue(IsPlanDefinitionHiddenProperty); }
			set { SetValue(IsPlanDefinitionHiddenProperty, value); }
		}

		public static readonly DependencyProperty IsPlanDefinitionCollapsedProperty = DependencyProperty.Register(PropertyHelper<DetailVmBVG>.GetPropertyName(p => p.IsPlanDefinitionCollapsed), typeof(bool), typeof(DetailVmBVG), new PropertyMetadata(false));
		public bool IsPlanDefinitionCollapsed
		{
			get { return (bool)GetValue(IsPlanDefinitionCollapsedProperty); }
			set { SetValue(IsPlanDefinitionCollapsedProperty, value); }
		}

		public static readonly DependencyProperty IsCertificatedPremiumWeaverEnabledProperty = DependencyProperty.Register(PropertyHelper<DetailVmBVG>.GetPropertyName(p => p.IsCertificatedPremiumWeaverEnabled), typeof(bool), typeof(DetailVmBVG), new PropertyMetadata(false));
		public bool IsCertificatedPremiumWeaverEnabled
		{
			get { return (bool)GetValue(IsCertificatedPremiumWeaverEnabledProperty); }
			set { SetValue(IsCertificatedPremiumWeaverEnabledProperty, value); }
		}

		/// <summary>
		/// Written by ProvisionResultsChanged whenever the provision result changes.
		/// </summary>
		public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<DetailVmBVG>.GetPropertyName(p => p.Result), typeof(LobDetailResult), typeof(DetailVmBVG), new PropertyMetadata(null));
		public LobDetailResult Result
		{
			get { return (LobDetailResult)GetValue(ResultProperty); }
			set { SetValue(ResultProperty, value); }
		}

		/// <summary>
		/// Only when the provision has no LobDetails does this build new details, with one
		/// Mandatory LOB plan per employment of type Employed; for example, two employed entries
		/// and one of another type yield two plans. If details already exist, this.LobDetails is
		/// not reassigned and Refresh works on whatever it already holds.
		/// </summary>
		public override void CreateAndInitializeDetails()
		{
			var pvm = ProvisionViewModel;

			if (pvm.Provision.LobDetails == null)
			{
				var details = DataManager.Repository.Instance.ProvisionVariants.CreateLobDetails();
				var empl = pvm.Provision.EarnedIncomeDetails?.Employments;
				if (empl != null)
				{
					foreach (var item in empl)
					{
						if (item.EmploymentType == EmploymentType.Employed)
						{
							var plan = BusinessObjectFactory.CreateLobPlan(item, LobPlanType.Mandatory, ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis);
							details.LobPlans.Add(plan);
						}
					}
				}

				pvm.Provision.LobDetails = details;
				// The four overridden LOB totals are cleared together with attaching the new
				// details.
				pvm.LobExistingCapitalTotalOverridden = null;
				pvm.LobRetirementCapitalTotalOverridden = null;
				pvm.LobDisabilityPensionIllnessTotalOverridden = null;
				pvm.LobSurvivorsPensionIllnessTotalOverridden = null;

				LobDetails = details;
			}

			Refresh();
		}
		/// <summary>
		/// Detaches the details from both the provision and this view model, then refreshes every
		/// detail view in Parent.DetailVms; if this one is among them, its Refresh takes the null
		/// branch and clears its plans.
		/// </summary>
		public override void ResetDetail()
		{
			ProvisionViewModel.Provision.LobDetails = null;
			LobDetails = null;
			LorroTia.EvriVia.UtilitiesStandard.Extensions.ForEachAction.ForEach(Parent.DetailVms, dvm => dvm.Refresh());
		}

		/// <summary>
		/// The popup's OK action is the command passed in; the RemovePlan overloads close the popup
		/// again when they finish.
		/// </summary>
		public void ShowRemovePopup(ICommand okCommand, ICommand noCommand, string message)
		{
			RemovePopupMessage = message;
			IsRemovePopupOpen = true;
			RemovePopupOkCommand = okCommand;
		}

		/// <summary>
		/// Copies the flag from the given plan and raises the change by hand, since the property is
		/// an auto-property.
		/// </summary>
		public void SetRowVisibilty(BvgPlanViewModel bvgPlanViewModel)
		{
			IsLobRegistrationTypePlanDefinition = bvgPlanViewModel.IsLobRegistrationTypePlanDefinition;
			RaisePropertyChanged(() => IsLobRegistrationTypePlanDefinition);
		}

		/// <summary>
		/// The index is captured before removal so the selection can move to the plan before it:
		/// removing index 2 selects the new index 1, and removing index 0 selects the new first
		/// plan, or null when the list is empty. The plan's Id is also cleared from the investments
		/// view model, and the plan is taken out of the provision's LobPlans.
		/// </summary>
		public void RemovePlan(BvgPlanViewModel bvgPlanViewModel)
		{
			var lobPlan = bvgPlanViewModel.LobPlan;
			bvgPlanViewModel.Dispose();

			var indexOfBvgPlanViewModel = Plans.IndexOf(bvgPlanViewModel);
			var planVmToSelect = SelectedPlanVm;

			Plans.Remove(bvgPlanViewModel);

			InvestmentsViewModel?.RemovePotentialPlan(lobPlan.Id);
			InvestmentsViewModel?.RemovePlannedInvestmentsByLobPlanId(lobPlan.Id);

			ProvisionViewModel.Provision.LobDetails?.LobPlans?.Remove(lobPlan);

			if (ReferenceEquals(bvgPlanViewModel, planVmToSelect))
				SelectedPlanVm = Plans.ElementAtOrDefault(Math.Max(0, indexOfBvgPlanViewModel - 1));

			IsRemovePopupOpen = false;
		}

		/// <summary>
		/// Same removal and reselection steps as for LOB plans, with the policy taken out of the
		/// provision's VestedBenefitsPolicies.
		/// </summary>
		public void RemovePlan(VestedBenefitsPolicePlanViewModel vestedBenefitsPolicePlanViewModel)
		{
			vestedBenefitsPolicePlanViewModel.Dispose();

			var indexOfVestedBenefitsPolicePlanViewModel = Plans.IndexOf(vestedBenefitsPolicePlanViewModel);
			var planVmToSelect = SelectedPlanVm;

			Plans.Remove(vestedBenefitsPolicePlanViewModel);
			VestedBenefitsPolicePlans.Remove(vestedBenefitsPolicePlanViewModel);

			ProvisionViewModel.Provision.LobDetails.VestedBenefitsPolicies.Remove(vestedBenefitsPolicePlanViewModel.VestedBenefitsPolicy);

			if (ReferenceEquals(vestedBenefitsPolicePlanViewModel, planVmToSelect))
				SelectedPlanVm = Plans.ElementAtOrDefault(Math.Max(0, indexOfVestedBenefitsPolicePlanViewModel - 1));

			IsRemovePopupOpen = false;
		}

		/// <summary>
		/// Same steps, with the account taken out of the provision's VestedBenefitsAccounts.
		/// </summary>
		public void RemovePlan(VestedBenefitsAccountPlanViewModel vestedBenefitsAccountPlanViewModel)
		{
			vestedBenefitsAccountPlanViewModel.Dispose();

			var indexOfVestedBenefitsAccountPlanViewModel = Plans.IndexOf(vestedBenefitsAccountPlanViewModel);
			var planVmToSelect = SelectedPlanVm;

			Plans.Remove(vestedBenefitsAccountPlanViewModel);
			VestedBenefitsAccountPlans.Remove(vestedBenefitsAccountPlanViewModel);

			ProvisionViewModel.Provision.LobDetails.VestedBenefitsAccounts.Remove(vestedBenefitsAccountPlanViewModel.VestedBenefitsAccount);

			if (ReferenceEquals(vestedBenefitsAccountPlanViewModel, planVmToSelect))
				SelectedPlanVm = Plans.ElementAtOrDefault(Math.Max(0, indexOfVestedBenefitsAccountPlanViewModel - 1));

			IsRemovePopupOpen = false;
		}

		/// <summary>
		/// Same steps, with the pension taken out of the provision's BridgingPensions.
		/// </summary>
		public void RemovePlan(BridgingPensionPlanViewModel bridgingPensionPlanViewModel)
		{
			bridgingPensionPlanViewModel.Dispose();

			var indexOfBridgingPensionPlanViewModel = Plans.IndexOf(bridgingPensionPlanViewModel);
			var planVmToSelect = SelectedPlanVm;

			Plans.Remove(bridgingPensionPlanViewModel);
			BridgingPensionPlans.Remove(bridgingPensionPlanViewModel);

			ProvisionViewModel.Provision.LobDetails.BridgingPensions.Remove(bridgingPensionPlanViewModel.BridgingPension);

			if (ReferenceEquals(bridgingPensionPlanViewModel, planVmToSelect))
				SelectedPlanVm = Plans.ElementAtOrDefault(Math.Max(0, indexOfBridgingPensionPlanViewModel - 1));

			IsRemovePopupOpen = false;
		}

		/// <summary>
		/// Appending and then selecting is what puts the new plan into its per-kind collection.
		/// </summary>
		private void AddPlanVm(PlanViewModelBase newPlan)
		{
			Plans.Add(newPlan);
			SelectedPlanVm = newPlan;
		}

		/// <summary>
		/// Unlike the other add methods, this one changes only Plans and the selection, not the
		/// LobDetails lists.
		/// </summary>
		public void AddLobbPlanVm(BvgPlanViewModel lobPlanVm)
		{
			var lobPlan = lobPlanVm.LobPlan;

			AddPlanVm(lobPlanVm);
			IsPopupOpen = false;
		}

		public void AddVestedBenefitAccoutPlan(VestedBenefitsAccountPlanViewModel vbaVm)
		{
			// The business object joins the provision's details first; then the popup closes and
			// the wrapper is appended and selected.
			ProvisionViewModel.Provision.LobDetails.VestedBenefitsAccounts.Add(vbaVm.VestedBenefitsAccount);
			IsPopupOpen = false;

			AddPlanVm(vbaVm);
		}

		public void AddVestedBenefiPolice(VestedBenefitsPolicePlanViewModel vbpVm)
		{
			ProvisionViewModel.Provision.LobDetails.VestedBenefitsPolicies.Add(vbpVm.VestedBenefitsPolicy);
			IsPopupOpen = false;

			AddPlanVm(vbpVm);
		}

		public void AddBridgingPension(BridgingPensionPlanViewModel bpVm)
		{
			ProvisionViewModel.Provision.LobDetails.BridgingPensions.Add(bpVm.BridgingPension);
			IsPopupOpen = false;

			AddPlanVm(bpVm);
		}

		public void Cancel()
		{
			IsPopupOpen = false;
		}

		public override void Dispose()
		{
			// The listener is removed first, so no result change arrives while the plans are being
			// torn down.
			UnsubscribeEvents();
			ClearPlans();
		}

		private void ClearPlans()
		{
			DisposePlans();

			Plans.Clear();

			BvgPlans.Clear();
			VestedBenefitsAccountPlans.Clear();
			VestedBenefitsPolicePlans.Clear();
			BridgingPensionPlans.Clear();

			// The investment and return view models are disposed but stay in their collections.
			ReturnOnInvestments.ForEach(rVm => rVm.Dispose());
			Investments.ForEach(iVm => iVm.Dispose());
		}

		/// <summary>
		/// Enumerates Plans directly, so a plan's Dispose must not change Plans while this loop
		/// runs.
		/// </summary>
		private void DisposePlans()
		{
			foreach (var plan in Plans)
			{
				plan.Dispose();
			}
		}

		private void SubscribeEvents()
		{
			// AddValueChanged keeps a reference to this handler on ProvisionViewModel until
			// RemoveValueChanged runs in Dispose.
			DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
				.AddValueChanged(ProvisionViewModel, ProvisionResultsChanged);
		}

		private void UnsubscribeEvents()
		{
			DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
				.RemoveValueChanged(ProvisionViewModel, ProvisionResultsChanged);
		}

		/// <summary>
		/// Copies the LOB part of the provision result and raises the Result group, so HasBvgPlans
		/// and HasPurchases are read again.
		/// </summary>
		private void ProvisionResultsChanged(object sender, EventArgs e)
		{
			Result = ProvisionViewModel.Result.LobDetailResult;
			RaisePropertyChangedForGroup(RESULT_GROUP);
		}
	}
}
