/*
 * Shared base for real estate view models; it passes the calculation logic to
 * CalculationBasedViewModel, which subscribes to result updates.
 */
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class RealestateBaseViewModel : CalculationBasedViewModel
    {        
        public RealestateBaseViewModel(IncomeAssetCalculationLogic calculationLogic) : base(calculationLogic)
        {
        }
       
    }
}
