/*
 * Loads the simplified OASI records of one first-pillar record, mapping OasiSimplifiedEntity rows
 * to OasiSimplified objects through DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiSimplifiedDbDao : DaoBase<OasiSimplified, OasiSimplifiedEntity>, IOasiSimplifiedDao
    {
        public OasiSimplifiedDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiSimplified> GetItemsByFirstPillarId(int firstPillarId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The filter is the same FirstPillarId match the individual-account lookup uses,
                // here applied to the OasiSimplified set. The context is disposed after GetItems
                // returns.
                return this.GetItems(db.OasiSimplified.Where(ei => ei.FirstPillarId == firstPillarId));
            }
        }
    }
}
