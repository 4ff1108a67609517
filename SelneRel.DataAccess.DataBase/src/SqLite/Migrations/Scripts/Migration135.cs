/*
 * Renames the TrainingCosts column of IncomeDetailVarious to TrainingCostsLeading and adds
 * TrainingCostsSecond by rebuilding the table rather than altering it in place. The script renames
 * the table to IncomeDetailVariousOld, creates the new layout under the original name, copies
 * every row with the old values mapped into the new columns, and drops the Old table. Up runs it
 * as one script through a single command from the factory.
 */
using System.Data.Common;
using SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// New version for new database \SelneRel\2026\QuaveViaDb.sqlite
    /// - rename field TrainingCosts to TrainingCostsLeading, new field TrainingCostsSecond
    /// </summary>
    [MigrationVersion(135)]
    internal class Migration135 : IDbMigration
    {
        /// <summary>
        /// Up needs the current table to still have a TrainingCosts column, which the SELECT reads
        /// by name. A second run after success would fail at the INSERT, because the rebuilt table
        /// has no such column. Every column in the new table is declared NOT NULL, so an old row
        /// holding NULL in any copied column makes the INSERT fail.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command after the script has run or thrown.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The old TrainingCosts value lands in TrainingCostsLeading because both sit at
                // the same position in the two lists. TrainingCostsSecond gets the literal 0 so
                // its NOT NULL rule holds. For example, an old row with TrainingCosts 1200.00
                // comes out with TrainingCostsLeading 1200.00 and TrainingCostsSecond 0. Ids are
                // copied explicitly, so each row keeps its key, and its IncomeDetailId link to
                // IncomeDetails is carried over unchanged.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Rename training costs to training cotsts leading
                    -- -> Add new column training costs seocond
                    --------------------------------------------------------------------------------------------------------
                   
                    ALTER TABLE IncomeDetailVarious  RENAME TO IncomeDetailVariousOld;

                    CREATE TABLE IncomeDetailVarious ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          AlimoniesPayed decimal(18,2) NOT NULL,
                          AlimoniesReceived decimal(18,2) NOT NULL,
                          DonationsCharity decimal(18,2) NOT NULL,
                          DonationsPoliticalParties decimal(18,2) NOT NULL,
                          HandicapExpenses decimal(18,2) NOT NULL,
                          HealthExpenses decimal(18,2) NOT NULL,
                          HealthInsurancePrimes decimal(18,2) NOT NULL,
                          HealthInsurancePrimesReduction decimal(18,2) NOT NULL,
                          OtherInsurancePrimes decimal(18,2) NOT NULL,
                          Payment3ALeading decimal(18,2) NOT NULL,
                          Payment3ASecond decimal(18,2) NOT NULL,
                          Payment3BLeading decimal(18,2) NOT NULL,
                          Payment3BSecond decimal(18,2) NOT NULL,
                          PaymentLobLeading decimal(18,2) NOT NULL,
                          PaymentLobSecond decimal(18,2) NOT NULL,
                          AssistanceReceived decimal(18,2) NOT NULL,
                          InsuranceDeductionsLumpsum boolean NOT NULL,
                          AssistancePayed decimal(18,2) NOT NULL,
                          TrainingCostsLeading decimal(18,2) NOT NULL,
                          TrainingCostsSecond decimal(18,2) NOT NULL,
                          CareOfInfantsCanton decimal(18,2) NOT NULL,
                          CareOfInfantsFederal decimal(18,2) NOT NULL,
                          OtherPaymentsCanton decimal(18,2) NOT NULL,
                          OtherPaymentsFederal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsFederal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsCantonal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsAssets decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );

                    INSERT INTO IncomeDetailVarious 
                        ( 
                          Id,
                          AlimoniesPayed,
                          AlimoniesReceived,
                          DonationsCharity,
                          DonationsPoliticalParties,
                          HandicapExpenses,
                          HealthExpenses,
                          HealthInsurancePrimes,
                          HealthInsurancePrimesReduction,
                          OtherInsurancePrimes,
                          Payment3ALeading,
                          Payment3ASecond,
                          Payment3BLeading,
                          Payment3BSecond,
                          PaymentLobLeading,
                          PaymentLobSecond,
                          AssistanceReceived,
                          InsuranceDeductionsLumpsum,
                          AssistancePayed,
                          TrainingCostsLeading,
                          TrainingCostsSecond,
                          CareOfInfantsCanton,
                          CareOfInfantsFederal,
                          OtherPaymentsCanton,
                          OtherPaymentsFederal,
                          OtherSocialDeductionsFederal,
                          OtherSocialDeductionsCantonal,
                          OtherSocialDeductionsAssets,
                          IncomeDetailId
                        )
                    SELECT 
                          Id,
                          AlimoniesPayed,
                          AlimoniesReceived,
                          DonationsCharity,
                          DonationsPoliticalParties,
                          HandicapExpenses,
                          HealthExpenses,
                          HealthInsurancePrimes,
                          HealthInsurancePrimesReduction,
                          OtherInsurancePrimes,
                          Payment3ALeading,
                          Payment3ASecond,
                          Payment3BLeading,
                          Payment3BSecond,
                          PaymentLobLeading,
                          PaymentLobSecond,
                          AssistanceReceived,
                          InsuranceDeductionsLumpsum,
                          AssistancePayed,
                          TrainingCosts,
                          0,
                          CareOfInfantsCanton,
                          CareOfInfantsFederal,
                          OtherPaymentsCanton,
                          OtherPaymentsFederal,
                          OtherSocialDeductionsFederal,
                          OtherSocialDeductionsCantonal,
                          OtherSocialDeductionsAssets,
                          IncomeDetailId
                    FROM IncomeDetailVariousOld;

                    DROP TABLE IF EXISTS IncomeDetailVariousOld;              
                ";


                // One call runs the rename, create, copy and drop in that order. The count it
                // returns is ignored, and no transaction is opened here.
                command.ExecuteNonQuery();
            }
        }
    }
}
