namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects
{
    /// <summary>
    /// A calculation result that belongs to one business object; Id is the id of that object, so
    /// reports can pair each result with its variant.
    /// </summary>
    public interface IBusinessResultObject
    {
        int Id { get; }
    }
}
