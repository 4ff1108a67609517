using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiBenefitCalculatorDbDao : DaoBase<OasiBenefitCalculator, OasiBenefitCalculatorEntity>, IOasiBenefitCalculatorDao
    {
        public OasiBenefitCalculatorDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every benefit calculator whose DossierId matches. Their ids are the keys the
        /// definitions loader takes.
        /// </summary>
        public IEnumerable<OasiBenefitCalculator> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems has to read the rows while the context is open.
                return GetItems(context.OasiBenefitCalculator.Where(e => e.DossierId == dossierId));
            }
        }
    }
}
