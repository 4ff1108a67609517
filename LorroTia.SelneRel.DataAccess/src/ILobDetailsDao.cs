/*
 * Adds to IDao a listing of LobDetails items by provision id.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobDetailsDao: IDao<LobDetails>
    {
        IEnumerable<LobDetails> GetItemsByProvisionId(int provision);
    }
}
