/*
 * Reads and writes ExcelValue records via inherited DaoBase operations, with two lookups by
 * scenario id: one returns mapped objects, the other returns only their ids.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ExcelValueDao : DaoBase<ExcelValue, ExcelValueEntity>, IExcelValueDao
    {
        public ExcelValueDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ExcelValue> GetItemsByExcelScenarioId(int excelScenarioId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.ExcelValues.Where(ev => ev.ExcelScenarioId == excelScenarioId));
            }
        }

        public IList<int> GetItemsIdsByExcelScenarioId(int excelScenarioId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // Projects to Id and calls ToList, so only ids are fetched and the query runs
                // before the context is disposed; the IList fits the ICollection<int> parameter of
                // the inherited DeleteItems.
                return context.ExcelValues.Where(ev => ev.ExcelScenarioId == excelScenarioId).Select(ev => ev.Id).ToList<int>();
            }
        }
    }
}
