// Stands in for Devart.Data.SQLite.Entity.Configuration.SQLiteEntityProviderConfig of Devart
// dotConnect for SQLite (not served). System.Data.SQLite's SQL and the stand-in's DDL never write a
// schema name, so IgnoreSchemaName only records the setting.
namespace Devart.Data.SQLite.Entity.Configuration
{
    public class SQLiteEntityProviderConfig
    {
        public static SQLiteEntityProviderConfig Instance { get; } = new SQLiteEntityProviderConfig();

        public SQLiteWorkaroundsConfig Workarounds { get; } = new SQLiteWorkaroundsConfig();
    }

    public class SQLiteWorkaroundsConfig
    {
        public bool IgnoreSchemaName { get; set; }
    }
}
