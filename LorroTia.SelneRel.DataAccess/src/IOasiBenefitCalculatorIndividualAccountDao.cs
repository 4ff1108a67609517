/*
 * Adds to IDao a listing of OasiBenefitCalculatorIndividualAccount items that belong to one
 * benefit calculator definition id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiBenefitCalculatorIndividualAccountDao : IDao<OasiBenefitCalculatorIndividualAccount>
    {
        IEnumerable<OasiBenefitCalculatorIndividualAccount> GetItemsByOasiBenefitCalculatorDefinitionId(int definitionId);
    }
}
