/*
 * Read-only view of a child-care detail: it shows the federal and cantonal expenses from the
 * calculation Result and the effective costs from the detail object. It listens to its own
 * PropertyChanged so that a new Result also refreshes those three values.
 */
using System.ComponentModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.BusinessObjects;
using System.Linq.Expressions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class ThirdPartyChildCareViewModel : EditObjectBaseViewModel<DetailThirdPartyChildCareResult, IncomeDetailThirdPartyChildCare>
    {
        private readonly IncomeDetailThirdPartyChildCare detailObject;

        public ThirdPartyChildCareViewModel(IncomeDetailThirdPartyChildCare incomeDetailObject)
            : base(incomeDetailObject)
        {
            detailObject = incomeDetailObject;
            // Handles its own property notifications so that a change of Result is passed on to
            // the values derived from it.
            PropertyChanged += OnResultValueChanged;
        }

        /// <summary>
        /// Declared nullable, but it never returns null because a missing Result yields zero.
        /// </summary>
        public decimal? ExpensesFederal => Result?.ExpensesFederal ?? decimal.Zero;

        public decimal ExpensesCanton => Result?.ExpensesCanton ?? decimal.Zero;

        public decimal EffectiveCosts => detailObject.EffectiveCosts;

        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the Result property name passes; any other property change is ignored.
            if (e.PropertyName != PropertyHelper<ThirdPartyChildCareViewModel>.GetPropertyName(() => Result))
            {
                return;
            }

            RefreshProperties();
        }

        private void RefreshProperties()
        {
            RaisePropertyChanged(() => ExpensesFederal);
            RaisePropertyChanged(() => ExpensesCanton);
            RaisePropertyChanged(() => EffectiveCosts);
        }
    }
}
