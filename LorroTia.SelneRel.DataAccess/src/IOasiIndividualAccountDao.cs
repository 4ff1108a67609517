/*
 * Adds to IDao a listing of OasiIndividualAccount items that belong to one first pillar id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiIndividualAccountDao : IDao<OasiIndividualAccount>
    {
        IEnumerable<OasiIndividualAccount> GetItemsByFirstPillarId(int firstPillarId);
    }
}
