/*
 * Groups one provision's accident insurance records, found by ProvisionId, into a child list
 * exported as accidentInsurances, with each item named accidentInsurance.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance
{
    [Serializable]
    public class AccidentInsuranceDetails : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int ProvisionId { get; set; }

        public AccidentInsuranceDetails()
        {
            // The list starts empty so callers can add records without a null check.
            AccidentInsurances = new Collection<AccidentInsurance>();
        }

        [ExportableChildList("accidentInsurances", "accidentInsurance")]
        public Collection<AccidentInsurance> AccidentInsurances { get; set; }
    }
}
