using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobPurchaseEntryDbDao : DaoBase<LobPurchaseEntry, LobPurchaseEntryEntity>, ILobPurchaseEntryDao
    {
        public LobPurchaseEntryDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on LobPlanId only. All purchase entries of the plan come back, and none stored
        /// gives no rows.
        /// </summary>
        public IEnumerable<LobPurchaseEntry> GetItemsByLobPlanId(int lobPlanId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before the context is disposed.
                return GetItems(context.LobPurchaseEntry.Where(e => e.LobPlanId == lobPlanId));
            }
        }
    }
}
