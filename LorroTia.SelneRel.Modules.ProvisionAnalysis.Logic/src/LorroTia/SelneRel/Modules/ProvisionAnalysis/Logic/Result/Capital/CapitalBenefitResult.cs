/*
 * Describes one capital benefit as three capital results, regular, disability and death, each with
 * an amount and an expiration date, plus a reporting date and the age at which the regular capital
 * expires.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital
{
    [Serializable]
    public class CapitalBenefitResult : IBusinessResultObject
    {
        public CapitalBenefitResult()
        {
            // Creating all three child objects here lets callers set their Capital and
            // ExpirationDate without a null check.
            Regular = new CapitalResult();
            Disability = new CapitalResult();
            Death = new CapitalResult();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableValue("reportingDate")]
        public DateTime ReportingDate { get; set; }

        [ExportableChildObject("regular")]
        public CapitalResult Regular { get; set; }

        [ExportableValue("expirationAgeRegular")]
        public int ExpirationAgeRegular { get; set; }

        [ExportableChildObject("disability")]
        public CapitalResult Disability { get; set; }

        [ExportableChildObject("death")]
        public CapitalResult Death { get; set; }
    }
}
