using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    /// <summary>
    /// Contains values of one tax rate.
    /// </summary>
    [Serializable]
    public class IncomeAssetRateValues
    {
        /// <summary>
        /// Income position on the chart for this rate; no range is checked here.
        /// </summary>
        private decimal relativeIncome;
        /// <summary>
        /// Rate that belongs to the income in RelativeIncome; the two are exported as one pair.
        /// </summary>
        private decimal rate;

        /// <summary>
        /// Gets or sets the rate relative income.
        /// </summary>
        /// <value>The rate relative income.</value>
        [ExportableValue("relativeIncome")]
        public decimal RelativeIncome
        {
            get { return relativeIncome; }
            set { relativeIncome = value; }
        }
        /// <summary>
        /// Gets or sets the rate.
        /// </summary>
        /// <value>The rate.</value>
        [ExportableValue("rate")]
        public decimal Rate
        {
            get { return rate; }
            set { rate = value; }
        }
    } 
}
