using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.ComponentModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// ViewModel for <see cref="IncomeDetailCorrection"/>
    /// </summary>
    public class CorrectionViewModel : EditObjectBaseViewModel<DetailCorrectionResult, IncomeDetailCorrection>
    {
        /// <summary>
        /// Public ctor
        /// </summary>
        /// <param name="correction">The <see cref="IncomeDetailCorrection"/></param>
        public CorrectionViewModel(IncomeDetailCorrection correction)
            : base(correction)
        {
            // Raises the correction totals whenever a new Result arrives.
            PropertyChanged += OnResultValueChanged;
        }

        #region public properties

        /// <summary>
        /// Getter for TotalIncomeFederal (<see cref="DetailCorrectionResult"/>), calculated value
        /// </summary>
        public decimal? TotalIncomeFederal
        {
            get
            {
                // Kept nullable, so a missing federal total shows empty instead of zero.
                return Result?.TotalIncomeFederal == null ? (decimal?)null : Result.TotalIncomeFederal.Value;
            }
        }

        /// <summary>
        /// Getter for TotalIncomeCanton (<see cref="DetailCorrectionResult"/>), calculated value
        /// </summary>
        public decimal TotalIncomeCanton
        {
            get
            {
                // Reads zero until a result exists.
                return Result == null ? decimal.Zero : Result.TotalIncomeCanton;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method used to react, when the result is changed
        /// </summary>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result refreshes the totals.
            if (e.PropertyName != PropertyHelper<CorrectionViewModel>.GetPropertyName(() => Result))
            {
                return;
            }
            RefreshProperties();
        }

        /// <summary>
        /// Re-raises both totals read from Result.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => TotalIncomeFederal);
            RaisePropertyChanged(() => TotalIncomeCanton);
        }

        #endregion
    }
}
