/*
 * Reads the profit/capital detail rows under one domicile record and maps
 * ProfitCapitalDetailsEntity rows to ProfitCapitalDetail objects. It is one of four lookups in
 * this folder keyed by ProfitCapitalDomicileId.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalDetailsDbDao : DaoBase<ProfitCapitalDetail, ProfitCapitalDetailsEntity>, IProfitCapitalDetailsDao
    {
        public ProfitCapitalDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalDetail> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The lambda variable stands for each details row. It is kept when its
                // ProfitCapitalDomicileId equals the argument, inside a context that is disposed
                // after GetItems.
                return this.GetItems(db.ProfitCapitalDetails.Where(profitCapitalDomicile => profitCapitalDomicile.ProfitCapitalDomicileId == profitCapitalDomicileId));
            }
        }
    }
}
