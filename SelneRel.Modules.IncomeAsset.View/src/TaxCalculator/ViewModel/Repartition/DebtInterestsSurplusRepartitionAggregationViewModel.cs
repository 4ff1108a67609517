/*
 * Debt-interest repartition row for an aggregation view; it adds nothing to its base class.
 */
namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class DebtInterestsSurplusRepartitionAggregationViewModel : DebtInterestsSurplusRepartitionBaseViewModel
    {
        public DebtInterestsSurplusRepartitionAggregationViewModel()
        {
        }
    }
}
