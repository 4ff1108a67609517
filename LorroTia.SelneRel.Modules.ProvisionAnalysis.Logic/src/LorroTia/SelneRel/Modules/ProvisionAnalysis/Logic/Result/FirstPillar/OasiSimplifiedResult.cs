/*
 * Holds the simplified first-pillar inputs: an admission year and a count of missing years, with
 * Id exported as primary key.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    [Serializable]
    public class OasiSimplifiedResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("admissionYear")]
        public Int32 AdmissionYear { get; set; }

        [ExportableValue("missingYears")]
        public Int32 MissingYears { get; set; }
    }
}
