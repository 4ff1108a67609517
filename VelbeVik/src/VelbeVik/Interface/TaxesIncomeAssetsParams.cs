/*
 * Bundles the income-tax and asset-tax parameter objects with one flag into a single serializable
 * input.
 */
using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// TaxesIncomeAssetsParams.
	/// </summary>
	[Serializable]
	public class TaxesIncomeAssetsParams
	{
		public TaxesIncomeParams TaxesIncome { get; set; }

		public TaxesAssetsParams TaxesAssets { get; set; }

		public Boolean IsInitialMunicipality { get; set; }
	}
}
