using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class InheritanceGiftVariantDbDao : DaoBase<InheritanceGiftVariant, InheritanceGiftVariantEntity>, IInheritanceGiftVariantDao
    {
        public InheritanceGiftVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every variant whose DossierId matches. Their ids are the keys the tax payer
        /// loader filters by.
        /// </summary>
        public IEnumerable<InheritanceGiftVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows while the context is still open.
                return GetItems(context.InheritanceGiftVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
