using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateSaleDomicileDataDbDao : DaoBase<DomicileData, RealestateSaleDomicileDataEntity>, IRealestateSaleDomicileDataDao
    {
        public RealestateSaleDomicileDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Expects a real estate sale domicile id. The result uses the shared DomicileData business
        /// type.
        /// </summary>
        public IEnumerable<DomicileData> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before disposal.
                return GetItems(context.RealestateSaleDomicileDatas.Where(e => e.RealestateSaleDomicileId == realestateSaleDomicileId));
            }
        }
    }
}
