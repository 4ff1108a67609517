// Stands in for Devart.Data.SQLite.SQLiteForeignKeyConstraints of Devart dotConnect for SQLite
// (not served): whether a connection enforces foreign keys.
namespace Devart.Data.SQLite
{
    public enum SQLiteForeignKeyConstraints
    {
        Off,
        On
    }
}
