/*
 * Removes the DeathCapitalBase column from LobPlanDefinition by rebuilding the table. One SQL
 * batch renames the table and creates the new layout under the old name without that column. It
 * then copies every other column row by row and drops the renamed table, so the DeathCapitalBase
 * values are discarded with it. Down always throws, so the removal cannot be undone here.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 161 follows the empty step 160 and expects LobPlanDefinition to still hold every
    /// column named in its SELECT.
    /// </summary>
    [MigrationVersion(161)]
    class Migration161 : IDbMigration
    {
        /// <summary>
        /// The rename must precede the create so that the name is free, the copy needs both tables,
        /// and the drop must come last or the rows would be lost before copying.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command when the batch ends, normally or by exception.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // DeathCapitalBase appears in neither the new table nor the copy lists, and that
                // omission is what removes it. For example, a row with DeathCapitalRateAccident
                // 1.50 and some DeathCapitalBase keeps 1.50 and loses the base. Id is copied, so
                // rows keep their keys. LobPlanId still references LobPlan with ON DELETE CASCADE,
                // so deleting a plan deletes its definitions. The accident rates, benefit bases,
                // waiting periods and boolean flags are NOT NULL, so an old row with NULL in any
                // of them would make the INSERT fail. The illness rates, interest and conversion
                // rates, coordination deduction and salary definitions accept NULL and are copied
                // as they are.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- Lob plan definition: remove field DeathCapitalBase
                ------------------------------------------------------------------------------------------------------------


                -- Rename current table
                    ALTER TABLE LobPlanDefinition  RENAME TO LobPlanDefinitionOld;

				-- Create table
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
                      DisabilityPensionWaitingPeriodInDays INTEGER NOT NULL,
                      DisabilityChildrenPensionBenefitBase INTEGER NOT NULL,
                      DisabilityChildrenPensionRateIllness decimal(18,2) NULL,
                      DisabilityChildrenPensionRateAccident decimal(18,2) NOT NULL,
                      SurvivorsPensionBenefitBase INTEGER NOT NULL,
                      SurvivorsPensionRateIllness decimal(18,2) NULL,
                      SurvivorsPensionRateAccident decimal(18,2) NOT NULL,
                      OrphansPensionBenefitBase INTEGER NOT NULL,
                      OrphansPensionRateIllness decimal(18,2) NULL,
                      OrphansPensionRateAccident decimal(18,2) NOT NULL,
                      DeathCapitalRateIllness decimal(18,2) NULL,
                      DeathCapitalRateAccident decimal(18,2) NOT NULL,
                      HasPremiumWaiver boolean NOT NULL,
                      PremiumWaiverWaitingPeriod INTEGER NOT NULL,
                      HasRiskLaw boolean NOT NULL,
                      IsConversionRateLaw boolean NOT NULL,
                      IsInterestRateLaw boolean NOT NULL,
                      LobPlanId INTEGER NOT NULL,
                      FOREIGN KEY (LobPlanId) REFERENCES LobPlan (Id) ON DELETE CASCADE
                    );

                -- Migrate data
                    INSERT INTO LobPlanDefinition 
                    (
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

                -- Remove old table
                    DROP TABLE IF EXISTS LobPlanDefinitionOld;     
 
                ";
                // Sends the rename, create, copy and drop as one non-query; the row count returned
                // is ignored.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reverting is not supported; the dropped column cannot be restored by this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
