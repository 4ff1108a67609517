using LorroTia.SelneRel.Logic;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// The page scope provision analysis base class.
    /// </summary>
    public abstract class KnowledgePageProvisionAnalysisBase : KnowledgePageHtmlVm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionAnalysisBase" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected KnowledgePageProvisionAnalysisBase(KnowledgeViewModel parent)
            : base(parent)
        {
        }
    }
}
