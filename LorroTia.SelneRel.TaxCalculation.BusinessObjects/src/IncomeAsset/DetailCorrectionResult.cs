/*
 * Canton and federal income amounts on top of ResultBase; the federal value is nullable and stays
 * null when unset.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    [Serializable]
    public class DetailCorrectionResult : ResultBase
    {
        [ExportableValue("incomeCanton")]
        public decimal IncomeCanton { get; set; }

        [ExportableValue("incomeFederal")]
        public decimal? IncomeFederal { get; set; }
    }
}
