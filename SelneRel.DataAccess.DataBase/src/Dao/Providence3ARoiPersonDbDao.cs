using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class Providence3ARoiPersonDbDao : DaoBase<Providence3ARoiPerson, IxsaNiaPersonEntity>, IProvidence3ARoiPersonDao
    {
        public Providence3ARoiPersonDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The argument is compared with Providence3ARoiVariantId. Each returned person id feeds
        /// the contract and capital payment loaders.
        /// </summary>
        public IEnumerable<Providence3ARoiPerson> GetItemsByIxsaNiaVariant(int ixsaNiaVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.IxsaNiaPersons.Where(e => e.Providence3ARoiVariantId == ixsaNiaVariantId));
            }
        }
    }
}
