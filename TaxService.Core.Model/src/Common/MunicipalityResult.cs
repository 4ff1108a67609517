namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// One municipality. The FSO number is the key used by comparisons based on FSO numbers.
    /// </summary>
    public class MunicipalityResult
    {
        /// <summary>
        /// Short name of canton
        /// </summary>
        public string ShortnameCanton { get; set; }
        /// <summary>
        /// Municipality
        /// </summary>
        public string Municipality { get; set; }
        /// <summary>
        /// FSO-Number
        /// </summary>
        public int FsoNumber { get; set; }
    }
}
