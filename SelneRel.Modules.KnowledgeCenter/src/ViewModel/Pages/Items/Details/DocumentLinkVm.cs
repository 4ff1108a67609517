/*
 * Adds an optional tax year to a link that stands for a document.
 */
namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    public class DocumentLinkVm : LinkVm
    {
        public int? TaxYear { get; set; }
    }
}
