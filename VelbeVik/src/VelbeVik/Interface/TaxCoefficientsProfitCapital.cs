/*
 * Groups the profit and capital coefficients for canton, municipality and parish, each created up
 * front with TaxCoefficient defaults.
 */
namespace VelbeVik.Interface
{
    /// <summary>
    /// Коэффициенты для формирования расчетных данных по налогу
    /// </summary>
    public class TaxCoefficientsProfitCapital
    {
        public TaxCoefficient CantonProfit { get; private set; } = new TaxCoefficient();

        public TaxCoefficient CantonCapital { get; private set; } = new TaxCoefficient();

        /// <summary>
        /// Get-only, unlike the canton properties with their private setters, so this instance
        /// cannot be replaced even inside the class.
        /// </summary>
        public TaxCoefficient MunicipalityProfit { get; } = new TaxCoefficient();

        public TaxCoefficient MunicipalityCapital { get; } = new TaxCoefficient();

        public TaxCoefficient ParishProfit { get; } = new TaxCoefficient();

        public TaxCoefficient ParishCapital { get; } = new TaxCoefficient();
    }
}
