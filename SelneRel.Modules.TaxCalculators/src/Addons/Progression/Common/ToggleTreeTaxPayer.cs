using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common
{
    /// <summary>
    /// A tax payer in the progression's toggle tree, with its domiciles.
    /// </summary>
    public class ToggleTreeTaxPayer
    {
        public ToggleTreeTaxPayer(int id, string description)
        {
            Id = id;
            Description = description;
            Domiciles = new List<ToggleTreeDomicile>();
        }

        public int Id { get; }

        public string Description { get; }

        public IList<ToggleTreeDomicile> Domiciles { get; }
    }
}
