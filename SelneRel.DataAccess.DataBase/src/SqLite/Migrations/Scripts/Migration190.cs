/*
 * Moves OasiCalculationMethodType from ProvisionVariants down to each Provision row, makes it a
 * required column there and removes it from the variants table. Up runs two scripts, one after the
 * other, on the same command. The first rebuilds Provision with the column nullable and fills it
 * from the owning variant. The second rebuilds Provision again with the column NOT NULL, then
 * rebuilds ProvisionVariants without the column. The order is fixed: the values must be read from
 * ProvisionVariants before its rebuild removes the column, and the NOT NULL table can only be
 * filled once each row has a value. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{

    /// <summary>
    /// Tags this class as migration version 190; its Up reads OasiCalculationMethodType from the
    /// ProvisionVariants table as it stands before this migration runs.
    /// </summary>
    [MigrationVersion(190)]
    class Migration190 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            // One command object serves both scripts: its CommandText is replaced after the first
            // ExecuteNonQuery, and the using block disposes it once both have run.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // First pass: Provision is recreated under its own name with
                // OasiCalculationMethodType added as nullable, because at insert time no value
                // exists yet. The INSERT leaves that column out, so each copied row starts with
                // NULL there. Id and ProvisionVariantId are copied unchanged, so rows that
                // reference a provision and the link to its variant still line up.
                command.CommandText = @"

                 --------------------------------------------------------------------------------------------------------
                    -- 1. Provision new colum OasiCalculationMethodType NULL
                    -- 2. Update Provision (OasiCalculationMethodType) wird von der Variante übernommen
                    -- 3. Provision column OasiCalculationMethodType NOT NULL
                    -- 4. ProvisionVariants remove column OasiCalculationMethodType
                 --------------------------------------------------------------------------------------------------------

                 -- Rename current table
                ALTER TABLE Provision RENAME TO ProvisionOld;

                CREATE TABLE Provision ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    IsLeading boolean NOT NULL,
                    GrossIncomeTotal decimal(18,2) NULL,
                    EmploymentTypeValue INTEGER NULL,
                    OasiIncomeBeforeMarriage decimal(18,2) NULL,
                    OasiIncomeDuringMarriage decimal(18,2) NULL,
                    OasiIncomeUntilRetirement decimal(18,2) NULL,
                    LobExistingCapitalTotal decimal(18,2) NULL,
                    LobRetirementCapitalTotal decimal(18,2) NULL,
                    LobSurvivorsPensionIllnessTotal decimal(18,2) NULL,
                    LobDisabilityPensionIllnessTotal decimal(18,2) NULL,
                    ThirdPillarAnnualPremiumTotal decimal(18,2) NULL,
                    ThirdPillarExistingCapitalTotal decimal(18,2) NULL,
                    ThirdPillarRetirementCapitalTotal decimal(18,2) NULL,
                    ThirdPillarDisabilityPensionTotal decimal(18,2) NULL,
                    ThirdPillarDeathCapitalTotal decimal(18,2) NULL,
                    AssetsTotal decimal(18,2) NULL,
                    AssetsIncomeTotal decimal(18,2) NULL,
                    OasiCalculationMethodType INTEGER NULL,
                    ProvisionVariantId INTEGER NOT NULL,
                    FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                 -- Migrate data
                INSERT INTO Provision (
                    Id,
                    IsLeading,
                    GrossIncomeTotal,
                    EmploymentTypeValue,
                    OasiIncomeBeforeMarriage,
                    OasiIncomeDuringMarriage,
                    OasiIncomeUntilRetirement,
                    LobExistingCapitalTotal,
                    LobRetirementCapitalTotal,
                    LobSurvivorsPensionIllnessTotal,
                    LobDisabilityPensionIllnessTotal,
                    ThirdPillarAnnualPremiumTotal,
                    ThirdPillarExistingCapitalTotal,
                    ThirdPillarRetirementCapitalTotal,
                    ThirdPillarDisabilityPensionTotal,
                    ThirdPillarDeathCapitalTotal,
                    AssetsTotal,
                    AssetsIncomeTotal,
                    ProvisionVariantId
                    )
                SELECT
                    Id,
                    IsLeading,
                    GrossIncomeTotal,
                    EmploymentTypeValue,
                    OasiIncomeBeforeMarriage,
                    OasiIncomeDuringMarriage,
                    OasiIncomeUntilRetirement,
                    LobExistingCapitalTotal,
                    LobRetirementCapitalTotal,
                    LobSurvivorsPensionIllnessTotal,
                    LobDisabilityPensionIllnessTotal,
                    ThirdPillarAnnualPremiumTotal,
                    ThirdPillarExistingCapitalTotal,
                    ThirdPillarRetirementCapitalTotal,
                    ThirdPillarDisabilityPensionTotal,
                    ThirdPillarDeathCapitalTotal,
                    AssetsTotal,
                    AssetsIncomeTotal,
                    ProvisionVariantId
                FROM ProvisionOld;


                 --------------------------------------------------------------------------------------------------------
                    -- Die Berechnungsmethode wird von der Variante übernommen.
                 --------------------------------------------------------------------------------------------------------

                UPDATE Provision SET OasiCalculationMethodType=(select OasiCalculationMethodType from ProvisionVariants pv where pv.Id = Provision.ProvisionVariantId);
               
                 -- Drop old table with invalid structure
                DROP TABLE IF EXISTS ProvisionOld;
                ";
                // Once this call returns, Provision holds every old row plus the copied method
                // value, and ProvisionOld is gone. The correlated UPDATE in the script maps each
                // provision to its variant. A provision with ProvisionVariantId 7, where variant 7
                // has OasiCalculationMethodType 2, gets 2. If the variant holds NULL, or no
                // variant matches, the subquery yields NULL.
                command.ExecuteNonQuery();

                // Second pass: Provision is rebuilt again with the same columns, but
                // OasiCalculationMethodType is declared NOT NULL, and all columns, the method
                // value included, are copied straight over. SQLite cannot tighten a column to NOT
                // NULL in place, hence a second rename and copy. Any provision still holding NULL
                // from the first pass makes this INSERT fail with a constraint error. Statements
                // that ran before it stay applied unless a surrounding transaction is rolled back.
                command.CommandText = @"

                 --------------------------------------------------------------------------------------------------------
                    -- Die Spalte OasiCalculationMethodType wird auf NOT NULL gesetzt
                 --------------------------------------------------------------------------------------------------------


                 -- Rename current table
                ALTER TABLE Provision RENAME TO ProvisionOld;
                CREATE TABLE Provision ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    IsLeading boolean NOT NULL,
                    GrossIncomeTotal decimal(18,2) NULL,
                    EmploymentTypeValue INTEGER NULL,
                    OasiIncomeBeforeMarriage decimal(18,2) NULL,
                    OasiIncomeDuringMarriage decimal(18,2) NULL,
                    OasiIncomeUntilRetirement decimal(18,2) NULL,
                    LobExistingCapitalTotal decimal(18,2) NULL,
                    LobRetirementCapitalTotal decimal(18,2) NULL,
                    LobSurvivorsPensionIllnessTotal decimal(18,2) NULL,
                    LobDisabilityPensionIllnessTotal decimal(18,2) NULL,
                    ThirdPillarAnnualPremiumTotal decimal(18,2) NULL,
                    ThirdPillarExistingCapitalTotal decimal(18,2) NULL,
                    ThirdPillarRetirementCapitalTotal decimal(18,2) NULL,
                    ThirdPillarDisabilityPensionTotal decimal(18,2) NULL,
                    ThirdPillarDeathCapitalTotal decimal(18,2) NULL,
                    AssetsTotal decimal(18,2) NULL,
                    AssetsIncomeTotal decimal(18,2) NULL,
                    OasiCalculationMethodType INTEGER NOT NULL,
                    ProvisionVariantId INTEGER NOT NULL,
                    FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                 -- Migrate data
                INSERT INTO Provision (
                    Id,
                    IsLeading,
                    GrossIncomeTotal,
                    EmploymentTypeValue,
                    OasiIncomeBeforeMarriage,
                    OasiIncomeDuringMarriage,
                    OasiIncomeUntilRetirement,
                    LobExistingCapitalTotal,
                    LobRetirementCapitalTotal,
                    LobSurvivorsPensionIllnessTotal,
                    LobDisabilityPensionIllnessTotal,
                    ThirdPillarAnnualPremiumTotal,
                    ThirdPillarExistingCapitalTotal,
                    ThirdPillarRetirementCapitalTotal,
                    ThirdPillarDisabilityPensionTotal,
                    ThirdPillarDeathCapitalTotal,
                    AssetsTotal,
                    AssetsIncomeTotal,
                    OasiCalculationMethodType,
                    ProvisionVariantId
                    )
                SELECT
                    Id,
                    IsLeading,
                    GrossIncomeTotal,
                    EmploymentTypeValue,
                    OasiIncomeBeforeMarriage,
                    OasiIncomeDuringMarriage,
                    OasiIncomeUntilRetirement,
                    LobExistingCapitalTotal,
                    LobRetirementCapitalTotal,
                    LobSurvivorsPensionIllnessTotal,
                    LobDisabilityPensionIllnessTotal,
                    ThirdPillarAnnualPremiumTotal,
                    ThirdPillarExistingCapitalTotal,
                    ThirdPillarRetirementCapitalTotal,
                    ThirdPillarDisabilityPensionTotal,
                    ThirdPillarDeathCapitalTotal,
                    AssetsTotal,
                    AssetsIncomeTotal,
                    OasiCalculationMethodType,
                    ProvisionVariantId
                FROM ProvisionOld;

                 -- Drop old table with invalid structure
                DROP TABLE IF EXISTS ProvisionOld;

                 --------------------------------------------------------------------------------------------------------
                    -- Die Spalte OasiCalculationMethodType wird von der Variante gelöscht
                 --------------------------------------------------------------------------------------------------------

                 -- Rename current table
                ALTER TABLE ProvisionVariants RENAME TO ProvisionVariantsOld;
                CREATE TABLE ProvisionVariants ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    IsLightVersion boolean NOT NULL,
                    Description text NULL,
                    DateOfAnalysis datetime NOT NULL,
                    DossierId INTEGER NOT NULL,
                    FamilyId INTEGER NULL,
                    IncomeAssetVariantId INTEGER NULL,
                    FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE,
                    FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE NO ACTION
                    );

                 -- Migrate data
                INSERT INTO ProvisionVariants (
                    Id,
                    IsLightVersion,
                    Description,
                    DateOfAnalysis,
                    DossierId,
                    FamilyId,
                    IncomeAssetVariantId
                    )
                SELECT
                    Id,
                    IsLightVersion,
                    Description,
                    DateOfAnalysis,
                    DossierId,
                    FamilyId,
                    IncomeAssetVariantId
                FROM ProvisionVariantsOld;

                 -- Drop old table with invalid structure
                DROP TABLE IF EXISTS ProvisionVariantsOld;
                ";
                // The last part of this script rebuilds ProvisionVariants with its remaining
                // columns and without OasiCalculationMethodType. It copies Ids unchanged, so
                // Provision.ProvisionVariantId values still point at the same variants. It has to
                // come after both Provision passes, because the first pass reads the column this
                // part removes.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Moving the column back to ProvisionVariants is not implemented: Down always throws
            // NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
