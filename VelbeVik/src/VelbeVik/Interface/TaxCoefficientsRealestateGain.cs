namespace VelbeVik.Interface
{
    /// <summary>
    /// Коэффициенты для формирования расчетных данных по налогу
    /// </summary>
    public class TaxCoefficientsRealestateGain
    {

        /// <summary>
        /// Each one is created at construction and cannot be replaced, so it is never null.
        /// </summary>
        public TaxCoefficient Canton { get; } = new TaxCoefficient();

        public TaxCoefficient Municipality { get; } = new TaxCoefficient();

        public TaxCoefficient Parish { get; } = new TaxCoefficient();
    }
}
