/*
 * Presents one domicile of a real estate sale as bindable inputs and computed tax figures. Each
 * input setter writes straight into the wrapped RealestateSaleDomicile, either its DomicileData or
 * its TaxableValue, inside the variant's RecalcDelayed scope. Computed values come back through
 * the tax payer view model's Result dependency property: a value-changed handler picks this
 * domicile's result by Id, stores it in Result and re-raises every derived property. Location
 * fields cascade: a zip town sets canton and municipality, a canton reloads municipalities, and a
 * municipality reloads parishes, with a flag stopping the municipality step from clearing the zip
 * town being chosen. Dispose must run before the instance is dropped, as DeleteDomicile does, to
 * detach the result handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.RealestateSale.View.Properties;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel
{
  /// <summary>
  /// Keeps no input values of its own apart from the cached parish and zip selections; every other
  /// input getter reads the wrapped domicile, and every result getter reads Result.
  /// </summary>
  public class DomicileViewModel : ViewModelBase
  {
    /// <summary>
    /// Shared instance that supplies fiscal years, cantons, municipality lists, zip lists and
    /// zip-to-location lookups; it is assigned in the constructor before Initialize, which depends
    /// on it.
    /// </summary>
    private readonly DomicileLogic logic;

    /// <summary>
    /// A dependency property, so that assigning Result in TaxPayerResultsChanged notifies bindings;
    /// its default is null, which is why every result-based getter below checks Result for null
    /// first.
    /// </summary>
    public static readonly DependencyProperty ResultProperty =
      DependencyProperty.Register(PropertyHelper<DomicileViewModel>.GetPropertyName(p => p.Result),
        typeof (RealestateSaleDomicileResult), typeof (DomicileViewModel), new PropertyMetadata(null));

    /// <summary>
    /// Holds the default DateTime until Initialize sets it to the first of January of the earliest
    /// available fiscal year.
    /// </summary>
    public static readonly DependencyProperty MinimalSaleDateProperty =
      DependencyProperty.Register(PropertyHelper<DomicileViewModel>.GetPropertyName(p => p.MinimalSaleDate),
        typeof (DateTime), typeof (DomicileViewModel), new PropertyMetadata(new DateTime()));

    /// <summary>
    /// Backing fields for the parish selections; Initialize assigns them directly so that restoring
    /// a selection does not write the name back into the domicile data.
    /// </summary>
    private ParishViewModel selectedParishLeading;
    private ParishViewModel selectedParishSecond;
    /// <summary>
    /// Stays null when the stored zip code and city match no entry of the loaded zip list.
    /// </summary>
    private ZipCityViewModel selectedZipTown;
    /// <summary>
    /// True only while SetVieBasedLogicSelectedZipTown runs; ResetSelectedZipTown checks it so the
    /// municipality that a zip selection sets does not immediately clear that zip selection again.
    /// </summary>
    private bool isSettingSelectedZipTownProperty = false;
    /// <summary>
    /// Command fields are created on first access by their properties and then reused.
    /// </summary>
    private ICommand startFamilyEditModeCommand;
    private ICommand newDomicileCommand;
    private ICommand deleteDomicileCommand;
    private ICommand addInvestmentCommand;

    /// <summary>
    /// All three arguments are required. Display lists are filled first, then the domicile is wired
    /// up inside one delayed-recalculation scope, and the result handler is attached last, so
    /// Result stays null until the tax payer's result next changes.
    /// </summary>
    public DomicileViewModel(RealestateSaleDomicile domicile, VariantViewModel variant, TaxPayerViewModel taxPayer)
    {
      if (domicile == null)
      {
        throw new ArgumentNullException("domicile");
      }
      if (variant == null)
      {
        throw new ArgumentNullException("variant");
      }
      if (taxPayer == null)
      {
        throw new ArgumentNullException("taxPayer");
      }
      VariantViewModel = variant;
      TaxPayerViewModel = taxPayer;
      var tariffEnumLocalizer = new RealestateSaleTransferTaxTariffTypeLocalizer();
      AvailableTariffTypes.AddRange(tariffEnumLocalizer.GetLocalizedEnumList());
      // Offers seller shares of none, half and all, matching the 0 to 1 range that
      // OverridenTransferTaxParticipationSeller clamps to.
      TransferParticipationSellerDefaultValues.Add(0.0M);
      TransferParticipationSellerDefaultValues.Add(0.5M);
      TransferParticipationSellerDefaultValues.Add(1.0M);
      // Initialize can call the SelectedCanton and YearsSelfHabitation setters, and each one opens
      // its own nested scope; this outer scope encloses all of them.
      using (VariantViewModel.RecalcDelayed())
      {
        Domicile = domicile;
        // Must be set before Initialize, which reads years, cantons and municipalities through it.
        logic = DomicileLogic.Instance;
        // Collections must exist before LoadInvestments fills Investments and before Initialize
        // fills the lookup lists.
        InitializeCollections();
        LoadInvestments();
        Initialize();
        SubscribeEvents();
      }
    }

    public ICommand StartFamilyEditModeCommand
    {
      get
      {
        return startFamilyEditModeCommand ??
               (startFamilyEditModeCommand = new RelayCommand(param => StartFamilyEditMode()));
      }
    }

    public ICommand NewDomicileCommand
    {
      get { return newDomicileCommand ?? (newDomicileCommand = new RelayCommand(param => AddNewDomicile())); }
    }

    /// <summary>
    /// CanDelete keeps the command disabled while this is the tax payer's only domicile.
    /// </summary>
    public ICommand DeleteDomicileCommand
    {
      get
      {
        return deleteDomicileCommand ??
               (deleteDomicileCommand = new RelayCommand(param => DeleteDomicile(), CanDelete));
      }
    }

    public ICommand AddInvestmentCommand
    {
      get { return addInvestmentCommand ?? (addInvestmentCommand = new RelayCommand(param => AddInvestment())); }
    }

    /// <summary>
    /// Set only by TaxPayerResultsChanged; it stays null until a result containing this domicile's
    /// Id arrives.
    /// </summary>
    public RealestateSaleDomicileResult Result
    {
      get { return (RealestateSaleDomicileResult) GetValue(ResultProperty); }
      set { SetValue(ResultProperty, value); }
    }

    private RealestateSaleDomicile Domicile { get; set; }
    private VariantViewModel VariantViewModel { get; set; }
    private TaxPayerViewModel TaxPayerViewModel { get; set; }
    public object SurchargeTooltip { get; private set; }
    public ObservableCollection<InvestmentViewModel> Investments { get; private set; }
    public ObservableCollection<CantonType> AvailableCantons { get; private set; }
    public ObservableCollection<ParishViewModel> AvailableParishsLeading { get; private set; }
    public ObservableCollection<ParishViewModel> AvailableParishsSecond { get; private set; }
    public Collection<int> AvailableYears { get; private set; }
    public ObservableCollection<ZipCityViewModel> AvailableZipTowns { get; private set; }
    public ObservableCollection<string> AvailableMunicipalities { get; private set; }

    /// <summary>
    /// Recomputed from the municipality and canton; change notifications are raised by the
    /// SelectedMunicipality setter and by ReloadMunicipalities, which the canton setter runs.
    /// </summary>
    public string DomicileName
    {
      get
      {
        return string.Format(CultureInfo.CurrentCulture,
          Properties.Resources.DomicileShortNameText,
          SelectedMunicipality, SelectedCanton);
      }
    }

    /// <summary>
    /// Lower bound for the sale date picker, derived in Initialize from the smallest entry of
    /// AvailableYears.
    /// </summary>
    public DateTime MinimalSaleDate
    {
      get { return (DateTime) GetValue(MinimalSaleDateProperty); }
      set { SetValue(MinimalSaleDateProperty, value); }
    }

    /// <summary>
    /// An unchanged value returns at once. Otherwise the old tax year is kept so
    /// ReloadMunicipalities can map the current municipality into the new year's list when it no
    /// longer appears there; the zip list is then reloaded for the new year and the self-habitation
    /// years are re-evaluated.
    /// </summary>
    public DateTime SaleDate
    {
      get { return Domicile.SaleDate; }
      set
      {
        if (Domicile.SaleDate == value)
        {
          return;
        }
        using (RecalcDelayed())
        {
          // Read before the assignment below, because afterwards Domicile.SaleDate already carries
          // the new year.
          var oldTaxYear = Domicile.SaleDate.Year;
          Domicile.SaleDate = value;
          RaisePropertyChanged(() => SaleDate);
          RaisePropertyChanged(() => SaleDateDisplay);
          ReloadMunicipalities(oldTaxYear);
          ReloadZipCities();
          UpdateYearsOfHabitation();
        }
      }
    }

    public string SaleDateDisplay
    {
      // The pattern puts day, month and year in that order with literal dots, whatever order the
      // current culture would use.
      get { return SaleDate.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture); }
    }

    /// <summary>
    /// True while no acquisition date is entered; the AcquisitionDate setter re-raises it.
    /// </summary>
    public bool IsSaleDateOwnerShipPeriodHidden
    {
      get { return AcquisitionDate == null; }
    }

    /// <summary>
    /// Returns an empty string while there is no result or no gain taxes, null when the result has
    /// neither years nor months, and otherwise the resource template filled with years and months.
    /// </summary>
    public string OwnershipPeriod
    {
      get
      {
        if (Result == null || Result.TaxesGain == null)
        {
          return String.Empty;
        }
        if (Result.TaxesGain.Years == null && Result.TaxesGain.Months == null)
        {
          return null;
        }
        return string.Format(CultureInfo.CurrentCulture, Properties.Resources.OwnershipPeriodTemplate,
          Result.TaxesGain.Years, Result.TaxesGain.Months);
      }
    }


    /// <summary>
    /// The setter raises no change of its own; RefreshViewProperties raises IsSelfHabitated once
    /// the next result arrives.
    /// </summary>
    public bool IsSelfHabitated
    {
      get { return Domicile.IsSelfHabitated; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.IsSelfHabitated = value;
        }
      }
    }

    public ZipCityViewModel SelectedZipTown
    {
      get { return selectedZipTown; }
      set
      {
        SetVieBasedLogicSelectedZipTown(value);
      }
    }

    /// <summary>
    /// A null value clears only the cached selection and leaves the stored zip code and city as
    /// they are. A non-null value stores city and zip, with the zip cast to int, and then sets
    /// canton and municipality, while the flag keeps the municipality setter from resetting the zip
    /// town.
    /// </summary>
    private void SetVieBasedLogicSelectedZipTown(ZipCityViewModel value)
    {
      using (VariantViewModel.RecalcDelayed())
      {
        isSettingSelectedZipTownProperty = true;
        selectedZipTown = value;
        RaisePropertyChanged(() => SelectedZipTown);
        if (value == null)
        {
          isSettingSelectedZipTownProperty = false;
          return;
        }
        Domicile.DomicileData.City = value.Value.City;
        Domicile.DomicileData.ZipCode = (int) value.Value.Zip;
        // Canton comes first because the canton setter reloads the municipality list, and the
        // municipality derived from the zip is then assigned on top of whatever that reload
        // picked.
        SetCantonAndMunicipality(value);
        isSettingSelectedZipTownProperty = false;
      }
    }

    /// <summary>
    /// Writing the canton reloads the municipality list for the sale year, falling back to another
    /// municipality when the current one is missing, and resets the self-habitation years. It then
    /// raises the canton-dependent flags and tooltips and rebuilds the surcharge tooltip for the
    /// new canton.
    /// </summary>
    public CantonType SelectedCanton
    {
      get { return Domicile.DomicileData.Canton; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.DomicileData.Canton = value;
           ReloadMunicipalities();
          UpdateYearsOfHabitation();
          RaisePropertyChanged(() => SelectedCanton);
          RaisePropertyChanged(() => SelectedCantonString);
          RaisePropertyChanged(() => IsLegalbodyDomicileTaxSystemDualistic);
          RaisePropertyChanged(() => LegalbodyDomicileTaxSystemDualisticTooltip);
          RaisePropertyChanged(() => IsYearOfSelfHabitationActive);
          RaisePropertyChanged(() => IsSurchargeActive);
          UpdateSurchargeTootipText();
        }
      }
    }

    /// <summary>
    /// Picks the monistic or the dualistic text from Result's real estate gain flag; Result is read
    /// without a null check here.
    /// </summary>
    public string TaxSystemText
    {
      get
      {
        if (!Result.IsRealEstateGainDualistic)
        {
          return Properties.Resources.DomicileMonisticText;
        }
        return Properties.Resources.DomicileDualisiticText;
      }
    }

    /// <summary>
    /// True only when the variant is a legal body and the result marks the gain taxation as
    /// dualistic.
    /// </summary>
    public bool IsLegalbodyDomicileTaxSystemDualistic
    {
      get { return VariantViewModel.Variant.IsLegalBody && Result.IsRealEstateGainDualistic; }
    }

    /// <summary>
    /// Builds an info tooltip in the dualistic legal body case and returns null otherwise, so the
    /// view shows no tooltip.
    /// </summary>
    public InfoTooltipContentViewModel LegalbodyDomicileTaxSystemDualisticTooltip
    {
      get
      {
        if (IsLegalbodyDomicileTaxSystemDualistic)
        {
          return InfoTooltipObject.CreateTooltip(
            InfoTooltipStateType.Info, Properties.Resources.LegalbodyTaxSystemDualisticTooltipTitle,
            Properties.Resources.LegalbodyTaxSystemDualisticTooltipText);
        }
        return null;
      }
    }

    public string SelectedCantonString
    {
      // The enum member name, not the localized canton text found in Cantons.
      get { return SelectedCanton.ToString(); }
    }

    /// <summary>
    /// Stores the name, clears the zip town unless a zip selection is setting this value, and
    /// reloads the parish list with its leading selection for the new municipality.
    /// </summary>
    public string SelectedMunicipality
    {
      get { return Domicile.DomicileData.Municipality; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.DomicileData.Municipality = value;
          RaisePropertyChanged(() => SelectedMunicipality);
          RaisePropertyChanged(() => DomicileName);
          ResetSelectedZipTown();
          ReloadParishs();
        }
      }
    }

    /// <summary>
    /// Keeps the view model selection and the stored parish name in step; null clears the stored
    /// name.
    /// </summary>
    public ParishViewModel SelectedParishLeading
    {
      get { return selectedParishLeading; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          selectedParishLeading = value;
          Domicile.DomicileData.ParishLeading = value == null ? null : value.ParishName;
          RaisePropertyChanged(() => SelectedParishLeading);
        }
      }
    }

    public ParishViewModel SelectedParishSecond
    {
      get { return selectedParishSecond; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          selectedParishSecond = value;
          Domicile.DomicileData.ParishSecond = value == null ? null : value.ParishName;
          RaisePropertyChanged(() => SelectedParishSecond);
        }
      }
    }

    /// <summary>
    /// The input setters from here on write into Domicile.TaxableValue inside a
    /// delayed-recalculation scope and raise only their own change, sometimes with one dependent
    /// flag; the computed figures refresh later through TaxPayerResultsChanged.
    /// </summary>
    public bool AcquisitionAsLumpsum
    {
      get { return Domicile.TaxableValue.AcquisitionAsLumpsum; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.AcquisitionAsLumpsum = value;
          RaisePropertyChanged(() => AcquisitionAsLumpsum);
        }
      }
    }

    /// <summary>
    /// RefreshViewProperties may pull a stored date back to the sale date after a result arrives,
    /// as InvestmentDateAcquisitionDateAllowed does.
    /// </summary>
    public DateTime? AcquisitionDate
    {
      get { return Domicile.TaxableValue.AcquisitionDate; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.AcquisitionDate = value;
          RaisePropertyChanged(() => AcquisitionDate);
          RaisePropertyChanged(() => IsSaleDateOwnerShipPeriodHidden);
        }
      }
    }

    public decimal? AcquisitionPrice
    {
      get { return Domicile.TaxableValue.AcquisitionPrice; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.AcquisitionPrice = value;
          RaisePropertyChanged(() => AcquisitionPrice);
        }
      }
    }

    /// <summary>
    /// Result-based figures are null before the first result; once a Result exists, its
    /// TaxableValueResult is read without a further null check.
    /// </summary>
    public decimal? AcquisitionPriceIndex
    {
      get { return Result == null ? null : (decimal?) Result.TaxableValueResult.AcquisitionPriceIndex; }
    }

    public decimal? AcquisitionPriceIndexed
    {
      get { return Result == null ? null : (decimal?) Result.TaxableValueResult.AcquisitionPriceIndexed; }
    }

    public decimal? AcquisitionTotal
    {
      get { return Result == null ? null : (decimal?) Result.TaxableValueResult.AcquisitionTotal; }
    }

    public decimal? InvestmentTotal
    {
      get { return Result == null ? null : (decimal?) Result.TaxableValueResult.InvestmentTotal; }
    }

    public decimal? SaleTotal
    {
      get { return Result == null ? null : (decimal?) Result.TaxableValueResult.SaleTotal; }
    }

    public decimal SalePrice
    {
      get { return Domicile.TaxableValue.SalePrice; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.SalePrice = value;
          RaisePropertyChanged(() => SalePrice);
        }
      }
    }

    public bool TaxesPayedByBuyer
    {
      get { return Domicile.TaxableValue.TaxesPayedByBuyer; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.TaxesPayedByBuyer = value;
          RaisePropertyChanged(() => TaxesPayedByBuyer);
        }
      }
    }

    /// <summary>
    /// Buyer-paid taxes cannot be toggled once the tax payer has more than one domicile;
    /// AddNewDomicile and DeleteDomicile re-raise this on every sibling because the count changes.
    /// </summary>
    public bool IsTaxesPayedByBuyerReadOnly
    {
      get { return TaxPayerViewModel.TaxPayer.Domiciles.Count > 1; }
    }

    public decimal SaleCosts
    {
      get { return Domicile.TaxableValue.SaleCosts; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.SaleCosts = value;
          RaisePropertyChanged(() => SaleCosts);
        }
      }
    }

    public bool NotSubjectToSurcharge
    {
      get { return Domicile.TaxableValue.NotSubjectToSurcharge; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.NotSubjectToSurcharge = value;
          RaisePropertyChanged(() => NotSubjectToSurcharge);
        }
      }
    }

    public int? YearsSelfHabitation
    {
      get { return Domicile.TaxableValue.YearsSelfHabitation; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.YearsSelfHabitation = value;
          RaisePropertyChanged(() => YearsSelfHabitation);
        }
      }
    }

    public RealestateSaleTransferTaxTariffType SelectedTariffType
    {
      get { return Domicile.TaxableValue.TransferTaxTariff; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.TransferTaxTariff = value;
          RaisePropertyChanged(() => SelectedTariffType);
        }
      }
    }

    /// <summary>
    /// Shows 0 instead of null while there is no result or the result has no transfer taxes.
    /// </summary>
    public decimal? TransferTaxParticipationSeller
    {
      // ParticipationTaxSellerTransfer reads the same figure but yields null, not 0, in those
      // cases.
      get { return Result == null || Result.TaxesTransfer == null ? 0.0M : Result.TaxesTransfer.TransferDueSellerTax; }
    }

    /// <summary>
    /// The getter returns the stored override, not the computed share. The setter clamps to the 0
    /// to 1 range, for example 1.5 becomes 1 and -0.2 becomes 0, while null passes unchanged
    /// because lifted comparisons with null are false.
    /// </summary>
    public decimal? OverridenTransferTaxParticipationSeller
    {
      get { return Domicile.TaxableValue.TransferTaxParticipationSeller; }
      set
      {
        if (value > 1)
        {
          value = 1;
        }
        else if (value < 0)
        {
          value = 0;
        }

        using (RecalcDelayed())
        {
          Domicile.TaxableValue.TransferTaxParticipationSeller = value;
          RaisePropertyChanged(() => TransferTaxParticipationSeller);
          RaisePropertyChanged(() => IsTransferTaxParticipationSellerOverridden);
        }
      }
    }

    /// <summary>
    /// Constant true, so the view always treats the seller participation as overridden.
    /// </summary>
    public bool IsTransferTaxParticipationSellerOverridden { get { return true; } }

    public DateTime? ReplacementPurchaseDate
    {
      get { return Domicile.TaxableValue.ReplacementPurchaseDate; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.ReplacementPurchaseDate = value;
          RaisePropertyChanged(() => ReplacementPurchaseDate);
        }
      }
    }

    public decimal ReplacementPurchaseAmount
    {
      get { return Domicile.TaxableValue.ReplacementPurchaseAmount; }
      set
      {
        using (RecalcDelayed())
        {
          Domicile.TaxableValue.ReplacementPurchaseAmount = value;
          RaisePropertyChanged(() => ReplacementPurchaseAmount);
          RaisePropertyChanged(() => ReplacementPurchase);
        }
      }
    }

    /// <summary>
    /// Returns the entered amount, but only once a result exists, and null before that; the
    /// ReplacementPurchaseAmount setter re-raises it.
    /// </summary>
    public decimal? ReplacementPurchase
    {
      get { return Result == null ? null : (decimal?) Domicile.TaxableValue.ReplacementPurchaseAmount; }
    }

    /// <summary>
    /// The computed value comes from the result and reads 0 before one exists; the matching
    /// Overridden property holds the user's stored value.
    /// </summary>
    public decimal NetGain
    {
      get { return Result == null ? 0 : Result.TaxableValueResult.NetGain; }
    }

    /// <summary>
    /// Unlike the input setters above, these override setters close the scope first and only then
    /// raise their change notifications.
    /// </summary>
    public decimal? NetGainOverridden
    {
      get { return Domicile.TaxableValue.NetGain; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.TaxableValue.NetGain = value;
        }
        RaisePropertyChanged(() => NetGainOverridden);
        RaisePropertyChanged(() => IsNetGainOverridden);
      }
    }

    /// <summary>
    /// Constant true, like the other IsXxxOverridden flags that follow.
    /// </summary>
    public bool IsNetGainOverridden { get { return true; } }

    public decimal NetGainRemaining
    {
      get { return Result == null ? 0 : Result.TaxableValueResult.NetGainRemaining; }
    }

    public decimal? NetGainRemainingOverridden
    {
      get { return Domicile.TaxableValue.NetGainRemaining; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.TaxableValue.NetGainRemaining = value;
        }
        RaisePropertyChanged(() => NetGainRemainingOverridden);
        RaisePropertyChanged(() => IsNetGainRemainingOverridden);
      }
    }

    public bool IsNetGainRemainingOverridden { get { return true; } }

    public decimal DeferredAmount
    {
      get { return Result == null ? 0 : Result.TaxableValueResult.DeferredAmount; }
    }

    public decimal? DeferredAmountOverridden
    {
      get { return Domicile.TaxableValue.DeferredAmount; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.TaxableValue.DeferredAmount = value;
        }
        RaisePropertyChanged(() => DeferredAmountOverridden);
        RaisePropertyChanged(() => IsDeferredAmountOverridden);
      }
    }

    public bool IsDeferredAmountOverridden { get { return true; } }

    public decimal TaxableGainRemaining
    {
      get { return Result == null ? 0 : Result.TaxableValueResult.TaxableGainRemaining; }
    }

    public decimal? TaxableGainRemainingOverridden
    {
      get { return Domicile.TaxableValue.TaxableGainRemaining; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.TaxableValue.TaxableGainRemaining = value;
        }
        RaisePropertyChanged(() => TaxableGainRemainingOverridden);
        RaisePropertyChanged(() => IsTaxableGainRemainingOverridden);
      }
    }

    public bool IsTaxableGainRemainingOverridden { get { return true; } }

    public decimal RatedefiningGain
    {
      get { return Result == null ? 0 : Result.TaxableValueResult.RatedefiningGain; }
    }

    public decimal? RatedefiningGainOverridden
    {
      get { return Domicile.TaxableValue.RatedefiningGain; }
      set
      {
        using (VariantViewModel.RecalcDelayed())
        {
          Domicile.TaxableValue.RatedefiningGain = value;
        }
        RaisePropertyChanged(() => RatedefiningGainOverridden);
        RaisePropertyChanged(() => IsRatedefiningGainOverridden);
      }
    }

    public bool IsRatedefiningGainOverridden { get { return true; } }

    /// <summary>
    /// Gain tax breakdown for buyer and seller: each figure is null when there is no result or the
    /// result has no gain taxes.
    /// </summary>
    public decimal? CantonTaxBuyerGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.CantonTaxBuyer; }
    }

    public decimal? CantonRateBuyerGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.CantonRateBuyer; }
    }

    public decimal? MunicipalityTaxBuyerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.MunicipalityTaxBuyer;
      }
    }

    public decimal? MunicipalityRateBuyerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.MunicipalityRateBuyer;
      }
    }

    public decimal? ParishTaxTotalBuyerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishTaxTotalBuyer;
      }
    }

    public decimal? ParishRateBuyerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishRateBuyer;
      }
    }

    public decimal? TotalTaxBuyerGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.TotalTaxBuyer; }
    }

    public decimal? TotalRateBuyerGain
    {
        get { return Result == null || Result.TaxesGain == null ? (decimal?)null : Result.TaxesGain.TotalTaxRateBuyer; }
    }

    public decimal? CantonUnitaryTaxBuyerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.CantonUnitaryTaxBuyer;
      }
    }

    public decimal? CantonTaxSellerGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.CantonTaxSeller; }
    }

    public decimal? CantonRateSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.CantonRateSeller;
      }
    }

    public decimal? MunicipalityTaxSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.MunicipalityTaxSeller;
      }
    }

    public decimal? MunicipalityRateSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.MunicipalityRateSeller;
      }
    }

    public decimal? ParishTaxTotalSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishTaxTotalSeller;
      }
    }

    public decimal? ParishRateSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishRateSeller;
      }
    }

    public decimal? TotalTaxSellerGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.TotalTaxSeller; }
    }

    public decimal? TotalRateSellerGain
    {
        get { return Result == null || Result.TaxesGain == null ? (decimal?)null : Result.TaxesGain.TotalTaxRateSeller; }
    }

    public decimal? CantonUnitaryTaxSellerGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.CantonUnitaryTaxSeller;
      }
    }

    /// <summary>
    /// Transfer tax breakdown: each figure is null when there is no result or the result has no
    /// transfer taxes.
    /// </summary>
    public decimal? CantonTaxBuyerTransfer
    {
      get { return Result == null || Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.CantonTaxBuyer; }
    }

    public decimal? MunicipalityTaxBuyerTransfer
    {
      get
      {
        return Result == null || Result.TaxesTransfer == null
          ? (decimal?)null
          : Result.TaxesTransfer.MunicipliatyTaxBuyer;
      }
    }

    public decimal? TotalTaxBuyerTransfer
    {
      get { return Result == null || Result.TaxesTransfer == null ? (decimal?)null : Result.TaxesTransfer.TotalTaxBuyer; }
    }

    public decimal? CantonTaxSellerTransfer
    {
      get { return Result == null || Result.TaxesTransfer == null ? (decimal?)null : Result.TaxesTransfer.CantonTaxSeller; }
    }

    public decimal? MunicipalityTaxSellerTransfer
    {
      get
      {
        return Result == null || Result.TaxesTransfer == null
          ? (decimal?)null
          : Result.TaxesTransfer.MunicipalityTaxSeller;
      }
    }

    public decimal? TotalTaxSellerTransfer
    {
      get { return Result == null || Result.TaxesTransfer == null ? (decimal?)null : Result.TaxesTransfer.TotalTaxSeller; }
    }

    public decimal? CantonUnitaryTaxGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null
          ? (decimal?) null
          : Result.TaxesGain.CantonUnitaryTax;
      }
    }

    public decimal? ParishTaxTotalGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishTaxTotal;
      }
    }

    public decimal? ParishRateGain
    {
      get
      {
        return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.ParishRate;
      }
    }

    public decimal? TotalTaxGain
    {
      get { return Result == null || Result.TaxesGain == null ? (decimal?) null : Result.TaxesGain.TotalTax; }
    }

    /// <summary>
    /// The nested conditional gives the same result as the combined null check used above.
    /// </summary>
    public decimal? CantonTaxTransfer
    {
      get { return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.CantonTax; }
    }

    public decimal? CantonRateTransfer
    {
      get { return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.CantonRate; }
    }

    public decimal? MunicipalityTaxTransfer
    {
      get
      {
        return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.MunicipalityTax;
      }
    }

    public decimal? MunicipalityRateTransfer
    {
      get
      {
        return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.MunicipalityRate;
      }
    }

    public decimal? TotalTaxTransfer
    {
      get { return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.TotalTax; }
    }

    public decimal? TotalRateTransfer
    {
      get { return Result == null ? (decimal?) null : Result.TaxesTransfer == null ? (decimal?) null : Result.TaxesTransfer.TotalTaxRate; }
    }

    public decimal? ParticipationTaxSellerTransfer
    {
      get
      {
        return Result == null ? (decimal?) null : Result.TaxesTransfer == null
          ? (decimal?) null
          : Result.TaxesTransfer.TransferDueSellerTax;
      }
    }

    /// <summary>
    /// Totals over all tax kinds come straight from Result, with no sub-object that could be null.
    /// </summary>
    public decimal? TotalTaxSeller
    {
      get { return Result == null ? (decimal?) null : Result.TotalTaxSeller; }
    }


    public decimal? TotalTaxBuyer
    {
      get { return Result == null ? (decimal?) null : Result.TotalTaxBuyer; }
    }

    public decimal? TotalTax
    {
      get { return Result == null ? (decimal?) null : Result.TotalTax; }
    }

    /// <summary>
    /// Depends only on SurchargeTooltip, so it reflects the surcharge text built by the last
    /// UpdateSurchargeTootipText call.
    /// </summary>
    public bool IsSurchargeActive { get { return SurchargeTooltip != null; } }

    /// <summary>
    /// Decided by RGLogic from the sale year and the selected canton; UpdateYearsOfHabitation uses
    /// it to keep or clear the stored years.
    /// </summary>
    public bool IsYearOfSelfHabitationActive
    {
      get { return RGLogic.IsYearOfSelfHabitationActiv(SaleDate.Year, SelectedCanton); }
    }

    public DataTemplate TooltipTemplate
    {
      get { return InfoTooltipObject.GetDataTemplate(); }
    }

    /// <summary>
    /// Localized list of all canton values, filled in InitializeCollections; it is separate from
    /// AvailableCantons, which comes from the logic.
    /// </summary>
    public IList<EnumLocalized<CantonType>> Cantons { get; } = new List<EnumLocalized<CantonType>>();

    public Collection<EnumLocalized<RealestateSaleTransferTaxTariffType>> AvailableTariffTypes { get; } = new Collection<EnumLocalized<RealestateSaleTransferTaxTariffType>>();

    public Collection<Decimal> TransferParticipationSellerDefaultValues { get; } = new Collection<decimal>();

    /// <summary>
    /// Does nothing while no municipality is set. Otherwise it takes the leading denomination from
    /// the tax payer's assigned persons, with Other as the fallback type, lets ParishViewModelLogic
    /// refill AvailableParishsLeading, and assigns the returned parish through the setter so that
    /// its name is stored.
    /// </summary>
    public void ReloadParishs()
    {
      if (SelectedMunicipality != null)
      {
        var denominationLeading = CommonHelper.GetDenominationFromAssignedPerson(TaxPayerViewModel.TaxPayer.AssignedPersons,
          TaxPayerViewModel.TaxPayer.DenominationLeading, DenominationType.Other, VariantViewModel.Family, true);
        SelectedParishLeading = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(AvailableParishsLeading,
          denominationLeading, SelectedCanton, Domicile.SaleDate.Year, SelectedMunicipality, Domicile.DomicileData.ParishLeading);
      }
    }

    /// <summary>
    /// When taxes are paid by the buyer, the user must confirm, with No as the default, and No
    /// aborts. The new domicile copies location and sale date from the leading tax payer's first
    /// domicile, gets a default investment, and is inserted right after this one in both sequence
    /// and list.
    /// </summary>
    private void AddNewDomicile()
    {
      if (TaxesPayedByBuyer && DXMessageBox.Show(Application.Current.MainWindow, Properties.Resources.TaxesPayedByBuyerNotSupportedOnMultiDomiciles, Properties.Resources.TaxesPayedByBuyerTitle, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.No)
        return;

      using (ProgressIndicator.ShowProgressIndicator(null))
      using (VariantViewModel.RecalcDelayed())
      {
        // Cleared through the setter so the change enters the same recalculation scope as the new
        // domicile.
        TaxesPayedByBuyer = false;

        var newDomicile = Repository.Instance.RealestateSaleVariants.CreateRealestatSaleDomicile();
        var sourceDomicile = VariantViewModel.Variant.TaxPayerLeading.Domiciles.First();
        CopyValuesToNewDomicile(newDomicile, sourceDomicile);

        DomicileHelper.AddDefaultInvestment(newDomicile);

        // Example: siblings with sequences 1, 2 and 3, with this one at 1. The new domicile gets
        // 2, and ResetDomicilesSequence(2) leaves 1 alone and renumbers the old 2 to 3 and the old
        // 3 to 4.
        newDomicile.Sequence = Domicile.Sequence + 1;
        ResetDomicilesSequence(newDomicile.Sequence);

        Repository.Instance.RealestateSaleVariants.AddRealestateSaleDomicileToTaxPayer(TaxPayerViewModel.TaxPayer, newDomicile);
        // The new view model goes directly after this one, whatever this one's position in the
        // list.
        var index = TaxPayerViewModel.Domiciles.IndexOf(this) + 1;
        TaxPayerViewModel.Domiciles.Insert(index, new DomicileViewModel(newDomicile, VariantViewModel, TaxPayerViewModel));
        // Adding a domicile can push the count past one, which makes buyer-paid taxes read-only on
        // every sibling.
        TaxPayerViewModel.Domiciles.ForEach(dvm => dvm.RaisePropertyChanged(() => dvm.IsTaxesPayedByBuyerReadOnly));
      }

      // The notification is shown after the progress indicator and the recalculation scope have
      // closed.
      var localized = MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.MessageNewDomicileCreated);
      NotificationService.Instance.ShowMessage(localized, TaxModuleManager.Instance.ActiveModule.Id);
    }

    /// <summary>
    /// Detaches the result handler first, then removes the view model and the business object;
    /// CanDelete has already ruled out removing the last domicile.
    /// </summary>
    private void DeleteDomicile()
    {
      using (ProgressIndicator.ShowProgressIndicator(null))
      using (VariantViewModel.RecalcDelayed())
      {
        Dispose();
        TaxPayerViewModel.Domiciles.Remove(this);
        Repository.Instance.RealestateSaleVariants.RemoveRealestateSaleDomicileFromTaxPayer(TaxPayerViewModel.TaxPayer, Domicile);
        TaxPayerViewModel.Domiciles.ForEach(dvm => dvm.RaisePropertyChanged(() => dvm.IsTaxesPayedByBuyerReadOnly));
      }

      var localized = MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.MessageDomicileRemoved);
      NotificationService.Instance.ShowMessage(localized, TaxModuleManager.Instance.ActiveModule.Id);
    }

    /// <summary>
    /// Command guard used by DeleteDomicileCommand; the parameter is ignored.
    /// </summary>
    private bool CanDelete(object o)
    {
      return TaxPayerViewModel.Domiciles.Count > 1;
    }

    /// <summary>
    /// Opens the main view model's edit mode for this variant, with the statistics helper recording
    /// the duration under the given id and description.
    /// </summary>
    private void StartFamilyEditMode()
    {
      using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(
        3001,
        "open real estate gain family mode"))
      {
        VariantViewModel.MainViewModel.StartEditMode(VariantViewModel);
      }
    }

    /// <summary>
    /// Handed to every InvestmentViewModel as its removal callback; it removes both the view model
    /// and the stored investment, and then disposes the view model.
    /// </summary>
    private void RemoveInvestment(InvestmentViewModel investmentViewModel)
    {
      using (RecalcDelayed())
      {
        Investments.Remove(investmentViewModel);
        Domicile.TaxableValue.Investments.Remove(investmentViewModel.Investment);
        investmentViewModel.Dispose();
      }
    }

    /// <summary>
    /// The repository creates the investment and attaches it to the taxable value; the new view
    /// model is then asked to expand.
    /// </summary>
    private void AddInvestment()
    {
      using (RecalcDelayed())
      {
        var investment = Repository.Instance.RealestateSaleVariants.AddRealestateInvestmentToTaxableValue(Domicile.TaxableValue);
        var investmentViewModel = new InvestmentViewModel(this, investment, RemoveInvestment);
        Investments.Add(investmentViewModel);
        investmentViewModel.OnExpandRequested();
      }
    }

    /// <summary>
    /// Copies only location fields and the sale date; the taxable values of the new domicile keep
    /// whatever the repository created.
    /// </summary>
    private static void CopyValuesToNewDomicile(RealestateSaleDomicile newDomicile, RealestateSaleDomicile source)
    {
      newDomicile.DomicileData.Canton = source.DomicileData.Canton;
      newDomicile.DomicileData.City = source.DomicileData.City;
      newDomicile.DomicileData.Municipality = source.DomicileData.Municipality;
      newDomicile.DomicileData.ParishLeading = source.DomicileData.ParishLeading;
      newDomicile.DomicileData.ParishSecond = source.DomicileData.ParishSecond;
      newDomicile.DomicileData.ZipCode = source.DomicileData.ZipCode;
      newDomicile.SaleDate = source.SaleDate;
    }

    /// <summary>
    /// An acquisition date after the sale date is pulled back to the sale date. Each investment
    /// dated before the acquisition date or after the sale date is then set to the acquisition
    /// date. When the acquisition date is null, the lifted comparison with it is false, so only
    /// investments after the sale date change, and they become null.
    /// </summary>
    private void InvestmentDateAcquisitionDateAllowed()
    {
      //Acquisition date
      if (AcquisitionDate > SaleDate)
      {
        AcquisitionDate = SaleDate;
      }
      //Investment date
      foreach (var investment in Investments.Where(investment => investment.Date < AcquisitionDate || investment.Date > SaleDate))
      {
        investment.Date = AcquisitionDate;
      }
    }

    /// <summary>
    /// Creates every list, then fills Cantons with the localized canton values.
    /// </summary>
    private void InitializeCollections()
    {
      Investments = new ObservableCollection<InvestmentViewModel>();
      AvailableParishsLeading = new ObservableCollection<ParishViewModel>();
      AvailableParishsSecond = new ObservableCollection<ParishViewModel>();
      AvailableCantons = new ObservableCollection<CantonType>();
      AvailableYears = new Collection<int>();
      AvailableZipTowns = new ObservableCollection<ZipCityViewModel>();
      AvailableMunicipalities = new ObservableCollection<string>();
      var cantonTypeLocalizer = new CantonTypeLocalizer();
      Cantons.AddRange(cantonTypeLocalizer.GetLocalizedEnumList());

    }

    /// <summary>
    /// Needs at least one fiscal year, because Min throws on an empty sequence. An unavailable
    /// stored canton is replaced by the first available one through the setter, which cascades into
    /// municipalities. The parish selections are then restored from the stored names, and
    /// SingleOrDefault throws if two parishes share a name.
    /// </summary>
    private void Initialize()
    {
      AvailableYears.AddRange(logic.GetFiscalYearsIndividuals());
      MinimalSaleDate = new DateTime(AvailableYears.Min(), 1, 1);
      AvailableCantons.Clear();
      AvailableCantons.AddRange(logic.GetAvailableCantons());
      if (!AvailableCantons.Contains(Domicile.DomicileData.Canton) && AvailableCantons.Count > 0)
      {
        SelectedCanton = AvailableCantons[0];
      }
      ReloadZipCities();
      ReloadMunicipalities();
      UpdateYearsOfHabitation();
      selectedParishLeading = AvailableParishsLeading.SingleOrDefault(
        p => p.ParishName == Domicile.DomicileData.ParishLeading);
      selectedParishSecond = AvailableParishsSecond.SingleOrDefault(
        p => p.ParishName == Domicile.DomicileData.ParishSecond);
    }

    /// <summary>
    /// Wraps each stored investment, in stored order, with RemoveInvestment as its removal
    /// callback.
    /// </summary>
    private void LoadInvestments()
    {
      Investments.Clear();
      foreach (var investment in Domicile.TaxableValue.Investments)
      {
        Investments.Add(new InvestmentViewModel(this, investment, RemoveInvestment));
      }
    }

    /// <summary>
    /// Walks siblings by ascending sequence, skips those below the given value, and gives each of
    /// the rest the next number, so they move up behind the newly assigned sequence; see the
    /// example in AddNewDomicile.
    /// </summary>
    private void ResetDomicilesSequence(int sequence)
    {
      foreach (var domicile in TaxPayerViewModel.Domiciles.OrderBy(d => d.Domicile.Sequence))
      {
        if (domicile.Domicile.Sequence < sequence)
          continue;
        domicile.Domicile.Sequence = ++sequence;
      }
    }

    /// <summary>
    /// The current municipality is kept when the reloaded list still contains it. Otherwise, if a
    /// previous tax year is given, the municipality is mapped from that year, and if not, the
    /// canton's principal city is used. When neither is in the list, the first entry is taken, or
    /// null for an empty list. Assigning through SelectedMunicipality also clears the zip town
    /// unless a zip selection is in progress.
    /// </summary>
    private void ReloadMunicipalities(int? oldTaxYear = null)
    {
      var municipality = Domicile.DomicileData.Municipality;
      AvailableMunicipalities.Clear();
      // Only defined enum values are looked up; for any other value the list stays empty.
      if (Enum.IsDefined(typeof (CantonType), Domicile.DomicileData.Canton))
      {
        AvailableMunicipalities.AddRange(logic.GetAvailableMunicipalitiesInCanton(
          Domicile.DomicileData.Canton, SaleDate.Year));
        RaisePropertyChanged(() => AvailableMunicipalities);
      }
      if (!AvailableCantons.Contains(Domicile.DomicileData.Canton))
      {
        // LU is the fallback only when the logic offers no cantons at all.
        Domicile.DomicileData.Canton = AvailableCantons.Count > 0 ? AvailableCantons[0] : CantonType.LU;
      }
      if (AvailableMunicipalities.Contains(municipality))
      {
        Domicile.DomicileData.Municipality = municipality;
      }
      else
      {
        var municipalityNotFound = oldTaxYear.HasValue
          ? logic.GetTargetMunicipality(oldTaxYear.Value, Domicile.DomicileData.Canton, municipality, SaleDate.Year)
          : logic.GetPrincipalCity(Domicile.DomicileData.Canton, SaleDate.Year);
        if (AvailableMunicipalities.Contains(municipalityNotFound))
        {
          SelectedMunicipality = municipalityNotFound;
        }
        else
        {
          SelectedMunicipality = AvailableMunicipalities.Count > 0 ? AvailableMunicipalities[0] : null;
        }
      }
      RaisePropertyChanged(() => SelectedMunicipality);
      RaisePropertyChanged(() => DomicileName);
      ReloadParishs();
    }

    /// <summary>
    /// Builds the zip list for the sale year on a background task, and the continuation runs on the
    /// caller's synchronization context so the observable collection is updated there.
    /// FromCurrentSynchronizationContext throws when the calling thread has no such context.
    /// </summary>
    private void ReloadZipCities()
    {
      var loadZipCitiesTask = new Task<IEnumerable<ZipCityViewModel>>(() => logic.ReloadZipCityList(SaleDate.Year).Select(c => new ZipCityViewModel(c)));
      loadZipCitiesTask.Start();
      loadZipCitiesTask.ContinueWith(t => { AsyncWorkDoneZipTownLoaded(t.Result); }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Replaces the list and restores the selection by matching both zip and city. It sets the
    /// backing field rather than the property, so no canton or municipality cascade runs. Without a
    /// match, the stored zip code and city are cleared.
    /// </summary>
    private void AsyncWorkDoneZipTownLoaded(IEnumerable<ZipCityViewModel> result)
    {
      AvailableZipTowns.Clear();
      AvailableZipTowns.AddRange(result);
      selectedZipTown = AvailableZipTowns.FirstOrDefault(z => z.Value.Zip == Domicile.DomicileData.ZipCode && z.Value.City == Domicile.DomicileData.City);
      RaisePropertyChanged(() => SelectedZipTown);
      if (selectedZipTown == null)
      {
        ResetDomicileData();
      }
    }

    /// <summary>
    /// Skipped while a zip selection is being applied; otherwise the setter's null path clears the
    /// selection and the stored zip code and city are reset.
    /// </summary>
    private void ResetSelectedZipTown()
    {
      if (!isSettingSelectedZipTownProperty)
      {
        SelectedZipTown = null;
        ResetDomicileData();
      }
    }

    /// <summary>
    /// Zero and null stand for no zip town.
    /// </summary>
    private void ResetDomicileData()
    {
      Domicile.DomicileData.ZipCode = 0;
      Domicile.DomicileData.City = null;
    }

    private void SetCantonAndMunicipality(ZipCityViewModel selZipTown)
    {
      SelectedCanton = logic.GetCantonFromZip(selZipTown.Value.Zip, SaleDate.Year, selZipTown.Value.City);
      SelectedMunicipality = logic.GetMunicipalFromZip(selZipTown.Value.Zip, SaleDate.Year, selZipTown.Value.City);
    }

    /// <summary>
    /// Picks this domicile's entry by Id from the tax payer's result; SingleOrDefault throws on
    /// duplicate Ids. With no entry, the previous Result and the displayed figures stay as they
    /// were.
    /// </summary>
    private void TaxPayerResultsChanged(object sender, EventArgs eventArgs)
    {
      var domResult = TaxPayerViewModel.Result.DomicileResults.SingleOrDefault(p => p.DomicileId == Domicile.Id);
      if(domResult == null)
        return;

      Result = domResult;
      RefreshViewProperties();
    }

    /// <summary>
    /// Re-raises every result-derived property. It also rebuilds the surcharge tooltip and enforces
    /// the date order of acquisition and investments, and that step can write through setters and
    /// so start another recalculation.
    /// </summary>
    private void RefreshViewProperties()
    {
      RaisePropertyChanged(() => AcquisitionTotal);
      RaisePropertyChanged(() => AcquisitionPriceIndexed);
      RaisePropertyChanged(() => AcquisitionPriceIndex);
      RaisePropertyChanged(() => InvestmentTotal);
      RaisePropertyChanged(() => SaleTotal);
      RaisePropertyChanged(() => ReplacementPurchase);
      RaisePropertyChanged(() => NetGain);
      RaisePropertyChanged(() => DeferredAmount);
      RaisePropertyChanged(() => NetGainRemaining);
      RaisePropertyChanged(() => TaxableGainRemaining);
      RaisePropertyChanged(() => RatedefiningGain);
      RaisePropertyChanged(() => CantonTaxBuyerGain);
      RaisePropertyChanged(() => CantonRateBuyerGain);
      RaisePropertyChanged(() => CantonTaxSellerGain);
      RaisePropertyChanged(() => CantonRateSellerGain);
      RaisePropertyChanged(() => MunicipalityTaxBuyerGain);
      RaisePropertyChanged(() => MunicipalityTaxSellerGain);
      RaisePropertyChanged(() => MunicipalityRateBuyerGain);
      RaisePropertyChanged(() => MunicipalityRateSellerGain);
      RaisePropertyChanged(() => ParishTaxTotalBuyerGain);
      RaisePropertyChanged(() => ParishTaxTotalSellerGain);
      RaisePropertyChanged(() => ParishRateBuyerGain);
      RaisePropertyChanged(() => ParishRateSellerGain);
      RaisePropertyChanged(() => TotalTaxBuyerGain);
      RaisePropertyChanged(() => TotalTaxSellerGain);
      RaisePropertyChanged(() => TotalTaxSellerTransfer);
      RaisePropertyChanged(() => IsSelfHabitated);
      RaisePropertyChanged(() => CantonTaxBuyerTransfer);
      RaisePropertyChanged(() => MunicipalityTaxBuyerTransfer);
      RaisePropertyChanged(() => TotalTaxBuyer);
      RaisePropertyChanged(() => TotalTaxBuyerTransfer);
      RaisePropertyChanged(() => CantonTaxSellerTransfer);
      RaisePropertyChanged(() => MunicipalityTaxSellerTransfer);
      RaisePropertyChanged(() => TotalTaxSeller);
      RaisePropertyChanged(() => TotalRateBuyerGain);
      RaisePropertyChanged(() => TotalRateSellerGain);
      RaisePropertyChanged(() => CantonUnitaryTaxBuyerGain);
      RaisePropertyChanged(() => CantonUnitaryTaxSellerGain);
      RaisePropertyChanged(() => TotalTax);
      RaisePropertyChanged(() => OwnershipPeriod);
      RaisePropertyChanged(() => IsLegalbodyDomicileTaxSystemDualistic);
      RaisePropertyChanged(() => LegalbodyDomicileTaxSystemDualisticTooltip);
      RaisePropertyChanged(() => TaxSystemText);
      RaisePropertyChanged(() => IsYearOfSelfHabitationActive);
      RaisePropertyChanged(() => IsSurchargeActive);
      RaisePropertyChanged(() => TransferTaxParticipationSeller);
      RaisePropertyChanged(() => IsSaleDateOwnerShipPeriodHidden);
      UpdateSurchargeTootipText();
      InvestmentDateAcquisitionDateAllowed();
      RaisePropertyChanged(() => CantonUnitaryTaxGain);
      RaisePropertyChanged(() => ParishTaxTotalGain);
      RaisePropertyChanged(() => ParishRateGain);
      RaisePropertyChanged(() => TotalTaxGain);
      RaisePropertyChanged(() => MunicipalityTaxTransfer);
      RaisePropertyChanged(() => MunicipalityRateTransfer);
      RaisePropertyChanged(() => CantonTaxTransfer);
      RaisePropertyChanged(() => CantonRateTransfer);
      RaisePropertyChanged(() => TotalTaxTransfer);
      RaisePropertyChanged(() => TotalRateTransfer);
      RaisePropertyChanged(() => ParticipationTaxSellerTransfer);
    }

    /// <summary>
    /// Returns the variant's scope; the setters in this class use it interchangeably with
    /// VariantViewModel.RecalcDelayed().
    /// </summary>
    public DelayedCalculation<RealestateSaleVariantResult> RecalcDelayed()
    {
      return VariantViewModel.RecalcDelayed();
    }

    /// <summary>
    /// Listens to the Result dependency property of this tax payer view model instance; the
    /// registration stays in place until Dispose calls RemoveValueChanged.
    /// </summary>
    private void SubscribeEvents()
    {
      DependencyPropertyDescriptor.FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel)).AddValueChanged(TaxPayerViewModel, TaxPayerResultsChanged);
    }

    /// <summary>
    /// RGLogic returns text for the sale date, canton and variant language. Any non-empty text
    /// becomes an info tooltip, and an empty or null text clears it, which also turns
    /// IsSurchargeActive false.
    /// </summary>
    private void UpdateSurchargeTootipText()
    {
      var surchargeTooltipContent = RGLogic.GetSurchargeTootipText(SaleDate, SelectedCanton, VariantViewModel.Language);
      if (!string.IsNullOrEmpty(surchargeTooltipContent))
        SurchargeTooltip = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Info, Properties.Resources.SurchargeTooltipTitle, surchargeTooltipContent);
      else
        SurchargeTooltip = null;
      RaisePropertyChanged(() => SurchargeTooltip);
    }

    /// <summary>
    /// While self-habitation years apply, an existing value is kept and a null becomes 0. When they
    /// do not apply, the value is set to null. Both cases go through the setter, so they enter the
    /// recalculation scope.
    /// </summary>
    private void UpdateYearsOfHabitation()
    {
      YearsSelfHabitation = IsYearOfSelfHabitationActive ? YearsSelfHabitation ?? 0 : (int?) null;
    }

    /// <summary>
    /// Detaches TaxPayerResultsChanged; DeleteDomicile calls this before removing the view model
    /// from the list.
    /// </summary>
    public void Dispose()
    {
      DependencyPropertyDescriptor.FromProperty(TaxPayerViewModel.ResultProperty, typeof(TaxPayerViewModel)).RemoveValueChanged(TaxPayerViewModel, TaxPayerResultsChanged);
    }
  }
}
