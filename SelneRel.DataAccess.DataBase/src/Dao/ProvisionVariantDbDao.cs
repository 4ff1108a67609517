using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvisionVariantDbDao : DaoBase<ProvisionVariant, ProvisionVariantEntity>, IProvsionVariantDao
    {
        public ProvisionVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Top of the provision chain. Each returned variant id feeds the provision, domicile data
        /// and general settings loaders.
        /// </summary>
        public IEnumerable<ProvisionVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ProvisionVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
