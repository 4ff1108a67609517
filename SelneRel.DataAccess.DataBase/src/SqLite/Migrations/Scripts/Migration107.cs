/*
 * Rebuilds ProvidencecapitalTaxPayers without the two date-of-birth columns. It renames the table
 * aside, creates the new definition under the old name, copies the remaining columns row by row
 * and drops the renamed table. The script runs as one command, and Down refuses to run, so this
 * class cannot recover the removed dates.
 */
using System.Data.Common;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(107)]
    class Migration107 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // Id and ProvidencecapitalVariantId are copied unchanged, so keys and links to
                // variants stay the same. The new table can reuse the original name only because
                // the rename runs first. An old row with NULL AssignedPersons or
                // ProvidencecapitalVariantId would make the INSERT fail.
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Remove DateOfBirthLeading and DateOfBirthSecond from ProvidencecapitalTaxPayers
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvidencecapitalTaxPayers RENAME TO ProvidencecapitalTaxPayersOld;

                    -- Create new table with correct structure
                    CREATE TABLE ProvidencecapitalTaxPayers ( 
                       Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                       Description text NULL,
                       AssignedPersons INTEGER NOT NULL,
                       DenominationLeadingValue INTEGER NULL,
                       DenominationSecondValue INTEGER NULL,
                       GenderLeadingValue INTEGER NULL,
                       GenderSecondValue INTEGER NULL,
                       ProvidencecapitalVariantId INTEGER NOT NULL,
                       FOREIGN KEY (ProvidencecapitalVariantId) REFERENCES ProvidencecapitalVariants (Id) ON DELETE CASCADE
                    );                         

                    -- Migrate data
                    INSERT INTO ProvidencecapitalTaxPayers ( 
                       Id,
                       Description,
                       AssignedPersons,
                       DenominationLeadingValue,
                       DenominationSecondValue,
                       GenderLeadingValue,
                       GenderSecondValue,
                       ProvidencecapitalVariantId
                    )
                    SELECT 
                       Id,
                       Description,
                       AssignedPersons,
                       DenominationLeadingValue,
                       DenominationSecondValue,
                       GenderLeadingValue,
                       GenderSecondValue,
                       ProvidencecapitalVariantId
                    FROM ProvidencecapitalTaxPayersOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProvidencecapitalTaxPayersOld;";

                // Its return value is ignored; only the side effect of running the script matters.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Always throws, so this step is one-way.
            throw new System.NotSupportedException();
        }
    }
}
