/*
 * Wraps one ProvidenceCapitalPayment as a grid row whose edits are written inside
 * DomicileViewModel.RecalcDelayed() scopes. The constructor subscribes to changes of the
 * domicile's ResultProperty. On each change, the result for this payment is looked up by id in the
 * leading or second result list, and the displayed amounts are re-raised. Dispose removes that
 * subscription and should be called when the row is discarded; otherwise the handler stays
 * attached to the domicile.
 */
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
    class PaymentViewModel : ViewModelBase, IExpandableDynamicRow, IDisposable
    {
        /// <summary>
        /// Called with this row and true when the remove command runs; the owner decides what the
        /// flag means.
        /// </summary>
        private readonly Action<PaymentViewModel, bool> _removePaymentDelegate;

        public PaymentViewModel(DomicileViewModel domicileViewModel, ProvidenceCapitalPayment payment, Action<PaymentViewModel, bool> removePaymentDelegate)
        {
            Payment = payment;
            DomicileViewModel = domicileViewModel;

            _removePaymentDelegate = removePaymentDelegate;
            // Runs after DomicileViewModel is assigned, because SubscribeEvents reads it.
            SubscribeEvents();
        }

        #region Events

        public event EventHandler<EventArgs> ExpandRequested;

        public event EventHandler<EventArgs> CollapseRequested;

        internal void OnExpandRequested()
        {
            ExpandRequested?.Invoke(this, new EventArgs());
        }

        internal void OnCollapseRequested()
        {
            CollapseRequested?.Invoke(this, new EventArgs());
        }

        #endregion Events

        #region Properties

        public ProvidenceCapitalPayment Payment { get; private set; }

        public DomicileViewModel DomicileViewModel { get; private set; }

        public ProvidenceCapitalPaymentResult Result { get; set; }

        public bool OnlyRatedefining
        {
            get => Payment.OnlyRatedefining;
            set
            {
                // The write and its notification happen inside the scope returned by
                // RecalcDelayed, which is disposed at the end of the block even if the setter
                // throws.
                using (DomicileViewModel.RecalcDelayed())
                {
                    Payment.OnlyRatedefining = value;
                    RaisePropertyChanged(() => OnlyRatedefining);
                }
            }
        }

        public bool RemoveButtonEnabled => !DomicileViewModel.Domicile.TaxAtSource;

        public decimal Amount
        {
            get => Payment.Amount;
            set
            {
                using (DomicileViewModel.RecalcDelayed())
                {
                    Payment.Amount = value;
                    RaisePropertyChanged(() => Payment);
                }
            }
        }
        /// <summary>
        /// Both stay null until a result with this payment's id has arrived.
        /// </summary>
        public decimal? AmountFederal => Result?.AmountFederal;
        public decimal? AmountCanton => Result?.AmountCanton;

        private ICommand _removePaymentCommand;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public ICommand RemovePaymentCommand => _removePaymentCommand ?? (_removePaymentCommand = new RelayCommand(param => RemovePayment(), null));

        #endregion Properties

        #region Commands

        private void RemovePayment()
        {
            _removePaymentDelegate?.Invoke(this, true);
        }

        #endregion Commands
        
        #region Event Handling

        private void DomicileResultChanged(object sender, EventArgs eventArgs)
        {
            ProvidenceCapitalPaymentResult result;

            // For example, with ForLeading true and Payment.Id 7, only PaymentLeadingResults is
            // searched for PaymentId 7; SingleOrDefault throws if two entries share that id.
            if (Payment.ForLeading)
                result = DomicileViewModel.Result.PaymentLeadingResults.SingleOrDefault(p => p.PaymentId == Payment.Id);
            else
                result = DomicileViewModel.Result.PaymentSecondResults.SingleOrDefault(p => p.PaymentId == Payment.Id);

            // With no match, the previous Result is kept and no notifications are raised.
            if (result == null)
                return;

            Result = result;

            RefreshViewProperties();
        }

        private void RefreshViewProperties()
        {
            RaisePropertyChanged(() => AmountFederal);
            RaisePropertyChanged(() => AmountCanton);
            // Refreshed here because TaxAtSource lives on the domicile and has no change
            // notification of its own in this class.
            RaisePropertyChanged(() => RemoveButtonEnabled);
        }

        #endregion Event Handling

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(DomicileViewModel.ResultProperty, typeof(DomicileViewModel)).AddValueChanged(DomicileViewModel, DomicileResultChanged);
        }

        public void Dispose()
        {
            // Must use the same property, owner type, instance and handler as the AddValueChanged
            // call, or the handler is not removed.
            DependencyPropertyDescriptor.FromProperty(DomicileViewModel.ResultProperty, typeof(DomicileViewModel)).RemoveValueChanged(DomicileViewModel, DomicileResultChanged);
        }
    }
}
