/*
 * Shared base for business view models, passing the calculation logic to CalculationBasedViewModel
 * so each instance receives result updates.
 */
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class BusinessBaseViewModel : CalculationBasedViewModel
    {        
        protected BusinessBaseViewModel(IncomeAssetCalculationLogic calculationLogic) : base(calculationLogic)
        {
        }
       
    }
}
