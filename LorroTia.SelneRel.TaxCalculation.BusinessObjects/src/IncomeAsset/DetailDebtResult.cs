/*
 * Debt amount with canton and federal interests; Amount has no ExportableValue key, and federal
 * interests may be null.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class DetailDebtResult : ResultBase
	{
		public decimal Amount { get; set; }

		[ExportableValue("interestsCanton")]
		public decimal InterestsCanton { get; set; }

		[ExportableValue("interestsFederal")]
		public decimal? InterestsFederal { get; set; }
	}
}
