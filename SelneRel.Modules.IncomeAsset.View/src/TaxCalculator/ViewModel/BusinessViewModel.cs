using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.ComponentModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// ViewModel for <see cref="IncomeDetailBusiness"/>
    /// </summary>
    public class BusinessViewModel : EditObjectBaseViewModel<DetailBusinessResult, IncomeDetailBusiness>
    {
        #region Constructor

        /// <summary>
        /// Public ctor
        /// </summary>
        /// <param name="business">The <see cref="IncomeDetailBusiness"/></param>
        public BusinessViewModel(IncomeDetailBusiness business)
            : base(business)
        {
            // Raises the totals shared by all business rows whenever a new Result arrives.
            PropertyChanged += OnResultValueChanged;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Getter for TotalIncomeFederal (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal? TotalIncomeFederal
        {
            // Kept nullable, so a missing federal total shows empty instead of zero.
            get { return Result?.TotalIncomeFederal == null ? (decimal?)null : Result.TotalIncomeFederal.Value; }
        }

        /// <summary>
        /// Getter for TotalIncomeCanton (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal TotalIncomeCanton
        {
            // Canton and asset totals read zero until a result exists.
            get { return Result == null ? decimal.Zero : Result.TotalIncomeCanton; }
        }

        /// <summary>
        /// Getter for TotalAsset (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal TotalAsset
        {
            get { return Result == null ? decimal.Zero : Result.TotalAsset; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Method used to react, when the result is changed
        /// </summary>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result refreshes the totals.
            if (e.PropertyName != PropertyHelper<BusinessViewModel>.GetPropertyName(() => Result))
            {
                return;
            }
            RefreshProperties();
        }

        /// <summary>
        /// Re-raises the totals read from Result.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => TotalIncomeFederal);
            RaisePropertyChanged(() => TotalIncomeCanton);
            RaisePropertyChanged(() => TotalAsset);
        }

        #endregion
    }
}
