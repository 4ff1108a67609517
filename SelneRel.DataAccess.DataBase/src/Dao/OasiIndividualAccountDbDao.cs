/*
 * Reads the OASI individual-account rows tied to one first-pillar record and maps
 * OasiIndividualAccountEntity rows to OasiIndividualAccount objects through the inherited DaoBase.
 * The constructor hands the connection to the base, and each query reads it back as DbConnection.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiIndividualAccountDbDao : DaoBase<OasiIndividualAccount, OasiIndividualAccountEntity>, IOasiIndividualAccountDao
    {
        public OasiIndividualAccountDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiIndividualAccount> GetItemsByFirstPillarId(int firstPillarId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Each call opens its own context, which is disposed when the using block exits
                // after GetItems returns. Rows match only on an exact FirstPillarId, so an
                // argument of 7 selects only accounts whose FirstPillarId is 7.
                return this.GetItems(db.OasiIndividualAccount.Where(ei => ei.FirstPillarId == firstPillarId));
            }
        }
    }
}
