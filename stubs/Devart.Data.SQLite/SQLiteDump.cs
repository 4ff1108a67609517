// Stands in for Devart.Data.SQLite.SQLiteDump of Devart dotConnect for SQLite (not served).
// Backup writes the schema (from sqlite_master), then every row, as SQL text; Restore runs that text.
// Foreign key checks are deferred to the end of the restoring transaction, so row order is free.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Common;

namespace Devart.Data.SQLite
{
    public class SQLiteDump : IDisposable
    {
        private readonly SQLiteConnection connection;

        public SQLiteDump(SQLiteConnection connection)
        {
            this.connection = connection;
        }

        public bool IncludeDrop { get; set; }
        public DumpMode Mode { get; set; }
        public SQLiteDumpObjects ObjectTypes { get; set; }
        public string DumpText { get; private set; }

        public void Backup()
        {
            var dump = new StringBuilder("PRAGMA defer_foreign_keys = ON;\n");
            var objects = Read("SELECT type, name, sql FROM sqlite_master WHERE sql NOT NULL AND name NOT LIKE 'sqlite_%' ORDER BY type <> 'table', rowid",
                r => new[] { r.GetString(0), r.GetString(1), r.GetString(2) });
            foreach (var o in objects)
            {
                if (IncludeDrop)
                {
                    dump.Append("DROP ").Append(o[0].ToUpperInvariant()).Append(" IF EXISTS ").Append(Quote(o[1])).Append(";\n");
                }
                dump.Append(o[2]).Append(";\n");
            }
            // rows come after every table exists, since an insert needs the tables its foreign keys name
            foreach (var o in objects.Where(o => o[0] == "table"))
            {
                var columns = Read("PRAGMA table_info(" + Quote(o[1]) + ")", r => "quote(" + Quote(r.GetString(1)) + ")");
                var insert = "SELECT 'INSERT INTO " + Quote(o[1]).Replace("'", "''") + " VALUES(' || " + string.Join(" || ',' || ", columns) + " || ');' FROM " + Quote(o[1]);
                Read(insert, r => dump.Append(r.GetString(0)).Append('\n'));
            }
            DumpText = dump.ToString();
        }

        public void Restore(TextReader reader)
        {
            var inner = connection.Inner;
            var ownTransaction = inner.AutoCommit ? inner.BeginTransaction() : null;
            using (var command = new System.Data.SQLite.SQLiteCommand(reader.ReadToEnd(), inner))
            {
                command.ExecuteNonQuery();
            }
            ownTransaction?.Commit();
        }

        public void Dispose()
        {
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private List<T> Read<T>(string sql, Func<DbDataReader, T> row)
        {
            using (var command = new System.Data.SQLite.SQLiteCommand(sql, connection.Inner))
            using (var reader = command.ExecuteReader())
            {
                var rows = new List<T>();
                while (reader.Read())
                {
                    rows.Add(row(reader));
                }
                return rows;
            }
        }
    }
}
