/*
 * Holds the input and result data for one person, leading or second, inside a provision variant.
 * Person data (gender, date of birth, first name) is read and written on the variant's family
 * members. Each provision value comes as a pair: a computed value taken from this person's
 * ProvisionResult, and an overridden value stored on the Provision business object. Edit and
 * cancel commands hand control to MainContainerViewModel, which opens or clears the editor for the
 * matching section. The constructor subscribes to the variant's Result dependency property, and
 * Dispose must be called to remove that subscription.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    ///     View model for entering data on provision information.
    /// </summary>
    public class ProvisionViewModel : CalculatableBaseViewModel, IDisposable
    {
        #region private -

        /// <summary>
        /// These names are used both in PropertyChangedGroup attributes and in
        /// RaisePropertyChangedForGroup calls. RESULT_GROUP tags values read from Result, and
        /// PROVISION_GROUP tags values read from Provision. A property tagged with both is raised
        /// by either group refresh.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        private const string PROVISION_GROUP = "ProvisionDetails";
        /// <summary>
        /// Each command field is created on the first read of its property and then reused. Every
        /// later read, including re-binding, gets the same RelayCommand instance.
        /// </summary>
        private ICommand openBvgEditCommand;
        private ICommand openEarnedIncomeEditCommand;
        private ICommand openFirstPillarEditCommand;
        private ICommand cancelFirstPillarCommand;
        private ICommand openThirdPillarEditCommand;
        private ICommand cancelThirdPillarCommand;
        private ICommand openUvgzEditCommand;
        private ICommand cancelUvgzCommand;
        private ICommand openAssetEditCommand;
        private ICommand cancelAssetCommand;
        /// <summary>
        /// These localizers stay in fields because they are needed after construction. The
        /// employment type list is queried again in the SelectedEmploymentType getter, and the OASI
        /// localizer builds the Automatic entry in VariantResultsChanged.
        /// </summary>
        private readonly EmploymentTypeLocalizer employmentTypeLocalizer = new EmploymentTypeLocalizer();
        private readonly OasiCalculationMethodTypeLocalizer oasiCalculationMethodTypeLocalizer = new OasiCalculationMethodTypeLocalizer();


        #endregion

        #region public -

        /// <summary>
        /// Filled once in Initialize with every localized gender. Unlike the other option lists, it
        /// is never changed afterwards.
        /// </summary>
        public List<EnumLocalized<GenderType>> AvailableGenders { get; } = new List<EnumLocalized<GenderType>>();
        /// <summary>
        /// Initialize fills this without the Unknown entry. The SelectedEmploymentType getter adds
        /// Unknown back only while the result reports Unknown, and removes it otherwise.
        /// </summary>
        public Collection<EnumLocalized<EmploymentType>> AvailableEmploymentTypes { get; } = new Collection<EnumLocalized<EmploymentType>>();

        /// <summary>
        /// Initialize fills this without Automatic. VariantResultsChanged removes Automatic and may
        /// add it back, so the collection is observable and bound lists see those changes.
        /// </summary>
        public ObservableCollection<EnumLocalized<ProvisionOasiCalculationMethodType>> AvailableOasiCalculationMethodTypes { get; } =
            new ObservableCollection<EnumLocalized<ProvisionOasiCalculationMethodType>>();

        /// <summary>
        /// Command for opening the view to edit the BVG provision values.
        /// </summary>
        public ICommand OpenBvgEditCommand { get { return openBvgEditCommand ?? (openBvgEditCommand = new RelayCommand(OpenBvgEditView, (o) => IsScenarioValid)); } }

        /// <summary>
        /// Command for opening the view to edit the earned income provision values.
        /// </summary>
        public ICommand OpenEarnedIncomeEditCommand { get { return openEarnedIncomeEditCommand ?? (openEarnedIncomeEditCommand = new RelayCommand(OpenEditEarnedIncomeView, (o) => IsScenarioValid)); } }

        /// <summary>
        /// Execute handler for OpenEarnedIncomeEditCommand. It passes the owning variant and
        /// IsLeading so the main container opens the earned income editor for this person. The
        /// command parameter is ignored.
        /// </summary>
        private void OpenEditEarnedIncomeView(object obj)
        {
            MainProvisionViewModel.StartEditModeEarnedIncome(VariantViewModel, IsLeading);
        }

        /// <summary>
        /// Command for opening the view to edit the first pillar provision values.
        /// </summary>
        public ICommand OpenFirstPillarEditCommand { get { return openFirstPillarEditCommand ?? (openFirstPillarEditCommand = new RelayCommand(OpenEditFirstPillarView, (o) => IsScenarioValid)); } }

        /// <summary>
        /// Command for cancelling the editing of the first pillar values.
        /// </summary>
        public ICommand CancelFirstPillarCommand { get { return cancelFirstPillarCommand ?? (cancelFirstPillarCommand = new RelayCommand(CancelEditFirstPillarView, null)); } }

        /// <summary>
        /// The cancel commands are built with a null can-execute predicate. Each cancel handler
        /// clears MainProvisionViewModel.EditViewModel, which closes whichever editor is currently
        /// set there.
        /// </summary>
        private void CancelEditFirstPillarView(object obj)
        {
            MainProvisionViewModel.EditViewModel = null;
        }

        /// <summary>
        /// Opens the first pillar editor for this person. OpenFirstPillarEditCommand only allows it
        /// while IsScenarioValid is true.
        /// </summary>
        private void OpenEditFirstPillarView(object obj)
        {
            MainProvisionViewModel.StartEditModeFirstPillar(VariantViewModel, IsLeading);
        }


        /// <summary>
        /// Unlike BVG, earned income and first pillar, which only need IsScenarioValid, the third
        /// pillar editor is also blocked when the variant is the light version.
        /// </summary>
        public ICommand OpenThirdPillarEditCommand
        {
            get { return openThirdPillarEditCommand ?? (openThirdPillarEditCommand = new RelayCommand(OpenEditThirdPillarView, (o) => IsScenarioValid && !VariantViewModel.IsLightVersion)); }
        }

        /// <summary>
        /// Same handler shape as the other cancel commands: it has no can-execute predicate and
        /// clears the main container's edit view model.
        /// </summary>
        public ICommand CancelThirdPillarCommand { get { return cancelThirdPillarCommand ?? (cancelThirdPillarCommand = new RelayCommand(CancelEditThirdPillarView, null)); } }

        /// <summary>
        /// Opens the third pillar editor for this person through the main container.
        /// </summary>
        private void OpenEditThirdPillarView(object obj)
        {
            MainProvisionViewModel.StartEditModeThirdPillar(VariantViewModel, IsLeading);
        }

        /// <summary>
        /// Clearing EditViewModel to null is the only action here. No values are reverted by this
        /// handler.
        /// </summary>
        private void CancelEditThirdPillarView(object obj)
        {
            MainProvisionViewModel.EditViewModel = null;
        }

        /// <summary>
        /// Accident insurance editing needs three things: earned income details on this Provision,
        /// a calculated scenario, and a non-light variant. UvgzEditToolTip checks the first two of
        /// these, in reverse order.
        /// </summary>
        public ICommand OpenUvgzEditCommand { get { return openUvgzEditCommand ?? (openUvgzEditCommand = new RelayCommand(OpenEditUvgzView, (o) => HasEarnedIncomeDetails && IsScenarioValid && !VariantViewModel.IsLightVersion)); } }
        public ICommand CancelUvgzCommand { get { return cancelUvgzCommand ?? (cancelUvgzCommand = new RelayCommand(CancelEditUvgzView, null)); } }

        /// <summary>
        /// Cancels the accident insurance editor by clearing the main container's EditViewModel.
        /// </summary>
        private void CancelEditUvgzView(object obj)
        {
            MainProvisionViewModel.EditViewModel = null;
        }

        /// <summary>
        /// Calls StartEditModeAccidentInsuracne with this person's variant and leading flag.
        /// </summary>
        private void OpenEditUvgzView(object obj)
        {
            MainProvisionViewModel.StartEditModeAccidentInsuracne(VariantViewModel, IsLeading);
        }

        /// <summary>
        /// Asset editing follows the same rule as the third pillar: it needs a valid scenario and a
        /// variant that is not the light version.
        /// </summary>
        public ICommand OpenAssetEditCommand { get { return openAssetEditCommand ?? (openAssetEditCommand = new RelayCommand(OpenEditAssetView, (o) => IsScenarioValid && !VariantViewModel.IsLightVersion)); } }

        public ICommand CancelAssetCommand { get { return cancelAssetCommand ?? (cancelAssetCommand = new RelayCommand(CancelEditAssetView, null)); } }

        /// <summary>
        /// Opens the asset editor for this person through the main container.
        /// </summary>
        private void OpenEditAssetView(object obj)
        {
            MainProvisionViewModel.StartEditModeAssets(VariantViewModel, IsLeading);
        }

        /// <summary>
        /// Cancels the asset editor by setting EditViewModel to null.
        /// </summary>
        private void CancelEditAssetView(object obj)
        {
            MainProvisionViewModel.EditViewModel = null;
        }

        /// <summary>
        /// Only the BVG open handler runs the edit-mode start inside a RecalcDelayed using block.
        /// The scope is disposed as soon as StartEditModeBvg returns.
        /// </summary>
        private void OpenBvgEditView(object obj)
        {
            using (RecalcDelayed())
            {
                MainProvisionViewModel.StartEditModeBvg(VariantViewModel, IsLeading);
            }
        }

        /// <summary>
        /// Gets the is leading.
        /// </summary>
        /// <value>
        /// The is leading.
        /// </value>
        public bool IsLeading { get; }

        /// <summary>
        /// Gets or sets a provision.
        /// </summary>
        /// <value>
        /// The provision.
        /// </value>
        public LorroTia.SelneRel.BusinessObjects.Provision.Provision Provision { get; set; }

        /// <summary>
        /// Gets the main provision view model.
        /// </summary>
        /// <value>
        /// The main provision view model.
        /// </value>
        public MainContainerViewModel MainProvisionViewModel { get; }

        /// <summary>
        /// Gets or sets the scenario view model.
        /// </summary>
        /// <value>
        /// The scenario view model.
        /// </value>
        public VariantViewModel VariantViewModel { get; protected set; }

        /// <summary>
        /// The dependency property of the result.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<ProvisionViewModel>.GetPropertyName(p => p.Result), typeof(ProvisionResult),
                typeof(ProvisionViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Gets a value indicating whether this instance is scenario valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is scenario valid; otherwise, <c>false</c>.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsScenarioValid
        {
            // A scenario counts as valid once the variant has a calculation result. A null
            // VariantViewModel or a null Result both yield false. This gates every edit command
            // and every edit tooltip.
            get { return VariantViewModel?.Result != null; }
        }

        /// <summary>
        /// Gets the earned income edit tool tip.
        /// </summary>
        /// <value>
        /// The earned income edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string EarnedIncomeEditToolTip
        {
            // The tooltip text explains why the matching edit command is disabled. It returns null
            // while editing is allowed, so no tooltip is shown then.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the first pillar edit tool tip.
        /// </summary>
        /// <value>
        /// The first pillar edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string FirstPillarEditToolTip
        {
            // Mirrors the can-execute rule of OpenFirstPillarEditCommand: the message appears only
            // when the scenario has no result.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the UVGZ output values edit tool tip.
        /// </summary>
        /// <value>
        /// The UVGZ output values edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string UvgzEditToolTip
        {
            // The checks run in a fixed order, so missing mandatory values take precedence. For
            // example, with no variant result and no earned income details, the mandatory-values
            // message is returned, not the earned-income one.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }
                // Reached only when the scenario is valid. Earned income details are the extra
                // precondition of OpenUvgzEditCommand.
                if (!HasEarnedIncomeDetails)
                {
                    return Resources.TooltipEarnedIncomeDetailsMissing;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the bvg edit tool tip.
        /// </summary>
        /// <value>
        /// The bvg edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string BvgEditToolTip
        {
            // The BVG tooltip depends only on IsScenarioValid, matching the BVG command's
            // can-execute predicate.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the third pillar edit tool tip.
        /// </summary>
        /// <value>
        /// The third pillar edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string ThirdPillarEditToolTip
        {
            // Only the scenario check is applied here. The light-version condition of the third
            // pillar command does not change this text.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the asset edit tool tip.
        /// </summary>
        /// <value>
        /// The asset edit tool tip.
        /// </value>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string AssetEditToolTip
        {
            // Same check as the third pillar tooltip. Only a missing result produces a message.
            get
            {
                if (!IsScenarioValid)
                {
                    return Resources.TooltipMandatoryValuesMissing;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the relevant person.
        /// </summary>
        /// <value>
        /// The relevant person.
        /// </value>
        public Person Person
        {
            // Picks the family member that this view model edits. Every person property, and the
            // date-of-birth validation, goes through this getter, so a second-person instance
            // reads and writes PersonSecond.
            get
            {
                if (!IsLeading)
                {
                    return VariantViewModel.ProvisionVariant.Family.PersonSecond;
                }
                return VariantViewModel.ProvisionVariant.Family.PersonLeading;
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected gender type.
        /// </summary>
        /// <value>
        /// The type of the selected gender type.
        /// </value>
        public GenderType? SelectedGenderType
        {
            get { return Person.Gender; }
            // The setter first writes the gender to Person. It then revalidates the variant's
            // values affected by retirement dates and by the regular retirement date, and only
            // then raises the change, so bindings read the revalidated state. Finally it notifies
            // the variant. All of this runs inside one RecalcDelayed scope.
            set
            {
                using (RecalcDelayed())
                {
                    Person.Gender = value;
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);
                    BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(() => SelectedGenderType);
                    // The variant is notified only after this instance has raised its own change,
                    // passing itself so the variant knows which person changed.
                    VariantViewModel.PersonViewModelOnGenderChanged(this);
                }
            }
        }

        /// <summary>
        /// Gets the [] the specified column name.
        /// </summary>
        /// <value>
        /// The [].
        /// </value>
        /// <param name="columnName">Name of the column.</param>
        /// <returns></returns>
        public override string this[string columnName]
        {
            get
            {

                // Error lookup by property name, where a non-null string is the error text. A null
                // gender yields the mandatory message. The date-of-birth check is delegated to
                // ProvisionAnalysisCalculator, and its LocalizableString is resolved through
                // LanguageHelper.
                if (columnName == PropertyHelper<ProvisionViewModel>.GetPropertyName(x => x.SelectedGenderType))
                {
                    // When a gender is set, execution falls through the date-of-birth test, which
                    // cannot match this column name, and ends at base[columnName].
                    if (SelectedGenderType == null) return Resources.ErrorGenderMandatory;
                }
                // IsValidDateOfBirth receives the whole variant as well as the person, so the
                // result can depend on variant data. The out message is only used when validation
                // fails.
                if (columnName == PropertyHelper<ProvisionViewModel>.GetPropertyName(x => x.DateOfBirth) && !ProvisionAnalysisCalculator.IsValidDateOfBirth(VariantViewModel.ProvisionVariant, Person, out LocalizableString msg))
                {
                    return LanguageHelper.GetText(msg);
                }
                // All other property names, and valid gender or date values, are answered by the
                // base class.
                return base[columnName];
            }
        }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>
        /// The date of birth.
        /// </value>
        public DateTime? DateOfBirth
        {
            // Reads through Person, so it follows whichever family member IsLeading selects.
            get { return Person.DateOfBirth; }
            set
            {
                using (RecalcDelayed())
                {
                    // Any time of day is dropped before storing. For example, 1980-05-12 14:30
                    // becomes 1980-05-12 00:00, and null stays null.
                    Person.DateOfBirth = value?.Date;
                    // As in the gender setter, values that depend on retirement dates are
                    // revalidated right after the change and before the notification.
                    BusinessRules.ValidateValuesAffectedByRetirementDates(VariantViewModel.ProvisionVariant);
                    BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(() => DateOfBirth);
                    // The variant refreshes its own view properties here, where the gender setter
                    // calls PersonViewModelOnGenderChanged instead.
                    VariantViewModel.UpdateViewProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>
        /// The first name.
        /// </value>
        public string FirstName
        {
            // An empty or whitespace name is displayed as a localized placeholder chosen by
            // IsLeading. For example, "  " on the second person shows Resources.PersonSecondName.
            get
            {
                if (!string.IsNullOrWhiteSpace(Person.FirstName))
                {
                    return Person.FirstName;
                }

                if (!IsLeading)
                {
                    return Resources.PersonSecondName;
                }

                return Resources.PersonLeadingName;
            }
            set
            {
                using (RecalcDelayed())
                {
                    // The raw value is stored unchanged. A blank name therefore stays blank in
                    // Person while the getter keeps showing the placeholder.
                    Person.FirstName = value;
                    RaisePropertyChanged(() => FirstName);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has second person.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has second person; otherwise, <c>false</c>.
        /// </value>
        public bool HasSecondPerson => VariantViewModel.HasSecondPerson;

        /// <summary>
        /// The Has...Details flags are true when the corresponding detail object exists on
        /// Provision. They carry both group tags, so they are re-read on a result refresh as well
        /// as on a provision refresh.
        /// </summary>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasEarnedIncomeDetails
        {
            // Also used as a precondition by OpenUvgzEditCommand and UvgzEditToolTip.
            get { return (Provision.EarnedIncomeDetails != null); }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasFirstPillarDetails
        {
            get { return (Provision.FirstPillarDetails != null); }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasAccidentInsuranceDetails
        {
            get { return (Provision.AccidentInsuranceDetails != null); }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasThirdPillarDetails
        {
            get { return (Provision.ThirdPillarDetails != null); }
        }

        /// <summary>
        /// True either when third pillar details exist or when the variant is the light version.
        /// </summary>
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasThirdPillarDetailsOrLightVersion
        {
            get { return (Provision.ThirdPillarDetails != null) || VariantViewModel.IsLightVersion; }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasAssetDetails
        {
            get { return (Provision.AssetsDetail != null); }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasAssetDetailsOrLightVersion
        {
            // Same rule as the third pillar flag: the light version counts as having asset
            // details.
            get { return (Provision.AssetsDetail != null || VariantViewModel.IsLightVersion); }
        }

        #region EarnedIncome

        /// <summary>
        /// The computed total comes from this person's earned income result and is null while no
        /// Result is assigned. This value is refreshed by RESULT_GROUP, while the matching
        /// Overridden property is refreshed by PROVISION_GROUP.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? GrossIncomeTotal
        {
            get { return Result?.EarnedIncomeTotalResult.GrossIncomeTotal; }
        }

        /// <summary>
        /// The overridden value lives on the Provision object. The setter writes it inside
        /// RecalcDelayed, and every ...Overridden setter below follows this same shape.
        /// </summary>
        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? GrossIncomeTotalOverridden
        {
            get
            {
                return Provision.GrossIncomeTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.GrossIncomeTotal = value;
                    RaisePropertyChanged(() => GrossIncomeTotalOverridden);
                }

            }
        }

        /// <summary>
        /// The override flag depends only on whether earned income details exist on the Provision,
        /// not on whether GrossIncomeTotal holds a value.
        /// </summary>
        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsGrossIncomeTotalOverridden
        {
            get { return (Provision.EarnedIncomeDetails != null); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public EmploymentType? SelectedEmploymentType
        {
            // Reading this property also keeps AvailableEmploymentTypes in step. For example, when
            // the result reports Unknown, the Unknown entry is added once; when it reports
            // Employed, or Result is null, any Unknown entry is removed.
            get
            {
                // Single requires exactly one Unknown entry in the localized list. This reused
                // instance is the one added to AvailableEmploymentTypes.
                var tmpEt = employmentTypeLocalizer.GetLocalizedEnumList().Single(et => et.Value == EmploymentType.Unknown);
                if (Result?.EarnedIncomeTotalResult.EmploymentType == EmploymentType.Unknown)
                {
                    // The Any check prevents a second Unknown entry when the getter runs
                    // repeatedly.
                    if (!AvailableEmploymentTypes.Any(et => et.Value == EmploymentType.Unknown))
                    {
                        AvailableEmploymentTypes.Add(tmpEt);
                    }
                }
                else if(AvailableEmploymentTypes.Any(et => et.Value == EmploymentType.Unknown))
                {
                    AvailableEmploymentTypes.Remove(AvailableEmploymentTypes.First(et => et.Value == EmploymentType.Unknown));
                }

                // Returns the computed employment type, or null when no Result is assigned.
                return Result?.EarnedIncomeTotalResult.EmploymentType;
            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public EmploymentType? SelectedEmploymentTypeOverridden
        {
            get
            {
                // The user-chosen employment type is stored on Provision, separate from the
                // computed one shown by SelectedEmploymentType.
                return Provision.EmploymentType;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.EmploymentType = value;
                    RaisePropertyChanged(() => SelectedEmploymentTypeOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsSelectedEmploymentTypeOverridden
        {
            // As with the gross income flag, this depends only on earned income details being
            // present.
            get { return (Provision.EarnedIncomeDetails != null); }
        }

        #endregion EarnedIncome

        #region OasiIncome

        [PropertyChangedGroup(RESULT_GROUP)]
        public ProvisionOasiCalculationMethodType SelectedCalculationMethodType
        {
            get
            {
                // Reads only this person's method type, but the setter can change both persons'
                // method types.
                return Provision.OasiCalculationMethodType;
            }
            set
            {
                using (RecalcDelayed())
                {
                    // The write happens inside RecalcDelayed so that both persons' method types
                    // are updated within one scope.
                    SelectedOasiCalculationMethodTypeChanged(value, IsLeading);
                }
            }
        }

        /// <summary>
        /// CommonLogic.GetOasiCalculationMethods derives the method types for both persons from the
        /// chosen value and the person who chose it. The leading type is always written. The second
        /// type is written only when a second person is required, and then its value must be
        /// present because .Value is read.
        /// </summary>
        private void SelectedOasiCalculationMethodTypeChanged(ProvisionOasiCalculationMethodType value, bool forLeading)
        {
            var co = VariantViewModel.ProvisionVariant;
            var result = CommonLogic.GetOasiCalculationMethods(co, value, forLeading);
            co.ProvisionLeading.OasiCalculationMethodType = result.leadingType;
            if (IsSecondPersonRequired)
            {
                co.ProvisionSecond.OasiCalculationMethodType = result.secondType.Value;
            }
            // Raising RESULT_GROUP refreshes SelectedCalculationMethodType and
            // IsIncomeValuesActive on this instance.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }


        /// <summary>
        /// The OASI income values come from this person's first pillar result and are null while no
        /// Result is assigned.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OasiIncomeBeforeMarriage
        {
            get { return Result?.FirstPillarTotalResult.OasiIncomeBeforeMarriage; }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? OasiIncomeBeforeMarriageOverridden
        {
            get
            {
                // The user value stored on the Provision, set through the setter below inside
                // RecalcDelayed.
                return Provision.OasiIncomeBeforeMarriage;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.OasiIncomeBeforeMarriage = value;
                    RaisePropertyChanged(() => OasiIncomeBeforeMarriageOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsOasiIncomeBeforeMarriageOverridden
        {
            // The three OASI override flags all depend on first pillar details being present on
            // the Provision.
            get { return (Provision.FirstPillarDetails != null); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OasiIncomeDuringMarriage
        {
            // The computed during-marriage income, also raised individually by RefreshPersondata.
            get { return Result?.FirstPillarTotalResult.OasiIncomeDuringMarriage; }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? OasiIncomeDuringMarriageOverridden
        {
            get
            {
                // The overridden during-marriage value, also refreshed by RefreshPersondata.
                return Provision.OasiIncomeDuringMarriage;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.OasiIncomeDuringMarriage = value;
                    RaisePropertyChanged(() => OasiIncomeDuringMarriageOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsOasiIncomeDuringMarriageOverridden
        {
            get { return (Provision.FirstPillarDetails != null); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OasiIncomeUntilRetirement
        {
            // The computed income up to retirement, taken from the first pillar total result.
            get { return Result?.FirstPillarTotalResult.OasiIncomeUntilRetirement; }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? OasiIncomeUntilRetirementOverridden
        {
            get
            {
                // The stored override of income until retirement.
                return Provision.OasiIncomeUntilRetirement;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.OasiIncomeUntilRetirement = value;
                    RaisePropertyChanged(() => OasiIncomeUntilRetirementOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsOasiIncomeUntilRetirementOverridden
        {
            // Same flag rule as the other OASI values.
            get { return (Provision.FirstPillarDetails != null); }
        }
        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsSecondPersonRequired
        {
            // Decided by the calculator from the family's partnership type alone.
            get { return ProvisionAnalysisCalculator.IsSecondPersonRequired(VariantViewModel.ProvisionVariant.Family.Partnership); }
        }
        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsPartnershipRelevant
        {
            // A partnership is relevant when a second person is required and the partnership type
            // is not Widowed. For example, a widowed partnership that requires a second person
            // yields false.
            get { return IsSecondPersonRequired && VariantViewModel.ProvisionVariant.Family.Partnership != PartnershipType.Widowed; }
        }
        [PropertyChangedGroup(PROVISION_GROUP)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool HasLobDetails => Provision.LobDetails != null;

        /// <summary>
        /// Unlike the other computed values, the accident insurance totals fall back to 0 instead
        /// of null. For example, with no Result the UI shows 0.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AccidentInsuranceInsuredSalaryTotal { get { return Result?.AccidentInsuranceTotalResult.AccidentInsuranceInsuredSalaryTotal ?? 0; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AccidentInsuranceSupplementaryInsuredSalaryTotal => Result?.AccidentInsuranceTotalResult.AccidentInsuranceSupplementaryInsuredSalaryTotal ?? 0;


        /// <summary>
        /// Reads LobGrossIncome from the Lob total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InsuredSalaryAge => Result?.LobTotalResult.LobGrossIncome;

        /// <summary>
        /// The Lob computed totals are null until a Result is assigned.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? LobExistingCapitalTotal { get { return Result?.LobTotalResult.LobExistingCapitalTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? LobExistingCapitalTotalOverridden
        {
            get
            {
                // Stored on Provision and written by the setter inside RecalcDelayed.
                return Provision.LobExistingCapitalTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.LobExistingCapitalTotal = value;
                    RaisePropertyChanged(() => LobExistingCapitalTotalOverridden);
                }
            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsLobExistingCapitalTotalOverridden => (Provision.LobDetails != null);

        /// <summary>
        /// The computed retirement capital, taken from the Lob total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? LobRetirementCapitalTotal { get { return Result?.LobTotalResult.LobRetirementCapitalTotal; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? LobRetirementPensionTotal
        {
            // The retirement pension has a computed value only. No Overridden property exists for
            // it.
            get { return Result?.LobTotalResult.LobRetirementPensionTotal; }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? LobRetirementCapitalTotalOverridden
        {
            get
            {
                // The retirement capital override stored on the Provision.
                return Provision.LobRetirementCapitalTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.LobRetirementCapitalTotal = value;
                    RaisePropertyChanged(() => LobRetirementCapitalTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsLobRetirementCapitalTotalOverridden
        {
            // Depends on Lob details, like the other Lob override flags.
            get { return (Provision.LobDetails != null); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? LobSurvivorsPensionIllnessTotal { get { return Result?.LobTotalResult.LobSurvivorsPensionIllnessTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? LobSurvivorsPensionIllnessTotalOverridden
        {
            get
            {
                // The user override of the survivors pension, stored on Provision.
                return Provision.LobSurvivorsPensionIllnessTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.LobSurvivorsPensionIllnessTotal = value;
                    RaisePropertyChanged(() => LobSurvivorsPensionIllnessTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsLobSurvivorsPensionIllnessTotalOverridden
        {
            // Same Lob details rule.
            get { return (Provision.LobDetails != null); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? LobDisabilityPensionIllnessTotal { get { return Result?.LobTotalResult.LobDisabilityPensionIllnessTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? LobDisabilityPensionIllnessTotalOverridden
        {
            get
            {
                // The stored override of the disability pension.
                return Provision.LobDisabilityPensionIllnessTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.LobDisabilityPensionIllnessTotal = value;
                    RaisePropertyChanged(() => LobDisabilityPensionIllnessTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsLobDisabilityPensionIllnessTotalOverridden
        {
            // Same Lob details rule.
            get { return (Provision.LobDetails != null); }
        }

        #endregion OasiIncome

        #region ThirdPillar

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ThirdPillarAnnualPremiumTotal { get { return Result?.ThirdPillarTotalResult.ThirdPillarAnnualPremiumTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? ThirdPillarAnnualPremiumTotalOverridden
        {
            get
            {
                // The premium override, stored on Provision.
                return Provision.ThirdPillarAnnualPremiumTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.ThirdPillarAnnualPremiumTotal = value;
                    RaisePropertyChanged(() => ThirdPillarAnnualPremiumTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsThirdPillarAnnualPremiumTotalOverridden
        {
            // True whenever third pillar details exist on the Provision.
            get { return (Provision.ThirdPillarDetails != null); }
        }

        /// <summary>
        /// The computed existing capital, taken from the third pillar total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ThirdPillarExistingCapitalTotal { get { return Result?.ThirdPillarTotalResult.ThirdPillarExistingCapitalTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? ThirdPillarExistingCapitalTotalOverridden
        {
            get
            {
                // The existing capital override.
                return Provision.ThirdPillarExistingCapitalTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.ThirdPillarExistingCapitalTotal = value;
                    RaisePropertyChanged(() => ThirdPillarExistingCapitalTotalOverridden);
                }
            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsThirdPillarExistingCapitalTotalOverridden
        {
            get { return (Provision.ThirdPillarDetails != null); }
        }

        /// <summary>
        /// The computed retirement capital, taken from the third pillar total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ThirdPillarRetirementCapitalTotal { get { return Result?.ThirdPillarTotalResult.ThirdPillarRetirementCapitalTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? ThirdPillarRetirementCapitalTotalOverridden
        {
            get
            {
                // The retirement capital override.
                return Provision.ThirdPillarRetirementCapitalTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.ThirdPillarRetirementCapitalTotal = value;
                    RaisePropertyChanged(() => ThirdPillarRetirementCapitalTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsThirdPillarRetirementCapitalTotalOverridden
        {
            get { return (Provision.ThirdPillarDetails != null); }
        }

        /// <summary>
        /// The computed disability pension, taken from the third pillar total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ThirdPillarDisabilityPensionTotal { get { return Result?.ThirdPillarTotalResult.ThirdPillarDisabilityPensionTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? ThirdPillarDisabilityPensionTotalOverriden
        {
            get
            {
                // The disability pension override, kept on Provision.
                return Provision.ThirdPillarDisabilityPensionTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.ThirdPillarDisabilityPensionTotal = value;
                    RaisePropertyChanged(() => ThirdPillarDisabilityPensionTotalOverriden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsThirdPillarDisabilityPensionTotalOverriden
        {
            get { return (Provision.ThirdPillarDetails != null); }
        }

        /// <summary>
        /// The computed death capital, taken from the third pillar total result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ThirdPillarDeathCapitalTotal { get { return Result?.ThirdPillarTotalResult.ThirdPillarDeathCapitalTotal; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? ThirdPillarDeathCapitalTotalOverridden
        {
            get
            {
                // The death capital override.
                return Provision.ThirdPillarDeathCapitalTotal;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.ThirdPillarDeathCapitalTotal = value;
                    RaisePropertyChanged(() => ThirdPillarDeathCapitalTotalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsThirdPillarDeathCapitalTotalOverridden
        {
            // Same third pillar details rule.
            get { return (Provision.ThirdPillarDetails != null); }
        }

        #endregion ThirdPillar

        #region Asset

        /// <summary>
        /// The asset computed values come from the asset total result, and their override flags
        /// depend on AssetsDetail.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AssetRetirementCapital { get { return Result?.AssetTotalResult.AssetRetirementCapital; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? AssetRetirementCapitalOverridden
        {
            get
            {
                // The asset retirement capital override.
                return Provision.AssetRetirementCapital;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.AssetRetirementCapital = value;
                    RaisePropertyChanged(() => AssetRetirementCapitalOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsAssetRetirementCapitalOverridden
        {
            // True when AssetsDetail exists.
            get { return (Provision.AssetsDetail != null); }
        }

        /// <summary>
        /// The computed asset pension.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AssetRetirementPension { get { return Result?.AssetTotalResult.AssetRetirementPension; } }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public decimal? AssetRetirementPensionOverridden
        {
            get
            {
                // The asset pension override.
                return Provision.AssetRetirementPension;
            }
            set
            {
                using (RecalcDelayed())
                {
                    Provision.AssetRetirementPension = value;
                    RaisePropertyChanged(() => AssetRetirementPensionOverridden);
                }

            }
        }

        [PropertyChangedGroup(PROVISION_GROUP)]
        public bool IsAssetRetirementPensionOverridden
        {
            get { return (Provision.AssetsDetail != null); }
        }

        /// <summary>
        /// The income values are active only for AverageIncome. Any other method, including
        /// Automatic, deactivates them.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsIncomeValuesActive
        {
            // Compares this person's stored method type only. For example, Automatic yields false.
            get { return (Provision.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.AverageIncome); }
        }
        #endregion Asset

        /// <summary>
        /// A dependency property holding this person's slice of the variant result.
        /// VariantResultsChanged sets it, and every RESULT_GROUP getter reads through it.
        /// </summary>
        public ProvisionResult Result
        {
            get { return (ProvisionResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        #endregion public -

        /// <summary>
        /// Raises both groups so that every tagged property is read again.
        /// </summary>
        internal void RefreshViewProperties()
        {
            this.RaisePropertyChangedForGroup(PROVISION_GROUP);
            this.RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Removes the value-changed handler added in the constructor. The registration on the
        /// variant's Result property references this instance and keeps calling
        /// VariantResultsChanged until it is removed.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();

        }

        #region Constructor and setup -

        /// <summary>
        /// Everything is set up inside one RecalcDelayed scope. The properties must be assigned
        /// before SubscribeEvents, because the subscription is registered on VariantViewModel.
        /// Result keeps its default null until the variant's Result changes.
        /// </summary>
        public ProvisionViewModel(VariantViewModel parent, LorroTia.SelneRel.BusinessObjects.Provision.Provision provision, MainContainerViewModel mainProvisionViewModel, bool isLeading) : base(parent)
        {
            using (RecalcDelayed())
            {
                VariantViewModel = parent;
                Provision = provision;
                MainProvisionViewModel = mainProvisionViewModel;
                IsLeading = isLeading;

                Initialize();

                SubscribeEvents();

            }
        }

        /// <summary>
        /// Fills the option lists without their conditional entries. Unknown is left out of the
        /// employment types and Automatic out of the OASI methods; each is added back only under
        /// its own condition.
        /// </summary>
        private void Initialize()
        {
            IEnumerable<EnumLocalized<EmploymentType>> employmentTypes = employmentTypeLocalizer.GetLocalizedEnumList().Where(et => et.Value != EmploymentType.Unknown);
            AvailableEmploymentTypes.AddRange(employmentTypes);
            var genderTypeLocalizer = new GenderTypeLocalizer();
            AvailableGenders.AddRange(genderTypeLocalizer.GetLocalizedEnumList());

            var calculationMethod = oasiCalculationMethodTypeLocalizer.GetLocalizedEnumList().Where(item => item.Value != ProvisionOasiCalculationMethodType.Automatic);
            AvailableOasiCalculationMethodTypes.AddRange(calculationMethod);

        }

        #endregion Constructor and setup -

        #region Variant events -

        /// <summary>
        /// Listens to changes of the variant's Result dependency property on this particular
        /// VariantViewModel instance.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(VariantViewModel, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            // Uses the same property, instance and handler as SubscribeEvents, so the exact
            // registration is removed.
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(VariantViewModel, VariantResultsChanged);

        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // Takes the leading or second person's result. A null variant result yields null.
            Result = IsLeading ? VariantViewModel.Result?.ProvisionLeadingResult : VariantViewModel.Result?.ProvisionSecondResult;

            // Automatic is removed each time before the check, so the list holds at most one
            // Automatic entry.
            EnumLocalized<ProvisionOasiCalculationMethodType> automaticEnum = AvailableOasiCalculationMethodTypes.SingleOrDefault(item => item.Value == ProvisionOasiCalculationMethodType.Automatic);
            if (automaticEnum != null)
            {
                AvailableOasiCalculationMethodTypes.Remove(automaticEnum);
            }

            // Automatic is offered only when a result exists, first pillar details exist and the
            // stored method is not AverageIncome. The switch then adds it only when the stored
            // method is Automatic, so the selected value stays among the available options.
            if (Result != null && Provision.FirstPillarDetails != null && Provision.OasiCalculationMethodType != ProvisionOasiCalculationMethodType.AverageIncome)
            {
                switch (Provision.OasiCalculationMethodType)
                {
                    case ProvisionOasiCalculationMethodType.Automatic:
                        // A fresh localized entry is built each time, using the same localizer
                        // that Initialize used.
                        AvailableOasiCalculationMethodTypes.Add(new EnumLocalized<ProvisionOasiCalculationMethodType>(ProvisionOasiCalculationMethodType.Automatic,
                            oasiCalculationMethodTypeLocalizer.GetLocalizedString(ProvisionOasiCalculationMethodType.Automatic)));
                    break;
                }
            }

            // Both groups are raised after Result is assigned, so the getters read the new Result.
            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(PROVISION_GROUP);
        }
        #endregion Variant events -

        #region Polymorphism -

        /// <summary>
        /// Raises the person fields and the three during-marriage OASI properties individually,
        /// without a full group refresh.
        /// </summary>
        internal void RefreshPersondata()
        {
            RaisePropertyChanged(() => DateOfBirth);
            RaisePropertyChanged(() => SelectedGenderType);
            RaisePropertyChanged(() => FirstName);
            RaisePropertyChanged(() => HasSecondPerson);
            RaisePropertyChanged(() => OasiIncomeDuringMarriage);
            RaisePropertyChanged(() => OasiIncomeDuringMarriageOverridden);
            RaisePropertyChanged(() => IsOasiIncomeDuringMarriageOverridden);
        }
        #endregion Polymorphism -
    }
}
