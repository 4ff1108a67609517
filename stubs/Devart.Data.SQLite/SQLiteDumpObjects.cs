// Stands in for Devart.Data.SQLite.SQLiteDumpObjects of Devart dotConnect for SQLite (not
// served): which kinds of objects a dump takes; the stand-in always takes all.
namespace Devart.Data.SQLite
{
    public enum SQLiteDumpObjects
    {
        All
    }
}
