/*
 * Enum of credit kinds with one-letter ExportableCode tags. Prepayment through CreditPreviousYear
 * implicitly take 0 to 4, while TaxAtSource is fixed at 6 and Other at 5, so declaration order
 * differs from value order.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum CreditType
	{
        [ExportableCode("p")]
        Prepayment,
        [ExportableCode("w")]
        WithholdingTax,
        [ExportableCode("l")]
        LumpsumCharging,
        [ExportableCode("u")]
        TaxRetentionUs,
        [ExportableCode("c")]
        CreditPreviousYear,
        [ExportableCode("t")]
        TaxAtSource = 6,
        [ExportableCode("o")]
        Other = 5
    }
}
