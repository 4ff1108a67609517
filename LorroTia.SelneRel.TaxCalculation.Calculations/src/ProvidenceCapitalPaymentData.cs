/*
 * Holds one entry's amount, interest, tax and balance together with its result object; instances
 * sit in the Payments and Distributions lists of ProvidenceCapitalDomicileData.
 */
using TaxCBOs = LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using TaxCBOsProvidenceCapital = LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;

/// <summary>
/// Represents a payment for a Providence Capital calculation.
/// </summary>
internal class ProvidenceCapitalPaymentData {
    #region Properties
    public TaxCBOsProvidenceCapital.ProvidenceCapitalPaymentResult Result {
        get;
        set;
    }

    /// <summary>
    /// The decimal fields are zero until they are set.
    /// </summary>
    public decimal Amount {
        get;
        set;
    }

    public decimal Interest {
        get;
        set;
    }

    public decimal Tax {
        get;
        set;
    }

    public decimal Balance {
        get;
        set;
    }
    #endregion Properties
} // end class ProvidenceCapitalPaymentData
