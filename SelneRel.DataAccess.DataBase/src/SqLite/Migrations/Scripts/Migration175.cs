
/*
 * Rebuilds the LobPlanDefinition and LobPlan tables so that each gains a NOT NULL boolean column
 * NoLimitSurvivorsPension, set to 0 for every row that already exists. Up sends one SQL script
 * through a command obtained from the supplied factory. For each table, the script renames the
 * live table to a name ending in Old, creates the table again with the extended column list,
 * copies every row across with INSERT ... SELECT, and drops the Old copy. The class is tagged with
 * version 175 and implements the Up and Down pair of IDbMigration; Down throws instead of undoing
 * the change.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - add NoLimitSurvivorsPension column in LobPlanDefinition and LobPlan
    /// </summary>
    [MigrationVersion(175)]
    internal class Migration175 : IDbMigration
    {
        /// <summary>
        /// The table is rebuilt because SQLite rejects ALTER TABLE ADD COLUMN for a NOT NULL column
        /// with no non-null default, and NoLimitSurvivorsPension is declared without one. Copying
        /// rows into a fresh table lets the script supply 0 for old rows, while later inserts must
        /// provide the value themselves. The LobPlanDefinition rebuild finishes before the LobPlan
        /// rebuild begins. Both rebuilds use fixed Old names, so if LobPlanDefinitionOld or
        /// LobPlanOld were already present, the matching RENAME would fail, because SQLite refuses
        /// to rename a table onto an existing table name.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // One command carries the SQL for both tables, and the using block disposes it after
            // the run, including when ExecuteNonQuery throws. The recreated tables restate their
            // foreign keys with ON DELETE CASCADE. Deleting a LobPlan therefore still removes its
            // LobPlanDefinition rows, and deleting an Employment or LobDetails row still removes
            // its LobPlan rows. Whether SQLite enforces these rules depends on the connection's
            // foreign_keys setting.
            using (var command = commandFactory.CreateCommand())
            {
                // SQLite pairs the INSERT column list with the SELECT expression list by position,
                // not by name. The literal 0 therefore has to sit where NoLimitSurvivorsPension
                // sits in the INSERT list: between SurvivorsPensionRateAccident and
                // OrphansPensionBenefitBase for LobPlanDefinition, and between
                // SurvivorsPensionIllnessMandatory and OrphansPensionIllnessTotal for LobPlan.
                // Moving an entry in one list without the other copies values into the wrong
                // columns, and a differing count makes the statement fail. SQLite has no separate
                // boolean storage, so 0 is stored as an integer and every migrated row reads as
                // false.
                command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- add Column NoLimitSurvivorsPension in LobPlanDefinition
                    -- add Column NoLimitSurvivorsPension in LobPlan
                    --------------------------------------------------------------------------------------------------------
                    
               -- Rename current table
                    ALTER TABLE LobPlanDefinition RENAME TO LobPlanDefinitionOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobPlanDefinition ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      IsCoordinationDeductionLaw boolean NOT NULL,
                      CoordinationDeduction decimal(18,2) NULL,
                      SalaryDefinitionTypeAge INTEGER NOT NULL,
                      SalaryDefinitionAge decimal(18,2) NULL,
                      SalaryDefinitionTypeRisk INTEGER NOT NULL,
                      SalaryDefinitionRisk decimal(18,2) NULL,
                      InterestRateMandatory decimal(18,2) NULL,
                      InterestRateSupplementary decimal(18,2) NULL,
                      ConversionRateMandatory decimal(18,2) NULL,
                      ConversionRateSupplementary decimal(18,2) NULL,
                      DisabilityPensionBenefitBase INTEGER NOT NULL,
                      DisabilityPensionRateIllness decimal(18,2) NULL,
                      DisabilityPensionRateAccident decimal(18,2) NOT NULL,
                      DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                      DisabilityChildrenPensionBenefitBase INTEGER NOT NULL,
                      DisabilityChildrenPensionRateIllness decimal(18,2) NULL,
                      DisabilityChildrenPensionRateAccident decimal(18,2) NOT NULL,
                      SurvivorsPensionBenefitBase INTEGER NOT NULL,
                      SurvivorsPensionRateIllness decimal(18,2) NULL,
                      SurvivorsPensionRateAccident decimal(18,2) NOT NULL,
                      NoLimitSurvivorsPension boolean NOT NULL,
                      OrphansPensionBenefitBase INTEGER NOT NULL,
                      OrphansPensionRateIllness decimal(18,2) NULL,
                      OrphansPensionRateAccident decimal(18,2) NOT NULL,
                      DeathCapitalRateIllness decimal(18,2) NULL,
                      DeathCapitalRateAccident decimal(18,2) NOT NULL,
                      HasPremiumWaiver boolean NOT NULL,
                      PremiumWaiverWaitingPeriod INTEGER NULL,
                      HasRiskLaw boolean NOT NULL,
                      IsConversionRateLaw boolean NOT NULL,
                      IsInterestRateLaw boolean NOT NULL,
                      LobPlanId INTEGER NOT NULL,
                      FOREIGN KEY (LobPlanId) REFERENCES LobPlan (Id) ON DELETE CASCADE
                    );     

                    -- Migrate data
                    INSERT INTO LobPlanDefinition ( 
                      Id,
                      Description,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      SalaryDefinitionTypeAge,
                      SalaryDefinitionAge,
                      SalaryDefinitionTypeRisk,
                      SalaryDefinitionRisk,
                      InterestRateMandatory,
                      InterestRateSupplementary,
                      ConversionRateMandatory,
                      ConversionRateSupplementary,
                      DisabilityPensionBenefitBase,
                      DisabilityPensionRateIllness,
                      DisabilityPensionRateAccident,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityChildrenPensionBenefitBase,
                      DisabilityChildrenPensionRateIllness,
                      DisabilityChildrenPensionRateAccident,
                      SurvivorsPensionBenefitBase,
                      SurvivorsPensionRateIllness,
                      SurvivorsPensionRateAccident,
                      NoLimitSurvivorsPension,
                      OrphansPensionBenefitBase,
                      OrphansPensionRateIllness,
                      OrphansPensionRateAccident,
                      DeathCapitalRateIllness,
                      DeathCapitalRateAccident,
                      HasPremiumWaiver,
                      PremiumWaiverWaitingPeriod,
                      HasRiskLaw,
                      IsConversionRateLaw,
                      IsInterestRateLaw,
                      LobPlanId
                    )
                    SELECT 
                      Id,
                      Description,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      SalaryDefinitionTypeAge,
                      SalaryDefinitionAge,
                      SalaryDefinitionTypeRisk,
                      SalaryDefinitionRisk,
                      InterestRateMandatory,
                      InterestRateSupplementary,
                      ConversionRateMandatory,
                      ConversionRateSupplementary,
                      DisabilityPensionBenefitBase,
                      DisabilityPensionRateIllness,
                      DisabilityPensionRateAccident,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityChildrenPensionBenefitBase,
                      DisabilityChildrenPensionRateIllness,
                      DisabilityChildrenPensionRateAccident,
                      SurvivorsPensionBenefitBase,
                      SurvivorsPensionRateIllness,
                      SurvivorsPensionRateAccident,
                      0,
                      OrphansPensionBenefitBase,
                      OrphansPensionRateIllness,
                      OrphansPensionRateAccident,
                      DeathCapitalRateIllness,
                      DeathCapitalRateAccident,
                      HasPremiumWaiver,
                      PremiumWaiverWaitingPeriod,
                      HasRiskLaw,
                      IsConversionRateLaw,
                      IsInterestRateLaw,
                      LobPlanId
                    FROM LobPlanDefinitionOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanDefinitionOld;


                    -- Rename current table
                    ALTER TABLE LobPlan RENAME TO LobPlanOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobPlan ( 
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        LobPlanType INTEGER NOT NULL,
                        LobRegistrationType INTEGER NOT NULL,
                        Insurer text NULL,
                        InsuredSalaryRisk decimal(18,2) NULL,
                        InsuredSalaryAge decimal(18,2) NULL,
                        ReportingDate datetime NOT NULL,
                        ExistingCapitalMandatory decimal(18,2) NOT NULL,
                        ExistingCapitalSupplementary decimal(18,2) NOT NULL,
                        WithdrawalMaximum decimal(18,2) NULL,
                        PurchaseMaximum decimal(18,2) NULL,
                        RetirementFinalDesiredAge INTEGER NULL,
                        RetirementFirstDesiredAge INTEGER NULL,
                        DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                        DisabilityPensionAccidentTotal decimal(18,2) NULL,
                        DisabilityPensionAccidentMandatory decimal(18,2) NULL,
                        DisabilityChildrenPensionAccidentTotal decimal(18,2) NULL,
                        DisabilityChildrenPensionAccidentMandatory decimal(18,2) NULL,
                        SurvivorsPensionAccidentTotal decimal(18,2) NULL,
                        SurvivorsPensionAccidentMandatory decimal(18,2) NULL,
                        OrphansPensionAccidentTotal decimal(18,2) NULL,
                        OrphansPensionAccidentMandatory decimal(18,2) NULL,
                        DeathCapitalAccidentTotal decimal(18,2) NULL,
                        DisabilityPensionIllnessTotal decimal(18,2) NULL,
                        DisabilityPensionIllnessMandatory decimal(18,2) NULL,
                        DisabilityChildrenPensionIllnessTotal decimal(18,2) NULL,
                        DisabilityChildrenPensionIllnessMandatory decimal(18,2) NULL,
                        SurvivorsPensionIllnessTotal decimal(18,2) NULL,
                        SurvivorsPensionIllnessMandatory decimal(18,2) NULL,
                        NoLimitSurvivorsPension boolean NOT NULL,
                        OrphansPensionIllnessTotal decimal(18,2) NULL,
                        OrphansPensionIllnessMandatory decimal(18,2) NULL,
                        DeathCapitalIllnessTotal decimal(18,2) NULL,
                        HasPremiumWaiver boolean NULL,
                        PurchaseInvestementOfDivorce decimal(18,2) NULL,
                        PensionConversionRateMandatoryAtRegularRetirement decimal(18,2) NULL,
                        PensionConversionRateSupplementaryAtRegularRetirement decimal(18,2) NULL,
                        PensionConversionRateMandatoryAtFirstDesiredRetirementAge decimal(18,2) NULL,
                        PensionConversionRateSupplementaryAtFirstDesiredRetirementAge decimal(18,2) NULL,
                        PensionConversionRateMandatoryAtFinalDesiredRetirementAge decimal(18,2) NULL,
                        PensionConversionRateSupplementaryAtFinalDesiredRetirementAge decimal(18,2) NULL,
                        DrawingRetirementBenefitsFirstDesiredRate decimal(18,2) NULL,
                        BenefitingPartnerInTheEventOfDeath boolean NOT NULL,
                        LobDetailsId INTEGER NOT NULL,
                        EmploymentId INTEGER NOT NULL,
                        FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE,
                        FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO LobPlan ( 
                        Id,
                        LobPlanType,
                        LobRegistrationType,
                        Insurer,
                        InsuredSalaryRisk,
                        InsuredSalaryAge,
                        ReportingDate,
                        ExistingCapitalMandatory,
                        ExistingCapitalSupplementary,
                        WithdrawalMaximum,
                        PurchaseMaximum,
                        RetirementFinalDesiredAge,
                        RetirementFirstDesiredAge,
                        DisabilityPensionWaitingPeriodInDays,
                        DisabilityPensionAccidentTotal,
                        DisabilityPensionAccidentMandatory,
                        DisabilityChildrenPensionAccidentTotal,
                        DisabilityChildrenPensionAccidentMandatory,
                        SurvivorsPensionAccidentTotal,
                        SurvivorsPensionAccidentMandatory,
                        OrphansPensionAccidentTotal,
                        OrphansPensionAccidentMandatory,
                        DeathCapitalAccidentTotal,
                        DisabilityPensionIllnessTotal,
                        DisabilityPensionIllnessMandatory,
                        DisabilityChildrenPensionIllnessTotal,
                        DisabilityChildrenPensionIllnessMandatory,
                        SurvivorsPensionIllnessTotal,
                        SurvivorsPensionIllnessMandatory,
                        NoLimitSurvivorsPension,
                        OrphansPensionIllnessTotal,
                        OrphansPensionIllnessMandatory,
                        DeathCapitalIllnessTotal,
                        HasPremiumWaiver,
                        PurchaseInvestementOfDivorce,
                        PensionConversionRateMandatoryAtRegularRetirement,
                        PensionConversionRateSupplementaryAtRegularRetirement,
                        PensionConversionRateMandatoryAtFirstDesiredRetirementAge,
                        PensionConversionRateSupplementaryAtFirstDesiredRetirementAge,
                        PensionConversionRateMandatoryAtFinalDesiredRetirementAge,
                        PensionConversionRateSupplementaryAtFinalDesiredRetirementAge,
                        DrawingRetirementBenefitsFirstDesiredRate,
                        BenefitingPartnerInTheEventOfDeath,
                        LobDetailsId,
                        EmploymentId
                    )
                    SELECT 
                      Id,
                        LobPlanType,
                        LobRegistrationType,
                        Insurer,
                        InsuredSalaryRisk,
                        InsuredSalaryAge,
                        ReportingDate,
                        ExistingCapitalMandatory,
                        ExistingCapitalSupplementary,
                        WithdrawalMaximum,
                        PurchaseMaximum,
                        RetirementFinalDesiredAge,
                        RetirementFirstDesiredAge,
                        DisabilityPensionWaitingPeriodInDays,
                        DisabilityPensionAccidentTotal,
                        DisabilityPensionAccidentMandatory,
                        DisabilityChildrenPensionAccidentTotal,
                        DisabilityChildrenPensionAccidentMandatory,
                        SurvivorsPensionAccidentTotal,
                        SurvivorsPensionAccidentMandatory,
                        OrphansPensionAccidentTotal,
                        OrphansPensionAccidentMandatory,
                        DeathCapitalAccidentTotal,
                        DisabilityPensionIllnessTotal,
                        DisabilityPensionIllnessMandatory,
                        DisabilityChildrenPensionIllnessTotal,
                        DisabilityChildrenPensionIllnessMandatory,
                        SurvivorsPensionIllnessTotal,
                        SurvivorsPensionIllnessMandatory,
                        0,
                        OrphansPensionIllnessTotal,
                        OrphansPensionIllnessMandatory,
                        DeathCapitalIllnessTotal,
                        HasPremiumWaiver,
                        PurchaseInvestementOfDivorce,
                        PensionConversionRateMandatoryAtRegularRetirement,
                        PensionConversionRateSupplementaryAtRegularRetirement,
                        PensionConversionRateMandatoryAtFirstDesiredRetirementAge,

                        PensionConversionRateSupplementaryAtFirstDesiredRetirementAge,
                        PensionConversionRateMandatoryAtFinalDesiredRetirementAge,
                        PensionConversionRateSupplementaryAtFinalDesiredRetirementAge,
                        DrawingRetirementBenefitsFirstDesiredRate,
                        BenefitingPartnerInTheEventOfDeath,
                        LobDetailsId,
                        EmploymentId
                    FROM LobPlanOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanOld;

                ";

                // Ids are copied rather than regenerated, so LobPlanDefinition.LobPlanId values
                // and other references to these rows keep matching. With AUTOINCREMENT, new rows
                // are numbered after the highest copied Id: after old Ids 1, 2 and 7, the next
                // plan gets an Id above 7. Every column declared NOT NULL in the new tables, such
                // as LobPlanId or BenefitingPartnerInTheEventOfDeath, must be non-null in each old
                // row, or the INSERT aborts with a constraint error. No transaction is opened in
                // this method, so what a failure part-way through leaves behind depends on the
                // caller.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Down offers no reverse script: any call fails at once and leaves both tables with the
        /// new column and its values. Reversing the change would mean repeating the rename, create,
        /// copy and drop steps with NoLimitSurvivorsPension left out of the CREATE TABLE and out of
        /// both column lists, kept in matching positions.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // The exception is thrown before the factory is used, so no command is created and no
            // SQL is sent.
            throw new System.NotSupportedException();
        }
    }
}
