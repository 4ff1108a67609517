/*
 * Adds to IDao a listing of LifeAnnuityWithdrawalPlanCalculatorPlan items that belong to one
 * calculator id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILifeAnnuityWithdrawalPlanCalculatorPlanDao : IDao<LifeAnnuityWithdrawalPlanCalculatorPlan>
    {
        IEnumerable<LifeAnnuityWithdrawalPlanCalculatorPlan> GetItemsByCalculatorId(int calculatorId);        
    }
}
