/*
 * Extends a link with an inactive state: a non-empty InactiveDescription marks the law as
 * inactive, which appends that text in parentheses to the shown description and switches the
 * tooltip to the inactive resource text.
 */
using SelneRel.Modules.KnowledgeCenter.Properties;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    public class LawLinkVm : LinkVm
    {
        public string InactiveDescription { get; set; }

        public string LawLinkDescription
        {
            get
            {
                if (!IsActive)
                {
                    // For example, description "Act" with inactive text "repealed" yields "Act
                    // (repealed)".
                    return base.Description + " (" + InactiveDescription + ")";
                }
                return base.Description;
            }
        }

        public bool IsActive => string.IsNullOrEmpty(InactiveDescription);

        public string ToolTipText
        {
            get
            {
                if (!string.IsNullOrEmpty(InactiveDescription))
                {
                    return Resources.LawLinkToolTipInactive;
                }
                return Resources.LawLinkToolTipActive;
            }
        }
    }
}
