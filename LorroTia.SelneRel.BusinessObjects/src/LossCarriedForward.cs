/*
 * Holds the annual loss of one year for federation and canton, linked by ProfitCapitalDetailsId.
 * Both losses are non-nullable decimals, so a year with nothing entered reads 0.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LossCarriedForward : IBusinessObject
    {
        [ExportableValue("year")]
        public int Year { get; set; }
        [ExportableValue("annualLossFederation")]
        public decimal AnnualLossFederation { get; set; }
        [ExportableValue("annualLossCanton")]
        public decimal AnnualLossCanton { get; set; }
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int ProfitCapitalDetailsId { get; set; }
    }
}
