using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// One of several loaders producing DomicileData. This one reads the
    /// ProvidencecapitalDomicileDatas set.
    /// </summary>
    public class ProvidenceCapitalDomicileDataDbDao : DaoBase<DomicileData, ProvidenceCapitalDomicileDataEntity>, IProvidenceCapitalDomicileDataDao
    {
        public ProvidenceCapitalDomicileDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Expects a providence capital domicile id. The filter cannot tell it apart from ids of
        /// other domicile tables.
        /// </summary>
        public IEnumerable<DomicileData> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ProvidencecapitalDomicileDatas.Where(e => e.ProvidencecapitalDomicileId == providencecapitalDomicileId));
            }
        }
    }
}
