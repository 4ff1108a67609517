using System;
using System.Collections.Generic;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model
{
    /// <summary>
    /// Parameter for calculation of future development
    /// </summary>
    public class FutureDevelopmentParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto FamilyData { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto OrdinaryTax { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.ComparisonAndFutureDevelopmentDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.ComparisonAndFutureDevelopmentDto ComparisonAndFutureDevelopment { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Result.YearResult
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Result.YearResult YearResult { get; set; }
    }

    /// <summary>
    /// Parameter for calculation of future development (year level)
    /// </summary>
    public class FutureYearParameter
    {
        /// <summary>
        /// Gets or sets whether list ends in this year
        /// </summary>
        public bool DoesListEndAlreadyInThisYearWithoutTaxResults { get; set; }

        /// <summary>
        /// Gets or sets the new total incomes
        /// </summary>
        public decimal NewTotalIncomes { get; set; }
    }

    /// <summary>
    /// Parameter for limit taxable assets for eligibility for tax at source
    /// </summary>
    public class LimitTaxableAssetsForEligibilityForTaxAtSourceParameter
    {
        /// <summary>
        /// Gets or sets the canton shortname
        /// </summary>
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// Gets or sets the partnership
        /// </summary>
        public Models.EnmPartnership Partnership { get; set; }

        /// <summary>
        /// Gets or sets the number of children
        /// </summary>
        public int NumChildren { get; set; }

        /// <summary>
        /// Gets or sets the AssetsLimit
        /// </summary>
        public AssetsLimit AssetsLimit { get; set; }

        /// <summary>
        /// Gets or sets the social deduction
        /// </summary>
        public decimal SocialDeduction { get; set; }
    }

    /// <summary>
    /// Parameter for calculation of ordinary tax
    /// </summary>
    public class OrdinaryTaxParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto FamilyData { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto OrdinaryTaxData { get; set; }
    }

    /// <summary>
    /// Parameter for permit C from year
    /// </summary>
    public class PermitCFromYearParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the year of entering switzerland
        /// </summary>
        public int YearOfEnteringSwitzerland { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Enums.SubsequentOrdinaryTaxationCountryOfOriginType
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Enums.SubsequentOrdinaryTaxationCountryOfOriginType CountryOfOrigin { get; set; }
    }

    /// <summary>
    /// Parameter for quasi residence
    /// </summary>
    public class QuasiResidenceParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto FamilyData { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.QuasiResidenceDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.QuasiResidenceDto QuasiResidenceData { get; set; }
    }

    /// <summary>
    /// Parameter for relevance of subsequent ordinary taxation
    /// </summary>
    public class RelevanceOfSubsequentOrdinaryTaxationParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Enums.SubsequentOrdinaryTaxationDomicileCountryType
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Enums.SubsequentOrdinaryTaxationDomicileCountryType DomicileCountry { get; set; }

        /// <summary>
        /// Gets or sets the list of SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto
        /// </summary>
        public List<Models.SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto> WorkPlaces { get; set; }
    }

    /// <summary>
    /// Tariffs
    /// </summary>
    public class Tariffs
    {
        /// <summary>
        /// Gets or sets leading tariff
        /// </summary>
        public string TariffLeading { get; set; }

        /// <summary>
        /// Gets or sets second tariff
        /// </summary> 
        public string TariffSecond { get; set; }
    }

    /// <summary>
    /// Parameter for calculation of tax at source
    /// </summary>
    public class TaxAtSourceParameter
    {
        /// <summary>
        /// Gets or sets the tax year
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.FamilyDataDto FamilyData { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.TaxAtSourceDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.TaxAtSourceDto TaxAtSourceData { get; set; }

        /// <summary>
        /// Gets or sets whether calculation is for future development
        /// </summary>
        public bool IsCalculationForFutureDevelopment { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.OrdinaryTaxDto OrdinaryTaxData { get; set; }
    }

    /// <summary>
    /// TaxPeriod
    /// </summary>
    public class TaxPeriod
    {
        /// <summary>
        /// Gets or sets ValidFrom
        /// </summary>
        public DateTime ValidFrom { get; set; }

        /// <summary>
        /// Gets or sets ZipCity
        /// </summary>
        public Models.SubsequentOrdinaryTaxation.V1.Dto.ZipCityDto ZipCity { get; set; }

        /// <summary>
        /// Gets or sets NumberOfChildrenGettingMatureOrEndEducation
        /// </summary>
        public int NumberOfChildrenGettingMatureOrEndEducation { get; set; }
    }

    /// <summary>
    /// Tax place cantons
    /// </summary>
    public class TaxPlaceCantons
    {
        /// <summary>
        /// Gets or sets TaxPlaceCantonLeading
        /// </summary>
        public string TaxPlaceCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets TaxPlaceCantonSecond
        /// </summary>
        public string TaxPlaceCantonSecond { get; set; }
    }

    /// <summary>
    /// Tax places
    /// </summary>
    public class TaxPlaces
    {
        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto
        /// </summary>
        public List<Models.SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto> ResidencePlaces { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto
        /// </summary>
        public List<Models.SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto> WorkPlacesLeading { get; set; }

        /// <summary>
        /// Gets or sets the SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto
        /// </summary>
        public List<Models.SubsequentOrdinaryTaxation.V1.Dto.TaxPlaceDto> WorkPlacesSecond { get; set; }
    }
}
