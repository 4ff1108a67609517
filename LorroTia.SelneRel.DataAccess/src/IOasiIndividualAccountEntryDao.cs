/*
 * Adds to IDao a listing of OasiIndividualAccountEntry items that belong to one
 * OasiIndividualAccount id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiIndividualAccountEntryDao : IDao<OasiIndividualAccountEntry>
    {
        IEnumerable<OasiIndividualAccountEntry> GetItemsByOasiIndividualAccountId(int oasiIndividualAccountId);
    }
}
