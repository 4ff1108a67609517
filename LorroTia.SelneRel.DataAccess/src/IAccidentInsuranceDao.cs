/*
 * Adds to the generic IDao operations a listing of AccidentInsurance items by details id, which is
 * passed in the parameter accidentInsuranceID.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
namespace LorroTia.SelneRel.DataAccess
{
    public interface IAccidentInsuranceDao : IDao<AccidentInsurance>
    {
        IEnumerable<AccidentInsurance> GetItemsByAccidentInsuranceDetailsId(int accidentInsuranceID);
    }
}
