namespace LorroTia.SelneRel.ModuleHandler
{
    /// <summary>
    /// A page of the options window (and, where it has one, of the quick settings).
    /// </summary>
    public interface IOptionsPage
    {
        string MenuTitle { get; }

        string PageTitle { get; }

        string ImageSource { get; }

        string MaterialDesignIconKind { get; }

        void Save();

        object GetOptionsView();

        /// <summary>
        /// Null when the page has no quick settings view.
        /// </summary>
        object GetQuickOptionsView();
    }
}
