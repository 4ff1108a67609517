/*
 * Adds to IDao a listing of IncomeDetailCorrection items that belong to one income detail id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeDetailCorrectionDao : IDao<IncomeDetailCorrection>
    {
        IEnumerable<IncomeDetailCorrection> GetItemsByIncomeDetail(int incomeDetailId);
    }
}
