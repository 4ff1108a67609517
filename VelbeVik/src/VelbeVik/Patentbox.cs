using System.Xml.Linq;

namespace VelbeVik
{
    /// <summary>
    /// Container with Patentbox
    /// </summary>
    public class Patentbox
    {
        /// <summary>
        /// Gets YearFrom
        /// </summary>
        public int YearFrom { get; private set; }

        /// <summary>
        /// Gets YearTo
        /// </summary>
        public int YearTo { get; private set; }

        /// <summary>
        /// Gets or sets BoxEntrySpecialTaxRate
        /// </summary>
        public decimal BoxEntrySpecialTaxRate { get; set; }


        /// <summary>
        /// Gets or sets BoxEntrySpecialTaxBase
        /// </summary>
        public decimal BoxEntrySpecialTaxBase { get; set; }

        /// <summary>
        /// Gets or sets PatentBoxDeduction
        /// </summary>
        public decimal PatentBoxDeduction { get; set; }

        /// <summary>
        /// Gets or sets ResearchDevelopmentDeduction
        /// </summary>
        public decimal ResearchDevelopmentDeduction { get; set; }

        /// <summary>
        /// Gets or sets LimitationDeductionRate
        /// </summary>
        public decimal LimitationDeductionRate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Patentbox"/> class.
        /// </summary>
        public Patentbox()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Patentbox"/> class.
        /// </summary>
        /// <param name="xPatenbox">Container for Patenbox</param>
        public Patentbox(XElement xPatenbox)
        {
            // Every attribute is required, so a patent box element missing any of these values
            // fails while loading.
            YearFrom = AttributeReader.GetRequiredInt(xPatenbox, "YearFrom");
            YearTo = AttributeReader.GetRequiredInt(xPatenbox, "YearTo");
            BoxEntrySpecialTaxRate = AttributeReader.GetRequiredDecimal(xPatenbox, "BoxEntrySpecialTaxRate");
            BoxEntrySpecialTaxBase = AttributeReader.GetRequiredDecimal(xPatenbox, "BoxEntrySpecialTaxBase");
            PatentBoxDeduction = AttributeReader.GetRequiredDecimal(xPatenbox, "PatentBoxDeduction");
            // The property names differ from the attribute names here: "RDAdditionalDeduction"
            // fills ResearchDevelopmentDeduction.
            ResearchDevelopmentDeduction = AttributeReader.GetRequiredDecimal(xPatenbox, "RDAdditionalDeduction");
            // "LimitationDeduction" fills LimitationDeductionRate.
            LimitationDeductionRate = AttributeReader.GetRequiredDecimal(xPatenbox, "LimitationDeduction");
        }
    }
}
