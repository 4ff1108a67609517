namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// ailed amounts parameters
    /// </summary>
    public class CantonFederal
    {
        /// <summary>
        /// Amount canton
        /// </summary>
        public decimal AmountCanton { get; set; }

        /// <summary>
        /// Amount federal
        /// </summary>
        public decimal AmountFederal { get; set; }
    }
}
