/*
 * Rebuilds OasiNonGainfulCalculators so that it ends with two nullable boolean columns,
 * IsAllowanceRetirementDesiredLeading and IsAllowanceRetirementDesiredSecond. Up runs one script
 * that renames the table to OasiNonGainfulCalculatorsOld, creates the new table under the original
 * name, copies every row with its Id, and drops the Old table. Down refuses to run.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The rename must come before CREATE TABLE, since the original name has to be free, and the
    /// DROP of the Old table must follow the copy that reads from it.
    /// </summary>
    [MigrationVersion(184)]
    internal class Migration184 : IDbMigration
    {
        /// <summary>
        /// Existing rows receive NULL in both new columns, so a migrated calculator reads as
        /// neither true nor false until these values are set.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The foreign keys are recreated. Deleting a Dossiers row removes its calculators
            // through CASCADE. FamilyId uses NO ACTION, so with enforcement on, a Families row
            // still referenced here cannot be deleted; FamilyId itself may be NULL.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

				------------------------------------------------------------------------------------------------------------
				 -- add fields to OasiNonGainfulCalculators:
					-- IsAllowanceRetirementDesiredLeading
					-- IsAllowanceRetirementDesiredSecond
				------------------------------------------------------------------------------------------------------------
				-- Rename current table
				ALTER TABLE OasiNonGainfulCalculators  RENAME TO OasiNonGainfulCalculatorsOld;

				-- Create table
				DROP TABLE IF EXISTS OasiNonGainfulCalculators;
				CREATE TABLE OasiNonGainfulCalculators(
					Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
					Description text NULL,
					Year INTEGER NOT NULL,
					IsFullyEmployedLeading boolean NOT NULL,
					IsFullyEmployedSecond boolean NOT NULL,
					HasDomicileOutsideChLeading boolean NOT NULL,
					HasDomicileOutsideChSecond boolean NOT NULL,
					GrossIncomeLeading decimal(18, 2) NOT NULL,
					GrossIncomeSecond decimal(18, 2) NOT NULL,
					ArrivalChLeading datetime NULL,
					ArrivalChSecond datetime NULL,
					DepartureChLeading datetime NULL,
					DepartureChSecond datetime NULL,
					DeceaseDateLeading datetime NULL,
					DeceaseDateSecond datetime NULL,
					AdministrationCostRateLeading decimal(18, 2) NULL,
					AdministrationCostRateSecond decimal(18, 2) NULL,
					Partnership INTEGER NULL,
					NameLeading text NULL,
					NameSecond text NULL,
					GenderLeading INTEGER NULL,
					GenderSecond INTEGER NULL,
					DateOfBirthLeading datetime NULL,
					DateOfBirthSecond datetime NULL,
					DossierId INTEGER NOT NULL,
					FamilyId INTEGER NULL,
					IsAllowanceRetirementDesiredLeading boolean NULL,
					IsAllowanceRetirementDesiredSecond boolean NULL,
					FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE,
					FOREIGN KEY(FamilyId) REFERENCES Families(Id) ON DELETE NO ACTION
					);

				 -- Migrate data
				INSERT INTO OasiNonGainfulCalculators 
				(
					Id,
					Description,
					Year,
					IsFullyEmployedLeading,
					IsFullyEmployedSecond,
					HasDomicileOutsideChLeading,
					HasDomicileOutsideChSecond,
					GrossIncomeLeading,
					GrossIncomeSecond,
					ArrivalChLeading,
					ArrivalChSecond,
					DepartureChLeading,
					DepartureChSecond,
					DeceaseDateLeading,
					DeceaseDateSecond,
					AdministrationCostRateLeading,
					AdministrationCostRateSecond,
					Partnership,
					NameLeading,
					NameSecond,
					GenderLeading,
					GenderSecond,
					DateOfBirthLeading,
					DateOfBirthSecond,
					DossierId,
					FamilyId,
					IsAllowanceRetirementDesiredLeading,
					IsAllowanceRetirementDesiredSecond
				)
				SELECT
					Id,
					Description,
					Year,
					IsFullyEmployedLeading,
					IsFullyEmployedSecond,
					HasDomicileOutsideChLeading,
					HasDomicileOutsideChSecond,
					GrossIncomeLeading,
					GrossIncomeSecond,
					ArrivalChLeading,
					ArrivalChSecond,
					DepartureChLeading,
					DepartureChSecond,
					DeceaseDateLeading,
					DeceaseDateSecond,
					AdministrationCostRateLeading,
					AdministrationCostRateSecond,
					Partnership,
					NameLeading,
					NameSecond,
					GenderLeading,
					GenderSecond,
					DateOfBirthLeading,
					DateOfBirthSecond,
					DossierId,
					FamilyId,
					NULL,
					NULL
				FROM OasiNonGainfulCalculatorsOld;

				-- Remove old table
				DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;   
				";

                // The SELECT list ends with two NULL literals that line up by position with the
                // two new columns at the end of the INSERT list, so any reordering of one list
                // must be mirrored in the other.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
