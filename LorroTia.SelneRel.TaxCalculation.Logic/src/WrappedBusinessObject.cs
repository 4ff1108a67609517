/// <summary>
/// Wraps a business object and marks it for export as the child object "variant". Id is read from
/// the wrapped Variant, and assigning Id always throws GeneralLogicException, so the Id cannot be
/// changed through the wrapper.
/// </summary>
internal class WrappedBusinessObject<TVariant> : LorroTia.SelneRel.BusinessObjects.IBusinessObject where TVariant : LorroTia.SelneRel.BusinessObjects.IBusinessObject
{
    private TVariant variant;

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

    public int Id
    {
        get
        {
            return Variant.Id;
        }
        set
        {
            throw new LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions.GeneralLogicException();
        }
    }
}
