/// <summary>
/// Pairs a variant result with a decimal difference and marks them for export as the child object
/// "variant" and the value "variantDifference". Id has no setter and always reads the wrapped
/// Variant's Id, so Variant should be assigned before Id is read.
/// </summary>
internal class VariantResultWrapper<TVariant> : LorroTia.SelneRel.TaxCalculation.BusinessObjects.IBusinessResultObject where TVariant : LorroTia.SelneRel.TaxCalculation.BusinessObjects.IBusinessResultObject
{
    private TVariant variant;

    private decimal variantDifference;

    [LorroTia.SelneRel.BusinessObjects.Export.ExportableChildObjectAttribute("variant")]
    public TVariant Variant
    {
        get
        {
            return variant;
        }
        set
        {
            variant = value;
        }
    }

    [LorroTia.SelneRel.BusinessObjects.Export.ExportableValueAttribute("variantDifference")]
    public decimal VariantDifference
    {
        get
        {
            return variantDifference;
        }
        set
        {
            variantDifference = value;
        }
    }

    public int Id
    {
        get
        {
            return Variant.Id;
        }
    }
}
