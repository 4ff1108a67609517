/*
 * View model for one credit or payment row. It wraps an IncomeCreditsPayments object, writes each
 * edited amount straight into it and raises change notifications for the amount and for
 * CreditTotal. Its OnPropertyChanged override marks the row as changed and asks the owning
 * EditCreditsPaymentsViewModel to recompute its sums. That parent also removes the row when the
 * delete command runs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class CreditPaymentEditViewModel: ViewModelBase
    {
        private readonly EditCreditsPaymentsViewModel parent;

        private ICommand deleteCommand;

        public CreditPaymentEditViewModel(EditCreditsPaymentsViewModel parent, IncomeCreditsPayments creditsPayments)
        {
            this.parent = parent;
            this.Payment = creditsPayments;
        }

        /// <summary>
        /// Runs the base notification first, then sets the dirty flag and calls the parent's
        /// RefreshSums, so every notification passing through this override also updates the
        /// parent's totals.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            this.IsChanged = true;
            this.parent.RefreshSums();
        }

        public string Description
        {
            get { return this.GetDescription(); }
            // When IsFixed is true the assignment is dropped and no notification is raised,
            // because the getter shows the localized credit type instead of the stored text.
            set { if (!IsFixed) { this.Payment.Description = value; this.RaisePropertyChanged(() => Description); }}
        }


        /// <summary>
        /// Only rows whose CreditType is Other are free-text. Every other type gets a fixed,
        /// localized label.
        /// </summary>
        public bool IsFixed
        {
            get { return Payment.CreditType != CreditType.Other; }
        }

        public bool IsChanged { get; set; }

        public decimal CreditFederation
        {
            get { return Payment.CreditFederation; }
            // CreditTotal is also raised here because it is computed from this value and has no
            // setter of its own to notify with.
            set { Payment.CreditFederation = value; this.RaisePropertyChanged(() => CreditFederation); this.RaisePropertyChanged(() => CreditTotal); }
        }

        public decimal CreditCanton
        {
            get { return Payment.CreditCanton; }
            set { Payment.CreditCanton = value; this.RaisePropertyChanged(() => CreditCanton); this.RaisePropertyChanged(() => CreditTotal); }
        }

        public decimal CreditMunicipality
        {
            get { return Payment.CreditMunicipality; }
            set { Payment.CreditMunicipality = value; this.RaisePropertyChanged(() => CreditMunicipality); this.RaisePropertyChanged(() => CreditTotal); }
        }

        public decimal CreditParish
        {
            get { return Payment.CreditParish; }
            set { Payment.CreditParish = value; this.RaisePropertyChanged(() => CreditParish); this.RaisePropertyChanged(() => CreditTotal); }
        }

        public decimal CreditNotAssigned
        {
            get { return Payment.CreditNotAssigned; }
            set { Payment.CreditNotAssigned = value; this.RaisePropertyChanged(() => CreditNotAssigned); this.RaisePropertyChanged(() => CreditTotal); }
        }

        public decimal CreditTotal
        {
            // Computed on each read, never stored. For example, Canton 100, Federation 50,
            // Municipality 20, Parish 5 and NotAssigned 0 give 175.
            get { return CreditCanton + CreditFederation + CreditMunicipality + CreditParish + CreditNotAssigned; }
        }

        public IncomeCreditsPayments Payment { get; }

        public ICommand DeleteCommand
        {
            // Created on first access and cached in the field, so bindings reuse one command
            // instance.
            get { return this.deleteCommand ?? (this.deleteCommand = new RelayCommand(param => this.Delete(), null)); }
        }

        private void Delete()
        {
            // The parent does the actual removal, since it owns the row collection.
            this.parent.DeletePayment(this);
        }

        private string GetDescription()
        {
            if (IsFixed) { return new CreditTypeLocalizer().GetLocalizedString(this.Payment.CreditType); }
            return this.Payment.Description;
        }
    }
}
