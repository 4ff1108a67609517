using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobCalculatorDataDbDao : DaoBase<LobCalculatorData, LobCalculatorDataEntity>, ILobCalculatorDataDao
    {
        public LobCalculatorDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every data row whose LobCalculatorId matches. Their ids key the plan definition
        /// loader.
        /// </summary>
        public IEnumerable<LobCalculatorData> GetItemsByLobCalculatorId(int lobCalculatorId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The context ends with the using block, so GetItems must read the rows first.
                return GetItems(context.LobCalculatorData.Where(e => e.LobCalculatorId == lobCalculatorId));
            }
        }
    }
}
