/*
 * Adds to IDao a listing of BridgingPension items that belong to one LobDetails id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IBridgingPensionDao : IDao<BridgingPension>
    {
        IEnumerable<BridgingPension> GetItemsByLobDetailsId(int lobDetailsId);
    }
}
