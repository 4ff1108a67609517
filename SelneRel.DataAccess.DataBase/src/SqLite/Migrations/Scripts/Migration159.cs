/*
 * Rebuilds the ProvisionVariants and OasiSimplified tables to the column sets defined here. Each
 * table is renamed, recreated under its old name, filled with the listed columns and then stripped
 * of its renamed copy. The two rebuilds run one after the other in one batch and share no data.
 * Only the listed columns are carried over, so any other column the old tables held is discarded
 * along with the dropped table. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 159 follows 158, and this step touches different tables from that step.
    /// </summary>
    [MigrationVersion(159)]
    class Migration159 : IDbMigration
    {
        /// <summary>
        /// Each table's rename must come before its create and its copy before its drop; the second
        /// rebuild only starts after the first has dropped ProvisionVariantsOld.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command once the batch has run or thrown.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Each copy keeps the Id values. This matters because ProvisionGeneralSettings
                // refers to ProvisionVariants(Id), as Migration162 shows, so settings rows still
                // match their variant after the rebuild. Every column named in a SELECT must exist
                // in the old table, or that statement fails. An old row holding NULL in a column
                // now declared NOT NULL, such as OasiCalculationMethodType or
                // MissingYearsBefore1979, would also make its INSERT fail.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- Provision analysis: correct the data structure ProvisionVariants
                ----- Provision analysis: correct the data structure OasiSimplified
                ------------------------------------------------------------------------------------------------------------
                



                 -- Rename current table
                ALTER TABLE ProvisionVariants  RENAME TO ProvisionVariantsOld;

				-- Create table
				DROP TABLE IF EXISTS ProvisionVariants;
                CREATE TABLE ProvisionVariants(
		           Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                   IsLightVersion boolean NOT NULL,
                   Description text NULL,
                   DateOfAnalysis datetime NOT NULL,
                   DossierId INTEGER NOT NULL,
                   FamilyId INTEGER NULL,
                   OasiCalculationMethodType INTEGER NOT NULL,
                   IncomeAssetVariantId INTEGER NULL,
                   FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE,
                   FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE NO ACTION
		            );

                 -- Migrate data
                INSERT INTO ProvisionVariants 
                (
				   Id,
                   IsLightVersion,
                   Description,
                   DateOfAnalysis,
                   DossierId,
                   FamilyId,
                   OasiCalculationMethodType,
                   IncomeAssetVariantId
                )
                SELECT
				   Id,
                   IsLightVersion,
                   Description,
                   DateOfAnalysis,
                   DossierId,
                   FamilyId,
                   OasiCalculationMethodType,
                   IncomeAssetVariantId
                FROM ProvisionVariantsOld;

                -- Remove old table
                DROP TABLE IF EXISTS ProvisionVariantsOld;   


                -- Rename current table
                ALTER TABLE OasiSimplified  RENAME TO OasiSimplifiedOld;

				-- Create table
				DROP TABLE IF EXISTS OasiSimplified;
                CREATE TABLE OasiSimplified(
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

                -- Remove old table
                DROP TABLE IF EXISTS OasiSimplifiedOld;   
                ";
                // Runs both rebuilds as one non-query; the affected-row count is not used.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The structural changes cannot be reverted through this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
