using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class VestedBenefitsAccountDbDao : DaoBase<VestedBenefitsAccount, VestedBenefitsAccountEntity>, IVestedBenefitsAccountDao
    {
        public VestedBenefitsAccountDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<VestedBenefitsAccount> GetItemsByLobDetailsId(int lobDetailsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems runs inside the using block, since the context behind this query is
                // disposed when the block ends.
                return GetItems(context.VestedBenefitsAccount.Where(e => e.LobDetailsId == lobDetailsId));
            }
        }
    }
}
