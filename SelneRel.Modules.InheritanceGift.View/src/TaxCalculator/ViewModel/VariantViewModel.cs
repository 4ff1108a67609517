/*
 * Wraps one InheritanceGiftVariant for a WPF view and keeps the variant, its calculated result and
 * its canton and municipality lists in step. Edits to description, year, gift flag, canton,
 * municipality and total succession are written straight to the variant inside a RecalcDelayed
 * scope taken from the variant's own InheritanceGiftCalculationLogic. That logic raises
 * ResultChanged with a new result. The handler stores it in the Result dependency property,
 * forwards the event and refreshes the derived properties and the municipality warning tooltip.
 * Canton and year changes reload the municipality list from the shared DomicileLogic and choose a
 * fallback municipality. The clear, clone and delete commands change both the repository and the
 * main view model's Variants collection, then show a notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.InheritanceGift.View.Properties.Resources;

    public class VariantViewModel : ViewModelBase
    {
        #region dependency properties

        /// <summary>
        /// Using a DependencyProperty as the backing store for Result.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Result),
                typeof(InheritanceGiftVariantResult), typeof(VariantViewModel), new PropertyMetadata(null));

        #endregion

        #region fields

        /// <summary>
        /// Built from the wrapped variant in the constructor; its ResultChanged event is the only
        /// place Result is assigned in this class.
        /// </summary>
        private readonly InheritanceGiftCalculationLogic calculationLogic;

        /// <summary>
        /// Shared DomicileLogic instance that supplies the available cantons, the municipality
        /// lists per canton and year, and whether a municipality matters for the tax.
        /// </summary>
        private readonly DomicileLogic logic;

        /// <summary>
        /// Left padding of the municipality combobox: 10 while the warning tooltip is shown,
        /// otherwise 0.
        /// </summary>
        private Thickness comboboxMuncipalityPaddingLeftValue;

        private bool isVariantDifferenceVisible;

        private decimal variantDifference;

        private bool isMunicipalityRelevant;

        private ICommand clearVariantCommand;

        private ICommand cloneVariantCommand;

        private ICommand deleteVariantCommand;

        #endregion

        #region events

        /// <summary>
        /// Raised after Result has been replaced by a new calculation result, before the derived
        /// properties are refreshed.
        /// </summary>
        public event EventHandler<EventArgs> ResultChanged;

        #endregion

        #region properties

        public InheritanceGiftVariantResult Result
        {
            get { return (InheritanceGiftVariantResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public List<ComboboxItem<int>> AvailableYears { get; private set; }

        public ObservableCollection<CantonType> AvailableCantons { get; private set; }

        public ObservableCollection<string> AvailableMunicipalities { get; private set; }

        public IList<EnumLocalized<CantonType>> Cantons { get; } = new List<EnumLocalized<CantonType>>();

        /// <summary>
        /// Year of the variant before the most recent Year set. ReloadMunicipalities uses it to map
        /// the previous municipality onto the new year.
        /// </summary>
        public int? OldTaxYear { get; private set; }

        public Thickness ComboboxMuncipalityPaddingLeftValue
        {
            get { return comboboxMuncipalityPaddingLeftValue; }
            set
            {
                comboboxMuncipalityPaddingLeftValue = value;
                RaisePropertyChanged(() => ComboboxMuncipalityPaddingLeftValue);
            }
        }

        public object MunicipalityToolTip { get; private set; }

        /// <summary>
        /// Comes from InfoTooltipObject on every read rather than being stored.
        /// </summary>
        public DataTemplate TooltipTemplate
        {
            get { return InfoTooltipObject.GetDataTemplate(); }
        }

        public decimal TaxVariantSummary
        {
            get { return Result.VariantTotal; }
        }

        public bool IsVariantDifferenceVisible
        {
            get { return isVariantDifferenceVisible; }
            set
            {
                isVariantDifferenceVisible = value;
                RaisePropertyChanged(() => IsVariantDifferenceVisible);
            }
        }

        public decimal VariantDifference
        {
            get { return variantDifference; }
            set
            {
                variantDifference = value;
                RaisePropertyChanged(() => VariantDifference);
            }
        }

        public InheritanceGiftVariant Variant { get; private set; }

        public TaxCalculatorViewModel MainViewModel { get; private set; }

        public ObservableCollection<TaxPayerViewModel> TaxPayers { get; private set; }

        public Language Language { get; private set; }

        public string Description
        {
            get { return Variant.Description; }
            set
            {
                // The edit sits inside a delayed-recalculation scope from the calculation logic,
                // which is disposed once the change has been applied.
                using (this.RecalcDelayed())
                {
                    Variant.Description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        public int Year
        {
            get { return Variant.Year; }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Must be captured before Variant.Year is overwritten, because the reload
                    // triggered by the change notification below needs the previous year.
                    OldTaxYear = Variant.Year;

                    Variant.Year = value;
                    // This notification reaches VariantViewModelPropertyChanged, which runs
                    // ReloadMunicipalities(true) first, mapping the old municipality to the new
                    // year. The plain reload on the next line then keeps that municipality if it
                    // is in the new list.
                    RaisePropertyChanged(() => Year);
                    ReloadMunicipalities();

                    // The relationship texts of the taxpayers depend on the year, the gift flag
                    // and the canton, so each of these setters refreshes them.
                    TaxPayers.ForEach(p => p.UpdateRelationshipDynamicText());
                }
            }
        }

        public bool IsGift
        {
            get { return Variant.IsGift; }
            set
            {
                using (this.RecalcDelayed())
                {
                    Variant.IsGift = value;
                    RaisePropertyChanged(() => IsGift);
                    TaxPayers.ForEach(p => p.UpdateRelationshipDynamicText());
                }
            }
        }

        public string IsGiftGroupName { get; private set; }

        public CantonType SelectedCanton
        {
            get { return Variant.Canton; }
            set
            {
                using (this.RecalcDelayed())
                {
                    // The canton is stored before ReloadMunicipalities, which reads Variant.Canton
                    // to fetch the municipality list and to update IsMunicipalityRelevant.
                    Variant.Canton = value;
                    ReloadMunicipalities();
                    RaisePropertyChanged(() => SelectedCanton);
                    RaisePropertyChanged(() => SelectedCantonString);
                    RaisePropertyChanged(() => IsMunicipalityRelevant);

                    TaxPayers.ForEach(p => p.UpdateRelationshipDynamicText());
                    // The tooltip depends on Result, so it shows the last result available when
                    // the canton changes.
                    UpdateMunicipalityTooltip();
                }
            }
        }

        public string SelectedCantonString
        {
            get { return SelectedCanton.ToString(); }
        }

        public string SelectedMunicipality
        {
            get { return Variant.Municipality; }
            set
            {
                using (this.RecalcDelayed())
                {
                    Variant.Municipality = value;
                    RaisePropertyChanged(() => SelectedMunicipality);
                }
            }
        }

        public decimal TotalSuccession
        {
            get
            {
                if (Result != null)
                {
                    return Result.TotalSuccession;
                }

                return decimal.Zero;
            }
        }

        public decimal? TotalSuccessionOverridden
        {
            get { return Variant.TotalSuccession; }
            set
            {
                using (this.RecalcDelayed())
                {
                    // The change notifications below are raised after the scope ends, not inside
                    // it as in the other setters.
                    Variant.TotalSuccession = value;
                }

                RaisePropertyChanged(() => TotalSuccessionOverridden);
                RaisePropertyChanged(() => IsTotalSuccessionOverridden);
            }
        }

        public bool IsTotalSuccessionOverridden
        {
            get { return true; }
        }

        public bool IsMunicipalityRelevant
        {
            get { return isMunicipalityRelevant; }
            // Only ReloadMunicipalities sets this, from DomicileLogic, for the current year and
            // canton.
            private set
            {
                isMunicipalityRelevant = value;
                RaisePropertyChanged(() => IsMunicipalityRelevant);
            }
        }

        public ICommand ClearVariantCommand
        {
            // Each command is created on first access and cached in its field, so bindings always
            // receive the same instance.
            get { return this.clearVariantCommand ?? (this.clearVariantCommand = new RelayCommand(param => ClearVariant())); }
        }

        public ICommand CloneVariantCommand
        {
            get { return this.cloneVariantCommand ?? (this.cloneVariantCommand = new RelayCommand(param => CloneVariant())); }
        }

        public ICommand DeleteVariantCommand
        {
            // Deletion is enabled only while the main view model holds more than one variant, so
            // the last variant cannot be removed.
            get { return this.deleteVariantCommand ?? (this.deleteVariantCommand = new RelayCommand(param => DeleteVariant(), CanDelete)); }
        }

        #endregion

        #region constructor

        public VariantViewModel(TaxCalculatorViewModel mainViewModel, InheritanceGiftVariant variant)
        {
            if (mainViewModel == null)
            {
                throw new ArgumentNullException(nameof(mainViewModel));
            }

            if (variant == null)
            {
                throw new ArgumentNullException(nameof(variant));
            }

            MainViewModel = mainViewModel;
            Variant = variant;
            // OldTaxYear starts equal to the current year, so a later year change always has a
            // previous year to map from.
            OldTaxYear = variant.Year;

            calculationLogic = new InheritanceGiftCalculationLogic(variant);

            // The language is taken from the UI culture of the thread that builds the view model.
            Language = LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);

            // A new GUID string per instance, so the group name differs between every variant view
            // model.
            IsGiftGroupName = Guid.NewGuid().ToString();

            // Runs before the lists are built, so a variant without a description gets a unique
            // default name first.
            InitializeDescription();

            logic = DomicileLogic.Instance;

            TaxPayers = new ObservableCollection<TaxPayerViewModel>();
            AvailableCantons = new ObservableCollection<CantonType>();

            var availableFiscalYears = DomicileLogic.Instance.GetFiscalYearsIndividuals();

            this.AvailableYears = new List<ComboboxItem<int>>();


            foreach (var currentFiscalYear in availableFiscalYears)
            {
                // Each fiscal year becomes a combobox item whose label uses the invariant culture,
                // so the year shows no group separator in any culture.
                var fiscalYearItem = new ComboboxItem<int>(currentFiscalYear, currentFiscalYear.ToString(CultureInfo.InvariantCulture));

                AvailableYears.Add(fiscalYearItem);
            }

            AvailableMunicipalities = new ObservableCollection<string>();

            // Initialization and taxpayer creation run inside one delayed-recalculation scope
            // rather than each causing its own.
            using (this.RecalcDelayed())
            {
                Initialize();
                // Subscribed inside the scope, before it closes, and after Initialize has fixed
                // the canton and municipality.
                calculationLogic.ResultChanged += CalculationLogicResultChanged;

                // Taxpayer view models are created in ascending Sequence order, whatever order the
                // variant stores them in.
                foreach (var taxPayer in Variant.TaxPayers.OrderBy(d => d.Sequence))
                {
                    TaxPayers.Add(new TaxPayerViewModel(taxPayer, this));
                }
            }

            // Attached last, so the year-change reload is not active during construction.
            this.PropertyChanged += VariantViewModelPropertyChanged;
        }

        #endregion

        #region private methods

        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<InheritanceGiftVariantResult> e)
        {
            this.Result = e.Results;

            this.ResultChanged?.Invoke(this, new EventArgs());

            // Derived properties are refreshed only after the new result is stored and listeners
            // have been told.
            RefreshProperties();
        }

        private void UpdateMunicipalityTooltip()
        {
            object municipalityTooltip = null;

            // Resets to no padding and no tooltip first; the warning is added only while a result
            // exists and reports that municipality tax is not implemented.
            ComboboxMuncipalityPaddingLeftValue = new Thickness(0, 0, 0, 0);

            if (Result != null && !Result.MunicipalityTaxImplemented)
            {
                ComboboxMuncipalityPaddingLeftValue = new Thickness(10, 0, 0, 0);

                var description = Resources.InheritanceGiftMunicipalityTooltipText;

                municipalityTooltip = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Warning,
                    Resources.InheritanceGiftMunicipalityTooltipTitle, description);
            }

            MunicipalityToolTip = municipalityTooltip;
            RaisePropertyChanged(() => MunicipalityToolTip);
        }

        private void InitializeDescription()
        {
            // An existing description is kept unchanged; cloning sets it to null so that a clone
            // gets a fresh name here.
            if (!string.IsNullOrEmpty(Variant.Description))
            {
                return;
            }

            int number = 1;
            string resourceDescription = Resources.ViewVariantDescriptionText;
            string description;

            do
            {
                // The number counts up from 1 until the formatted text matches no existing variant
                // description, ignoring case. If the texts for 1 and 2 are already taken, the
                // variant gets the text for 3.
                description = string.Format(CultureInfo.CurrentCulture, resourceDescription, number++);
            }
            while (MainViewModel.Variants.Any(a => string.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));

            Variant.Description = description;
        }

        private void Initialize()
        {
            // check variant canton against lov's
            AvailableCantons.Clear();
            AvailableCantons.AddRange(this.logic.GetAvailableCantons());

            // If the stored canton is not offered, the first available canton is applied through
            // the SelectedCanton setter, which also reloads the municipalities and updates the
            // tooltip.
            if (!AvailableCantons.Contains(Variant.Canton) && AvailableCantons.Count > 0)
            {
                SelectedCanton = AvailableCantons[0];
            }

            var localizer = new CantonTypeLocalizer();
            // Cantons is appended to, not cleared; the constructor is the only caller of
            // Initialize.
            Cantons.AddRange(localizer.GetLocalizedEnumList());

            this.ReloadMunicipalities();
        }

        private void ClearVariant()
        {
            LocalizableString message;

            using (ProgressIndicator.ShowProgressIndicator())
            {
                using (this.RecalcDelayed())
                {
                    // The position is taken before the swap so the replacement appears where the
                    // cleared variant was.
                    var index = MainViewModel.Variants.IndexOf(this);

                    ExchangeAndDefaultValues.Instance.ResetExchangeObject();

                    var newVariant = Repository.Instance.InheritanceGiftVariants.CreateInheritanceGiftVariant();
                    // The new variant gets its defaults before it enters the repository and before
                    // its view model is built.
                    MainViewModel.LoadDefaultValues(newVariant);

                    Repository.Instance.InheritanceGiftVariants.RemoveInheritanceGiftVariant(Variant);
                    Repository.Instance.InheritanceGiftVariants.AddInheritanceGiftVariant(newVariant);

                    MainViewModel.Variants.Remove(this);
                    // A new view model is built for the new variant; this instance is only removed
                    // from the list.
                    MainViewModel.Variants.Insert(index, new VariantViewModel(MainViewModel, newVariant));
                }
            }

            // The notification is sent after the progress indicator has closed.
            message = MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.NotificationTextVariantCleared);
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
        }

        private void VariantViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of Year leads to a reload here; every other property change is
            // ignored.
            var property = PropertyHelper<VariantViewModel>.GetPropertyName(x => x.Year);
            if (e.PropertyName != property)
            {
                return;
            }

            ReloadMunicipalities(true);
        }

        private void CloneVariant()
        {
            LocalizableString message;

            using (ProgressIndicator.ShowProgressIndicator())
            {
                var newVariant = Repository.Instance.InheritanceGiftVariants.CloneInheritanceGiftVariant(Variant);
                // Clearing the description lets the new view model's InitializeDescription produce
                // a unique default name.
                newVariant.Description = null;
                newVariant.Sequence = Variant.Sequence + 1;

                // The following variants are renumbered before the clone is added, so the clone
                // does not take part in the renumbering.
                this.ResetVariantsSequence(newVariant.Sequence);
                Repository.Instance.InheritanceGiftVariants.AddInheritanceGiftVariant(newVariant);

                // The clone is inserted directly after this variant in the list.
                var index = MainViewModel.Variants.IndexOf(this) + 1;
                MainViewModel.Variants.Insert(index, new VariantViewModel(MainViewModel, newVariant));
            }

            message = MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.MessageVariantCloned);
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
        }

        /// <summary>
        /// Walks the variants in Sequence order and gives every variant at or above the given
        /// sequence the next number in a row. For sequences 1, 2, 3, 4 and sequence 2 the walk
        /// skips 1, then gives 2 the value 3, 3 the value 4 and 4 the value 5, which frees 2 for
        /// the clone.
        /// </summary>
        private void ResetVariantsSequence(int sequence)
        {
            foreach (var variant in MainViewModel.Variants.OrderBy(v => v.Variant.Sequence))
            {
                if (variant.Variant.Sequence >= sequence)
                {
                    variant.Variant.Sequence = ++sequence;
                }
            }
        }

        private void DeleteVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // The variant is removed from the repository before its view model leaves the
                // list, and the notification follows once the progress indicator closes.
                Repository.Instance.InheritanceGiftVariants.RemoveInheritanceGiftVariant(Variant);

                MainViewModel.Variants.Remove(this);
            }

            var message = MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.MessageVariantRemoved);
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
        }

        private bool CanDelete(object o)
        {
            return MainViewModel.Variants.Count > 1;
        }

        private void RefreshProperties()
        {
            // Each of these getters reads Result or a value set from outside, so all of them are
            // raised after every new result.
            RaisePropertyChanged(() => TotalSuccession);

            RaisePropertyChanged(() => TaxVariantSummary);
            RaisePropertyChanged(() => VariantDifference);

            UpdateMunicipalityTooltip();
        }

        #endregion

        #region methods

        public void Recalc()
        {
            calculationLogic.Recalculate();
        }

        public DelayedCalculation<InheritanceGiftVariantResult> RecalcDelayed()
        {
            // The returned object is meant for a using block, as in the setters and the
            // constructor, so the recalculation is tied to the end of that block.
            return calculationLogic.RecalculateDelayed();
        }

        private void ReloadMunicipalities(bool isYearChange = false)
        {
            // The current municipality is saved before the list is cleared, so it can be restored
            // when the new list still contains it.
            var municipalityString = Variant.Municipality;
            AvailableMunicipalities.Clear();

            IsMunicipalityRelevant = logic.IsMunicipalityRelevantForInheritanceTax(Year, SelectedCanton);

            // Municipalities are fetched only for a canton value defined in CantonType; otherwise
            // the list stays empty.
            if (Enum.IsDefined(typeof(CantonType), Variant.Canton))
            {
                AvailableMunicipalities.AddRange(logic.GetInheitanceGiftRelevantMunicipalities(Variant.Canton, Variant.Year).OrderBy(a => a.ToString(CultureInfo.CurrentCulture)));
            }

            if (!AvailableCantons.Contains(Variant.Canton))
            {
                // A canton that is not offered falls back to the first available canton, or to ZH
                // when none is available. Variant.Canton is set directly, so no change
                // notification is raised.
                Variant.Canton = AvailableCantons.Count > 0 ? AvailableCantons[0] : CantonType.ZH;
            }

            // When the previous municipality is still in the list it is kept, and only a change
            // notification is raised.
            if (AvailableMunicipalities.Contains(municipalityString))
            {
                Variant.Municipality = municipalityString;
                RaisePropertyChanged(() => SelectedMunicipality);
                return;
            }

            // On a year change with a known previous year, DomicileLogic maps the old municipality
            // to its target in the new year. Otherwise the principal city of the canton for the
            // year is used.
            var principalOrTargetMunicipality =
                (isYearChange && OldTaxYear.HasValue) ? logic.GetTargetMunicipality(OldTaxYear.Value, Variant.Canton, municipalityString, Variant.Year) : logic.GetPrincipalCity(Variant.Canton, Variant.Year);

            if (AvailableMunicipalities.Contains(principalOrTargetMunicipality))
            {
                SelectedMunicipality = principalOrTargetMunicipality;
            }
            else
            {
                // If the chosen municipality is not in the list, the first entry is taken, or null
                // when the list is empty. The SelectedMunicipality setter then starts its own
                // delayed recalculation.
                SelectedMunicipality = AvailableMunicipalities.Count > 0 ? AvailableMunicipalities[0] : null;
            }
        }

        #endregion
    }
}
