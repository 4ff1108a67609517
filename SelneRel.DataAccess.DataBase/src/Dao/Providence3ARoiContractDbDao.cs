using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Maps IxsaNiaContractEntity rows to Providence3ARoiContract objects.
    /// </summary>
    public class Providence3ARoiContractDbDao : DaoBase<Providence3ARoiContract, IxsaNiaContractEntity>, IProvidence3ARoiContractDao
    {
        public Providence3ARoiContractDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every contract whose Providence3ARoiPersonId equals the argument, which may be
        /// several.
        /// </summary>
        public IEnumerable<Providence3ARoiContract> GetItemsByProvidence3ARoiPerson(int providence3ARoiPersonId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.IxsaNiaContracts.Where(e => e.Providence3ARoiPersonId == providence3ARoiPersonId));
            }
        }
    }
}
