// Stands in for Devart.Data.SQLite.SQLiteProviderFactory of Devart dotConnect for SQLite (not
// served): the factory Entity Framework finds under the invariant name "Devart.Data.SQLite".
using System.Data.Common;

namespace Devart.Data.SQLite
{
    public class SQLiteProviderFactory : DbProviderFactory
    {
        public static readonly SQLiteProviderFactory Instance = new SQLiteProviderFactory();

        public override DbConnection CreateConnection() => new SQLiteConnection();
    }
}
