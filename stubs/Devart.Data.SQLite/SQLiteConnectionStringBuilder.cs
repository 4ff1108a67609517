// Stands in for Devart.Data.SQLite.SQLiteConnectionStringBuilder of Devart dotConnect for SQLite
// (not served). It writes the keys System.Data.SQLite reads: a "file:" URI data source (the
// shared in-memory database) goes to FullUri, foreign key enforcement to "Foreign Keys".
using System;
using System.Data.Common;

namespace Devart.Data.SQLite
{
    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource
        {
            get => TryGetValue("FullUri", out var uri) ? (string)uri : TryGetValue("Data Source", out var path) ? (string)path : null;
            set => this[value.StartsWith("file:", StringComparison.Ordinal) ? "FullUri" : "Data Source"] = value;
        }

        public bool FailIfMissing
        {
            get => TryGetValue("FailIfMissing", out var value) && Convert.ToBoolean(value);
            set => this["FailIfMissing"] = value;
        }

        public SQLiteForeignKeyConstraints ForeignKeyConstraints
        {
            get => TryGetValue("Foreign Keys", out var value) && Convert.ToBoolean(value) ? SQLiteForeignKeyConstraints.On : SQLiteForeignKeyConstraints.Off;
            set => this["Foreign Keys"] = value == SQLiteForeignKeyConstraints.On;
        }
    }
}
