using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Implements IProvidence3ARoiCapitalVariantDao, so callers reach it under that interface name.
    /// </summary>
    public class Providence3ARoiVariantDbDao : DaoBase<Providence3ARoiVariant, IxsaNiaVariantEntity>, IProvidence3ARoiCapitalVariantDao
    {
        public Providence3ARoiVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<Providence3ARoiVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // All variants of the dossier are returned, and each id feeds the person loader.
                // GetItems must read them before the context closes.
                return GetItems(context.IxsaNiaVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
