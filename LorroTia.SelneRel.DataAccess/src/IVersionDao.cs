using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Store of the versions the database has been migrated to.
    /// </summary>
    public interface IVersionDao
    {
        /// <summary>
        /// Returns the newest version the database is stamped with.
        /// </summary>
        Version GetCurrentItem();
    }
}
