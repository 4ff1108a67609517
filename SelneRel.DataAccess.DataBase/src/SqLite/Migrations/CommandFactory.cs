using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations
{
  /// <summary>
  /// Create and execute commands
  /// </summary>
  public class CommandFactory : ICommandFactory
  {
    /// <summary>
    /// Every command created here shares this connection and transaction, so all steps of one
    /// migration run commit or roll back together.
    /// </summary>
    private readonly DbConnection dbConnection;
    private readonly DbTransaction dbTransaction;

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandFactory"/> class.
    /// </summary>
    /// <param name="dbC">The db connection.</param>
    /// <param name="dbT">The db transaction.</param>
    /// <exception cref="System.ArgumentNullException">dbC</exception>
    public CommandFactory(DbConnection dbC, DbTransaction dbT = null)
    {
      if( dbC == null ) {
        throw new ArgumentNullException("dbC");
      }

      this.dbConnection = dbC;
      this.dbTransaction = dbT;
    }

    /// <summary>
    /// Creates and returns a new <see cref="DbCommand"/> object.
    /// </summary>
    /// <returns>A new <see cref="DbCommand"/> object with the specified connection and transaction.</returns>
    public DbCommand CreateCommand()
    {
      DbCommand command = dbConnection.CreateCommand();
      // dbT may be null; the command then carries no explicit transaction.
      command.Transaction = dbTransaction;
      return command;
    }
  }
}
