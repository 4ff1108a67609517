/*
 * Adds to IDao a listing of AccidentInsuranceDetails by provision id, the top of the accident
 * insurance chain.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IAccidentInsuranceDetailsDao : IDao<AccidentInsuranceDetails>
    {
        IEnumerable<AccidentInsuranceDetails> GetItemsByProvisionId(int provisionId);
    }
}
