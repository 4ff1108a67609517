using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobCalculatorAgeGroupDbDao : DaoBase<LobCalculatorAgeGroup, LobCalculatorAgeGroupEntity>, ILobCalculatorAgeGroupDao
    {
        public LobCalculatorAgeGroupDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The value is matched against LobCalculatorPlanDefinitionId, so callers must pass a plan
        /// definition id. An unknown id gives no rows.
        /// </summary>
        public IEnumerable<LobCalculatorAgeGroup> GetItemsByLobCalculatorDefinitionId(int lobCalculatorDefinitionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems has to read the rows while the context is open.
                return GetItems(context.LobCalculatorAgeGroups.Where(e => e.LobCalculatorPlanDefinitionId == lobCalculatorDefinitionId));
            }
        }
    }
}
