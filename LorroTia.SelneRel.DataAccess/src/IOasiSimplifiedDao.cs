/*
 * Adds to IDao a listing of OasiSimplified items that belong to one first pillar id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiSimplifiedDao : IDao<OasiSimplified>
    {
        IEnumerable<OasiSimplified> GetItemsByFirstPillarId(int firstPillarId);
    }
}
