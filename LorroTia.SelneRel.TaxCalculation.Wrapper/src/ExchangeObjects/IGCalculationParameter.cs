using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Inheritance or gift tax input of one beneficiary at one municipality, for the tax list over municipalities.
    /// </summary>
    public class IGCalculationParameter
    {
        public int TaxYear { get; set; }

        public CantonType Canton { get; set; }

        public string Municipality { get; set; }

        public bool IsInitialMunicipality { get; set; }

        public BeneficiaryType BeneficiaryType { get; set; }

        public bool IsGift { get; set; }

        public decimal GrossAmount { get; set; }

        public decimal? NetAmount { get; set; }

        public decimal? RateDefAmount { get; set; }

        public decimal InheritanceTotal { get; set; }

        public bool CalculateTransferTax { get; set; }

        public bool HasReducedTransferTax { get; set; }
    }
}
