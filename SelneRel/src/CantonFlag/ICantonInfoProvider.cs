namespace LorroTia.SelneRel.CantonFlag
{
    using System.Windows.Media;

    using LorroTia.SelneRel.BusinessObjects;

    /// <summary>
    /// Something a canton flag offers for its canton (a link, a change log, a knowledge page).
    /// Modules register providers with <see cref="CantonInfoProviderController"/>.
    /// </summary>
    public interface ICantonInfoProvider
    {
        /// <summary>
        /// The position among the providers; lower comes first.
        /// </summary>
        int Squence { get; }

        ImageSource Image { get; }

        bool HasInfoForCanton(CantonType canton);

        string GetInfoTitle(CantonType canton);

        string GetInfoDescription(CantonType canton);

        void OpenLink(CantonType canton);
    }
}
