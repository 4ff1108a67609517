// Stands in for Devart.Data.SQLite.SQLiteConnection of Devart dotConnect for SQLite (not served).
// It wraps System.Data.SQLite's sealed connection. Like the pooled original, a connection closed
// inside a System.Transactions transaction keeps its native connection for that transaction, so
// the short-lived contexts of one unit of work share it (a shared-cache in-memory database would
// lock a second writing connection out).
using System;
using System.Data;
using System.Data.Common;
using Transaction = System.Transactions.Transaction;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection : DbConnection
    {
        private ConnectionState state = ConnectionState.Closed;
        private Transaction heldFor;

        internal System.Data.SQLite.SQLiteConnection Inner { get; } = new System.Data.SQLite.SQLiteConnection();

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => state;
        protected override DbProviderFactory DbProviderFactory => SQLiteProviderFactory.Instance;

        public static void ClearAllPools(bool force) => System.Data.SQLite.SQLiteConnection.ClearAllPools();

        public override void Open()
        {
            if (Inner.State != ConnectionState.Open)
            {
                Inner.Open();
                Hold(Transaction.Current);
            }
            SetState(ConnectionState.Open);
        }

        public override void Close()
        {
            if (heldFor == null && Inner.State != ConnectionState.Closed)
            {
                Inner.Close();
            }
            SetState(ConnectionState.Closed);
        }

        public override void EnlistTransaction(Transaction transaction)
        {
            if (transaction != heldFor)
            {
                Inner.EnlistTransaction(transaction);
                Hold(transaction);
            }
        }

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new SQLiteTransaction(this, Inner.BeginTransaction(isolationLevel));

        protected override DbCommand CreateDbCommand() => new SQLiteCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        private void Hold(Transaction transaction)
        {
            if (transaction == null)
            {
                return;
            }
            heldFor = transaction;
            transaction.TransactionCompleted += (sender, e) =>
            {
                heldFor = null;
                if (state == ConnectionState.Closed)
                {
                    Inner.Close();
                }
            };
        }

        private void SetState(ConnectionState newState)
        {
            var old = state;
            state = newState;
            if (old != newState)
            {
                OnStateChange(new StateChangeEventArgs(old, newState));
            }
        }
    }
}
