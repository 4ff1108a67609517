/*
 * Copies the key and the provision link between the accident-insurance-details business object and
 * its database entity. There is one Perform override per direction, and both copy the same two
 * fields, so a field added to one override must be added to the other.
 */
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;

    class AccidentInsuranceDetailsMapper : Mapper<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsuranceDetails, AccidentInsuranceDetailsEntity>
    {
        /// <summary>
        /// Entity to business object. A null on either side throws ArgumentNullException naming
        /// that parameter before any field is assigned, so the target is never left half-filled.
        /// </summary>
        protected override void Perform(AccidentInsuranceDetailsEntity source, LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsuranceDetails target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;

            target.ProvisionId = source.ProvisionId;
        }

        protected override void Perform(LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsuranceDetails source, AccidentInsuranceDetailsEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;

            target.ProvisionId = source.ProvisionId;
        }
    }
}
