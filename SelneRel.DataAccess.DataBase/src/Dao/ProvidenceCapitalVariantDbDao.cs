using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvidenceCapitalVariantDbDao : DaoBase<ProvidenceCapitalVariant, ProvidenceCapitalVariantEntity>, IProvidenceCapitalVariantDao
    {
        public ProvidenceCapitalVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Top of the providence capital chain. Every variant of the dossier is returned, and each
        /// id feeds the taxpayer loader.
        /// </summary>
        public IEnumerable<ProvidenceCapitalVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ProvidencecapitalVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
