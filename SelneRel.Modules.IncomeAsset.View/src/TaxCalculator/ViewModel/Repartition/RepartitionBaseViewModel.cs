/*
 * Abstract base for a tax payer's repartition page. It owns collections of real estate, business
 * and debt-interest row view models and, on each new result, stores the tax payer's result by id.
 * Disposing it unsubscribes its own handler, then disposes and clears the business and real estate
 * rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public abstract class RepartitionBaseViewModel : CalculationBasedViewModel
    {
        protected RepartitionBaseViewModel(TaxPayerViewModel taxPayerVm, IncomeAssetCalculationLogic calculationLogic)
            : base(calculationLogic)
        {
            TaxPayerVm = taxPayerVm;
            Realestates = new ObservableCollection<RealestateBaseViewModel>();
            Businesses = new ObservableCollection<BusinessBaseViewModel>();
            DebtInterestsSurplusRepartitions = new ObservableCollection<DebtInterestsSurplusRepartitionBaseViewModel>();
        }

        public ObservableCollection<BusinessBaseViewModel> Businesses
        {
            get; 
            set; 
        }

        public ObservableCollection<RealestateBaseViewModel> Realestates
        {
            get; 
            set;
        }

        public ObservableCollection<DebtInterestsSurplusRepartitionBaseViewModel> DebtInterestsSurplusRepartitions
        {
            get; 
            set;
        }

        public TaxPayerViewModel TaxPayerVm { get; private set; }

        public IncomeTaxPayerResult TaxPayerResult { get; set; }

        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            // Does not call the empty base method; Single throws unless exactly one result has the
            // tax payer's id.
            TaxPayerResult = incomeVariantResult.TaxPayerResults.Single(tr => tr.TaxPayerId == TaxPayerVm.TaxPayer.Id);
        }

        public abstract void ResetRepartitionValues();

        protected override void Dispose(bool disposing)
        {
            // Base runs first, so this view model stops receiving results before its rows are torn
            // down.
            base.Dispose(disposing);
            if (disposing)
            {
                try
                {
                    Businesses.ForEach(vm => vm.Dispose());
                    Businesses.Clear();
                }
                finally
                {
                    // Placed in finally so that real estate rows are still disposed and cleared
                    // when disposing a business row throws.
                    Realestates.ForEach(vm => vm.Dispose());
                    Realestates.Clear();
                }
            }
        }
    }
}
