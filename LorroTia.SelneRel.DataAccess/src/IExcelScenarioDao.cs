/*
 * Adds to IDao a listing of ExcelScenario items that belong to one dossier id.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IExcelScenarioDao : IDao<ExcelScenario>
    {
        IEnumerable<ExcelScenario> GetItemsByDossierId(int dossierId);
    }
}
