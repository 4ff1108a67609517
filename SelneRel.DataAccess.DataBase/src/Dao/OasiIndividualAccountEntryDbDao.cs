/*
 * Loads the entries of one OASI individual account, turning OasiIndividualAccountEntryEntity rows
 * into OasiIndividualAccountEntry objects through DaoBase, which receives the connection in the
 * constructor.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiIndividualAccountEntryDbDao : DaoBase<OasiIndividualAccountEntry, OasiIndividualAccountEntryEntity>, IOasiIndividualAccountEntryDao
    {
        public OasiIndividualAccountEntryDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiIndividualAccountEntry> GetItemsByOasiIndividualAccountId(int oasiIndividualAccountId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // A new context is built over the shared DbConnection for this call alone and is
                // disposed once GetItems returns. The filter compares each entry's
                // OasiIndividualAccountId with the argument.
                return this.GetItems(db.OasiIndividualAccountEntry.Where(ei => ei.OasiIndividualAccountId == oasiIndividualAccountId));
            }
        }
    }
}
