/*
 * Top-level input for a subsequent ordinary taxation case: the tax year plus six sections,
 * covering family data, quasi residence, eligibility, tax at source, ordinary tax, and the
 * comparison with future development.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Parameter
{
    public class SubsequentOrdinaryTaxationCaseParameter
    {
        public int TaxYear { get; set; }

        public FamilyDataDto FamilyData { get; set; }

        public QuasiResidenceDto QuasiResidence { get; set; }

        public EligibilityForTaxAtSourceDto EligibilityForTaxAtSource { get; set; }

        public TaxAtSourceDto TaxAtSource { get; set; }

        public OrdinaryTaxDto OrdinaryTax { get; set; }

        public ComparisonAndFutureDevelopmentDto ComparisonAndFutureDevelopment { get; set; }
    }
}
