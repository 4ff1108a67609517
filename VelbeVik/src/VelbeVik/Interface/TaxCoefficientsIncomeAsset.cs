/*
 * Groups the income, asset and index coefficients for canton and municipality, and the leading and
 * second parish coefficients for income and asset. Each property is created at construction as a
 * TaxCoefficient in its default state: not a percent, status Actual, no factor. Each has a private
 * setter, so callers change values through the returned object rather than replacing it.
 */
namespace VelbeVik.Interface
{
    /// <summary>
    /// Коэффициенты для формирования расчетных данных по налогу
    /// </summary>
    public class TaxCoefficientsIncomeAsset
    {
        public TaxCoefficient CantonIncome { get; private set; } = new TaxCoefficient();

        public TaxCoefficient CantonAsset { get; private set; } = new TaxCoefficient();

        public TaxCoefficient CantonIndex { get; private set; } = new TaxCoefficient();

        public TaxCoefficient MunicipalityIncome { get; private set; } = new TaxCoefficient();

        public TaxCoefficient MunicipalityAsset { get; private set; } = new TaxCoefficient();

        public TaxCoefficient MunicipalityIndex { get; private set; } = new TaxCoefficient();

        public TaxCoefficient ParishIncomeLeading { get; private set; } = new TaxCoefficient();

        public TaxCoefficient ParishIncomeSecond { get; private set; } = new TaxCoefficient();

        public TaxCoefficient ParishAssetLeading { get; private set; } = new TaxCoefficient();

        public TaxCoefficient ParishAssetSecond { get; private set; } = new TaxCoefficient();
    }
}
