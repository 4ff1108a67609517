using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ThirdPillarPolicyDbDao : DaoBase<ThirdPillarPolicy, ThirdPillarPolicyEntity>, IThirdPillarPolicyDao
    {
        public ThirdPillarPolicyDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ThirdPillarPolicy> GetItemsByThirdPillarId(int thirdPillarId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The filter goes to GetItems inside the using block, because the context it
                // queries is disposed as soon as the block ends.
                return GetItems(context.ThirdPillarPolicy.Where(e => e.ThirdPillarDetailsId == thirdPillarId));
            }
        }
    }
}
