namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// How an element of a repository changed; see <see cref="RepositoryChangedEventArgs{T}"/>.
    /// </summary>
    public enum RepositoryChangedType
    {
        Added,
        Removed
    }
}
