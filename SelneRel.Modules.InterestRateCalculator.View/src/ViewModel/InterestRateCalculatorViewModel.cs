/*
 * Exposes an IInterestRateCalculatorModel as bindable properties and, after every changed input,
 * re-derives whichever quantity CalculationType names through InterestRateCalculatorLogic. Each
 * setter writes the model, raises a change notification, then calls Recalculate, which validates
 * first and writes the result back through the matching setter. Choosing the interest-rate period
 * refilters the offered periodic payments and resets the selected payment. The string indexer
 * gives per-field validation messages built on the same checks Validate uses. ClearCalculator
 * swaps in a fresh default model and re-raises every notification so that bindings reread all
 * values.
 */
namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.ViewModel {
    using System;
    using System.ComponentModel;
    using System.Windows.Data;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using Logic;
    using Logic.Enums;
    using Logic.Model;
    using Properties;
    using View.Enums;
    using DurationType = Logic.Enums.Duration;

    public class InterestRateCalculatorViewModel : ViewModelBase {
        /// <summary>
        /// Flag masks of the payment frequencies offered for a monthly or quarterly period; a
        /// yearly period has no mask because every frequency is kept.
        /// </summary>
        private const PeriodicPayments                            PERIODIC_PAYMENT_FILTER_MONTH = PeriodicPayments.Daily | PeriodicPayments.Monthly;
        private const PeriodicPayments                            PERIODIC_PAYMENT_FILTER_QUARTER = PeriodicPayments.Daily | PeriodicPayments.Monthly | PeriodicPayments.Quarterly;
        /// <summary>
        /// Full, unfiltered list that every refilter starts from; AvailablePeriodicPayments is
        /// replaced by filtered copies of it.
        /// </summary>
        private readonly                List<EnumLocalized<PeriodicPayments>>     availablePeriodicPayments;
        private                         ICommand                                  clearCalculatorCommand;
        private static readonly         ILogger                                   Logger = LogManager.GetLogger(typeof(InterestRateCalculatorViewModel));
        /// <summary>
        /// Names are taken from model property expressions; the view model's properties share these
        /// names, so the notifications reach bindings on the view model, and the indexer compares
        /// column names against them.
        /// </summary>
        public static readonly          string                                    PresentCashValuePropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.PresentCashValue);
        public static readonly          string                                    FutureCashValuePropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.FutureCashValue);
        public static readonly          string                                    SelectedDurationInterestRatePropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.SelectedDurationInterestRate);
        public static readonly          string                                    SelectedPeriodicPaymentPropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.SelectedPeriodicPayment);
        public static readonly          string                                    SelectedPaymentMethodPropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.SelectedPaymentMethod);
        public static readonly          string                                    InterestRatePropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.InterestRate);
        public static readonly          string                                    DurationPropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.Duration);
        public static readonly          string                                    PeriodicPaymentPropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.PeriodicPayment);
        public static readonly          string                                    CalculationTypePropertyName = PropertyHelper<InterestRateCalculatorModel>.GetPropertyName(x => x.CalculationType);


        /// <summary>
        /// The full payment list is exposed unfiltered at first, which matches the default model's
        /// yearly period, because a yearly period keeps every frequency.
        /// </summary>
        public InterestRateCalculatorViewModel() {
            DurationEnumLocalizer durationEnumLocalizer = new DurationEnumLocalizer();
            AvailableDurations = durationEnumLocalizer.GetLocalizedEnumList();

            PaymentMethodEnumLocalizer paymentMethodEnumLocalizer = new PaymentMethodEnumLocalizer();
            AvailablePaymentMethods = paymentMethodEnumLocalizer.GetLocalizedEnumList();

            PeriodicPaymentEnumLocalizer periodicPaymentsEnumLocalizer = new PeriodicPaymentEnumLocalizer();
            availablePeriodicPayments = periodicPaymentsEnumLocalizer.GetLocalizedEnumList().ToList();
            AvailablePeriodicPayments = new ObservableCollection<EnumLocalized<PeriodicPayments>>(this.availablePeriodicPayments);

            Logic = new InterestRateCalculatorLogic();
            InitializeModelDefaultValues();
        }

        /// <summary>
        /// Runs the default constructor first, so a default model is built and then replaced by the
        /// supplied one; a null argument leaves a new default model in place.
        /// </summary>
        public InterestRateCalculatorViewModel(IInterestRateCalculatorModel model) : this() {
            InitializeModelDefaultValues(model);
        }

        private void InitializeModelDefaultValues(IInterestRateCalculatorModel model = null) {
            if (model == null) {
                model = CreateNewModel();
            }

            Model = model;
        }

        private InterestRateCalculatorLogic Logic { get; set; }

        public IInterestRateCalculatorModel Model { get; private set; }

        public IList<EnumLocalized<Duration>> AvailableDurations { get; private set; }

        public ObservableCollection<EnumLocalized<PeriodicPayments>> AvailablePeriodicPayments { get; private set; }

        public IList<EnumLocalized<PaymentMethod>> AvailablePaymentMethods { get; private set; }

        /// <summary>
        /// The equality check skips notification and recalculation when nothing changed; it also
        /// ends the chain that starts when Recalculate writes its result back through this setter
        /// and triggers a nested Recalculate.
        /// </summary>
        public decimal PresentCashValue {
            get { return Model.PresentCashValue; }
            set {
                if (Model.PresentCashValue.Equals(value)) {
                    return;
                }

                Model.PresentCashValue = value;
                OnPropertyChanged(PresentCashValuePropertyName);
                Recalculate();
            }
        }

        public decimal InterestRate {
            get { return Model.InterestRate; }
            set {
                if (Model.InterestRate.Equals(value)) {
                    return;
                }

                Model.InterestRate = value;
                OnPropertyChanged(InterestRatePropertyName);
                Recalculate();
            }
        }

        /// <summary>
        /// Inside expressions in this class the name Duration refers to this decimal property, so
        /// enum members are reached through the DurationType alias.
        /// </summary>
        public decimal Duration {
            get { return Model.Duration; }
            set {
                if (Model.Duration.Equals(value)) {
                    return;
                }

                Model.Duration = value;
                OnPropertyChanged(DurationPropertyName);
                Recalculate();
            }
        }

        public decimal PeriodicPayment {
            get { return Model.PeriodicPayment; }
            set {
                if (Model.PeriodicPayment.Equals(value)) {
                    return;
                }

                Model.PeriodicPayment = value;
                OnPropertyChanged(PeriodicPaymentPropertyName);
                Recalculate();
            }
        }

        public decimal FutureCashValue {
            get { return Model.FutureCashValue; }
            set {
                if (Model.FutureCashValue.Equals(value)) {
                    return;
                }

                Model.FutureCashValue = value;
                OnPropertyChanged(FutureCashValuePropertyName);
                Recalculate();
            }
        }

        /// <summary>
        /// The model is written first because the filter and SetDefaultValueOfPeriodicPayment both
        /// read the new period. For example, switching from Year to Month keeps only Daily and
        /// Monthly and selects Monthly. That selection goes through its own setter and may
        /// recalculate once before the final Recalculate here.
        /// </summary>
        public Duration SelectedDurationInterestRate {
            get { return Model.SelectedDurationInterestRate; }
            set {
                if (Model.SelectedDurationInterestRate.Equals(value)) {
                    return;
                }

                Model.SelectedDurationInterestRate = value;

                // The filter lambda reads the period when it is evaluated, and the matching items
                // are copied into a new collection that replaces the property, so bindings receive
                // a new list instead of an in-place change.
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.availablePeriodicPayments);
                collectionView.Filter = (object item) => FilterAvailablePeriodicPayments((EnumLocalized<PeriodicPayments>)item);
                this.AvailablePeriodicPayments = new ObservableCollection<EnumLocalized<PeriodicPayments>>(collectionView.Cast<EnumLocalized<PeriodicPayments>>());
                RaisePropertyChanged(() => AvailablePeriodicPayments);

                SetDefaultValueOfPeriodicPayment();

                OnPropertyChanged(SelectedDurationInterestRatePropertyName);
                RaisePropertyChanged(() => SelectedDurationText);
                Recalculate();
            }
        }

        /// <summary>
        /// Gives the plural unit label for the chosen period; any period other than Month, Quarter
        /// or Year throws NotImplementedException.
        /// </summary>
        public string SelectedDurationText {
            get {
                switch (SelectedDurationInterestRate) {
                case DurationType.Month:
                    return Resources.DurationMonths;
                case DurationType.Quarter:
                    return Resources.DurationQuarters;
                case DurationType.Year:
                    return Resources.DurationYears;
                default:
                    throw new NotImplementedException();
                }
            }
        }

        public PeriodicPayments SelectedPeriodicPayment {
            get { return Model.SelectedPeriodicPayment; }
            set {
                if (Model.SelectedPeriodicPayment.Equals(value)) {
                    return;
                }

                Model.SelectedPeriodicPayment = value;
                OnPropertyChanged(SelectedPeriodicPaymentPropertyName);
                Recalculate();
            }
        }

        public Computing CalculationType {
            get { return Model.CalculationType; }
            set {
                if (Model.CalculationType.Equals(value)) {
                    return;
                }

                Model.CalculationType = value;
                OnPropertyChanged(CalculationTypePropertyName);
                Recalculate();
            }
        }

        public PaymentMethod SelectedPaymentMethod {
            get { return Model.SelectedPaymentMethod; }
            set {
                if (Model.SelectedPaymentMethod.Equals(value)) {
                    return;
                }

                Model.SelectedPaymentMethod = value;
                OnPropertyChanged(SelectedPaymentMethodPropertyName);
                Recalculate();
            }
        }

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public ICommand ClearCalculatorCommand => clearCalculatorCommand ?? (clearCalculatorCommand = new RelayCommand(ClearCalculator));

        /// <summary>
        /// Maps Month to Monthly, Quarter to Quarterly and every other period to Yearly; because it
        /// assigns through the property setter, a changed selection triggers a recalculation.
        /// </summary>
        public void SetDefaultValueOfPeriodicPayment() {
            SelectedPeriodicPayment = SelectedDurationInterestRate == DurationType.Month 
                ? PeriodicPayments.Monthly 
                : SelectedDurationInterestRate == DurationType.Quarter 
                    ? PeriodicPayments.Quarterly 
                    : PeriodicPayments.Yearly;
        }

        /// <summary>
        /// Invalid input returns silently and leaves the computed field as it was. Exceptions from
        /// the logic are logged and swallowed, so they do not escape the property setter that
        /// called this method. Writing the result through a setter starts a nested Recalculate,
        /// which stops once the recomputed value equals the stored one.
        /// </summary>
        private void Recalculate() {
            if (!Validate()) {
                return;
            }

            try {
                switch (CalculationType) {
                case Computing.PresentCashValue:
                    PresentCashValue = CalculatePresentCashValue();
                    break;
                case Computing.InterestRate:
                    InterestRate = CalculateInterestRate();
                    break;
                case Computing.Duration:
                    Duration = CalculateDuration();
                    break;
                case Computing.PeriodicPayment:
                    PeriodicPayment = CalculatePeriodicPayment();
                    break;
                case Computing.FutureCashValue:
                    FutureCashValue = CalculateFutureCashValue();
                    break;
                }
            } catch (Exception ex) {
                Logger.ErrorFormat("Error on recalculation of {0}", CalculationType, ex);
            }
        }

        /// <summary>
        /// For Month, an item is kept only if the monthly mask contains its flag; Quarter uses the
        /// quarterly mask, and Year keeps all items. Any other period keeps none. For example,
        /// Semiyearly is dropped for Quarter because the quarterly mask lacks its bit. If reading
        /// the selection throws NullReferenceException, the item is kept.
        /// </summary>
        private bool FilterAvailablePeriodicPayments(EnumLocalized<PeriodicPayments> item) {
            PeriodicPayments periodicPayment = item.Value;
            try {
                return SelectedDurationInterestRate == DurationType.Month && PERIODIC_PAYMENT_FILTER_MONTH.HasFlag(periodicPayment) 
                       || SelectedDurationInterestRate == DurationType.Quarter && PERIODIC_PAYMENT_FILTER_QUARTER.HasFlag(periodicPayment) 
                       || SelectedDurationInterestRate == DurationType.Year;
            }
            catch (NullReferenceException) {}
            return true;
        }

        /// <summary>
        /// These wrappers pass the whole model, which already holds the inputs just set, to the
        /// logic; the periodic payment calls the logic's amount method.
        /// </summary>
        private decimal CalculatePresentCashValue() {
            return Logic.CalculatePresentCashValue(Model);
        }

        private decimal CalculateInterestRate() {
            return Logic.CalculateInterestRate(Model);
        }

        private decimal CalculateDuration() {
            return Logic.CalculateDuration(Model);
        }

        private decimal CalculatePeriodicPayment() {
            return Logic.CalculatePeriodicPaymentAmount(Model);
        }

        private decimal CalculateFutureCashValue() {
            return Logic.CalculateFutureCashValue(Model);
        }

        /// <summary>
        /// The command parameter is ignored. The filter is reapplied for the fresh model's yearly
        /// period, so every frequency returns. Unlike the setters, this method raises all
        /// notifications without calling Recalculate, so the view shows the model's default values.
        /// </summary>
        private void ClearCalculator(object obj) {
            InitializeModelDefaultValues(CreateNewModel());
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.availablePeriodicPayments);
            collectionView.Filter = (object item) => FilterAvailablePeriodicPayments((EnumLocalized<PeriodicPayments>)item);
            this.AvailablePeriodicPayments = new ObservableCollection<EnumLocalized<PeriodicPayments>>(collectionView.Cast<EnumLocalized<PeriodicPayments>>());
            RaisePropertyChanged(() => AvailablePeriodicPayments);
            OnPropertyChanged(PresentCashValuePropertyName);
            OnPropertyChanged(InterestRatePropertyName);
            OnPropertyChanged(DurationPropertyName);
            OnPropertyChanged(PeriodicPaymentPropertyName);
            OnPropertyChanged(FutureCashValuePropertyName);
            OnPropertyChanged(SelectedDurationInterestRatePropertyName);
            OnPropertyChanged(SelectedPeriodicPaymentPropertyName);
            OnPropertyChanged(CalculationTypePropertyName);
            OnPropertyChanged(SelectedPaymentMethodPropertyName);
            RaisePropertyChanged(() => SelectedDurationText);
        }

        /// <summary>
        /// Year paired with Yearly matches what SetDefaultValueOfPeriodicPayment would choose, and
        /// it leaves the payment filter open.
        /// </summary>
        private InterestRateCalculatorModel CreateNewModel() {
            return new InterestRateCalculatorModel {
                                                       SelectedDurationInterestRate = DurationType.Year,
                                                       SelectedPeriodicPayment = PeriodicPayments.Yearly,
                                                       SelectedPaymentMethod = PaymentMethod.InArrear,
                                                       InterestRate = 0.01m,
                                                       Duration = 1,
                                                       CalculationType = Computing.FutureCashValue
                                                   };
        }

        /// <summary>
        /// Validate the entire calculator.
        /// </summary>
        /// <returns>True when the model is valid, else false.</returns>
        public bool Validate() {
            // The rate check returns a nullable bool, so comparing with true makes its null
            // result, a rate of -1 or lower, count as invalid.
            return IsInterestRateAndPeriodicPaymentValid() == true && IsDurationValid();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the duration matters only when computing
        /// PeriodicPayment or InterestRate; then it must be positive. For example, computing
        /// InterestRate with Duration 0 is invalid, while computing FutureCashValue with Duration 0
        /// is valid.
        /// </summary>
        private bool IsDurationValid() {
            var isDurationValid = this.CalculationType != Computing.PeriodicPayment &&
                                  this.CalculationType != Computing.InterestRate ||
                                  this.Duration > 0;
            return isDurationValid;
        }

        /// <summary>
        /// Checked only when computing Duration, otherwise true. It returns null when the rate is
        /// -1 or lower, false when the payment or the rate is zero, and true otherwise. For
        /// example, a rate of 0.05 with payment 0 gives false.
        /// </summary>
        private bool? IsInterestRateAndPeriodicPaymentValid() {
            if (this.CalculationType == Computing.Duration) {
                if (this.InterestRate <= -1) return null;
                return this.PeriodicPayment != 0 && this.InterestRate != 0;
            }
            return true;
        }

        /// <summary>
        /// Returns an error message per column, with an empty string meaning no error. A false rate
        /// check flags both the rate and payment fields, while a null result flags only the rate
        /// field, so the payment field then shows no message.
        /// </summary>
        public string this[string columnName] {
            get {
                if ((columnName == DurationPropertyName) && !IsDurationValid()) {
                    return Resources.ValidationDurationMustBeGreaterZero;
                }
                if (columnName == InterestRatePropertyName || columnName == PeriodicPaymentPropertyName) {
                    var isInterestRateAndPeriodicPaymentValid = IsInterestRateAndPeriodicPaymentValid();
                    if (isInterestRateAndPeriodicPaymentValid != null) {
                        if (!(bool) isInterestRateAndPeriodicPaymentValid) {
                            return Resources.ValidationInterestRatePeriodicPaymentCannotBeZero;
                        }
                    }
                    else if (columnName == InterestRatePropertyName) {
                        return Resources.ValidationInterestRateMustBeGreaterMinus100;
                    }
                }
                return String.Empty;
            }
        }
    }
}
