using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations
{
    /// <summary>
    /// Creates commands bound to the connection and transaction of one migration run.
    /// </summary>
    public interface ICommandFactory
    {
        DbCommand CreateCommand();
    }
}
