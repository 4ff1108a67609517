/*
 * Wraps one daily allowance insurance record for editing in WPF. The waiting period, payment
 * duration and accident and illness rates are written straight through to the data object inside a
 * RecalcDelayed scope. It listens for changes to the parent employment view model's Result. On
 * each change it picks out its own result by Id and refreshes the annual amounts computed from it.
 * Dispose detaches that listener from the parent.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome
{
    using LorroTia.EvriVia.UtilitiesStandard;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    public class DailyAllowanceInsuranceViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Defaults to null, so both annual amounts read as zero until the parent first publishes a
        /// result.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(
                PropertyHelper<DailyAllowanceInsuranceViewModel>.GetPropertyName(p => p.Result),
                typeof(DailyAllowanceInsuranceResult),
                typeof(DailyAllowanceInsuranceViewModel),
                new PropertyMetadata(null));

        private const string RESULT_GROUP = "Result";

        private ICommand removeCommand;

        public Collection<EnumLocalized<EnmWaitingPeriod>> AvailablePaymentPeriod { get; } = new Collection<EnumLocalized<EnmWaitingPeriod>>();

        public DailyAllowanceInsuranceViewModel(DailyAllowanceInsurance dailyAllowanceInsurance, EmploymentViewModel parent) : base(parent)
        {
            Parent = parent;

            // Setting the data object and subscribing happen inside one RecalcDelayed scope, which
            // ends when the using block closes.
            using (RecalcDelayed())
            {
                DataObject = dailyAllowanceInsurance;
                SubscribeEvents();
            }
        }

        /// <summary>
        /// The command is built on first access and then reused.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ?? (removeCommand = new RelayCommand(param => Remove(), null));

        private void Remove()
        {
            // The parent removes this entry.
            Parent.RemoveDailyAllowanceInsurance(this);
        }

        public DailyAllowanceInsurance DataObject { get; }

        public DailyAllowanceInsuranceResult Result { get => (DailyAllowanceInsuranceResult)GetValue(ResultProperty); set => SetValue(ResultProperty, value); }

        public EmploymentViewModel Parent { get; }

        /// <summary>
        /// The entered value goes through WaitingPeriodHelper together with the current payment
        /// duration, so the stored value can differ from what was typed. Because the payment
        /// duration setter checks against the waiting period in the same way, the order of the two
        /// edits can change the outcome.
        /// </summary>
        public int? WaitingPeriodDays { get => DataObject.DailyAllowanceWaitingPeriodDays; set { using (RecalcDelayed()) { DataObject.DailyAllowanceWaitingPeriodDays = WaitingPeriodHelper.GetValidWaitingPeriodInDays(value, PaymentDurationDays, true, true); RaisePropertyChanged(nameof(WaitingPeriodDays)); } } }

        /// <summary>
        /// The duration is checked against the current waiting period before it is stored.
        /// </summary>
        public int? PaymentDurationDays { get => DataObject.DailyAllowancePaymentDurationDays; set { using (RecalcDelayed()) { DataObject.DailyAllowancePaymentDurationDays = WaitingPeriodHelper.GetValidDailyAllowanceBenefitDurationInDays(value, WaitingPeriodDays, true); RaisePropertyChanged(nameof(PaymentDurationDays)); } } }

        public decimal? InsuranceRateAccident { get => DataObject.DailyAllowanceInsuranceRateAccident; set { using (RecalcDelayed()) { DataObject.DailyAllowanceInsuranceRateAccident = value; RaisePropertyChanged(nameof(InsuranceRateAccident)); } } }

        /// <summary>
        /// Part of the Result group, so VariantResultsChanged refreshes it. It returns zero while
        /// no result exists.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InsuranceValueAccident => Result?.DailyAllowanceInsuranceAnnualAmountAccident ?? decimal.Zero;

        public decimal? InsuranceRateIllness { get => DataObject.DailyAllowanceInsuranceRateIllness; set { using (RecalcDelayed()) { DataObject.DailyAllowanceInsuranceRateIllness = value; RaisePropertyChanged(nameof(InsuranceRateIllness)); } } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InsuranceValueIllness => Result?.DailyAllowanceInsuranceAnnualAmountIllness ?? decimal.Zero;

        private void SubscribeEvents()
        {
            // The handler runs whenever the parent's Result dependency property changes value.
            DependencyPropertyDescriptor.FromProperty(EmploymentViewModel.ResultProperty, typeof(EmploymentViewModel)).AddValueChanged(Parent, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(EmploymentViewModel.ResultProperty, typeof(EmploymentViewModel)).RemoveValueChanged(Parent, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // Parent.Result must contain exactly one entry whose Id matches this data object, or
            // Single throws.
            Result = Parent.Result.DailyAllowanceInsuranceResults.Single(item => item.Id == DataObject.Id);
            // Setting Result does not notify the derived amounts, so the whole group is raised
            // here.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        public void Dispose()
        {
            // Removes the value-changed handler added in the constructor.
            UnsubscribeEvents();
        }
    }
}
