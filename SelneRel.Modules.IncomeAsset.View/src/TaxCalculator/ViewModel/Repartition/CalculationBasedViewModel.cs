/*
 * Base for view models that follow the calculation logic. It subscribes to ResultChanged on
 * construction and lets subclasses store their slice of each new result in OnResultChanged. It
 * then raises the domicile-result property group, and Dispose removes the subscription.
 */
using System;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    public class CalculationBasedViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        protected const string PROPERTY_CHANGED_GROUP_DOMICILE_RESULT = "DomicileResult";

        protected CalculationBasedViewModel(IncomeAssetCalculationLogic calculationLogic)
        {
            CalculationLogic = calculationLogic;
            SubscribeEvents();
        }

        protected IncomeAssetCalculationLogic CalculationLogic { get; private set; }

        public IDisposable RecalcDelayed()
        {
            return CalculationLogic.RecalculateDelayed();
        }

        protected virtual void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            //nothing to do in base implementation
        }

        /// <summary>
        /// OnResultChanged runs first so that derived fields are current when bindings of the
        /// domicile-result group re-read them.
        /// </summary>
        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<IncomeVariantResult> e)
        {
            OnResultChanged(e.Results);
            RaisePropertyChangedForGroup(PROPERTY_CHANGED_GROUP_DOMICILE_RESULT);
        }

        private void SubscribeEvents()
        {
            CalculationLogic.ResultChanged += CalculationLogicResultChanged;
        }

        private void UnsubscribeEvents()
        {
            CalculationLogic.ResultChanged -= CalculationLogicResultChanged;
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing detaches the handler from the logic's event, so the logic no longer calls
        /// into a disposed view model; subclasses override this and call base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeEvents();
            }
        }
    }
}
