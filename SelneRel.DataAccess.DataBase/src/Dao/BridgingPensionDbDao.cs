/*
 * Reads and writes BridgingPension records via inherited DaoBase operations, plus a lookup of
 * every record with a given LobDetailsId.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class BridgingPensionDbDao : DaoBase<BridgingPension, BridgingPensionEntity>, IBridgingPensionDao
    {
        public BridgingPensionDbDao(System.Data.Common.DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<BridgingPension> GetItemsByLobDetailsId(int lobDetailsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems throws on a null argument, but Where never returns null, so an id with
                // no rows simply produces an empty list.
                return GetItems(context.BridgingPension.Where(bp => bp.LobDetailsId == lobDetailsId));
            }
        }
    }
}
