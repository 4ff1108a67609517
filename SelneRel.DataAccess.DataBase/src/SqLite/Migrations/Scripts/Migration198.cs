/*
 * Adds ProductTemplateId, a nullable column declared as guid, to ThirdPillarPolicy. SQLite's ADD
 * COLUMN can only append a column at the end, whereas this rebuild places the new column directly
 * after SinglePremium. The script renames the table to ThirdPillarPolicyOld, creates the new
 * layout, copies every row with NULL in ProductTemplateId and then drops the old table. The whole
 * script goes through one command and one ExecuteNonQuery call, so these steps happen strictly in
 * that order.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	/// <summary>
	/// Up reads ThirdPillarPolicy with exactly the columns named in its SELECT, so it needs the
	/// schema as it stood before this change. ThirdPillarPolicyOld must not already exist, or the
	/// rename fails before anything is copied.
	/// </summary>
	[MigrationVersion(198)]
	internal class Migration198 : IDbMigration
	{
		/// <summary>
		/// Builds one command from the factory, loads the rebuild script into it and runs it once.
		/// Nothing is returned, and any SQL error surfaces as an exception from ExecuteNonQuery.
		/// </summary>
		public void Up(ICommandFactory commandFactory)
		{
			// The using block disposes the command whether the script succeeds or throws.
			using (DbCommand command = commandFactory.CreateCommand())
			{
				// In SQLite a declared type such as guid, boolean, datetime or decimal(18,2) only
				// sets the column's affinity, which is NUMERIC for all four here. The table
				// therefore enforces neither the precision nor the form of a value. The INSERT and
				// SELECT lists pair columns by position: the NULL in eighth place in the SELECT
				// matches ProductTemplateId, the eighth name in the INSERT list. Every other
				// column copies its own value, Id included, so each policy keeps its key.
				command.CommandText = @"
					--------------------------------------------------------------------------------------------------------
					-- Add New field 'ProductTemplateId' on table 'ThirdPillarPolicy'
					--------------------------------------------------------------------------------------------------------
				   
					-- Income asset

					ALTER TABLE ThirdPillarPolicy  RENAME TO ThirdPillarPolicyOld;

					CREATE TABLE ThirdPillarPolicy ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      IsExisting boolean NOT NULL,
                      IsPillar3a boolean NOT NULL,
                      AnnualPremium decimal(18,2) NULL,
                      PremiumWaiver boolean NOT NULL,
                      SinglePremium decimal(18,2) NULL,
                      ProductTemplateId guid NULL,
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
                          PremiumWaiver,
                          SinglePremium,
                          ProductTemplateId,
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
                        PremiumWaiver,
                        SinglePremium,
                        NULL,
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
				// IsExisting, IsPillar3a, PremiumWaiver and ThirdPillarDetailsId are NOT NULL, so
				// an old row with NULL in any of them makes this call throw. Where foreign keys
				// are enforced, removing a ThirdPillarDetails row deletes its policies through the
				// cascade.
				command.ExecuteNonQuery();
			}
		}

		public void Down(ICommandFactory commandFactory)
		{
			throw new NotImplementedException();
		}
	}
}
