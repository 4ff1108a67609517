// Stands in for Devart.Data.SQLite.SQLiteCommand of Devart dotConnect for SQLite (not served).
// It wraps System.Data.SQLite's command, whose connection must be that library's own, and turns
// its errors into the stand-in's SQLiteException.
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.SQLite
{
    internal sealed class SQLiteCommand : DbCommand
    {
        private SQLiteConnection connection;
        private SQLiteTransaction transaction;

        public SQLiteCommand(System.Data.SQLite.SQLiteCommand inner = null)
        {
            Inner = inner ?? new System.Data.SQLite.SQLiteCommand();
        }

        internal System.Data.SQLite.SQLiteCommand Inner { get; }

        public override string CommandText { get => Inner.CommandText; set => Inner.CommandText = value; }
        public override int CommandTimeout { get => Inner.CommandTimeout; set => Inner.CommandTimeout = value; }
        public override CommandType CommandType { get => Inner.CommandType; set => Inner.CommandType = value; }
        public override UpdateRowSource UpdatedRowSource { get => Inner.UpdatedRowSource; set => Inner.UpdatedRowSource = value; }
        public override bool DesignTimeVisible { get => Inner.DesignTimeVisible; set => Inner.DesignTimeVisible = value; }
        protected override DbParameterCollection DbParameterCollection => Inner.Parameters;

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                connection = (SQLiteConnection)value;
                Inner.Connection = connection?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set
            {
                transaction = (SQLiteTransaction)value;
                Inner.Transaction = transaction?.Inner;
            }
        }

        public override void Cancel() => Inner.Cancel();
        public override void Prepare() => Inner.Prepare();
        protected override DbParameter CreateDbParameter() => Inner.CreateParameter();
        public override int ExecuteNonQuery() => Run(Inner.ExecuteNonQuery);
        public override object ExecuteScalar() => Run(Inner.ExecuteScalar);
        /// <summary>
        /// Only errors raised while executing are wrapped. A reader's later Read still throws
        /// System.Data.SQLite's exception, unlike dotConnect's reader.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(() => Inner.ExecuteReader(behavior));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private static T Run<T>(Func<T> execute)
        {
            try
            {
                return execute();
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                throw new SQLiteException(ex);
            }
        }
    }
}
