/*
 * Supplies the ROI report kind, passing the key "ROI" to the base data source, and exposes one
 * shared instance created lazily.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;

internal class RoiReportKind : ProcessorDataSource<WrappedBusinessObject<Providence3ARoiVariant>, VariantResultWrapper<Providence3ARoiVariantResult>>
{
    private static RoiReportKind instance;
    public static RoiReportKind Instance
    {
        get
        {
            // Created on the first read of Instance; later reads return that same object.
            if (instance == null)
            {
                instance = new RoiReportKind();
            }
            return instance;
        }
    }
    #region Internal Methods

    /// <summary>
    /// For ROI variants the export is left unchanged.
    /// </summary>
    protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<Providence3ARoiVariant> export)
    {
    }

    #endregion
    public RoiReportKind()
        : base("ROI")
    {
    }
}
