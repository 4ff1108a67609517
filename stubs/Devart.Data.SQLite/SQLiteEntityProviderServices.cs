// Stands in for Devart.Data.SQLite.Entity.SQLiteEntityProviderServices of Devart dotConnect for
// SQLite (not served). SQL generation and the provider manifest come from System.Data.SQLite.EF6;
// commands are wrapped for the stand-in's connection. Exists, create (also the script Entity
// Framework uses for its history table) and delete are written here, since System.Data.SQLite.EF6
// has none. Its static constructor registers the factory under "Devart.Data.SQLite" with Entity
// Framework, so no configuration file is needed.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Linq;

namespace Devart.Data.SQLite.Entity
{
    public class SQLiteEntityProviderServices : DbProviderServices
    {
        private const string InvariantName = "Devart.Data.SQLite";

        private static readonly DbProviderServices Inner =
            (DbProviderServices)((IServiceProvider)System.Data.SQLite.EF6.SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        static SQLiteEntityProviderServices()
        {
            DbConfiguration.Loaded += (sender, e) =>
            {
                e.AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(SQLiteProviderFactory.Instance, InvariantName), true);
                e.AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new ProviderName(), SQLiteProviderFactory.Instance), true);
            };
        }

        public static SQLiteEntityProviderServices Instance { get; } = new SQLiteEntityProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) =>
            new CommandDefinition(Inner.CreateCommandDefinition(providerManifest, commandTree));

        protected override string GetDbProviderManifestToken(DbConnection connection) =>
            Inner.GetProviderManifestToken(((SQLiteConnection)connection).Inner);

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Inner.GetProviderManifest(manifestToken);

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            Convert.ToInt64(Execute(connection, "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", true)) > 0;

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            Execute(connection, DbCreateDatabaseScript(null, storeItemCollection));

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var tables = (string)Execute(connection, "SELECT group_concat('DROP TABLE \"' || replace(name, '\"', '\"\"') || '\";', ' ') FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", true);
            var foreignKeys = Execute(connection, "PRAGMA foreign_keys", true);
            Execute(connection, "PRAGMA foreign_keys = 0; " + tables + " PRAGMA foreign_keys = " + foreignKeys + ";");
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var container = storeItemCollection.GetItems<EntityContainer>().Single();
            var constraints = container.BaseEntitySets.OfType<AssociationSet>()
                .Select(a => new { Set = a, Constraint = a.ElementType.Constraint }).ToList();
            var script = new List<string>();
            foreach (var set in container.BaseEntitySets.OfType<EntitySet>())
            {
                var keys = set.ElementType.KeyProperties;
                var lines = set.ElementType.Properties.Select(p =>
                    keys.Count == 1 && keys[0] == p && p.IsStoreGeneratedIdentity
                        ? Quote(p.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL"
                        : Quote(p.Name) + " " + p.TypeName + (p.TypeName == "decimal" && p.Precision.HasValue ? "(" + p.Precision + "," + (p.Scale ?? 0) + ")" : "") + (p.Nullable ? " NULL" : " NOT NULL")).ToList();
                if (!lines.Any(l => l.Contains("PRIMARY KEY")))
                {
                    lines.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => Quote(k.Name))) + ")");
                }
                foreach (var c in constraints.Where(c => c.Set.AssociationSetEnds[c.Constraint.ToRole.Name].EntitySet == set))
                {
                    lines.Add("FOREIGN KEY (" + string.Join(", ", c.Constraint.ToProperties.Select(p => Quote(p.Name))) + ") REFERENCES "
                        + Quote(c.Set.AssociationSetEnds[c.Constraint.FromRole.Name].EntitySet.Table ?? c.Set.AssociationSetEnds[c.Constraint.FromRole.Name].EntitySet.Name)
                        + " (" + string.Join(", ", c.Constraint.FromProperties.Select(p => Quote(p.Name))) + ")"
                        + (((AssociationEndMember)c.Constraint.FromRole).DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : ""));
                }
                script.Add("CREATE TABLE " + Quote(set.Table ?? set.Name) + " (\n  " + string.Join(",\n  ", lines) + "\n);");
            }
            return string.Join("\n", script);
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static object Execute(DbConnection connection, string sql, bool scalar = false)
        {
            var opened = connection.State != ConnectionState.Open;
            if (opened)
            {
                connection.Open();
            }
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (opened)
                {
                    connection.Close();
                }
            }
        }

        private sealed class ProviderName : IProviderInvariantName
        {
            public string Name => InvariantName;
        }

        private sealed class CommandDefinition : DbCommandDefinition
        {
            private readonly DbCommandDefinition inner;

            public CommandDefinition(DbCommandDefinition inner)
            {
                this.inner = inner;
            }

            public override DbCommand CreateCommand() => new SQLiteCommand((System.Data.SQLite.SQLiteCommand)inner.CreateCommand());
        }
    }
}
