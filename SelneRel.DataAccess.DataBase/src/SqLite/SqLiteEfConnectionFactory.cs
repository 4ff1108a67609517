/*
 * Gives Entity Framework and other callers connections to one shared in-memory SQLite database. A
 * single connection stays open for the life of the singleton, so the database and its contents are
 * not discarded between uses.
 */
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Threading;

using Devart.Data.SQLite;

namespace SelneRel.DataAccess.DataBase.SqLite
{
  public class SqLiteEfConnectionFactory : IDbConnectionFactory
  {
    /// <summary>
    /// ExecutionAndPublication makes concurrent first accesses build exactly one factory, so only
    /// one keep-alive connection is opened.
    /// </summary>
    private static readonly Lazy<SqLiteEfConnectionFactory> ConnectionFactoryInstance = new Lazy<SqLiteEfConnectionFactory>(() => new SqLiteEfConnectionFactory(), LazyThreadSafetyMode.ExecutionAndPublication);

    private readonly SQLiteConnection alwaysOpenConnection;
    private readonly SQLiteProviderFactory sqliteProviderFactory = new SQLiteProviderFactory();

    /// <summary>
    /// Initializes a new instance of the <see cref="SqLiteEfConnectionFactory" /> class.
    /// </summary>
    private SqLiteEfConnectionFactory()
    {
      alwaysOpenConnection = CreateConnection();
      // A shared-cache in-memory database is destroyed when its last connection closes, and this
      // connection is never closed.
      alwaysOpenConnection.Open();
    }

    /// <summary>
    /// Gets the singleton instance of <see cref="SqLiteEfConnectionFactory" />.
    /// </summary>
    public static SqLiteEfConnectionFactory Instance
    {
      get { return ConnectionFactoryInstance.Value; }
    }

    public DbConnection CreateConnection(string nameOrConnectionString)
    {
      // The argument is ignored; every caller gets the same in-memory database with foreign keys
      // enforced.
      return CreateConnection();
    }

    public SQLiteConnection CreateConnection(bool enforceForeignKeyConstraints = true)
    {
      // Every connection built here points at the same shared-cache memory database; passing false
      // only turns off foreign key checks for that connection.
      var connectionStringBuilder = new SQLiteConnectionStringBuilder
      {
        DataSource = @"file::memory:?cache=shared",
        FailIfMissing = false,
        ForeignKeyConstraints = enforceForeignKeyConstraints ? SQLiteForeignKeyConstraints.On : SQLiteForeignKeyConstraints.Off,
      };

      var connection = sqliteProviderFactory.CreateConnection();
      if (connection == null)
      {
        return null;
      }

      connection.ConnectionString = connectionStringBuilder.ConnectionString;

      return (SQLiteConnection)connection;
    }
  }
}
