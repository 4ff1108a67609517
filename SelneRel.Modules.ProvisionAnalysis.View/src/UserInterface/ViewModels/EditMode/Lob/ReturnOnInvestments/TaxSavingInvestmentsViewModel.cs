/*
 * Wraps one per-year tax-saving result (year, purchase and tax savings) for a bound row;
 * SetTaxsavingResult swaps the wrapped result and raises one group notification, so the same row
 * view model can be reused for another year.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ReturnOnInvestment;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.ReturnOnInvestments
{
    public class TaxSavingInvestmentsViewModel : ViewModelBasePropertyChangedGroup
    {
        /// <summary>
        /// Null until SetTaxsavingResult is called; reading Year, Purchase or TaxSavings before
        /// that throws a NullReferenceException.
        /// </summary>
        private TaxSavingInvestmentResult taxSavingInvestmentResult;
        private const string RESULT_GROUP = "RESULT_GROUP";

        [PropertyChangedGroup(RESULT_GROUP)]
        public int Year => taxSavingInvestmentResult.Year;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal Purchase => taxSavingInvestmentResult.Purchase;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal TaxSavings => taxSavingInvestmentResult.TaxSavings;

        public void SetTaxsavingResult(TaxSavingInvestmentResult taxSavingInvestmentRes)
        {
            taxSavingInvestmentResult = taxSavingInvestmentRes;
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }
    }
}
