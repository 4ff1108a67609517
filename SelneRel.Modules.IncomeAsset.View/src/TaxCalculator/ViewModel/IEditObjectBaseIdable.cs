namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// An edit view model known by the id of the detail object it edits.
    /// </summary>
    public interface IEditObjectBaseIdable
    {
        int Id { get; set; }
    }
}
