/*
 * Loads the domicile-data rows under one profit/capital domicile, mapping
 * ProfitCapitalDomicileDataEntity rows to DomicileData objects through the inherited DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalDomicileDataDbDao : DaoBase<DomicileData, ProfitCapitalDomicileDataEntity>, IProfitCapitalDomicileDataDao
    {
        public ProfitCapitalDomicileDataDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<DomicileData> GetItemsByProfitCapitalDomicile(int profitCapitalDomicileId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The method name ends in Domicile, not DomicileId, yet it takes a domicile id and
                // compares it with ProfitCapitalDomicileId. The context lives only for this call.
                return this.GetItems(db.ProfitCapitalDomicileData.Where(profitCapitalDomicile => profitCapitalDomicile.ProfitCapitalDomicileId == profitCapitalDomicileId));
            }
        }
    }
}
