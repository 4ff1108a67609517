/*
 * Records a purchase age range, FromAge to ToAge, as an exportable result object. The class does
 * not check that FromAge is at most ToAge.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    [Serializable]
    public class LobPurchaseResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("fromAge")]
        public Int32 FromAge { get; set; }

        [ExportableValue("toAge")]
        public Int32 ToAge { get; set; }
    }
}
