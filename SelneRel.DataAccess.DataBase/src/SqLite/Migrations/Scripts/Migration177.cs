
/*
 * Sets both parent-part values of a Children row to 1 when they sum to at most 1.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - set ParentLeadingPartValue and ParentSecondPartValue to 1 if their sum is at most 1
    /// </summary>
    [MigrationVersion(177)]
    internal class Migration177 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // For example, 0 and 1 sum to 1, so both become 1; 1 and 1 sum to 2 and stay. A
                // NULL in either column makes the sum NULL, so that row is skipped.
                command.CommandText = @"

                update Children set (ParentLeadingPartValue, ParentSecondPartValue) = (1,1) where (ParentLeadingPartValue + ParentSecondPartValue) <= 1 ;
                ";

                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
