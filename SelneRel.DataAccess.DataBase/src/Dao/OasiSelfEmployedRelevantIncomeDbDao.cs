/*
 * Reads the relevant-income rows belonging to one self-employed OASI record, converting
 * OasiSelfEmployedRelevantIncomeEntity rows into OasiSelfEmployedRelevantIncome objects through
 * the inherited DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiSelfEmployedRelevantIncomeDbDao : DaoBase<OasiSelfEmployedRelevantIncome, OasiSelfEmployedRelevantIncomeEntity>, IOasiSelfEmployedRelevantIncomeDao
    {
        public OasiSelfEmployedRelevantIncomeDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiSelfEmployedRelevantIncome> GetByOasiSelfEmployedId(int oasiSelfEmployedId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // A short-lived context over the shared DbConnection serves this one query. Only
                // rows whose OasiSelfEmployedId equals the argument are passed on to GetItems.
                return this.GetItems(db.OasiSelfEmployedRelevantIncomes.Where(o => o.OasiSelfEmployedId == oasiSelfEmployedId));
            }
        }
    }
}
