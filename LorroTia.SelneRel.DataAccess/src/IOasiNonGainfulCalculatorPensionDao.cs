/*
 * Adds to IDao a listing of OasiNonGainfulPension items that belong to one non-gainful calculator
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiNonGainfulCalculatorPensionDao : IDao<OasiNonGainfulPension>
    {
        IEnumerable<OasiNonGainfulPension> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulCalculatorId);
    }
}
