/*
 * Holds the federal and cantonal amount of one capital payment, exported with the payment id as
 * primary key; both amounts are nullable.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    [Serializable]
    public class ProvidenceCapitalPaymentResult
    {
        [ExportableValuePrimaryKey]
        public int PaymentId { get; set; }

        [ExportableValue("amountFederal")]
        public decimal? AmountFederal { get; set; }

        [ExportableValue("amountCanton")]
        public decimal? AmountCanton { get; set; }
    }
}
