/*
 * Reads and writes ExcelScenario records via inherited DaoBase operations, plus a lookup of every
 * scenario belonging to one dossier id.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ExcelScenarioDao : DaoBase<ExcelScenario, ExcelScenarioEntity>, IExcelScenarioDao
    {
        public ExcelScenarioDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ExcelScenario> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems materialises the mapped list inside the using block, so the caller
                // never enumerates over a disposed context.
                return GetItems(context.ExcelScenarios.Where(es => es.DossierId == dossierId));
            }
        }
    }
}
