using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

/// <summary>
///     All common values to calculate how much tax a company pays
/// </summary>
public class ProfitCapitalTaxBaseParameterV2
{
    /// <summary>
    ///     Year for which the tax should be calculated
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public int Year { get; set; }

    /// <summary>
    ///     Legal form of the company. This must only be provided when the company is a Joint Stock Company
    /// </summary>
    public LegalFormType? LegalForm { get; set; }

    /// <summary>
    ///     Period From Date (DD.MM.YYYY) in legal form Join Stock Company or Limited Company
    /// </summary>
    [JsonConverter(typeof(NullableDateOnlyConverter))]
    [DataType(DataType.Date)]
    public DateTime? PeriodFromDate { get; set; }

    /// <summary>
    ///     Period To Date (DD.MM.YYYY) in legal form Join Stock Company or Limited Company
    /// </summary>
    [JsonConverter(typeof(NullableDateOnlyConverter))]
    [DataType(DataType.Date)]
    public DateTime? PeriodToDate { get; set; }

    /// <summary>
    ///     Dividend for next year
    /// </summary>
    public decimal? DividendNextYear { get; set; }

    /// <summary>
    ///     Domicile from participation is real estate location
    /// </summary>
    public decimal? RealestateValue { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar equity
    /// </summary>
    public decimal? RatedefCapital { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar earnings canton
    /// </summary>
    public decimal? RatedefProfitCanton { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar earnings federation
    /// </summary>
    public decimal? RatedefProfitFederation { get; set; }

    /// <summary>
    ///     Reduction of the calendar rate profit regular
    /// </summary>
    public decimal? RatedefProfitRegular { get; set; }

    /// <summary>
    ///     Ratio equity within the canton
    /// </summary>
    public decimal? ProportionalCapital { get; set; }

    /// <summary>
    ///     True if the company has an ideal purpose
    /// </summary>
    public bool? IdealPurpose { get; set; }
}
