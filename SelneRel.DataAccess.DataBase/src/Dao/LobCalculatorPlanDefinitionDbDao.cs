using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobCalculatorPlanDefinitionDbDao : DaoBase<LobCalculatorPlanDefinition, LobCalculatorPlanDefinitionEntity>, ILobCalculatorPlanDefinitionDao
    {
        public LobCalculatorPlanDefinitionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on LobCalculatorDataId. The returned ids are the plan definition keys the age
        /// group loader filters by, and an unknown id gives no rows.
        /// </summary>
        public IEnumerable<LobCalculatorPlanDefinition> GetItemsByLobCalculatorDataId(int lobCalculatorDataId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems reads the rows while the context is open.
                return GetItems(context.LobCalculatorPlanDefinitions.Where(e => e.LobCalculatorDataId == lobCalculatorDataId));
            }
        }
    }
}
