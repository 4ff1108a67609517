using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeVariantDbDao : DaoBase<IncomeVariant, IncomeVariantEntity>, IIncomeVariantDao
    {
        public IncomeVariantDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns all income variants with a matching DossierId. A dossier with none stored gives
        /// no rows.
        /// </summary>
        public IEnumerable<IncomeVariant> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before the using block disposes the context.
                return GetItems(context.IncomeVariants.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
