/*
 * Reads the equity-capital rows belonging to one self-employed OASI record, converting
 * OasiSelfEmployedEquityCapitalEntity rows into OasiSelfEmployedEquityCapital objects via DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiSelfEmployedEquityCapitalDbDao : DaoBase<OasiSelfEmployedEquityCapital, OasiSelfEmployedEquityCapitalEntity>, IOasiSelfEmployedEquityCapitalDao
    {
        public OasiSelfEmployedEquityCapitalDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiSelfEmployedEquityCapital> GetByOasiSelfEmployedId(int oasiSelfEmployedId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The argument is matched against OasiSelfEmployedId on each equity-capital row.
                // The context exists only for this call and is disposed once GetItems returns.
                return this.GetItems(db.OasiSelfEmployedEquityCapitals.Where(o => o.OasiSelfEmployedId == oasiSelfEmployedId));
            }
        }
    }
}
