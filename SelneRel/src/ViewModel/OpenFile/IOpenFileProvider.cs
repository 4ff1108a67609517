namespace LorroTia.SelneRel.ViewModel.OpenFile
{
    using System.Windows.Media;

    /// <summary>
    /// An entry of the open page of the backstage: either it shows a view or it runs an action.
    /// </summary>
    public interface IOpenFileProvider
    {
        /// <summary>
        /// The position of the entry; lower comes first.
        /// </summary>
        int Sequence { get; }

        string Description { get; }

        ImageSource Image { get; }

        /// <summary>
        /// The view shown when the entry is picked, or null.
        /// </summary>
        object View { get; }

        void Execute();
    }
}
