using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Providence capital tax input of one taxpayer, for the ranking over the given cantons.
    /// </summary>
    public class ProvidenceCapitalCalculationParameter
    {
        public int TaxYear { get; set; }

        /// <summary>
        /// An IEnumerable with no initialiser: null unless set, and a lazy sequence runs again on
        /// each enumeration.
        /// </summary>
        public IEnumerable<CantonType> Cantons { get; set; }

        /// <summary>
        /// The reference canton and municipality are set apart from Cantons.
        /// </summary>
        public CantonType ReferenceCanton { get; set; }

        public string ReferenceMunicipality { get; set; }

        public int NumPersons { get; set; }

        public int ChildrenCount { get; set; }

        public TariffType TariffType { get; set; }

        public TariffType TariffTypeFederation { get; set; }

        public DenominationType DenominationLeading { get; set; }

        public DenominationType DenominationSeconed { get; set; }

        public GenderType GenderLeading { get; set; }

        public GenderType GenderSecond { get; set; }

        /// <summary>
        /// Ages are whole years.
        /// </summary>
        public int AgeLeading { get; set; }

        public int AgeSecond { get; set; }

        public decimal CapitalFederal { get; set; }

        /// <summary>
        /// Spouse amounts are held beside the leading person's, not added to them.
        /// </summary>
        public decimal CapitalFederalSpouse { get; set; }

        public decimal CapitalCanton { get; set; }

        public decimal CapitalCantonSpouse { get; set; }

        public decimal OtherCapitalLeading { get; set; }

        public decimal OtherCapitalSecond { get; set; }

        public bool WithTentatives { get; set; }
    }
}
