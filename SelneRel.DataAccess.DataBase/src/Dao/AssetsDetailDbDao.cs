/*
 * Reads and writes AssetsDetail records via inherited DaoBase operations, plus a lookup of every
 * detail belonging to one provision id.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class AssetsDetailDbDao : DaoBase<AssetsDetail, AssetsDetailEntity>, IAssetDetailDao
    {
        /// <summary>
        /// The base constructor keeps the connection for later contexts and obtains the mapper from
        /// MapperFactory once, when the DAO is built.
        /// </summary>
        public AssetsDetailDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<AssetsDetail> GetItemsByProvisionId(int provisionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.AssetsDetail.Where(ei => ei.ProvisionId == provisionId));
            }
        }
    }
}
