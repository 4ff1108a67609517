/*
 * Pairs an integer age with a decimal income amount in a plain mutable object that does no
 * validation.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation
{
    public class IncomeFromAge
    {
        #region Variables
        private int _fromAge;
        private decimal _income;
        #endregion

        #region Constructors
        /// <summary>
        /// Values go through the property setters and are not range-checked, so negative or zero
        /// ages and incomes are stored as given.
        /// </summary>
        public IncomeFromAge(int fromAge, decimal income)
        {
            FromAge = fromAge;
            Income = income;
        }
        #endregion

        #region Parameters
        public int FromAge
        {
            get { return _fromAge; }
            set { _fromAge = value; }
        }

        public decimal Income
        {
            get { return _income; }
            set { _income = value; }
        }

        #endregion
    }
}
