/*
 * A WPF view model for one provision variant that binds the variant's family, domicile (canton,
 * municipality, zip town, parishes) and children to the view, and writes every edit straight into
 * the ProvisionVariant business object. Most setters run inside a RecalcDelayed scope taken from
 * the shared ProvisionAnalysisCalculationLogic, and new results come back through its
 * ResultChanged event into the Result dependency property. Domicile choices cascade: a zip town
 * sets the canton and municipality, a canton reloads the municipalities, and a municipality or
 * denomination reloads the parish lists. A flag stops the municipality setter from clearing the
 * zip town that triggered it. Partnership changes add or remove the second ProvisionViewModel and
 * keep the two persons' genders in step, while the zip-town list loads on a background task and is
 * applied on the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    /// Implements ICalculatable and IChildrenHost, so the popup child view model receives this
    /// instance twice, once for each role.
    /// </summary>
    public class VariantViewModel : ViewModelBasePropertyChangedGroup, ICalculatable, IChildrenHost
    {
        /// <summary>
        /// Group name for every property tagged with PropertyChangedGroup; UpdateViewProperties
        /// raises change notifications for all of them at once through
        /// RaisePropertyChangedForGroup.
        /// </summary>
        private const string VARIANT_GROUP = "Variant";

        /// <summary>
        /// Result is backed by a dependency property so that the ResultChanged handler can assign
        /// it and bindings pick up the change; it starts out null.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
                PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Result), typeof(ProvisionVariantResult),
                typeof(VariantViewModel), new PropertyMetadata(default(ProvisionVariantResult)));

        /// <summary>
        /// Shared DomicileLogic singleton that answers every canton, municipality, zip-town and
        /// principal-city lookup for the analysis year.
        /// </summary>
        private readonly DomicileLogic logic;

        private readonly ProvisionAnalysisCalculationLogic provisionAnalysisCalculationLogic;
        /// <summary>
        /// Set for the whole run of SetOtherSelectedGender; while it is true,
        /// PersonViewModelOnGenderChanged returns at once, so a gender written to the other person
        /// is not mirrored back.
        /// </summary>
        private bool isGenderInChange;
        /// <summary>
        /// Once true, gender syncing for concubinage and child partnerships is skipped, so the
        /// second person's gender is only filled automatically once.
        /// </summary>
        private bool suppressGenderChange;
        /// <summary>
        /// True while the SelectedZipTown setter sets the canton and municipality, so
        /// ResetSelectedZipTown, reached through the municipality setter, does not clear the zip
        /// town that was just chosen.
        /// </summary>
        private bool isSettingSelectedZipTownProperty;
        private ICommand addChildCommand;
        private ICommand addEditFamilyCommand;
        private bool isChildAddPopupOpen;
        private ParishViewModel selectedParishLeading;
        private ParishViewModel selectedParishSecond;
        private ChildViewModel selectedChildViewModel;
        private ZipCityViewModel selectedZipTown;

        /// <summary>
        /// The handler is attached before initialization. Initialize and InitializeDescription
        /// share one RecalcDelayed scope, so all the property sets they trigger fall inside a
        /// single scope.
        /// </summary>
        public VariantViewModel(MainContainerViewModel mainContainerViewModel, ProvisionVariant provisionVariant,
            ProvisionAnalysisCalculationLogic provisionAnalysisCalculationLogic)
        {
            logic = DomicileLogic.Instance;
            MainContainerViewModel = mainContainerViewModel;
            ProvisionVariant = provisionVariant;
            this.provisionAnalysisCalculationLogic = provisionAnalysisCalculationLogic;
            this.provisionAnalysisCalculationLogic.ResultChanged +=
                ProvisionAnalysisCalculationLogicResultChanged;

            using (RecalcDelayed())
            {
                Initialize();
                InitializeDescription();
            }
        }

        /// <summary>
        /// Mirrors ProvisionVariant.Family.Children one view model per child; AcceptChildEdit and
        /// RemoveChild change both lists, and ReInitializeChildren rebuilds this one.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public ObservableCollection<ChildViewModel> Children { get; set; } = new ObservableCollection<ChildViewModel>();

        public List<EnumLocalized<CantonType>> AvailableCantons { get; } = new List<EnumLocalized<CantonType>>();

        public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; } =
            new List<EnumLocalized<DenominationType>>();

        public ObservableCollection<ProvisionViewModel> ProvisionViewModels { get; } =
            new ObservableCollection<ProvisionViewModel>();

        public List<EnumLocalized<PartnershipType>> AvailablePartnerships { get; } = new List<EnumLocalized<PartnershipType>>();

        /// <summary>
        /// Both commands are created on first access and cached in their backing fields, so the
        /// view always binds to the same instances.
        /// </summary>
        public ICommand OpenEditFamilyCommand => addEditFamilyCommand ?? (addEditFamilyCommand = new RelayCommand(OpenFamilyEdit));

        public ICommand AddChildCommand => addChildCommand ?? (addChildCommand = new RelayCommand(param => AddChild(), null));

        /// <summary>
        /// Opening builds a fresh child with full responsibility for both parents and wraps it in
        /// the popup view model. The child reaches the family only in AcceptChildEdit. Closing
        /// drops the popup view model, which throws away an unaccepted child.
        /// </summary>
        public bool IsChildAddPopupOpen
        {
            get { return isChildAddPopupOpen; }
            set
            {
                using (RecalcDelayed())
                {
                    isChildAddPopupOpen = value;
                    if (value == false)
                    {
                        PopupViewModel = null;
                        RaisePropertyChanged(() => PopupViewModel);
                    }
                    else
                    {
                        var newChild = Repository.Instance.FamilyHelper.CreateChild();
                        newChild.ParentLeadingPart = ChildrenResponsibilityType.Full;
                        newChild.ParentSecondPart = ChildrenResponsibilityType.Full;

                        PopupViewModel = new SimplifiedChildViewModel(this, this, newChild, Resources.AddNewChild);
                        RaisePropertyChanged(() => PopupViewModel);
                    }

                    RaisePropertyChanged("IsChildAddPopupOpen");
                }
            }
        }

        /// <summary>
        /// Counts up from 1 until the formatted name matches no existing child, ignoring case. For
        /// example, if names formatted with 1 and 2 already exist, it formats 3 and returns that.
        /// </summary>
        private string CreateNewChildFirstname()
        {
            string newChildName;

            var counter = 1;

            var descriptionFormat = Resources.ChildDescriptionText;
            do
            {
                newChildName = string.Format(CultureInfo.CurrentCulture, descriptionFormat, counter++);
            }
            while (ProvisionVariant.Family.Children.Any(a =>
                string.Equals(a.Firstname, newChildName, StringComparison.CurrentCultureIgnoreCase)));

            return newChildName;
        }

        /// <summary>
        /// Example: two children born in 2010 and 2013 give the count 2, the plural word, and
        /// "2010" and "2013" joined by the separator. A child without a birth date adds an empty
        /// entry, because a null year joins as an empty string.
        /// </summary>
        public string ChildrenHeaderDescription
        {
            get
            {
                if (!Children.Any())
                {
                    return Resources.ChildrenHeaderDescriptionWithoutChildren;
                }

                var strChild = Children.Count > 1 ? Resources.Children : Resources.Child;
                var childTitleSeparator = Resources.ChildTitleSeparator;
                var joinedChildren = string.Join(childTitleSeparator, Children.Select(child => child.DateOfBirth?.Year));

                return string.Format(CultureInfo.CurrentCulture,
                    Resources.ChildrenHeaderDescription, Children.Count, strChild, joinedChildren);
            }
        }

        public bool IsLightVersion => ProvisionVariant.IsLightVersion;

        public MainContainerViewModel MainContainerViewModel { get; }

        /// <summary>
        /// The setter goes through SetPartnershipType, which can create or dispose the second
        /// provision view model before the change is announced.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public PartnershipType SelectedPartnership
        {
            get { return ProvisionVariant.Family.Partnership; }
            set
            {
                SetPartnershipType(value);
                RaisePropertyChanged("SelectedPartnership");
            }
        }

        /// <summary>
        /// Adds a check for PartnershipSince only, and only when IsPartnershipSinceRelevant; every
        /// other column falls through to the base validation.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == PropertyHelper<VariantViewModel>.GetPropertyName(x => x.PartnershipSince) && IsPartnershipSinceRelevant)
                {
                    if (!PartnershipSince.HasValue)
                    {
                        return Resources.ErrorPartnershipSinceMandatory;
                    }

                    var marriageMinAge = ProvisionAnalysisCalculator.GetMarriageMinAge();
                    // A missing birth date becomes DateTime.MinValue, so the later of the two
                    // birth dates decides. Example: births on 1980-03-01 and 1985-07-10 with a
                    // minimum age of 18 give 2003-07-10, and any earlier PartnershipSince returns
                    // the error.
                    var dateLeadingPerson = ProvisionVariant.Family.PersonLeading.DateOfBirth.GetValueOrDefault(DateTime.MinValue);
                    var dateSecondPerson = ProvisionVariant.Family.PersonSecond.DateOfBirth.GetValueOrDefault(DateTime.MinValue);
                    var maxDateOfBirth = DateTimeHelper.Max(dateLeadingPerson, dateSecondPerson);
                    var minimumBirthDate = maxDateOfBirth.AddYears(marriageMinAge);
                    if (PartnershipSince.GetValueOrDefault() < minimumBirthDate)
                    {
                        return string.Format(CultureInfo.CurrentCulture, Resources.ErrorPartnershipSinceMinimumDateOfBirth, minimumBirthDate.ToShortDateString());
                    }
                }

                return base[columnName];
            }
        }

        /// <summary>
        /// The setter strips the time of day and stores only the date; null stays null.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public DateTime? PartnershipSince
        {
            get { return ProvisionVariant.Family.PartnershipSince; }
            set
            {
                using (RecalcDelayed())
                {
                    ProvisionVariant.Family.PartnershipSince = value == default(DateTime?) ? default(DateTime?) : value.Value.Date;
                    RaisePropertyChanged("PartnershipSince");
                }
            }
        }

        /// <summary>
        /// Assigned from outside. It is read only by ReloadMunicipalities on a year change, to map
        /// the municipality chosen for the old year onto the new year's list.
        /// </summary>
        public int? OldTaxYear { get; set; }

        public ObservableCollection<CantonType> Cantons { get; private set; }

        /// <summary>
        /// Changing the canton reloads the municipalities, which may in turn change the
        /// municipality, the zip town and the parishes, all inside the same scope.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public CantonType SelectedCanton
        {
            get
            {
                return ProvisionVariant.DomicileData.Canton;
            }
            set
            {
                using (RecalcDelayed())
                {
                    ProvisionVariant.DomicileData.Canton = value;
                    ReloadMunicipalities();
                    RaisePropertyChanged(() => SelectedCanton);
                }
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public ObservableCollection<string> Municipalities { get; private set; }

        /// <summary>
        /// After storing the value, the zip town is cleared unless the change came from the
        /// SelectedZipTown setter. The parish lists are then rebuilt for the new municipality.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public string SelectedMunicipality
        {
            get
            {
                return ProvisionVariant.DomicileData.Municipality;
            }
            set
            {
                using (RecalcDelayed())
                {
                    ProvisionVariant.DomicileData.Municipality = value;
                    RaisePropertyChanged(() => SelectedMunicipality);

                    ResetSelectedZipTown();

                    ReloadParishs();
                }
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public ObservableCollection<ZipCityViewModel> ZipTowns { get; set; }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public ObservableCollection<ParishViewModel> AvailableParishsSecond { get; set; }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public ObservableCollection<ParishViewModel> AvailableParishsLeading { get; set; }

        /// <summary>
        /// Only the parish name goes into DomicileData; a null selection clears the stored name.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public ParishViewModel SelectedParishLeading
        {
            get
            {
                return selectedParishLeading;
            }
            set
            {
                using (RecalcDelayed())
                {
                    selectedParishLeading = value;
                    ProvisionVariant.DomicileData.ParishLeading = value?.ParishName;
                    RaisePropertyChanged(() => SelectedParishLeading);
                }
            }
        }

        /// <summary>
        /// Works like SelectedParishLeading, but for the second person's parish.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public ParishViewModel SelectedParishSecond
        {
            get
            {
                return selectedParishSecond;
            }
            set
            {
                using (RecalcDelayed())
                {
                    selectedParishSecond = value;
                    ProvisionVariant.DomicileData.ParishSecond = value?.ParishName;
                    RaisePropertyChanged(() => SelectedParishSecond);
                }
            }
        }

        /// <summary>
        /// The flag is raised before anything else so that the cascading canton and municipality
        /// setters leave this selection alone. A null value stores nothing and returns early; the
        /// using block still disposes its scope on that path.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public ZipCityViewModel SelectedZipTown
        {
            get
            {
                return selectedZipTown;
            }
            set
            {
                using (RecalcDelayed())
                {
                    isSettingSelectedZipTownProperty = true;
                    selectedZipTown = value;
                    RaisePropertyChanged(() => SelectedZipTown);

                    if (value == null)
                    {
                        isSettingSelectedZipTownProperty = false;
                        return;
                    }

                    // Zip and city are written first, so the later municipality setter finds the
                    // domicile already filled.
                    ProvisionVariant.DomicileData.City = value.Value.City;
                    ProvisionVariant.DomicileData.ZipCode = (int)value.Value.Zip;

                    // The canton is set before the municipality because the canton setter rebuilds
                    // the Municipalities list that the municipality must belong to.
                    SelectedCanton = logic.GetCantonFromZip(value.Value.Zip, ProvisionVariant.DateOfAnalysis.Year,
                        value.Value.City);
                    SelectedMunicipality = logic.GetMunicipalFromZip(value.Value.Zip,
                        ProvisionVariant.DateOfAnalysis.Year, value.Value.City);

                    isSettingSelectedZipTownProperty = false;
                }
            }
        }

        /// <summary>
        /// The available parishes depend on the denomination, so every change reloads both parish
        /// lists.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public DenominationType? DenominationLeading
        {
            get { return ProvisionVariant.Family.PersonLeading.Denomination; }
            set
            {
                using (RecalcDelayed())
                {
                    ProvisionVariant.Family.PersonLeading.Denomination = value;
                    ReloadParishs();
                }
            }
        }

        /// <summary>
        /// With no second person the value is dropped, but the parishes are still reloaded; the
        /// getter then returns null, which ReloadParishs treats as the enum's default.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public DenominationType? DenominationSecond
        {
            get { return ProvisionVariant.Family.PersonSecond?.Denomination; }
            set
            {
                using (RecalcDelayed())
                {
                    if (ProvisionVariant.Family.PersonSecond != null)
                    {
                        ProvisionVariant.Family.PersonSecond.Denomination = value;
                    }
                    ReloadParishs();
                }
            }
        }

        /// <summary>
        /// Written by ProvisionAnalysisCalculationLogicResultChanged whenever the calculation logic
        /// publishes new results.
        /// </summary>
        public ProvisionVariantResult Result
        {
            get { return (ProvisionVariantResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public ChildViewModel SelectedChildViewModel
        {
            get { return selectedChildViewModel; }
            set
            {
                using (RecalcDelayed())
                {
                    selectedChildViewModel = value;
                    RaisePropertyChanged("SelectedChildViewModel");
                }
            }
        }

        public ProvisionVariant ProvisionVariant { get; private set; }

        public SimplifiedChildViewModel PopupViewModel { get; set; }

        /// <summary>
        /// True for every partnership except Single.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool HasSecondPerson => SelectedPartnership != PartnershipType.Single;

        /// <summary>
        /// True for a second person in any partnership other than marriage; only then does the
        /// indexer check PartnershipSince.
        /// </summary>
        [PropertyChangedGroup(VARIANT_GROUP)]
        public bool IsPartnershipSinceRelevant => HasSecondPerson && SelectedPartnership != PartnershipType.Marriage;

        public GeneralSettingsVm GeneralSettingsVm { get; private set; }

        /// <summary>
        /// Order matters here. The parish, zip and municipality collections must exist before
        /// SelectedCanton is assigned, because that setter calls ReloadMunicipalities and
        /// ReloadParishs, which fill them.
        /// </summary>
        private void Initialize()
        {
            var partnershipShortType = new PartnershipTypeLocalizer();
            var canton = new CantonTypeLocalizer();
            var denomination = new DenominationTypeLocalizer();

            AvailableParishsLeading = new ObservableCollection<ParishViewModel>();
            AvailableParishsSecond = new ObservableCollection<ParishViewModel>();

            ZipTowns = new ObservableCollection<ZipCityViewModel>();
            Municipalities = new ObservableCollection<string>();

            Cantons = new ObservableCollection<CantonType>();
            Cantons.Clear();
            Cantons.AddRange(logic.GetAvailableCantons());

            // If the stored canton is not among the offered ones, the first one is chosen, which
            // cascades into the municipality and parish reloads.
            if (!Cantons.Contains(ProvisionVariant.DomicileData.Canton) && Cantons.Count > 0)
            {
                SelectedCanton = Cantons[0];
            }

            // The Child partnership type is left out of the choices offered to the user.
            AvailablePartnerships.AddRange(partnershipShortType.GetLocalizedEnumList()
                .Where(p => p.Value != PartnershipType.Child));

            AvailableCantons.AddRange(canton.GetLocalizedEnumList());

            AvailableDenominations.AddRange(denomination.GetLocalizedEnumList());

            // isFirstInit keeps the loaded zip code and city, so the asynchronous load can match
            // them to a zip town.
            ReloadZipCities(isFirstInit: true);

            ReloadMunicipalities();

            GeneralSettingsVm = new GeneralSettingsVm(this);

            var leadingProvisionViewModel = new ProvisionViewModel(this, ProvisionVariant.ProvisionLeading,
                MainContainerViewModel, true);
            ProvisionViewModels.Add(leadingProvisionViewModel);

            // A second provision view model is built only when the variant already has a second
            // provision; SetPartnershipType below adds one when needed.
            if (ProvisionVariant.ProvisionSecond != null)
            {
                var secondProvisionViewModel = new ProvisionViewModel(this, ProvisionVariant.ProvisionSecond,
                    MainContainerViewModel, false);
                ProvisionViewModels.Add(secondProvisionViewModel);
            }

            // Assigning the stored value runs SetPartnershipType, which creates a missing second
            // provision for non-single partnerships and syncs genders. The next line then reads
            // PartnershipSince after that call may have cleared it, and stores it as a plain date.
            SelectedPartnership = ProvisionVariant.Family.Partnership;
            PartnershipSince = ProvisionVariant.Family.PartnershipSince;

            Children.Clear();
            foreach (var child in ProvisionVariant.Family.Children)
            {
                Children.Add(new ChildViewModel(this, child));
            }
        }

        /// <summary>
        /// The list is filled only when the canton is a defined enum value; afterwards an
        /// unavailable canton is replaced by the first offered one, or by the default when none is
        /// offered.
        /// </summary>
        private void ReloadMunicipalities(bool isYearChange = false)
        {
            var currentMunicipality = ProvisionVariant.DomicileData.Municipality;
            Municipalities.Clear();

            if (Enum.IsDefined(typeof(CantonType), ProvisionVariant.DomicileData.Canton))
            {
                Municipalities.AddRange(logic.GetAvailableMunicipalitiesInCanton(
                    ProvisionVariant.DomicileData.Canton, ProvisionVariant.DateOfAnalysis.Year));
            }

            if (!Cantons.Contains(ProvisionVariant.DomicileData.Canton))
            {
                ProvisionVariant.DomicileData.Canton = Cantons.Count > 0 ? Cantons[0] : default(CantonType);
            }

            // A municipality still in the list is kept. A null municipality is replaced by the
            // canton's principal city, which is written directly without the setter's zip-town
            // reset.
            if (Municipalities.Contains(currentMunicipality) || currentMunicipality == null)
            {
                if (currentMunicipality == null)
                {
                    currentMunicipality =
                        DomicileLogic.Instance.GetPrincipalCity(ProvisionVariant.DomicileData.Canton,
                            ProvisionVariant.DateOfAnalysis.Year);
                }
                ProvisionVariant.DomicileData.Municipality = currentMunicipality;
            }
            else
            {
                // On a year change with a known OldTaxYear, the logic maps the old municipality to
                // its target in the new year; otherwise the principal city is used. If the result
                // is not listed, the first entry is used, or null for an empty list.
                var municipalityTarget = isYearChange && OldTaxYear != null
                    ? logic.GetTargetMunicipality(OldTaxYear.Value, ProvisionVariant.DomicileData.Canton,
                        currentMunicipality, ProvisionVariant.DateOfAnalysis.Year)
                    : logic.GetPrincipalCity(ProvisionVariant.DomicileData.Canton, ProvisionVariant.DateOfAnalysis.Year);

                if (Municipalities.Contains(municipalityTarget))
                {
                    // Assigning through the setter also resets the zip town and reloads parishes,
                    // so parishes can be reloaded twice on this path.
                    SelectedMunicipality = municipalityTarget;
                }
                else
                {
                    SelectedMunicipality = Municipalities.Count > 0 ? Municipalities[0] : null;
                }
            }

            RaisePropertyChanged(() => SelectedMunicipality);
            ReloadParishs();
        }

        /// <summary>
        /// Nothing happens without a municipality. A missing denomination falls back to the enum
        /// default. The helper refills the passed collection and returns the parish to select,
        /// based on the stored parish name.
        /// </summary>
        private void ReloadParishs()
        {
            if (SelectedMunicipality != null)
            {
                var denominationFirst = DenominationLeading.GetValueOrDefault();
                var denominationSecond = DenominationSecond.GetValueOrDefault();

                SelectedParishLeading = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(
                    AvailableParishsLeading, denominationFirst, ProvisionVariant.DomicileData.Canton,
                    ProvisionVariant.DateOfAnalysis.Year, SelectedMunicipality,
                    ProvisionVariant.DomicileData.ParishLeading);

                SelectedParishSecond = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(
                    AvailableParishsSecond, denominationSecond, ProvisionVariant.DomicileData.Canton,
                    ProvisionVariant.DateOfAnalysis.Year, SelectedMunicipality,
                    ProvisionVariant.DomicileData.ParishSecond);
            }
        }

        /// <summary>
        /// Outside the first initialization, zip and city are cleared when no zip town is selected.
        /// The year is read before the task starts, so the background work does not touch the view
        /// model.
        /// </summary>
        private void ReloadZipCities(bool isFirstInit)
        {
            if (selectedZipTown == null && !isFirstInit)
            {
                ResetDomicileData();
            }

            var year = ProvisionVariant.DateOfAnalysis.Year;
            var work = Task.Factory.StartNew(() =>
            {
                var zipTownList = logic.ReloadZipCityList(year);
                return zipTownList.Select(c => new ZipCityViewModel(c));
            });

            // The continuation runs on the synchronization context that was current when the load
            // started, so ZipTowns is changed on that context.
            work.ContinueWith(t => AsyncWorkDoneZipCitiesLoaded(t.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The match needs both zip and city. The field is set directly instead of through the
        /// setter, so the canton and municipality are not recomputed; with no match, the stored zip
        /// and city are cleared.
        /// </summary>
        private void AsyncWorkDoneZipCitiesLoaded(IEnumerable<ZipCityViewModel> result)
        {
            ZipTowns.Clear();
            ZipTowns.AddRange(result);

            selectedZipTown = ZipTowns.FirstOrDefault(z =>
                z.Value.Zip == ProvisionVariant.DomicileData.ZipCode && z.Value.City == ProvisionVariant.DomicileData.City);
            RaisePropertyChanged(() => SelectedZipTown);

            if (selectedZipTown == null)
            {
                ResetDomicileData();
            }
        }

        /// <summary>
        /// Returns early while the SelectedZipTown setter is running. Otherwise the null assignment
        /// makes that setter return early, and the zip code and city are then cleared here.
        /// </summary>
        private void ResetSelectedZipTown()
        {
            if (isSettingSelectedZipTownProperty)
            {
                return;
            }

            SelectedZipTown = null;
            ResetDomicileData();
        }

        /// <summary>
        /// A zip code of 0 and a null city mean that no zip town is chosen; the canton,
        /// municipality and parishes keep their values.
        /// </summary>
        private void ResetDomicileData()
        {
            ProvisionVariant.DomicileData.ZipCode = 0;
            ProvisionVariant.DomicileData.City = null;
        }

        /// <summary>
        /// An existing description is kept. Otherwise the counter starts at 1 and rises until no
        /// variant in the main container has the same description, ignoring case; for example, if
        /// numbers 1 and 2 are taken, 3 is used.
        /// </summary>
        private void InitializeDescription()
        {
            if (!string.IsNullOrEmpty(ProvisionVariant.Description))
            {
                return;
            }

            var counter = 1;

            var descriptionFormat = Resources.ViewVariantDescriptionText;
            string newDescription;
            do
            {
                newDescription = string.Format(CultureInfo.CurrentCulture, descriptionFormat, counter++);
            }
            while (MainContainerViewModel.VariantViewModels.Any(variant =>
                string.Equals(variant.ProvisionVariant.Description, newDescription, StringComparison.CurrentCultureIgnoreCase)));

            ProvisionVariant.Description = newDescription;
        }

        /// <summary>
        /// For concubinage and child partnerships, the other person gets the opposite gender once,
        /// unless that person already has one or the sync is suppressed. Example: leading Male with
        /// the second unset gives Female, after which suppression stops later changes. A null
        /// selection leaves the other gender unchanged. Registered partners always copy the gender.
        /// Every other type, marriage included, changes nothing and lifts the suppression.
        /// </summary>
        private void SetOtherSelectedGender(ProvisionViewModel otherProvisionViewModel,
            GenderType? selectedGender, GenderType? genderSecond)
        {
            isGenderInChange = true;
            switch (SelectedPartnership)
            {
                case PartnershipType.Concubinage:
                case PartnershipType.Child:

                    if (suppressGenderChange || genderSecond != null)
                    {
                        suppressGenderChange = true;    // Avoid second gender synch after loading.
                        break;
                    }

                    otherProvisionViewModel.SelectedGenderType =
                        selectedGender == null
                            ? otherProvisionViewModel.SelectedGenderType
                            : selectedGender == GenderType.Male ? GenderType.Female : GenderType.Male;

                    suppressGenderChange = otherProvisionViewModel.SelectedGenderType.HasValue;   // Perform gender synch of second insurant only once.
                    break;
                case PartnershipType.Registered:

                    otherProvisionViewModel.SelectedGenderType = selectedGender;
                    suppressGenderChange = false;
                    break;
                default:
                    suppressGenderChange = false;
                    break;
            }

            isGenderInChange = false;
        }

        /// <summary>
        /// Stores the new results, then lets the main container refresh the properties it shows.
        /// </summary>
        private void ProvisionAnalysisCalculationLogicResultChanged(object sender,
            ResultChangedEventArgs<ProvisionVariantResult> e)
        {
            Result = e.Results;
            MainContainerViewModel.RefreshViewProperties();
        }

        /// <summary>
        /// Sets the partnership type which is the information whether the provision should cover a single or partnership.
        /// </summary>
        /// <param name="value">The new <see cref="PartnershipType" /></param>
        private void SetPartnershipType(PartnershipType value)
        {
            using (RecalcDelayed())
            {
                ProvisionVariant.Family.Partnership = value;
                // For Single, an existing second provision is dropped; exactly one non-leading
                // view model is expected then, because Single throws otherwise. That view model is
                // disposed and removed, and the partnership date is cleared.
                if (value == PartnershipType.Single)
                {
                    if (ProvisionVariant.ProvisionSecond != null)
                    {
                        ProvisionVariant.ProvisionSecond = null;
                        var secondProvisionVm = ProvisionViewModels.Single(vm => !vm.IsLeading);
                        secondProvisionVm.Dispose();
                        ProvisionViewModels.Remove(secondProvisionVm);
                    }

                    PartnershipSince = default(DateTime?);
                }
                else
                {
                    // For any other type, an existing second view model is reused. Otherwise a new
                    // provision is created; its first-pillar details are created only when the
                    // leading provision has them, with an individual account only when the leading
                    // person uses that method and has account data, and simplified OASI data in
                    // every other case.
                    var secondVm = ProvisionViewModels.SingleOrDefault(vm => !vm.IsLeading);
                    if (secondVm == null)
                    {
                        ProvisionVariant.ProvisionSecond = Repository.Instance.ProvisionVariants.CreateProvision();

                        var leadingFirstPillarDetails = ProvisionVariant.ProvisionLeading.FirstPillarDetails;
                        if (leadingFirstPillarDetails != null)
                        {
                            ProvisionVariant.ProvisionSecond.FirstPillarDetails = BusinessObjectFactory.CreateFirstPillarDetails();

                            if (ProvisionVariant.ProvisionLeading.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.IndividualAccount)
                            {
                                if (leadingFirstPillarDetails.IndividualAccountData != null)
                                {
                                    ProvisionVariant.ProvisionSecond.FirstPillarDetails.IndividualAccountData = BusinessObjectFactory.CreateOasiIndividualAccount();
                                }
                            }
                            else
                            {
                                CommonLogic.CreateAndInitializeOasiSimplifiedDataIfRequired(ProvisionVariant.ProvisionSecond);
                            }
                        }

                        ProvisionVariant.ProvisionSecond.PersonalSettings = ProvisionSettingsHelper.CreateProvisionPersonalSettings();

                        secondVm = new ProvisionViewModel(this, ProvisionVariant.ProvisionSecond,
                            MainContainerViewModel, false);
                        ProvisionViewModels.Add(secondVm);
                    }

                    // The second person's OASI method is derived from the leading person's method;
                    // only the second element of the returned pair is used, and it must have a
                    // value.
                    var (_, secondMethodType) = CommonLogic.GetOasiCalculationMethods(ProvisionVariant, ProvisionVariant.ProvisionLeading.OasiCalculationMethodType, true);
                    ProvisionVariant.ProvisionSecond.OasiCalculationMethodType = secondMethodType.Value;

                    // The second person's current gender is passed in, so in concubinage an
                    // existing gender is not overwritten.
                    SetOtherSelectedGender(secondVm, ProvisionVariant.Family.PersonLeading.Gender,
                        ProvisionVariant.Family.PersonSecond.Gender);
                }

                // The OASI income during marriage and the partnership date are cleared here, on
                // the family directly, so the PartnershipSince setter is bypassed; the group
                // refresh below announces the change.
                if (!ProvisionAnalysisCalculator.IsSecondPersonRequired(ProvisionVariant.Family.Partnership) ||
                    ProvisionVariant.Family.Partnership == PartnershipType.Marriage)
                {
                    ProvisionVariant.ProvisionLeading.OasiIncomeDuringMarriage = default(decimal?);
                    ProvisionVariant.Family.PartnershipSince = default(DateTime?);
                }

                // true also makes each child announce HasSecond, which depends on the partnership.
                RefreshPartnershipDependantValues(true);
            }
        }

        /// <summary>
        /// Runs the group refresh first, then maps the municipality to the new year, then reloads
        /// zip towns for that year, clearing zip and city if none is selected.
        /// </summary>
        public void UpdateYearRelevantStuff()
        {
            UpdateViewProperties();
            ReloadMunicipalities(isYearChange: true);
            ReloadZipCities(false);
        }

        public void UpdateViewProperties()
        {
            RaisePropertyChangedForGroup(VARIANT_GROUP);
        }

        /// <summary>
        /// Callers wrap changes in a using block around the returned scope. Scopes nest, because
        /// setters that open one call other setters that open their own.
        /// </summary>
        public IDisposable RecalcDelayed()
        {
            return provisionAnalysisCalculationLogic.RecalculateDelayed();
        }

        /// <summary>
        /// Removes the child from both the family and the view model list, then refreshes the
        /// header text.
        /// </summary>
        public void RemoveChild(ChildViewModel childViewModel)
        {
            ProvisionVariant.Family.Children.Remove(childViewModel.Child);
            Children.Remove(childViewModel);

            UpdateChildrenDescription();
        }

        internal void UpdateChildrenDescription()
        {
            RaisePropertyChanged(() => ChildrenHeaderDescription);
        }

        /// <summary>
        /// A blank first name gets a generated unique name, and a missing birth date becomes the
        /// date of analysis. The child is then added to both lists and selected. Closing the popup
        /// also clears PopupViewModel.
        /// </summary>
        public void AcceptChildEdit()
        {
            var child = PopupViewModel.Child;

            if (string.IsNullOrWhiteSpace(child.Firstname))
            {
                child.Firstname = CreateNewChildFirstname();
            }

            if (child.DateOfBirth == null)
            {
                child.DateOfBirth = ProvisionVariant.DateOfAnalysis;
            }

            var childViewModel = new ChildViewModel(this, child);
            Children.Add(childViewModel);

            ProvisionVariant.Family.Children.Add(child);

            SelectedChildViewModel = childViewModel;
            PopupViewModel = null;
            IsChildAddPopupOpen = false;
            UpdateChildrenDescription();
        }

        /// <summary>
        /// The child built for the popup was never added to the family, so dropping the popup view
        /// model discards it.
        /// </summary>
        public void CancelChildEdit()
        {
            PopupViewModel = null;
            IsChildAddPopupOpen = false;
        }

        public void RefreshChildrenDependantValues()
        {
            UpdateChildrenDescription();
        }

        /// <summary>
        /// Ignored while a sync is running and for partnerships that need no second person. The
        /// other view model is the one whose provision Id differs.
        /// </summary>
        internal void PersonViewModelOnGenderChanged(ProvisionViewModel personViewModel)
        {
            if (isGenderInChange)
            {
                return;
            }

            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(SelectedPartnership))
            {
                var otherViewModel = ProvisionViewModels.FirstOrDefault(viewModel =>
                    viewModel.Provision.Id != personViewModel.Provision.Id);
                if (otherViewModel != null)
                {
                    SetOtherSelectedGender(otherViewModel, personViewModel.SelectedGenderType,
                        otherViewModel.SelectedGenderType);
                }
            }
        }

        /// <summary>
        /// Applies the given family's partnership type to the variant through SetPartnershipType
        /// and rebuilds the child view models from its children, all in one recalculation scope.
        /// </summary>
        internal void SetFamily(Family family)
        {
            using (RecalcDelayed())
            {
                SetPartnershipType(family.Partnership);
                ReInitializeChildren(family);

                UpdateViewProperties();

                // Birthdays changed => recalculate date dependant fields.
                BusinessRules.ValidateValuesAffectedByRetirementDates(ProvisionVariant);
                BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(ProvisionVariant);
            }
        }

        /// <summary>
        /// Rebuilds only the view models; the family's own child list is not changed here.
        /// </summary>
        internal void ReInitializeChildren(Family family)
        {
            Children.Clear();
            foreach (var child in family.Children)
            {
                Children.Add(new ChildViewModel(this, child));
            }

            UpdateChildrenDescription();
        }

        /// <summary>
        /// Hands this variant to the main container, which runs the family edit mode.
        /// </summary>
        private void OpenFamilyEdit(object o)
        {
            MainContainerViewModel.StartEditModeFamily(this);
        }

        /// <summary>
        /// Opening the popup inside a scope nests its own scope in this one.
        /// </summary>
        private void AddChild()
        {
            using (RecalcDelayed())
            {
                IsChildAddPopupOpen = true;
            }
        }

        /// <summary>
        /// Raises the variant group first; with includeChildPersonUpdate, each child also announces
        /// HasSecond. Every provision view model then refreshes its person data.
        /// </summary>
        internal void RefreshPartnershipDependantValues(bool includeChildPersonUpdate = false)
        {
            UpdateViewProperties();

            // In case of FamilyChanges update all children as well.
            if (includeChildPersonUpdate)
            {
                Children.ForEach(child => child.RaisePropertyChanged(() => child.HasSecond));
            }
            
            ProvisionViewModels.ForEach(p => p.RefreshPersondata());
        }
    }
}
