using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvisionDomicileDataDbDao : DaoBase<DomicileData, ProvisionDomicileDataEntity>, IProvisionDomicileDataDao
    {
        public ProvisionDomicileDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Unlike the other DomicileData loaders, this one is keyed by ProvisionVariantId, not by a
        /// domicile id.
        /// </summary>
        public IEnumerable<DomicileData> GetItemsByProvisionVariant(int provisionVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before disposal.
                return GetItems(context.ProvisionDomicileDatas.Where(e => e.ProvisionVariantId == provisionVariantId));
            }
        }
    }
}
