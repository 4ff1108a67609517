namespace VelbeVik.Models.Common
{
    /// <summary>
    /// An amount split into its cantonal and its federal value.
    /// </summary>
    public class CantonFederal
    {
        public decimal AmountCanton { get; set; }

        public decimal AmountFederal { get; set; }
    }
}
