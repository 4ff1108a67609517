using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateSaleVariantDbDao : DaoBase<RealestateSaleVariant, RealestateSaleVariantEntity>, IRealestateSaleVariantDao
    {
        public RealestateSaleVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Top of the real estate sale chain. All variants of the dossier are returned, and each id
        /// feeds the taxpayer loader.
        /// </summary>
        public IEnumerable<RealestateSaleVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.RealestateSaleVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
