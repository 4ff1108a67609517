/*
 * Folds PartnershipType value 1 into 0 in the four tables that store it, using one UPDATE per
 * table in a single script. Afterwards those columns no longer hold 1, and rows that held 0 or 1
 * can no longer be told apart.
 */
using LorroTia.EvriVia.Logging;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(109)]
    class Migration109 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand c = commandFactory.CreateCommand())
            {
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Update Enum Values for PartnershipType
                    --------------------------------------------------------------------------------------------------------

                    update Families set PartnershipValue = 0 where PartnershipValue = 1;
                    update IncomeVariants set PartnershipTypeValue = 0 where PartnershipTypeValue = 1;
                    update ProvidencecapitalVariants set Partnership = 0 where Partnership = 1;
                    update RealestateSaleVariants set Partnership = 0 where Partnership = 1;
                    ";

                // The scalar result is discarded. Running the script again changes nothing
                // further.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Always throws; the merge cannot be undone.
            throw new System.NotSupportedException();
        }
    }
}
