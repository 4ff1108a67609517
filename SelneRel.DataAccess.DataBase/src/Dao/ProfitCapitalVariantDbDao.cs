/*
 * Reads the profit/capital variants of one dossier, mapping ProfitCapitalVariantEntity rows to
 * ProfitCapitalVariant objects. It is the top of the variant, tax payer, domicile chain. The class
 * is internal, so code outside this assembly reaches it only through IProfitCapitalVariantDao.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    internal class ProfitCapitalVariantDbDao : DaoBase<ProfitCapitalVariant, ProfitCapitalVariantEntity>, IProfitCapitalVariantDao
    {
        public ProfitCapitalVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalVariant> GetItemsByDossierId(int dossierId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Each call opens a fresh context over the shared connection and keeps variants
                // whose DossierId matches the argument.
                return this.GetItems(db.ProfitCapitalVariant.Where(variant => variant.DossierId == dossierId));
            }
        }
    }
}
