/*
 * Adds to IDao a listing of AssetsDetail items by provision id; asset children are looked up from
 * these ids.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IAssetDetailDao: IDao<AssetsDetail>
    {
        IEnumerable<AssetsDetail> GetItemsByProvisionId(int provision);
    }
}
