using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common
{
    /// <summary>
    /// A variant in the progression's toggle tree, with its tax payers.
    /// </summary>
    public class ToggleTreeVariant
    {
        public ToggleTreeVariant(int id, string description, int taxPayerLeadingId, int? taxPayerSecondId)
        {
            Id = id;
            Description = description;
            TaxPayerLeadingId = taxPayerLeadingId;
            // The ids are only stored, and nothing here checks them against the entries in
            // TaxPayers. The second id may be null.
            TaxPayerSecondId = taxPayerSecondId;
            // Starts empty and is filled in place through the getter.
            TaxPayers = new List<ToggleTreeTaxPayer>();
        }

        public int Id { get; }

        public string Description { get; }

        public int TaxPayerLeadingId { get; }

        public int? TaxPayerSecondId { get; }

        public IList<ToggleTreeTaxPayer> TaxPayers { get; }
    }
}
