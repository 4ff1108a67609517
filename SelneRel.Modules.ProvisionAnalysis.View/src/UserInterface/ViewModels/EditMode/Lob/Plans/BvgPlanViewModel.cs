/*
 * A view model for one plan in the edit screen. It wraps a LobPlan for two-way binding. Each
 * setter writes into LobPlan or LobPlan.PlanDefinition inside a RecalcDelayed scope, then raises
 * change notification. Read-only twins without the Overriden/Overridden suffix read the calculated
 * LobPlanResult held in Result, which is replaced whenever the parent DetailVmBVG publishes a new
 * result. Properties tagged with PropertyChangedGroup are refreshed together through
 * RaisePropertyChangedForGroup. Child view models for saving contributions, withdrawals, purchases
 * and retirement benefits are built in Initialize, rebuilt when the plan definition or
 * registration type changes, and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Investments;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans.Benefits;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;

using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

/// <summary>
/// Each instance serves exactly one LobPlan and keeps a back reference to its DetailVmBVG parent.
/// It reads sibling state, variant settings and investments through that parent chain rather than
/// holding copies of them.
/// </summary>
public class BvgPlanViewModel : PlanViewModelBase
{
    /// <summary>
    /// Group keys passed to RaisePropertyChangedForGroup. Several attributes below spell "Result"
    /// and "ProvisionDetails" as literals instead of using these constants, so renaming a constant
    /// without those literals would split a group.
    /// </summary>
    private const string RESULT_GROUP = "Result";
    private const string PLAN_GROUP = "ProvisionDetails";
    private const string PLAN_BENEFITS_GROUP = "Benefits";
    /// <summary>
    /// Fixed at construction. It supplies the year for SavingContributionComparer, the default date
    /// of a new withdrawal, and the date used to look up available plan definitions.
    /// </summary>
    private readonly DateTime dateOfAnalysis;
    /// <summary>
    /// These selection lists are plain List instances filled once in Initialize, so they raise no
    /// change notification if filled later.
    /// </summary>
    public List<EnumLocalized<LobPlanType>> LobPlanEnumLocalizedList { get; } = new List<EnumLocalized<LobPlanType>>();
    public List<EnumLocalized<ProjectedCapitalType>> ProjectedCapitalEnumLocalizedList { get; } = new List<EnumLocalized<ProjectedCapitalType>>();
    public List<EnumLocalized<LobRegistrationType>> LobRegistrationEnumLocalizedList { get; } = new List<EnumLocalized<LobRegistrationType>>();
    public List<EnumLocalized<SalaryDefinitionType>> SalaryDefinitionEnumLocalizedList { get; } = new List<EnumLocalized<SalaryDefinitionType>>();
    public List<EnumLocalized<RiskBenefitBaseType>> RiskBenefitBaseEnumLocalizedList { get; } = new List<EnumLocalized<RiskBenefitBaseType>>();
    public List<EnumLocalized<bool>> YesNoLocalizedList { get; } = new List<EnumLocalized<bool>>();
    public List<Employment> EmploymentList { get; } = new List<Employment>();
    /// <summary>
    /// Backing dependency property for Result. Its name is taken from the Result property via a
    /// lambda, so renaming the property keeps the registration in step. The default is null until a
    /// result arrives.
    /// </summary>
    public static readonly DependencyProperty ResultProperty =
        DependencyProperty.Register(
            PropertyHelper<BvgPlanViewModel>.GetPropertyName(p => p.Result),
            typeof(LobPlanResult),
            typeof(BvgPlanViewModel),
            new PropertyMetadata(null));

    /// <summary>
    /// The localizers are used only in Initialize to fill the selection lists.
    /// </summary>
    private readonly LobPlanTypeLocalizer lobPlanTypeLocalizer = new();
    private readonly LobRegistrationTypeLocalizer lobRegistrationTypeLocalizer = new();
    private readonly SalaryDefinitionTypeLocalizer salaryDefinitionTypeLocalizer = new();
    private readonly RiskBenefitBaseTypeLocalizer riskBenefitBaseTypeLocalizer = new();
    private readonly ProjectedCapitalTypeLocalizer projectedCapitalTypeLocalizer = new();
    /// <summary>
    /// Each command field is created on first read of its public property and reused after that.
    /// </summary>
    private ICommand? savePlanDefinitionTemplateCommand;
    private bool isSavePlanDefinitionTemplatePopupOpen;
    private ICommand? openSavingContributionPopupCommand;
    private bool isSavingContributionPopupOpen;
    private ICommand? addSavingContributionCommand;
    private ICommand? openWithdrawalPopupCommand;
    private ICommand? cancelWithdrawalPopupCommand;
    private bool isWithdrawalPopupOpen;
    private ICommand? addWithdrawalCommand;
    /// <summary>
    /// Held only in this view model and never read back from LobPlan, so the getter returns null
    /// until the user picks a definition.
    /// </summary>
    private LobPlanDefinitionItem? selectedLobPlanDefinition;
    /// <summary>
    /// Handle of the last interest-change notification shown by this view model, kept so that a
    /// repeated change can dispose it before showing a new one.
    /// </summary>
    private IDisposable? interestsChangeMessage;
    private ObservableCollection<decimal?> ratingLocalizedList = new();
    private ICommand? retirementRegularAgeCommand;
    private ICommand? retirementFirstDesiredAgeCommand;
    private ICommand? retirementFinalDesiredAgeCommand;
    /// <summary>
    /// Initialize does not assign this field; it keeps the enum's default value until one of the
    /// retirement commands sets the property.
    /// </summary>
    private LobPlanRetirementBenefitsType lobPlanRetirementBenefitsType;

    /// <summary>
    /// Parent and LobPlan must be assigned before Initialize, which reads both. The RecalcDelayed
    /// scope covers initialization and event subscription, just as each setter wraps its own
    /// changes.
    /// </summary>
    public BvgPlanViewModel(int sequence, DetailVmBVG parent, LobPlan lobPlan, DateTime dateOfAnalysis)
        : base(parent, sequence)
    {
        Parent = parent;
        LobPlan = lobPlan;
        this.dateOfAnalysis = dateOfAnalysis;
        // Initialize runs before SubscribeEvents, so a result change can only reach
        // BvgDetailsResultChanged once the child collections exist.
        using (RecalcDelayed())
        {
            Initialize();
            SubscribeEvents();
        }
    }

    public DetailVmBVG Parent { get; }

    /// <summary>
    /// Listed in both groups, so it is re-read whether plan details or results are refreshed.
    /// </summary>
    [PropertyChangedGroup("ProvisionDetails")]
    [PropertyChangedGroup("Result")]
    public bool IsLobRegistrationTypePlanDefinition => SelectedLobRegistrationType == LobRegistrationType.PlanDefinition;

    [PropertyChangedGroup("ProvisionDetails")]
    [PropertyChangedGroup("Result")]
    public bool IsLobRegistrationTypeCertificated => SelectedLobRegistrationType == LobRegistrationType.InsuranceCertificate;

    #region Savings Plan

    public ICommand SavePlanDefinitionTemplateCommand => savePlanDefinitionTemplateCommand ??= new RelayCommand(this.SavePlanDefinitionTemplate);

    public bool IsSavePlanDefinitionTemplatePopupOpen
    {
        get { return this.isSavePlanDefinitionTemplatePopupOpen; }
        set
        {
            this.isSavePlanDefinitionTemplatePopupOpen = value;
            this.RaisePropertyChanged(nameof(IsSavePlanDefinitionTemplatePopupOpen));
        }
    }

    public PlanDefinitionPopupViewModel? PlanDefinitionPopupViewModel { get; set; }

    /// <summary>
    /// The popup view model is reset, then rebuilt from a snapshot of the current plan definition.
    /// The popup gets the date of analysis of the variant currently selected in the main provision
    /// view model, not this instance's dateOfAnalysis field. The popup opens only after the new
    /// view model has been announced.
    /// </summary>
    private void SavePlanDefinitionTemplate(object obj)
    {
        this.PlanDefinitionPopupViewModel = null;

        // A fresh Guid is used on each call, so every save produces a definition item with its own
        // identity, tagged with the active language code.
        var qualifiedPlanDefinition = LobPlanDefinitionMapper.Map(this.LobPlan.PlanDefinition, Guid.NewGuid(), ActiveLanguageConfiguration.GetActiveLanguage().LanguageCode);

        this.PlanDefinitionPopupViewModel = new PlanDefinitionPopupViewModel(this, Parent.ProvisionViewModel.MainProvisionViewModel.SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis, qualifiedPlanDefinition);
        this.RaisePropertyChanged(() => this.PlanDefinitionPopupViewModel);
        this.IsSavePlanDefinitionTemplatePopupOpen = true;
    }
    #endregion

    /// <summary>
    /// Writes straight into LobPlan.Employment. GrossIncome, which is in the same group, reads from
    /// this value.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public Employment? SelectedEmployment
    {
        get
        {
            return this.LobPlan.Employment;
        }

        set
        {
            this.LobPlan.Employment = value;
            this.RaisePropertyChanged();
        }
    }

    public string? SelectedEmploymentName
    {
        get
        {
            return LobPlan.Employment?.Description;
        }
    }

    public ICommand OpenSavingContributionPopupCommand => openSavingContributionPopupCommand ??= new RelayCommand(OpenSavingContributionPopup);

    /// <summary>
    /// Opening creates a fresh popup view model and closing sets it to null. Each time the popup
    /// opens it therefore starts from a new instance instead of leftover state.
    /// </summary>
    public bool IsSavingContributionPopupOpen
    {
        get { return isSavingContributionPopupOpen; }
        set
        {
            using var disposable = RecalcDelayed();
            isSavingContributionPopupOpen = value;
            RaisePropertyChanged();
            SetSavingContributionPopupViewModel(showPopup: value);
        }
    }

    /// <summary>
    /// Builds or drops the popup view model to match showPopup, then announces the change so the
    /// popup content rebinds.
    /// </summary>
    private void SetSavingContributionPopupViewModel(bool showPopup)
    {
        SavingContributionPopupViewModel = showPopup
            ? new(this, Resources.SavingContributionPopupTitle)
            : null;

        RaisePropertyChanged(() => SavingContributionPopupViewModel);
    }

    public SavingContributionPopupViewModel? SavingContributionPopupViewModel { get; set; }

    public ICommand AddSavingContributionCommand => addSavingContributionCommand ??= new RelayCommand(this.AddSavingContribution);

    /// <summary>
    /// Adds the new contribution to the model list, then places its view model where the sorted
    /// order puts it, without rebuilding the collection. For a sorted order of A, New, B with view
    /// models [A, B], the predecessor A is at index 0, so New is inserted at index 1, giving [A,
    /// New, B]. If New sorts first, or its predecessor has no view model, it is appended, giving
    /// for example [A, B, New].
    /// </summary>
    private void AddSavingContribution(object o)
    {
        using var disposable = RecalcDelayed();
        var newSavingContribution = Repository.Instance.ProvisionVariants.CreateSavingContribution();
        LobPlan.PlanDefinition.SavingContributions.Add(newSavingContribution);
        var newSavingContributionVm = new SavingContributionViewModel(this, newSavingContribution);
        // Sorting uses SavingContributionComparer keyed on the analysis year, the same order that
        // InitializeSavingContributions uses.
        var orderedList = LobPlan.PlanDefinition.SavingContributions.OrderBy(sc => sc, new SavingContributionComparer(dateOfAnalysis.Year)).ToList();
        var index = orderedList.IndexOf(newSavingContribution);
        if (index > 0)
        {
            var previousItem = orderedList.ElementAt(index - 1);
            // Matched by Id, because the view model wraps the data object and the sorted list
            // holds data objects.
            var previousVm = this.SavingsPlanContributions.FirstOrDefault(vm => vm.DataObject.Id == previousItem.Id);
            if (previousVm != null)
            {
                var originalIndex = this.SavingsPlanContributions.IndexOf(previousVm);
                this.SavingsPlanContributions.Insert(originalIndex + 1, newSavingContributionVm);
            }
            else
            {
                this.SavingsPlanContributions.Add(newSavingContributionVm);
            }
        }
        else
        {
            this.SavingsPlanContributions.Add(newSavingContributionVm);
        }
    }

    /// <summary>
    /// WithdrawalDate and Withdrawal are plain fields for the popup inputs with no notification of
    /// their own. OpenWithdrawalPopup raises their changes explicitly after resetting them.
    /// </summary>
    public DateTime WithdrawalDate { get; set; }

    public decimal Withdrawal { get; set; }

    public ICommand OpenWithdrawalPopupCommand => openWithdrawalPopupCommand ??= new RelayCommand(this.OpenWithdrawalPopup);

    public ICommand CancelWithdrawalPopupCommand => cancelWithdrawalPopupCommand ??= new RelayCommand(this.CancelWithdrawalPopup);

    private void CancelWithdrawalPopup(object obj)
    {
        this.IsWithdrawalPopupOpen = false;
    }

    /// <summary>
    /// Resets the inputs to 0 and the date of analysis each time the popup opens, so the popup
    /// never shows values from an earlier entry.
    /// </summary>
    private void OpenWithdrawalPopup(object obj)
    {
        this.Withdrawal = 0;
        this.WithdrawalDate = this.dateOfAnalysis;
        this.IsWithdrawalPopupOpen = true;
        this.RaisePropertyChanged(() => this.Withdrawal);
        this.RaisePropertyChanged(() => this.WithdrawalDate);
    }

    public bool IsWithdrawalPopupOpen
    {
        get { return isWithdrawalPopupOpen; }
        set
        {
            isWithdrawalPopupOpen = value;
            this.RaisePropertyChanged(nameof(this.IsWithdrawalPopupOpen));
        }
    }

    public ICommand AddWithdrawalCommand => addWithdrawalCommand ??= new RelayCommand(this.AddWithdrawal);

    /// <summary>
    /// Copies the popup inputs into a repository-created entry, wraps it in a view model, appends
    /// it to Withdrawals and closes the popup.
    /// </summary>
    private void AddWithdrawal(object obj)
    {
        using var disposable = RecalcDelayed();
        var withdrawal = Repository.Instance.ProvisionVariants.CreateLobWithdrawalEntry();
        withdrawal.Withdrawal = Withdrawal;
        withdrawal.WithdrawalDate = WithdrawalDate;
        var withdrawalViewModel = new WithdrawalViewModel(this, withdrawal);
        Withdrawals.Add(withdrawalViewModel);
        IsWithdrawalPopupOpen = false;
    }

    public LobPlan LobPlan { get; }

    /// <summary>
    /// Generated from LobPlan on every read. SelectedLobPlanType raises its change because the
    /// description depends on the plan type.
    /// </summary>
    public string Description => LobPlanDescriptionGenerator.GenerateDescription(LobPlan);

    /// <summary>
    /// Applies a chosen template to the plan. The value must not be null, because value! is
    /// dereferenced at once. The current PlanDefinition is replaced by a new one mapped from the
    /// template using the repository factories. The steps after that depend on the new definition
    /// being in place.
    /// </summary>
    public LobPlanDefinitionItem? SelectedLobPlanDefinition
    {
        get => selectedLobPlanDefinition;
        set
        {
            using var disposable = RecalcDelayed();
            selectedLobPlanDefinition = value;
            LobPlan.PlanDefinition.Description = LanguageHelper.GetText(value!.Description);
            this.RaisePropertyChanged();
            // From here on LobPlan.PlanDefinition is a new object, so every view model or binding
            // that held the old definition must be refreshed.
            LobPlan.PlanDefinition = LobPlanDefinitionMapper.Map(value, () => Repository.Instance.ProvisionVariants.CreateLobPlanDefinition(), () => Repository.Instance.ProvisionVariants.CreateSavingContribution());
            // Copies the new definition's survivors-pension flag through the setter, which writes
            // it to both LobPlan and PlanDefinition and raises both properties.
            NoLimitSurvivorsPensionLobPlan = NoLimitSurvivorsPensionLobPlanDefinition;
            // The existing contribution view models wrap contributions of the replaced definition,
            // so they are disposed and rebuilt from the new one.
            InitializeSavingContributions();
            // Refreshes every plan-detail binding at once, because almost all of them read from
            // PlanDefinition.
            RaisePropertyChangedForGroup(PLAN_GROUP);
        }
    }

    [PropertyChangedGroup("ProvisionDetails")]
    public string LobPlanDefinitionName
    {
        get { return LobPlan.PlanDefinition.Description; }
        set
        {
            LobPlan.PlanDefinition.Description = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Besides storing the type, asks the parent to refresh, because the plan type feeds the
    /// generated Description and the parent's own display.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public LobPlanType SelectedLobPlanType
    {
        get { return LobPlan.LobPlanType; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.LobPlanType = value;
            this.RaisePropertyChanged(nameof(Description));
            Parent.Refresh();
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Stores nothing on the plan. The value is derived from the variant-wide WithIntrest setting,
    /// so every plan of the variant reports the same type.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public ProjectedCapitalType SelectedProjectedCapitalType
    {
        get
        {
            if (!Parent.ProvisionViewModel!.VariantViewModel!.GeneralSettingsVm.WithIntrest)
            {
                return ProjectedCapitalType.WithoutInterests;
            }

            return ProjectedCapitalType.WithInterests;
        }

        set
        {
            using var disposable = RecalcDelayed();
            // WithInterests turns interest on and WithoutInterests turns it off for the whole variant.
            Parent.ProvisionViewModel!.VariantViewModel!.GeneralSettingsVm.WithIntrest =
                value == ProjectedCapitalType.WithInterests;
            this.RaisePropertyChanged();
            // ProjectedCapitalWithInterests is derived from this property, so its change is raised
            // by hand.
            RaisePropertyChanged(() => this.ProjectedCapitalWithInterests);

            //Show Notification if another second pillar plan of the individual is registered
            var detail = Parent.Parent.Parent.PersonEditVms?.FirstOrDefault()?.DetailVms;
            // Looks only at the first person's details. Single requires exactly one DetailVmBVG
            // there and throws otherwise. Plans counted are those registered by
            // InsuranceCertificate, excluding this plan by Id.
            List<LobPlan>? secondPillarPlanList = detail?.OfType<DetailVmBVG>().Single().LobDetails?.LobPlans?.Where(ii=>ii.LobRegistrationType== LobRegistrationType.InsuranceCertificate && !(ii.Id == LobPlan.Id)).ToList();
            if (secondPillarPlanList != null && secondPillarPlanList.Any())
            {
                // Disposes the previous notification handle from this view model first, so
                // repeated toggles replace the message instead of stacking it.
                this.interestsChangeMessage?.Dispose();
                this.interestsChangeMessage = NotificationService.Instance.ShowMessage(NotificationType.Temporary,
                  AlertType.Warning, MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.SecondPillarNotificationInterestsChangeMessage),
                  TaxModuleManager.Instance.ActiveModule?.Id);
            }
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool ProjectedCapitalWithInterests
    {
        get { return SelectedProjectedCapitalType == ProjectedCapitalType.WithInterests; }
    }

    /// <summary>
    /// The early return skips validation, resets and rebuilding when the same type is set again. On
    /// a real change the structure is validated, and switching to PlanDefinition clears every
    /// per-certificate override. Values typed under the certificate then no longer feed the
    /// calculation. The retirement benefit view model is switched to the kind that matches the new
    /// type.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public LobRegistrationType SelectedLobRegistrationType
    {
        get { return LobPlan.LobRegistrationType; }
        set
        {
            if (LobPlan.LobRegistrationType == value)
            {
                return;
            }

            using var disposable = RecalcDelayed();
            LobPlan.LobRegistrationType = value;
            // Validation reaches the variant through Parent.Parent.Parent.VariantVm, while
            // Initialize reaches it through Parent.ProvisionViewModel.VariantViewModel.
            BusinessRules.ValidateStructureAffectedByEmployments(Parent.Parent.Parent.VariantVm.ProvisionVariant);
            this.RaisePropertyChanged();

            if (value == LobRegistrationType.PlanDefinition)
            {
                // Each assignment goes through its property setter, so each one raises its change.
                // The total setters also re-run their mandatory correction, which with a null
                // mandatory leaves the total null.
                this.InsuredSalaryAgeOverrriden = null;
                this.InsuredSalaryRiskOverrriden = null;
                this.HasCertificatePremiumWaiverOverridden = null;
                this.BenefitDisabilityPensionWaitingPeriodInDaysOverridden = null;
                this.DisabilityPensionIllnessMandatoryOverridden = null;
                this.DisabilityPensionIllnessTotalOverridden = null;
                this.DisabilityChildrenPensionIllnessMandatoryOverridden = null;
                this.DisabilityChildrenPensionIllnessTotalOverridden = null;
                this.SurvivorsPensionIllnessMandatoryOverridden = null;
                this.SurvivorsPensionIllnessTotalOverridden = null;
                this.OrphansPensionIllnessMandatoryOverridden = null;
                this.OrphansPensionIllnessTotalOverridden = null;
                this.DeathCapitalIllnessTotalOverridden = null;
                this.DisabilityPensionAccidentMandatoryOverridden = null;
                this.DisabilityPensionAccidentTotalOverridden = null;
                this.DisabilityChildrenPensionAccidentMandatoryOverridden = null;
                this.DisabilityChildrenPensionAccidentTotalOverridden = null;
                this.SurvivorsPensionAccidentMandatoryOverridden = null;
                this.SurvivorsPensionAccidentTotalOverridden = null;
                this.OrphansPensionAccidentMandatoryOverridden = null;
                this.OrphansPensionAccidentTotalOverridden = null;
                this.DeathCapitalAccidentTotalOverridden = null;
                this.BenefitDisabilityPensionWaitingPeriodInDaysOverridden = null;
            }

            // SetSelectedBenefitVm keeps the existing view model only if it sits in the collection
            // that matches the new registration type. So after a switch it disposes the old one
            // and creates the other kind for the current retirement benefits type.
            SetSelectedBenefitVm(this.LobPlanRetirementBenefitsType);
            RaisePropertyChangedForGroup(PLAN_BENEFITS_GROUP);
            // Hides and collapses the parent's plan definition section for certificate plans, and
            // shows it for plan-definition plans.
            UpdatePlanDefinitionVisibility();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public string Insurer
    {
        get { return LobPlan.Insurer; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.Insurer = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// These three collections have public setters and are created in Initialize. Code that swaps
    /// them out takes over disposing the old items.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public ObservableCollection<SavingContributionViewModel> SavingsPlanContributions { get; set; }

    [PropertyChangedGroup(PLAN_GROUP)]
    public ObservableCollection<PurchaseViewModel> Purchases { get; set; }

    [PropertyChangedGroup(PLAN_GROUP)]
    public ObservableCollection<WithdrawalViewModel> Withdrawals { get; set; }

    /// <summary>
    /// Filled once in Initialize with the plan definitions available at dateOfAnalysis, each
    /// wrapped in a LobPlanDefinitionViewModel.
    /// </summary>
    public ObservableCollection<LobPlanDefinitionViewModel> SavingsPlanList { get; } = new();

    public ObservableCollection<decimal?> RatingLocalizedList
    {
        get => this.ratingLocalizedList;
        set
        {
            this.ratingLocalizedList = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Turning the flag on clears the manual coordination deduction, so no overridden value stays
    /// stored while the flag is set. Turning it off leaves the field empty until the user enters
    /// one.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsCoordinationDeductionLaw
    {
        get { return LobPlan.PlanDefinition.IsCoordinationDeductionLaw; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.IsCoordinationDeductionLaw = value;
            if (value)
            {
                CoordinationDeductionOverriden = null;
            }

            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Properties ending in Overriden or Overridden read and write the user's input on LobPlan or
    /// PlanDefinition. The twin without the suffix reads the calculated value from Result, and
    /// returns null until Result and its PlanDefinitionResult exist.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? CoordinationDeductionOverriden
    {
        get { return LobPlan.PlanDefinition.CoordinationDeduction; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.CoordinationDeduction = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? CoordinationDeduction
    {
        get { return Result?.PlanDefinitionResult?.CoordinationDeduction; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public SalaryDefinitionType SalaryDefinitionTypeAge
    {
        get { return LobPlan.PlanDefinition.SalaryDefinitionTypeAge; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SalaryDefinitionTypeAge = value;
            // Any type other than IndividualSalaryLimit drops the manual salary, so it cannot silently feed
            // the calculation.
            if (value != SalaryDefinitionType.IndividualSalaryLimit)
            {
                SalaryDefinitionAgeOverriden = null;
            }

            RaisePropertyChanged();
            // IsSalaryDefinitionAgeEnabled depends on this type, so its change is raised so the
            // input field can be enabled or disabled.
            RaisePropertyChanged(() => this.IsSalaryDefinitionAgeEnabled);
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SalaryDefinitionAgeOverriden
    {
        get { return LobPlan.PlanDefinition.SalaryDefinitionAge; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SalaryDefinitionAge = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SalaryDefinitionAge
    {
        get { return Result?.PlanDefinitionResult?.SalaryDefinitionAge; }
    }

    /// <summary>
    /// Only IndividualSalaryLimit enables manual entry. That matches the setter of
    /// SalaryDefinitionTypeAge, which clears the manual age salary for every other type.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsSalaryDefinitionAgeEnabled
    {
        get { return SalaryDefinitionTypeAge == SalaryDefinitionType.IndividualSalaryLimit; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsSalaryDefinitionRiskEnabled
    {
        get { return SalaryDefinitionTypeRisk == SalaryDefinitionType.IndividualSalaryLimit; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SalaryDefinitionRiskOverriden
    {
        get { return LobPlan.PlanDefinition.SalaryDefinitionRisk; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SalaryDefinitionRisk = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SalaryDefinitionRisk
    {
        get { return Result?.PlanDefinitionResult?.SalaryDefinitionRisk; }
    }


    /// <summary>
    /// Same rule as SalaryDefinitionTypeAge, for the risk salary: any type other than
    /// IndividualSalaryLimit clears SalaryDefinitionRiskOverriden, and the enabled flag is
    /// re-raised.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public SalaryDefinitionType SalaryDefinitionTypeRisk
    {
        get { return LobPlan.PlanDefinition.SalaryDefinitionTypeRisk; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SalaryDefinitionTypeRisk = value;
            if (value != SalaryDefinitionType.IndividualSalaryLimit)
            {
                SalaryDefinitionRiskOverriden = null;
            }

            RaisePropertyChanged();
            RaisePropertyChanged(() => this.IsSalaryDefinitionRiskEnabled);
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? InterestRateMandatoryOverriden
    {
        get { return LobPlan.PlanDefinition.InterestRateMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.InterestRateMandatory = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? InterestRateMandatory
    {
        get { return Result?.PlanDefinitionResult?.InterestRateMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? InterestRateSupplementaryOverriden
    {
        get { return LobPlan.PlanDefinition.InterestRateSupplementary; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.InterestRateSupplementary = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? InterestRateSupplementary
    {
        get { return Result?.PlanDefinitionResult?.InterestRateSupplementary; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? ConversionRateMandatoryOverriden
    {
        get { return LobPlan.PlanDefinition.ConversionRateMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.ConversionRateMandatory = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? ConversionRateMandatory
    {
        get { return Result?.PlanDefinitionResult?.ConversionRateMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? ConversionRateSupplementaryOverriden
    {
        get { return LobPlan.PlanDefinition.ConversionRateSupplementary; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.ConversionRateSupplementary = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? ConversionRateSupplementary
    {
        get { return Result?.PlanDefinitionResult?.ConversionRateSupplementary; }
    }

    /// <summary>
    /// Turning the flag on clears both the mandatory and the supplementary conversion rate
    /// overrides in one delayed-recalc scope.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsConversionRateLaw
    {
        get { return LobPlan.PlanDefinition.IsConversionRateLaw; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.IsConversionRateLaw = value;
            if (value)
            {
                ConversionRateMandatoryOverriden = null;
                ConversionRateSupplementaryOverriden = null;
            }

            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Turning the flag on clears both interest rate overrides. Turning it off leaves them empty
    /// until the user enters values.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsInterestRateLaw
    {
        get { return LobPlan.PlanDefinition.IsInterestRateLaw; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.IsInterestRateLaw = value;
            if (value)
            {
                InterestRateMandatoryOverriden = null;
                InterestRateSupplementaryOverriden = null;
            }

            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Turning the flag on clears only the five illness rates. The accident rates are non-nullable
    /// decimals and are left untouched.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool HasRiskLaw
    {
        get { return LobPlan.PlanDefinition.HasRiskLaw; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.HasRiskLaw = value;
            if (value)
            {
                DisabilityPensionRateIllnessOverriden = null;
                DisabilityChildrenPensionRateIllnessOverriden = null;
                SurvivorsPensionRateIllnessOverriden = null;
                OrphansPensionRateIllnessOverriden = null;
                DeathCapitalRateIllnessOverriden = null;
            }

            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public RiskBenefitBaseType DisabilityPensionBenefitBaseType
    {
        get { return LobPlan.PlanDefinition.DisabilityPensionBenefitBase; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityPensionBenefitBase = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityPensionRateIllnessOverriden
    {
        get { return LobPlan.PlanDefinition.DisabilityPensionRateIllness; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityPensionRateIllness = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionRateIllness
    {
        get { return Result?.PlanDefinitionResult?.DisabilityPensionRateIllness; }

    }

    /// <summary>
    /// The accident rates are non-nullable values without a Result twin: what is entered is exactly
    /// what is stored.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal DisabilityPensionRateAccident
    {
        get { return LobPlan.PlanDefinition.DisabilityPensionRateAccident; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityPensionRateAccident = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The entered value is passed through WaitingPeriodHelper before it is stored, so the stored
    /// value can differ from what was typed. Raising the change makes the binding show the stored
    /// value.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public int? DisabilityPensionWaitingPeriodInDays
    {
        get { return LobPlan.PlanDefinition.DisabilityPensionWaitingPeriodInDays; }
        set
        {
            using var disposable = RecalcDelayed();
            var validValue = WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);
            LobPlan.PlanDefinition.DisabilityPensionWaitingPeriodInDays = validValue;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public RiskBenefitBaseType DisabilityChildrenPensionBenefitBase
    {
        get { return LobPlan.PlanDefinition.DisabilityChildrenPensionBenefitBase; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityChildrenPensionBenefitBase = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityChildrenPensionRateIllnessOverriden
    {
        get { return LobPlan.PlanDefinition.DisabilityChildrenPensionRateIllness; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityChildrenPensionRateIllness = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionRateIllness
    {
        get { return Result?.PlanDefinitionResult?.DisabilityChildrenPensionRateIllness; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal DisabilityChildrenPensionRateAccident
    {
        get { return LobPlan.PlanDefinition.DisabilityChildrenPensionRateAccident; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DisabilityChildrenPensionRateAccident = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public RiskBenefitBaseType SurvivorsPensionBenefitBase
    {
        get { return LobPlan.PlanDefinition.SurvivorsPensionBenefitBase; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SurvivorsPensionBenefitBase = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SurvivorsPensionRateIllnessOverriden
    {
        get { return LobPlan.PlanDefinition.SurvivorsPensionRateIllness; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SurvivorsPensionRateIllness = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionRateIllness
    {
        get { return Result?.PlanDefinitionResult?.SurvivorsPensionRateIllness; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal SurvivorsPensionRateAccident
    {
        get { return LobPlan.PlanDefinition.SurvivorsPensionRateAccident; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.SurvivorsPensionRateAccident = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public RiskBenefitBaseType OrphansPensionBenefitBase
    {

        get { return LobPlan.PlanDefinition.OrphansPensionBenefitBase; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.OrphansPensionBenefitBase = value;
            RaisePropertyChanged();
        }

    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? OrphansPensionRateIllnessOverriden
    {
        get { return LobPlan.PlanDefinition.OrphansPensionRateIllness; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.OrphansPensionRateIllness = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionRateIllness
    {
        get { return Result?.PlanDefinitionResult?.OrphansPensionRateIllness; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal OrphansPensionRateAccident
    {
        get { return LobPlan.PlanDefinition.OrphansPensionRateAccident; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.OrphansPensionRateAccident = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DeathCapitalRateIllnessOverriden
    {
        get { return LobPlan.PlanDefinition.DeathCapitalRateIllness; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DeathCapitalRateIllness = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DeathCapitalRateIllness
    {
        get { return Result?.PlanDefinitionResult?.DeathCapitalRateIllness; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal DeathCapitalRateAccident
    {
        get { return LobPlan.PlanDefinition.DeathCapitalRateAccident; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.DeathCapitalRateAccident = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Stored on PlanDefinition, unlike the nullable certificate flag
    /// HasCertificatePremiumWaiverOverridden, which lives on LobPlan.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool HasPremiumWaiver
    {
        get { return LobPlan.PlanDefinition.HasPremiumWaiver; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PlanDefinition.HasPremiumWaiver = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Normalized through WaitingPeriodHelper with the same arguments as
    /// DisabilityPensionWaitingPeriodInDays before it is stored.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public int? PremiumWaiverWaitingPeriod
    {
        get { return LobPlan.PlanDefinition.PremiumWaiverWaitingPeriod; }
        set
        {
            using var disposable = RecalcDelayed();
            var validValue = WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);
            LobPlan.PlanDefinition.PremiumWaiverWaitingPeriod = validValue;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Reads the calculated flag from Result, while HasCertificatePremiumWaiverOverridden holds the
    /// user's choice on LobPlan.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool HasCertificatePremiumWaiver
    {
        get { return this.Result.HasPremiumWaiver; }
    }

    /// <summary>
    /// Null means no override. Switching the registration type to PlanDefinition resets it to null.
    /// </summary>
    public bool? HasCertificatePremiumWaiverOverridden
    {
        get { return this.LobPlan.HasPremiumWaiver; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.HasPremiumWaiver = value;
            this.RaisePropertyChanged();
        }
    }


    /// <summary>
    /// Taken from the selected employment, so it is null while none is selected. It refreshes with
    /// the plan-details group.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? GrossIncome
    {
        get { return SelectedEmployment?.GrossIncome; }
    }

    /// <summary>
    /// Only the date part is stored. For example, a value of 14:30 on a given day is saved as
    /// midnight of that day.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public DateTime ReportingDate
    {
        get { return LobPlan.ReportingDate; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.ReportingDate = value.Date;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal ExistingCapitalMandatory
    {
        get { return LobPlan.ExistingCapitalMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.ExistingCapitalMandatory = value;
            RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal ExistingCapitalSupplementary
    {
        get { return LobPlan.ExistingCapitalSupplementary; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.ExistingCapitalSupplementary = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Reads the same PlanDefinitionResult fields as SalaryDefinitionAge and SalaryDefinitionRisk
    /// below, under a separate name for binding.
    /// </summary>
    [PropertyChangedGroup("Result")]
    public decimal? MaxInsuredSalaryAge
    {
        get { return Result?.PlanDefinitionResult?.SalaryDefinitionAge; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? MaxInsuredSalaryRisk
    {
        get { return Result?.PlanDefinitionResult?.SalaryDefinitionRisk; }
    }

    /// <summary>
    /// Cleared when the registration type switches to PlanDefinition, together with the other
    /// per-plan overrides.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? InsuredSalaryAgeOverrriden
    {
        get { return LobPlan.InsuredSalaryAge; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.InsuredSalaryAge = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? InsuredSalaryAge
    {
        get { return Result?.InsuredSalaryAge; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? InsuredSalaryRiskOverrriden
    {
        get { return LobPlan.InsuredSalaryRisk; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.InsuredSalaryRisk = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? InsuredSalaryRisk
    {
        get { return Result?.InsuredSalaryRisk; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? WithdrawalMaximum
    {
        get { return LobPlan.WithdrawalMaximum; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.WithdrawalMaximum = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? TotalPurchases
    {
        get { return Result?.TotalPurchases; }
    }

    /// <summary>
    /// After storing, looks for the investment view model in the parent whose LobPlan is this same
    /// object, compared by reference, so that it can refresh its copy of the value. If no such
    /// investment exists, only this view model refreshes.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? PurchaseInvestementOfDivorce
    {
        get { return LobPlan.PurchaseInvestementOfDivorce; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PurchaseInvestementOfDivorce = value;
            this.RaisePropertyChanged();

            //triggers reccalculation
            var investment = Parent.InvestmentsViewModel.PotentialPlans.FirstOrDefault(i => i.LobPlan == LobPlan);
            if (investment == null)
            {
                return;
            }

            investment.RaiseInvestmentOfDivorceProperty();
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? PurchaseMaximumOverridden
    {
        get { return LobPlan.PurchaseMaximum; }
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.PurchaseMaximum = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? PurchaseMaximum
    {
        get { return Result?.PurchaseMaximum; }
    }

    public ICommand RetirementRegularAgeCommand => retirementRegularAgeCommand ??= new RelayCommand(HandleRetirementRegularAgeCommand);

    public ICommand RetirementFirstDesiredAgeCommand => retirementFirstDesiredAgeCommand ??= new RelayCommand(HandleRetirementFirstDesiredAgeCommand);

    public ICommand RetirementFinalDesiredAgeCommand => retirementFinalDesiredAgeCommand ??= new RelayCommand(HandleRetirementFinalDesiredAgeCommand);

    /// <summary>
    /// True when the plan's employment has any partial retirement.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool HasRetirementFirstDesiredAge
    {
        get { return this.LobPlan.Employment.PartialRetirements.Any(); }
    }

    /// <summary>
    /// True only when the calculated result has benefits at the final desired retirement age, so it
    /// is false while Result is null.
    /// </summary>
    [PropertyChangedGroup("Result")]
    public bool HasRetirementFinalDesiredAge
    {
        get { return this.Result?.RetirementBenefitsAtFinalDesiredRetirementAge != null; }
    }

    /// <summary>
    /// The three retirement handlers only set LobPlanRetirementBenefitsType; that setter raises the
    /// flags and swaps the benefit view model.
    /// </summary>
    private void HandleRetirementRegularAgeCommand(object o)
    {
        this.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.RegularRetirement;
    }

    private void HandleRetirementFirstDesiredAgeCommand(object o)
    {
        this.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.FirstDesiredRetirement;
    }

    private void HandleRetirementFinalDesiredAgeCommand(object o)
    {
        this.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.FinalDesiredRetirement;
    }

    /// <summary>
    /// Raises the three Is... flags that derive from this value, then asks SetSelectedBenefitVm for
    /// a view model of the new type. That call returns early if a view model of this type already
    /// exists for the current registration type.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public LobPlanRetirementBenefitsType LobPlanRetirementBenefitsType
    {
        get { return this.lobPlanRetirementBenefitsType; }
        set
        {
            using var disposable = RecalcDelayed();
            this.lobPlanRetirementBenefitsType = value;
            this.RaisePropertyChanged();

            this.RaisePropertyChanged(() => this.IsRetirementRegularAge);
            this.RaisePropertyChanged(() => this.IsRetirementFirstDesiredAge);
            this.RaisePropertyChanged(() => this.IsRetirementFinalDesiredAge);

            SetSelectedBenefitVm(value);
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsRetirementRegularAge
    {
        get { return this.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.RegularRetirement; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsRetirementFirstDesiredAge
    {
        get { return this.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.FirstDesiredRetirement; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsRetirementFinalDesiredAge
    {
        get { return this.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.FinalDesiredRetirement; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public bool BenefitingPartnerInTheEventOfDeath
    {
        get => LobPlan.BenefitingPartnerInTheEventOfDeath;
        set
        {
            using var disposable = RecalcDelayed();
            LobPlan.BenefitingPartnerInTheEventOfDeath = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Comes from the parent and is refreshed only when the plan-details group is raised.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool IsPartnershipConcubinage
    {
        get { return this.Parent.IsPartnershipConcubinage; }
    }

    [PropertyChangedGroup("Result")]
    public int? BenefitDisabilityPensionWaitingPeriodInDays
    {
        get { return this.Result.DisabilityPensionWaitingPeriodInDays; }
    }

    /// <summary>
    /// The raw value is stored first. For certificate plans it is then overwritten with the
    /// WaitingPeriodHelper-normalized value, while plan-definition plans keep the raw value.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public int? BenefitDisabilityPensionWaitingPeriodInDaysOverridden
    {
        get { return this.LobPlan.DisabilityPensionWaitingPeriodInDays; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DisabilityPensionWaitingPeriodInDays = value;
            if (this.LobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
            {
                this.LobPlan.DisabilityPensionWaitingPeriodInDays = WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, null, false, false);
            }

            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionIllnessMandatory
    {
        get { return this.Result?.DisabilityPensionIllnessMandatory; }
    }

    /// <summary>
    /// After the mandatory part is stored, the total is corrected if needed through its own setter.
    /// For example, mandatory 12000 with total 10000 raises the total to 12000. An empty total
    /// becomes 12000. A total of 15000 stays as it is.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityPensionIllnessMandatoryOverridden
    {
        get { return this.LobPlan.DisabilityPensionIllnessMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DisabilityPensionIllnessMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: DisabilityPensionIllnessTotalOverridden, correctedTotal: out validTotal))
            {
                this.DisabilityPensionIllnessTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionIllnessTotal
    {
        get { return this.Result?.DisabilityPensionIllnessTotal; }
    }

    /// <summary>
    /// A total is never stored below its mandatory part. For example, with mandatory 8000, typing
    /// 5000 stores 8000, and clearing the total also stores 8000. The total can be null only while
    /// the mandatory part is null.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityPensionIllnessTotalOverridden
    {
        get { return this.LobPlan.DisabilityPensionIllnessTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, DisabilityPensionIllnessMandatoryOverridden);
            this.LobPlan.DisabilityPensionIllnessTotal = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The supplementary values have no override: they are read from the calculated result only.
    /// </summary>
    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionIllnessSupplementary
    {
        get { return this.Result?.DisabilityPensionIllnessSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionIllnessMandatory
    {
        get { return this.Result?.DisabilityChildrenPensionIllnessMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityChildrenPensionIllnessMandatoryOverridden
    {
        get { return this.LobPlan.DisabilityChildrenPensionIllnessMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DisabilityChildrenPensionIllnessMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: DisabilityChildrenPensionIllnessTotalOverridden, correctedTotal: out validTotal))
            {
                this.DisabilityChildrenPensionIllnessTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionIllnessTotal
    {
        get { return this.Result?.DisabilityChildrenPensionIllnessTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityChildrenPensionIllnessTotalOverridden
    {
        get { return this.LobPlan.DisabilityChildrenPensionIllnessTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, DisabilityChildrenPensionIllnessMandatoryOverridden);
            this.LobPlan.DisabilityChildrenPensionIllnessTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionIllnessSupplementary
    {
        get { return this.Result?.DisabilityChildrenPensionIllnessSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionIllnessMandatory
    {
        get { return this.Result?.SurvivorsPensionIllnessMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SurvivorsPensionIllnessMandatoryOverridden
    {
        get { return this.LobPlan.SurvivorsPensionIllnessMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.SurvivorsPensionIllnessMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: SurvivorsPensionIllnessTotalOverridden, correctedTotal: out validTotal))
            {
                this.SurvivorsPensionIllnessTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionIllnessTotal
    {
        get { return this.Result?.SurvivorsPensionIllnessTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SurvivorsPensionIllnessTotalOverridden
    {
        get { return this.LobPlan.SurvivorsPensionIllnessTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, SurvivorsPensionIllnessMandatoryOverridden);
            this.LobPlan.SurvivorsPensionIllnessTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionIllnessSupplementary
    {
        get { return this.Result?.SurvivorsPensionIllnessSupplementary; }
    }

    /// <summary>
    /// This flag is held both on PlanDefinition and on LobPlan. Each of the two setters writes both
    /// copies and raises both properties, so the two always agree after either setter runs.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool NoLimitSurvivorsPensionLobPlanDefinition
    {
        get { return this.LobPlan.PlanDefinition.NoLimitSurvivorsPension; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.PlanDefinition.NoLimitSurvivorsPension = value;
            this.LobPlan.NoLimitSurvivorsPension = value;
            this.RaisePropertyChanged();
            this.RaisePropertyChanged(() => this.NoLimitSurvivorsPensionLobPlan);
        }
    }

    /// <summary>
    /// The plan-level twin of NoLimitSurvivorsPensionLobPlanDefinition. SelectedLobPlanDefinition
    /// copies the new definition's value through this setter after a template is applied.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public bool NoLimitSurvivorsPensionLobPlan
    {
        get { return this.LobPlan.NoLimitSurvivorsPension; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.NoLimitSurvivorsPension = value;
            this.LobPlan.PlanDefinition.NoLimitSurvivorsPension = value;
            this.RaisePropertyChanged(() => this.NoLimitSurvivorsPensionLobPlanDefinition);
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionIllnessMandatory
    {
        get { return this.Result?.OrphansPensionIllnessMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? OrphansPensionIllnessMandatoryOverridden
    {
        get { return this.LobPlan.OrphansPensionIllnessMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.OrphansPensionIllnessMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: OrphansPensionIllnessTotalOverridden, correctedTotal: out validTotal))
            {
                this.OrphansPensionIllnessTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionIllnessTotal
    {
        get { return this.Result?.OrphansPensionIllnessTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? OrphansPensionIllnessTotalOverridden
    {
        get { return this.LobPlan.OrphansPensionIllnessTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, OrphansPensionIllnessMandatoryOverridden);
            this.LobPlan.OrphansPensionIllnessTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionIllnessSupplementary
    {
        get { return this.Result?.OrphansPensionIllnessSupplementary; }
    }

    /// <summary>
    /// Takes Capital from the death capital result. The override below has no mandatory
    /// counterpart, so it is stored without correction.
    /// </summary>
    [PropertyChangedGroup("Result")]
    public decimal? DeathCapitalIllnessTotal
    {
        get { return this.Result?.DeathCapitalIllnessTotal.Capital; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DeathCapitalIllnessTotalOverridden
    {
        get { return this.LobPlan.DeathCapitalIllnessTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DeathCapitalIllnessTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionAccidentMandatory
    {
        get { return this.Result?.DisabilityPensionAccidentMandatory; }
    }

    /// <summary>
    /// Works like the illness mandatory setters, with one extra rule. For example, with total 5000,
    /// clearing the mandatory part makes the correction return false, because a total exists and
    /// there is no mandatory part. The check below then sets the total to null, and the total
    /// setter keeps it null. The illness setters would leave 5000 in place.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityPensionAccidentMandatoryOverridden
    {
        get { return this.LobPlan.DisabilityPensionAccidentMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DisabilityPensionAccidentMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: DisabilityPensionAccidentTotalOverridden, correctedTotal: out validTotal))
            {
                this.DisabilityPensionAccidentTotalOverridden = validTotal;
            }

            //When Mandatory is removed remove total as well
            if (!value.HasValue)
            {
                this.DisabilityPensionAccidentTotalOverridden = null;
            }
        }
    }

    /// <summary>
    /// True once the user has entered a mandatory accident disability pension. It is in both
    /// groups, so it is refreshed with either.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    [PropertyChangedGroup("Result")]
    public bool IsDisabilityPensionAccidentMandatoryOverridden
    {
        get { return this.DisabilityPensionAccidentMandatoryOverridden.HasValue; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionAccidentTotal
    {
        get { return this.Result?.DisabilityPensionAccidentTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityPensionAccidentTotalOverridden
    {
        get { return this.LobPlan.DisabilityPensionAccidentTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, DisabilityPensionAccidentMandatoryOverridden);
            this.LobPlan.DisabilityPensionAccidentTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityPensionAccidentSupplementary
    {
        get { return this.Result?.DisabilityPensionAccidentSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionAccidentMandatory
    {
        get { return this.Result?.DisabilityChildrenPensionAccidentMandatory; }
    }

    /// <summary>
    /// Same two steps as the disability pension accident mandatory: first the total is corrected
    /// upward, then it is cleared when the mandatory part is cleared.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityChildrenPensionAccidentMandatoryOverridden
    {
        get { return this.LobPlan.DisabilityChildrenPensionAccidentMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DisabilityChildrenPensionAccidentMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: DisabilityChildrenPensionAccidentTotalOverridden, correctedTotal: out validTotal))
            {
                this.DisabilityChildrenPensionAccidentTotalOverridden = validTotal;
            }

            //When Mandatory is removed remove total as well
            if (!value.HasValue)
            {
                this.DisabilityChildrenPensionAccidentTotalOverridden = null;
            }
        }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    [PropertyChangedGroup("Result")]
    public bool IsDisabilityChildrenPensionAccidentMandatoryOverridden
    {
        get { return this.DisabilityChildrenPensionAccidentMandatoryOverridden.HasValue; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionAccidentTotal
    {
        get { return this.Result?.DisabilityChildrenPensionAccidentTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DisabilityChildrenPensionAccidentTotalOverridden
    {
        get { return this.LobPlan.DisabilityChildrenPensionAccidentTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, DisabilityChildrenPensionAccidentMandatoryOverridden);
            this.LobPlan.DisabilityChildrenPensionAccidentTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DisabilityChildrenPensionAccidentSupplementary
    {
        get { return this.Result?.DisabilityChildrenPensionAccidentSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionAccidentMandatory
    {
        get { return this.Result?.SurvivorsPensionAccidentMandatory; }
    }

    /// <summary>
    /// For survivors and orphans accident benefits, clearing the mandatory part leaves the total as
    /// it is. Only the disability accident setters clear the total.
    /// </summary>
    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SurvivorsPensionAccidentMandatoryOverridden
    {
        get { return this.LobPlan.SurvivorsPensionAccidentMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.SurvivorsPensionAccidentMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: SurvivorsPensionAccidentTotalOverridden, correctedTotal: out validTotal))
            {
                this.SurvivorsPensionAccidentTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionAccidentTotal
    {
        get { return this.Result?.SurvivorsPensionAccidentTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? SurvivorsPensionAccidentTotalOverridden
    {
        get { return this.LobPlan.SurvivorsPensionAccidentTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, SurvivorsPensionAccidentMandatoryOverridden);
            this.LobPlan.SurvivorsPensionAccidentTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? SurvivorsPensionAccidentSupplementary
    {
        get { return this.Result?.SurvivorsPensionAccidentSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionAccidentMandatory
    {
        get { return this.Result?.OrphansPensionAccidentMandatory; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? OrphansPensionAccidentMandatoryOverridden
    {
        get { return this.LobPlan.OrphansPensionAccidentMandatory; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.OrphansPensionAccidentMandatory = value;
            this.RaisePropertyChanged();

            decimal? validTotal;
            if (GetCorrectedTotalValueInCaseOverMandatory(mandatory: value, total: OrphansPensionAccidentTotalOverridden, correctedTotal: out validTotal))
            {
                this.OrphansPensionAccidentTotalOverridden = validTotal;
            }
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionAccidentTotal
    {
        get { return this.Result?.OrphansPensionAccidentTotal; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? OrphansPensionAccidentTotalOverridden
    {
        get { return this.LobPlan.OrphansPensionAccidentTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            value = GetValidTotalValueRespectingMandatory(value, OrphansPensionAccidentMandatoryOverridden);
            this.LobPlan.OrphansPensionAccidentTotal = value;
            this.RaisePropertyChanged();
        }
    }

    [PropertyChangedGroup("Result")]
    public decimal? OrphansPensionAccidentSupplementary
    {
        get { return this.Result?.OrphansPensionAccidentSupplementary; }
    }

    [PropertyChangedGroup("Result")]
    public decimal? DeathCapitalAccidentTotal
    {
        get { return this.Result?.DeathCapitalAccidentTotal.Capital; }
    }

    [PropertyChangedGroup(PLAN_GROUP)]
    public decimal? DeathCapitalAccidentTotalOverridden
    {
        get { return this.LobPlan.DeathCapitalAccidentTotal; }
        set
        {
            using var disposable = RecalcDelayed();
            this.LobPlan.DeathCapitalAccidentTotal = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Typed wrapper over ResultProperty. This class assigns it only in BvgDetailsResultChanged, so
    /// it is null until the parent first publishes a result after subscription.
    /// </summary>
    public LobPlanResult? Result
    {
        get { return (LobPlanResult?) GetValue(ResultProperty); }
        set { SetValue(ResultProperty, value); }
    }


    /// <summary>
    /// Removes the data object from the plan definition first, then disposes and drops its view
    /// model, all in one delayed-recalc scope.
    /// </summary>
    public void RemoveSavingContribution(SavingContributionViewModel savingContributionViewModel)
    {
        using var disposable = RecalcDelayed();
        LobPlan.PlanDefinition.SavingContributions.Remove(savingContributionViewModel.DataObject);
        savingContributionViewModel.Dispose();
        SavingsPlanContributions.Remove(savingContributionViewModel);
    }

    /// <summary>
    /// Fills the selection lists, loads the plan definitions valid at dateOfAnalysis and copies the
    /// provision's employments. Then it builds the child view models from LobPlan. It finishes with
    /// the regular-retirement benefit view model, structure validation and section visibility. The
    /// steps depend on each other's order, as noted below.
    /// </summary>
    private void Initialize()
    {
        LobPlanEnumLocalizedList.AddRange(lobPlanTypeLocalizer.GetLocalizedEnumList());
        LobRegistrationEnumLocalizedList.AddRange(this.lobRegistrationTypeLocalizer.GetLocalizedEnumList());
        SalaryDefinitionEnumLocalizedList.AddRange(this.salaryDefinitionTypeLocalizer.GetLocalizedEnumList());
        RiskBenefitBaseEnumLocalizedList.AddRange(this.riskBenefitBaseTypeLocalizer.GetLocalizedEnumList());
        YesNoLocalizedList.AddRange(BooleanLocalizer.YesNoInstance.GetValues());
        RatingLocalizedList = RaitingLocalizer.Instance.DeathCapitalRatingValues;
        ProjectedCapitalEnumLocalizedList.AddRange(this.projectedCapitalTypeLocalizer.GetLocalizedEnumList());

        var definitions = LobPlanDefinitionManager.Instance.GetPlanDefinitions(this.dateOfAnalysis);

        this.SavingsPlanList.AddRange(definitions.Select(plan => new LobPlanDefinitionViewModel(plan)));

        foreach (var item in Parent.ProvisionViewModel.Provision.EarnedIncomeDetails.Employments)
        {
            EmploymentList.Add(item);
        }

        // Writes the plan's own employment back through the setter, only to raise its change
        // notification once the employment list is filled.
        this.SelectedEmployment = LobPlan.Employment;
        // Must exist before InitializeSavingContributions, because that method first calls
        // CleanupSavingContributions, which enumerates this collection.
        this.SavingsPlanContributions = new();
        InitializeSavingContributions();

        Withdrawals = new ObservableCollection<WithdrawalViewModel>();
        foreach (var withdrawal in LobPlan.Withdrawals)
        {
            var withdrawalViewModel = new WithdrawalViewModel(this, withdrawal);
            Withdrawals.Add(withdrawalViewModel);
        }

        Purchases = new ObservableCollection<PurchaseViewModel>();
        foreach (var purchase in LobPlan.Purchases)
        {
            var purchaseViewModel = new PurchaseViewModel(this, purchase);
            Purchases.Add(purchaseViewModel);
        }

        // The benefit view model is built for RegularRetirement directly, without assigning
        // LobPlanRetirementBenefitsType.
        this.SetSelectedBenefitVm(LobPlanRetirementBenefitsType.RegularRetirement);
        BusinessRules.ValidateStructureAffectedByEmployments(Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
        this.UpdatePlanDefinitionVisibility();
    }

    /// <summary>
    /// Disposes and clears the current contribution view models, then rebuilds them from
    /// LobPlan.PlanDefinition in comparer order. It is used at initialization and after a plan
    /// definition template replaces the definition.
    /// </summary>
    private void InitializeSavingContributions()
    {
        CleanupSavingContributions();

        foreach (var savingContr in LobPlan.PlanDefinition.SavingContributions.OrderBy(sc => sc, new SavingContributionComparer(dateOfAnalysis.Year)))
        {
            var savingContributionViewModel = new SavingContributionViewModel(this, savingContr);
            SavingsPlanContributions.Add(savingContributionViewModel);
        }
    }

    private void OpenSavingContributionPopup(object o)
    {
        this.IsSavingContributionPopupOpen = true;
    }

    /// <summary>
    /// The flags live on the parent, so whichever plan calls this last sets the section state for
    /// the parent. Collapsed always mirrors hidden.
    /// </summary>
    internal void UpdatePlanDefinitionVisibility()
    {
       var isCertificated = this.LobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate;
       this.Parent.IsPlanDefinitionHidden = isCertificated;
       this.Parent.IsPlanDefinitionCollapsed = this.Parent.IsPlanDefinitionHidden;
    }

    /// <summary>
    /// Picks this plan's result from the parent's result by Id. Single throws if the parent's
    /// result has no entry for this plan, or more than one. All result-group bindings are then
    /// refreshed, and the parent re-evaluates this plan's row visibility.
    /// </summary>
    private void BvgDetailsResultChanged(object sender, EventArgs e)
    {
        this.Result = Parent.Result.LobPlanResults.Single(pr => pr.Id == LobPlan.Id);
        this.RaisePropertyChangedForGroup(RESULT_GROUP);
        Parent.SetRowVisibilty(this);
    }

    /// <summary>
    /// Listens for changes of the parent's ResultProperty. The registration keeps a reference to
    /// this handler, and so to this view model, until UnsubscribeEvents removes it in Dispose.
    /// </summary>
    private void SubscribeEvents()
    {
        var propertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG));
        propertyDescriptor.AddValueChanged(Parent, BvgDetailsResultChanged);
    }

    private void UnsubscribeEvents()
    {
        var propertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG));
        propertyDescriptor.RemoveValueChanged(Parent, BvgDetailsResultChanged);
    }

    /// <summary>
    /// Used by total setters. An empty total takes the mandatory value, and a total below mandatory
    /// is raised to it. Examples: (null, 3000) gives 3000; (2000, 3000) gives 3000; (4000, 3000)
    /// gives 4000; (null, null) gives null.
    /// </summary>
    private decimal? GetValidTotalValueRespectingMandatory(decimal? total, decimal? mandatory)
    {
        if (!total.HasValue)
        {
            return mandatory;
        }

        if (mandatory.HasValue && mandatory.Value > total.Value)
        {
            total = mandatory.Value;
        }

        return total;
    }

    /// <summary>
    /// Used by mandatory setters. It returns true when the total must be replaced, with the
    /// replacement in correctedTotal. Examples: mandatory 5000 with total null gives true and 5000;
    /// 7000 with 6000 gives true and 7000; 5000 with 6000 gives false; null with null gives true
    /// and null. When it returns false, correctedTotal is null and callers ignore it.
    /// </summary>
    private bool GetCorrectedTotalValueInCaseOverMandatory(decimal? mandatory, decimal? total, out decimal? correctedTotal)
    {
        if (!total.HasValue)
        {
            correctedTotal = mandatory;
            return true;
        }

        if (mandatory.HasValue && mandatory.Value > total.Value)
        {
            correctedTotal = mandatory.Value;
            return true;
        }

        correctedTotal = null;
        return false;
    }

    /// <summary>
    /// Removes the data object from LobPlan.Withdrawals, then drops the view model, in one
    /// delayed-recalc scope.
    /// </summary>
    public void RemoveWithdrawal(WithdrawalViewModel withdrawalViewModel)
    {
        using var disposable = RecalcDelayed();
        LobPlan.Withdrawals.Remove(withdrawalViewModel.DataObject);
        Withdrawals.Remove(withdrawalViewModel);
    }

    /// <summary>
    /// A plan can be removed only when no planned investment of the parent's first investments
    /// entry refers to it by Id. Otherwise the message lists the blocking investments, each
    /// formatted with its zero-based position in that list. For example, entries at positions 0 and
    /// 2 give two formatted strings joined by the separator, and the method returns false.
    /// </summary>
    public override bool CanRemovePlan(out string message)
    {
        var plannedInvestments = Parent.Investments.FirstOrDefault()?.PlanedInvestments?.Where(item => item.LobPlan.Id == LobPlan.Id).ToList();
        message = string.Empty;
        if (plannedInvestments != null && plannedInvestments.Any())
        {
            IEnumerable<string> investmentNumbers = plannedInvestments.Select(i => string.Format(CultureInfo.CurrentCulture, Resources.InvestmentNumbered, Parent.Investments.First().PlanedInvestments.IndexOf(i)));
            message = string.Join(Resources.InvestmentsNumberedSeparator, investmentNumbers);
        }

        return string.IsNullOrEmpty(message);
    }

    /// <summary>
    /// Purchases are removed through RemovePurchase, which also takes them out of
    /// LobPlan.Purchases, before the parent drops this plan.
    /// </summary>
    public override void RemovePlan()
    {
        using var disposable = RecalcDelayed();
        foreach (var purchase in Purchases)
        {
            RemovePurchase(purchase.DataObject);
        }

        Parent.RemovePlan(this);
    }

    /// <summary>
    /// Detaches from the parent's result first, so no result change reaches a view model that is
    /// being torn down. Then it releases the contribution, benefit and purchase view models.
    /// </summary>
    public override void Dispose()
    {
        UnsubscribeEvents();
        CleanupSavingContributions();
        CleanupRetirementBenefitViewModels();
        foreach (var item in Purchases)
        {
            item.Dispose();
        }
    }

    /// <summary>
    /// Disposes each contribution view model before clearing, because clearing alone would leave
    /// them alive.
    /// </summary>
    private void CleanupSavingContributions()
    {
        foreach (var savingContributionViewModel in SavingsPlanContributions)
        {
            savingContributionViewModel.Dispose();
        }
        SavingsPlanContributions.Clear();
    }

    /// <summary>
    /// The data object is removed from the plan by reference, and its view model is found by Id.
    /// Single throws if no purchase view model, or more than one, has that Id.
    /// </summary>
    public void RemovePurchase(LobPurchaseEntry dataObject)
    {
        using var disposable = RecalcDelayed();
        LobPlan.Purchases.Remove(dataObject);
        var p = Purchases.Single(p => p.DataObject.Id == dataObject.Id);
        p.Dispose();
        Purchases.Remove(p);
    }

    /// <summary>
    /// Adds the entry to the plan first, then appends a view model wrapping it, in one
    /// delayed-recalc scope.
    /// </summary>
    public void AddPurchase(LobPurchaseEntry newLobPurchaseEntry)
    {
        using var disposable = RecalcDelayed();
        LobPlan.Purchases.Add(newLobPurchaseEntry);
        var pvm = new PurchaseViewModel(this, newLobPurchaseEntry);
        Purchases.Add(pvm);
    }

    /// <summary>
    /// Only raises the change notification. The value itself is always read from LobPlan.
    /// </summary>
    public void RaiseInvestmentOnDivorceProperty()
    {
        this.RaisePropertyChanged(() => this.PurchaseInvestementOfDivorce);
    }

    /// <summary>
    /// The local flag is true when the registration type is PlanDefinition. If the collection for
    /// that mode already holds a view model of the requested type, nothing changes. Otherwise both
    /// collections are disposed and cleared, and a single new view model goes into the matching
    /// one. After any call, the two collections together hold exactly one item.
    /// </summary>
    public void SetSelectedBenefitVm(LobPlanRetirementBenefitsType benefitsType)
    {
        var isCertificated = this.SelectedLobRegistrationType == LobRegistrationType.PlanDefinition;
        if (isCertificated && this.PlanBenefitDefinitionVms.SingleOrDefault(bd => bd.BenefitsType == benefitsType) != null)
        {
            return;
        }

        if (!isCertificated && this.InsuranceCertificateBenefitDefinitionVms.SingleOrDefault(bd => bd.BenefitsType == benefitsType) != null)
        {
            return;
        }

        this.CleanupRetirementBenefitViewModels();

        if (isCertificated)
        {
            var item = new PlanBenefitDefinitionVm(this, benefitsType);
            this.PlanBenefitDefinitionVms.Add(item);
        }
        else
        {
            var item = new InsuranceCertificateBenefitDefinitionVm(this, benefitsType);
            this.InsuranceCertificateBenefitDefinitionVms.Add(item);
        }

        // Raises a change notification under this method's name, so only listeners keyed on that
        // name react.
        base.RaisePropertyChanged(nameof(SetSelectedBenefitVm));
    }

    /// <summary>
    /// Disposes the items before clearing both collections, so old benefit view models are released
    /// and not just dropped from view.
    /// </summary>
    private void CleanupRetirementBenefitViewModels()
    {
        this.PlanBenefitDefinitionVms.ForEach(a => a.Dispose());
        this.PlanBenefitDefinitionVms.Clear();

        this.InsuranceCertificateBenefitDefinitionVms.ForEach(a => a.Dispose());
        this.InsuranceCertificateBenefitDefinitionVms.Clear();
    }

    /// <summary>
    /// Both benefit collections start empty and are filled only through SetSelectedBenefitVm.
    /// </summary>
    public ObservableCollection<PlanBenefitDefinitionVm> PlanBenefitDefinitionVms { get; set; } = [];

    public ObservableCollection<InsuranceCertificateBenefitDefinitionVm> InsuranceCertificateBenefitDefinitionVms { get; set; } = [];
}
