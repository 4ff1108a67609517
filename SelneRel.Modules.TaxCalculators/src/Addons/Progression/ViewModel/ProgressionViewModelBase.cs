/*
 * Base view model for a tax progression screen. It exposes the fields of a shared
 * ProgressionParameter as bindable properties, and most setters wrap their edits in a delayed
 * recalculation scope obtained from the CalculationLogic. When the logic raises ResultChanged, the
 * result is stored, the subclass builds a plot, grid rows and columns are rebuilt, and change
 * notifications go out for the Result and Progression groups. Tax type, taxable range, step
 * settings and included-tax flags are mirrored into the TemporarySavedProgressionData singleton
 * and restored from it at construction. Choosing a toggle tree item copies its domicile parameters
 * onto the model and reloads the municipality and parish lists.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel
{
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Converter;
    using LorroTia.EvriVia.WpfControls.CustomControls;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Helper;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface;
    using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
    using LorroTia.SelneRel.TaxCalculation.Logic.Common;
    using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
    using OxyPlot;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Data;
    using global::SelneRel.Modules.Utilities.Calculation;
    using global::SelneRel.Modules.Utilities.Ranking;
    using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

    /// <summary>
    /// Subclasses supply the tax type list, the plot and its title for a concrete result type. The
    /// IExcelHeaderProvider part is met by GetExcelExportHeaderText at the end of the class.
    /// </summary>
    public abstract class ProgressionViewModelBase<TCalcResult> : ViewModelBasePropertyChangedGroup, IExcelHeaderProvider where TCalcResult : ProgressionResult
    {
        /// <summary>
        /// Grid columns, grid rows and tree items are held as dependency properties, so bindings
        /// see a replaced collection without an explicit RaisePropertyChanged. Each name is taken
        /// from a property expression, so renaming the CLR property keeps the registration in step.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register(
                    PropertyHelper<ProgressionViewModelBase<TCalcResult>>.GetPropertyName(p => p.ColumnsSource),
                    typeof(ObservableCollection<GridColumn>),
                    typeof(ProgressionViewModelBase<TCalcResult>),
                    new PropertyMetadata(null));

        public static readonly DependencyProperty ProgressionSourceProperty =
            DependencyProperty.Register(
                PropertyHelper<ProgressionViewModelBase<TCalcResult>>.GetPropertyName(p => p.ProgressionSource),
                typeof(ObservableCollection<ProgressionGridViewModel>),
                typeof(ProgressionViewModelBase<TCalcResult>),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ToggleTreeViewItemsProperty =
            DependencyProperty.Register(
                PropertyHelper<ProgressionViewModelBase<TCalcResult>>.GetPropertyName(p => p.ToggleTreeViewItems),
                typeof(ObservableCollection<ToggleTreeViewItem>),
                typeof(ProgressionViewModelBase<TCalcResult>),
                new PropertyMetadata(null));

        /// <summary>
        /// The change callback runs only when the stored value actually changes, so selecting the
        /// item that is already selected does not reapply its parameters.
        /// </summary>
        public static readonly DependencyProperty SelectedToggleTreeViewItemProperty =
            DependencyProperty.Register(
                PropertyHelper<ProgressionViewModelBase<TCalcResult>>.GetPropertyName(p => p.SelectedToggleTreeViewItem),
                typeof(ToggleTreeViewItem),
                typeof(ProgressionViewModelBase<TCalcResult>),
                new PropertyMetadata(null, SelectedTreeViewItemChanged));

        /// <summary>
        /// Supplies the delayed recalculation scopes used by the setters and raises ResultChanged,
        /// which drives every refresh of plot and grid.
        /// </summary>
        private readonly CalculationLogic<TCalcResult> logic;
        /// <summary>
        /// Fixed once from the UI culture at construction and passed to GetPlot on every result.
        /// </summary>
        private readonly Language language;
        private readonly PartnershipTypeLocalizer partnershipTypeLocalizer = new PartnershipTypeLocalizer();
        private readonly DenominationTypeLocalizer denominationTypeLocalizer = new DenominationTypeLocalizer();
        private readonly TariffTypeLocalizer tariffTypeLocalizer = new TariffTypeLocalizer();
        private readonly GenderTypeLocalizer genderTypeLocalizer = new GenderTypeLocalizer();
        /// <summary>
        /// Captured once from the current culture at construction and used as the cell separator in
        /// the export header text.
        /// </summary>
        private readonly string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        /// <summary>
        /// Upper bound used by GetValidatedNumberOfSteps; the lower bound is 1.
        /// </summary>
        private const int MAX_NUMBER_STEPS = 200;
        /// <summary>
        /// Properties tagged with this group are refreshed together by RaisePropertyChangedForGroup
        /// after each result, including read-only values such as HasUnitaryTariff and PlotModel.
        /// </summary>
        private const string PROGRESSION_GROUP = "Progression";
        private const string RESULT_GROUP = "Result";
        /// <summary>
        /// Stays true while the constructor runs, so restoring the saved tax type does not force
        /// the Federal and Marginal check states. It is cleared after the constructor's scope ends,
        /// and only then do tax type changes adjust those flags.
        /// </summary>
        private readonly bool firstTimeCallSelectedTaxType = true;
        /// <summary>
        /// The parish selections live here rather than on the model; the model receives only the
        /// parish name through UpdateParishOnParameter.
        /// </summary>
        private ParishViewModel selectedParishLeading;
        private ParishViewModel selectedParishSecond;

        /// <summary>
        /// Most getters read straight from this object, so its values are the single source for the
        /// bound fields.
        /// </summary>
        protected readonly ProgressionParameter model;

        protected ProgressionViewModelBase(
            CalculationLogic<TCalcResult> logic,
            ProgressionParameter progressionModel,
            IList<ToggleTreeVariant> toggleTreeVariants)
        {
            // Assigned before the using block because RecalcDelayed reads this field.
            this.logic = logic;
            // All initialisation runs inside one delayed recalculation scope. Each setter called
            // below opens its own nested scope from the same logic.
            using (RecalcDelayed())
            {
                // Must be set before any property setter below, because they all write into it.
                this.model = progressionModel;
                this.language = LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);
                // The palette must exist before InitializeColors, whose setters write into it.
                this.ColorPalette = new ProgressionColorPalette();
                this.InitializeColors();
                // Runs before the toggle tree is set up. Selecting the first tree item reloads
                // AvailableMunicipalities and the parish collections, and these must already
                // exist.
                this.InitializeList();
                this.InitializeToggleTreeView(toggleTreeVariants);

                // Restores saved settings while firstTimeCallSelectedTaxType is still true.
                this.InitializeTemporarySaveData();

                // Called from the base constructor, so a subclass implementation runs before that
                // subclass's own constructor body. It can rely only on state set up here or by
                // field initialisers.
                this.InitializeTaxTypeList();

                // Created before the subscription below, because UpdateProgressionSource clears
                // and refills this collection rather than replacing it.
                this.ProgressionSource = new ObservableCollection<ProgressionGridViewModel>();
                this.ColumnsSource = new ObservableCollection<GridColumn>();

                this.logic.ResultChanged += this.LogicResultChanged;
            }

            // From here on, changing SelectedTaxType also sets the Federal and Marginal check
            // states.
            this.firstTimeCallSelectedTaxType = false;
        }

        public ObservableCollection<ToggleTreeViewItem> ToggleTreeViewItems
        {
            // The setter is private; the collection is built once by InitializeToggleTreeView.
            get => (ObservableCollection<ToggleTreeViewItem>)this.GetValue(ProgressionViewModelBase<TCalcResult>.ToggleTreeViewItemsProperty);

            private set => this.SetValue(ProgressionViewModelBase<TCalcResult>.ToggleTreeViewItemsProperty, value);
        }

        public ToggleTreeViewItem SelectedToggleTreeViewItem
        {
            get => (ToggleTreeViewItem)this.GetValue(ProgressionViewModelBase<TCalcResult>.SelectedToggleTreeViewItemProperty);

            set => this.SetValue(ProgressionViewModelBase<TCalcResult>.SelectedToggleTreeViewItemProperty, value);
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public int TaxYear
        {
            // Changing the year re-reads the municipalities valid for that year, which can replace
            // Municipality and both parish selections.
            get => this.model.TaxYear;

            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.TaxYear = value;
                    this.ReloadMunicipalitiesAndParishes();

                    this.RaisePropertyChanged(nameof(this.TaxYear));
                }
            }
        }

        /// <summary>
        /// Filled once from DomicileLogic and used by the indexer to validate TaxYear.
        /// </summary>
        public IList<int> AvailableYears { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public PartnershipType Partnership
        {
            get => this.model.Partnership;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.Partnership = value;

                    this.RaisePropertyChanged(nameof(this.Partnership));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public int? AgeLeading => this.model.AgeLeading;

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public int? AgeSecond => this.model.AgeSecond;

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public string GenderLeading => this.genderTypeLocalizer.GetLocalizedString(this.model.GenderLeading);

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public string GenderSecond => this.genderTypeLocalizer.GetLocalizedString(this.model.GenderSecond);

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public virtual bool IsAgeActive => false;

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public virtual bool IsGenderActive => false;

        public IList<EnumLocalized<PartnershipType>> AvailablePartnerships { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public TariffType Tariff
        {
            get => this.model.Tariff;

            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.Tariff = value;

                    this.RaisePropertyChanged(nameof(this.Tariff));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public TariffType TariffFederation
        {
            get => this.model.TariffFederation;

            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.TariffFederation = value;

                    this.RaisePropertyChanged(nameof(this.TariffFederation));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public bool HasUnitaryTariff => CommonLogic.HasUnitaryTariff(this.model.TaxYear, this.model.Canton);

        public IList<EnumLocalized<TariffType>> AvailableTariffs { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public DenominationType DenominationLeading
        {
            get => this.model.DenominationLeading;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.DenominationLeading = value;
                    // Parishes depend on denomination, so both parish lists are rebuilt and the
                    // selections may change.
                    this.ReloadParishs();

                    this.RaisePropertyChanged(nameof(this.DenominationLeading));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public DenominationType DenominationSecond
        {
            get => this.model.DenominationSecond;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.DenominationSecond = value;
                    this.ReloadParishs();

                    this.RaisePropertyChanged(nameof(this.DenominationSecond));
                }
            }
        }

        public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public bool HasNoSecond => this.Partnership == PartnershipType.Single;

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public bool FederalTaxIsEnabled => this.GetIsFederalAndMarginalTaxRateEnabled();

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public bool MarginalTaxIsEnabled => this.SelectedTaxType != ProgressionTaxType.NetTax;

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public int ChildrenCount
        {
            get => this.model.ChildrenCount;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.ChildrenCount = value;

                    this.RaisePropertyChanged(nameof(this.ChildrenCount));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public CantonType Canton
        {
            get => this.model.Canton;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.Canton = value;

                    // Raised before the reload, which may itself change Municipality and both
                    // parishes and raise their own notifications.
                    this.RaisePropertyChanged(nameof(this.Canton));

                    this.ReloadMunicipalitiesAndParishes();
                }
            }
        }

        public IList<EnumLocalized<CantonType>> AvailableCantons { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public string CantonString => this.Canton.ToString();

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public string Municipality
        {
            get => this.model.Municipality;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.Municipality = value;
                    // Parish lists depend on the municipality, so both lists are rebuilt on every
                    // change.
                    this.ReloadParishs();

                    this.RaisePropertyChanged(nameof(this.Municipality));
                }
            }
        }

        public ObservableCollection<string> AvailableMunicipalities { get; private set; }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public ParishViewModel SelectedParishLeading
        {
            get => this.selectedParishLeading;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.selectedParishLeading = value;
                    // Pushes the new selection's parish name (or an empty string for null) onto
                    // the model.
                    this.UpdateParishOnParameter(true);

                    this.RaisePropertyChanged(nameof(this.SelectedParishLeading));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public ParishViewModel SelectedParishSecond
        {
            get => this.selectedParishSecond;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.selectedParishSecond = value;
                    this.UpdateParishOnParameter(false);

                    this.RaisePropertyChanged(nameof(this.SelectedParishSecond));
                }
            }
        }

        public ObservableCollection<ParishViewModel> AvailableParishesLeading { get; private set; }

        public ObservableCollection<ParishViewModel> AvailableParishesSecond { get; private set; }

        /// <summary>
        /// Filled by the subclass's InitializeTaxTypeList.
        /// </summary>
        public ObservableCollection<EnumLocalized<ProgressionTaxType>> TaxTypeList { get; set; }

        public ProgressionTaxType SelectedTaxType
        {
            get => this.model.TaxType;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.model.TaxType = value;
                    // Mirrored into the singleton so the next instance of this view model starts
                    // with the same tax type.
                    TemporarySavedProgressionData.Instance.ProgressionTaxType = value;

                    if (!this.firstTimeCallSelectedTaxType)
                    {
                        this.SetCheckStateFederalMarginalTaxRate();
                    }

                    this.RaisePropertyChanged(nameof(this.SelectedTaxType));
                }
            }
        }

        public int MinTaxableValue
        {
            get => this.model.MinTaxableValue;

            set
            {
                using (this.RecalcDelayed())
                {
                    // Negative input is clamped to 0.
                    value = Math.Max(0, value);

                    this.model.MinTaxableValue = value;

                    // Keeps Max at least Min by pushing it to Min + 1 through its own setter.
                    // Example: Max 3000, Min set to 5000 gives Max 5001; that setter then finds
                    // 5000 > 5001 false, so it does not call back. Equal values are left alone.
                    if (this.MaxTaxableValue < value)
                    {
                        this.MaxTaxableValue = value + 1;
                    }

                    TemporarySavedProgressionData.Instance.MinTaxableValue = value;

                    this.RaisePropertyChanged(nameof(this.MinTaxableValue));
                }
            }
        }

        public int MaxTaxableValue
        {
            get => this.model.MaxTaxableValue;

            set
            {
                using (this.RecalcDelayed())
                {
                    value = Math.Max(0, value);

                    this.model.MaxTaxableValue = value;

                    // Keeps Min at most Max by moving it to one below, never under 0. Example: Min
                    // 2000, Max set to 1000 gives Min 999. Max set to 0 with Min 100 gives Min 0,
                    // and the Min setter then sees 0 < 0 false.
                    if (this.MinTaxableValue > value)
                    {
                        this.MinTaxableValue = Math.Max(0, value - 1);
                    }

                    TemporarySavedProgressionData.Instance.MaxTaxableValue = value;

                    this.RaisePropertyChanged(nameof(this.MaxTaxableValue));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        [SuppressMessage("Naming", "CA1721:Eigenschaftsnamen dürfen nicht mit Get beginnen", Justification = "<Ausstehend>")]
        public int PropertiesNumSteps
        {
            get => this.model.NumSteps;
            set
            {
                using (this.RecalcDelayed())
                {
                    // The step count is clamped to 1 to 200 before it is stored, so 0 becomes 1
                    // and 500 becomes 200. The singleton receives the same clamped value.
                    this.model.NumSteps = GetValidatedNumberOfSteps(value);

                    TemporarySavedProgressionData.Instance.PropertiesNumSteps = GetValidatedNumberOfSteps(value);

                    this.RaisePropertyChanged(nameof(this.PropertiesNumSteps));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        [SuppressMessage("Naming", "CA1721:Eigenschaftsnamen dürfen nicht mit Get beginnen", Justification = "<Ausstehend>")]
        public int PropertiesStepSize
        {
            // The step size is not stored on the model. It is derived from the range and the step
            // count, and the setter converts a size back into a count.
            get => this.CalculateStepSize();
            set
            {
                using (this.RecalcDelayed())
                {
                    // Example: range 0 to 100000 with size 5000 gives 20 steps, and the getter
                    // then returns 5000. Size 300 gives 333 steps, clamped to 200, so the getter
                    // returns 500 while the singleton keeps the requested 300.
                    this.PropertiesNumSteps = this.CalculateSteps(value);

                    TemporarySavedProgressionData.Instance.PropertiesStepSize = value;

                    this.RaisePropertyChanged(nameof(this.PropertiesStepSize));
                }
            }
        }

        [SuppressMessage("Naming", "CA1716:Bezeichner dürfen keine Visual Basic-Schlüsselwörter verwenden", Justification = "<Ausstehend>")]
        public bool AverageTaxRateIsChecked
        {
            // Each check box maps to one bit of the IncludedTaxesType flags. Setting ORs the bit
            // in, clearing ANDs with its complement, and the other bits are untouched.
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.AverageTaxRate);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.AverageTaxRate;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.AverageTaxRate;
                    }

                    TemporarySavedProgressionData.Instance.AverageTaxRateIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.AverageTaxRateIsChecked));
                }
            }
        }

        public bool MarginalTaxRateIsChecked
        {
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.MarginalTaxRate);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.MarginalTaxRate;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.MarginalTaxRate;
                    }

                    TemporarySavedProgressionData.Instance.MarginalTaxRateIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.MarginalTaxRateIsChecked));
                }
            }
        }

        public bool ParishIsChecked
        {
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.Parish);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.Parish;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.Parish;
                    }

                    TemporarySavedProgressionData.Instance.ParishIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.ParishIsChecked));
                }
            }
        }

        public bool MunicipalityIsChecked
        {
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.Municipality);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.Municipality;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.Municipality;
                    }

                    TemporarySavedProgressionData.Instance.MunicipalityIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.MunicipalityIsChecked));
                }
            }
        }

        public bool CantonIsChecked
        {
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.Canton);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.Canton;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.Canton;
                    }

                    TemporarySavedProgressionData.Instance.CantonIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.CantonIsChecked));
                }
            }
        }

        public bool FederalIsChecked
        {
            get => this.model.IncludedTaxesType.HasFlag(IncludedTaxesType.Federal);
            set
            {
                using (this.RecalcDelayed())
                {
                    if (value)
                    {
                        this.model.IncludedTaxesType |= IncludedTaxesType.Federal;
                    }
                    else
                    {
                        this.model.IncludedTaxesType &= ~IncludedTaxesType.Federal;
                    }

                    TemporarySavedProgressionData.Instance.FederalIsChecked = value;

                    this.RaisePropertyChanged(nameof(this.FederalIsChecked));
                }
            }
        }

        [PropertyChangedGroup(ProgressionViewModelBase<TCalcResult>.PROGRESSION_GROUP)]
        public PlotModel PlotModel { get; set; }

        /// <summary>
        /// Assigned by LogicResultChanged; null until the first result arrives.
        /// </summary>
        public TCalcResult Result { get; set; }

        public ProgressionColorPalette ColorPalette { get; }

        public Color ColorTaxFederal
        {
            // The colour setters write into the shared palette inside a delayed recalculation
            // scope, like the parameter setters.
            get => this.ColorPalette.TaxFederal;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.TaxFederal = value;

                    this.RaisePropertyChanged(nameof(this.ColorTaxFederal));
                }
            }
        }

        public Color ColorTaxCanton
        {
            get => this.ColorPalette.TaxCanton;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.TaxCanton = value;

                    this.RaisePropertyChanged(nameof(this.ColorTaxCanton));
                }
            }
        }

        public Color ColorTaxMunicipality
        {
            get => this.ColorPalette.TaxMunicipality;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.TaxMunicipality = value;

                    this.RaisePropertyChanged(nameof(this.ColorTaxMunicipality));
                }
            }
        }

        public Color ColorTaxParish
        {
            get => this.ColorPalette.TaxParish;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.TaxParish = value;

                    this.RaisePropertyChanged(nameof(this.ColorTaxParish));
                }
            }
        }

        public Color ColorMarginalTaxRate
        {
            get => this.ColorPalette.MarginalTaxRate;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.MarginalTaxRate = value;

                    this.RaisePropertyChanged(nameof(this.ColorMarginalTaxRate));
                }
            }
        }

        public Color ColorAvarageTaxRate
        {
            get => this.ColorPalette.AvarageTaxRate;
            set
            {
                using (this.RecalcDelayed())
                {
                    this.ColorPalette.AvarageTaxRate = value;

                    this.RaisePropertyChanged(nameof(this.ColorAvarageTaxRate));
                }
            }
        }

        public ObservableCollection<GridColumn> ColumnsSource
        {
            // Replaced with a new collection on every result, while ProgressionSource is cleared
            // and refilled in place.
            get => (ObservableCollection<GridColumn>)this.GetValue(ProgressionViewModelBase<TCalcResult>.ColumnsSourceProperty);

            private set => this.SetValue(ProgressionViewModelBase<TCalcResult>.ColumnsSourceProperty, value);
        }

        public ObservableCollection<ProgressionGridViewModel> ProgressionSource
        {
            get => (ObservableCollection<ProgressionGridViewModel>)this.GetValue(ProgressionViewModelBase<TCalcResult>.ProgressionSourceProperty);

            private set => this.SetValue(ProgressionViewModelBase<TCalcResult>.ProgressionSourceProperty, value);
        }

        public override string this[string columnName]
        {
            get
            {
                // Validation text keyed by property name. TaxYear is reported when it is not among
                // AvailableYears; every other case, and a valid year, defers to the base
                // implementation.
                if (columnName == PropertyHelper<ProgressionViewModelBase<TCalcResult>>.GetPropertyName(x => x.TaxYear))
                {
                    if (!this.AvailableYears.Contains(this.TaxYear))
                    {
                        return Properties.Resources.YearOutOfBoundsText;
                    }
                }

                return base[columnName];
            }
        }

        public abstract string PlotTitle { get; }

        /// <summary>
        /// Builds the plot for a result in the language captured at construction; called on every
        /// ResultChanged.
        /// </summary>
        protected abstract PlotModel GetPlot(TCalcResult result, Language language);

        protected abstract void InitializeTaxTypeList();

        private void InitializeList()
        {
            // The lists start empty and the enumeration lists are then replaced by localised ones.
            // The municipality and parish collections stay the same instances for life and are
            // only cleared and refilled.
            this.AvailablePartnerships = new List<EnumLocalized<PartnershipType>>();
            this.AvailableTariffs = new List<EnumLocalized<TariffType>>();
            this.AvailableDenominations = new List<EnumLocalized<DenominationType>>();
            this.AvailableCantons = new List<EnumLocalized<CantonType>>();

            this.AvailableMunicipalities = new ObservableCollection<string>();
            this.AvailableYears = new List<int>();
            this.AvailableParishesLeading = new ObservableCollection<ParishViewModel>();
            this.AvailableParishesSecond = new ObservableCollection<ParishViewModel>();

            this.TaxTypeList = new ObservableCollection<EnumLocalized<ProgressionTaxType>>();

            this.AvailablePartnerships =
                new PartnershipTypeLocalizer().GetLocalizedEnumList();

            this.AvailableTariffs =
                new TariffTypeLocalizer().GetLocalizedEnumList();

            this.AvailableDenominations =
                new DenominationTypeLocalizer().GetLocalizedEnumList();

            this.AvailableCantons =
                new CantonTypeLocalizer().GetLocalizedEnumList();

            // Materialised once, so the year list does not change while the view model lives.
            this.AvailableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
        }

        private void InitializeToggleTreeView(IList<ToggleTreeVariant> toggleTreeVariants)
        {
            this.ToggleTreeViewItems = ToggleTreeBuilder.InitializeToggleTreeView(toggleTreeVariants);

            // Assigning this triggers the change callback, which copies the first item's
            // parameters onto the model during construction. If no selectable item is found, null
            // replaces null, so the callback does not fire.
            this.SelectedToggleTreeViewItem = ToggleTreeBuilder.GetFirstSelectableItem(this.ToggleTreeViewItems);
        }

        private void InitializeTemporarySaveData()
        {
            // The tax type is restored unconditionally. Every other setting is restored only if a
            // value was saved, through its setter, so clamping and range rules apply again.
            this.SelectedTaxType = TemporarySavedProgressionData.Instance.ProgressionTaxType;

            if (TemporarySavedProgressionData.Instance.MinTaxableValue.HasValue)
            {
                // Min is restored before Max. A saved Min above the current Max first bumps Max,
                // which the saved Max then overwrites.
                this.MinTaxableValue = TemporarySavedProgressionData.Instance.MinTaxableValue.Value;
            }

            if (TemporarySavedProgressionData.Instance.MaxTaxableValue.HasValue)
            {
                this.MaxTaxableValue = TemporarySavedProgressionData.Instance.MaxTaxableValue.Value;
            }

            if (TemporarySavedProgressionData.Instance.PropertiesNumSteps.HasValue)
            {
                this.PropertiesNumSteps = TemporarySavedProgressionData.Instance.PropertiesNumSteps.Value;
            }

            if (TemporarySavedProgressionData.Instance.PropertiesStepSize.HasValue)
            {
                // Applied after the step count, so a saved step size wins and recomputes the count
                // from the restored range.
                this.PropertiesStepSize = TemporarySavedProgressionData.Instance.PropertiesStepSize.Value;
            }

            if (TemporarySavedProgressionData.Instance.FederalIsChecked.HasValue)
            {
                this.FederalIsChecked = TemporarySavedProgressionData.Instance.FederalIsChecked.Value;
            }

            if (TemporarySavedProgressionData.Instance.CantonIsChecked.HasValue)
            {
                this.CantonIsChecked = TemporarySavedProgressionData.Instance.CantonIsChecked.Value;
            }

            if (TemporarySavedProgressionData.Instance.MunicipalityIsChecked.HasValue)
            {
                this.MunicipalityIsChecked = TemporarySavedProgressionData.Instance.MunicipalityIsChecked.Value;
            }

            if (TemporarySavedProgressionData.Instance.ParishIsChecked.HasValue)
            {
                this.ParishIsChecked = TemporarySavedProgressionData.Instance.ParishIsChecked.Value;
            }

            if (TemporarySavedProgressionData.Instance.MarginalTaxRateIsChecked.HasValue)
            {
                this.MarginalTaxRateIsChecked = TemporarySavedProgressionData.Instance.MarginalTaxRateIsChecked.Value;
            }

            if (TemporarySavedProgressionData.Instance.AverageTaxRateIsChecked.HasValue)
            {
                this.AverageTaxRateIsChecked = TemporarySavedProgressionData.Instance.AverageTaxRateIsChecked.Value;
            }
        }

        private void LogicResultChanged(object sender, ResultChangedEventArgs<TCalcResult> e)
        {
            // Order matters here. The result is stored first, then the plot and grid are built
            // from it, and only then are both groups raised so bindings read the new state.
            this.Result = e.Results;

            this.PlotModel = this.GetPlot(this.Result, this.language);

            this.UpdateProgressionSource(this.Result);
            this.RaisePropertyChangedForGroup(RESULT_GROUP);
            this.RaisePropertyChangedForGroup(PROGRESSION_GROUP);
        }

        protected void InitializeColors()
        {
            // Goes through the colour setters, so each default is written into ColorPalette and
            // announced.
            this.ColorTaxFederal = DefaultPlotColors.TaxFederal;
            this.ColorTaxCanton = DefaultPlotColors.Canton;
            this.ColorTaxMunicipality = DefaultPlotColors.Municipality;
            this.ColorTaxParish = DefaultPlotColors.Parish;
            this.ColorMarginalTaxRate = DefaultPlotColors.Marginal;
            this.ColorAvarageTaxRate = DefaultPlotColors.Average;
        }

        protected virtual void UpdateProgressionSource(TCalcResult result)
        {
            // One grid row per entry of ProgressionTableData.
            var progressionGridViemModels = result.ProgressionTableData.Select(p =>
                {
                    return new ProgressionGridViewModel(p);
                })
                .ToList();

            // Cleared and refilled in place, so views bound to this instance keep it.
            this.ProgressionSource.Clear();

            foreach (var viewModel in progressionGridViemModels)
            {
                this.ProgressionSource.Add(viewModel);
            }

            // Columns follow the included-tax flags of the result, not the model's current flags.
            var cols = this.GetColumnsList(result);

            this.ColumnsSource = cols;
        }

        protected DelayedCalculation<TCalcResult> RecalcDelayed()
        {
            // Callers wrap this in a using block so the scope is disposed when their edits end.
            return this.logic.RecalculateDelayed();
        }

        protected virtual void OnSelectedTreeViewItemChanged()
        {
            // The selected item's Tag must be a ToggleTreeDomicile; any other Tag makes this cast
            // throw.
            var selectedParameters = (ToggleTreeDomicile)this.SelectedToggleTreeViewItem.Tag;

            using (this.RecalcDelayed())
            {
                // Writes the model fields directly, not through the setters. This skips their
                // individual reloads and notifications, and a single reload follows below.
                this.model.TaxYear = selectedParameters.TaxYear;
                this.model.Partnership = selectedParameters.Partnership;
                this.model.Tariff = selectedParameters.Tariff;
                this.model.TariffFederation = selectedParameters.TariffFederation;
                this.model.ChildrenCount = selectedParameters.ChildrenCount;
                this.model.DenominationLeading = selectedParameters.DenominationLeading;
                this.model.DenominationSecond = selectedParameters.DenominationSecond;
                this.model.Municipality = selectedParameters.Municipality;
                this.model.Canton = selectedParameters.Canton;

                this.ReloadMunicipalitiesAndParishes();

                // A parish is replaced only when its display name differs from the tree item's.
                // With no current selection, the null-conditional compares null to the name. The
                // setter then writes the new parish name onto the model.
                if (this.SelectedParishLeading?.DisplayMember != selectedParameters.ParishLeading)
                {
                    this.SelectedParishLeading = new ParishViewModel(selectedParameters.ParishLeading);
                }

                if (this.SelectedParishSecond?.DisplayMember != selectedParameters.ParishSecond)
                {
                    this.SelectedParishSecond = new ParishViewModel(selectedParameters.ParishSecond);
                }
            }
        }

        private void UpdateParishOnParameter(bool leading)
        {
            if (leading)
            {
                // A cleared selection writes an empty string to the model rather than null.
                this.model.ParishLeading = this.SelectedParishLeading != null ? this.SelectedParishLeading.ParishName : string.Empty;
                return;
            }

            this.model.ParishSecond = this.SelectedParishSecond != null ? this.SelectedParishSecond.ParishName : string.Empty;
        }

        private static void SelectedTreeViewItemChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((ProgressionViewModelBase<TCalcResult>)dependencyObject).OnSelectedTreeViewItemChanged();
        }

        private void ReloadMunicipalitiesAndParishes()
        {
            // The list is refilled in place from the canton and year currently on the model.
            this.AvailableMunicipalities.Clear();

            this.AvailableMunicipalities.AddRange(DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(this.Canton, this.TaxYear));

            // When the current municipality is not valid for the new canton or year, it falls back
            // to the principal city. That goes through the setter, which also rebuilds the
            // parishes.
            if (!this.AvailableMunicipalities.Contains(this.Municipality))
            {
                this.Municipality = DomicileLogic.Instance.GetPrincipalCity(this.Canton, this.TaxYear);
            }

            this.ReloadParishs();
        }

        private void ReloadParishs()
        {
            var selectedParish = this.SelectedParishLeading;
            // The previous selection is captured before the reload. The logic refills the
            // collection and returns a selection based on that parish name, which then goes
            // through the setter and onto the model.
            this.SelectedParishLeading = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(this.AvailableParishesLeading, this.DenominationLeading, this.Canton, this.TaxYear, this.Municipality, selectedParish?.ParishName);

            var otherSelectedParish = this.SelectedParishSecond;
            // The second list uses the same canton, year and municipality but its own
            // denomination.
            this.SelectedParishSecond = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(this.AvailableParishesSecond, this.DenominationSecond, this.Canton, this.TaxYear, this.Municipality, otherSelectedParish?.ParishName);
        }

        private ObservableCollection<GridColumn> GetColumnsList(TCalcResult result)
        {
            // Amounts share one numeric edit settings object; rates share one percent settings
            // object whose converter formats the display.
            var txtEditOptions = this.CreateEditSettings(MaskType.Numeric, Properties.Resources.MaskThousandSeparator);
            var perOptions = this.CreateEditSettings(MaskType.Simple, string.Empty, new NumericToPercentDisplayConverter());

            // The taxable value column always comes first. Tax columns follow in federal, canton,
            // municipality, parish order, each only if its flag is set. Total, marginal rate and
            // total rate are always appended. Example: Federal and Canton flags give six columns.
            var columns = new ObservableCollection<GridColumn>()
            {
                this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderTaxableValue, ProgressionGridViewModel.IncomePropertyName, txtEditOptions),
            };

            if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Federal))
            {
                columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderFederalTax, ProgressionGridViewModel.FederalPropertyName, txtEditOptions));
            }

            if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Canton))
            {
                columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderCantonTax, ProgressionGridViewModel.CantonPropertyName, txtEditOptions));
            }

            if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Municipality))
            {
                columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderMunicipalityTax, ProgressionGridViewModel.MunicipalityPropertyName, txtEditOptions));
            }

            if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Parish))
            {
                columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderParishTax, ProgressionGridViewModel.ParishPropertyName, txtEditOptions));
            }

            columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderTotalTax, ProgressionGridViewModel.TotalPropertyName, txtEditOptions));

            columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderMarginalTaxRate, ProgressionGridViewModel.MarginalTaxRatePropertyName, perOptions));

            columns.Add(this.CreateGridColumn(Properties.Resources.ProgressionColumnHeaderTotalTaxRate, ProgressionGridViewModel.TotalTaxRatePropertyName, perOptions));

            return columns;
        }

        private TextEditSettings CreateEditSettings(MaskType maskType, string mask, IValueConverter valueConverter = null)
        {
            // Disabled editors make the grid read-only, and MaskUseAsDisplayFormat makes the mask
            // format the shown values.
            var txtEditOptions = new TextEditSettings
            {
                MaskType = maskType,
                MaskUseAsDisplayFormat = true,
                MaskShowPlaceHolders = false,
                IsEnabled = false,
            };

            // The mask string is applied only for numeric masks; for other mask types the argument
            // is ignored.
            if (maskType == MaskType.Numeric)
            {
                txtEditOptions.Mask = mask;
            }

            if (valueConverter != null)
            {
                txtEditOptions.DisplayTextConverter = valueConverter;
            }

            return txtEditOptions;
        }

        private GridColumn CreateGridColumn(string header, string fieldName, TextEditSettings editSettings)
        {
            return new GridColumn
            {
                Header = header,
                FieldName = fieldName,
                EditSettings = editSettings,
            };
        }

        private int CalculateSteps(int stepSize)
        {
            // A step size of zero or less yields a single step.
            int numSteps = 1;

            if (stepSize > 0)
            {
                // Decimal division avoids integer truncation before rounding. Example: range
                // 100000 with size 40000 gives 2.5, rounded away from zero to 3, then clamped to 1
                // to 200.
                numSteps = (int)Math.Round((decimal)(this.MaxTaxableValue - this.MinTaxableValue) / (decimal)stepSize, MidpointRounding.AwayFromZero);

                numSteps = GetValidatedNumberOfSteps(numSteps);
            }

            return numSteps;
        }

        private static int GetValidatedNumberOfSteps(int numberOfSteps)
        {
            // Clamps to the range 1 to MAX_NUMBER_STEPS.
            numberOfSteps = Math.Max(1, numberOfSteps);
            numberOfSteps = Math.Min(MAX_NUMBER_STEPS, numberOfSteps);
            return numberOfSteps;
        }

        private int CalculateStepSize()
        {
            // Integer division truncates. Example: range 100000 over 3 steps gives 33333.
            return (this.MaxTaxableValue - this.MinTaxableValue) / this.PropertiesNumSteps;
        }

        private void SetCheckStateFederalMarginalTaxRate()
        {
            // When federal tax applies, both federal and marginal are checked. Otherwise only
            // federal is cleared and the marginal flag keeps its state.
            if (this.GetIsFederalAndMarginalTaxRateEnabled())
            {
                this.FederalIsChecked = true;
                this.MarginalTaxRateIsChecked = true;
            }
            else
            {
                this.FederalIsChecked = false;
            }

            this.RaisePropertyChanged(() => this.FederalIsChecked);
            this.RaisePropertyChanged(() => this.MarginalTaxRateIsChecked);
        }

        private bool GetIsFederalAndMarginalTaxRateEnabled()
        {
            // Both net tax types disable federal tax; all other tax types enable it.
            return this.SelectedTaxType != ProgressionTaxType.NetTaxWithExpenses
                   && this.SelectedTaxType != ProgressionTaxType.NetTax;
        }

        public string GetExcelExportHeaderText()
        {
            var stringBuilder = new StringBuilder();

            // Decides whether the second denomination line gets a label and a value.
            var showSecondPerson = CommonHelper.IsSecondPersonActive(this.model.Partnership);

            string denominationSecond = string.Empty;
            string denominationSecondTranslated = string.Empty;

            // Label printed before the canton code on the leading denomination line; the canton
            // itself is written with the enumeration's default text.
            string tax = Properties.Resources.ProgressionHeaderExportTaxableCanton;

            // Cells are joined by the culture's list separator with spaces around it. Example with
            // ";": "<year label> ; <year> ; <partnership label> ; <partnership>".
            stringBuilder.AppendLine(string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2} {1} {3} {1} {4}",
                Properties.Resources.ProgressionHeaderExportTaxYear,
                this.listSeparator,
                this.model.TaxYear,
                Properties.Resources.ProgressionHeaderExportPartnership,
                this.partnershipTypeLocalizer.GetLocalizedString(this.model.Partnership)));

            stringBuilder.AppendLine(string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2}",
                Properties.Resources.ProgressionHeaderExportTariffType,
                this.listSeparator,
                this.tariffTypeLocalizer.GetLocalizedString(this.model.Tariff)));

            // The arguments are reordered by the format string, so the output still reads label,
            // separator, count.
            stringBuilder.AppendLine(string.Format(
                CultureInfo.CurrentCulture,
                "{1} {0} {2}",
                this.listSeparator,
                Properties.Resources.ProgressionHeaderExportChildrenCount,
                this.model.ChildrenCount));

            stringBuilder.AppendLine();

            stringBuilder.AppendLine(string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2} {1} {3} {1} {4}",
                Properties.Resources.ProgressionHeaderExportDenominationLeading,
                this.listSeparator,
                this.denominationTypeLocalizer.GetLocalizedString(this.model.DenominationLeading),
                tax,
                this.model.Canton));

            // Without a second person the labels stay empty, but the line below is still written,
            // so the header keeps the same number of lines.
            if (showSecondPerson)
            {
                denominationSecond = Properties.Resources.ProgressionHeaderExportDenominationSecond;
                denominationSecondTranslated = this.denominationTypeLocalizer.GetLocalizedString(this.model.DenominationSecond);
            }

            // The separator is repeated at the end, so with empty values this line holds only
            // spaces and two separators.
            stringBuilder.AppendLine(string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2} {1}",
                denominationSecond,
                this.listSeparator,
                denominationSecondTranslated));

            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }
    }
}
