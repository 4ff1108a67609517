using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ThirdPillarAccountDbDao : DaoBase<ThirdPillarAccount, ThirdPillarAccountEntity>, IThirdPillarAccountDao
    {
        public ThirdPillarAccountDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The argument is compared with ThirdPillarDetailsId, so pass an id from the third pillar
        /// details loader.
        /// </summary>
        public IEnumerable<ThirdPillarAccount> GetItemsByThirdPillarId(int thirdPillarId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ThirdPillarAccount.Where(e => e.ThirdPillarDetailsId == thirdPillarId));
            }
        }
    }
}
