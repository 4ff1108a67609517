using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobWithdrawalEntryDbDao : DaoBase<LobWithdrawalEntry, LobWithdrawalEntryEntity>, ILobWithdrawalEntryDao
    {
        public LobWithdrawalEntryDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Filters by LobPlanId, the same key the purchase entries of that plan use. An unknown id
        /// matches nothing.
        /// </summary>
        public IEnumerable<LobWithdrawalEntry> GetItemsByLobPlanId(int lobPlanId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems reads the query while the context is still open.
                return GetItems(context.LobWithdrawalEntry.Where(e => e.LobPlanId == lobPlanId));
            }
        }
    }
}
