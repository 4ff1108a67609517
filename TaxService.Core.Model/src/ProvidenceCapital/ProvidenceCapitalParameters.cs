/*
 * Base capital request holding the year, separate federal and cantonal capital amounts, and
 * optional data on the insured person and spouse. Derived classes add tariff, location or
 * partnership.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalParameters
{
    [Required(AllowEmptyStrings = false)]
    public int Year { get; set; }
    [Required(AllowEmptyStrings = false)]
    public decimal CapitalFederation { get; set; }
    [Required(AllowEmptyStrings = false)]
    public decimal CapitalCanton { get; set; }

    #region insured person
    /// <summary>
    /// Each insured-person property is nullable and paired with a Spouse counterpart, so single and
    /// couple cases share one shape.
    /// </summary>
    public Denomination? Denomination { get; set; }
    public Denomination? DenominationSpouse { get; set; }
    public string NameParish { get; set; }
    public string NameParishSpouse { get; set; }
    public int? NumChildren { get; set; }

    public int? Age { get; set; }
    public int? AgeSpouse { get; set; }

    public Gender? Gender { get; set; }
    public Gender? GenderSpouse { get; set; }
    #endregion insured person

    /// <summary>
    /// The other capital amounts and the Ratedef values per level are optional and left null when
    /// not given.
    /// </summary>
    public decimal? OtherCapital { get; set; }
    public decimal? OtherCapitalSpouse { get; set; }
    public decimal? RatedefFederation { get; set; }
    public decimal? RatedefCanton { get; set; }
}
