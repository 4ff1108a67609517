/*
 * Reads and writes FirstPillarDetails records via inherited DaoBase operations, plus a lookup of
 * every record belonging to one provision id.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class FirstPillarDetailsDbDao : DaoBase<FirstPillarDetails, FirstPillarDetailsEntity>, IFirstPillarDetailsDao
    {
        public FirstPillarDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<FirstPillarDetails> GetItemsByProvisionId(int provisionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // Filters on ProvisionId, then GetItems maps each match into a list that is
                // returned before the context is disposed.
                return GetItems(context.FirstPillarDetails.Where(ei => ei.ProvisionId == provisionId));
            }
        }
    }
}
