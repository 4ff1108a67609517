using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// One domicile of a tax payer: where it is (canton, municipality and parishes, or a foreign
    /// country), its canton tariff, and its part of the variant's result. Every change recalculates
    /// the variant; a new result of the variant refreshes the domicile's result.
    /// </summary>
    public class DomicileViewModel : VariantDependantViewModel, IDisposable
    {
        protected const string DOMICILE_GROUP = "DomicileGroup";
        private const string RESULT_GROUP = "DomicileResult";

        private ParishViewModel selectedParishLeading;
        private ParishViewModel selectedParishSecond;
        private bool isInEditMode;

        public DomicileViewModel(IncomeDomicile domicile, VariantViewModel variantViewModel, TaxPayerViewModel taxPayerViewModel)
            : base(variantViewModel)
        {
            Domicile = domicile ?? throw new ArgumentNullException(nameof(domicile));
            TaxPayerViewModel = taxPayerViewModel ?? throw new ArgumentNullException(nameof(taxPayerViewModel));

            AvailableCantons = new CantonTypeLocalizer().GetLocalizedEnumList();
            AvailableCountries = new CountryTypeLocalizer().GetLocalizedEnumList();
            AvailableTariffs = new TariffTypeLocalizer().GetLocalizedEnumList();

            UpdateYearRelevantStuff();
            SubscribeEvents();
            RefreshAfterDomicileResultChanged();
        }

        public IncomeDomicile Domicile { get; protected set; }

        public TaxPayerViewModel TaxPayerViewModel { get; protected set; }

        /// <summary>
        /// The domicile's part of the variant's last result; null before the first calculation.
        /// </summary>
        public IncomeDomicileResult DomicileResult { get; private set; }

        public IncomeDetailResult DetailResults => DomicileResult?.DetailResult;

        public System.Collections.Generic.IList<EnumLocalized<CantonType>> AvailableCantons { get; }

        public System.Collections.Generic.IList<EnumLocalized<CountryType>> AvailableCountries { get; }

        public System.Collections.Generic.IList<EnumLocalized<TariffType>> AvailableTariffs { get; }

        public ObservableCollection<string> AvailableMunicipalities { get; } = new ObservableCollection<string>();

        public ObservableCollection<ParishViewModel> AvailableParishsLeading { get; } = new ObservableCollection<ParishViewModel>();

        public ObservableCollection<ParishViewModel> AvailableParishsSecond { get; } = new ObservableCollection<ParishViewModel>();

        public bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                isInEditMode = value;
                RaisePropertyChanged(() => IsInEditMode);
            }
        }

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsMainTaxDomicile => Domicile.IsMainTaxDomicile;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsForeignCountry => Domicile.DomicileData.Country.HasValue;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public string DomicileName => IsForeignCountry
            ? Domicile.DomicileData.Country.ToString()
            : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Domicile.DomicileData.Municipality, Domicile.DomicileData.Canton);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public CountryType? SelectedCountry
        {
            get => Domicile.DomicileData.Country;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.DomicileData.Country = value;
                    RaisePropertyChangedForGroup(DOMICILE_GROUP);
                }
            }
        }

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public CantonType SelectedCanton
        {
            get => Domicile.DomicileData.Canton;
            set
            {
                if (Domicile.DomicileData.Canton == value)
                    return;

                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.DomicileData.Canton = value;
                    ReloadMunicipalities(null);
                    ReloadCoefficients();
                    RaisePropertyChangedForGroup(DOMICILE_GROUP);
                    VariantViewModel.RaiseVariantCantonChangedEvent();
                }
            }
        }

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public string SelectedMunicipality
        {
            get => Domicile.DomicileData.Municipality;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.DomicileData.Municipality = value;
                    ReloadParishs();
                    ReloadCoefficients();
                    RaisePropertyChanged(() => SelectedMunicipality);
                    RaisePropertyChanged(() => DomicileName);
                }
            }
        }

        public ParishViewModel SelectedParishLeading
        {
            get => selectedParishLeading;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    selectedParishLeading = value;
                    Domicile.DomicileData.ParishLeading = value?.ParishName;
                    RaisePropertyChanged(() => SelectedParishLeading);
                }
            }
        }

        public ParishViewModel SelectedParishSecond
        {
            get => selectedParishSecond;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    selectedParishSecond = value;
                    Domicile.DomicileData.ParishSecond = value?.ParishName;
                    RaisePropertyChanged(() => SelectedParishSecond);
                }
            }
        }

        public string CantonCoefficient { get; private set; }

        public string MunicipalityCoefficient { get; private set; }

        public string ParishCoefficient { get; private set; }

        /// <summary>
        /// The canton tariff the calculation used; the one set by hand before the first result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public TariffType? Tariff => DomicileResult?.TariffCanton ?? Domicile.TariffCanton;

        public TariffType? TariffOverridden
        {
            get => Domicile.TariffCanton;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.TariffCanton = value;
                    RaisePropertyChanged(() => TariffOverridden);
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesTotal => DomicileResult?.TaxesTotal;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DueTaxes => DomicileResult?.DueTaxes;

        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsSecondPersonActive => VariantViewModel.Result != null && VariantViewModel.Result.Partnership.IsSecondPersonActive();

        #region special fields of the canton

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsInvestmentIncomeActive => HasSpecialField(SpecialFieldType.InvestmentIncome);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsNetIncomeActive => HasSpecialField(SpecialFieldType.PureIncome);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsNetIncomeDeductedActive => HasSpecialField(SpecialFieldType.NetProfitReducedType);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsRebateGeActive => HasSpecialField(SpecialFieldType.RebateGe);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsMovablePropertyIncomeActive => HasSpecialField(SpecialFieldType.MovablePropertyIncome);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsSecondIncomeActive => HasSpecialField(SpecialFieldType.SecondaryIncome);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsTotalSocialDeductionsActive => HasSpecialField(SpecialFieldType.SocialDeductions);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsPrivilegedDividendActive => HasSpecialField(SpecialFieldType.TaxPrivilegedDividend);

        /// <summary>
        /// Foreign domiciles have none of the cantons' special fields.
        /// </summary>
        private bool HasSpecialField(SpecialFieldType specialField)
        {
            return !IsForeignCountry && DomicileLogic.Instance.HasSpecialField(VariantViewModel.Year, Domicile.DomicileData.Canton, specialField);
        }

        #endregion

        /// <summary>
        /// Empties the special incomes of the domicile (investment income, net income, Geneva rebate
        /// and the like), so they can be entered anew.
        /// </summary>
        public void ResetTaxableValues()
        {
            var taxableValues = Domicile.TaxableValues;
            if (taxableValues == null)
                return;

            using (VariantViewModel.RecalcDelayed())
            {
                taxableValues.InvestmentIncome = null;
                taxableValues.TotalSocialDeductions = null;
                taxableValues.NetIncome = null;
                taxableValues.NetIncomeDeducted = null;
                taxableValues.RebateGe = null;
                taxableValues.MovablePropertyIncome = null;
                taxableValues.SecondIncome = null;
                taxableValues.PrivilegedDividend = null;
            }
        }

        /// <summary>
        /// Tells the view that the domicile's details (and the fields the canton offers for them)
        /// may have changed.
        /// </summary>
        public void RefreshDomicileDetailsProperties()
        {
            RaisePropertyChangedForGroup(DOMICILE_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Offers the parishes of the municipality for each person's denomination, keeping each
        /// parish chosen where it is still offered.
        /// </summary>
        public void ReloadParishs()
        {
            var year = VariantViewModel.Year;
            var canton = Domicile.DomicileData.Canton;
            var municipality = Domicile.DomicileData.Municipality;

            SelectedParishLeading = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(
                AvailableParishsLeading, TaxPayerViewModel.DenominationLeading, canton, year, municipality, Domicile.DomicileData.ParishLeading);
            SelectedParishSecond = ParishViewModelLogic.Instance.ReloadsParishesAndGetSelectedParish(
                AvailableParishsSecond, TaxPayerViewModel.DenominationSecond, canton, year, municipality, Domicile.DomicileData.ParishSecond);
        }

        /// <summary>
        /// The tax coefficients of canton, municipality and (leading person's) parish for the year.
        /// </summary>
        public void ReloadCoefficients()
        {
            if (IsForeignCountry)
            {
                CantonCoefficient = MunicipalityCoefficient = ParishCoefficient = null;
            }
            else
            {
                var year = VariantViewModel.Year;
                var data = Domicile.DomicileData;
                CantonCoefficient = CommonLogic.GetCantonCoefficientText(data.Canton, year);
                MunicipalityCoefficient = CommonLogic.GetMunicipalityCoefficientText(data.Canton, year, data.Municipality);
                ParishCoefficient = CommonLogic.GetParishCoefficientText(data.Canton, year, data.Municipality, TaxPayerViewModel.DenominationLeading, data.ParishLeading);
            }

            RaisePropertyChanged(() => CantonCoefficient);
            RaisePropertyChanged(() => MunicipalityCoefficient);
            RaisePropertyChanged(() => ParishCoefficient);
        }

        /// <summary>
        /// Brings the choices in line with the variant's year: the municipality carries over to the
        /// new year (or becomes the canton's principal town), then parishes and coefficients follow.
        /// </summary>
        protected void UpdateYearRelevantStuff()
        {
            ReloadMunicipalities(VariantViewModel.OldTaxYear);
            ReloadCoefficients();
        }

        /// <summary>
        /// Takes the domicile's part of the variant's current result.
        /// </summary>
        protected virtual void RefreshAfterDomicileResultChanged()
        {
            var taxPayerResult = VariantViewModel.Result?.TaxPayerResults.SingleOrDefault(r => r.TaxPayerId == TaxPayerViewModel.TaxPayer.Id);
            DomicileResult = taxPayerResult?.DomicileResults.SingleOrDefault(r => r.DomicileId == Domicile.Id);
            RaisePropertyChanged(() => DomicileResult);
            RaisePropertyChanged(() => DetailResults);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        protected void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(VariantViewModel, VariantResultChanged);
            VariantViewModel.PropertyChanged += VariantViewModelPropertyChanged;
        }

        protected void UnSubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .RemoveValueChanged(VariantViewModel, VariantResultChanged);
            VariantViewModel.PropertyChanged -= VariantViewModelPropertyChanged;
        }

        public void Dispose()
        {
            UnSubscribeEvents();
        }

        private void ReloadMunicipalities(int? oldTaxYear)
        {
            var year = VariantViewModel.Year;
            var data = Domicile.DomicileData;

            AvailableMunicipalities.Clear();
            if (!IsForeignCountry)
            {
                AvailableMunicipalities.AddRange(DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(data.Canton, year));

                if (!AvailableMunicipalities.Contains(data.Municipality))
                {
                    data.Municipality = oldTaxYear.HasValue && !string.IsNullOrEmpty(data.Municipality)
                        ? DomicileLogic.Instance.GetTargetMunicipality(oldTaxYear.Value, data.Canton, data.Municipality, year)
                        : DomicileLogic.Instance.GetPrincipalCity(data.Canton, year);
                }
            }

            RaisePropertyChanged(() => SelectedMunicipality);
            RaisePropertyChanged(() => DomicileName);
            ReloadParishs();
        }

        private void VariantResultChanged(object sender, EventArgs e)
        {
            RefreshAfterDomicileResultChanged();
        }

        private void VariantViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VariantViewModel.Year))
            {
                UpdateYearRelevantStuff();
                RaisePropertyChangedForGroup(DOMICILE_GROUP);
            }
        }
    }
}
