/*
 * Migration step 103 removes columns from IncomeDetailVarious by rebuilding it. The old table is
 * renamed, a table with the remaining columns is created under the original name, and every row is
 * copied column by column. The renamed copy is then dropped. Columns left out of both the CREATE
 * TABLE and the copy lists are simply not carried over.
 */
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  [MigrationVersion(103)]
  internal class Migration103 : IDbMigration
  {
    /// <summary>
    /// Called only when the stored version is below 103. On an older database it runs in the same
    /// transaction right after 101 and 102.
    /// </summary>
    public void Up(ICommandFactory commandFactory)
    {
      using (var cmd = commandFactory.CreateCommand()) {
        // The copy reads only the listed columns from IncomeDetailVariousOld, so any other column
        // that table had is lost when it is dropped. If the old table lacks a listed column, the
        // SELECT fails and the migration aborts. Both lists must keep the same order, because
        // values are matched by position, not by name. Id and IncomeDetailId are copied so keys
        // and the link to IncomeDetails stay valid.
        cmd.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Remove MaintenanceReceived and MaintenancePaid from IncomeDetailsVarious
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE IncomeDetailVarious RENAME TO IncomeDetailVariousOld;

                    -- Create new table with correct structure
                    CREATE TABLE IncomeDetailVarious ( 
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
                      CareOfInfantsCanton decimal(18,2) NOT NULL,
                      CareOfInfantsFederal decimal(18,2) NOT NULL,
                      OtherPaymentsCanton decimal(18,2) NOT NULL,
                      OtherPaymentsFederal decimal(18,2) NOT NULL,
                      IncomeDetailId INTEGER NOT NULL,
                      FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                    );                    

                    -- Migrate data
                    INSERT INTO IncomeDetailVarious ( 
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
                      CareOfInfantsCanton,
                      CareOfInfantsFederal,
                      OtherPaymentsCanton,
                      OtherPaymentsFederal,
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
                      CareOfInfantsCanton,
                      CareOfInfantsFederal,
                      OtherPaymentsCanton,
                      OtherPaymentsFederal,
                      IncomeDetailId
                    FROM IncomeDetailVariousOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailVariousOld;";
        // ExecuteScalar is used only to run the script; its result is ignored. On failure the
        // exception leaves Up, and MigrationManager rolls back, so the stored version stays as it
        // was before Update started.
        cmd.ExecuteScalar();
      }
    }

    /// <summary>
    /// Not called by MigrationManager, so no reverse script exists.
    /// </summary>
    public void Down(ICommandFactory commandFactory)
    {
      // not required
    }
  }
}
