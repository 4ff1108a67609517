/*
 * Describes one table column: header text, bound row property name and optional position.
 */
namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    public class TaxCoefficientColumnVm
    {
        public string Header { get; set; }
        public string PropertyName { get; set; }
        public int? Index { get; set; }
    }
}
