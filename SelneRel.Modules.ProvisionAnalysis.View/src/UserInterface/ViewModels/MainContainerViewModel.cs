/*
 * Presents a set of provision analysis variants and the overlays used to edit them. Variants are
 * loaded from the repository singleton into VariantViewModels, and a default variant is created
 * when the repository has none. The whole set is reloaded each time the repository raises
 * RepositoryLoaded. The selected variant drives the screen: its Result dependency property is
 * watched so that the summary plot models for the leading and second person are rebuilt, and most
 * read-only properties read through it and are refreshed in bulk via the VIEW_PROPERTIES and
 * GENERAL_SETTINGS groups. Edit overlays are opened by the StartEditMode methods and commands and
 * are closed by the OK, cancel and reset commands, which dispose them inside a RecalcDelayed
 * scope.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using OxyPlot;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.FamilyEdit;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays;
using LorroTia.SelneRel.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    /// Most getters dereference SelectedVariantViewModel without a null check, so they need a
    /// selected variant; after construction LoadVariants has always selected one, since it adds a
    /// default variant when the repository is empty.
    /// </summary>
    public class MainContainerViewModel : ViewModelBasePropertyChangedGroup, IParameterHostVm
    {
        /// <summary>
        /// Backs the family edit overlay as a dependency property, so bindings are notified by
        /// SetValue rather than RaisePropertyChanged; the name comes from an expression, which
        /// keeps it in step with the property. Null, the default, means no family edit is open.
        /// </summary>
        public static readonly DependencyProperty FamilyEditViewModelProperty =
            DependencyProperty.Register(PropertyHelper<MainContainerViewModel>.GetPropertyName(
                p => p.FamilyEditViewModel), typeof(FamilyEditViewModel), typeof(MainContainerViewModel),
                new PropertyMetadata(null));

        /// <summary>
        /// Backs the detail edit overlay in the same way; null means no detail edit is open.
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty =
            DependencyProperty.Register(PropertyHelper<MainContainerViewModel>.GetPropertyName(
                p => p.EditViewModel), typeof(EditVm), typeof(MainContainerViewModel),
                new PropertyMetadata(null));

        /// <summary>
        /// Set once ExpandGraphics has auto-expanded both overview graphics for valid data, so a
        /// later result change does not reopen graphics the user collapsed; cleared on every
        /// selection change and whenever the data turns invalid.
        /// </summary>
        private bool graphicsHaveBeenExpanded;

        /// <summary>
        /// Group names shared by the PropertyChangedGroup attributes and the
        /// RaisePropertyChangedForGroup calls; properties tagged with a group have no notification
        /// of their own and are refreshed only through these group calls.
        /// </summary>
        private const string GENERAL_SETTINGS = "GeneralSettings";
        private const string VIEW_PROPERTIES = "ViewProperties";

        /// <summary>
        /// The light-version flag is get-only and must be set before Initialize, because
        /// LoadVariants reads it to adjust every variant it loads.
        /// </summary>
        public MainContainerViewModel(bool isLightVersion)
        {
            IsLightVersion = isLightVersion;
            Initialize();
        }

        /// <summary>
        /// Gets the provision variants.
        /// </summary>
        public ObservableCollection<VariantViewModel> VariantViewModels { get; set; }

        private VariantViewModel selectedVariantViewModel;

        public VariantViewModel SelectedVariantViewModel
        {
            get
            {
                return selectedVariantViewModel;
            }

            // The order of the setter matters: the detail graphic belongs to the old variant and
            // is closed first, the Result subscription moves from the old variant to the new one,
            // then the plots are rebuilt and the grouped properties re-read against the new
            // selection.
            set
            {
                // Resetting here makes ExpandGraphics expand the graphics again for the newly
                // selected variant if its data is valid.
                graphicsHaveBeenExpanded = false;
                CloseGraphicView();
                // Unsubscribing stops a result change on a variant that is no longer selected from
                // rebuilding the summary plots.
                if (selectedVariantViewModel != null)
                {
                    UnsubscribeEvents(selectedVariantViewModel);
                    selectedVariantViewModel = null;
                }

                selectedVariantViewModel = value;
                if (selectedVariantViewModel != null)
                {
                    SubscribeEvents(selectedVariantViewModel);
                }

                // RefreshGraphics reads SelectedVariantViewModel.ProvisionVariant directly, so
                // this step relies on a non-null selection.
                RefreshGraphics();
                RaisePropertyChangedForGroup(VIEW_PROPERTIES);
                RaisePropertyChanged("SelectedVariantViewModel");
            }
        }

        /// <summary>
        /// Plot for the leading person; null while the selected variant has no result.
        /// </summary>
        private PlotModel summaryGraphicsLeading;

        public PlotModel SummaryGraphicsLeading
        {
            get
            {
                return summaryGraphicsLeading;
            }

            set
            {
                summaryGraphicsLeading = value;
                RaisePropertyChanged("SummaryGraphicsLeading");
            }
        }

        /// <summary>
        /// Plot for the second person; filled only when the variant has a result and its family
        /// partnership requires a second person, and null otherwise.
        /// </summary>
        private PlotModel summaryGraphicsSecond;

        public PlotModel SummaryGraphicsSecond
        {
            get
            {
                return summaryGraphicsSecond;
            }

            set
            {
                summaryGraphicsSecond = value;
                RaisePropertyChanged("SummaryGraphicsSecond");
            }
        }

        /// <summary>
        /// Aggregate flag recomputed in RefreshViewProperties: it is true when any provision view
        /// model of any variant reports active income values.
        /// </summary>
        private bool isIncomeValuesActive;

        public bool IsIncomeValuesActive
        {
            get
            {
                return isIncomeValuesActive;
            }

            set
            {
                isIncomeValuesActive = value;
                RaisePropertyChanged(nameof(IsIncomeValuesActive));
            }
        }

        /// <summary>
        /// Delegates to the calculator on every read; the explanatory message returned through the
        /// out parameter is discarded. The tooltip, CanOpenDetailView and
        /// GetPersonDateOfBirthAndAge all depend on it.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsValidDataStructure
        {
            get
            {
                LocalizableString localizableString;
                return ProvisionAnalysisCalculator.IsValidDataStructure(SelectedVariantViewModel.ProvisionVariant, out localizableString);
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsLightVersion { get; }

        /// <summary>
        /// Explains why the detail graphic command is disabled when mandatory values are missing,
        /// and describes the command otherwise.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public string GraphicDetailToolTip
        {
            get
            {
                if (!IsValidDataStructure)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }

                return Resources.TooltipShowDetailGraphics;
            }
        }

        /// <summary>
        /// Based on the partnership currently selected in the variant view model, whereas
        /// RefreshGraphics checks the partnership stored on the family.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsSecondPersonRequired
        {
            get
            {
                return ProvisionAnalysisCalculator.IsSecondPersonRequired(SelectedVariantViewModel.SelectedPartnership);
            }
        }

        /// <summary>
        /// The null-conditional access yields null when the family has no leading person.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderLeading
        {
            get
            {
                return SelectedVariantViewModel.ProvisionVariant.Family.PersonLeading?.Gender;
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderSecond
        {
            get
            {
                return SelectedVariantViewModel.ProvisionVariant.Family.PersonSecond?.Gender;
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public string PersonDescriptionLeading
        {
            get
            {
                // A local copy is read once so that both null checks apply to the same variant;
                // null is returned when there is no selection or no leading person.
                var variantViewModel = SelectedVariantViewModel;
                if (variantViewModel == null)
                {
                    return null;
                }

                var person = variantViewModel.ProvisionVariant.Family.PersonLeading;
                if (person == null)
                {
                    return null;
                }

                // The third argument is true here and false in PersonDescriptionSecond, which is
                // the only difference between the two descriptions.
                return PersonDescriptionGenerator.GenerateShortPersonDescription(person,
                    SelectedVariantViewModel?.ProvisionVariant.Family.Name, true, false);
            }
        }

        /// <summary>
        /// Both date-of-birth properties share GetPersonDateOfBirthAndAge, which returns an empty
        /// string while the data structure is invalid.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public string PersonDateOfBirthAndAgeLeading
        {
            get { return GetPersonDateOfBirthAndAge(true); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public string PersonDateOfBirthAndAgeSecond
        {
            get { return GetPersonDateOfBirthAndAge(false); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public string PersonDescriptionSecond
        {
            get
            {
                var variantViewModel = SelectedVariantViewModel;
                if (variantViewModel == null)
                {
                    return null;
                }

                var person = variantViewModel.ProvisionVariant.Family.PersonSecond;
                if (person == null)
                {
                    return null;
                }

                return PersonDescriptionGenerator.GenerateShortPersonDescription(person,
                    SelectedVariantViewModel?.ProvisionVariant.Family.Name, false, false);
            }
        }

        /// <summary>
        /// Set to true by ExpandGraphics; this class never sets it back to false.
        /// </summary>
        private bool isOverviewGraphicOfLeadingExpanded;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsOverviewGraphicOfLeadingExpanded
        {
            get
            {
                return isOverviewGraphicOfLeadingExpanded;
            }

            set
            {
                isOverviewGraphicOfLeadingExpanded = value;
                RaisePropertyChanged(nameof(IsOverviewGraphicOfLeadingExpanded));
            }
        }

        private bool isOverviewGraphicOfSecondExpanded;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsOverviewGraphicOfSecondExpanded
        {
            get
            {
                return isOverviewGraphicOfSecondExpanded;
            }

            set
            {
                isOverviewGraphicOfSecondExpanded = value;
                RaisePropertyChanged(nameof(IsOverviewGraphicOfSecondExpanded));
            }
        }

        /// <summary>
        /// Non-null while the family edit overlay is open; OkFamilyEdit, CancelFamilyEdit and
        /// ResetFamilyEdit set it back to null.
        /// </summary>
        public FamilyEditViewModel FamilyEditViewModel
        {
            get
            {
                return (FamilyEditViewModel)GetValue(FamilyEditViewModelProperty);
            }

            set
            {
                SetValue(FamilyEditViewModelProperty, value);
            }
        }

        /// <summary>
        /// Setting a new EditVm does not dispose the previous one; FinalizingEditMode is the path
        /// that disposes it before clearing.
        /// </summary>
        public EditVm EditViewModel
        {
            get
            {
                return (EditVm)GetValue(EditViewModelProperty);
            }

            set
            {
                SetValue(EditViewModelProperty, value);
                // After each open or close, including a set to null, every provision view model of
                // the selected variant re-reads its view properties so that its edit state follows
                // the overlay.
                RefreshEditEditButtonViewProperties();
            }
        }

        /// <summary>
        /// Auto-property without notification; the open and close methods raise the VIEW_PROPERTIES
        /// group after assigning it, which also refreshes IsGraphicDetailViewOpen.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GraphicDetailViewModel GraphicDetailViewModel { get; set; }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsGraphicDetailViewOpen
        {
            get { return this.GraphicDetailViewModel != null; }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public CalculationParameterViewModel CalculationParameterViewModel { get; set; }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsCalculationParameterViewOpen
        {
            get { return this.CalculationParameterViewModel != null; }
        }

        /// <summary>
        /// Listed in both groups, so RefreshGeneralSettings and RefreshViewProperties both re-read
        /// it from the selected variant's GeneralSettingsVm.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool InclusivePartner
        {
            get
            {
                return SelectedVariantViewModel.GeneralSettingsVm.WithSpouseBenefits;
            }

            set
            {
                // The write happens inside the scope returned by RecalcDelayed, and this
                // property's own notification is raised only after that scope is disposed; the
                // four settings properties below follow the same pattern.
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    SelectedVariantViewModel.GeneralSettingsVm.WithSpouseBenefits = value;
                }

                RaisePropertyChanged("InclusivePartner");
            }
        }

        /// <summary>
        /// Writes through to GeneralSettingsVm.UsePartnerRegularBenefits of the selected variant.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool UsePartnerRegularBenefits
        {
            get
            {
                return SelectedVariantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits;
            }

            set
            {
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    SelectedVariantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits = value;
                }

                RaisePropertyChanged(nameof(UsePartnerRegularBenefits));
            }
        }

        /// <summary>
        /// Writes through to GeneralSettingsVm.WithOffers of the selected variant.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool InclusiveOffers
        {
            get
            {
                return SelectedVariantViewModel.GeneralSettingsVm.WithOffers;
            }

            set
            {
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    SelectedVariantViewModel.GeneralSettingsVm.WithOffers = value;
                }

                RaisePropertyChanged("InclusiveOffers");
            }
        }

        /// <summary>
        /// Writes through to GeneralSettingsVm.InclusiveTaxes; LoadVariants forces the underlying
        /// setting to false for every variant in the light version.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool InclusiveTaxes
        {
            get
            {
                return SelectedVariantViewModel.GeneralSettingsVm.InclusiveTaxes;
            }

            set
            {
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    SelectedVariantViewModel.GeneralSettingsVm.InclusiveTaxes = value;
                }

                RaisePropertyChanged("InclusiveTaxes");
            }
        }

        /// <summary>
        /// Writes through to GeneralSettingsVm.UseCapitalAsPension of the selected variant.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool UseCapitalAsPension
        {
            get
            {
                return SelectedVariantViewModel.GeneralSettingsVm.UseCapitalAsPension;
            }
            set
            {
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    SelectedVariantViewModel.GeneralSettingsVm.UseCapitalAsPension = value;
                }

                RaisePropertyChanged("UseCapitalAsPension");
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DateOfAnalysis
        {
            get
            {
                return SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis;
            }
            set
            {
                using (SelectedVariantViewModel.RecalcDelayed())
                {
                    // A cleared value resets the date to today, and a value with a time of day is
                    // stored as midnight of that day, because Date drops the time part.
                    SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis = value.HasValue ? value.Value.Date : DateTime.Today; 
                    // Values that depend on the analysis date are validated right after the date
                    // changes and before any view re-reads them.
                    BusinessRules.ValidateValuesAffecteByDateOfAnalysis(SelectedVariantViewModel.ProvisionVariant);
                    RaisePropertyChanged("DateOfAnalysis");
                    // Person data is refreshed for every provision in every variant, not only in
                    // the selected one, when the date changes.
                    VariantViewModels.ForEach(variantViewModel =>
                    {
                        variantViewModel.ProvisionViewModels.ForEach(provisionViewModel => provisionViewModel.RefreshPersondata());
                    });
                    // Only the selected variant recomputes its year-dependent data, and it does so
                    // while the RecalcDelayed scope is still open.
                    SelectedVariantViewModel.UpdateYearRelevantStuff();
                }
            }
        }

        /// <summary>
        /// Pure view state for the quick settings panel; it is not stored on the variant.
        /// </summary>
        private bool isQuickSettingExpanded;

        public bool IsQuickSettingExpanded
        {
            get
            {
                return isQuickSettingExpanded;
            }

            set
            {
                isQuickSettingExpanded = value;
                RaisePropertyChanged("IsQuickSettingExpanded");
            }
        }

        /// <summary>
        /// Each StartEditMode method opens the same EditVm overlay and differs only in the
        /// DetailContentType it passes; openLeading is handed through unchanged, and assigning
        /// EditViewModel triggers the provision refresh.
        /// </summary>
        public void StartEditModeEarnedIncome(VariantViewModel variantViewModel, bool openLeading)
        {
            EditViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.EarnedIncome, openLeading);
        }

        public void StartEditModeFirstPillar(VariantViewModel variantViewModel, bool openLeading)
        {
            var editViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.FirstPillar, openLeading);
            EditViewModel = editViewModel;
        }

        public void StartEditModeThirdPillar(VariantViewModel variantViewModel, bool openLeading)
        {
            var editViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.ThirdPillar, openLeading);
            EditViewModel = editViewModel;
        }

        public void StartEditModeAccidentInsuracne(VariantViewModel variantViewModel, bool openLeading)
        {
            EditViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.AccidenceInsurance, openLeading);
        }

        public void StartEditModeBvg(VariantViewModel variantViewModel, bool openLeading)
        {
            EditViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.Lob, openLeading);
        }

        public void StartEditModeAssets(VariantViewModel variantViewModel, bool openLeading)
        {
            EditViewModel = new EditVm(variantViewModel, variantViewModel.ProvisionVariant, DetailContentType.Assets, openLeading);
        }

        private ICommand cancelEditCommand;

        /// <summary>
        /// Commands are created on first access and cached in their fields, so every binding
        /// receives the same instance.
        /// </summary>
        public ICommand CancelEditCommand => cancelEditCommand ?? (cancelEditCommand = new RelayCommand(CancelEdit));

        private ICommand cancelFamilyEditCommand;

        public ICommand CancelFamilyEditCommand => cancelFamilyEditCommand ?? (cancelFamilyEditCommand = new RelayCommand(CancelFamilyEdit));

        /// <summary>
        /// Assumes a family edit is open, since FamilyEditViewModel is dereferenced without a
        /// check. Inside that view model's RecalcDelayed scope it is disposed, then told to cancel,
        /// then detached.
        /// </summary>
        private void CancelFamilyEdit(object obj)
        {
            var familyEditViewModel = FamilyEditViewModel;
            using (familyEditViewModel.RecalcDelayed())
            {
                familyEditViewModel.Dispose();
                familyEditViewModel.Cancel();
                FamilyEditViewModel = null;
            }
        }

        private ICommand okEditCommand;

        public ICommand OkEditCommand => okEditCommand ?? (okEditCommand = new RelayCommand(OkEdit));

        private ICommand okFamilyEditCommand;

        public ICommand OkFamilyEditCommand => okFamilyEditCommand ?? (okFamilyEditCommand = new RelayCommand(OkFamilyEdit));

        /// <summary>
        /// Same sequence as CancelFamilyEdit, except that Accept is called instead of Cancel.
        /// </summary>
        private void OkFamilyEdit(object obj)
        {
            var familyEditViewModel = FamilyEditViewModel;
            using (familyEditViewModel.RecalcDelayed())
            {
                familyEditViewModel.Dispose();
                familyEditViewModel.Accept();
                FamilyEditViewModel = null;
            }
        }

        /// <summary>
        /// OK and cancel share FinalizingEditMode; the flag only decides whether Cancel is called
        /// before disposal.
        /// </summary>
        private void OkEdit(object obj)
        {
            FinalizingEditMode(false);
        }

        private void CancelEdit(object obj)
        {
            FinalizingEditMode(true);
        }

        private ICommand resetFamilyEditCommand;

        public ICommand ResetFamilyEditCommand
        {
            get { return resetFamilyEditCommand ?? (resetFamilyEditCommand = new RelayCommand(param => ResetFamilyEdit())); }
        }

        /// <summary>
        /// The overlay is closed only when Reset reports true; when none is open, wasReset stays
        /// true and the property is simply set to null again.
        /// </summary>
        private void ResetFamilyEdit()
        {
            bool wasReset = true;
            FamilyEditViewModel familyEditViewModel = FamilyEditViewModel;
            if (familyEditViewModel != null)
            {
                wasReset = familyEditViewModel.Reset();
            }

            if (wasReset)
            {
                this.FamilyEditViewModel = null;
            }
        }

        /// <summary>
        /// The edit view model is used for its RecalcDelayed scope before the null check and is
        /// disposed after it, so an edit must be open when OK or cancel runs.
        /// </summary>
        private void FinalizingEditMode(Boolean cancel)
        {
            var editViewModel = EditViewModel;
            using (editViewModel.RecalcDelayed())
            {
                if (editViewModel != null)
                {
                    // On the OK path the only call made on the edit view model is Dispose.
                    if (cancel)
                    {
                        editViewModel.Cancel();
                    }
                }

                editViewModel.Dispose();
                EditViewModel = null;
            }
        }

        private ICommand openParameterViewCommand;
        /// <summary>
        /// Backing field for IsUnlicensedProVersion, which LoadVariants recomputes on every load.
        /// </summary>
        private bool isUnlicensedProVersion;

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Binding")]
        public ICommand OpenParameterViewCommand => openParameterViewCommand ?? (openParameterViewCommand = new RelayCommand(OpenParameterView));

        /// <summary>
        /// This view model passes itself as the host, along with the selected variant;
        /// CloseParameterView clears the overlay again.
        /// </summary>
        private void OpenParameterView(object obj)
        {
            CalculationParameterViewModel = new CalculationParameterViewModel(this, SelectedVariantViewModel);
            // The group raise is needed because CalculationParameterViewModel is an auto-property
            // without its own notification; it also updates IsCalculationParameterViewOpen.
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        private ICommand openNewFileCommand;

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Binding")]
        public ICommand OpenNewFileCommand => openNewFileCommand ?? (openNewFileCommand = new RelayCommand(OpenNewFile));

        /// <summary>
        /// Forwards the command parameter unchanged to the main window's NewFileCommand.
        /// </summary>
        private void OpenNewFile(object obj)
        {
            ViewModelLocator.MainWindow.NewFileCommand.Execute(obj);
        }

        private ICommand openGraphicDetailViewCommand;

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Binding")]
        public ICommand OpenGraphicDetailViewCommand => openGraphicDetailViewCommand ?? (openGraphicDetailViewCommand = new RelayCommand(OpenGraphicDetailView, CanOpenDetailView));

        /// <summary>
        /// Detail graphics need a valid data structure and are never available in the light
        /// version.
        /// </summary>
        private bool CanOpenDetailView(object o)
        {
            return IsValidDataStructure && !IsLightVersion;
        }

        private void OpenGraphicDetailView(object obj)
        {
            bool? leadingPersonValue = null;
            // bool.TryParse ignores case and surrounding whitespace, so a parameter of "True"
            // gives true, while "abc" leaves the value null. ToString is called on the parameter,
            // so it must not be null.
            if (bool.TryParse(obj.ToString(), out bool parsedLeadingPersonValue))
            {
                leadingPersonValue = parsedLeadingPersonValue;
            }

            // A new detail view model replaces any open one; it is closed again by
            // CloseGraphicView or by a selection change.
            GraphicDetailViewModel = new GraphicDetailViewModel(this, SelectedVariantViewModel, leadingPersonValue);
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        /// <summary>
        /// Called after LoadVariants and by other code to re-read all grouped properties and the
        /// per-provision view state across every variant.
        /// </summary>
        public void RefreshViewProperties()
        {
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
            // For example, with two variants where only one provision in the second variant has
            // active income values, the result is true.
            IsIncomeValuesActive = VariantViewModels.Any(vvm => vvm.ProvisionViewModels.Any(pvm => pvm.IsIncomeValuesActive));
            foreach (VariantViewModel variantViewModel in VariantViewModels)
            {
                variantViewModel.ProvisionViewModels.ForEach(i => i.RefreshViewProperties());
            }
        }

        public void StartEditModeFamily(VariantViewModel variantViewModel)
        {
            Family family = variantViewModel.ProvisionVariant.Family;
            // Only the values of AvailablePartnerships are passed, copied into a new list at the
            // moment the family edit opens.
            var availablePartnerships = variantViewModel.AvailablePartnerships.Select(ap => ap.Value).ToList();
            FamilyEditViewModel = new FamilyEditViewModel(variantViewModel, family, availablePartnerships);
        }

        public void CloseParameterView()
        {
            CalculationParameterViewModel = null;
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        /// <summary>
        /// Also called at the start of every selection change, so a detail graphic never stays open
        /// for a variant that is no longer selected.
        /// </summary>
        public void CloseGraphicView()
        {
            GraphicDetailViewModel = null;
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        /// <summary>
        /// Re-reads only the five settings properties tagged GENERAL_SETTINGS, without touching the
        /// rest of the view.
        /// </summary>
        public void RefreshGeneralSettings()
        {
            RaisePropertyChangedForGroup(GENERAL_SETTINGS);
        }

        /// <summary>
        /// Returns without doing anything when no variant is selected, for example while
        /// LoadVariants clears EditViewModel before any variant exists.
        /// </summary>
        private void RefreshEditEditButtonViewProperties()
        {
            var provisionViewModels = SelectedVariantViewModel?.ProvisionViewModels;
            if (provisionViewModels == null)
            {
                return;
            }

            foreach (ProvisionViewModel provisionViewModel in provisionViewModels)
            {
                provisionViewModel.RefreshViewProperties();
            }
        }

        private string GetPersonDateOfBirthAndAge(bool leading)
        {
            // While the data structure is invalid an empty string is shown instead of a date and
            // an age.
            if (!IsValidDataStructure)
            {
                return string.Empty;
            }
            Person personLeading = SelectedVariantViewModel.ProvisionVariant.Family.PersonLeading;
            Person personSecond = SelectedVariantViewModel.ProvisionVariant.Family.PersonSecond;
            // A missing date of birth falls back to the analysis date, so the age is computed from
            // the same date on both sides; the second-person branch needs PersonSecond to be set.
            DateTime dateOfBirth = leading ? personLeading.DateOfBirth ?? SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis : 
                personSecond.DateOfBirth ?? SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis;
            // The age is taken at the analysis date of the variant, not at today's date.
            int age = ProvisionAnalysisCalculator.GetAge(SelectedVariantViewModel.ProvisionVariant.DateOfAnalysis, dateOfBirth);
            return string.Format(CultureInfo.CurrentCulture, Resources.DateOfBirthAge, dateOfBirth.ToShortDateString(), age);
        }

        /// <summary>
        /// The collection must exist before LoadVariants fills it.
        /// </summary>
        private void Initialize()
        {
            VariantViewModels = new ObservableCollection<VariantViewModel>();
            LoadVariants();
            // After this subscription, every repository load rebuilds the variants and the
            // selection from scratch.
            Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
        }

        private void RepositoryRepositoryLoaded(object sender, EventArgs e)
        {
            LoadVariants();
        }

        /// <summary>
        /// True after a load in the light version when at least one stored variant was not marked
        /// as a light variant.
        /// </summary>
        public bool IsUnlicensedProVersion
        {
            get { return this.isUnlicensedProVersion; }
            set
            {
                this.isUnlicensedProVersion = value;
                this.RaisePropertyChanged(nameof(IsUnlicensedProVersion));
            }
        }

        private void LoadVariants()
        {
            // The flag is reset first, so it reflects only the variants of this load.
            IsUnlicensedProVersion = false;
            // Any open detail edit is closed, because its variant objects are about to be
            // replaced.
            EditViewModel = null;
            this.VariantViewModels.Clear();
            foreach (var provisionVariant in Repository.Instance.ProvisionVariants.GetProvisionVariants())
            {
                // A light-version view that meets a full variant marks the load as an unlicensed
                // full version, but still loads that variant.
                if (this.IsLightVersion && !provisionVariant.IsLightVersion)
                {
                    IsUnlicensedProVersion = true;
                }

                // In a full-version view the flag is cleared on every variant; in a light view it
                // is left as stored. For example, a light variant loaded into a full view becomes
                // false.
                provisionVariant.IsLightVersion &= this.IsLightVersion;
                if (this.IsLightVersion)
                {
                    // Taxes are turned off for each variant in the light version, overwriting the
                    // stored setting.
                    provisionVariant.GeneralSettings.InclusiveTaxes = false;
                }

                // Custom pension conversion rates are read again for each variant and paired with
                // it in that variant's own calculator.
                var pensionConversionRates = CustomPensionConversionRatesSettingsHandler.Instance
                    .GetCustomPensionConversionRates();
                var calculator = new ProvisionAnalysisCalculationLogic(
                    new ProvisionVariantAndPensionConversionRates(provisionVariant, pensionConversionRates));
                // Variants stored without domicile data get new domicile data filled with default
                // values before a view model is built for them.
                if (provisionVariant.DomicileData == null)
                {
                    provisionVariant.DomicileData = Repository.Instance.ProvisionVariants.CreateDomicileData();
                    ExchangeAndDefaultValues.Instance.LoadDomicileDataDefaultValues(provisionVariant);
                }

                var vm = new VariantViewModel(this, provisionVariant, calculator);
                this.VariantViewModels.Add(vm);
            }

            // When the repository has no variants, a default one is built with a leading
            // provision, a new family, general and personal settings for this version, and default
            // values, and its analysis date is validated.
            if (!this.VariantViewModels.Any())
            {
                var provisionVariant = Repository.Instance.ProvisionVariants.CreateProvisionVariant();
                provisionVariant.IsLightVersion = this.IsLightVersion;
                provisionVariant.ProvisionLeading.IsLeading = true;
                provisionVariant.Family = Repository.Instance.FamilyHelper.CreateFamily();
                provisionVariant.GeneralSettings = ProvisionSettingsHelper.CreateProvisionGeneralSettings(this.IsLightVersion);
                provisionVariant.ProvisionLeading.PersonalSettings = ProvisionSettingsHelper.CreateProvisionPersonalSettings();
                ExchangeAndDefaultValues.Instance.LoadDefaultValues(provisionVariant);
                BusinessRules.ValidateDateOfAnalysis(provisionVariant);
                // The default variant is added to the repository, so later repository reads
                // include it.
                Repository.Instance.ProvisionVariants.AddProvisionVaraiant(provisionVariant);
                var pensionConversionRates = CustomPensionConversionRatesSettingsHandler.Instance
                    .GetCustomPensionConversionRates();
                var calculator = new ProvisionAnalysisCalculationLogic(
                    new ProvisionVariantAndPensionConversionRates(provisionVariant, pensionConversionRates));

                var vm = new VariantViewModel(this, provisionVariant, calculator);
                this.VariantViewModels.Add(vm);
            }

            // Selecting the first variant subscribes to its result and builds its plots; the view
            // properties are refreshed afterwards for the whole set.
            this.SelectedVariantViewModel = this.VariantViewModels.FirstOrDefault();
            RefreshViewProperties();
        }

        /// <summary>
        /// AddValueChanged attaches the handler to this particular variant instance; the selection
        /// setter removes it again, so only the selected variant's result changes trigger a plot
        /// rebuild.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "View is responsible to dispose all variantViewModels, when closing the view. ")]
        private void SubscribeEvents(VariantViewModel variantViewModel)
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(variantViewModel, SelectedVarinatResultChanged);
        }

        private void UnsubscribeEvents(VariantViewModel variantViewModel)
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(variantViewModel, SelectedVarinatResultChanged);
        }

        /// <summary>
        /// Runs each time the Result dependency property of the selected variant changes value.
        /// </summary>
        private void SelectedVarinatResultChanged(object sender, EventArgs eventArgs)
        {
            RefreshGraphics();
        }

        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Recommendation of resharper (naming follows provided plotmodel name).")]
        private void RefreshGraphics()
        {
            // Both plots are cleared first, so when there is no result the view shows no summary
            // graphics at all.
            ProvisionVariant provisionVariant = SelectedVariantViewModel.ProvisionVariant;
            ProvisionVariantResult provisionVariantResult = SelectedVariantViewModel.Result;
            SummaryGraphicsLeading = null;
            SummaryGraphicsSecond = null;

            if (provisionVariantResult != null)
            {
                // The language for the plots follows the current UI culture of the calling thread.
                var language = TaxCalculation.Logic.Common.LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);

                Graphic overviewCompareGraphicPlan = ProvisionAnalysisGraphics.CreateComparePlot(provisionVariant, provisionVariantResult, true, language, ColorPalette.DefaultColorPalette, StylePalette.DefaultStylePalette);
                SummaryGraphicsLeading = overviewCompareGraphicPlan.PlotModel;
                // The second plot is built with false in place of true and only when the family
                // partnership requires a second person.
                if (ProvisionAnalysisCalculator.IsSecondPersonRequired(provisionVariant.Family.Partnership))
                {
                    Graphic overviewCompareGraphicPlanPartner = ProvisionAnalysisGraphics.CreateComparePlot(provisionVariant, provisionVariantResult, false, language, ColorPalette.DefaultColorPalette, StylePalette.DefaultStylePalette);
                    SummaryGraphicsSecond = overviewCompareGraphicPlanPartner.PlotModel;
                }
            }

            // Expansion runs even when no plots were built, because it depends on data validity
            // and not on the result.
            ExpandGraphics();
        }

        /// <summary>
        /// Graphics are expanded automatically at most once for each stretch of valid data and are
        /// never collapsed here. For example, after a selection with valid data both are expanded;
        /// if a later result change leaves the data valid, nothing changes; if the data becomes
        /// invalid and then valid again, both are expanded again.
        /// </summary>
        private void ExpandGraphics()
        {
            LocalizableString validDataStructureInfo;
            bool validDataStructure = ProvisionAnalysisCalculator.IsValidDataStructure(SelectedVariantViewModel.ProvisionVariant, out validDataStructureInfo);
            // Validity is checked again here, with its message discarded, so that the expanded
            // state matches the current data.
            if (validDataStructure && !graphicsHaveBeenExpanded)
            {
                IsOverviewGraphicOfLeadingExpanded = true;
                IsOverviewGraphicOfSecondExpanded = true;
                graphicsHaveBeenExpanded = true;
            }

            // Clearing the flag while the data is invalid lets the next valid result expand the
            // graphics again.
            if (!validDataStructure && graphicsHaveBeenExpanded)
            {
                graphicsHaveBeenExpanded = false;
            }
        }
    }
}
