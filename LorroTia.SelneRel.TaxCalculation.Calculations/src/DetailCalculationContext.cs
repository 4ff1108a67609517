using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a set of parameters located inside the income asset detail.
/// </summary>
internal class DetailCalculationContext : TaxInputBase<LorroTia.SelneRel.BusinessObjects.IncomeDetail>
{
    /// <summary>
    /// The intermediate income tax payer result.
    /// </summary>
    private IntermediateIncomeTaxPayerResult intermediateResult;

    /// <summary>
    /// The detail purchase result.
    /// </summary>
    private DetailPurchaseResult purchaseResult;

    /// <summary>
    /// The detail pension result.
    /// </summary>
    private DetailPensionResult pensionResult;

    /// <summary>
    /// The detail various result.
    /// </summary>
    private DetailVariousResult variousResult;

    /// <summary>
    /// The detail business results.
    /// </summary>
    private IEnumerable<DetailBusinessResult> businessResults;

    /// <summary>
    /// The detail asset results.
    /// </summary>
    private IEnumerable<DetailAssetsResult> assetsResults;

    /// <summary>
    /// The detail debt results.
    /// </summary>
    private IEnumerable<DetailDebtResult> debtResults;

    /// <summary>
    /// The detail third party child care results.
    /// </summary>
    private IEnumerable<DetailThirdPartyChildCareResult> thirdPartyChildCareResults;

    /// <summary>
    /// The detail real estate results.
    /// </summary>
    private IEnumerable<DetailRealEstateResult> realEstateResults;

    /// <summary>
    /// The detail correction results.
    /// </summary>
    private IEnumerable<DetailCorrectionResult> correctionResults;

    /// <summary>
    /// The tax year.
    /// </summary>
    private int taxYear;

    /// <summary>
    /// The calculation date.
    /// </summary>
    private DateTime calculationDate;

    /// <summary>
    /// The provisional income.
    /// </summary>
    private decimal provisionalIncome;

    /// <summary>
    /// The provisional deductions.
    /// </summary>
    private decimal provisionalDeductions;

    /// <summary>
    /// The provisional wealth.
    /// </summary>
    private decimal provisionalWealth;

    /// <summary>
    /// The provisional credit.
    /// </summary>
    private decimal provisionalCredit;

    /// <summary>
    /// The overridden amount.
    /// </summary>
    private decimal? overriddenAmount;

    /// <summary>
    /// The final income.
    /// </summary>
    private decimal finalIncome;

    /// <summary>
    /// The final deductions.
    /// </summary>
    private decimal finalDeductions;

    /// <summary>
    /// The final wealth.
    /// </summary>
    private decimal finalWealth;

    /// <summary>
    /// Gets or sets the intermediate income tax payer result.
    /// </summary>
    /// <value>
    /// The intermediate income tax payer result.
    /// </value>
    public IntermediateIncomeTaxPayerResult IntermediateResult
    {
        // All properties below are plain storage without checks; the result collections stay null
        // until assigned, so readers must set them before summing.
        get
        {
            return this.intermediateResult;
        }

        set
        {
            this.intermediateResult = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail purchase result.
    /// </summary>
    /// <value>
    /// The detail purchase result.
    /// </value>
    public DetailPurchaseResult PurchaseResult
    {
        get
        {
            return this.purchaseResult;
        }

        set
        {
            this.purchaseResult = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail pension result.
    /// </summary>
    /// <value>
    /// The detail pension result.
    /// </value>
    public DetailPensionResult PensionResult
    {
        get
        {
            return this.pensionResult;
        }

        set
        {
            this.pensionResult = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail various result.
    /// </summary>
    /// <value>
    /// The detail various result.
    /// </value>
    public DetailVariousResult VariousResult
    {
        get
        {
            return this.variousResult;
        }

        set
        {
            this.variousResult = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail business results.
    /// </summary>
    /// <value>
    /// The detail business results.
    /// </value>
    public IEnumerable<DetailBusinessResult> BusinessResults
    {
        get
        {
            return this.businessResults;
        }

        set
        {
            this.businessResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail asset results.
    /// </summary>
    /// <value>
    /// The detail asset results.
    /// </value>
    public IEnumerable<DetailAssetsResult> AssetsResults
    {
        // The sequence is stored by reference, so a lazily evaluated sequence is re-enumerated on
        // each read.
        get
        {
            return this.assetsResults;
        }

        set
        {
            this.assetsResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail debt results.
    /// </summary>
    /// <value>
    /// The detail debt results.
    /// </value>
    public IEnumerable<DetailDebtResult> DebtResults
    {
        get
        {
            return this.debtResults;
        }

        set
        {
            this.debtResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail third party child care results.
    /// </summary>
    /// <value>
    /// The detail third party child care results.
    /// </value>
    public IEnumerable<DetailThirdPartyChildCareResult> ThirdPartyChildCareResults
    {
        get
        {
            return this.thirdPartyChildCareResults;
        }

        set
        {
            this.thirdPartyChildCareResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail real estate results.
    /// </summary>
    /// <value>
    /// The detail real estate results.
    /// </value>
    public IEnumerable<DetailRealEstateResult> RealEstateResults
    {
        get
        {
            return this.realEstateResults;
        }

        set
        {
            this.realEstateResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail correction results.
    /// </summary>
    /// <value>
    /// The detail correction results.
    /// </value>
    public IEnumerable<DetailCorrectionResult> CorrectionResults
    {
        get
        {
            return this.correctionResults;
        }

        set
        {
            this.correctionResults = value;
        }
    }

    /// <summary>
    /// Gets or sets the tax year.
    /// </summary>
    /// <value>
    /// The tax year.
    /// </value>
    public int TaxYear
    {
        // Passed as the year to the yearly lookups such as the maximum net debt interest
        // deduction.
        get
        {
            return this.taxYear;
        }

        set
        {
            this.taxYear = value;
        }
    }

    /// <summary>
    /// Gets or sets the calculation date.
    /// </summary>
    /// <value>
    /// The calculation date.
    /// </value>
    public DateTime CalculationDate
    {
        get
        {
            return this.calculationDate;
        }

        set
        {
            this.calculationDate = value;
        }
    }

    /// <summary>
    /// Gets or sets the provisional income.
    /// </summary>
    /// <value>
    /// The provisional income.
    /// </value>
    public decimal ProvisionalIncome
    {
        get
        {
            return this.provisionalIncome;
        }

        set
        {
            this.provisionalIncome = value;
        }
    }

    /// <summary>
    /// Gets or sets the provisional deductions.
    /// </summary>
    /// <value>
    /// The provisional deductions.
    /// </value>
    public decimal ProvisionalDeductions
    {
        get
        {
            return this.provisionalDeductions;
        }

        set
        {
            this.provisionalDeductions = value;
        }
    }

    /// <summary>
    /// Gets or sets the provisional wealth.
    /// </summary>
    /// <value>
    /// The provisional wealth.
    /// </value>
    public decimal ProvisionalWealth
    {
        get
        {
            return this.provisionalWealth;
        }

        set
        {
            this.provisionalWealth = value;
        }
    }

    /// <summary>
    /// Gets or sets the provisional credit.
    /// </summary>
    /// <value>
    /// The provisional credit.
    /// </value>
    public decimal ProvisionalCredit
    {
        get
        {
            return this.provisionalCredit;
        }

        set
        {
            this.provisionalCredit = value;
        }
    }

    /// <summary>
    /// Gets or sets the overridden amount.
    /// </summary>
    /// <value>
    /// The overridden amount.
    /// </value>
    public decimal? OverriddenAmount
    {
        // Null means no override; a value, including zero, is an override. Pair with
        // IncomeTaxCalculator.ResolveOverriddenValue to resolve it.
        get
        {
            return this.overriddenAmount;
        }

        // No link is kept to the provisional or final values; setting an override does not change
        // them.
        set
        {
            this.overriddenAmount = value;
        }
    }

    /// <summary>
    /// Gets or sets the final income.
    /// </summary>
    /// <value>
    /// The final income.
    /// </value>
    public decimal FinalIncome
    {
        // The final values are independent fields and are not derived from the provisional ones
        // here.
        get
        {
            return this.finalIncome;
        }

        set
        {
            this.finalIncome = value;
        }
    }

    /// <summary>
    /// Gets or sets the final deductions.
    /// </summary>
    /// <value>
    /// The final deductions.
    /// </value>
    public decimal FinalDeductions
    {
        get
        {
            return this.finalDeductions;
        }

        set
        {
            this.finalDeductions = value;
        }
    }

    /// <summary>
    /// Gets or sets the final wealth.
    /// </summary>
    /// <value>
    /// The final wealth.
    /// </value>
    public decimal FinalWealth
    {
        get
        {
            return this.finalWealth;
        }

        set
        {
            this.finalWealth = value;
        }
    }
}
