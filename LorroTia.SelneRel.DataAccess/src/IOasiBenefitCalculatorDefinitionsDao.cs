/*
 * Adds to IDao a listing of OasiBenefitCalculatorDefinition items that belong to one benefits
 * calculator id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiBenefitCalculatorDefinitionsDao : IDao<OasiBenefitCalculatorDefinition>
    {
        IEnumerable<OasiBenefitCalculatorDefinition> GetItemsByOasiBenefitsId(int benefitsId);
    }
}
