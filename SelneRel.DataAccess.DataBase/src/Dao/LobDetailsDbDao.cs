using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobDetailsDbDao : DaoBase<LobDetails, LobDetailsEntity>, ILobDetailsDao
    {
        public LobDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The provision argument is matched against ProvisionId. A provision with no details
        /// yields no rows.
        /// </summary>
        public IEnumerable<LobDetails> GetItemsByProvisionId(int provision)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before the context is disposed.
                return GetItems(context.LobDetails.Where(e => e.ProvisionId == provision));
            }
        }
    }
}
