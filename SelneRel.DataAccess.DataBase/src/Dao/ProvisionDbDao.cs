using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// The business type is fully qualified because Provision names both its namespace and its
    /// class.
    /// </summary>
    public class ProvisionDbDao : DaoBase<LorroTia.SelneRel.BusinessObjects.Provision.Provision, ProvisionEntity>, IProvisionDao
    {
        public ProvisionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<LorroTia.SelneRel.BusinessObjects.Provision.Provision> GetItemsByProvisionVariantId(int provisionVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.Provision.Where(e => e.ProvisionVariantId == provisionVariantId));
            }
        }
    }
}
