using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
	/// <summary>
	/// Contains data for creation of marginal tax rates.
	/// </summary>
	[Serializable]
	public class MarginalRates
	{
		/// <summary>
		/// Minimal, maximal and current rate are independent values; nothing here keeps current
		/// between minimal and maximal.
		/// </summary>
		private decimal minimalRate;
		private decimal maximalRate;
		private decimal currentRate;
		private Collection<IncomeAssetRateValues> rateValues;
        /// <summary>
        /// Initializes a new instance of the <see cref="MarginalRates" /> class.
        /// </summary>
		public MarginalRates()
		{
			// Starts with an empty collection, so an instance with no rates added exports an empty
			// list instead of none.
			this.RateValues = new Collection<IncomeAssetRateValues>();
		}
        /// <summary>
        /// Gets or sets the minimal rate.
        /// </summary>
        /// <value>The minimum rate.</value>
		[ExportableValue("minimalRate")]
		public decimal MinimalRate
		{
			get { return this.minimalRate; }
			set { this.minimalRate = value; }
		}
        /// <summary>
        /// Gets or sets the maximum rate.
        /// </summary>
        /// <value>The maximum rate.</value>
		[ExportableValue("maximalRate")]
		public decimal MaximalRate
		{
			get { return this.maximalRate; }
			set { this.maximalRate = value; }
		}
        /// <summary>
        /// Gets or sets the current rate.
        /// </summary>
        /// <value>The current rate.</value>
		[ExportableValue("currentRate")]
		public decimal CurrentRate
		{
			get { return this.currentRate; }
			set { this.currentRate = value; }
		}
        /// <summary>
        /// Gets or sets the rate values.
        /// </summary>
        /// <value>The rate values.</value>
		[ExportableChildList("rates", "rate")]
		public Collection<IncomeAssetRateValues> RateValues
		{
			get { return this.rateValues; }
			set { this.rateValues = value; }
		}
	}
}
