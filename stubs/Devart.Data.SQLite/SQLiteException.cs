// Stands in for Devart.Data.SQLite.SQLiteException of Devart dotConnect for SQLite (not served):
// the error the stand-in's commands throw, carrying System.Data.SQLite's error as inner exception.
using System.Data.Common;

namespace Devart.Data.SQLite
{
    public class SQLiteException : DbException
    {
        internal SQLiteException(System.Data.SQLite.SQLiteException inner)
            : base(inner.Message, inner)
        {
        }

        public override int ErrorCode => ((System.Data.SQLite.SQLiteException)InnerException).ErrorCode;
    }
}
