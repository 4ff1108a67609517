/*
 * Adds the non-nullable TrainingCosts column to IncomeDetailVarious by rebuilding the table. Up
 * runs one SQL batch that renames the current table, creates the new layout, copies all rows with
 * their original Ids and drops the renamed table. TrainingCosts is set to 0 for every existing
 * row, and all other columns keep their values. Down always throws NotSupportedException, so the
 * change is one-way.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Class: Migration129.cs<br />
    /// BuildSelnerelVersion: 10.0.9<br />
    /// History: 2022-07-18 - New for selnerel version>= 10.0.9. <br />
    /// </summary>
    [MigrationVersion(129)]
    internal class Migration129 : IDbMigration
    {
        /// <summary>
        /// Upgrade the sqlite database
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Up(ICommandFactory commandFactory)
        {
            // A single command carries the whole batch and is disposed afterwards. No transaction
            // is started here, so atomicity is left to whatever invokes Up.
            using (DbCommand cmd = commandFactory.CreateCommand())
            {
                // Renaming first frees the name IncomeDetailVarious for the new definition. This
                // only works if IncomeDetailVariousOld does not already exist. TrainingCosts is
                // placed after AssistancePayed in the CREATE, the INSERT list and the SELECT list,
                // and the literal 0 sits at that same position because values are matched by
                // position. For example, an existing row with AssistancePayed 200.00 keeps 200.00
                // and gains TrainingCosts 0. Keeping Id means rows in other tables that point at
                // these Ids still match. The foreign key to IncomeDetails is declared again
                // because it belongs to the table definition being replaced.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field:
                    --   Training costs
                    --------------------------------------------------------------------------------------------------------

                     -- Rename current table
                    ALTER TABLE IncomeDetailVarious RENAME TO IncomeDetailVariousOld;

                     -- Create new table with correct structure
                    CREATE TABLE IncomeDetailVarious
                        ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          AlimoniesPayed decimal(18,2) NOT NULL,
                          AlimoniesReceived decimal(18,2) NOT NULL,
                          DonationsCharity decimal(18,2) NOT NULL,
                          DonationsPoliticalParties decimal(18,2) NOT NULL,
                          HandicapExpenses decimal(18,2) NOT NULL,
                          HealthExpenses decimal(18,2) NOT NULL,
                          HealthInsurancePrimes decimal(18,2) NOT NULL,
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
                          TrainingCosts decimal(18,2) NOT NULL,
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

                    -- Migrate data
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

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailVariousOld";

                // Every statement in the text runs through this one call. The copy depends on the
                // old table having exactly the columns named in the SELECT list, so this must run
                // on the schema left by version 128.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downgrading the sqlite database is not supported
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Down(ICommandFactory commandFactory)
        {
            // A downgrade below version 129 is refused with this exception, and the database is
            // not changed.
            throw new NotSupportedException();
        }
    }
}
