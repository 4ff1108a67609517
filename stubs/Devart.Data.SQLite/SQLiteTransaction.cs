// Stands in for Devart.Data.SQLite.SQLiteTransaction of Devart dotConnect for SQLite (not served):
// a wrapper of System.Data.SQLite's transaction that reports the wrapping connection.
using System.Data;
using System.Data.Common;

namespace Devart.Data.SQLite
{
    internal sealed class SQLiteTransaction : DbTransaction
    {
        private readonly SQLiteConnection connection;

        public SQLiteTransaction(SQLiteConnection connection, System.Data.SQLite.SQLiteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        internal System.Data.SQLite.SQLiteTransaction Inner { get; }

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        protected override DbConnection DbConnection => connection;

        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
