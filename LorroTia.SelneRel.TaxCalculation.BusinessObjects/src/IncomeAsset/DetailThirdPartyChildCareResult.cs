/*
 * Third-party child-care expenses for one child, identified by ChildId, on top of ResultBase. The
 * canton amount starts at 0 and the federal amount is nullable, starting null.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class DetailThirdPartyChildCareResult : ResultBase
	{
        [ExportableValue("child")]
        public int ChildId { get; set; }

        /// <summary>
        /// Drittbetreuungskosten Kinder Kanton
        /// </summary>
        [ExportableValue("expensesCanton")]
        public decimal ExpensesCanton { get; set; }

        /// <summary>
        /// Drittbetreuungskosten Kinder Bund
        /// </summary>
        [ExportableValue("expensesFederal")]
        public decimal? ExpensesFederal { get; set; }
	}
}
