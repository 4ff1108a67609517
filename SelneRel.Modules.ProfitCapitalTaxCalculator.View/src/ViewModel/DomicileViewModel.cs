/*
 * Backs one domicile row of a profit and capital tax calculator in a WPF view, exposing the
 * domicile's inputs and the results computed for it as bindable properties. Input setters write
 * into the domicile's detail, taxable-value and tax-reform objects inside a
 * VariantViewModel.RecalcDelayed scope. Result properties read from result objects that
 * VariantResultsChanged copies out of the variant's result whenever its ResultProperty changes,
 * after which RefreshViewProperties re-announces them. Override properties form groups in which
 * setting or clearing one seeds or clears its siblings, guarded by the shared isUpdateMode flag.
 * Location data runs from a chosen zip town to canton and municipality and on to the coefficient
 * texts, with DomicileLogic as the lookup source, and Dispose ends the two subscriptions to the
 * variant that Initialize sets up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Classes;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using SelneRel.Modules.Utilities.Calculation;
using DomicileLogic = SelneRel.Modules.Utilities.Calculation.DomicileLogic;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties.Resources;

    /// <summary>
    /// View model for a single domicile of a tax payer, created per domicile and kept in
    /// TaxPayerViewModel.DomicileCollection, where NewDomicile inserts and DeleteDomicile removes
    /// instances.
    /// </summary>
    internal class DomicileViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Lookup service for cantons, municipalities, zip towns, coefficients and special fields;
        /// taken from DomicileLogic.Instance in Initialize before any other step uses it.
        /// </summary>
        private DomicileLogic logic;
        /// <summary>
        /// The domicile's entry in the variant result, set by VariantResultsChanged; it stays null
        /// until a result with this domicile's id arrives, and an older result is kept when a later
        /// one has no match.
        /// </summary>
        private ProfitCapitalDomicileResult domicileResult;
        /// <summary>
        /// True while a zip town selection is pushing canton and municipality, so that the
        /// municipality setter does not call ResetSelectedZipTown and wipe the zip code and city
        /// that were just written.
        /// </summary>
        private bool isSettingSelectedZipTownProperty;
        private ZipCityViewModel selectedZipTown;
        /// <summary>
        /// Shared re-entry guard for every override group: the outer setter sets it, assigns its
        /// siblings, then clears it, so sibling setters store their value without starting a
        /// cascade of their own and the groups cannot recurse into each other.
        /// </summary>
        private bool isUpdateMode;

        private ICommand command;
        private ICommand deleteDomicileCommand;
        /// <summary>
        /// Backing fields for the three enabled flags, written by SetIsSpecialEnabled and exposed
        /// with change notification.
        /// </summary>
        private bool isProportionalCapitalEnabled;
        private bool isRealEstateEnabled;
        private bool isDividendNextYearEnabled;

        #endregion

        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand NewDomicileCommand
        {
            get
            {
                return command ?? (command = new RelayCommand(param => NewDomicile()));
            }
        }

        public ICommand DeleteDomicileCommand
        {
            get
            {
                return deleteDomicileCommand ?? (deleteDomicileCommand = new RelayCommand(param => DeleteDomicile()));
            }
        }

        /// <summary>
        /// Localized canton list for display; filled once in InitializeCollections and never
        /// replaced, only added to.
        /// </summary>
        public IList<EnumLocalized<CantonType>> Cantons { get; } = new List<EnumLocalized<CantonType>>();

        #region Constructors

        /// <summary>
        /// The domicile and both parent view models must be set before Initialize, because it reads
        /// the variant year, the domicile's dates and canton, and the tax payer's collection
        /// through them.
        /// </summary>
        public DomicileViewModel(ProfitCapitalDomicile domicile, VariantViewModel variantViewModel, TaxPayerViewModel taxPayerViewModel)
        {
            VariantViewModel = variantViewModel;
            TaxPayerViewModel = taxPayerViewModel;
            Domicile = domicile;
            Initialize();
        }

        #endregion

        #region Public and internal properties

        public ProfitCapitalDomicile Domicile { get; private set; }
        private ProfitCapitalDetailResult DetailResult { get; set; }
        private ProfitCapitalTaxReformOasiFinancingResult TaxReformOasiFinancingResult { get; set; }
        private ProfitCapitalTaxableValueResult TaxableValueResult { get; set; }
        private ProfitCapitalTaxesResult TaxesResult { get; set; }
        private TaxPayerViewModel TaxPayerViewModel { get; set; }
        public VariantViewModel VariantViewModel { get; private set; }
        /// <summary>
        /// Always seven entries after LoadLosses, one per preceding fiscal year, newest first.
        /// </summary>
        public IList<LossCarriedForwardViewModel> LossCarriedForwardViewModelCollection { get; set; }

        /// <summary>
        /// The three Is...Active properties ask DomicileLogic whether the current canton has the
        /// given special field in the variant year; they are computed on every read and are not
        /// cached.
        /// </summary>
        public bool IsRealEstateActive => logic.HasSpecialField(VariantViewModel.Year, Domicile.DomicileData.Canton, SpecialFieldType.Realestate);

        public bool IsProportionalCapitalActive => logic.HasSpecialField(VariantViewModel.Year, Domicile.DomicileData.Canton, SpecialFieldType.Proportionalcapital);

        public bool IsDividendNextYearActive => logic.HasSpecialField(VariantViewModel.Year, Domicile.DomicileData.Canton, SpecialFieldType.Dividendnextyear);

        /// <summary>
        /// Read straight from domicileResult, so these two need a variant result for this domicile
        /// to have arrived first.
        /// </summary>
        public bool IsProfitRealEstateActive => domicileResult.IsProfitRealEstateActive;

        public bool IsProfitAtSpecialRateCantonActive => domicileResult.IsProfitAtSpecialRateCantonActive;

        /// <summary>
        /// Each input is enabled exactly when its special field is not active for the canton and
        /// year, e.g. a canton with a real estate special field gets IsRealEstateEnabled set to
        /// false.
        /// </summary>
        public void SetIsSpecialEnabled()
        {
            IsDividendNextYearEnabled = !IsDividendNextYearActive;
            IsProportionalCapitalEnabled = !IsProportionalCapitalActive;
            IsRealEstateEnabled = !IsRealEstateActive;
        }

        public bool IsProportionalCapitalEnabled
        {
            get { return isProportionalCapitalEnabled; }
            set {
                isProportionalCapitalEnabled = value;
                RaisePropertyChanged(() => IsProportionalCapitalEnabled);
            }
        }

        public bool IsRealEstateEnabled
        {
            get { return isRealEstateEnabled; }
            set {
                isRealEstateEnabled = value;
                RaisePropertyChanged(() => IsRealEstateEnabled);
            }
        }

        /// <summary>
        /// Nullable so the view can show no value while no detail result exists, unlike the zero
        /// fallback the other result properties use.
        /// </summary>
        public decimal? BeforeTaxesCantonTotal => DetailResult?.BeforeTaxesCantonTotal;

        public decimal? BeforeTaxesFederalTotal => DetailResult?.BeforeTaxesFederalTotal;

        public decimal? BeforeTaxesCapitalTotal => DetailResult?.BeforeTaxesCapitalTotal;

        /// <summary>
        /// Getters of the detail inputs fall back to zero when the domicile has no detail object,
        /// while setters write into that object directly and so need it to exist.
        /// </summary>
        public decimal ProfitCapitalFederal
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitFederation = value;
                    // With the global overwrite setting on, the federal profit is also copied to
                    // the canton profit through its property, so the canton's own notification and
                    // SetIsDetailCapture run as well.
                    if (SelneRelSettings.Instance.OverwriteCantonValueFromFederal) {
                        ProfitCapitalCanton = value;
                    }
                    // Any edit of a detail input leads here; only the first such edit has an
                    // effect, clearing the taxable, participation rate and dividend overrides.
                    SetIsDetailCapture();
                }
            }
        }

        public decimal ProfitCapitalCapital
        {
            get { return Domicile.ProfitCapitalDetails?.Capital ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.Capital = value;
                    SetIsDetailCapture();
                }
            }
        }

        /// <summary>
        /// Unlike the federal setter, this one raises its own notification inside the scope, which
        /// matters when the federal setter drives it through the overwrite setting.
        /// </summary>
        public decimal ProfitCapitalCanton
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitCanton = value;
                    RaisePropertyChanged(() => ProfitCapitalCanton);
                    SetIsDetailCapture();
                }
            }
        }

        /// <summary>
        /// The notification is raised after the RecalcDelayed scope has been left, so bindings read
        /// the value once the scope has ended.
        /// </summary>
        public decimal ProfitRealestatesFederation
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitRealestatesFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitRealestatesFederation = value;
                    if (SelneRelSettings.Instance.OverwriteCantonValueFromFederal) {
                        ProfitRealestatesCanton = value;
                    }
                    SetIsDetailCapture();
                }
                RaisePropertyChanged("ProfitRealestatesFederation");
            }
        }

        public decimal ProfitRealestatesCanton
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitRealestatesCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitRealestatesCanton = value;
                    SetIsDetailCapture();
                }
                RaisePropertyChanged("ProfitRealestatesCanton");
            }
        }

        public decimal ProfitSpecialRateCanton
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitSpecialRateCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitSpecialRateCanton = value;
                    SetIsDetailCapture();
                }
                RaisePropertyChanged("ProfitSpecialRateCanton");
            }
        }

        public decimal CapitalRealestates
        {
            get { return Domicile.ProfitCapitalDetails?.CapitalRealestates ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.CapitalRealestates = value;
                    SetIsDetailCapture();
                }
                RaisePropertyChanged("CapitalRealestates");
            }
        }

        public decimal ProfitNetParticiationCanton
        {
            get { return Domicile.ProfitCapitalDetails?.NetParticipationCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.NetParticipationCanton = value;
                    RaisePropertyChanged(() => ProfitNetParticiationCanton);
                    SetIsDetailCapture();
                }
            }
        }

        /// <summary>
        /// Same federal-to-canton copy as for the profit: with the overwrite setting on, the canton
        /// net participation follows every federal entry.
        /// </summary>
        public decimal ProfitNetParticiationFederal
        {
            get { return Domicile.ProfitCapitalDetails?.NetParticipationFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.NetParticipationFederation = value;
                    if (SelneRelSettings.Instance.OverwriteCantonValueFromFederal) {
                        ProfitNetParticiationCanton = value;
                    }
                    SetIsDetailCapture();
                }
            }
        }

        public decimal ProfitNetParticiationCapital
        {
            get { return Domicile.ProfitCapitalDetails?.NetParticipationCapital ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.NetParticipationCapital = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal ProfitPaidInCapital
        {
            get { return Domicile.ProfitCapitalDetails?.CapitalPaidIn ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.CapitalPaidIn = value;
                    SetIsDetailCapture();
                }
            }
        }

        /// <summary>
        /// Read-only results from the detail result; zero until VariantResultsChanged has stored
        /// one.
        /// </summary>
        public decimal ProfitFiscalCorrectionFederal => DetailResult?.FiscalCorrectionsFederationTotal ?? Decimal.Zero;

        public decimal ProfitFiscalCorrectionCanton => DetailResult?.FiscalCorrectionsCantonTotal ?? Decimal.Zero;

        public decimal ProfitFiscalCorrectionCapital => DetailResult?.FiscalCorrectionsCapitalTotal ?? Decimal.Zero;

        public decimal AdditionsCanton
        {
            get { return Domicile.ProfitCapitalDetails?.AdditionsCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.AdditionsCanton = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal AdditionsFederation
        {
            get { return Domicile.ProfitCapitalDetails?.AdditionsFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.AdditionsFederation = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal DeductionsCanton
        {
            get { return Domicile.ProfitCapitalDetails?.DeductionsCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.DeductionsCanton = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal DeductionsFederation
        {
            get { return Domicile.ProfitCapitalDetails?.DeductionsFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.DeductionsFederation = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal TaxedHiddenReserves
        {
            get { return Domicile.ProfitCapitalDetails?.TaxedHiddenReserves ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.TaxedHiddenReserves = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal OwnersEquityHidden
        {
            get { return Domicile.ProfitCapitalDetails?.OwnersEquityHidden ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.OwnersEquityHidden = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal ProfitAppropriation
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitAppropriation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitAppropriation = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal ProfitAppropriationCurrentYear
        {
            get { return Domicile.ProfitCapitalDetails?.ProfitAppropriationCurrentYear ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.ProfitAppropriationCurrentYear = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal BookedTaxesCanton
        {
            get { return Domicile.ProfitCapitalDetails?.BookedTaxesCanton ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.BookedTaxesCanton = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal BookedTaxesFederation
        {
            get { return Domicile.ProfitCapitalDetails?.BookedTaxesFederation ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.BookedTaxesFederation = value;
                    SetIsDetailCapture();
                }
            }
        }

        public decimal TaxProvisionsFederation => DetailResult?.TaxProvisionsFederation ?? Decimal.Zero;

        /// <summary>
        /// Manual override of the federal tax provisions; null means the computed
        /// TaxProvisionsFederation applies. Canton and federal overrides are kept together, so both
        /// are set or both cleared.
        /// </summary>
        public decimal? TaxProvisionsFederationOverridden
        {
            get { return Domicile.ProfitCapitalDetails.TaxProvisionsFederation; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.TaxProvisionsFederation = value;
                    // Outside a cascade the sibling follows. Example: entering 5000 here while no
                    // canton override exists and the computed canton provisions are 3200 stores
                    // 3200 as the canton override; entering null clears the canton override too.
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        TaxProvisionsCantonOverridden = value != null ? TaxProvisionsCantonOverridden ?? TaxProvisionsCanton : (decimal?)null;
                        isUpdateMode = false;
                    }
                }
                RaisePropertyChanged(() => TaxProvisionsFederation);
                RaisePropertyChanged(() => TaxProvisionsFederationOverridden);
            }
        }

        public decimal TaxProvisionsCanton => DetailResult?.TaxProvisionsCanton ?? Decimal.Zero;

        /// <summary>
        /// Mirror of the federal provisions override: a non-null value keeps an existing federal
        /// override or seeds it from the computed federal provisions, and null clears both.
        /// </summary>
        public decimal? TaxProvisionsCantonOverridden
        {
            get { return Domicile.ProfitCapitalDetails.TaxProvisionsCanton; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalDetails.TaxProvisionsCanton = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        TaxProvisionsFederationOverridden = value != null ? TaxProvisionsFederationOverridden ?? TaxProvisionsFederation : (decimal?)null;
                        isUpdateMode = false;
                    }
                }
                RaisePropertyChanged(() => TaxProvisionsCanton);
                RaisePropertyChanged(() => TaxProvisionsCantonOverridden);
            }
        }

        public decimal ProfitLossCarriedForwardCantonTotal => DetailResult?.LossCarriedForwardCantonTotal ?? Decimal.Zero;

        public decimal ProfitLossCarriedForwardTotalFederation => DetailResult?.LossCarriedForwardFederationTotal ?? Decimal.Zero;

        public decimal TotalDeductions => TaxReformOasiFinancingResult?.TotalDeductions ?? 0;

        /// <summary>
        /// The tax reform inputs write into ProfitCapitalTaxReformOasiFinancing and, unlike the
        /// detail inputs, do not call SetIsDetailCapture, so editing them leaves all overrides in
        /// place.
        /// </summary>
        public decimal GrossProfitPatentbox
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.GrossProfitPatentbox ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.GrossProfitPatentbox = value;
                }
                RaisePropertyChanged(() => GrossProfitPatentbox);
            }
        }

        public decimal? ReleaseHiddenReserves
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.ReleaseHiddenReserves; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.ReleaseHiddenReserves = value;
                }
                RaisePropertyChanged(() => ReleaseHiddenReserves);
            }
        }

        public decimal ReliefProfitPatentbox => TaxReformOasiFinancingResult?.ReliefProfitPatentbox ?? 0;

        public decimal? OffsettingEntry
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.OffsettingEntry; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.OffsettingEntry = value;
                }
                RaisePropertyChanged(() => OffsettingEntry);
            }
        }

        public decimal? TotalResearchDevelopment
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.TotalResearchDevelopment; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.TotalResearchDevelopment = value;
                }
                RaisePropertyChanged(() => TotalResearchDevelopment);
            }
        }

        /// <summary>
        /// Typed nullable but, through the zero fallback, it never returns null; the same holds for
        /// ResearchDevelopmentAdditionalDeduction.
        /// </summary>
        public decimal? SpecialEntryTax => TaxReformOasiFinancingResult?.SpecialEntryTax ?? 0;

        public decimal? AdditionalTaxableCapitalHiddenReserves
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.AdditionalTaxableCapitalHiddenReserves; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.AdditionalTaxableCapitalHiddenReserves = value;
                }
                RaisePropertyChanged(() => AdditionalTaxableCapitalHiddenReserves);
            }
        }

        public decimal? ResearchDevelopment
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.ResearchDevelopment; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.ResearchDevelopment = value;
                }
                RaisePropertyChanged(() => ResearchDevelopment);
            }
        }

        public decimal? ResearchDevelopmentAdditionalDeduction => TaxReformOasiFinancingResult?.ResearchDevelopmentAdditionalDeduction ?? 0;

        public decimal? DeductionSelfFinancing
        {
            get { return Domicile.ProfitCapitalTaxReformOasiFinancing?.DeductionSelfFinancing; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxReformOasiFinancing.DeductionSelfFinancing = value;
                }
                RaisePropertyChanged(() => DeductionSelfFinancing);
            }
        }

        public decimal OrdinaryProfitBefore => TaxReformOasiFinancingResult?.OrdinaryProfitBefore ?? 0;

        public decimal DeductionTotalLimited => TaxReformOasiFinancingResult?.DeductionTotalLimited ?? 0;

        public decimal TaxableProfitCantonTotal => TaxableValueResult?.TaxableProfitCantonTotal ?? Decimal.Zero;

        public decimal TaxableProfitFederalTotal => TaxableValueResult?.TaxableProfitFederalTotal ?? Decimal.Zero;

        public decimal TaxableCapitalTotal => TaxableValueResult?.TaxableCapitalTotal ?? Decimal.Zero;

        public decimal TaxableProfitFederation => TaxableValueResult?.TaxableProfitFederation ?? Decimal.Zero;

        /// <summary>
        /// Override of the federal taxable profit. The taxable overrides for federal profit,
        /// capital, canton profit and regular canton profit are kept as a set: a value fills any
        /// missing sibling from its computed value, and null clears all of them.
        /// </summary>
        public decimal? TaxableProfitFederationOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.TaxableProfitFederation; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.TaxableProfitFederation = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        // Clearing one taxable override clears the other three, so the calculation
                        // falls back to computed values for the whole set.
                        if (value == null) {
                            TaxableProfitCantonOverridden = null;
                            TaxableCapitalOverridden = null;
                            TaxableProfitCantonRegularOverridden = null;
                        } else {
                            TaxableCapitalOverridden = TaxableCapitalOverridden ?? TaxableCapital;
                            TaxableProfitCantonRegularOverridden = TaxableProfitCantonRegularOverridden ?? TaxableProfitCantonRegular;
                            // Without the overwrite setting the canton override keeps its own
                            // value or the computed one; with it, the canton override takes the
                            // federal value. Example: entering 80000 sets the canton override to
                            // 80000 even if it was 75000 before.
                            if (!SelneRelSettings.Instance.OverwriteCantonValueFromFederal) {
                                TaxableProfitCantonOverridden = TaxableProfitCantonOverridden ?? TaxableProfitCanton;
                            } else {
                                TaxableProfitCantonOverridden = value;
                            }
                        }
                        isUpdateMode = false;
                    }
                }
                // Nested sibling setters call this as well, so a single edit raises the full set
                // of notifications several times.
                RefreshViewProperties();
            }
        }

        /// <summary>
        /// No notification here; the view learns of new values through
        /// RefreshTaxableValuesProperties when the next result arrives or an override changes.
        /// </summary>
        public decimal ProportionalCapital
        {
            get { return Domicile.ProfitCapitalTaxableValues?.ProportionalCapital ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.ProportionalCapital = value;
                }
            }
        }

        public decimal RealEstates
        {
            get { return Domicile.ProfitCapitalTaxableValues?.RealEstatesValue ?? Decimal.Zero; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.RealEstatesValue = value;
                }
            }
        }

        public decimal DividendNextYear => TaxableValueResult?.DividendNextYear ?? Decimal.Zero;

        /// <summary>
        /// Stand-alone override without siblings; it is cleared by SetIsDetailCapture on the first
        /// detail edit.
        /// </summary>
        public decimal? DividendNextYearOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.DividendNextYear; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.DividendNextYear = value;
                }
                RaisePropertyChanged(() => DividendNextYear);
                RaisePropertyChanged(() => DividendNextYearOverridden);
            }
        }

        public decimal TaxableCapital => TaxableValueResult?.TaxableCapital ?? Decimal.Zero;

        /// <summary>
        /// Same set rule as the federal override: null clears federal, canton and regular canton
        /// profit overrides, and a value seeds each missing one from its computed value.
        /// </summary>
        public decimal? TaxableCapitalOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.CapitalTaxable; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.CapitalTaxable = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            TaxableProfitCantonOverridden = null;
                            TaxableProfitFederationOverridden = null;
                            TaxableProfitCantonRegularOverridden = null;
                        } else {
                            TaxableProfitFederationOverridden = TaxableProfitFederationOverridden ?? TaxableProfitFederation;
                            TaxableProfitCantonRegularOverridden = TaxableProfitCantonRegularOverridden ?? TaxableProfitCantonRegular;
                            TaxableProfitCantonOverridden = TaxableProfitCantonOverridden ?? TaxableProfitCanton;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal TaxableProfitCanton => TaxableValueResult?.TaxableProfitCanton ?? Decimal.Zero;

        /// <summary>
        /// Override of the canton taxable profit; it seeds or clears the federal, capital and
        /// regular canton overrides the same way as the others in the set.
        /// </summary>
        public decimal? TaxableProfitCantonOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.TaxableProfitCanton; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.TaxableProfitCanton = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            TaxableProfitFederationOverridden = null;
                            TaxableCapitalOverridden = null;
                            TaxableProfitCantonRegularOverridden = null;
                        } else {
                            TaxableProfitFederationOverridden = TaxableProfitFederationOverridden ?? TaxableProfitFederation;
                            TaxableCapitalOverridden = TaxableCapitalOverridden ?? TaxableCapital;
                            TaxableProfitCantonRegularOverridden = TaxableProfitCantonRegularOverridden ?? TaxableProfitCantonRegular;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal TaxableProfitCantonRegular => TaxableValueResult?.TaxableProfitCantonRegular ?? Decimal.Zero;

        public decimal TaxableProfitSpecialRateCanton => TaxableValueResult?.TaxableProfitSpecialRateCanton ?? Decimal.Zero;

        /// <summary>
        /// Override of the regular-rate canton taxable profit, tied to the federal, capital and
        /// canton overrides like the rest of the set.
        /// </summary>
        public decimal? TaxableProfitCantonRegularOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.TaxableProfitCantonRegular; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.TaxableProfitCantonRegular = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            TaxableProfitFederationOverridden = null;
                            TaxableCapitalOverridden = null;
                            TaxableProfitCantonOverridden = null;
                        } else {
                            TaxableProfitFederationOverridden = TaxableProfitFederationOverridden ?? TaxableProfitFederation;
                            TaxableCapitalOverridden = TaxableCapitalOverridden ?? TaxableCapital;
                            TaxableProfitCantonOverridden = TaxableProfitCantonOverridden ?? TaxableProfitCanton;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        /// <summary>
        /// Setting this override seeds or clears federal, capital and canton profit overrides, but
        /// none of the other taxable setters assign it, so it changes only by direct entry or
        /// SetIsDetailCapture.
        /// </summary>
        public decimal? TaxableProfitSpecialRateCantonOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.TaxableProfitSpecialRateCanton; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.TaxableProfitSpecialRateCanton = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            TaxableProfitFederationOverridden = null;
                            TaxableCapitalOverridden = null;
                            TaxableProfitCantonOverridden = null;
                        } else {
                            TaxableProfitFederationOverridden = TaxableProfitFederationOverridden ?? TaxableProfitFederation;
                            TaxableCapitalOverridden = TaxableCapitalOverridden ?? TaxableCapital;
                            TaxableProfitCantonOverridden = TaxableProfitCantonOverridden ?? TaxableProfitCanton;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal ParticipationRateCanton => TaxesResult?.ParticipationDeductionCantonRate ?? Decimal.Zero;

        /// <summary>
        /// Participation rates for canton, capital and federation form one override group: a value
        /// seeds any missing sibling from the computed rate in TaxesResult, and null clears all
        /// three.
        /// </summary>
        public decimal? ParticipationRateCantonOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.ParticipationRateCanton; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.ParticipationRateCanton = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            ParticipationRateCapitalOverridden = null;
                            ParticipationRateFederationOverridden = null;
                        } else {
                            ParticipationRateCapitalOverridden = ParticipationRateCapitalOverridden ?? ParticipationRateCapital;
                            ParticipationRateFederationOverridden = ParticipationRateFederationOverridden ?? ParticipationRateFederation;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal ParticipationRateCapital => TaxesResult?.ParticipationDeductionCapitalRate ?? Decimal.Zero;

        /// <summary>
        /// Part of the participation rate group; its siblings are seeded from the stored overrides
        /// read directly on the taxable-values object.
        /// </summary>
        public decimal? ParticipationRateCapitalOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.ParticipationRateCapital; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.ParticipationRateCapital = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            ParticipationRateCantonOverridden = null;
                            ParticipationRateFederationOverridden = null;
                        } else {
                            // Seeded from the stored override or, failing that, from the computed
                            // rate, which is zero while no result exists.
                            ParticipationRateCantonOverridden = Domicile.ProfitCapitalTaxableValues.ParticipationRateCanton ?? ParticipationRateCanton;
                            ParticipationRateFederationOverridden = Domicile.ProfitCapitalTaxableValues.ParticipationRateFederation ?? ParticipationRateFederation;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal ParticipationRateFederation => TaxesResult?.ParticipationDeductionFederationRate ?? Decimal.Zero;

        /// <summary>
        /// Federal member of the participation rate group, seeded and cleared the same way as the
        /// capital rate.
        /// </summary>
        public decimal? ParticipationRateFederationOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.ParticipationRateFederation; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.ParticipationRateFederation = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            ParticipationRateCantonOverridden = null;
                            ParticipationRateCapitalOverridden = null;
                        } else {
                            ParticipationRateCantonOverridden = Domicile.ProfitCapitalTaxableValues.ParticipationRateCanton ?? ParticipationRateCanton;
                            ParticipationRateCapitalOverridden = Domicile.ProfitCapitalTaxableValues.ParticipationRateCapital ?? ParticipationRateCapital;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        /// <summary>
        /// Rate-defining values from the taxable value result; the four Ratedef overrides for
        /// capital, canton profit, regular canton profit and federal profit form one group with the
        /// same seed-or-clear rule.
        /// </summary>
        public decimal RatedefCapital => TaxableValueResult?.RatedefCapital ?? Decimal.Zero;

        /// <summary>
        /// Constant false; the four IsRatedef...Overridden properties are still raised in
        /// RefreshRatedefProperties along with the values.
        /// </summary>
        public bool IsRatedefCapitalOverridden => false;

        /// <summary>
        /// Null clears the canton, federal and regular canton Ratedef overrides; a value seeds each
        /// missing one from its computed Ratedef value.
        /// </summary>
        public decimal? RatedefCapitalOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.RatedefCapital; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.RatedefCapital = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            RatedefProfitCantonOverridden = null;
                            RatedefProfitFederationOverridden = null;
                            RatedefProfitCantonRegularOverridden = null;
                        } else {
                            RatedefProfitCantonOverridden = RatedefProfitCantonOverridden ?? RatedefProfitCanton;
                            RatedefProfitFederationOverridden = RatedefProfitFederationOverridden ?? RatedefProfitFederation;
                            RatedefProfitCantonRegularOverridden = RatedefProfitCantonRegularOverridden ?? RatedefProfitCantonRegular;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        /// <summary>
        /// Flags keyed by name that the view binds to, for showing whether groups are overridden.
        /// The keys are fixed in InitializeTaxWarDictionary and refreshed in
        /// RefreshSelneRelDictionary.
        /// </summary>
        public SelneRelObservableDictionary<string, bool> ObservableDictionary { get; set; }

        public decimal RatedefProfitCanton => TaxableValueResult?.RatedefProfitCanton ?? Decimal.Zero;

        public bool IsRatedefProfitCantonOverridden => false;

        /// <summary>
        /// Canton member of the Ratedef group; the federal, regular canton and capital overrides
        /// follow it.
        /// </summary>
        public decimal? RatedefProfitCantonOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.RatedefProfitCanton; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.RatedefProfitCanton = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            RatedefProfitFederationOverridden = null;
                            RatedefProfitCantonRegularOverridden = null;
                            RatedefCapitalOverridden = null;
                        } else {
                            RatedefProfitFederationOverridden = RatedefProfitFederationOverridden ?? RatedefProfitFederation;
                            RatedefProfitCantonRegularOverridden = RatedefProfitCantonRegularOverridden ?? RatedefProfitCantonRegular;
                            RatedefCapitalOverridden = RatedefCapitalOverridden ?? RatedefCapital;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal RatedefProfitCantonRegular => TaxableValueResult?.RatedefProfitCantonRegular ?? Decimal.Zero;

        public bool IsRatedefProfitCantonRegularOverridden => false;

        /// <summary>
        /// Regular canton member of the Ratedef group, handled like the other three.
        /// </summary>
        public decimal? RatedefProfitCantonRegularOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            RatedefProfitCantonOverridden = null;
                            RatedefProfitFederationOverridden = null;
                            RatedefCapitalOverridden = null;
                        } else {
                            RatedefProfitCantonOverridden = RatedefProfitCantonOverridden ?? RatedefProfitCanton;
                            RatedefProfitFederationOverridden = RatedefProfitFederationOverridden ?? RatedefProfitFederation;
                            RatedefCapitalOverridden = RatedefCapitalOverridden ?? RatedefCapital;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal RatedefProfitFederation => TaxableValueResult?.RatedefProfitFederation ?? Decimal.Zero;

        public bool IsRatedefProfitFederationOverridden => false;

        /// <summary>
        /// Federal member of the Ratedef group, handled like the other three.
        /// </summary>
        public decimal? RatedefProfitFederationOverridden
        {
            get { return Domicile.ProfitCapitalTaxableValues.RatedefProfitFederation; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.ProfitCapitalTaxableValues.RatedefProfitFederation = value;
                    if (!isUpdateMode) {
                        isUpdateMode = true;
                        if (value == null) {
                            RatedefProfitCantonOverridden = null;
                            RatedefProfitCantonRegularOverridden = null;
                            RatedefCapitalOverridden = null;
                        } else {
                            RatedefProfitCantonOverridden = RatedefProfitCantonOverridden ?? RatedefProfitCanton;
                            RatedefProfitCantonRegularOverridden = RatedefProfitCantonRegularOverridden ?? RatedefProfitCantonRegular;
                            RatedefCapitalOverridden = RatedefCapitalOverridden ?? RatedefCapital;
                        }
                        isUpdateMode = false;
                    }
                }
                RefreshViewProperties();
            }
        }

        public decimal TotalTaxes => TaxesResult?.TotalTaxes ?? Decimal.Zero;

        public decimal TaxesCanton => TaxesResult?.ProfitCantonTax ?? Decimal.Zero;

        public decimal ProfitParishTax => TaxesResult?.ProfitParishTax ?? Decimal.Zero;

        public decimal ProfitMunicipalityTax => TaxesResult?.ProfitMunicipalityTax ?? Decimal.Zero;

        public decimal ProfitFederalTax => TaxesResult?.ProfitFederalTax ?? Decimal.Zero;

        public decimal CapitalTotalTaxes => TaxesResult?.CapitalTotalTaxes ?? Decimal.Zero;

        public decimal CapitalCantonTax => TaxesResult?.CapitalCantonTax ?? Decimal.Zero;

        public decimal CapitalMunicipalityTax => TaxesResult?.CapitalMunicipalityTax ?? Decimal.Zero;

        public decimal CapitalUnitaryTax => TaxesResult?.CapitalUnitaryTax ?? Decimal.Zero;

        public decimal ProfitUnitaryTax => TaxesResult?.ProfitUnitaryTax ?? Decimal.Zero;

        public decimal CapitalParishTax => TaxesResult?.CapitalParishTax ?? Decimal.Zero;

        public decimal ProfitCantonMunicipalityTotalTax => TaxesResult?.ProfitCantonMunicipalityTotalTax ?? Decimal.Zero;

        public decimal MinimalTaxNet => TaxesResult?.MinimalTaxNet ?? Decimal.Zero;

        #endregion
        #region Private methodsx


        /// <summary>
        /// Writes the canton and reloads the municipality list for it, which may replace the
        /// selected municipality when it does not exist in the new canton.
        /// </summary>
        private void SetViewBasedLogicSelectedCanton(CantonType value)
        {
            using (VariantViewModel.RecalcDelayed()) {
                Domicile.DomicileData.Canton = value;
                LoadMunicipalities();
                RaisePropertyChanged(() => SelectedCanton);
                RaisePropertyChanged(() => SelectedCantonName);
            }
        }

        /// <summary>
        /// Changing the municipality also clears the selected zip town unless the zip town itself
        /// started the change, and reloads the coefficient texts for the new canton and
        /// municipality pair.
        /// </summary>
        private void SetViewBasedLogicSelectedMunicipality(string value)
        {
            using (VariantViewModel.RecalcDelayed()) {
                Domicile.DomicileData.Municipality = value;
                RaisePropertyChanged(() => SelectedMunicipality);
                RaisePropertyChanged(() => DomicileName);
                ResetSelectedZipTown();
                LoadCoefficients();
            }
        }
        /// <summary>
        /// Built from the resource pattern with the municipality as first and the canton as second
        /// argument, in the current culture.
        /// </summary>
        public string DomicileName => string.Format(CultureInfo.CurrentCulture, Resources.DomicileShortNameText, SelectedMunicipality, SelectedCanton);
        public string SelectedCantonName => SelectedCanton.ToString();
        public IList<CantonType> CantonCollection { get; private set; }
        public CantonType SelectedCanton
        {
            get { return Domicile.DomicileData.Canton; }
            set { SetViewBasedLogicSelectedCanton(value); }
        }

        public string CantonCoefficient { get; set; }
        public IList<ZipCityViewModel> ZipTownCollection { get; private set; }
        public ZipCityViewModel SelectedZipTown
        {
            get { return selectedZipTown; }
            set { SetViewBasedLogicSelectedZipTown(value); }
        }
        /// <summary>
        /// Stores the selection, then for a non-null town copies its city and zip into the domicile
        /// and derives canton and municipality from it, all with the flag set so
        /// ResetSelectedZipTown does nothing meanwhile.
        /// </summary>
        private void SetViewBasedLogicSelectedZipTown(ZipCityViewModel value)
        {
            using (VariantViewModel.RecalcDelayed()) {
                isSettingSelectedZipTownProperty = true;
                selectedZipTown = value;
                RaisePropertyChanged(() => SelectedZipTown);
                // A null selection only clears the field; zip code and city in the domicile data
                // stay as they were.
                if (value == null) {
                    isSettingSelectedZipTownProperty = false;
                    return;
                }
                Domicile.DomicileData.City = value.Value.City;
                Domicile.DomicileData.ZipCode = (int)value.Value.Zip;
                // Runs the canton and municipality setters, which reload municipalities and
                // coefficients for the town's location.
                SetCantonAndMunicipality(value);
                isSettingSelectedZipTownProperty = false;
            }
        }
        public ObservableCollection<string> MunicipalityCollection { get; private set; }
        public string SelectedMunicipality
        {
            get { return Domicile.DomicileData.Municipality; }
            set { SetViewBasedLogicSelectedMunicipality(value); }
        }
        public string MunicipalityCoefficient { get; set; }
        public string ParishCoefficient { get; set; }
        /// <summary>
        /// Start dates are clamped to the end date unless the end date lies before the year
        /// preceding the variant year, in which case the start is taken as given.
        /// </summary>
        public DateTime PeriodFrom
        {
            get { return Domicile.StartDate; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    if (Domicile.EndDate.Year < VariantViewModel.Year - 1) {
                        Domicile.StartDate = value;
                    } else {
                        // Example: with the end on the 30th of June, entering the 1st of August as
                        // start stores the 30th of June.
                        Domicile.StartDate = Domicile.EndDate >= value ? value : Domicile.EndDate;
                    }
                    RaisePropertyChanged(() => PeriodFrom);
                }
            }
        }
        public DateTime PeriodMin { get; set; }
        public DateTime PeriodMax { get; set; }
        /// <summary>
        /// The end is clamped so it never lies before the start; an earlier entry is replaced by
        /// the start date.
        /// </summary>
        public DateTime PeriodTo
        {
            get { return Domicile.EndDate; }
            set {
                using (VariantViewModel.RecalcDelayed()) {
                    Domicile.EndDate = Domicile.StartDate <= value ? value : Domicile.StartDate;
                    RaisePropertyChanged(() => PeriodTo);
                }
            }
        }
        /// <summary>
        /// Null until a result for this domicile has arrived.
        /// </summary>
        public int? PeriodLength => domicileResult?.PeriodLength;

        /// <summary>
        /// Runs once per instance: the first detail edit switches to detail capture and clears the
        /// overrides, because entered details are meant to drive the computed values from then on.
        /// IsDetailCapture is not reset anywhere in this class.
        /// </summary>
        public void SetIsDetailCapture()
        {
            if (IsDetailCapture) {
                return;
            }

            IsDetailCapture = true;
            // The first assignment already cascades null to its group siblings; the later lines
            // also clear the special-rate, participation rate and dividend overrides, which belong
            // to other groups or none. Tax provision and Ratedef overrides are not cleared.
            TaxableProfitCantonOverridden = null;
            TaxableProfitCantonRegularOverridden = null;
            TaxableProfitSpecialRateCantonOverridden = null;
            TaxableProfitFederationOverridden = null;
            TaxableCapitalOverridden = null;
            ParticipationRateFederationOverridden = null;
            ParticipationRateCantonOverridden = null;
            ParticipationRateCapitalOverridden = null;
            DividendNextYearOverridden = null;
        }

        /// <summary>
        /// Creates the empty collections; CantonCollection is replaced with the available cantons
        /// right after in Initialize.
        /// </summary>
        private void InitializeCollections()
        {
            ZipTownCollection = new ObservableCollection<ZipCityViewModel>();
            MunicipalityCollection = new ObservableCollection<string>();
            CantonCollection = new List<CantonType>();
            LossCarriedForwardViewModelCollection = new List<LossCarriedForwardViewModel>();

            var localizer = new CantonTypeLocalizer();
            Cantons.AddRange(localizer.GetLocalizedEnumList());
        }

        /// <summary>
        /// Fills seven loss slots for the seven fiscal years before the variant year: for Year N
        /// the slots hold N-1 down to N-7. Each slot gets the stored loss of that year, or null
        /// when none exists.
        /// </summary>
        private void LoadLosses()
        {
            var fiscalYear = VariantViewModel.Year;
            for (var i = 0; i < 7; i++) {
                fiscalYear--;
                var loss = Domicile.ProfitCapitalDetails.LossesCarriedForward.FirstOrDefault(l => l.Year == fiscalYear);
                LossCarriedForwardViewModel viewModel;
                // On a year change the seven existing view models are reused and retargeted rather
                // than replaced, so the collection instance and its items stay the same for the
                // view.
                if (LossCarriedForwardViewModelCollection.Count == 7) {
                    viewModel = LossCarriedForwardViewModelCollection[i];
                } else {
                    viewModel = new LossCarriedForwardViewModel(this);
                    LossCarriedForwardViewModelCollection.Add(viewModel);
                }
                viewModel.FiscalYear = fiscalYear;
                viewModel.LossCarriedForward = loss;
            }
        }

        /// <summary>
        /// Listens for new variant results and for year changes; both handlers are removed in
        /// Dispose.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(VariantViewModel, VariantResultsChanged);
            VariantViewModel.PropertyChanged += VariantViewModelPropertyChanged;
        }

        /// <summary>
        /// The order matters: logic is needed by every later step, the dictionary must exist before
        /// any refresh writes to it, the collections before loading, and the dates are normalised
        /// before municipalities and losses are loaded for the year.
        /// </summary>
        private void Initialize()
        {
            logic = DomicileLogic.Instance;
            InitializeTaxWarDictionary();
            InitializeCollections();
            InitializePeriodAndMaxMin();

            CantonCollection = logic.GetAvailableCantons().ToList();
            // A canton that is not available for use is replaced with the first available one
            // through the setter, which also reloads municipalities; with an empty list the canton
            // is left as stored.
            if (!CantonCollection.Contains(Domicile.DomicileData.Canton) && CantonCollection.Count > 0) {
                SelectedCanton = CantonCollection[0];
            }

            LoadDomicile();
            SubscribeEvents();
        }

        /// <summary>
        /// Sets the selectable range from the 1st of January of the year before the variant year to
        /// the 31st of December of the variant year, and moves the stored period into that range
        /// while keeping month and day.
        /// </summary>
        private void InitializePeriodAndMaxMin()
        {
            var year = VariantViewModel.Year;
            var periodFrom = PeriodFrom;
            var periodTo = PeriodTo;
            PeriodMin = new DateTime(year - 1, 1, 1);
            PeriodMax = new DateTime(year, 12, 31);
            RaisePropertyChanged(() => PeriodMin);
            RaisePropertyChanged(() => PeriodMax);

            // The day is capped at the month's length in the target year, so a day 29 in February
            // becomes day 28 when the target year is not a leap year. The dates go straight into
            // the domicile, skipping the setters' clamping.
            Domicile.EndDate = new DateTime(year, periodTo.Month, Math.Min(periodTo.Day, DateTime.DaysInMonth(year, periodTo.Month)));
            Domicile.StartDate = new DateTime(year, periodFrom.Month, Math.Min(periodFrom.Day, DateTime.DaysInMonth(year, periodFrom.Month)));
            // A period that spanned two years keeps doing so: a start in month 7 of year N-1 and
            // an end in month 6 of year N become month 7 of M-1 and month 6 of M for variant year
            // M.
            if (periodFrom.Year < periodTo.Year) {
                Domicile.StartDate = new DateTime(year - 1, periodFrom.Month, Math.Min(periodFrom.Day, DateTime.DaysInMonth(year - 1, periodFrom.Month)));
            }

            RaisePropertyChanged(() => PeriodFrom);
            RaisePropertyChanged(() => PeriodTo);
        }

        /// <summary>
        /// Picks this tax payer's result by id and within it this domicile's result by id;
        /// SingleOrDefault throws if an id occurs more than once, and when either is missing the
        /// previous results stay in place.
        /// </summary>
        private void VariantResultsChanged(object sender, EventArgs eventArgs)
        {
            var taxPayerResults = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == TaxPayerViewModel.TaxPayer.Id);
            if (taxPayerResults == null) {
                return;
            }

            var domicileResults = taxPayerResults.DomicileResults.SingleOrDefault(p => p.DomicileId == Domicile.Id);
            if (domicileResults == null) {
                return;
            }

            // All five result references are replaced together before any notification, so
            // bindings never mix old and new results.
            domicileResult = domicileResults;
            DetailResult = domicileResults.DetailResult;
            TaxReformOasiFinancingResult = domicileResult.TaxReformOasiFinancingResult;
            TaxesResult = domicileResults.TaxesResult;
            TaxableValueResult = domicileResults.TaxableValueResult;
            RefreshViewProperties();
        }

        /// <summary>
        /// Only a change of the variant's Year property is handled; other property changes are
        /// ignored.
        /// </summary>
        private void VariantViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != PropertyHelper<VariantViewModel>.GetPropertyName(x => x.Year)) {
                return;
            }

            InitializePeriodAndMaxMin();
            // Passing true lets LoadMunicipalities map the municipality from the old tax year
            // instead of falling back to the principal city.
            LoadDomicile(true);
        }

        /// <summary>
        /// Zip towns load in the background, while municipalities, coefficients and losses are
        /// loaded synchronously in that order.
        /// </summary>
        private void LoadDomicile(bool isYearChange = false)
        {
            LoadZipCities();
            LoadMunicipalities(isYearChange);
            LoadCoefficients();
            LoadLosses();
        }

        /// <summary>
        /// Inserts a new domicile directly after this one, both in sequence numbers and in the tax
        /// payer's collection, then shows a notification for the active module.
        /// </summary>
        private void NewDomicile()
        {
            LocalizableString notificationText;
            using (ProgressIndicator.ShowProgressIndicator()) {
                using (VariantViewModel.RecalcDelayed()) {
                    var profitCapitalDomicile = Repository.Instance.LegalBodyVariants.CreateProfitCapitalDomicile();
                    // Sequences at or above the new one are shifted up first, before the new
                    // domicile joins the collection, so it is the only one holding its number.
                    profitCapitalDomicile.Sequence = Domicile.Sequence + 1;
                    ResetDomicilesSequence(profitCapitalDomicile.Sequence);
                    Repository.Instance.LegalBodyVariants.AddDomicileToTaxPayer(TaxPayerViewModel.TaxPayer, profitCapitalDomicile);
                    // Position after this view model in the collection, so the new row appears
                    // immediately below it.
                    var index = TaxPayerViewModel.DomicileCollection.IndexOf(this) + 1;
                    var newDomicile = new DomicileViewModel(profitCapitalDomicile, VariantViewModel, TaxPayerViewModel);
                    TaxPayerViewModel.DomicileCollection.Insert(index, newDomicile);
                }
            }
            // Shown after both the progress indicator and the RecalcDelayed scope have been
            // disposed.
            notificationText = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextDomicileAdded);
            NotificationService.Instance.ShowMessage(notificationText, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Renumbers every domicile at or above the given sequence in ascending order so they
        /// follow it without gaps. Example: sequences 1, 2 and 5 with 2 given become 1, 3 and 4,
        /// leaving 2 free for the new domicile.
        /// </summary>
        private void ResetDomicilesSequence(int sequence)
        {
            var viewModels = TaxPayerViewModel.DomicileCollection.OrderBy(d => d.Domicile.Sequence);
            foreach (var vm in viewModels) {
                if (vm.Domicile.Sequence >= sequence) {
                    vm.Domicile.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Unsubscribes first so the removed instance no longer reacts to variant changes, then
        /// removes it from the view collection and the repository.
        /// </summary>
        private void DeleteDomicile()
        {
            using (VariantViewModel.RecalcDelayed()) {
                Dispose();
                TaxPayerViewModel.DomicileCollection.Remove(this);
                Repository.Instance.LegalBodyVariants.RemoveDomicileFromTaxPayer(TaxPayerViewModel.TaxPayer, Domicile);
            }
        }

        /// <summary>
        /// Reloads the municipality list for the current canton and year and keeps the selected
        /// municipality when it is still listed; otherwise a replacement is chosen through the
        /// setter, which also resets the zip town and reloads coefficients.
        /// </summary>
        private void LoadMunicipalities(bool isYearChange = false)
        {
            var selectedMunicipality = Domicile.DomicileData.Municipality;
            // For a value that is not a defined canton the previous municipality list is kept.
            if (Enum.IsDefined(typeof(CantonType), Domicile.DomicileData.Canton)) {
                MunicipalityCollection = new ObservableCollection<string>(logic.GetAvailableMunicipalitiesInCanton(Domicile.DomicileData.Canton, VariantViewModel.Year).ToList());
                RaisePropertyChanged(() => MunicipalityCollection);
            }

            // A canton outside the available list is replaced with the first available one, or AI
            // when the list is empty; this write goes straight to the data and does not reload the
            // list.
            if (!CantonCollection.Contains(Domicile.DomicileData.Canton)) {
                Domicile.DomicileData.Canton = CantonCollection.Count > 0 ? CantonCollection[0] : CantonType.AI;
            }
            // A municipality still in the list is written back directly, so no zip reset or
            // coefficient reload happens here.
            if (MunicipalityCollection.Contains(selectedMunicipality)) {
                Domicile.DomicileData.Municipality = selectedMunicipality;
            }
            else {
                // After a year change with a known old year, DomicileLogic maps the old
                // municipality to the one it corresponds to in the new year; otherwise the
                // canton's principal city for the year is taken.
                string newMunicipality = (isYearChange && VariantViewModel.OldTaxYear != null) ? logic.GetTargetMunicipality((int)VariantViewModel.OldTaxYear, Domicile.DomicileData.Canton, selectedMunicipality, VariantViewModel.Year) : logic.GetPrincipalCity(Domicile.DomicileData.Canton, VariantViewModel.Year);

                if (MunicipalityCollection.Contains(newMunicipality)) {
                    SelectedMunicipality = newMunicipality;
                }
                else {
                    // When the proposed municipality is not listed, the first entry is used, or
                    // null for an empty list.
                    SelectedMunicipality = MunicipalityCollection.Count > 0 ? MunicipalityCollection[0] : null;
                }
            }

            RaisePropertyChanged(() => DomicileName);
            RaisePropertyChanged(() => SelectedMunicipality);
        }

        /// <summary>
        /// The zip town list is built on a worker thread, and the continuation runs on the captured
        /// synchronization context so the observable collection is filled on the UI thread.
        /// </summary>
        private void LoadZipCities()
        {
            Task.Factory.StartNew(() => logic.ReloadZipCityList(VariantViewModel.Year).Select(canton => new ZipCityViewModel(canton)).ToList())
                .ContinueWith(t => AscyncWorkDoneZipCitiesLoaded(t.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Refills the collection in place and matches the stored zip code and city to a town,
        /// setting the field directly so canton and municipality are not touched.
        /// </summary>
        private void AscyncWorkDoneZipCitiesLoaded(IEnumerable<ZipCityViewModel> result)
        {
            ZipTownCollection.Clear();
            ZipTownCollection.AddRange(result);
            // With a zip code of zero no match is attempted and the previous selection stays.
            if (Domicile.DomicileData.ZipCode > 0) {
                selectedZipTown = ZipTownCollection.FirstOrDefault(z => z.Value.Zip == Domicile.DomicileData.ZipCode && z.Value.City == Domicile.DomicileData.City);
            }
            RaisePropertyChanged(() => SelectedZipTown);
            // When no town matches, the domicile's zip code and city are cleared so they cannot
            // disagree with the list.
            if (selectedZipTown == null) {
                ResetDomicileData();
            }
        }

        /// <summary>
        /// Does nothing while a zip town selection is in progress; otherwise both the selection and
        /// the stored zip code and city are cleared.
        /// </summary>
        private void ResetSelectedZipTown()
        {
            if (isSettingSelectedZipTownProperty) {
                return;
            }
            SelectedZipTown = null;
            ResetDomicileData();
        }

        /// <summary>
        /// Zero and null mark that no zip town is selected; AscyncWorkDoneZipCitiesLoaded skips
        /// matching when the zip code is zero.
        /// </summary>
        private void ResetDomicileData()
        {
            Domicile.DomicileData.ZipCode = 0;
            Domicile.DomicileData.City = null;
        }

        /// <summary>
        /// The canton is set first because its setter reloads the municipality list, which must
        /// hold the town's municipality before it is selected.
        /// </summary>
        private void SetCantonAndMunicipality(ZipCityViewModel selZipTown)
        {
            SelectedCanton = logic.GetCantonFromZip(selZipTown.Value.Zip, VariantViewModel.Year, selZipTown.Value.City);
            SelectedMunicipality = logic.GetMunicipalFromZip(selZipTown.Value.Zip, VariantViewModel.Year, selZipTown.Value.City);
        }

        /// <summary>
        /// The three coefficient texts depend on canton, year and municipality, so this runs
        /// whenever one of those changes.
        /// </summary>
        private void LoadCoefficients()
        {
            CantonCoefficient = logic.CantonCoefficientText(SelectedCanton, VariantViewModel.Year, true);
            MunicipalityCoefficient = logic.MunicipalityCoefficientText(SelectedCanton, VariantViewModel.Year, SelectedMunicipality, true);
            ParishCoefficient = logic.ParishCoefficientTextForLegalBodies(SelectedCanton, VariantViewModel.Year, SelectedMunicipality);
            RaisePropertyChanged(() => CantonCoefficient);
            RaisePropertyChanged(() => MunicipalityCoefficient);
            RaisePropertyChanged(() => ParishCoefficient);
        }

        /// <summary>
        /// Raises notifications for the period length, all detail values and each result group,
        /// ending with the dictionary refresh.
        /// </summary>
        private void RefreshViewProperties()
        {
            RaisePropertyChanged(() => PeriodLength);
            RaisePropertyChanged(() => BeforeTaxesCantonTotal);
            RaisePropertyChanged(() => BeforeTaxesFederalTotal);
            RaisePropertyChanged(() => BeforeTaxesCapitalTotal);
            RaisePropertyChanged(() => ProfitCapitalFederal);
            RaisePropertyChanged(() => ProfitCapitalCanton);
            RaisePropertyChanged(() => ProfitCapitalCapital);
            RaisePropertyChanged(() => ProfitRealestatesFederation);
            RaisePropertyChanged(() => ProfitRealestatesCanton);
            RaisePropertyChanged(() => CapitalRealestates);
            RaisePropertyChanged(() => ProfitSpecialRateCanton);
            RefreshProfitFiscalCorrectionProperties();
            RefreshTaxReformOasiFinancingProperties();
            RefreshTaxProvisionsProperties();
            RefreshTaxableValuesProperties();
            RefreshParticipationRateProperties();
            RefreshRatedefProperties();
            RefresTaxesProperties();
            // Last, because the flags read the override values that the preceding groups have just
            // announced.
            RefreshSelneRelDictionary();
        }

        private void RefresTaxesProperties()
        {
            RaisePropertyChanged(() => TotalTaxes);
            RaisePropertyChanged(() => ProfitCantonMunicipalityTotalTax);
            RaisePropertyChanged(() => CapitalTotalTaxes);
            RaisePropertyChanged(() => ProfitFederalTax);
            RaisePropertyChanged(() => ProfitUnitaryTax);
            RaisePropertyChanged(() => TaxesCanton);
            RaisePropertyChanged(() => ProfitMunicipalityTax);
            RaisePropertyChanged(() => ProfitParishTax);
            RaisePropertyChanged(() => CapitalUnitaryTax);
            RaisePropertyChanged(() => CapitalCantonTax);
            RaisePropertyChanged(() => CapitalMunicipalityTax);
            RaisePropertyChanged(() => CapitalParishTax);
            RaisePropertyChanged(() => MinimalTaxNet);
        }

        private void RefreshRatedefProperties()
        {
            RaisePropertyChanged(() => RatedefProfitFederation);
            RaisePropertyChanged(() => IsRatedefProfitFederationOverridden);
            RaisePropertyChanged(() => RatedefProfitFederationOverridden);
            RaisePropertyChanged(() => RatedefProfitCanton);
            RaisePropertyChanged(() => IsRatedefProfitCantonOverridden);
            RaisePropertyChanged(() => RatedefProfitCantonOverridden);
            RaisePropertyChanged(() => RatedefCapital);
            RaisePropertyChanged(() => IsRatedefCapitalOverridden);
            RaisePropertyChanged(() => RatedefCapitalOverridden);
            RaisePropertyChanged(() => RatedefProfitCantonRegular);
            RaisePropertyChanged(() => IsRatedefProfitCantonRegularOverridden);
            RaisePropertyChanged(() => RatedefProfitCantonRegularOverridden);
        }

        private void RefreshProfitFiscalCorrectionProperties()
        {
            RaisePropertyChanged(() => ProfitFiscalCorrectionFederal);
            RaisePropertyChanged(() => ProfitFiscalCorrectionCanton);
            RaisePropertyChanged(() => ProfitFiscalCorrectionCapital);
            RaisePropertyChanged(() => ProfitLossCarriedForwardCantonTotal);
            RaisePropertyChanged(() => ProfitLossCarriedForwardTotalFederation);
        }

        private void RefreshTaxReformOasiFinancingProperties()
        {
            RaisePropertyChanged(() => TotalDeductions);
            RaisePropertyChanged(() => ReliefProfitPatentbox);
            RaisePropertyChanged(() => SpecialEntryTax);
            RaisePropertyChanged(() => ResearchDevelopmentAdditionalDeduction);
            RaisePropertyChanged(() => OrdinaryProfitBefore);
            RaisePropertyChanged(() => DeductionTotalLimited);
        }

        private void RefreshTaxProvisionsProperties()
        {
            RaisePropertyChanged(() => TaxProvisionsCanton);
            RaisePropertyChanged(() => TaxProvisionsCantonOverridden);
            RaisePropertyChanged(() => TaxProvisionsFederation);
            RaisePropertyChanged(() => TaxProvisionsFederationOverridden);
        }

        private void RefreshParticipationRateProperties()
        {
            RaisePropertyChanged(() => ParticipationRateFederation);
            RaisePropertyChanged(() => ParticipationRateFederationOverridden);
            RaisePropertyChanged(() => ParticipationRateCanton);
            RaisePropertyChanged(() => ParticipationRateCantonOverridden);
            RaisePropertyChanged(() => ParticipationRateCapital);
            RaisePropertyChanged(() => ParticipationRateCapitalOverridden);
        }

        private void RefreshTaxableValuesProperties()
        {
            RaisePropertyChanged(() => TaxableCapitalTotal);
            RaisePropertyChanged(() => TaxableProfitCantonTotal);
            RaisePropertyChanged(() => TaxableProfitFederalTotal);
            RaisePropertyChanged(() => TaxableProfitFederation);
            RaisePropertyChanged(() => TaxableProfitFederationOverridden);
            RaisePropertyChanged(() => TaxableProfitCanton);
            RaisePropertyChanged(() => TaxableProfitCantonOverridden);
            RaisePropertyChanged(() => TaxableCapital);
            RaisePropertyChanged(() => TaxableCapitalOverridden);
            RaisePropertyChanged(() => TaxableProfitCantonRegular);
            RaisePropertyChanged(() => TaxableProfitCantonRegularOverridden);
            RaisePropertyChanged(() => TaxableProfitSpecialRateCanton);
            RaisePropertyChanged(() => TaxableProfitSpecialRateCantonOverridden);
            RaisePropertyChanged(() => ProportionalCapital);
            RaisePropertyChanged(() => RealEstates);
            RaisePropertyChanged(() => DividendNextYear);
            RaisePropertyChanged(() => DividendNextYearOverridden);
        }

        /// <summary>
        /// Sets up the flag names with false values; RefreshSelneRelDictionary writes each of them,
        /// so its keys must match these.
        /// </summary>
        public void InitializeTaxWarDictionary()
        {
            ObservableDictionary = new SelneRelObservableDictionary<string, bool> {
                {"IsMainTaxDomicile", false },
                {"IsTaxProvisionsOverridden", false },
                {"IsParticipationRateOverridden", false },
                {"IsTaxableOverridden", false },
                {"IsTaxDividendNextYearOverridden", false },
                {"IsRatedefProfitCapitalOverridden", false },
                {"IsRatedefProfitFederationOverridden", false },
                {"IsRatedefProfitCantonOverridden", false },
                {"IsRatedefProfitCantonRegularOverridden", false }
            };
        }

        /// <summary>
        /// Each override flag is true only when the details are not empty according to
        /// PCCalculator.IsDetailEmpty and at least one override in the group holds a non-zero
        /// value.
        /// </summary>
        private void RefreshSelneRelDictionary()
        {
            ObservableDictionary["IsMainTaxDomicile"] = Domicile.IsMainTaxDomicile;
            // True whenever the domicile has a detail object, independent of whether a provision
            // override is set.
            ObservableDictionary["IsTaxProvisionsOverridden"] = Domicile.ProfitCapitalDetails != null;
            ObservableDictionary["IsTaxDividendNextYearOverridden"] = Domicile.ProfitCapitalDetails != null && Domicile.ProfitCapitalDetails.ProfitAppropriation > decimal.Zero;
            // With nullable decimals null != 0 is true, so each override also needs its own null
            // check; && binds tighter than ||, so each pair tests one override. Example: canton
            // override 0, capital null and federal 0.15 gives true.
            ObservableDictionary["IsParticipationRateOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (ParticipationRateCantonOverridden != Decimal.Zero && ParticipationRateCantonOverridden != null || ParticipationRateCapitalOverridden != Decimal.Zero && ParticipationRateCapitalOverridden != null || ParticipationRateFederationOverridden != Decimal.Zero && ParticipationRateFederationOverridden != null);
            ObservableDictionary["IsTaxableOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (TaxableProfitFederationOverridden != Decimal.Zero && TaxableProfitFederationOverridden != null || TaxableCapitalOverridden != Decimal.Zero && TaxableCapitalOverridden != null || TaxableProfitCantonOverridden != Decimal.Zero && TaxableProfitCantonOverridden != null || TaxableProfitCantonRegularOverridden != Decimal.Zero && TaxableProfitCantonRegularOverridden != null || TaxableProfitSpecialRateCantonOverridden != Decimal.Zero && TaxableProfitSpecialRateCantonOverridden != null);
            ObservableDictionary["IsRatedefProfitCapitalOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (RatedefCapitalOverridden != Decimal.Zero && RatedefCapitalOverridden != null);
            ObservableDictionary["IsRatedefProfitFederationOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (RatedefProfitFederationOverridden != Decimal.Zero && RatedefProfitFederationOverridden != null);
            ObservableDictionary["IsRatedefProfitCantonOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (RatedefProfitCantonOverridden != Decimal.Zero && RatedefProfitCantonOverridden != null);
            ObservableDictionary["IsRatedefProfitCantonRegularOverridden"] = !PCCalculator.IsDetailEmpty(Domicile.ProfitCapitalDetails) && (RatedefProfitCantonRegularOverridden != Decimal.Zero && RatedefProfitCantonRegularOverridden != null);
        }

        /// <summary>
        /// Becomes true on the first detail edit and is read only by SetIsDetailCapture.
        /// </summary>
        private bool IsDetailCapture { get; set; }

        public bool IsDividendNextYearEnabled
        {
            get { return isDividendNextYearEnabled; }
            set {
                isDividendNextYearEnabled = value;
                RaisePropertyChanged(() => IsDividendNextYearEnabled);
            }
        }

        /// <summary>
        /// Removes both handlers added in SubscribeEvents; the value-changed handler would
        /// otherwise keep listening to the variant's ResultProperty after the row is gone.
        /// </summary>
        public void Dispose()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(VariantViewModel, VariantResultsChanged);
            VariantViewModel.PropertyChanged -= VariantViewModelPropertyChanged;
        }

        #endregion
    }
}
