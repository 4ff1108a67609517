/*
 * Tops the per-taxpayer data tree by tying a taxpayer and its result to one year and to its
 * domicile entries, each of which holds its own payments and distributions.
 */
using System.Collections.ObjectModel;

using ECCBO = LorroTia.SelneRel.BusinessObjects;
using TaxCBOs = LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using TaxCBOsProvidenceCapital = LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;

/// <summary>
/// Represents taxpayer data for a Providence Capital calculation.
/// </summary>
internal class ProvidenceCapitalTaxPayerData {
    #region Constructors
    /// <summary>
    /// Only code in this assembly can create an instance; the domicile list starts empty and its
    /// private setter keeps it from being replaced, so callers add entries to it.
    /// </summary>
    internal ProvidenceCapitalTaxPayerData() {
        this.Domiciles = new Collection<ProvidenceCapitalDomicileData>();
    }
    #endregion Constructors

    #region Properties
    public ECCBO.ProvidenceCapitalTaxPayer TaxPayer {
        get;
        set;
    }
    
    public TaxCBOsProvidenceCapital.ProvidenceCapitalTaxPayerResult TaxPayerResult {
        get;
        set;
    }

    public int Year {
        get;
        set;
    }

    public Collection<ProvidenceCapitalDomicileData> Domiciles {
        get;
        private set;
    }
    #endregion Properties
} // end class ProvidenceCapitalTaxPayerData
