/*
 * Converts year-only columns in seven tables into date columns by rebuilding each table in SQLite.
 * Up sends one SQL batch through a single command from the supplied command factory. For each
 * table the batch renames the existing table to a name ending in Old, creates a new table under
 * the original name with the date columns, copies every row across with its Id while turning each
 * year into the first of January of that year, and drops the Old table. The tables are handled one
 * after another, each finished before the next begins. Down cannot undo the change and always
 * throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The attribute gives this script the number 138, which sets it apart from the neighbouring
    /// script numbered 139. The class holds no fields, so each call to Up or Down works only from
    /// the factory it is handed.
    /// </summary>
    [MigrationVersion(138)]
    internal class Migration138 : IDbMigration
    {
        /// <summary>
        /// Reads year columns such as ExpirationYear, LiquidationYear, ClosureYear and SellYear
        /// from the Old copies, so each table must still have those columns when this starts.
        /// Running Up a second time fails partway: the rename succeeds, but the copy then reads
        /// year columns that the rebuilt tables no longer have. For VestedBenefitsPolicy,
        /// ExpirationYear fills only ExpirationDateRetirement, and ExpirationDateDisability and
        /// ExpirationDateDeath start as NULL for every copied row. ThirdPillarPolicy.ExpirationDate
        /// is built with datetime(), giving '2031-01-01 00:00:00', while every other converted
        /// column uses date() and stores only '2031-01-01'.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // Only the command is created and disposed here, and the using block disposes it
            // whether the batch completes or throws. Nothing in this method opens or closes a
            // connection.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Each table goes through the same four steps in a fixed order. The rename frees
                // the original name, CREATE reuses it, INSERT…SELECT reads from the Old copy, and
                // DROP comes last because an earlier drop would leave the copy with nothing to
                // read. Id is copied explicitly so keys stay the same and rows elsewhere that
                // point at them still match, and AUTOINCREMENT continues above the largest copied
                // Id. Example: a year of 2031 becomes '2031' || '-01-01', and date() returns
                // '2031-01-01'. A NULL year stays NULL through the CASE, and a year without four
                // digits yields NULL from date(). Any Old column not named in a SELECT is lost
                // when the Old table is dropped.
                command.CommandText = @"
                    ALTER TABLE ThirdPillarPolicy  RENAME TO ThirdPillarPolicyOld;
                    CREATE TABLE ThirdPillarPolicy ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      IsExisting boolean NOT NULL,
                      IsPillar3a boolean NOT NULL,
                      AnnualPremium decimal(18,2) NULL,
                      SinglePremium decimal(18,2) NULL,
                      ExpirationDate datetime NULL,
                      RetirementCapitalGuaranteed decimal(18,2) NULL,
                      RetirementCapitalSurplus decimal(18,2) NULL,
                      RetirementPensionGuaranteed decimal(18,2) NULL,
                      RetirementPensionSurplus decimal(18,2) NULL,
                      DailyAllowanceWaitingPeriodInDays INTEGER NULL,
                      DailyAllowanceYearlyAmountAccident decimal(18,2) NULL,
                      DailyAllowanceYearlyAmountIllness decimal(18,2) NULL,
                      DailyAllowanceExpirationDate datetime NULL,
                      DailyAllowanceDurationInDays INTEGER NULL,
                      DisabilityCapitalWaitingPeriodInDays INTEGER NULL,
                      DisabilityCapitalYearlyAmountAccident decimal(18,2) NULL,
                      DisabilityCapitalYearlyAmountIllness decimal(18,2) NULL,
                      DisabilityCapitalExpirationDate datetime NULL,
                      DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                      DisabilityPensionYearlyAmountAccident decimal(18,2) NULL,
                      DisabilityPensionYearlyAmountIllness decimal(18,2) NULL,
                      DisabilityPensionExpirationDate datetime NULL,
                      DisabilityPensionIndex decimal(18,2) NULL,
                      DeathCapitalAccident decimal(18,2) NULL,
                      DeathCapitalIllness decimal(18,2) NULL,
                      DeathCapitalExpirationDate datetime NULL,
                      SurvivorPensionAccident decimal(18,2) NULL,
                      SurvivorPensionIllness decimal(18,2) NULL,
                      SurvivorPensionExpirationDate datetime NULL,
                      ProductDescription text NULL,
                      SurrenderValue decimal(18,2) NULL,
                      ThirdPillarDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (ThirdPillarDetailsId) REFERENCES ThirdPillarDetails (Id) ON DELETE CASCADE
                    );

                    INSERT INTO ThirdPillarPolicy 
                    (
                      Id,
                      Description,
                      IsExisting,
                      IsPillar3a,
                      AnnualPremium,
                      SinglePremium,
                      ExpirationDate,
                      RetirementCapitalGuaranteed,
                      RetirementCapitalSurplus,
                      RetirementPensionGuaranteed,
                      RetirementPensionSurplus,
                      DailyAllowanceWaitingPeriodInDays,
                      DailyAllowanceYearlyAmountAccident,
                      DailyAllowanceYearlyAmountIllness,
                      DailyAllowanceExpirationDate,
                      DailyAllowanceDurationInDays,
                      DisabilityCapitalWaitingPeriodInDays,
                      DisabilityCapitalYearlyAmountAccident,
                      DisabilityCapitalYearlyAmountIllness,
                      DisabilityCapitalExpirationDate,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionYearlyAmountAccident,
                      DisabilityPensionYearlyAmountIllness,
                      DisabilityPensionExpirationDate,
                      DisabilityPensionIndex,
                      DeathCapitalAccident,
                      DeathCapitalIllness,
                      DeathCapitalExpirationDate,
                      SurvivorPensionAccident,
                      SurvivorPensionIllness,
                      SurvivorPensionExpirationDate,
                      ProductDescription,
                      SurrenderValue,
                      ThirdPillarDetailsId
                    )
                    SELECT
                        Id,
                      Description,
                      IsExisting,
                      IsPillar3a,
                      AnnualPremium,
                      SinglePremium,
                      CASE WHEN ExpirationYear IS NULL THEN null ELSE datetime(cast(ExpirationYear AS TEXT) || '-01-01') END,
                      RetirementCapitalGuaranteed,
                      RetirementCapitalSurplus,
                      RetirementPensionGuaranteed,
                      RetirementPensionSurplus,
                      DailyAllowanceWaitingPeriodInDays,
                      DailyAllowanceYearlyAmountAccident,
                      DailyAllowanceYearlyAmountIllness,
                      CASE WHEN DailyAllowanceExpirationYear IS NULL THEN null ELSE date(CAST(DailyAllowanceExpirationYear AS TEXT) || '-01-01') END,
                      DailyAllowanceDurationInDays,
                      DisabilityCapitalWaitingPeriodInDays,
                      DisabilityCapitalYearlyAmountAccident,
                      DisabilityCapitalYearlyAmountIllness,
                      CASE WHEN DisabilityCapitalExpirationYear IS NULL THEN null ELSE date(CAST(DisabilityCapitalExpirationYear AS TEXT) || '-01-01') END,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionYearlyAmountAccident,
                      DisabilityPensionYearlyAmountIllness,
                      CASE WHEN DisabilityPensionExpirationYear IS NULL THEN null ELSE date(CAST(DisabilityPensionExpirationYear AS TEXT) || '-01-01') END,
                      DisabilityPensionIndex,
                      DeathCapitalAccident,
                      DeathCapitalIllness,
                      CASE WHEN DeathCapitalExpirationYear IS NULL THEN null ELSE date(CAST(DeathCapitalExpirationYear AS TEXT) || '-01-01') END,
                      SurvivorPensionAccident,
                      SurvivorPensionIllness,
                      CASE WHEN SurvivorPensionExpirationYear IS NULL THEN null ELSE date(CAST(SurvivorPensionExpirationYear AS TEXT) || '-01-01') END,
                      ProductDescription,
                      SurrenderValue,
                      ThirdPillarDetailsId
                    FROM ThirdPillarPolicyOld;
                    DROP TABLE IF EXISTS ThirdPillarPolicyOld;    


                    ALTER TABLE ThirdPillarAccount  RENAME TO ThirdPillarAccountOld;
                    CREATE TABLE ThirdPillarAccount ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      IsExisting boolean NOT NULL,
                      ProductTemplateId guid NULL,
                      ExistingCapital decimal(18,2) NOT NULL,
                      AnnualContribution decimal(18,2) NOT NULL,
                      ReportingDate datetime NULL,
                      InterestRate decimal(18,2) NOT NULL,
                      LiquidationDate dateTime NULL,
                      IsPillar3a boolean NOT NULL,
                      ProductDescription text NULL,
                      ThirdPillarDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (ThirdPillarDetailsId) REFERENCES ThirdPillarDetails (Id) ON DELETE CASCADE
                    );

                    INSERT INTO ThirdPillarAccount 
                    (
                      Id,
                      Description,
                      IsExisting,
                      ProductTemplateId,
                      ExistingCapital,
                      AnnualContribution,
                      ReportingDate,
                      InterestRate,
                      LiquidationDate,
                      IsPillar3a,
                      ProductDescription,
                      ThirdPillarDetailsId
                    )
                    SELECT
                       Id,
                      Description,
                      IsExisting,
                      ProductTemplateId,
                      ExistingCapital,
                      AnnualContribution,
                      ReportingDate,
                      InterestRate,
                      CASE WHEN LiquidationYear IS NULL THEN null ELSE date(CAST(LiquidationYear AS TEXT) || '-01-01') END,
                      IsPillar3a,
                      ProductDescription,
                      ThirdPillarDetailsId
                    FROM ThirdPillarAccountOld;
                    DROP TABLE IF EXISTS ThirdPillarAccountOld;   
                    

                    ALTER TABLE VestedBenefitsAccount  RENAME TO VestedBenefitsAccountOld;
                    CREATE TABLE VestedBenefitsAccount ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      AccountNumber text NULL,
                      ReportingDate datetime NULL,
                      Balance decimal(18,2) NULL,
                      ClosureDate datetime NULL,
                      InterestRate decimal(18,2) NULL,
                      LobDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                    );

                    INSERT INTO VestedBenefitsAccount 
                    (
                      Id,
                      Description,
                      AccountNumber,
                      ReportingDate,
                      Balance,
                      ClosureDate,
                      InterestRate,
                      LobDetailsId
                    )
                    SELECT
                       Id,
                      Description,
                      AccountNumber,
                      ReportingDate,
                      Balance,
                      CASE WHEN ClosureYear IS NULL THEN null ELSE date(CAST(ClosureYear AS TEXT) || '-01-01') END,
                      InterestRate,
                      LobDetailsId
                    FROM VestedBenefitsAccountOld;
                    DROP TABLE IF EXISTS VestedBenefitsAccountOld;  


                   ALTER TABLE VestedBenefitsPolicy  RENAME TO VestedBenefitsPolicyOld;
                   CREATE TABLE VestedBenefitsPolicy ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      ContractNumber text NULL,
                      RetirementCapital decimal(18,2) NULL,
                      ExpirationDateRetirement datetime NULL,
                      ExpirationDateDisability datetime NULL,
                      ExpirationDateDeath datetime NULL,
                      DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                      DisabilityPensionAccident decimal(18,2) NULL,
                      DisabilityPensionIllness decimal(18,2) NULL,
                      DeathCapitalAccident decimal(18,2) NULL,
                      DeathCapitalIllness decimal(18,2) NULL,
                      LobDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                    );

                    INSERT INTO VestedBenefitsPolicy 
                    (
                      Id,
                      Description,
                      ContractNumber,
                      RetirementCapital,
                      ExpirationDateRetirement,
                      ExpirationDateDisability,
                      ExpirationDateDeath,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionAccident,
                      DisabilityPensionIllness,
                      DeathCapitalAccident,
                      DeathCapitalIllness,
                      LobDetailsId
                    )
                    SELECT
                       Id,
                      Description,
                      ContractNumber,
                      RetirementCapital,
                       CASE WHEN ExpirationYear IS NULL THEN null ELSE date(CAST(ExpirationYear AS TEXT) || '-01-01') END,
                      null,
                      null,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionAccident,
                      DisabilityPensionIllness,
                      DeathCapitalAccident,
                      DeathCapitalIllness,
                      LobDetailsId
                    FROM VestedBenefitsPolicyOld;
                    DROP TABLE IF EXISTS VestedBenefitsPolicyOld;  


                    ALTER TABLE AssetMiscellaneous  RENAME TO AssetMiscellaneousOld;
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
                      AssetsDetailId INTEGER NOT NULL,
                      FOREIGN KEY (AssetsDetailId) REFERENCES AssetsDetail (Id) ON DELETE CASCADE
                    );

                    INSERT INTO AssetMiscellaneous 
                    (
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
                      AssetsDetailId
                    )
                    SELECT
                        Id,
                      Description,
                      DisablilityCapitalAccident,
                      DisablilityPensionAccident,
                      CASE WHEN DisablilityPensionUntilYearAccident IS NULL THEN null ELSE date(CAST(DisablilityPensionUntilYearAccident AS TEXT) || '-01-01') END,
                      DisablilityCapitaIllness,
                      DisablilityPensionIllness,
                      CASE WHEN DisablilityPensionUntilYearIllness IS NULL THEN null ELSE date(CAST(DisablilityPensionUntilYearIllness AS TEXT) || '-01-01') END,
                      DeathCapitalAccident,
                      DeathPensionAccident,
                      CASE WHEN DeathPensionUntilYearAccident IS NULL THEN null ELSE date(CAST(DeathPensionUntilYearAccident AS TEXT) || '-01-01') END,
                      DeathCapitalIllness,
                      DeathPensionIllness,
                      CASE WHEN DeathPensionUntilYearIllness IS NULL THEN null ELSE date(CAST(DeathPensionUntilYearIllness AS TEXT) || '-01-01') END,
                      RetirementCapital,
                      RetirementPension,
                      CASE WHEN RetirementPensionUntilYear IS NULL THEN null ELSE date(CAST(RetirementPensionUntilYear AS TEXT) || '-01-01') END,
                      AssetsDetailId
                    FROM AssetMiscellaneousOld;
                    DROP TABLE IF EXISTS AssetMiscellaneousOld;  




                    ALTER TABLE AssetSecurity  RENAME TO AssetSecurityOld;
                     CREATE TABLE AssetSecurity ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      ReportingDate datetime NULL,
                      ExistingCapital decimal(18,2) NOT NULL,
                      Liquidation INTEGER NOT NULL,
                      AnnualContributionWithoutRisk decimal(18,2) NOT NULL,
                      InterestRate decimal(18,2) NOT NULL,
                      LiquidationDate datetime NULL,
                      AssetsDetailId INTEGER NOT NULL,
                      FOREIGN KEY (AssetsDetailId) REFERENCES AssetsDetail (Id) ON DELETE CASCADE
                    );
                    INSERT INTO AssetSecurity 
                    (
                       Id,
                      Description,
                      ReportingDate,
                      ExistingCapital,
                      Liquidation,
                      AnnualContributionWithoutRisk,
                      InterestRate,
                      LiquidationDate,
                      AssetsDetailId
                    )
                    SELECT
                      Id,
                      Description,
                      ReportingDate,
                      ExistingCapital,
                      Liquidation,
                      AnnualContributionWithoutRisk,
                      InterestRate,
                       CASE WHEN LiquidationYear IS NULL THEN null ELSE date(CAST(LiquidationYear AS TEXT) || '-01-01') END,
                      AssetsDetailId
                    FROM AssetSecurityOld;
                    DROP TABLE IF EXISTS AssetSecurityOld;  

  


                    ALTER TABLE AssetRealEstate  RENAME TO AssetRealEstateOld;
                    CREATE TABLE AssetRealEstate ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      CommercialPropertyValue decimal(18,2) NOT NULL,
                      Liquidation INTEGER NOT NULL,
                      AnnualRentalIncome decimal(18,2) NOT NULL,
                      AnnualExpenses decimal(18,2) NOT NULL,
                      SellDate datetime NULL,
                      AssetsDetailId INTEGER NOT NULL,
                      FOREIGN KEY (AssetsDetailId) REFERENCES AssetsDetail (Id) ON DELETE CASCADE
                    );
                    INSERT INTO AssetRealEstate 
                    (
                      Id,
                      Description,
                      CommercialPropertyValue,
                      Liquidation,
                      AnnualRentalIncome,
                      AnnualExpenses,
                      SellDate,
                      AssetsDetailId
                    )
                    SELECT
                      Id,
                      Description,
                      CommercialPropertyValue,
                      Liquidation,
                      AnnualRentalIncome,
                      AnnualExpenses,
                      CASE WHEN SellYear IS NULL THEN null ELSE date(CAST(SellYear AS TEXT) || '-01-01') END,
                      AssetsDetailId
                    FROM AssetRealEstateOld;
                    DROP TABLE IF EXISTS AssetRealEstateOld;

                    ";

                // Executes the statements of the batch in the order they appear in the text. The
                // affected-row count it returns is discarded, so success shows only as the absence
                // of an exception.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Provides no reverse step for this rebuild. The dropped Old tables and their year columns
        /// are not recreated by this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Thrown before the factory is used, so no command is created and nothing in the
            // database changes when the reverse step is requested.
            throw new System.NotSupportedException();
        }
    }
}
