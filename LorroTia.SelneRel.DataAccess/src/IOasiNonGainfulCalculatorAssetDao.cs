/*
 * Adds to IDao a listing of OasiNonGainfulAsset items that belong to one non-gainful calculator
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiNonGainfulCalculatorAssetDao : IDao<OasiNonGainfulAsset>
    {
        IEnumerable<OasiNonGainfulAsset> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulCalculatorId);        
    }
}
