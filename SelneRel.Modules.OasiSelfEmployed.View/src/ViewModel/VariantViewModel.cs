using System;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Extension;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel
{
    /// <summary>
    /// One self-employed variant: the person and year, the contribution rates, the relevant income
    /// and the equity capital. Every change recalculates the contributions; the result is in
    /// <see cref="Result"/>.
    /// </summary>
    public class VariantViewModel : ViewModelBasePropertyChangedGroup
    {
        private const string VARIANT_GROUP = "VariantGroup";

        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<VariantViewModel>.GetPropertyName(x => x.Result),
                                        typeof(OasiSelfEmployedResult),
                                        typeof(VariantViewModel),
                                        new PropertyMetadata(null));

        private readonly OasiSelfEmployedCalculationLogic calculationLogic;

        public VariantViewModel(OasiSelfEmployedViewModel parent, BusinessObjects.OasiSelfEmployed variant)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Variant = variant ?? throw new ArgumentNullException(nameof(variant));

            calculationLogic = new OasiSelfEmployedCalculationLogic(variant);
            calculationLogic.ResultChanged += CalculationLogicResultChanged;

            using (RecalcDelayed())
            {
                RelevantIncomeViewModel = new RelevantIncomeViewModel(this, variant.RelevantIncome);
                EquityCapitalViewModel = new EquityCapitalViewModel(this, variant.EquityCapital);
            }
        }

        public OasiSelfEmployedViewModel Parent { get; }

        public BusinessObjects.OasiSelfEmployed Variant { get; }

        public RelevantIncomeViewModel RelevantIncomeViewModel { get; }

        public EquityCapitalViewModel EquityCapitalViewModel { get; }

        public OasiSelfEmployedResult Result
        {
            get { return (OasiSelfEmployedResult)GetValue(ResultProperty); }
            private set { SetValue(ResultProperty, value); }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public string Description => VariantDescriptionGenerator.GenerateDescription(Variant);

        public string Name
        {
            get { return Variant.Name; }
            set
            {
                Variant.Name = value;
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => Description);
            }
        }

        public GenderType? Gender
        {
            get { return Variant.Gender; }
            set { SetAndRecalculate(() => Variant.Gender = value, () => Gender); }
        }

        public DateTime? DateOfBirth
        {
            get { return Variant.DateOfBirth; }
            set { SetAndRecalculate(() => Variant.DateOfBirth = value, () => DateOfBirth); }
        }

        public int Year
        {
            get { return Variant.Year; }
            set
            {
                SetAndRecalculate(() => Variant.Year = value, () => Year);
                RaisePropertyChanged(() => Description);
            }
        }

        public decimal? AdministrationCostsRate
        {
            get { return Variant.AdministrationCostsRate; }
            set { SetAndRecalculate(() => Variant.AdministrationCostsRate = value, () => AdministrationCostsRate); }
        }

        public decimal? FamilyCompensationFundRate
        {
            get { return Variant.FamilyCompensationFundRate; }
            set { SetAndRecalculate(() => Variant.FamilyCompensationFundRate = value, () => FamilyCompensationFundRate); }
        }

        public decimal? InterestsEquityCapitalRate
        {
            get { return Variant.InterestsEquityCapitalRate; }
            set { SetAndRecalculate(() => Variant.InterestsEquityCapitalRate = value, () => InterestsEquityCapitalRate); }
        }

        public decimal ContributionsRegistered
        {
            get { return Variant.ContributionsRegistered; }
            set { SetAndRecalculate(() => Variant.ContributionsRegistered = value, () => ContributionsRegistered); }
        }

        /// <summary>
        /// Postpones the recalculation until the returned object is disposed; nested changes share
        /// one run.
        /// </summary>
        public DelayedCalculation<OasiSelfEmployedResult> RecalcDelayed()
        {
            return calculationLogic.RecalculateDelayed();
        }

        private void SetAndRecalculate<T>(Action set, System.Linq.Expressions.Expression<Func<T>> property)
        {
            using (RecalcDelayed())
            {
                set();
                RaisePropertyChanged(property);
            }
        }

        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<OasiSelfEmployedResult> e)
        {
            Result = e.Results;
        }
    }
}
