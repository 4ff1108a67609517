/*
 * Read-only view model over a debt's calculated DetailDebtResult. It exposes federal interests and
 * income as nullable values that stay null when there is no Result. Canton and asset figures fall
 * back to zero instead. Whenever the Result property changes, all five derived properties are
 * re-raised so that bound views reread them.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.ComponentModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class DebtViewModel: EditObjectBaseViewModel<DetailDebtResult, IncomeDetailDebt>
    {
        public DebtViewModel(IncomeDetailDebt debt):base(debt)
        {
            PropertyChanged += OnResultValueChanged;
        }

        public decimal? InterestsFederal
        {
            // Stays null rather than zero when no Result exists, so a missing federal figure can
            // be told apart from zero.
            get { var result = this.Result; return result?.InterestsFederal; }
        }

        public decimal InterestsCanton
        {
            get { var result = this.Result; return result?.InterestsCanton ?? decimal.Zero; }
        }

        public decimal? TotalIncomeFederal
        {
            get { var result = this.Result; return result?.TotalIncomeFederal; }
        }

        public decimal TotalIncomeCanton
        {
            get { var result = this.Result; return result?.TotalIncomeCanton ?? decimal.Zero; }
        }

        public decimal TotalAsset
        {
            get { var result = this.Result; return result?.TotalAsset ?? decimal.Zero; }
        }

        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result triggers the refresh. Other property notifications pass
            // through untouched.
            if (e.PropertyName != PropertyHelper<DebtViewModel>.GetPropertyName(() => Result)) { return; }
            this.RefreshProperties();
        }

        private void RefreshProperties()
        {
            this.RaisePropertyChanged<decimal?>(() => InterestsFederal);
            this.RaisePropertyChanged<decimal>(() => InterestsCanton);
            this.RaisePropertyChanged<decimal?>(() => TotalIncomeFederal);
            this.RaisePropertyChanged<decimal>(() => TotalIncomeCanton);
            this.RaisePropertyChanged<decimal>(() => TotalAsset);
        }
    }
}
