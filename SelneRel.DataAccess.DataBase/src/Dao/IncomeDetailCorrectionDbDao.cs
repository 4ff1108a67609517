using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDetailCorrectionDbDao : DaoBase<IncomeDetailCorrection, IncomeDetailCorrectionEntity>, IIncomeDetailCorrectionDao
    {
        public IncomeDetailCorrectionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Corrections are filtered on IncomeDetailId in the query itself, so only matching rows
        /// are read. The list is filled before disposal.
        /// </summary>
        public IEnumerable<IncomeDetailCorrection> GetItemsByIncomeDetail(int incomeDetailId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDetailCorrections.Where(e => e.IncomeDetailId == incomeDetailId));
            }
        }
    }
}
