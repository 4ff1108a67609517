/*
 * Adds to IDao a listing of OasiBenefitCalculator items that belong to one dossier id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiBenefitCalculatorDao : IDao<OasiBenefitCalculator>
    {
        IEnumerable<OasiBenefitCalculator> GetItemsByDossierId(int dossierId);
    }
}
