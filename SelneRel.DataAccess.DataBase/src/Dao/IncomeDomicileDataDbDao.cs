using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDomicileDataDbDao : DaoBase<DomicileData, IncomeDomicileDataEntity>, IIncomeDomicileDataDao
    {
        public IncomeDomicileDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The items are DomicileData, stored as IncomeDomicileDataEntity and selected by
        /// IncomeDomicileId. No match yields an empty list, filled before disposal.
        /// </summary>
        public IEnumerable<DomicileData> GetItemsByIncomeDomicile(int incomeDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDomicileDatas.Where(e => e.IncomeDomicileId == incomeDomicileId));
            }
        }
    }
}
