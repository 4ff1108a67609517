using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    /// <summary>
    /// Flat V1 income tax inputs. Unlike V2, the tariff and person count are supplied directly
    /// instead of being derived from a partnership.
    /// </summary>
    public class IncomeTaxParameters
    {
        /// <summary>
        /// Year for tax calculation, starting from 2011
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public int Year { get; set; }

        /// <summary>
        /// Number of persons counted for taxation. For Single Taxation: 1, for Double Taxation: 2
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public int NumPersons { get; set; }

        /// <summary>
        /// Tariff applied for tax calculation (normal, reduced, married)
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public Tariff Tariff { get; set; }

        /// <summary>
        /// Taxable income (Bund),,this is the 3rd last digit resp. the 5th to last digit resp. the 7th last digit in the AV of canton BE, AR, AI.
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public decimal TaxableIncomeFederation { get; set; }

        /// <summary>
        /// Taxable income (Canton),, this is the 2nd last digit resp. the 4th last digit  resp. the 6th last digit in the AV of canton BE, AR, AI.
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public decimal TaxableIncomeCanton { get; set; }

        /// <summary>
        /// Religious denomination of leading taxation party
        /// </summary>
        public Denomination? Denomination { get; set; }

        /// <summary>
        /// Religious denomination of second redemption party (spouse)
        /// </summary>
        public Denomination? DenominationSpouse { get; set; }

        /// <summary>
        /// Name of the parish for head of family (if <see cref="Denomination"/> is different <see cref="Core.Model.Enums.Denomination.None"/>)
        /// </summary>
        public string NameParish { get; set; }

        /// <summary>
        /// Name of the parish for the second head of family (if <see cref="DenominationSpouse"/> is different to <see cref="Core.Model.Enums.Denomination.None"/>)
        /// </summary>
        public string NameParishSpouse { get; set; }

        /// <summary>
        /// Number of children (not used yet)
        /// </summary>
        public int? NumChildren { get; set; }

        /// <summary>
        /// ratedef_vereinfachung federation (Bund dazu), eigentlich nur bei BE: 4th to last digit
        /// </summary>
        public decimal? RatedefIncomeFederation { get; set; }

        /// <summary>
        /// ratedef_vereinfachung canton (Bund dazu), eigentlich nur bei BE: 3th to last digit
        /// </summary>
        public decimal? RatedefIncomeCanton { get; set; }

        /// <summary>
        /// qualified dividend income federation (Bund dazu), eigentlich nur bei BE: 6th to last digit
        /// </summary>
        public decimal? QualDividendFederation { get; set; }

        /// <summary>
        /// qualified dividend income canton (Bund dazu), eigentlich nur bei BE: 5th to last digit
        /// </summary>
        public decimal? QualDividendCanton { get; set; }
    }
}
