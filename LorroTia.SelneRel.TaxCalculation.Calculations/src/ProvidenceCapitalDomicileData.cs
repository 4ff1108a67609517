/*
 * Holds one domicile's input, working figures and result for a Providence Capital calculation, and
 * owns the payment and distribution lists beneath it; a ProvidenceCapitalTaxPayerData keeps a
 * collection of these. All values are plain settable state with no checks, so the year range and
 * amounts hold whatever the caller writes.
 */
using System.Collections.ObjectModel;

using ECCBO = LorroTia.SelneRel.BusinessObjects;
using TaxCBOs = LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using TaxCBOsProvidenceCepital = LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;

/// <summary>
/// Represents domicile data for a Providence Capital calculation.
/// </summary>
internal class ProvidenceCapitalDomicileData {
    #region Constructors
    /// <summary>
    /// Both lists are created here and have private setters, so a new instance never has a null
    /// list, and other code can only add to or clear these same collections.
    /// </summary>
    public ProvidenceCapitalDomicileData() {
        this.Payments = new Collection<ProvidenceCapitalPaymentData>();
        this.Distributions = new Collection<ProvidenceCapitalPaymentData>();
    }
    #endregion Constructors
    
    #region Properties
    public ECCBO.ProvidenceCapitalDomicile Domicile {
        get;
        set;
    } 

    public TaxCBOsProvidenceCepital.ProvidenceCapitalDomicileResult DomicileResult {
        get;
        set;
    }

    public Collection<ProvidenceCapitalPaymentData> Payments {
        get;
        private set;
    }

    /// <summary>
    /// Uses the same ProvidenceCapitalPaymentData type as Payments, so payment and distribution
    /// entries share one shape.
    /// </summary>
    public Collection<ProvidenceCapitalPaymentData> Distributions {
        get;
        private set;
    } 
    
    public int StartYear {
        get;
        set;
    }

    public int EndYear {
        get;
        set;
    }

    public bool HasSpouse {
        get;
        set;
    }

    public bool HasDependents {
        get;
        set;
    }

    public bool IsExempt {
        get;
        set;
    }

    public decimal Principal {
        get;
        set;
    }

    public decimal Interest {
        get;
        set;
    }

    public decimal Balance {
        get;
        set;
    }

    public decimal Penalty {
        get;
        set;
    }

    /// <summary>
    /// Null means no value was set, unlike the non-nullable amounts, which start at zero.
    /// </summary>
    public decimal? ReportedIncome {
        get;
        set;
    } 

    public decimal? AdjustedIncome {
        get;
        set;
    }

    public decimal? CarriedForward {
        get;
        set;
    }

    public decimal? Deduction {
        get;
        set;
    }

    public decimal TotalTax {
        get;
        set;
    }

    public decimal TaxCredit {
        get;
        set;
    }

    public decimal NetTax {
        get;
        set;
    }
    
    public decimal AmountDue {
        get;
        set;
    } 
    #endregion Properties
} // end class ProvidenceCapitalDomicileData
