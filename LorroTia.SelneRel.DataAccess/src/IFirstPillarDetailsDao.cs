/*
 * Adds to IDao a listing of FirstPillarDetails by provision id, the parent of OASI records.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IFirstPillarDetailsDao : IDao<FirstPillarDetails>
    {
        IEnumerable<FirstPillarDetails> GetItemsByProvisionId(int provision);
    }

}
