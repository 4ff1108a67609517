/*
 * Debt-interest repartition row for one domicile; it adds nothing to its base class.
 */
namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class DebtInterestsSurplusRepartitionForDomicileViewModel : DebtInterestsSurplusRepartitionBaseViewModel
    {
        public DebtInterestsSurplusRepartitionForDomicileViewModel()
        {
        }
    }
}
