/*
 * Pairs a CreditType with optional federal and non-federal payment totals; both amounts are
 * nullable and start null, not 0.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class CreditPaymentResult
	{
		public CreditType CreditType { get; set; }
		public decimal? FederalPayments { get; set; }
		public decimal? TotalPaymentsWithoutFederal { get; set; }
	}
}
