using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobPlanDbDao : DaoBase<LobPlan, LobPlanEntity>, ILobPlanDao
    {
        public LobPlanDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Filters by LobDetailsId. The returned plan ids key the definition, retirement benefit,
        /// purchase and withdrawal loaders.
        /// </summary>
        public IEnumerable<LobPlan> GetItemsByLobDetailsId(int lobDetailsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The rows are read in GetItems before the context closes.
                return GetItems(context.LobPlan.Where(e => e.LobDetailsId == lobDetailsId));
            }
        }
    }
}
