using System;

namespace VelbeVik.Interface
{
    /// <summary>
    /// DTO class for parameters transporting
    /// </summary>
    [Serializable]
    public class TaxesRealEstateTransferParams
    {
        /// <summary>
        /// Parameterless constructor; Year stays 0 and the strings stay null until set.
        /// </summary>
        public TaxesRealEstateTransferParams()
        {
        }

        /// <summary>
        /// Both flags default to false, so omitting them asks for the standard rate with no
        /// self-inhabited reduction.
        /// </summary>
        public TaxesRealEstateTransferParams(Int32 year, String shortnameCanton, String nameMunicipality, Decimal taxableValue,
                                      Boolean isReduced = false,
                                      Boolean isSelfInhabited = false)
        {
            this.Year = year;
            this.ShortnameCanton = shortnameCanton;
            this.NameMunicipality = nameMunicipality;
            this.TaxableValue = taxableValue;
            this.IsReduced = isReduced;
            this.IsSelfInhabited = isSelfInhabited;
        }

        public Int32 Year { get; set; }

        public String ShortnameCanton { get; set; }

        public String NameMunicipality { get; set; }

        public Decimal TaxableValue { get; set; }

        /// <summary>
        /// Some cantons specify a reduced rate depending on
        /// type of transaction. This flag is used to represent
        /// this case
        /// </summary>
        public Boolean IsReduced { get; set; }

        /// <summary>
        /// Flag used to indicate that the transferred item
        /// has an additional tax reduction because its used
        /// as a permanent home
        /// </summary>
        public Boolean IsSelfInhabited { get; set; }
    }
}
