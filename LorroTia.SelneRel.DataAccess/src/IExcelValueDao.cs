/*
 * Adds to IDao two lookups by scenario id, returning either ExcelValue items or just their ids;
 * the id list can be passed straight to DeleteItems.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IExcelValueDao : IDao<ExcelValue>
    {
        IEnumerable<ExcelValue> GetItemsByExcelScenarioId(int excelScenarioId);
        IList<int> GetItemsIdsByExcelScenarioId(int excelScenarioId);
    }
}
