namespace TaxService.Core.Model.RealEstateGain
{
    // The status of a gain tax result (ResultBase.StatusCode): Ok, or Error with ErrorCode and ErrorMessage set.

    public enum RealEstateGainTaxV1StatusCode { Ok, Error }

    public enum RealEstateGainTaxComparisonV1StatusCode { Ok, Error }
}
