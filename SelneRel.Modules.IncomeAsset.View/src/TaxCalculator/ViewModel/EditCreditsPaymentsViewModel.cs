/*
 * Builds the editable list of credit and payment rows for one domicile, keeps their column totals,
 * and writes the rows back to the domicile. The constructor adds one row per credit type except
 * Other, using the domicile's stored entry when there is one and a blank entry otherwise, then
 * appends every stored entry of type Other. AddPayment and DeletePayment change the list, and
 * RefreshSums tells bindings to read the computed totals again. FinalizeCreditsPayments replaces
 * the domicile's stored entries with the rows' payments and then asks the variant to recalculate.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class EditCreditsPaymentsViewModel : ViewModelBase
    {
        public EditCreditsPaymentsViewModel(DomicileViewModel domicileViewModel)
        {
            EditDomicile = domicileViewModel;
            CreditsPayments = new ObservableCollection<CreditPaymentEditViewModel>();
            // The fixed types come first in enum order and the Other rows come after them, so the
            // row order in the editor is stable whatever order the domicile stores its entries in.
            foreach (var creditType in Enum.GetValues(typeof(CreditType)).Cast<CreditType>().Where(ct => ct != CreditType.Other))
            {
                if (EditDomicile.Domicile.CreditsPayments.Any(cp => cp.CreditType == creditType))
                {
                    // Single throws if the domicile holds more than one entry of the same
                    // non-Other type, so at most one entry per fixed type is expected.
                    CreditsPayments.Add(CreateCreditPaymentEditViewModel(EditDomicile.Domicile.CreditsPayments.Single(cp => cp.CreditType == creditType)));
                }
                else
                {
                    // A type with no stored entry still gets a row, backed by a new entry that
                    // holds only its credit type.
                    CreditsPayments.Add(CreateCreditPaymentEditViewModel(creditType));
                }
            }

            foreach (var creditsPayment in EditDomicile.Domicile.CreditsPayments.Where(cp => cp.CreditType == CreditType.Other))
            {
                CreditsPayments.Add(CreateCreditPaymentEditViewModel(creditsPayment));
            }


        }

        public DomicileViewModel EditDomicile { get; }

        /// <summary>
        /// Each total is summed again on every read and is never stored, so a binding sees a new
        /// value only after RefreshSums raises the change.
        /// </summary>
        public decimal TotalFederal => CreditsPayments.Sum(cp => cp.CreditFederation);

        public decimal TotalCanton => CreditsPayments.Sum(cp => cp.CreditCanton);

        public decimal TotalCommunity => CreditsPayments.Sum(cp => cp.CreditMunicipality);

        public decimal TotalChurch => CreditsPayments.Sum(cp => cp.CreditParish);

        public decimal TotalNotAllocated => CreditsPayments.Sum(cp => cp.CreditNotAssigned);

        /// <summary>
        /// The overall total is the sum of the five column totals. For example, federal 100, canton
        /// 50, community 30, church 20 and not allocated 0 give 200.
        /// </summary>
        public decimal TotalOverall => TotalFederal + TotalCanton + TotalCommunity + TotalChurch + TotalNotAllocated;

        private ObservableCollection<CreditPaymentEditViewModel> _creditsPayments;

        public ObservableCollection<CreditPaymentEditViewModel> CreditsPayments
        {
            get { return _creditsPayments; }
            set { _creditsPayments = value; RaisePropertyChanged(() => CreditsPayments); }
        }

        private ICommand _addPaymentCommand;

        /// <summary>
        /// The command is created on first access and then reused; its parameter is ignored.
        /// </summary>
        public ICommand AddPaymentCommand => _addPaymentCommand ?? (_addPaymentCommand = new RelayCommand(param => this.AddPayment()));

        private void AddPayment()
        {
            // Added rows are always of type Other and are appended after all existing rows.
            CreditsPayments.Add(new CreditPaymentEditViewModel(this, new IncomeCreditsPayments()
            {
                CreditType = CreditType.Other
            }));
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RefreshSums();
        }

        private CreditPaymentEditViewModel CreateCreditPaymentEditViewModel(CreditType creditType)
        {
            return CreateCreditPaymentEditViewModel(new IncomeCreditsPayments()
            {
                CreditType = creditType
            });
        }

        private CreditPaymentEditViewModel CreateCreditPaymentEditViewModel(IncomeCreditsPayments incomeCreditsPayments)
        {
            return new CreditPaymentEditViewModel(this, incomeCreditsPayments);
        }

        public void DeletePayment(CreditPaymentEditViewModel viewModel)
        {
            CreditsPayments.Remove(viewModel);
            // The removed row's amounts drop out of the totals only once RefreshSums raises the
            // changes.
            RefreshSums();
        }

        public void FinalizeCreditsPayments()
        {

            var creditsPayments = CreditsPayments;
            // The stored list is cleared first and then refilled from every row in display order.
            // Deleted rows disappear, and blank rows for unused types are stored too.
            EditDomicile.Domicile.CreditsPayments.Clear();
            foreach (var creditPayment in creditsPayments)
            {
                EditDomicile.Domicile.CreditsPayments.Add(creditPayment.Payment);
            }
            // Recalculation runs only after the domicile's list has been fully replaced, so it
            // sees the edited entries.
            EditDomicile.VariantViewModel.Recalc();
        }

        public void RefreshSums()
        {
            RaisePropertyChanged(() => TotalFederal);
            RaisePropertyChanged(() => TotalCanton);
            RaisePropertyChanged(() => TotalCommunity);
            RaisePropertyChanged(() => TotalChurch);
            RaisePropertyChanged(() => TotalNotAllocated);
            RaisePropertyChanged(() => TotalOverall);
            // CreditsPayments is raised as well, so bindings on the collection itself refresh
            // along with the totals.
            RaisePropertyChanged(() => CreditsPayments);
        }
    }
}
