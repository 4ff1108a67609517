namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Deduction for insurance premiums and interest on savings.
    /// </summary>
    public class DeductionInsurance
    {
        public decimal? Primes3B { get; set; }

        public decimal? PrimesHealthInsurance { get; set; }

        public decimal? InterestsOnSavings { get; set; }

        public decimal CombinedDeduction { get; set; }
    }
}
