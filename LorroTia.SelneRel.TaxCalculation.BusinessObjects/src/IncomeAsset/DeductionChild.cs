/*
 * Per-child deduction figures keyed by an int Id; all amounts are non-nullable and start at 0.
 */
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class DeductionChild
	{
		public int Id { get; set; }
		public decimal SocialDeduction { get; set; }
		public decimal CareDeduction { get; set; }
		public decimal DeductionPart { get; set; }
	}
}
