/*
 * Holds the asset repartition settings of one taxpayer, identified by Id and IncomeTaxPayerId.
 * Only the canton perspective carries an export key.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeTaxPayerRepartitionAssets : IBusinessObject
    {
        public int Id { get; set; }
        public int IncomeTaxPayerId { get; set; }
        [ExportableValue("perspectiveOfCanton")]
        public CantonType PerspectiveOfCanton { get; set; }
    }
}
