/*
 * Rebuilds OasiSimplified with the column set given in its new CREATE TABLE, using the same
 * rename, create, copy and drop sequence. Rows keep their Id and every listed value. Old columns
 * left out of the copy disappear when OasiSimplifiedOld is dropped.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(154)]
    internal class Migration154 : IDbMigration
    {
        /// <summary>
        /// Expects a table named OasiSimplified to exist. After the rename, the CREATE TABLE takes
        /// the freed name; it would fail if another table already held it.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // MissingYearsBefore1979 and MissingYearsAfter1979 are NOT NULL in the new table,
                // so a NULL in either column of an old row makes the INSERT fail. With foreign key
                // enforcement on, deleting a FirstPillarDetails row removes its OasiSimplified
                // rows through the cascading foreign key.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Remove column OasiSimplified.OasiCalculationMethodType
                    --        (missing in script 151)
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE OasiSimplified  RENAME TO OasiSimplifiedOld;

                    -- Create new table with correct structure
                    CREATE TABLE OasiSimplified ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      OasiIncomeBeforeMarriage decimal(18,2) NULL,
                      OasiIncomeDuringMarriage decimal(18,2) NULL,
                      OasiIncomeUntilRetirement decimal(18,2) NULL,
                      CorrectionEducationalCredits decimal(18,2) NULL,
                      AdmissionYearEffective INTEGER NULL,
                      MissingYearsBefore1979 INTEGER NOT NULL,
                      MissingYearsAfter1979 INTEGER NOT NULL,
                      FirstPillarId INTEGER NOT NULL,
                      FOREIGN KEY (FirstPillarId) REFERENCES FirstPillarDetails (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO OasiSimplified 
                    (
                      Id,
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      CorrectionEducationalCredits,
                      AdmissionYearEffective,
                      MissingYearsBefore1979,
                      MissingYearsAfter1979,
                      FirstPillarId
                    )
                    SELECT
                      Id,
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      CorrectionEducationalCredits,
                      AdmissionYearEffective,
                      MissingYearsBefore1979,
                      MissingYearsAfter1979,
                      FirstPillarId
                    FROM OasiSimplifiedOld;

                    DROP TABLE IF EXISTS OasiSimplifiedOld;
                    ";
                cmd.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Throws NotSupportedException on every call; this migration has no reverse step.
            throw new System.NotSupportedException();
        }
    }
}
