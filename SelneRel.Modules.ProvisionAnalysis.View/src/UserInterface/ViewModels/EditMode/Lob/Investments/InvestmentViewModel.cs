/*
 * Shows the investment figures for one line-of-business detail and manages its planned purchases.
 * Input properties read and write the shared LobDetails object directly inside a RecalcDelayed
 * block, while the computed figures are read from the Result dependency property. Result is copied
 * from the parent DetailVmBVG each time the parent's Result changes, and then the whole "Result"
 * group is re-announced. Adding a planned investment creates a purchase entry in the repository,
 * attaches it to the matching BvgPlanViewModel and wraps it in a PlanedInvestmentsViewModel. The
 * constructor hooks the parent's Result, so Dispose must be called to unhook it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Investments
{
    public class InvestmentViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// The detail object being edited; the input properties below read and write it in place.
        /// </summary>
        private readonly LobDetails lobDetails;
        private RelayCommand addPlannedInvetmentCommand;
        /// <summary>
        /// Group names used by the PropertyChangedGroup attributes, so one
        /// RaisePropertyChangedForGroup call refreshes every getter tagged with that group.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        private const string PLAN_GROUP = "ProvisionDetails";
        private ICommand openPlannedInvestmentPopupCommand;
        private bool isPlannedInvestmentPopupOpen;
        private LobPlan selectedLobPlan;

        /// <summary>
        /// Parent is assigned before SubscribeEvents because the subscription attaches to Parent;
        /// both collections start empty.
        /// </summary>
        public InvestmentViewModel(DetailVmBVG parent, LobDetails lobDetails) : base(parent)
        {
            Parent = parent;
            this.lobDetails = lobDetails;

            PotentialPlans = new ObservableCollection<PotentialInvestmentsViewModel>();
            PlanedInvestments = new ObservableCollection<PlanedInvestmentsViewModel>();

            SubscribeEvents();
        }

        /// <summary>
        /// Kept as a dependency property so that PotentialInvestmentsViewModel children can observe
        /// it through DependencyPropertyDescriptor; it defaults to null, so every result-backed
        /// getter returns null until the first result arrives.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<InvestmentViewModel>.GetPropertyName(p => p.Result), typeof(LobDetailResult), typeof(InvestmentViewModel), new PropertyMetadata(null));

        public DetailVmBVG Parent { get; }

        public ICommand AddPlannedInvestmentCommand
        {
            get
            {
                // Created on first access and cached afterwards.
                return addPlannedInvetmentCommand ?? (addPlannedInvetmentCommand = new RelayCommand(AddNewPlannedInvestment));
            }
        }

        public ICommand OpenPlannedInvestmentPopupCommand
        {
            get
            {
                return openPlannedInvestmentPopupCommand ?? (openPlannedInvestmentPopupCommand = new RelayCommand(OpenPlannedInvestmentPopup));
            }
        }

        public bool IsPlannedInvestmentPopupOpen
        {
            get
            {
                return isPlannedInvestmentPopupOpen;
            }

            set
            {
                isPlannedInvestmentPopupOpen = value;

                RaisePropertyChanged(nameof(IsPlannedInvestmentPopupOpen));
            }
        }

        /// <summary>
        /// Rebuilt each time the popup command runs; the setter raises no notification, so
        /// OpenPlannedInvestmentPopup raises it itself.
        /// </summary>
        public List<LobPlan> AvailableLobPlans { get; set; }

        public LobPlan SelectedLobPlan
        {
            get
            {
                return selectedLobPlan;
            }

            set
            {
                selectedLobPlan = value;

                RaisePropertyChanged(nameof(SelectedLobPlan));
            }
        }

        /// <summary>
        /// Like the other Result-backed getters, this returns null while Result is null and is
        /// refreshed by the RESULT_GROUP notification.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalInvestmentPotential { get { return Result?.TotalInvestmentPotential; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalInvestmentsFromDivorce { get { return Result?.TotalInvestmentsFromDivorce; } }

        public ObservableCollection<PotentialInvestmentsViewModel> PotentialPlans { get; set; }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalPlanedInvestments { get { return Result?.TotalPlanedInvestments; } }

        public ObservableCollection<PlanedInvestmentsViewModel> PlanedInvestments { get; set; }

        /// <summary>
        /// User-entered value stored on lobDetails, next to the computed VestedBenefits taken from
        /// Result; the write and its notification happen inside one RecalcDelayed block.
        /// </summary>
        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? VestedBenefitsOverridden
        {
            get { return lobDetails.VestedBenefits; }
            set
            {
                using (RecalcDelayed())
                {
                    lobDetails.VestedBenefits = value;

                    RaisePropertyChanged(nameof(VestedBenefitsOverridden));
                }
            }
        }


        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? VestedBenefits { get { return Result?.VestedBenefits; } }

        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? ExistingCapitalThirdPillarOverridden
        {
            get { return lobDetails.ExistingCapitalThirdPillar; }
            set
            {
                using (RecalcDelayed())
                {
                    lobDetails.ExistingCapitalThirdPillar = value;

                    RaisePropertyChanged(nameof(ExistingCapitalThirdPillarOverridden));
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ExistingCapitalThirdPillar { get { return Result?.ExistingCapitalThirdPillar; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? MaxCapitalFromSmall3A { get { return Result?.MaxCapitalFromSmall3A; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? RelevantSurplusCapital3A { get { return Result?.RelevantSurplusCapital3A; } }

        /// <summary>
        /// Stored on lobDetails like the other inputs; there is no Result counterpart for this
        /// value.
        /// </summary>
        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? PurchaseCorrection
        {
            get { return lobDetails.PurchaseCorrection; }
            set
            {
                using (RecalcDelayed())
                {
                    lobDetails.PurchaseCorrection = value;

                    RaisePropertyChanged(nameof(PurchaseCorrection));
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TheorectialInvestmentCapital { get { return Result?.TheorectialInvestmentCapital; } }
        /// <summary>
        /// Written only by InvestmentsResultChanged in this file.
        /// </summary>
        public LobDetailResult Result
        {
            get { return (LobDetailResult)GetValue(ResultProperty); }
            set
            {
                SetValue(ResultProperty, value);
            }

        }

        public void AddPotentialPurchase(LobPlan lobPlan)
        {
        }

        public void AddPlannedPurchases(LobPlan lobPlan)
        {
        }

        public void RemovePlannedInvestmentAndBvgPlanPurchase(PlanedInvestmentsViewModel planedInvestmentsViewModel)
        {
        }

        public void RemovePlannedInvestmentsByLobPlanId(int lobPlanId)
        {
        }

        /// <summary>
        /// Löscht eine Einmalanlage.
        /// </summary>
        /// <param name="planedInvestmentsViewModel"></param>
        private void RemovePlannedInvestment(PlanedInvestmentsViewModel planedInvestmentsViewModel)
        {
            // Dispose runs before removal so the row unhooks from the parent's Result before it
            // leaves the list.
            planedInvestmentsViewModel.Dispose();
            PlanedInvestments.Remove(planedInvestmentsViewModel);
        }

        public void RemovePotentialPlan(int lobPlanId)
        {
        }

        private void OpenPlannedInvestmentPopup(object o)
        {
            // Only BvgPlanViewModel entries of Parent.Plans count, and their LobPlan objects
            // become the choices.
            AvailableLobPlans = Parent.Plans.OfType<BvgPlanViewModel>().Select(plan => plan.LobPlan).ToList();
            RaisePropertyChanged(() => AvailableLobPlans);

            // With no BVG plan the list is empty and First throws InvalidOperationException.
            SelectedLobPlan = AvailableLobPlans.First();

            // With one plan the investment is added at once for that plan; with two or more the
            // popup opens, and AddPlannedInvestmentCommand adds the investment for the plan the
            // user selects.
            if (AvailableLobPlans.Count > 1)
            {
                IsPlannedInvestmentPopupOpen = true;

            }
            else
            {
                AddNewPlannedInvestment(null);
            }
        }

        private void AddNewPlannedInvestment(object o)
        {
            using (RecalcDelayed())
            {
                // A new purchase entry comes from the repository and is then shared by the plan
                // view model and the new row.
                LobPurchaseEntry lobPurchaseEntry = Repository.Instance.ProvisionVariants.CreateLobPurchaseEntry();
                LobPlan lobPlan = SelectedLobPlan;

                // Single requires exactly one BVG plan whose LobPlan Id equals the selected plan's
                // Id, and throws when there are none or several.
                Parent.Plans
                    .OfType<BvgPlanViewModel>()
                    .Single(lobplan => lobplan.LobPlan.Id == lobPlan.Id)
                    .AddPurchase(lobPurchaseEntry);

                // The new row hooks the DetailVmBVG result in its own constructor.
                PlanedInvestmentsViewModel plannedInvestmentVm = new PlanedInvestmentsViewModel(this, lobPurchaseEntry, lobPlan);

                PlanedInvestments.Add(plannedInvestmentVm);

                // Closes the popup; when the investment was added directly it is already closed.
                IsPlannedInvestmentPopupOpen = false;
            }


        }

        private void InvestmentsResultChanged(object sender, EventArgs e)
        {
            // Setting Result also fires the value-changed handlers of
            // PotentialInvestmentsViewModel rows, which then read their own plan result.
            Result = Parent.Result;
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        private void SubscribeEvents()
        {
            // AddValueChanged keeps a reference to this handler, so Dispose is needed to release
            // it.
            DependencyPropertyDescriptor
                .FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG))
                .AddValueChanged(Parent, InvestmentsResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG))
                .RemoveValueChanged(Parent, InvestmentsResultChanged);
        }

        public void Dispose()
        {
            UnsubscribeEvents();
        }
    }
}
