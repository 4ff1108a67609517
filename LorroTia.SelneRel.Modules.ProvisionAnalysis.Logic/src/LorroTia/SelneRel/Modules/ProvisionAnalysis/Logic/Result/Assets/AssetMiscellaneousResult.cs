/*
 * Result for a miscellaneous asset that carries only its export primary key and no computed
 * values.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets
{
    [Serializable]
    public class AssetMiscellaneousResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}
