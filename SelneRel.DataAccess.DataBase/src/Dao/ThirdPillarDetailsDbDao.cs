using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ThirdPillarDetailsDbDao : DaoBase<ThirdPillarDetails, ThirdPillarDetailsEntity>, IThirdPillarDetailsDao
    {
        public ThirdPillarDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Keyed by ProvisionId, and each returned id is what the account loader takes. Several
        /// rows or none may match.
        /// </summary>
        public IEnumerable<ThirdPillarDetails> GetItemsByProvisionId(int provisionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ThirdPillarDetails.Where(e => e.ProvisionId == provisionId));
            }
        }
    }
}
