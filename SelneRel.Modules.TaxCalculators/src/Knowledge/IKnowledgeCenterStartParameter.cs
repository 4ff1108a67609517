using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// A module that tells the knowledge center which pages and filters to open with.
    /// </summary>
    public interface IKnowledgeCenterStartParameter
    {
        ICollection<StartParams> GetAvailableStartParameters();
    }
}
