/*
 * Adds a nullable Description column to OasiNonGainfulCalculators by rebuilding the table. One SQL
 * batch renames the table, creates the new layout under the old name, copies every row with
 * Description set to NULL, and drops the renamed table. The copy reads the split administration
 * cost rates and the partnership, name, gender and date-of-birth columns that Migration157
 * introduced. This step therefore only works on a table already in that shape. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 158 comes right after 157, whose columns this copy depends on.
    /// </summary>
    [MigrationVersion(158)]
    class Migration158 : IDbMigration
    {
        /// <summary>
        /// Rename, create, copy and drop must run in this order. The old rows exist only in the
        /// renamed table until the copy finishes, so the drop must stay last.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command after the batch, including when a statement
            // fails.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Dropping OasiNonGainfulCalculators right after the rename normally finds
                // nothing, because the rename has already freed that name, and IF EXISTS keeps the
                // drop from failing. In the new table, Description sits second and the name and
                // gender columns now come before the date-of-birth columns. The INSERT lists
                // columns by name on both sides, so each value still lands in its matching column
                // whatever the physical order. Every existing row gets NULL as its Description.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- OasiNonGainful: Add description to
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
                    FamilyId
                )
                SELECT
					Id,
					NULL,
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
                    FamilyId
                FROM OasiNonGainfulCalculatorsOld;

                -- Remove old table
                DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;   
                ";
                // Runs all statements of the batch as a single non-query and ignores the
                // affected-row count.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The rebuild cannot be reversed here.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
