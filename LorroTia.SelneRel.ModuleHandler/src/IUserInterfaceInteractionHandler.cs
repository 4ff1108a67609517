using DevExpress.Xpf.Ribbon;

namespace LorroTia.SelneRel.ModuleHandler
{
    /// <summary>
    /// The main window's ribbon as the modules see it.
    /// </summary>
    public interface IUserInterfaceInteractionHandler
    {
        /// <summary>
        /// The page registered under sharedKey (created with the caption if missing), or a new page
        /// when no key is given.
        /// </summary>
        RibbonPage GetRibbonPage(string caption, string sharedKey = null);

        void ActivateRibbonPageTab(string key);
    }
}
