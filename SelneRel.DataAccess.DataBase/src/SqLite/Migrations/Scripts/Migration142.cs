/*
 * Rebuilds the SQLite ThirdPillarPolicy table to insert a PremiumWaiver flag after AnnualPremium,
 * and copies every existing policy into it with that flag set. Up sends one script through a
 * single command from the factory: rename the table to ThirdPillarPolicyOld, create the new
 * ThirdPillarPolicy, copy the rows, then drop the old table. Apart from PremiumWaiver, the other
 * 34 columns keep their names, types and values.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Up reads no version of its own; 142 here is the only version data the class carries.
    /// </summary>
    [MigrationVersion(142)]
    class Migration142 : IDbMigration
    {
        /// <summary>
        /// Ids are copied rather than regenerated, so policies keep their keys.
        /// ThirdPillarDetailsId is copied unchanged, which keeps each policy under the same
        /// ThirdPillarDetails row through its ON DELETE CASCADE key.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command whether ExecuteNonQuery succeeds or throws; the
            // connection and any transaction come from whoever supplied the factory.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // PremiumWaiver is declared boolean NOT NULL with no DEFAULT, so the copy cannot
                // leave it empty and supplies the literal 1 at position 6 of 35. SQLite stores
                // booleans as integers, so every migrated policy reads as having the waiver set.
                // With no default in place, any later INSERT into ThirdPillarPolicy must name
                // PremiumWaiver explicitly or it fails the NOT NULL constraint. The INSERT and
                // SELECT lists pair by position, so they must keep the same order as each other.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Add new column premium waiver
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ThirdPillarPolicy  RENAME TO ThirdPillarPolicyOld;

                    -- Create new table with correct structure
					CREATE TABLE ThirdPillarPolicy ( 
					  Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
					  Description text NULL,
					  IsExisting boolean NOT NULL,
					  IsPillar3a boolean NOT NULL,
					  AnnualPremium decimal(18,2) NULL,
					  PremiumWaiver boolean NOT NULL,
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

                    -- Migrate data
                    INSERT INTO ThirdPillarPolicy 
                    (
					  Id,
					  Description,
					  IsExisting,
					  IsPillar3a,
					  AnnualPremium,
					  PremiumWaiver,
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
					  1,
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
                    FROM ThirdPillarPolicyOld;

                    DROP TABLE IF EXISTS ThirdPillarPolicyOld;             

                    ";

                // The returned row count is ignored. A constraint failure in the copy, such as an
                // old row holding NULL in IsExisting, IsPillar3a or ThirdPillarDetailsId, surfaces
                // as an exception from Up.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotImplementedException();
        }
    }
}
