/*
 * Adds to IDao a listing of LifeAnnuityWithdrawalPlanCalculator items that belong to one dossier
 * id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILifeAnnuityWithdrawalPlanCalculatorDao : IDao<LifeAnnuityWithdrawalPlanCalculator>
    {
        IEnumerable<LifeAnnuityWithdrawalPlanCalculator> GetItemsByDossierId(int dossierId);
    }
}
