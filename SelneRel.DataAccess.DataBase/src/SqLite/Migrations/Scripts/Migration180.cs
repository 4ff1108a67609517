
/*
 * Renames the AssetMiscellaneous column IsDisabilityIncluded to
 * RetirementBenefitsAvailableInCaseOfDisability while keeping each row's value, by rebuilding the
 * table. Up renames the table to AssetMiscellaneousOld and creates it again with the new column
 * name. It then copies every row, reading the old column into the new one, and drops the old copy.
 * Down throws NotSupportedException.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - change new column IsDisabilityIncluded in AssetMiscellaneous to RetirementBenefitsAvailableInCaseOfDisability
    /// </summary>
    [MigrationVersion(180)]
    internal class Migration180 : IDbMigration
    {
        /// <summary>
        /// The script depends on IsDisabilityIncluded existing in the current table, as
        /// Migration179 creates it; if the column is absent, the SELECT fails with a no-such-column
        /// error. Migration179 drops its own AssetMiscellaneousOld, so the name is free again here.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // Values move by position, not by name: IsDisabilityIncluded in the SELECT lines
                // up with RetirementBenefitsAvailableInCaseOfDisability in the INSERT list, just
                // before AssetsDetailId. For example, a row whose IsDisabilityIncluded is 1 ends
                // with RetirementBenefitsAvailableInCaseOfDisability 1, and rows that Migration179
                // filled with 0 stay 0. Because the new column is NOT NULL, a NULL in the old
                // column would abort the INSERT. All other columns, the Ids and the cascading
                // foreign key to AssetsDetail are carried over unchanged.
                command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- add Column IsDisabilityIncluded in AssetMiscellaneous
                    --------------------------------------------------------------------------------------------------------
                    
               -- Rename current table
                     ALTER TABLE AssetMiscellaneous  RENAME TO AssetMiscellaneousOld;

               -- Create new table with correct structure
                    CREATE TABLE AssetMiscellaneous ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      DisablilityCapitalAccident decimal(18,2) NULL,
                      DisablilityPensionAccident decimal(18,2) NULL,
                      DisablilityPensionUntilDateAccident datetime NULL,
                      DisablilityCapitaIllness decimal(18,2) NULL,
                      DisablilityPensionIllness decimal(18,2) NULL,
                      DisablilityPensionUntilDateIllness datetime NULL,
                      DeathCapitalAccident decimal(18,2) NULL,
                      DeathPensionAccident decimal(18,2) NULL,
                      DeathPensionUntilDateAccident datetime NULL,
                      DeathCapitalIllness decimal(18,2) NULL,
                      DeathPensionIllness decimal(18,2) NULL,
                      DeathPensionUntilDateIllness datetime NULL,
                      RetirementCapital decimal(18,2) NULL,
                      RetirementPension decimal(18,2) NULL,
                      RetirementPensionUntilDate datetime NULL,
                      RetirementBenefitsAvailableInCaseOfDisability boolean NOT NULL,
                      AssetsDetailId INTEGER NOT NULL,
                      FOREIGN KEY (AssetsDetailId) REFERENCES AssetsDetail (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO AssetMiscellaneous ( 
                      Id,
                      Description,
                      DisablilityCapitalAccident,
                      DisablilityPensionAccident,
                      DisablilityPensionUntilDateAccident,
                      DisablilityCapitaIllness,
                      DisablilityPensionIllness,
                      DisablilityPensionUntilDateIllness,
                      DeathCapitalAccident,
                      DeathPensionAccident,
                      DeathPensionUntilDateAccident,
                      DeathCapitalIllness,
                      DeathPensionIllness,
                      DeathPensionUntilDateIllness,
                      RetirementCapital,
                      RetirementPension,
                      RetirementPensionUntilDate,
                      RetirementBenefitsAvailableInCaseOfDisability,
                      AssetsDetailId
                    )
                    SELECT 
                      Id,
                      Description,
                      DisablilityCapitalAccident,
                      DisablilityPensionAccident,
                      DisablilityPensionUntilDateAccident,
                      DisablilityCapitaIllness,
                      DisablilityPensionIllness,
                      DisablilityPensionUntilDateIllness,
                      DeathCapitalAccident,
                      DeathPensionAccident,
                      DeathPensionUntilDateAccident,
                      DeathCapitalIllness,
                      DeathPensionIllness,
                      DeathPensionUntilDateIllness,
                      RetirementCapital,
                      RetirementPension,
                      RetirementPensionUntilDate,
                      IsDisabilityIncluded,
                      AssetsDetailId
                    FROM AssetMiscellaneousOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS AssetMiscellaneousOld;
                   
                ";

                // One execution applies the rename, create, copy and drop in order; no transaction
                // is opened in this method.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No reverse rename is provided; a call fails at once and the new column name stays.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
