/*
 * Backs the editor for one domicile of a tax payer in an inheritance and gift tax calculation.
 * Each input comes as a pair: an "Overridden" property that reads and writes the
 * InheritanceGiftDomicile business object, and a read-only property taken from the computed
 * InheritanceGiftDomicileResult. Every write is wrapped in a RecalcDelayed scope borrowed from the
 * VariantViewModel. When the TaxPayerViewModel publishes a new result, this view model picks out
 * its own domicile's entry by Id, stores it in Result and re-raises every result-derived property.
 * Adding or deleting a domicile updates both the repository and the tax payer's Domiciles
 * collection, then re-evaluates on every sibling whether the donator-pays option is allowed.
 */
namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
    using LorroTia.SelneRel.Modules.ToolTips;
    using LorroTia.SelneRel.Notification;
    using LorroTia.SelneRel.Standard.Notification.Helper;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using global::SelneRel.Modules.Utilities.Calculation;
    using LorroTia.SelneRel.ModuleHandler;

    /// <summary>
    /// Viewmodel class of a real estate for inheritance tax and transfer tax calculation.
    /// </summary>
    public class DomicileViewModel : ViewModelBase
    {
        #region Static Fields

        /// <summary>
        /// <see cref="DependencyProperty" /> for DomicileResult.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<DomicileViewModel>.GetPropertyName(p => p.Result), typeof(InheritanceGiftDomicileResult), typeof(DomicileViewModel), new PropertyMetadata());

        #endregion

        #region Fields

        /// <summary>
        /// The logic
        /// </summary>
        private readonly DomicileLogic logic;

        /// <summary>
        /// The comboboxMuncipalityPaddingLeftValue
        /// </summary>
        private Thickness comboboxMuncipalityPaddingLeftValue;
        /// <summary>
        /// Filled once in the constructor from the localizer and never changed afterwards; exposed
        /// through AvailableTransferTaxTariffs.
        /// </summary>
        private readonly List<EnumLocalized<RealestateSaleTransferTaxTariffType>> availableTransferTaxTariffs = new List<EnumLocalized<RealestateSaleTransferTaxTariffType>>();

        /// <summary>
        /// Command backing fields, created on first access by NewDomicileCommand and
        /// DeleteDomicileCommand and reused after that.
        /// </summary>
        private ICommand newDomicile;
        private ICommand deleteDomicile;
        #endregion

        #region Cantons

        /// <summary>
        /// Gets the cantons.
        /// </summary>
        public IList<EnumLocalized<CantonType>> Cantons { get; } = new List<EnumLocalized<CantonType>>();

        #endregion Cantons

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DomicileViewModel" /> class.
        /// </summary>
        /// <param name="domicile">Domicile business object.</param>
        /// <param name="variant">Variant view model.</param>
        /// <param name="taxPayer">The taxPayer.</param>
        public DomicileViewModel(InheritanceGiftDomicile domicile, VariantViewModel variant, TaxPayerViewModel taxPayer)
        {
            // Every later step dereferences these three objects, so they are validated before any
            // state is set.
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

            // Must be assigned before the RecalcDelayed call below, because RecalcDelayed forwards
            // to VariantViewModel. SubscribeEvents also needs TaxPayerViewModel.
            VariantViewModel = variant;
            TaxPayerViewModel = taxPayer;

            var localizer = new RealestateSaleTransferTaxTariffTypeLocalizer();

            availableTransferTaxTariffs.AddRange(localizer.GetLocalizedEnumList());

            // The setup steps run inside one delayed-calculation scope. InitializeCollections must
            // precede Initialize, which clears and fills the collections. logic must be set before
            // Initialize, which queries it for cantons and municipalities.
            using (RecalcDelayed())
            {
                Domicile = domicile;

                logic = DomicileLogic.Instance;

                //Lists
                InitializeCollections();

                Initialize();

                SubscribeEvents();
            }

            // Runs after setup because it searches TaxPayerViewModel.Domiciles for descriptions
            // already in use. When called from AddNewDomicile, this instance is not yet in that
            // collection.
            InitializeDescription();

            // Only year changes are acted on; see VariantViewModelOnPropertyChanged.
            VariantViewModel.PropertyChanged += VariantViewModelOnPropertyChanged;
        }

        #endregion Constructors
        /// <summary>
        /// Called on every domicile of the tax payer after one is added or removed. If the option
        /// is no longer allowed, it is switched off through the DonatorPaysTaxes setter, which also
        /// moves the net amount back into the inherited amount. The view is then told to re-read
        /// IsDonatorPaysTaxesAllowed.
        /// </summary>
        public void UpdateDonatorPaysTaxes()
        {
            if (!IsDonatorPaysTaxesAllowed)
            {
                DonatorPaysTaxes = false;
            }

            RaisePropertyChanged(() => IsDonatorPaysTaxesAllowed);
        }

        /// <summary>
        /// Resets the padding and clears the tooltip first, so a later call that finds the
        /// condition false restores the default state.
        /// </summary>
        private void UpdateMunicipalityTooltip()
        {
            object muncipTooltip = null;
            ComboboxMuncipalityPaddingLeftValue = new Thickness(0, 0, 0, 0);
            // The info tooltip appears only when the current result reports municipality tax as
            // not implemented and the domicile is real estate. In that case the municipality
            // combobox gets a left padding of 10.
            if (!Result.InheritanceGiftTaxes.MunicipalityTaxImplemented
                && IsRealEstate)
            {
                ComboboxMuncipalityPaddingLeftValue = new Thickness(10, 0, 0, 0);
                string tooltipText = Resources.InheritanceGiftMunicipalityTooltipText;
                muncipTooltip = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.None, Resources.InheritanceGiftMunicipalityTooltipTitle, tooltipText);
            }

            MunicipalityToolTip = muncipTooltip;
            RaisePropertyChanged(() => MunicipalityToolTip);
        }

        /// <summary>
        /// Shows the donator-pays info tooltip only when the tax payer has two or more domiciles,
        /// the same count at which IsDonatorPaysTaxesAllowed turns false. Otherwise the tooltip is
        /// null.
        /// </summary>
        private void UpdateDonatorPaysTaxesTooltip()
        {
            object tooltip = null;
            if (TaxPayerViewModel.TaxPayer.Domiciles.Count > 1)
            {
                tooltip = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.None, Resources.DonatorPaysTaxesTitle, Resources.DonatorPaysTaxesText);;
            }
            DonatorPaysTaxesTooltip = tooltip;
            RaisePropertyChanged(() => DonatorPaysTaxesTooltip);
        }

        #region Properties

        #region General

        /// <summary>
        /// Inserts a new domicile directly after this one; see AddNewDomicile.
        /// </summary>
        public ICommand NewDomicileCommand =>
            newDomicile
            ?? (newDomicile = new RelayCommand(param => AddNewDomicile()));

        /// <summary>
        /// Can execute only while CanDelete holds, so the tax payer's last domicile can never be
        /// removed through this command.
        /// </summary>
        public ICommand DeleteDomicileCommand =>
            deleteDomicile
            ?? (deleteDomicile = new RelayCommand(param => DeleteDomicile(), CanDelete));

        /// <summary>
        /// Gets or sets the Calculated InheritanceGiftDomicileResult.
        /// </summary>
        public InheritanceGiftDomicileResult Result
        {
            // Set only by TaxPayerResultsChanged. Changing it raises no notifications for the
            // derived properties by itself; RefreshViewProperties does that.
            get { return (InheritanceGiftDomicileResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public Thickness ComboboxMuncipalityPaddingLeftValue
        {
            get => comboboxMuncipalityPaddingLeftValue;
            // Raises a change on every assignment, even when the value is the same.
            set
            {
                comboboxMuncipalityPaddingLeftValue = value;
                RaisePropertyChanged(() => ComboboxMuncipalityPaddingLeftValue);
            }
        }

        /// <summary>
        /// Both tooltip objects are rebuilt and announced by UpdateMunicipalityTooltip and
        /// UpdateDonatorPaysTaxesTooltip. They are null when nothing should be shown.
        /// </summary>
        public object MunicipalityToolTip { get; private set; }
        public object DonatorPaysTaxesTooltip { get; private set; }
        public DataTemplate TooltipTemplate => InfoTooltipObject.GetDataTemplate();
        #endregion General

        #region General
        /// <summary>
        /// Gets or sets the real estate business object.
        /// </summary>
        /// <value>
        /// The real estate.
        /// </value>
        public InheritanceGiftDomicile Domicile { get; set; }

        /// <summary>
        /// Gets or sets the variant view model.
        /// </summary>
        private VariantViewModel VariantViewModel { get; set; }

        /// <summary>
        /// Gets the tax payer view model.
        /// </summary>
        private TaxPayerViewModel TaxPayerViewModel { get; set; }
        #endregion General

        #region General

        /// <summary>
        /// Gets the available cantons.
        /// </summary>
        public ObservableCollection<CantonType> AvailableCantons { get; private set; }

        /// <summary>
        /// Gets the available municipalities.
        /// </summary>
        public ObservableCollection<string> AvailableMunicipalities { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            // Reads and writes the business object directly. Changing the description starts no
            // delayed-calculation scope.
            get { return Domicile.Description; }
            set
            {
                Domicile.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is real estate.
        /// </summary>
        public bool IsRealEstate
        {
            get
            {
                return Domicile.IsRealEstate;
            }

            set
            {
                // When real estate is switched off, the canton override is cleared, which also
                // empties the municipality list. When it is switched on, the canton and
                // municipality are copied from the variant.
                using (RecalcDelayed())
                {
                    Domicile.IsRealEstate = value;
                    if (!Domicile.IsRealEstate)
                    {
                        SelectedCantonOverridden = null;
                    }
                    else
                    {
                        // Setting the canton already reloads municipalities when the value
                        // changes. The explicit reload below also covers the case where the
                        // variant's canton equals the current one, so the setter returns early.
                        SelectedCantonOverridden = VariantViewModel.SelectedCanton;

                        ReloadMunicipalities();

                        // Assigned after the reload so the variant's municipality is applied
                        // against the list of the new canton.
                        SelectedMunicipalityOverridden = VariantViewModel.SelectedMunicipality;
                    }
                }

                // The notifications are raised after the scope is disposed, so they go out once
                // for the whole switch.
                RaisePropertyChanged(() => IsRealEstate);
                RaisePropertyChanged(() => SelectedCantonOverridden);
                RaisePropertyChanged(() => SelectedMunicipalityOverridden);
                RaisePropertyChanged(() => SelectedCantonString);
            }
        }

        #endregion General

        #region Canton

        /// <summary>
        /// Gets selected <see cref="CantonType" />.
        /// </summary>
        public CantonType? SelectedCanton
        {
            get
            {
                // The canton the calculation actually used, as opposed to
                // SelectedCantonOverridden, which is the value stored on the domicile. Null until
                // a result exists.
                if (Result != null)
                {
                    return Result.Canton;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the selected <see cref="CantonType" /> by the user.
        /// </summary>
        public CantonType? SelectedCantonOverridden
        {
            get
            {
                return Domicile.Canton;
            }

            set
            {
                // Returns early when the value is unchanged, so re-selecting the same canton
                // starts no recalculation scope and no municipality reload.
                if (value == Domicile.Canton)
                {
                    return;
                }

                using (RecalcDelayed())
                {
                    // The canton is written before ReloadMunicipalities, which reads
                    // Domicile.Canton to build the list. It may also reset Domicile.Canton to null
                    // if the canton is not offered, or replace the municipality.
                    Domicile.Canton = value;
                    ReloadMunicipalities();
                    RaisePropertyChanged(() => SelectedCantonOverridden);
                    RaisePropertyChanged(() => SelectedCantonString);
                    RaisePropertyChanged(() => IsMunicipalityRelevant);
                    UpdateMunicipalityTooltip();
                }
            }
        }

        /// <summary>
        /// Gets if the municipality is relevant for the selected canton.
        /// </summary>
        public bool IsMunicipalityRelevant
        {
            get
            {
                // True when either the inheritance tax or the real estate transfer tax depends on
                // the municipality for the variant's year and the canton from the current result.
                return logic.IsMunicipalityRelevantForInheritanceTax(VariantViewModel.Year, Result.Canton) || logic.IsMunicipalityRelevantForTransferTax(VariantViewModel.Year, Result.Canton);
            }
        }

        /// <summary>
        /// Gets if the selected <see cref="CantonType" /> was overridden by the <see cref="SelectedCantonOverridden" /> property.
        /// </summary>
        [Obsolete("Calculator concept 2016 does not override canton")]
        public bool IsSelectedCantonOverridden => false;

        /// <summary>
        /// Gets the string of the selected <see cref="CantonType" />.
        /// </summary>
        public string SelectedCantonString
        {
            get
            {
                // Calling ToString on an empty nullable gives an empty string, so no canton shows
                // as blank text rather than throwing.
                return SelectedCanton.ToString();
            }
        }
        #endregion Canton

        #region Municipality

        /// <summary>
        /// Gets selected Municipality.
        /// </summary>
        public string SelectedMunicipality
        {
            get
            {
                // The municipality used by the calculation, or null before any result exists.
                return Result?.Municipality;
            }
        }

        /// <summary>
        /// Gets or sets the selected municipality by the user.
        /// </summary>
        public string SelectedMunicipalityOverridden
        {
            get
            {
                return Domicile.Municipality;
            }

            set
            {
                // Unlike the canton setter, there is no equality check, so every assignment opens
                // a delayed-calculation scope. ReloadMunicipalities relies on this setter when it
                // picks a replacement municipality.
                using (RecalcDelayed())
                {
                    Domicile.Municipality = value;

                    RaisePropertyChanged(() => SelectedMunicipality);
                    RaisePropertyChanged(() => SelectedMunicipalityOverridden);
                }
            }
        }

        /// <summary>
        /// Gets if the selected Municipality was overridden by the <see cref="SelectedMunicipalityOverridden" /> property.
        /// </summary>
        [Obsolete("Calculator concept 2016 does not override municipality")]
        public bool IsSelectedMunicipalityOverridden => false;
        #endregion Municipality

        #region IsSelfHabitated

        /// <summary>
        /// Gets or sets a value indicating whether the real estate is self habitated.
        /// </summary>
        public bool IsSelfHabitated
        {
            get
            {
                return Domicile.IsSelfHabitated;
            }

            set
            {
                // Writes the flag on the business object and notifies by name; the view is
                // notified again when a new result arrives.
                using (RecalcDelayed())
                {
                    Domicile.IsSelfHabitated = value;
                    RaisePropertyChanged(nameof(IsSelfHabitated));
                }
            }
        }

        #endregion IsSelfHabitated

        #region TariffType

        public IList<EnumLocalized<RealestateSaleTransferTaxTariffType>> AvailableTransferTaxTariffs
        {
            get
            {
                // The localized tariff list built in the constructor, used as the source of the
                // tariff selection.
                return availableTransferTaxTariffs;
            }
        }

        public RealestateSaleTransferTaxTariffType SelectedRealEstateTransferTaxType
        {
            get
            {
                return Domicile.RealestateTransferTaxType;
            }

            set
            {
                // The tariff is stored on the domicile inside a recalculation scope and the change
                // is announced before that scope closes.
                using (RecalcDelayed())
                {
                    Domicile.RealestateTransferTaxType = value;
                    RaisePropertyChanged(() => SelectedRealEstateTransferTaxType);
                }
            }
        }
        #endregion TariffType

        #region InheritedAmount

        public decimal InheritedAmount
        {
            get
            {
                // Computed figure from the result's taxable-value part, or zero before the first
                // result.
                if (Result != null)
                {
                    return Result.TaxableValueResult.InheritedAmount;
                }

                return decimal.Zero;
            }
        }

        public decimal? InheritedAmountOverridden
        {
            get
            {
                // A null value means the user has entered no inherited amount. DonatorPaysTaxes
                // sets it to null when the net amount becomes the edited figure.
                return Domicile.TaxableValue.InheritedAmount;
            }

            set
            {
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.InheritedAmount = value;
                }

                // IsInheritedAmountOverridden is re-announced here because the DonatorPaysTaxes
                // setter changes this property, not the flag directly.
                RaisePropertyChanged(() => InheritedAmountOverridden);
                RaisePropertyChanged(() => IsInheritedAmountOverridden);
            }
        }

        /// <summary>
        /// The inherited amount can be edited only when the donator does not pay; otherwise the net
        /// amount is the editable figure.
        /// </summary>
        public bool IsInheritedAmountOverridden => !DonatorPaysTaxes;
        #endregion InheritedAmount

        #region Allowance

        /// <summary>
        /// Computed allowance from the result, or zero before the first result.
        /// </summary>
        public decimal Allowance
        {
            get
            {
                if (Result != null)
                {
                    return Result.TaxableValueResult.Allowance;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// The user's allowance value on the domicile; it is always editable, since
        /// IsAllowanceOverridden is constant true.
        /// </summary>
        public decimal? AllowanceOverridden
        {
            get
            {
                return Domicile.TaxableValue.Allowance;
            }

            set
            {
                // The value is written inside its own recalculation scope; the notifications below
                // are raised only after that scope has been disposed.
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.Allowance = value;
                }

                RaisePropertyChanged(() => AllowanceOverridden);
                RaisePropertyChanged(() => IsAllowanceOverridden);
            }
        }

        public bool IsAllowanceOverridden => true;

        public string AllowanceTypeText
        {
            get
            {
                // Picks the label by the result's IsAllowance flag. Without a result or
                // taxable-value result it falls back to the exemption text.
                if (Result != null
                    && Result.TaxableValueResult != null)
                {
                    return Result.TaxableValueResult.IsAllowance ?
                              Resources.IsAllowanceText :
                              Resources.IsExemptionText;
                }
                return Resources.IsExemptionText;
            }
        }
        #endregion Allowance

        #region TaxableValue

        /// <summary>
        /// Gets the taxable value.
        /// </summary>
        public decimal TaxableValue
        {
            get
            {
                // Computed taxable value from the result, or zero while no result is present.
                if (Result != null)
                {
                    return Result.TaxableValueResult.TaxableValue;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// Gets or sets the taxable value that is overridden by the user.
        /// </summary>
        public decimal? TaxableValueOverridden
        {
            get
            {
                // The user-entered taxable value, null when none is given; always shown as
                // editable.
                return Domicile.TaxableValue.TaxableValue;
            }

            set
            {
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.TaxableValue = value;
                }

                // Both the value and its constant editability flag are announced after the
                // recalculation scope closes.
                RaisePropertyChanged(() => TaxableValueOverridden);
                RaisePropertyChanged(() => IsTaxableValueOverridden);
            }
        }

        /// <summary>
        /// Gets if the taxable value is overridden by the user.
        /// </summary>
        public bool IsTaxableValueOverridden => true;
        #endregion TaxableValue

        #region RatedefiningValue

        /// <summary>
        /// Computed rate-defining value from the result, or zero before the first result.
        /// </summary>
        public decimal RatedefiningValue
        {
            get
            {
                if (Result != null)
                {
                    return Result.TaxableValueResult.RatedefiningValue;
                }

                return decimal.Zero;
            }
        }

        /// <summary>
        /// The user-entered rate-defining value stored on the domicile's taxable-value part, null
        /// when none is given.
        /// </summary>
        public decimal? RatedefiningValueOverridden
        {
            get
            {
                return Domicile.TaxableValue.RatedefiningValue;
            }

            set
            {
                // Written inside a recalculation scope, with the value and its constant flag
                // announced after the scope closes.
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.RatedefiningValue = value;
                }

                RaisePropertyChanged(() => RatedefiningValueOverridden);
                RaisePropertyChanged(() => IsRatedefiningValueOverridden);
            }
        }

        public bool IsRatedefiningValueOverridden => true;
        #endregion RatedefiningValue

        #region DonatorPaysTaxes

        public bool DonatorPaysTaxes
        {
            get
            {
                return Domicile.TaxableValue.DonatorPaysTaxes;
            }

            set
            {
                // Returns early on no change. Otherwise the two entered amounts would be swapped
                // again and one of them lost.
                if (value == Domicile.TaxableValue.DonatorPaysTaxes)
                {
                    return;
                }
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.DonatorPaysTaxes = value;

                    // The entered figure moves between the two fields so only one of them holds a
                    // value. For example, with an inherited amount of 100000, switching on sets
                    // the net amount to 100000 and the inherited amount to null. Switching off
                    // moves 100000 back. Each nested setter opens its own scope inside this one
                    // and raises its own editability flag.
                    if (value)
                    {
                        NetAmountAfterTaxesOverridden = InheritedAmountOverridden;
                        InheritedAmountOverridden = null;
                    }
                    else
                    {
                        InheritedAmountOverridden = NetAmountAfterTaxesOverridden;
                        NetAmountAfterTaxesOverridden = null;
                    }

                    RaisePropertyChanged(() => DonatorPaysTaxes);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is donator pays taxes allowed.
        /// </summary>
        public bool IsDonatorPaysTaxesAllowed
        {
            get
            {
                // Allowed only when the variant has fewer than two tax payers and this tax payer
                // has fewer than two domiciles. With two domiciles, UpdateDonatorPaysTaxes turns
                // the option off on each of them.
                return VariantViewModel.Variant.TaxPayers.Count < 2 && TaxPayerViewModel.TaxPayer.Domiciles.Count < 2;
            }
        }
        #endregion DonatorPaysTaxes

        #region NetAmountAfterTaxes

        public decimal NetAmountAfterTaxes
        {
            get
            {
                if (Result != null)
                {
                    // Computed net amount from the result, or zero while no result is present.
                    return Result.TaxableValueResult.NetAmountAfterTaxes;
                }

                return decimal.Zero;
            }
        }

        public decimal? NetAmountAfterTaxesOverridden
        {
            get
            {
                // The user-entered net amount, which only holds a value while DonatorPaysTaxes is
                // on.
                return Domicile.TaxableValue.NetAmountAfterTaxes;
            }

            set
            {
                // Written inside a recalculation scope; IsNetAmountAfterTaxesOverridden is
                // announced with it because the DonatorPaysTaxes setter changes this property when
                // it is switched.
                using (RecalcDelayed())
                {
                    Domicile.TaxableValue.NetAmountAfterTaxes = value;
                }

                RaisePropertyChanged(() => NetAmountAfterTaxesOverridden);
                RaisePropertyChanged(() => IsNetAmountAfterTaxesOverridden);
            }
        }

        /// <summary>
        /// Editable exactly when IsInheritedAmountOverridden is not, mirroring the transfer done in
        /// the DonatorPaysTaxes setter.
        /// </summary>
        public bool IsNetAmountAfterTaxesOverridden => DonatorPaysTaxes;
        #endregion NetAmountAfterTaxes

        #region TotalTaxes

        /// <summary>
        /// These result-derived tax and rate properties return null rather than zero when no result
        /// exists, so the view can tell "not calculated" apart from a zero tax.
        /// </summary>
        public decimal? TotalTaxes
        {
            get
            {
                if (Result != null)
                {
                    return Result.TotalTax;
                }

                return null;
            }
        }
        #endregion TotalTaxes

        #region InheritanceTax

        public decimal? TotalInheritanceTaxes
        {
            get
            {
                // Canton, municipality and total inheritance figures all read the
                // InheritanceGiftTaxes part of the current result.
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes.TotalInheritanceTaxes;
                }

                return null;
            }
        }
        public decimal? TotalInheritanceRates
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes.TotalInheritanceRates;
                }

                return null;
            }
        }
        public decimal? InheritanceTaxCanton
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes.InheritanceTaxCanton;
                }

                return null;
            }
        }
        public decimal? InheritanceRateCanton
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes.InheritanceRateCanton;
                }

                return null;
            }
        }
        public decimal? InheritanceTaxMunicipality
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes.InheritanceTaxMunicipality;
                }

                return null;
            }
        }

        /// <summary>
        /// False before any result and whenever the result reports municipality tax as not
        /// implemented.
        /// </summary>
        public bool IsMunicipalityTaxCalculated => Result != null && Result.InheritanceGiftTaxes.MunicipalityTaxImplemented;

        public string TaxNotCalculatedToolTip
        {
            get
            {
                // The text is returned when municipality tax is not calculated and is empty otherwise.
                return !IsMunicipalityTaxCalculated ? Resources.InheritanceTaxNotCalculated : "";
            }
        }

        public decimal? InheritanceRateMunicipality
        {
            get
            {
                // Like the succession figures below, this uses a null-conditional read, so a
                // result without an InheritanceGiftTaxes part yields null.
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes?.InheritanceRateMunicipality;
                }

                return null;
            }
        }

        public decimal? SuccessionTax
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes?.SuccessionTax;
                }

                return null;
            }
        }

        public decimal? SuccessionRate
        {
            get
            {
                if (Result != null)
                {
                    return Result.InheritanceGiftTaxes?.SuccessionRate;
                }

                return null;
            }
        }

        #endregion InheritanceTax

        #region TransferTax

        public decimal? RealestateTransferTaxTotal
        {
            get
            {
                // The transfer-tax figures read the optional RealestateTransferTaxes part and give
                // null when the result has none.
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.TotalTax;
                }

                return null;
            }
        }

        public decimal? RealestateTransferTotalTaxRate
        {
            get
            {
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.TotalTaxRate;
                }

                return null;
            }
        }

        public decimal? RealestateTransferTaxCanton
        {
            get
            {
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.CantonTax;
                }

                return null;
            }
        }

        public decimal? RealestateTransferRateCanton
        {
            get
            {
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.CantonRate;
                }

                return null;
            }
        }

        public decimal? RealestateTransferTaxMunicipality
        {
            get
            {
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.MunicipalityTax;
                }

                return null;
            }
        }

        public decimal? RealestateTransferRateMunicipality
        {
            get
            {
                if (Result != null)
                {
                    return Result.RealestateTransferTaxes?.MunicipalityRate;
                }

                return null;
            }
        }
        #endregion

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds new domicil
        /// </summary>
        private void AddNewDomicile()
        {
            // The progress indicator and the recalculation scope are disposed before the
            // notification is shown, so the message follows the insertion.
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                using (RecalcDelayed())
                {
                    // The new domicile takes the sequence right after this one.
                    // ResetDomicilesSequence then shifts every existing domicile at or above that
                    // value up by one before the new domicile is added to the tax payer.
                    InheritanceGiftDomicile domicile = Repository.Instance.InheritanceGiftVariants.CreateInheritanceGiftDomicile();
                    domicile.Sequence = Domicile.Sequence + 1;
                    ResetDomicilesSequence(domicile.Sequence);

                    // The business object is attached to the tax payer in the repository, and its
                    // view model is placed directly after this one in the collection. This keeps
                    // the list order consistent with the sequence numbers.
                    Repository.Instance.InheritanceGiftVariants.AddInheritanceGiftDomicileToTaxPayer(TaxPayerViewModel.TaxPayer, domicile);

                    // Add to the TaxPayers collection
                    int index = TaxPayerViewModel.Domiciles.IndexOf(this) + 1;
                    // The new view model is constructed before insertion, so its generated
                    // description avoids every description already in the collection.
                    TaxPayerViewModel.Domiciles.Insert(index, new DomicileViewModel(domicile, VariantViewModel, TaxPayerViewModel));

                    // Adding a domicile can make the donator-pays option no longer allowed, so
                    // every sibling re-evaluates it.
                    TaxPayerViewModel.Domiciles.ForEach(domicileVm => domicileVm.UpdateDonatorPaysTaxes());
                }
            }

            // The message is built through MultiLanguageHelper from the resource and shown for the
            // id of the currently active tax module.
            var mesLocalized = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageNewDomicileCreated);
            NotificationService.Instance.ShowMessage(mesLocalized, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Deletes the domicile
        /// </summary>
        private void DeleteDomicile()
        {
            // Dispose runs first so this instance stops reacting to tax payer results. Then the
            // view model and the business object are removed, and the remaining domiciles re-check
            // the donator-pays option, which may become allowed again.
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                using (RecalcDelayed())
                {
                    // Remove eventhandlers
                    Dispose();

                    // Remove from view model
                    TaxPayerViewModel.Domiciles.Remove(this);

                    // Remove the domicile
                    Repository.Instance.InheritanceGiftVariants.RemoveInheritanceGiftDomicileFromTaxPayer(TaxPayerViewModel.TaxPayer, Domicile);
                    TaxPayerViewModel.Domiciles.ForEach(domicileVm => domicileVm.UpdateDonatorPaysTaxes());

                }
            }

            // Shown only after the progress indicator and the recalculation scope have both been
            // disposed.
            var mesLocalized = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageDomicileRemoved);
            NotificationService.Instance.ShowMessage(mesLocalized, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Can the domicile be deleted?
        /// </summary>
        /// <param name="o">the parameter</param>
        /// <returns>true, if the domicile can be deleted, otherwise false.</returns>
        private bool CanDelete(object o)
        {
            // Deletion is allowed only while the tax payer has more than one domicile.
            return TaxPayerViewModel.Domiciles.Count > 1;
        }

        /// <summary>
        /// Initializes the description.
        /// </summary>
        private void InitializeDescription()
        {
            // A description that is already present is kept unchanged.
            if (!string.IsNullOrEmpty(Domicile.Description))
            {
                return;
            }

            // Set the description and add a number if there is another real estate with the same name
            int number = 1;
            // The resource text is used as a format string and receives a counter starting at 1.
            // The counter grows until no domicile of the tax payer has the same description,
            // ignoring case. For example, if numbers 1 and 2 are taken, 3 is used.
            string generatedDescription = Resources.ViewDomicileDescriptionText;
            string description;
            do
            {
                description = string.Format(CultureInfo.CurrentCulture, generatedDescription, number++);
            } while (TaxPayerViewModel.Domiciles.Any(a => string.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));
            Domicile.Description = description;
        }

        /// <summary>
        /// Called when on the <see cref="VariantViewModel" /> the PropertyChanged event is fired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void VariantViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the variant's year matters, because the list of relevant
            // municipalities depends on the year.
            if (e.PropertyName != PropertyHelper<VariantViewModel>.GetPropertyName(x => x.Year))
            {
                return;
            }

            // The year-change flag lets ReloadMunicipalities map the previous municipality to its
            // counterpart in the new year instead of falling back to the principal city.
            ReloadMunicipalities(true);
        }
        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Initializes the collections.
        /// </summary>
        private void InitializeCollections()
        {
            //Lists
            AvailableCantons = new ObservableCollection<CantonType>();
            // Both collections are created once and only cleared and refilled afterwards, so
            // bindings to them stay valid.
            AvailableMunicipalities = new ObservableCollection<string>();
        }

        /// <summary>
        /// Initializes the available cantons and municipalities.
        /// </summary>
        private void Initialize()
        {
            // AvailableCantons is cleared before filling, but Cantons is appended to without
            // clearing. This method runs once, from the constructor.
            AvailableCantons.Clear();
            AvailableCantons.AddRange(logic.GetAvailableCantons());

            var localizer = new CantonTypeLocalizer();
            Cantons.AddRange(localizer.GetLocalizedEnumList());

            // Builds the municipality list for the canton already stored on the domicile.
            ReloadMunicipalities();
        }

        /// <summary>
        /// Resets the sequence order of all domicile properties after the given sequence.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        private void ResetDomicilesSequence(int sequence)
        {
            // Walks the domiciles in sequence order and renumbers each one at or above the given
            // sequence consecutively. Starting from 1, 2, 3 with sequence 2: the domicile at 1 is
            // left alone, the one at 2 becomes 3 and the one at 3 becomes 4. The new domicile is
            // not yet in the collection, so it keeps 2.
            foreach (var dom in TaxPayerViewModel.Domiciles.OrderBy(d => d.Domicile.Sequence))
            {
                if (dom.Domicile.Sequence >= sequence)
                {
                    dom.Domicile.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Reloads the municipalities.
        /// </summary>
        private void ReloadMunicipalities(bool isYearChange = false)
        {
            // The current municipality is captured before the list is cleared so it can be kept if
            // the new list still contains it.
            var selectedMunicipality = SelectedMunicipalityOverridden;

            AvailableMunicipalities.Clear();

            // Without a canton the list stays empty and the stored municipality is left untouched.
            if (Domicile.Canton == null)
            {
                return;
            }

            CantonType selectedCanton = Domicile.Canton.Value;

            // Municipalities are only requested for defined enum values; an undefined value leaves
            // the list empty.
            if (Enum.IsDefined(typeof(CantonType), selectedCanton))
            {
                AvailableMunicipalities.AddRange(logic.GetInheitanceGiftRelevantMunicipalities(selectedCanton, VariantViewModel.Year));
            }

            // A canton that is not offered is cleared on the business object directly, without a
            // recalculation scope or notification. The municipality steps below then skip choosing
            // a replacement.
            if (!AvailableCantons.Contains(selectedCanton))
            {
                Domicile.Canton = null;
            }

            // If the previous municipality is still valid for this canton and year, it is kept and
            // re-announced.
            if (AvailableMunicipalities.Contains(selectedMunicipality))
            {
                Domicile.Municipality = selectedMunicipality;
                RaisePropertyChanged(() => SelectedMunicipalityOverridden);
                RaisePropertyChanged(() => SelectedMunicipality);
                return;
            }

            if (Domicile.Canton != null)
            {
                // After a year change with a known previous year, the previous municipality is
                // mapped to the new year. In every other case the canton's principal city is used.
                // The candidate is applied only if it appears in the list; otherwise the
                // municipality is cleared.
                var resultMunicipality = isYearChange && VariantViewModel.OldTaxYear != null
                                             ? logic.GetTargetMunicipality(VariantViewModel.OldTaxYear.Value, Domicile.Canton.Value, selectedMunicipality, VariantViewModel.Year)
                                             : logic.GetPrincipalCity(Domicile.Canton.Value, VariantViewModel.Year);

                if (AvailableMunicipalities.Contains(resultMunicipality))
                {
                    SelectedMunicipalityOverridden = resultMunicipality;
                }
                else
                {
                    SelectedMunicipalityOverridden = null;
                }
            }
        }

        #region Events

        /// <summary>
        /// Tax payer results changed.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="eventArgs">
        /// The event Args.
        /// </param>
        private void TaxPayerResultsChanged(object sender, EventArgs eventArgs)
        {
            // Picks this domicile's entry from the tax payer result by Id. SingleOrDefault throws
            // if two entries share the Id.
            var domicileResult = TaxPayerViewModel.Result.DomicileResults.SingleOrDefault(p => p.DomicileId == Domicile.Id);
            // If the result has no entry for this domicile, the previous Result is kept and
            // nothing is refreshed.
            if (domicileResult == null)
            {
                return;
            }

            Result = domicileResult;

            RefreshViewProperties();
        }
        #endregion Events

        /// <summary>
        /// Refresh/update all view properties.
        /// </summary>
        private void RefreshViewProperties()
        {
            // Every property derived from Result is announced explicitly, since setting Result
            // notifies none of them.
            RaisePropertyChanged(() => InheritedAmount);
            RaisePropertyChanged(() => Allowance);
            RaisePropertyChanged(() => AllowanceTypeText);
            RaisePropertyChanged(() => TaxableValue);
            RaisePropertyChanged(() => RatedefiningValue);
            RaisePropertyChanged(() => NetAmountAfterTaxes);
            RaisePropertyChanged(() => TotalTaxes);
            RaisePropertyChanged(() => TotalInheritanceTaxes);
            RaisePropertyChanged(() => TotalInheritanceRates);

            RaisePropertyChanged(() => InheritanceTaxCanton);
            RaisePropertyChanged(() => InheritanceRateCanton);
            RaisePropertyChanged(() => InheritanceTaxMunicipality);
            RaisePropertyChanged(() => InheritanceRateMunicipality);
            RaisePropertyChanged(() => SuccessionTax);
            RaisePropertyChanged(() => SuccessionRate);

            RaisePropertyChanged(() => RealestateTransferTaxCanton);
            RaisePropertyChanged(() => RealestateTransferRateCanton);
            RaisePropertyChanged(() => RealestateTransferTaxMunicipality);
            RaisePropertyChanged(() => RealestateTransferRateMunicipality);
            RaisePropertyChanged(() => RealestateTransferTaxTotal);
            RaisePropertyChanged(() => RealestateTransferTotalTaxRate);

            RaisePropertyChanged(() => SelectedCanton);
            RaisePropertyChanged(() => IsMunicipalityRelevant);
            RaisePropertyChanged(() => SelectedMunicipality);
            RaisePropertyChanged(() => SelectedCantonString);
            RaisePropertyChanged(() => IsSelfHabitated);
            // The tooltips are rebuilt last because the municipality tooltip reads the new Result.
            UpdateMunicipalityTooltip();
            UpdateDonatorPaysTaxesTooltip();
        }

        /// <summary>
        /// Delayed calculation
        /// </summary>
        public DelayedCalculation<InheritanceGiftVariantResult> RecalcDelayed() => VariantViewModel.RecalcDelayed();

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel))
                .AddValueChanged(TaxPayerViewModel, TaxPayerResultsChanged);
        }

        /// <summary>
        /// Disposes all event in this viewmodel.
        /// </summary>
        public void Dispose()
        {
            // Detaches the handler attached in SubscribeEvents. DeleteDomicile calls this before
            // removing the instance, so a removed domicile no longer receives tax payer results.
            DependencyPropertyDescriptor
                .FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel))
                .RemoveValueChanged(TaxPayerViewModel, TaxPayerResultsChanged);
        }

        #endregion Private Methods
    }
}
