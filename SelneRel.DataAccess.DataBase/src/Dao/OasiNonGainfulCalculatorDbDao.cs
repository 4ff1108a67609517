/*
 * Reads the non-gainful OASI calculator records of one dossier, converting
 * OasiNonGainfulCalculatorEntity rows into OasiNonGainful objects. Their ids are what the asset
 * and pension lookups filter on.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiNonGainfulCalculatorDbDao : DaoBase<OasiNonGainful, OasiNonGainfulCalculatorEntity>, IOasiNonGainfulCalculatorDao
    {
        public OasiNonGainfulCalculatorDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiNonGainful> GetItemsByDossierId(int dossierId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // A context is opened over the shared connection just for this query, and only
                // calculators whose DossierId equals the argument reach GetItems.
                return this.GetItems(db.OasiNonGainfulCalculators.Where(ong => ong.DossierId == dossierId));
            }
        }
    }
}
