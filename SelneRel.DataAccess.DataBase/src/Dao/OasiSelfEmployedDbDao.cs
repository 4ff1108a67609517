/*
 * Loads the self-employed OASI records of one dossier, mapping OasiSelfEmployedEntity rows to
 * OasiSelfEmployed objects. Their ids key the equity-capital and relevant-income lookups.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiSelfEmployedDbDao : DaoBase<OasiSelfEmployed, OasiSelfEmployedEntity>, IOasiSelfEmployedDao
    {
        public OasiSelfEmployedDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiSelfEmployed> GetByDossierId(int dossierId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Unlike most siblings this method is named GetByDossierId. It filters
                // OasiSelfEmployeds on DossierId inside a context that is disposed after GetItems.
                return this.GetItems(db.OasiSelfEmployeds.Where(o => o.DossierId == dossierId));
            }
        }
    }
}
