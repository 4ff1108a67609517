/*
 * Rebuilds the OasiNonGainfulCalculators table so that each of the two persons gets their own
 * administration cost rate. It also adds nullable columns for partnership and for the date of
 * birth, name and gender of both persons. Up runs one SQL batch in four steps: it renames the
 * table, creates the new layout under the old name, copies every row across and drops the renamed
 * table. Down always throws, so this step cannot be undone through this class.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 157 identifies this step. The copy in Migration158 reads
    /// AdministrationCostRateLeading, AdministrationCostRateSecond and the new person columns
    /// created here.
    /// </summary>
    [MigrationVersion(157)]
    class Migration157 : IDbMigration
    {
        /// <summary>
        /// The statements must run in this order. The rename frees the name for the new table, the
        /// copy needs both tables at once, and the drop comes last so that no row is discarded
        /// before it has been copied.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command once the batch has run, and also when it
            // throws.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The old single AdministrationCostRate is copied into both the Leading and the
                // Second rate, so a row with a rate of 0.5 ends with 0.5 in each. The seven new
                // columns start as NULL, which their definitions allow. Id is copied explicitly,
                // so existing rows keep their keys, and DossierId and FamilyId keep their
                // references. The INSERT names its columns, so the new table's column order does
                // not have to match the old one.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- OasiNonGainful: Add column Partnership
                ----- OasiNonGainful: Add column administration cost leading
                ----- OasiNonGainful: Add column administration cost second
                ----- OasiNonGainful: Add column DateOfBirthLeading
                ----- OasiNonGainful: Add column DateOfBirthSecond
                ----- OasiNonGainful: Add column NameLeading
                ----- OasiNonGainful: Add column NameSecond
                ----- OasiNonGainful: Add column GenderLeading
                ----- OasiNonGainful: Add column GenderSecond
                ------------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE OasiNonGainfulCalculators  RENAME TO OasiNonGainfulCalculatorsOld;

				-- Create table
                CREATE TABLE OasiNonGainfulCalculators(
		            Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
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
                    DateOfBirthLeading datetime NULL,
                    DateOfBirthSecond datetime NULL,
					NameLeading text NULL,
					NameSecond text NULL,
					GenderLeading INTEGER NULL,
					GenderSecond INTEGER NULL,
		            DossierId INTEGER NOT NULL,
		            FamilyId INTEGER NULL,
		            FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE,
		            FOREIGN KEY(FamilyId) REFERENCES Families(Id) ON DELETE NO ACTION
		            );

                 -- Migrate data
                INSERT INTO OasiNonGainfulCalculators 
                (
					Id,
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
                    DateOfBirthLeading,
                    DateOfBirthSecond,
					NameLeading,
					NameSecond,
					GenderLeading,
					GenderSecond,
                    DossierId,
                    FamilyId
                )
                SELECT
					Id,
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
                    AdministrationCostRate,	-- AdministrationCostRateLeading
                    AdministrationCostRate,	-- AdministrationCostRateSecond
                    NULL,
                    NULL,
                    NULL,
					NULL,
					NULL,
					NULL,
					NULL,
                    DossierId,
                    FamilyId
                FROM OasiNonGainfulCalculatorsOld;

                -- Remove old table
                DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;   
                ";
                // Sends the whole batch as one non-query, and the returned row count is ignored.
                // An error in any statement surfaces here as an exception.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reverting is not supported, so a database migrated to version 157 can only move forward.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws, whatever factory is passed in.
            throw new System.NotSupportedException();
        }
    }
}
