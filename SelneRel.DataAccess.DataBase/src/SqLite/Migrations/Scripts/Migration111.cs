/*
 * Moves every IncomeDomiciles StartDate to January 1 of its own year with a single UPDATE that has
 * no WHERE clause.
 */
using System.Data.Common;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(111)]
    class Migration111 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // The subquery reads the same row by Id. For example, '2019-06-15' yields year
                // '2019' and then date('2019-01-01'). A NULL or unparseable StartDate yields NULL.
                c.CommandText = @"
                    ---------------------------------------------------------------------------------------------------------
                    -- Update domicile set the StartDate to xxxx-01-01
                    --------------------------------------------------------------------------------------------------------
                    UPDATE IncomeDomiciles SET StartDate=(select date(cast(strftime('%Y', id1.StartDate) as varchar(4)) || '-01-01')  from IncomeDomiciles id1 where id1.Id = IncomeDomiciles.Id)";
                // The affected-row count is discarded.
                c.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
