/*
 * Backs the editing view for one domicile (a ProvidenceCapitalDomicile) of a tax payer. It exposes
 * the stored domicile fields for binding, keeps payment view models for the leading and second
 * person, and shows calculated values taken from the tax payer's result. Most setters write to the
 * domicile inside a RecalcDelayed scope, so a chain of dependent changes (canton, then
 * municipalities, parishes and coefficients) ends in one recalculation. Results arrive through the
 * tax payer's Result dependency property: TaxPayerResultsChanged picks this domicile's entry by
 * Id, stores it in Result and raises change notifications for every derived property. The handlers
 * hooked up in the constructor are removed again only by Dispose, which DeleteDomicile calls.
 */
namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Linq;
    using System.Threading.Tasks;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
    using global::SelneRel.Modules.Utilities.Calculation;
    using LorroTia.EvriVia.Statistics.Client.WPF;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
    using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
    using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using DevExpress.Xpf.Core;
    using System.ComponentModel;
    using LorroTia.EvriVia.UtilitiesStandard;
    using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic;
    using LorroTia.SelneRel.Modules.ToolTips;
    using global::SelneRel.Modules.Utilities;

    internal class DomicileViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// The property name comes from an expression over Result, so a rename stays in step with
        /// the registration. The default is null, so every getter that reads Result through ?.
        /// falls back to its default (0, null or Full) until the first calculation result arrives.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(
                PropertyHelper<DomicileViewModel>.GetPropertyName(p => p.Result),
                typeof(ProvidenceCapitalDomicileResult), typeof(DomicileViewModel), new PropertyMetadata(null));


        /// <summary>
        /// Backing field for SelectedZipTown. AsyncWorkDoneZipCitiesLoaded writes it directly, so
        /// the setter's canton and municipality side effects do not run while the list is being
        /// loaded.
        /// </summary>
        private ZipCityViewModel selectedZipTown;

        /// <summary>
        /// Both parish fields are set either through the SelectedParish setters, which also write
        /// the parish name into the domicile, or directly in Initialize, which only restores the
        /// match for the stored name.
        /// </summary>
        private ParishViewModel selectedParishLeading;
        private ParishViewModel selectedParishSecond;
        private readonly DomicileLogic logic;
        /// <summary>
        /// True while PaymentSecondViewModels holds view models built from backupPaymentSecond.
        /// SetIsSecondPersonEnabled compares it with IsSecondPersonActive to decide whether to
        /// build or clear that list.
        /// </summary>
        private bool secondFilled;

        /// <summary>
        /// Holds the second person's payments apart from the displayed view models.
        /// SetIsSecondPersonEnabled clears the view models while the second person is inactive, and
        /// this collection lets them be rebuilt when the person becomes active again.
        /// </summary>
        private readonly Collection<ProvidenceCapitalPayment> backupPaymentSecond = new Collection<ProvidenceCapitalPayment>();
        /// <summary>
        /// Set for the duration of SetViewBasedLogicSelectedZipTown. Setting canton and
        /// municipality from a zip town reaches the SelectedMunicipality setter, and this flag
        /// stops ResetSelectedZipTown from clearing the zip town just chosen.
        /// </summary>
        private bool isSettingsSelectedZipTownProperty;

        /// <summary>
        /// Used by GetDomicileName to turn the tax-at-source canton into display text.
        /// </summary>
        private readonly CantonTypeLocalizer cantonTypeLocalizer = new CantonTypeLocalizer();

        /// <summary>
        /// Bounds used by the AgeLeadingOverridden and AgeSecondOverridden setters to clamp
        /// manually entered ages.
        /// </summary>
        private const int MIN_AGE = 20;
        private const int MAX_AGE = 99;

        /// <summary>
        /// Localized entries for every CantonType value the localizer returns, filled in
        /// InitializeCollections. AvailableCantons instead holds only the cantons the logic offers.
        /// </summary>
        public IList<EnumLocalized<CantonType>> Cantons { get; } = new List<EnumLocalized<CantonType>>();

        private ICommand startFamilyEditModeCommand;
        private ICommand newDomicileCommand;
        private ICommand deleteDomicileCommand;
        private ICommand addPaymentLeadingCommand;
        private ICommand addPaymentSecondCommand;
        private bool isAgeLeadingEnabled;
        private bool isAgeSecondEnabled;
        private bool hasUnitaryTariff;

        /// <summary>
        /// Wraps an existing domicile for the given variant and tax payer. All three arguments are
        /// required, and each null one throws before any state is set.
        /// </summary>
        public DomicileViewModel(ProvidenceCapitalDomicile domicile, VariantViewModel variant, TaxPayerViewModel taxPayer)
        {
            if (domicile == null)
            {
                throw new ArgumentNullException(nameof(domicile));
            }

            if (variant == null)
            {
                throw new ArgumentNullException(nameof(variant));
            }

            if (taxPayer == null)
            {
                throw new ArgumentNullException(nameof(taxPayer));
            }

            // Both references must be assigned before the RecalcDelayed call below and before
            // RecalcDelayed on this class, which reads the tax payer's variant.
            this.VariantViewModel = variant;
            this.TaxPayerViewModel = taxPayer;

            // Initialization can run setters, for example SelectedCanton when the stored canton is
            // not offered. Each would otherwise request its own recalculation, so they are batched
            // into one that runs when the scope ends.
            using (this.VariantViewModel.RecalcDelayed())
            {
                this.Domicile = domicile;

                // All domicile view models share the single DomicileLogic instance for lookups of
                // years, cantons, municipalities, zip codes and coefficients.
                this.logic = DomicileLogic.Instance;

                // The order matters: the collections must exist before LoadPayments fills the
                // payment lists and before Initialize fills the selection lists and reloads
                // municipalities.
                this.InitializeCollections();
                this.LoadPayments();
                this.Initialize();

                // Result and family change handlers are attached last, after the view model is
                // fully set up. They stay attached until Dispose.
                this.SubscribeEvents();
            }
        }

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always
        /// receive the same instance.
        /// </summary>
        public ICommand StartFamilyEditModeCommand => this.startFamilyEditModeCommand ??
                                                      (this.startFamilyEditModeCommand =
                                                          new RelayCommand(param => this.StartFamilyEditMode()));

        public ICommand NewDomicileCommand => this.newDomicileCommand ??
                                              (this.newDomicileCommand =
                                                  new RelayCommand(param => this.AddNewDomicile()));

        /// <summary>
        /// CanDelete allows deletion only while the tax payer has more than one domicile.
        /// </summary>
        public ICommand DeleteDomicileCommand => this.deleteDomicileCommand ??
                                                 (this.deleteDomicileCommand =
                                                     new RelayCommand(param => this.DeleteDomicile(), this.CanDelete));

        /// <summary>
        /// The leading command calls AddPayment with its default forLeading = true. The second
        /// command passes false.
        /// </summary>
        public ICommand AddPaymentLeadingCommand => this.addPaymentLeadingCommand ??
                                                    (this.addPaymentLeadingCommand =
                                                        new RelayCommand(param => this.AddPayment()));

        public ICommand AddPaymentSecondCommand => this.addPaymentSecondCommand ??
                                                   (this.addPaymentSecondCommand =
                                                       new RelayCommand(param => this.AddPayment(false)));

        #endregion

        #region Public Properties

        /// <summary>
        /// Set only by TaxPayerResultsChanged, with this domicile's entry from the tax payer's
        /// result.
        /// </summary>
        public ProvidenceCapitalDomicileResult Result
        {
            get => (ProvidenceCapitalDomicileResult)this.GetValue(ResultProperty);
            set => this.SetValue(ResultProperty, value);
        }

        /// <summary>
        /// True whenever the variant has a Family object. VariantFamilyChanged raises this property
        /// when the variant's Family dependency property changes.
        /// </summary>
        public bool IsEditModeFamilyDataModified => this.TaxPayerViewModel.VariantViewModel.Family != null;

        /// <summary>
        /// Adding payments is disabled for a tax-at-source domicile. The IsTaxAtSource setter
        /// raises this property after changing the flag.
        /// </summary>
        public bool AddButtonEnabled => !this.Domicile.TaxAtSource;

        public ProvidenceCapitalDomicile Domicile { get; set; }

        private VariantViewModel VariantViewModel { get; set; }

        private TaxPayerViewModel TaxPayerViewModel { get; set; }

        public ObservableCollection<PaymentViewModel> PaymentLeadingViewModels { get; private set; }

        public ObservableCollection<PaymentViewModel> PaymentSecondViewModels { get; private set; }

        #region Fincome

        /// <summary>
        /// Calculated totals from the last result. They read 0 until a result exists.
        /// </summary>
        public decimal TotalAmountLeading => this.Result?.TaxableValueResult.TotalAmountLeading ?? 0;

        public decimal TotalAmountSecond => this.Result?.TaxableValueResult.TotalAmountSecond ?? 0;

        #endregion

        #region Taxes

        /// <summary>
        /// TaxesLeading, TaxesSecond and TaxesTotal are created once and never replaced.
        /// TaxPayerResultsChanged only updates their Result, so bindings to them and to their
        /// one-item lists stay valid.
        /// </summary>
        public TaxesViewModel TaxesLeading { get; private set; }

        public ObservableCollection<TaxesViewModel> TaxesLeadingList { get; private set; }

        public TaxesViewModel TaxesSecond { get; private set; }

        public ObservableCollection<TaxesViewModel> TaxesSecondList { get; private set; }

        public TaxesTotalViewModel TaxesTotal { get; private set; }

        public ObservableCollection<TaxesTotalViewModel> TaxesTotalList { get; private set; }

        #endregion

        /// <summary>
        /// Cantons offered by DomicileLogic. The stored canton is replaced by the first of these
        /// when it is not in the list (see Initialize and ReloadMunicipalities).
        /// </summary>
        public ObservableCollection<CantonType> AvailableCantons { get; private set; }

        public ObservableCollection<ParishViewModel> AvailableParishsLeading { get; private set; }

        public ObservableCollection<ParishViewModel> AvailableParishsSecond { get; private set; }

        public List<ComboboxItem<int>> AvailableYears { get; private set; }

        public IList<EnumLocalized<TariffType>> AvailableTariffs { get; private set; }

        public ObservableCollection<ZipCityViewModel> AvailableZipTowns { get; private set; }

        public ObservableCollection<string> AvailableMunicipalities { get; private set; }

        public IList<EnumLocalized<ChildrenResponsibilityType>> AvailableChildrenResponsibilities { get; private set; }

        /// <summary>
        /// Computed on every read. Setters that change municipality, canton or tax-at-source state
        /// raise it explicitly.
        /// </summary>
        public string DomicileName => this.GetDomicileName();

        /// <summary>
        /// Setting the same year returns at once, so no reload or recalculation is triggered.
        /// </summary>
        public int Year
        {
            get => this.Domicile.Year;
            set
            {
                if (this.Domicile.Year == value)
                {
                    return;
                }

                using (this.RecalcDelayed())
                {
                    // The previous year is passed to ReloadMunicipalities, so a municipality not
                    // available in the new year can be mapped with GetTargetMunicipality instead
                    // of being replaced by the principal city.
                    var oldYear = this.Domicile.Year;
                    this.Domicile.Year = value;
                    // The domicile year is written first because the unitary tariff check, the
                    // municipality reload and the zip list reload all read this.Year.
                    this.HasUnitaryTariff = CommonLogic.HasUnitaryTariff(this.Year, this.Domicile.DomicileData.Canton);
                    this.ReloadMunicipalities(oldYear);
                    // Zip towns are reloaded in the background, and AsyncWorkDoneZipCitiesLoaded
                    // re-selects the stored zip and city on the UI thread.
                    this.ReloadZipCities(false);
                    this.RaisePropertyChanged(() => this.Year);
                }
            }
        }

        #region AgeLeading / AgeLeadingOverridden / IsAgeLeadingOverridden

        /// <summary>
        /// Each value comes in two forms: AgeLeading is the calculated value from Result, while
        /// AgeLeadingOverridden is the value stored on the domicile, null when none was entered.
        /// </summary>
        public int? AgeLeading => this.Result?.AgeLeading;

        /// <summary>
        /// The raised notification lies outside the delay scope, so it fires after the batched
        /// recalculation request ends.
        /// </summary>
        public int? AgeLeadingOverridden
        {
            get => this.Domicile.AgeLeading;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    // Non-null input is clamped to MIN_AGE..MAX_AGE: 15 becomes Max(20, 15) = 20,
                    // 120 becomes Min(120, 99) = 99, and 45 stays 45. Null clears the stored age.
                    this.Domicile.AgeLeading =
                        value == null ? (int?)null : Math.Min(Math.Max(MIN_AGE, value.Value), MAX_AGE);
                }

                this.RaisePropertyChanged(() => this.AgeLeadingOverridden);
            }
        }

        /// <summary>
        /// True only when the tax payer has a date of birth for the leading person.
        /// </summary>
        public bool IsAgeLeadingOverridden => this.TaxPayerViewModel.DateOfBirthLeading.HasValue;

        /// <summary>
        /// Set only through SetIsAgeLeadingSeccondEnabled, which sets both age flags together.
        /// </summary>
        public bool IsAgeLeadingEnabled
        {
            get => this.isAgeLeadingEnabled;
            set
            {
                this.isAgeLeadingEnabled = value;
                this.RaisePropertyChanged(() => this.IsAgeLeadingEnabled);
            }
        }

        #endregion

        #region AgeSecond / AgeSecondOverridden / IsAgeSecondOverridden

        public int? AgeSecond => this.Result?.AgeSecond;

        public int? AgeSecondOverridden
        {
            get => this.Domicile.AgeSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.AgeSecond = value == null ? (int?)null : Math.Min(Math.Max(MIN_AGE, value.Value), MAX_AGE);
                }

                this.RaisePropertyChanged(() => this.AgeSecondOverridden);
            }
        }

        public bool IsAgeSecondOverridden => this.TaxPayerViewModel.DateOfBirthSecond.HasValue;

        public bool IsAgeSecondEnabled
        {
            get => this.isAgeSecondEnabled;
            set
            {
                this.isAgeSecondEnabled = value;
                this.RaisePropertyChanged(() => this.IsAgeSecondEnabled);
            }
        }

        #endregion

        #region ChildrenCount / ChildrenCountOverridden / IsChildrenCountOverridden

        /// <summary>
        /// Falls back to 0 children and to Full responsibility when no result is present yet.
        /// </summary>
        public int ChildrenCount => this.Result?.ChildrenCount ?? 0;

        public int? ChildrenCountOverridden
        {
            get => this.Domicile.ChildrenCount;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.ChildrenCount = value;
                    this.RaisePropertyChanged(() => this.ChildrenCountOverridden);
                }
            }
        }

        /// <summary>
        /// Both the children count and the children responsibility flags depend only on whether the
        /// variant has a Family.
        /// </summary>
        public bool IsChildrenCountOverridden => this.VariantViewModel.Family != null;

        #endregion

        #region ChildrenResponsibility / ChildrenResponsibilityOverridden / IsChildrenResponsibilityOverridden

        public ChildrenResponsibilityType ChildrenResponsibility =>
            this.Result?.ChildrenResponsibility ?? ChildrenResponsibilityType.Full;

        public ChildrenResponsibilityType? ChildrenResponsibilityOverridden
        {
            get => this.Domicile.ChildrenResponsibility;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.ChildrenResponsibility = value;
                    this.RaisePropertyChanged(() => this.ChildrenResponsibilityOverridden);
                }
            }
        }

        public bool IsChildrenResponsibilityOverridden => this.VariantViewModel.Family != null;

        #endregion

        /// <summary>
        /// Tariff is the calculated value; TariffOverridden is the value stored on the domicile,
        /// null when none was chosen.
        /// </summary>
        public TariffType? Tariff => this.Result?.Tariff;

        public TariffType? TariffOverridden
        {
            get => this.Domicile.Tariff;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.Tariff = value;
                }

                this.RaisePropertyChanged(() => this.TariffOverridden);
            }
        }

        /// <summary>
        /// Always true, unlike the other Is...Overridden flags, which depend on state.
        /// </summary>
        public bool IsTariffOverridden => true;

        public TariffType? TariffFederation => this.Result?.TariffFederation;

        public TariffType? TariffFederationOverridden
        {
            get => this.Domicile.TariffFederation;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TariffFederation = value;
                    this.RaisePropertyChanged("TariffFederationOverridden");
                }
            }
        }

        public bool IsTariffFederationOverridden => true;

        /// <summary>
        /// Recomputed from year and canton only in the Year and SelectedCanton setters.
        /// </summary>
        public bool HasUnitaryTariff
        {
            get => this.hasUnitaryTariff;
            private set
            {
                this.hasUnitaryTariff = value;
                this.RaisePropertyChanged("HasUnitaryTariff");
            }
        }

        /// <summary>
        /// A new tooltip object is built on every read from the current canton, year and language.
        /// RefreshViewProperties raises this property after each result so the view reads it again.
        /// </summary>
        public object IncomeAssetTariffTooltip
        {
            get
            {
                var text = CommonLogic.GetIncomeAssetTariffTooltipText(this.Domicile.DomicileData.Canton, this.Domicile.Year,
                    this.VariantViewModel.Language);

                return InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Info, Properties.Resources.TooltipTextTariff, text);
            }
        }

        /// <summary>
        /// The setter routes through SetViewBasedLogicSelectedZipTown, which also derives canton
        /// and municipality from the chosen zip town.
        /// </summary>
        public ZipCityViewModel SelectedZipTown
        {
            get => this.selectedZipTown;
            set => this.SetViewBasedLogicSelectedZipTown(value);
        }

        /// <summary>
        /// A null value only clears the selection field and leaves the domicile's zip and city
        /// untouched. A non-null value writes city and zip to the domicile, then sets canton and
        /// municipality from them.
        /// </summary>
        private void SetViewBasedLogicSelectedZipTown(ZipCityViewModel value)
        {
            using (this.VariantViewModel.RecalcDelayed())
            {
                // Must be raised before SetCantonAndMunicipality: the SelectedCanton and
                // SelectedMunicipality setters it runs end in ResetSelectedZipTown, which returns
                // early while this flag is set.
                this.isSettingsSelectedZipTownProperty = true;
                this.selectedZipTown = value;
                this.RaisePropertyChanged(() => this.SelectedZipTown);

                // The flag is cleared on both exit paths, so later municipality changes made by
                // the user reset the zip town again.
                if (value == null)
                {
                    this.isSettingsSelectedZipTownProperty = false;
                    return;
                }

                // The zip value is cast to int for the domicile's ZipCode field.
                this.Domicile.DomicileData.City = value.Value.City;
                this.Domicile.DomicileData.ZipCode = (int)value.Value.Zip;

                this.SetCantonAndMunicipality(value);
                this.isSettingsSelectedZipTownProperty = false;
            }
        }

        /// <summary>
        /// Called from the SelectedMunicipality setter. A municipality chosen by hand no longer
        /// matches the zip town, so both the selection and the stored zip and city are cleared. A
        /// change that comes from choosing a zip town keeps them.
        /// </summary>
        private void ResetSelectedZipTown()
        {
            if (this.isSettingsSelectedZipTownProperty)
            {
                return;
            }

            // Goes through the property setter, which with null only clears the field and raises
            // the change.
            this.SelectedZipTown = null;
            this.ResetDomicileData();
        }
        /// <summary>
        /// Zip 0 and a null city mean no zip town is stored. AsyncWorkDoneZipCitiesLoaded also uses
        /// this when the stored pair is not in the loaded list.
        /// </summary>
        private void ResetDomicileData()
        {
            this.Domicile.DomicileData.ZipCode = 0;
            this.Domicile.DomicileData.City = null;
        }

        /// <summary>
        /// Changing the canton cascades: the unitary tariff flag is recomputed, municipalities are
        /// reloaded (which may pick a new municipality, parishes and coefficients), and tooltips
        /// and coefficients are refreshed. The whole chain shares one delayed recalculation.
        /// </summary>
        public CantonType SelectedCanton
        {
            get => this.Domicile.DomicileData.Canton;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.DomicileData.Canton = value;
                    this.HasUnitaryTariff = CommonLogic.HasUnitaryTariff(this.Year, this.Domicile.DomicileData.Canton);
                    // Runs without an old year, so a municipality that no longer fits the canton
                    // is replaced by the canton's principal city or, failing that, the first
                    // available one.
                    this.ReloadMunicipalities();

                    this.RaisePropertyChanged(() => this.SelectedCanton);
                    this.RaisePropertyChanged(() => this.SelectedCantonString);

                    this.UpdateTaxableValuesTooltip();
                    this.ReloadCoefficients();
                }
            }
        }

        /// <summary>
        /// Public so it can be called from outside. The coefficient properties are plain
        /// auto-properties, so their change notifications must be raised here by hand.
        /// </summary>
        public void ReloadCoefficients()
        {
            this.CantonCoefficient = this.logic.CantonCoefficientText(this.SelectedCanton, this.Domicile.Year, false);
            this.MunicipalityCoefficient = this.logic.MunicipalityCoefficientText(this.SelectedCanton, this.Domicile.Year, this.SelectedMunicipality, false);

            this.RaisePropertyChanged(() => this.CantonCoefficient);
            this.RaisePropertyChanged(() => this.MunicipalityCoefficient);
        }

        /// <summary>
        /// Raised alongside SelectedCanton because it is derived from it and has no notification of
        /// its own.
        /// </summary>
        public string SelectedCantonString => this.SelectedCanton.ToString();

        /// <summary>
        /// Writing a municipality also clears the zip town unless the write comes from a zip town
        /// selection, and it reloads the parishes and coefficients for the new municipality.
        /// </summary>
        public string SelectedMunicipality
        {
            get => this.Domicile.DomicileData.Municipality;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.DomicileData.Municipality = value;
                    this.RaisePropertyChanged(() => this.SelectedMunicipality);
                    this.RaisePropertyChanged(() => this.DomicileName);
                    this.ResetSelectedZipTown();
                    // Parishes depend on canton, year and municipality, so they are rebuilt after
                    // the new municipality is stored.
                    this.ReloadParishs();
                    this.ReloadCoefficients();
                }
            }
        }

        /// <summary>
        /// The domicile stores only the parish name. A null selection clears it.
        /// </summary>
        public ParishViewModel SelectedParishLeading
        {
            get =>  this.selectedParishLeading;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.selectedParishLeading = value;
                    this.Domicile.DomicileData.ParishLeading = value?.ParishName;
                    this.RaisePropertyChanged(() => this.SelectedParishLeading);
                }
            }
        }

        public ParishViewModel SelectedParishSecond
        {
            get => this.selectedParishSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.selectedParishSecond = value;
                    this.Domicile.DomicileData.ParishSecond = value?.ParishName;
                    this.RaisePropertyChanged(() => this.SelectedParishSecond);
                }
            }
        }

        public string CantonCoefficient { get; set; }

        public string MunicipalityCoefficient { get; set; }

        /// <summary>
        /// Turning tax at source on first goes through AskToRemoveThePaymentsAndContinue, and a
        /// false answer leaves the flag unchanged. Turning it off needs no confirmation.
        /// </summary>
        public bool IsTaxAtSource
        {
            get => this.Domicile.TaxAtSource;

            set
            {
                using (this.RecalcDelayed())
                {
                    // The return inside the using block still disposes the delay scope, so the
                    // cancelled path ends the scope like the normal one.
                    if (value && !this.AskToRemoveThePaymentsAndContinue())
                    {
                        return;
                    }

                    // Must be written before SetSelectTaxAtSourceCanton, which reads IsTaxAtSource
                    // to decide whether to set or clear the tax-at-source canton.
                    this.Domicile.TaxAtSource = value;
                    this.RaisePropertyChanged(() => this.AddButtonEnabled);
                    this.SetSelectTaxAtSourceCanton();
                    this.RaisePropertyChanged(() => this.IsTaxAtSource);
                    this.RaisePropertyChanged(() => this.DomicileName);
                }
            }
        }

        /// <summary>
        /// The canton used for tax at source. GetDomicileName shows it in place of municipality and
        /// canton while tax at source is on.
        /// </summary>
        public CantonType? SelectedTaxAtSourceCanton
        {
            get => this.Domicile.TaxAtSourceCanton;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxAtSourceCanton = value;
                    this.RaisePropertyChanged(() => this.SelectedTaxAtSourceCanton);
                    this.RaisePropertyChanged(() => this.DomicileName);
                }
            }
        }

        #region TaxableCantonLeading / TaxableCantonLeadingOverridden / IsTaxableCantonLeadingOverridden

        /// <summary>
        /// The calculated value from the result, 0 without a result. TaxableCantonLeadingOverridden
        /// below is the value stored on the domicile, null when not entered.
        /// </summary>
        public decimal TaxableCantonLeading => this.Result?.TaxableValueResult.TaxableCantonLeading ?? 0;

        /// <summary>
        /// The Is...Overridden flag is raised along with the value, after the delayed recalculation
        /// scope has closed.
        /// </summary>
        public decimal? TaxableCantonLeadingOverridden
        {
            get => this.Domicile.TaxableValue.TaxableCantonLeading;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.TaxableCantonLeading = value;
                }

                this.RaisePropertyChanged(() => this.TaxableCantonLeadingOverridden);
                this.RaisePropertyChanged(() => this.IsTaxableCantonLeadingOverridden);
            }
        }

        /// <summary>
        /// These flags are true while the person has at least one payment view model. AddPayment
        /// and RefreshViewProperties raise them because they depend on the payment counts.
        /// </summary>
        public bool IsTaxableCantonLeadingOverridden => this.PaymentLeadingViewModels.Count > 0;

        #endregion

        /// <summary>
        /// Rebuilt by UpdateTaxableValuesTooltip. Null when the logic returns no text for the year
        /// and canton.
        /// </summary>
        public object TaxableValuesTooltip { get; private set; }

        #region TaxableCantonSecond / TaxableCantonSecondOverridden / IsTaxableCantonSecondOverridden

        public decimal TaxableCantonSecond => this.Result?.TaxableValueResult.TaxableCantonSecond ?? 0;

        public decimal? TaxableCantonSecondOverridden
        {
            get => this.Domicile.TaxableValue.TaxableCantonSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.TaxableCantonSecond = value;
                }

                this.RaisePropertyChanged(() => this.TaxableCantonSecondOverridden);
                this.RaisePropertyChanged(() => this.IsTaxableCantonSecondOverridden);
            }
        }

        public bool IsTaxableCantonSecondOverridden => this.PaymentSecondViewModels.Count > 0;

        #endregion

        #region TaxableFederalLeading / TaxableFederalLeadingOverridden / IsTaxableFederalLeadingOverridden

        public decimal TaxableFederalLeading => this.Result?.TaxableValueResult.TaxableFederalLeading ?? 0;

        public decimal? TaxableFederalLeadingOverridden
        {
            get => this.Domicile.TaxableValue.TaxableFederalLeading;

            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.TaxableFederalLeading = value;
                }

                this.RaisePropertyChanged(() => this.TaxableFederalLeadingOverridden);
                this.RaisePropertyChanged(() => this.IsTaxableFederalLeadingOverridden);
            }
        }

        public bool IsTaxableFederalLeadingOverridden => this.PaymentLeadingViewModels.Count > 0;

        #endregion

        #region TaxableFederalSecond / TaxableFederalSecondOverridden / IsTaxableFederalSecondOverridden

        public decimal TaxableFederalSecond => this.Result?.TaxableValueResult.TaxableFederalSecond ?? 0;

        public decimal? TaxableFederalSecondOverridden
        {
            get => this.Domicile.TaxableValue.TaxableFederalSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.TaxableFederalSecond = value;
                }

                this.RaisePropertyChanged(() => this.TaxableFederalSecondOverridden);
                this.RaisePropertyChanged(() => this.IsTaxableFederalSecondOverridden);
            }
        }

        public bool IsTaxableFederalSecondOverridden => this.PaymentSecondViewModels.Count > 0;

        #endregion

        #region RatedefCantonLeading / RatedefCantonLeadingOverridden / IsRatedefCantonLeadingOverridden

        public decimal RatedefCantonLeading => this.Result?.TaxableValueResult.RatedefCantonLeading ?? 0;

        public decimal? RatedefCantonLeadingOverridden
        {
            get => this.Domicile.TaxableValue.RatedefCantonLeading;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.RatedefCantonLeading = value;
                }

                this.RaisePropertyChanged(() => this.RatedefCantonLeadingOverridden);
                this.RaisePropertyChanged(() => this.IsRatedefCantonLeadingOverridden);
            }
        }

        public bool IsRatedefCantonLeadingOverridden => this.PaymentLeadingViewModels.Count > 0;

        #endregion

        #region RatedefCantonSecond / RatedefCantonSecondOverridden / IsRatedefCantonSecondOverridden

        public decimal RatedefCantonSecond => this.Result?.TaxableValueResult.RatedefCantonSecond ?? 0;

        public decimal? RatedefCantonSecondOverridden
        {
            get => this.Domicile.TaxableValue.RatedefCantonSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.RatedefCantonSecond = value;
                }

                this.RaisePropertyChanged(() => this.RatedefCantonSecondOverridden);
                this.RaisePropertyChanged(() => this.IsRatedefCantonSecondOverridden);
            }
        }

        public bool IsRatedefCantonSecondOverridden => this.PaymentSecondViewModels.Count > 0;

        #endregion

        #region RatedefFederalLeading / RatedefFederalLeadingOverridden / IsRatedefFederalLeadingOverridden

        public decimal RatedefFederalLeading => this.Result?.TaxableValueResult.RatedefFederalLeading ?? 0;

        public decimal? RatedefFederalLeadingOverridden
        {
            get => this.Domicile.TaxableValue.RatedefFederalLeading;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.RatedefFederalLeading = value;
                }

                this.RaisePropertyChanged(() => this.RatedefFederalLeadingOverridden);
                this.RaisePropertyChanged(() => this.IsRatedefFederalLeadingOverridden);
            }
        }

        /// <summary>
        /// Unlike the canton and taxable flags, both federal rate flags are true when either person
        /// has a payment.
        /// </summary>
        public bool IsRatedefFederalLeadingOverridden => this.PaymentSecondViewModels.Count > 0 || this.PaymentLeadingViewModels.Count > 0;

        #endregion

        #region RatedefFederalSecond / RatedefFederalSecondOverridden / IsRatedefFederalSecondOverridden

        public decimal RatedefFederalSecond => this.Result?.TaxableValueResult.RatedefFederalSecond ?? 0;

        public decimal? RatedefFederalSecondOverridden
        {
            get => this.Domicile.TaxableValue.RatedefFederalSecond;
            set
            {
                using (this.VariantViewModel.RecalcDelayed())
                {
                    this.Domicile.TaxableValue.RatedefFederalSecond = value;
                }

                this.RaisePropertyChanged(() => this.RatedefFederalSecondOverridden);
                this.RaisePropertyChanged(() => this.IsRatedefFederalSecondOverridden);
            }
        }

        public bool IsRatedefFederalSecondOverridden => this.PaymentSecondViewModels.Count > 0 || this.PaymentLeadingViewModels.Count > 0;

        #endregion

        #region MarginalTaxRate

        /// <summary>
        /// Taken from the total taxes view model, which TaxPayerResultsChanged updates with each
        /// result.
        /// </summary>
        public decimal? MarginalTaxRate => this.TaxesTotal?.MarginalTaxRate;

        #endregion

        #region Partnership

        /// <summary>
        /// Read from the variant's result partnership. AskToRemoveThePaymentsAndContinue,
        /// ResetPayments and SetIsSecondPersonEnabled use it to decide whether second-person
        /// payments are kept or created.
        /// </summary>
        public bool IsSecondPersonActive => CommonHelper.IsSecondPersonActive(this.VariantViewModel.Result.Partnership);

        #endregion

        public DataTemplate TooltipTemplate => InfoTooltipObject.GetDataTemplate();

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new domicile with default payments, copies selected settings from the first
        /// domicile of the variant's leading tax payer, and inserts it directly after this one in
        /// both sequence order and the view list.
        /// </summary>
        private void AddNewDomicile()
        {
            using (this.VariantViewModel.RecalcDelayed())
            {
                var repo = Repository.Instance.ProvidenceCapitalVariants;
                var newDomicile = repo.CreateProvidencecapitalDomicile();

                // Default payments are added before the domicile reaches the tax payer, so the new
                // view model's LoadPayments sees them.
                DomicileHelper.AddDefaultPayments(newDomicile);

                // When such a domicile exists, the copy covers canton, municipality, year,
                // children, tariff and parishes. Zip, city, ages, federal tariff and tax-at-source
                // settings keep the repository's defaults.
                var preDomicile = this.VariantViewModel.Variant.TaxPayerLeading.Domiciles.FirstOrDefault();

                if (preDomicile != null)
                {
                    newDomicile.DomicileData.Canton = preDomicile.DomicileData.Canton;
                    newDomicile.DomicileData.Municipality = preDomicile.DomicileData.Municipality;
                    newDomicile.Year = preDomicile.Year;
                    newDomicile.ChildrenCount = preDomicile.ChildrenCount;
                    newDomicile.ChildrenResponsibility = preDomicile.ChildrenResponsibility;
                    newDomicile.Tariff = preDomicile.Tariff;
                    newDomicile.DomicileData.ParishLeading = preDomicile.DomicileData.ParishLeading;
                    newDomicile.DomicileData.ParishSecond = preDomicile.DomicileData.ParishSecond;
                }

                // Example: this domicile has Sequence 2, so the new one gets 3.
                // ResetDomicilesSequence then moves existing domiciles with 3 or more up by one,
                // so the new domicile is not yet in the list at this point.
                newDomicile.Sequence = this.Domicile.Sequence + 1;
                this.ResetDomicilesSequence(newDomicile.Sequence);

                repo.AddProvidencecapitalDomicileToTaxPayer(this.TaxPayerViewModel.TaxPayer, newDomicile);

                // The new view model goes right after this one. Its constructor runs inside this
                // method's delay scope, so the setup causes one recalculation.
                var index = this.TaxPayerViewModel.Domiciles.IndexOf(this) + 1;
                var domicileVm = new DomicileViewModel(newDomicile, this.VariantViewModel, this.TaxPayerViewModel);
                this.TaxPayerViewModel.Domiciles.Insert(index, domicileVm);
            }
        }

        /// <summary>
        /// Dispose runs first to detach the result and family handlers, so the removed view model
        /// no longer reacts to later results.
        /// </summary>
        private void DeleteDomicile()
        {
            using (this.VariantViewModel.RecalcDelayed())
            {
                this.Dispose();
                this.TaxPayerViewModel.Domiciles.Remove(this);
                Repository.Instance.ProvidenceCapitalVariants.RemoveProvidencecapitalDomicileFromTaxPayer(TaxPayerViewModel.TaxPayer, this.Domicile);
            }
        }

        /// <summary>
        /// The command parameter is not used; only the number of domiciles decides.
        /// </summary>
        private bool CanDelete(object o)
        {
            return this.TaxPayerViewModel.Domiciles.Count > 1;
        }

        /// <summary>
        /// Opens the family edit mode on the main view model for this variant. The call is wrapped
        /// in the statistics helper, which logs how long it takes.
        /// </summary>
        private void StartFamilyEditMode()
        {
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(2001, "open providence family mode"))
            {
                this.VariantViewModel.MainViewModel.StartEditMode(this.VariantViewModel);
            }
        }

        /// <summary>
        /// Passed to each PaymentViewModel as its removal callback. The view model is disposed,
        /// then removed from the matching list together with its payment from the domicile.
        /// </summary>
        private void RemovePayment(PaymentViewModel paymentViewModel, bool removeInBackupCollection)
        {
            using (this.RecalcDelayed())
            {
                paymentViewModel.Dispose();

                var payment = paymentViewModel.Payment;

                // Leading payments are never placed in backupPaymentSecond, so this branch returns
                // without touching it.
                if (payment.ForLeading)
                {
                    this.PaymentLeadingViewModels.Remove(paymentViewModel);
                    this.Domicile.PaymentsLeading.Remove(payment);
                    return;
                }

                this.PaymentSecondViewModels.Remove(paymentViewModel);
                this.Domicile.PaymentsSecond.Remove(payment);

                // ResetPayments passes true so the backup follows the removal. Other callers
                // decide through this argument whether the payment can be restored later from the
                // backup.
                if (removeInBackupCollection)
                {
                    this.backupPaymentSecond.Remove(paymentViewModel.Payment);
                }
            }
        }

        /// <summary>
        /// Creates a payment through the repository, adds it to the domicile and to the matching
        /// view list, then raises the four override flags of that person, whose values depend on
        /// the payment count.
        /// </summary>
        private void AddPayment(bool forLeading = true)
        {
            using (this.RecalcDelayed())
            {
                var newPayment = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalPayment();
                var paymentVm = new PaymentViewModel(this, newPayment, this.RemovePayment);
                newPayment.ForLeading = forLeading;

                if (forLeading)
                {
                    this.Domicile.PaymentsLeading.Add(newPayment);
                    this.PaymentLeadingViewModels.Add(paymentVm);
                    this.RaisePropertyChanged(() => this.IsTaxableCantonLeadingOverridden);
                    this.RaisePropertyChanged(() => this.IsTaxableFederalLeadingOverridden);
                    this.RaisePropertyChanged(() => this.IsRatedefCantonLeadingOverridden);
                    this.RaisePropertyChanged(() => this.IsRatedefFederalLeadingOverridden);
                }
                else
                {
                    this.Domicile.PaymentsSecond.Add(newPayment);
                    this.PaymentSecondViewModels.Add(paymentVm);
                    // Second-person payments also go into the backup, so they survive the second
                    // person being switched off and on again in SetIsSecondPersonEnabled.
                    this.backupPaymentSecond.Add(newPayment);
                    this.RaisePropertyChanged(() => this.IsTaxableCantonSecondOverridden);
                    this.RaisePropertyChanged(() => this.IsTaxableFederalSecondOverridden);
                    this.RaisePropertyChanged(() => this.IsRatedefCantonSecondOverridden);
                    this.RaisePropertyChanged(() => this.IsRatedefFederalSecondOverridden);
                }

                // Asks the new payment view model to expand so it is visible for editing at once.
                paymentVm.OnExpandRequested();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates every collection the other initialization steps fill. Must run before
        /// LoadPayments and Initialize.
        /// </summary>
        private void InitializeCollections()
        {
            this.PaymentLeadingViewModels = new ObservableCollection<PaymentViewModel>();
            this.PaymentSecondViewModels = new ObservableCollection<PaymentViewModel>();

            this.AvailableParishsLeading = new ObservableCollection<ParishViewModel>();
            this.AvailableParishsSecond = new ObservableCollection<ParishViewModel>();

            this.AvailableTariffs = new List<EnumLocalized<TariffType>>();

            this.AvailableCantons = new ObservableCollection<CantonType>();

            this.AvailableChildrenResponsibilities = new List<EnumLocalized<ChildrenResponsibilityType>>();

            this.AvailableYears = new List<ComboboxItem<int>>();

            this.AvailableZipTowns = new ObservableCollection<ZipCityViewModel>();
            this.AvailableMunicipalities = new ObservableCollection<string>();

            // Each list holds exactly the one taxes view model created beside it. The same
            // instances are updated later, never replaced.
            this.TaxesLeading = new TaxesViewModel();
            this.TaxesLeadingList = new ObservableCollection<TaxesViewModel> { this.TaxesLeading };

            this.TaxesSecond = new TaxesViewModel();
            this.TaxesSecondList = new ObservableCollection<TaxesViewModel> { this.TaxesSecond };

            this.TaxesTotal = new TaxesTotalViewModel();
            this.TaxesTotalList = new ObservableCollection<TaxesTotalViewModel> { this.TaxesTotal };

            var cSTE = new CantonTypeLocalizer();
            this.Cantons.AddRange(cSTE.GetLocalizedEnumList());
        }

        /// <summary>
        /// Fills the year, tariff, children and canton lists, ensures the stored canton is one of
        /// the available ones, loads municipalities and zip towns, and restores the parish
        /// selections from the stored names.
        /// </summary>
        private void Initialize()
        {
            // Each fiscal year becomes an item whose value is the year and whose text is the same
            // number as a string.
            foreach (var fiscalYear in this.logic.GetFiscalYearsIndividuals().ToList())
            {
                var item = new ComboboxItem<int>(fiscalYear, fiscalYear.ToString());
                this.AvailableYears.Add(item);
            }

            var tTLocalizer = new TariffTypeLocalizer();
            this.AvailableTariffs.AddRange(tTLocalizer.GetLocalizedEnumList());

            var cRTLocalizer = new ChildrenResponsibilityTypeLocalizer();
            this.AvailableChildrenResponsibilities.AddRange(cRTLocalizer.GetLocalizedEnumList());

            this.AvailableCantons.Clear();
            this.AvailableCantons.AddRange(this.logic.GetAvailableCantons());

            // A stored canton that is not offered is replaced by the first available one through
            // the setter, which also reloads municipalities and coefficients. With no available
            // cantons nothing changes.
            if (!this.AvailableCantons.Contains(this.Domicile.DomicileData.Canton) && this.AvailableCantons.Count > 0)
            {
                this.SelectedCanton = this.AvailableCantons[0];
            }

            // Runs even when the canton setter already reloaded, so the municipality, parish and
            // coefficient state always matches the stored canton.
            this.ReloadMunicipalities();
            this.ReloadZipCities(true);

            // Sets the backing fields directly, so the domicile's parish names are not rewritten.
            // SingleOrDefault gives null when no parish matches and throws if the name occurs more
            // than once.
            this.selectedParishLeading = this.AvailableParishsLeading.SingleOrDefault((p) => p.ParishName == this.Domicile.DomicileData.ParishLeading);
            this.selectedParishSecond = this.AvailableParishsSecond.SingleOrDefault((p) => p.ParishName == this.Domicile.DomicileData.ParishSecond);
        }

        /// <summary>
        /// While tax at source is on, keeps an already chosen tax-at-source canton or defaults it
        /// to the domicile canton. When it is off, the tax-at-source canton is cleared.
        /// </summary>
        private void SetSelectTaxAtSourceCanton()
        {
            if (this.IsTaxAtSource)
            {
                this.SelectedTaxAtSourceCanton = this.SelectedTaxAtSourceCanton ?? this.SelectedCanton;
                return;
            }

            this.SelectedTaxAtSourceCanton = null;
        }

        /// <summary>
        /// Only the leading payments get view models here. Second-person payments go into the
        /// backup, and secondFilled is reset, so SetIsSecondPersonEnabled builds their view models
        /// once the second person is active.
        /// </summary>
        private void LoadPayments()
        {
            // Existing view models are disposed before the list is cleared, so none is left behind
            // undisposed.
            this.PaymentLeadingViewModels.ForEach((paymentVm) =>
            {
                paymentVm.Dispose();
            });

            this.PaymentLeadingViewModels.Clear();
            foreach (var payment in this.Domicile.PaymentsLeading)
            {
                var paymentVm = new PaymentViewModel(this, payment, this.RemovePayment);
                this.PaymentLeadingViewModels.Add(paymentVm);
            }

            this.PaymentSecondViewModels.ForEach((paymentVm) =>
            {
                paymentVm.Dispose();
            });

            this.PaymentSecondViewModels.Clear();
            this.backupPaymentSecond.Clear();
            foreach (var payment in this.Domicile.PaymentsSecond)
            {
                this.backupPaymentSecond.Add(payment);
            }

            this.secondFilled = false;
        }

        /// <summary>
        /// Moves every domicile of this tax payer whose sequence is at or above the given value one
        /// step past its predecessor. Example with sequence 3 and existing 1, 2, 3, 4: 1 and 2 are
        /// skipped, 3 becomes 4, and 4 becomes 5.
        /// </summary>
        private void ResetDomicilesSequence(int sequence)
        {
            // Walking in sequence order with the running ++sequence keeps the shifted numbers
            // contiguous even when gaps existed.
            foreach (var item in this.TaxPayerViewModel.Domiciles.OrderBy(d => d.Domicile.Sequence))
            {
                if (item.Domicile.Sequence < sequence)
                {
                    continue;
                }

                item.Domicile.Sequence = ++sequence;
            }
        }

        /// <summary>
        /// Rebuilds the municipality list for the current canton and year and keeps the stored
        /// municipality valid. oldTaxYear is given only when the year changed and lets the old
        /// municipality be mapped into the new year.
        /// </summary>
        private void ReloadMunicipalities(int? oldTaxYear = null)
        {
            // Captured before the list is rebuilt, so the previous choice can be kept when it
            // still exists.
            var municipalityOld = this.Domicile.DomicileData.Municipality;

            this.AvailableMunicipalities.Clear();

            // Municipalities are looked up only for a canton value that is defined in CantonType.
            // Otherwise the list stays empty.
            if (Enum.IsDefined(typeof(CantonType), this.Domicile.DomicileData.Canton))
            {
                this.AvailableMunicipalities.AddRange(this.logic.GetAvailableMunicipalitiesInCanton(this.Domicile.DomicileData.Canton, this.Year));
            }

            // Falls back to the first available canton, or to the enum value 0 when no cantons are
            // available.
            if (!this.AvailableCantons.Contains(this.Domicile.DomicileData.Canton))
            {
                this.Domicile.DomicileData.Canton = this.AvailableCantons.Count > 0 ? this.AvailableCantons[0] : 0;
            }

            // A still-valid municipality is written straight to the domicile, without the setter's
            // zip reset and parish reload; those reloads follow at the end of this method.
            if (this.AvailableMunicipalities.Contains(municipalityOld))
            {
                this.Domicile.DomicileData.Municipality = municipalityOld;
            }
            else
            {
                // Chooses a replacement: GetTargetMunicipality maps the old municipality from the
                // old year to the current year, and without an old year the canton's principal
                // city is used.
                string municipality = oldTaxYear.HasValue ? this.logic.GetTargetMunicipality(oldTaxYear.Value, this.Domicile.DomicileData.Canton, municipalityOld, this.Year) : this.logic.GetPrincipalCity(this.Domicile.DomicileData.Canton, this.Year);

                if (this.AvailableMunicipalities.Contains(municipality))
                {
                    this.SelectedMunicipality = municipality;
                }
                else
                {
                    // When the candidate is not in the list, the first available municipality is
                    // used, or null for an empty list. The setter also resets the zip town and
                    // reloads parishes and coefficients.
                    this.SelectedMunicipality = this.AvailableMunicipalities.Count > 0 ? this.AvailableMunicipalities[0] : null;
                }
            }

            // Notifications are raised and parishes and coefficients reloaded on every path,
            // including the one that kept the old municipality without calling its setter.
            this.RaisePropertyChanged(() => this.DomicileName);
            this.RaisePropertyChanged(() => this.SelectedMunicipality);
            this.ReloadParishs();
            this.ReloadCoefficients();
        }

        /// <summary>
        /// Loads the zip and city list for the current year on a thread pool task and hands the
        /// result to AsyncWorkDoneZipCitiesLoaded on the synchronization context of the caller.
        /// </summary>
        private void ReloadZipCities(bool isFirstInit)
        {
            var taskFactory = Task.Factory.StartNew(() =>
            {
                // Select is deferred, so the ZipCityViewModel objects are created only when
                // AsyncWorkDoneZipCitiesLoaded enumerates the result with AddRange, on the
                // continuation's context.
                var testResult = this.logic.ReloadZipCityList(this.Year).Select(c =>
                {
                    var zipCityBfsCantonViewModel =
                        new ZipCityViewModel(c);
                    return zipCityBfsCantonViewModel;
                });

                return testResult;
            });

            // FromCurrentSynchronizationContext captures the caller's context, so when called from
            // the UI thread the collection is changed on that thread.
            taskFactory.ContinueWith(t => this.AsyncWorkDoneZipCitiesLoaded(t.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Replaces the zip town list and re-selects the entry that matches both the stored zip
        /// code and city.
        /// </summary>
        private void AsyncWorkDoneZipCitiesLoaded(IEnumerable<ZipCityViewModel> result)
        {
            this.AvailableZipTowns.Clear();
            this.AvailableZipTowns.AddRange(result);

            // The backing field is set directly so that setting the selection does not re-derive
            // canton and municipality from the zip town.
            this.selectedZipTown = this.AvailableZipTowns.FirstOrDefault(z => z.Value.Zip == this.Domicile.DomicileData.ZipCode &&
            z.Value.City == this.Domicile.DomicileData.City);

            this.RaisePropertyChanged<ZipCityViewModel>(() => this.SelectedZipTown);

            // When the stored pair is not in the loaded list, zip and city are cleared on the
            // domicile, so the stored data never names a zip town the list cannot show.
            if (this.selectedZipTown == null)
            {
                this.ResetDomicileData();
            }
        }

        /// <summary>
        /// Rebuilds the parish lists and selections for both persons. Without a municipality it
        /// does nothing and the current lists and selections stay as they are.
        /// </summary>
        public void ReloadParishs()
        {
            // The denomination for each person is worked out from the tax payer's assigned
            // persons, both stored denominations and the variant's family; the last argument
            // chooses the leading (true) or second (false) person.
            if (this.SelectedMunicipality != null)
            {
                var denominationLeading =
                    CommonHelper.GetDenominationFromAssignedPerson(this.TaxPayerViewModel.TaxPayer.AssignedPersons,
                        this.TaxPayerViewModel.TaxPayer.DenominationLeading,
                        this.TaxPayerViewModel.TaxPayer.DenominationSecond, this.VariantViewModel.Family, true);

                var denominationSecond =
                    CommonHelper.GetDenominationFromAssignedPerson(this.TaxPayerViewModel.TaxPayer.AssignedPersons,
                        this.TaxPayerViewModel.TaxPayer.DenominationLeading,
                        this.TaxPayerViewModel.TaxPayer.DenominationSecond, this.VariantViewModel.Family, false);

                // ReloadsParishesAndGetSelectedParish fills the given collection and returns the
                // parish to select for the stored name. The value goes through the setter, so the
                // domicile's parish name is updated as well.
                SelectedParishLeading = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(AvailableParishsLeading, denominationLeading, SelectedCanton, Domicile.Year, SelectedMunicipality, Domicile.DomicileData.ParishLeading);
                SelectedParishSecond = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(AvailableParishsSecond, denominationSecond, SelectedCanton, Domicile.Year, SelectedMunicipality, Domicile.DomicileData.ParishSecond);
            }
        }

        /// <summary>
        /// The canton is set before the municipality, because the canton setter reloads the
        /// municipality list that the municipality must belong to. Both go through their setters
        /// with their reload side effects.
        /// </summary>
        private void SetCantonAndMunicipality(ZipCityViewModel selZipTown)
        {
            this.SelectedCanton = this.logic.GetCantonFromZip(selZipTown.Value.Zip, this.Year, selZipTown.Value.City);
            this.SelectedMunicipality = this.logic.GetMunicipalFromZip(selZipTown.Value.Zip, this.Year, selZipTown.Value.City);
        }
        #endregion

        #region Result Changed Methods

        /// <summary>
        /// Handler for changes of the tax payer's Result dependency property, attached in
        /// SubscribeEvents.
        /// </summary>
        private void TaxPayerResultsChanged(object sender, EventArgs eventArgs)
        {
            // Picks this domicile's entry by Id. SingleOrDefault throws if the result holds more
            // than one entry with the same Id.
            var domicileResult =
                this.TaxPayerViewModel.Result.CapitalDomicileResults.SingleOrDefault(p => p.DomicileId == this.Domicile.Id);

            // Without a matching entry the previous result and displayed values stay in place.
            if (domicileResult == null)
            {
                return;
            }

            this.Result = domicileResult;

            // The three taxes view models get their parts of the result before the notifications
            // are raised, so MarginalTaxRate already reads the new total.
            this.TaxesLeading.Result = domicileResult.TaxesLeadingResult;
            this.TaxesSecond.Result = domicileResult.TaxesSecondResult;
            this.TaxesTotal.Result = domicileResult.TaxesTotalResult;

            this.RefreshViewProperties();
        }

        /// <summary>
        /// Handler for changes of the variant's Family dependency property.
        /// IsEditModeFamilyDataModified reads the family on each call, so only a notification is
        /// needed.
        /// </summary>
        private void VariantFamilyChanged(object sender, EventArgs e)
        {
            this.RaisePropertyChanged(() => this.IsEditModeFamilyDataModified);
        }
        #endregion

        #region Payment

        /// <summary>
        /// Runs before tax at source is turned on. With more than one payment for either person the
        /// user must confirm, and on OK each list is cut down to its first payment. Otherwise
        /// missing payments are added so each person who needs one has exactly one.
        /// </summary>
        private bool AskToRemoveThePaymentsAndContinue()
        {
            // Example: two leading payments and one second payment trigger the question; one
            // leading payment and no second payment do not.
            if (this.PaymentLeadingViewModels.Count > 1 || this.PaymentSecondViewModels.Count > 1)
            {
                var result =
                    DXMessageBox.Show(
                        Application.Current.MainWindow,
                        Properties.Resources.TaxAtSourceMessageBoxText,
                        Properties.Resources.TaxAtSourceMessageBoxTitle,
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Question,
                        MessageBoxResult.Yes,
                        MessageBoxOptions.None,
                        FloatingMode.Popup);

                // The box shows OK and Cancel buttons, so anything other than OK, including
                // closing it, cancels the change.
                if (result != MessageBoxResult.OK)
                {
                    return false;
                }

                // This path returns without adding a leading payment; only ResetPayments can add a
                // second-person payment here.
                this.ResetPayments();
                return true;
            }

            // A leading payment is always ensured. A second-person payment is added only when the
            // second person is active.
            if (!this.PaymentLeadingViewModels.Any())
            {
                this.AddPayment();
            }

            if (!this.PaymentSecondViewModels.Any() && this.IsSecondPersonActive)
            {
                this.AddPayment(false);
            }

            return true;
        }

        /// <summary>
        /// Keeps only the first payment of each person, compared by Id, and adds a second-person
        /// payment if none is left while the second person is active.
        /// </summary>
        private void ResetPayments()
        {
            if (this.Domicile == null)
            {
                return;
            }

            // With no leading payment view models nothing is removed for the leading person.
            var firstPaymentVm = this.PaymentLeadingViewModels.FirstOrDefault();

            if (firstPaymentVm != null)
            {
                var firstPayment = firstPaymentVm.Payment;
                // ToList copies the matches first, because RemovePayment changes the collection
                // being filtered. Leading payments are not in the backup, so false is passed.
                this.PaymentLeadingViewModels.Where(paymentVm => paymentVm.Payment.Id != firstPayment.Id).ToList().ForEach(item => this.RemovePayment(item, false));
            }

            firstPaymentVm = this.PaymentSecondViewModels.FirstOrDefault();

            if (firstPaymentVm != null)
            {
                var firstPayment = firstPaymentVm.Payment;
                // Passing true also removes these payments from backupPaymentSecond, so the backup
                // matches the domicile and the view.
                this.PaymentSecondViewModels.Where(paymentVm => paymentVm.Payment.Id != firstPayment.Id).ToList().ForEach(item => this.RemovePayment(item, true));
            }

            // Covers an empty second-person list, so an active second person ends up with one
            // payment.
            if (this.PaymentSecondViewModels.Count == 0 && this.IsSecondPersonActive)
            {
                this.AddPayment(false);
            }
        }

        #endregion

        #region Refreshing the View
        /// <summary>
        /// Raises change notifications for every property derived from Result or from the payment
        /// counts, then rebuilds the taxable values tooltip. It is called after each new result.
        /// </summary>
        private void RefreshViewProperties()
        {
            // result changed

            // fincome taxable values
            this.RaisePropertyChanged(() => this.TaxableCantonLeading);
            this.RaisePropertyChanged(() => this.IsTaxableCantonLeadingOverridden);
            this.RaisePropertyChanged(() => this.TaxableCantonSecond);
            this.RaisePropertyChanged(() => this.IsTaxableCantonSecondOverridden);
            this.RaisePropertyChanged(() => this.TaxableFederalLeading);
            this.RaisePropertyChanged(() => this.IsTaxableFederalLeadingOverridden);
            this.RaisePropertyChanged(() => this.TaxableFederalSecond);
            this.RaisePropertyChanged(() => this.IsTaxableFederalSecondOverridden);
            this.RaisePropertyChanged(() => this.RatedefCantonLeading);
            this.RaisePropertyChanged(() => this.IsRatedefCantonLeadingOverridden);
            this.RaisePropertyChanged(() => this.RatedefCantonSecond);
            this.RaisePropertyChanged(() => this.IsRatedefCantonSecondOverridden);
            this.RaisePropertyChanged(() => this.RatedefFederalLeading);
            this.RaisePropertyChanged(() => this.IsRatedefFederalLeadingOverridden);
            this.RaisePropertyChanged(() => this.RatedefFederalSecond);
            this.RaisePropertyChanged(() => this.IsRatedefFederalSecondOverridden);
            
            // tariff
            this.RaisePropertyChanged(() => this.Tariff);
            this.RaisePropertyChanged(() => this.TariffOverridden);
            this.RaisePropertyChanged(() => this.IsTariffOverridden);
            this.RaisePropertyChanged(() => this.TariffFederation);
            this.RaisePropertyChanged(() => this.TariffFederationOverridden);
            this.RaisePropertyChanged(() => this.IsTariffFederationOverridden);
            this.RaisePropertyChanged(() => this.MarginalTaxRate);
            
            //other
            this.RaisePropertyChanged(() => this.AgeLeading);
            this.RaisePropertyChanged(() => this.AgeLeadingOverridden);
            this.RaisePropertyChanged(() => this.IsAgeLeadingOverridden);
            this.RaisePropertyChanged(() => this.AgeSecond);
            this.RaisePropertyChanged(() => this.AgeSecondOverridden);
            this.RaisePropertyChanged(() => this.IsAgeSecondOverridden);
            this.RaisePropertyChanged(() => this.ChildrenCount);
            this.RaisePropertyChanged(() => this.ChildrenCountOverridden);
            this.RaisePropertyChanged(() => this.IsChildrenCountOverridden);
            this.RaisePropertyChanged(() => this.ChildrenResponsibility);
            this.RaisePropertyChanged(() => this.ChildrenResponsibilityOverridden);
            this.RaisePropertyChanged(() => this.IsChildrenResponsibilityOverridden);
            this.RaisePropertyChanged(() => this.IsSecondPersonActive);
            
            // calculated totals
            this.RaisePropertyChanged(() => this.TotalAmountLeading);
            this.RaisePropertyChanged(() => this.TotalAmountSecond);

            // Tooltips
            this.RaisePropertyChanged(() => this.IncomeAssetTariffTooltip);
            this.UpdateTaxableValuesTooltip();
        }
        #endregion

        /// <summary>
        /// This method disables the twice recalculation and invokes one only recalculation
        /// </summary>
        /// <returns></returns>
        public DelayedCalculation<ProvidenceCapitalVariantResult> RecalcDelayed()
        {
            // Delegates to the variant reached through the tax payer, so changes from every
            // domicile of that variant share the same delayed recalculation.
            return this.TaxPayerViewModel.VariantViewModel.RecalcDelayed();
        }

        /// <summary>
        /// DependencyPropertyDescriptor.AddValueChanged is used because Result and Family are
        /// dependency properties on the other view models. Dispose must remove both handlers with
        /// the same descriptors.
        /// </summary>
        private void SubscribeEvents()
        {
            var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel));
            dependencyPropertyDescriptor.AddValueChanged(this.TaxPayerViewModel, this.TaxPayerResultsChanged);

            var dependencyPropertyDescriptorVM = DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel));
            dependencyPropertyDescriptorVM.AddValueChanged(this.VariantViewModel, this.VariantFamilyChanged);
        }

        /// <summary>
        /// Rebuilt whenever the canton changes and after each result, from the current year, canton
        /// and language.
        /// </summary>
        private void UpdateTaxableValuesTooltip()
        {
            var info = ProvidenceCapitalLogic.GetProvidenceCapitalTaxableValuesTooltipText(this.Year, this.SelectedCanton,
                this.VariantViewModel.Language);

            // An empty or null text gives a null tooltip instead of an empty tooltip object.
            var text = !string.IsNullOrEmpty(info) ? InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Info, Properties.Resources.TaxableValuesTooltipTitle, info) : null;

            this.TaxableValuesTooltip = text;
            this.RaisePropertyChanged(() => this.TaxableValuesTooltip);
        }

        /// <summary>
        /// With tax at source the name is the localized tax-at-source canton, or an empty string
        /// when none is set. Otherwise it is the resource format filled with municipality and
        /// canton.
        /// </summary>
        private string GetDomicileName()
        {
            var townName = string.Empty;
            if (this.SelectedTaxAtSourceCanton != null)
            {
                townName = this.cantonTypeLocalizer.GetLocalizedString(this.SelectedTaxAtSourceCanton.Value);
            }

            // The localized canton is computed before this check but used only when tax at source
            // is on.
            if (this.IsTaxAtSource)
            {
                return townName;
            }

            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.DomicileShortNameText, this.SelectedMunicipality, this.SelectedCanton);
        }

        /// <summary>
        /// Removes the two value-changed handlers added in SubscribeEvents. The descriptors keep
        /// references to the handlers, so a view model that is not disposed keeps receiving result
        /// and family changes.
        /// </summary>
        public void Dispose()
        {
            var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel));
            dependencyPropertyDescriptor.RemoveValueChanged(this.TaxPayerViewModel, this.TaxPayerResultsChanged);

            var dependencyPropertyDescriptorVM = DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel));
            dependencyPropertyDescriptorVM.RemoveValueChanged(this.VariantViewModel, this.VariantFamilyChanged);
        }

        /// <summary>
        /// Brings the second-person payment view models in line with IsSecondPersonActive. It acts
        /// only when that state differs from secondFilled and then records the new state.
        /// </summary>
        public void SetIsSecondPersonEnabled()
        {
            var isSecondPersonActive = IsSecondPersonActive;

            if (this.secondFilled != isSecondPersonActive)
            {
                // Becoming inactive disposes and clears only the view models. The domicile's
                // PaymentsSecond and the backup keep the payments.
                if (!isSecondPersonActive)
                {
                    this.PaymentSecondViewModels.ForEach((paymentVm) =>
                    {
                        paymentVm.Dispose();
                    });

                    this.PaymentSecondViewModels.Clear();
                }
                else
                {
                    // Becoming active builds new view models from the backup. Example:
                    // secondFilled false after LoadPayments and the second person active, so the
                    // backup payments appear and secondFilled becomes true.
                    var paymentsVM = this.backupPaymentSecond.Select(p => new PaymentViewModel(this, p, this.RemovePayment));
                    this.PaymentSecondViewModels.AddRange(paymentsVM);
                }
            }

            this.secondFilled = isSecondPersonActive;
        }

        /// <summary>
        /// Sets the leading and second age flags to the same value, each raising its own change
        /// notification.
        /// </summary>
        public void SetIsAgeLeadingSeccondEnabled(bool isEnabled)
        {
            this.IsAgeLeadingEnabled = isEnabled;
            this.IsAgeSecondEnabled = isEnabled;
        }
    }
}
