/*
 * Migration step 104 moves every IncomeDomiciles EndDate to 31 December of the year it already
 * falls in.
 */
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  [MigrationVersion(104)]
  internal class Migration104 : IDbMigration
  {
    public void Up(ICommandFactory commandFactory)
    {
      // Adjust domicile to end at the end of its end date's year

      using (var cmd = commandFactory.CreateCommand()) {
        // The correlated subquery picks the same row by Id, strftime('%Y') takes its year, and
        // date() builds the new value. For example, 2019-06-30 becomes 2019-12-31, while a NULL or
        // unparseable EndDate becomes NULL.
        cmd.CommandText = @"
                    ---------------------------------------------------------------------------------------------------------
                    -- Update domicile set the EndDate to xxxx-12-31
                    --------------------------------------------------------------------------------------------------------
                    UPDATE IncomeDomiciles SET EndDate=(select date(cast(strftime('%Y', id1.EndDate) as varchar(4)) || '-12-31')  from IncomeDomiciles id1 where id1.Id = IncomeDomiciles.Id)";
        cmd.ExecuteNonQuery();
      }
    }

    public void Down(ICommandFactory commandFactory)
    {
      // not required
    }
  }
}
