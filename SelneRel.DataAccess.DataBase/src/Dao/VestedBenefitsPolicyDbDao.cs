using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class VestedBenefitsPolicyDbDao : DaoBase<VestedBenefitsPolicy, VestedBenefitsPolicyEntity>, IVestedBenefitsPolicyDao
    {
        public VestedBenefitsPolicyDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<VestedBenefitsPolicy> GetItemsByLobDetailsId(int lobDetailsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems is called while the context is still open; once the using block ends,
                // the context it queries is disposed.
                return GetItems(context.VestedBenefitsPolicy.Where(e => e.LobDetailsId == lobDetailsId));
            }
        }
    }
}
