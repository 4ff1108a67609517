/// <summary>
/// Represents a set of parameters located inside the income asset detail purchase.
/// </summary>
internal class PurchaseCalculationInput : TaxInputBase<LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase>
{
    /// <summary>
    /// The parent.
    /// </summary>
    private LorroTia.SelneRel.BusinessObjects.IncomeDetail parent;

    /// <summary>
    /// Gets or sets the parent detail.
    /// </summary>
    /// <value>
    /// The parent detail.
    /// </value>
    public LorroTia.SelneRel.BusinessObjects.IncomeDetail ParentDetail
    {
        // Holds the enclosing income detail, separate from the inherited Detail, which holds the
        // purchase itself.
        get
        {
            return this.parent;
        }

        set
        {
            this.parent = value;
        }
    }
}
