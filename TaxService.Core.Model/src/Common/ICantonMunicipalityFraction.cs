namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Identifies a municipality fraction within a canton for a given year.
    /// </summary>
    public interface ICantonMunicipalityFraction
    {
        /// <summary>
        /// Canton of municipality
        /// </summary>
        string ShortnameCanton { get; set; }

        /// <summary>
        /// Municipality with fraction 
        /// </summary>
        string NameMunicipality { get; set; }

        /// <summary>
        /// Fraction
        /// </summary>
        string Fraction { get; set; }

        /// <summary>
        /// Year for tax calculation, starting from 2016
        /// </summary>
        int Year { get; set; }
    }
}
