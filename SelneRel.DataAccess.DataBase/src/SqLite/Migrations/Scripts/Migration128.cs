/*
 * Upgrades the ProfitCapitalDetails table by rebuilding it, because SQLite cannot add NOT NULL
 * columns without a default through a plain ALTER TABLE. Up sends one SQL batch through a command
 * from the factory. The batch renames the live table, creates the new shape, copies every row
 * across with its Id and then drops the renamed copy. Three columns are added. The old
 * ProfitCantonRegular value is carried into ProfitRealestatesCanton and is not kept under its old
 * name. Down always throws, so this step can only go forward.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Class: Migration128.cs<br />
    /// BuildSelnerelVersion: 7.3.4<br />
    /// History: 2021-06-18 - New for selnerel version>= 7.03.4. <br />
    /// </summary>
    [MigrationVersion(128)]
    internal class Migration128 : IDbMigration
    {
        /// <summary>
        /// Upgrade the sqlite database
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Up(ICommandFactory commandFactory)
        {
            // The command is disposed when the block ends. No transaction is opened in this
            // method, so whether a failure halfway through the batch leaves the renamed table
            // behind depends on how the caller runs migrations.
            using (DbCommand cmd = commandFactory.CreateCommand())
            {
                // The rename must come first, so that the new table can take the original name
                // while the old rows are still readable. It only succeeds if no table named
                // ProfitCapitalDetailsOld is left over from an earlier run. The INSERT column list
                // and the SELECT list are matched by position, not by name, so any column added
                // later must go at the same place in both. Id is copied explicitly so that
                // existing keys and references keep their values. For example, a row with
                // ProfitCantonRegular 1500.00 becomes ProfitRealestatesCanton 1500.00, with
                // ProfitRealestatesFederation and CapitalRealestates set to 0. Nullable columns
                // such as TaxProvisionsFederation are copied as they are, NULL included.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field:
                    --   ProfitRealestatesFederation
                    --   ProfitRealestatesCanton (Replaces ProfitCantonRegular)
                    --   CapitalRealestates
                    --------------------------------------------------------------------------------------------------------

                     -- Rename current table
                    ALTER TABLE ProfitCapitalDetails  RENAME TO ProfitCapitalDetailsOld;

                     -- Create new table with correct structure
                    CREATE TABLE ProfitCapitalDetails ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          ProfitFederation decimal(18,2) NOT NULL,
                          ProfitCanton decimal(18,2) NOT NULL,
                          Capital decimal(18,2) NOT NULL,
                          ProfitRealestatesFederation decimal(18,2) NOT NULL,
                          ProfitRealestatesCanton decimal(18,2) NOT NULL,
                          CapitalRealestates decimal(18,2) NOT NULL,
                          NetParticipationFederation decimal(18,2) NOT NULL,
                          NetParticipationCanton decimal(18,2) NOT NULL,
                          NetParticipationCapital decimal(18,2) NOT NULL,
                          CapitalPaidIn decimal(18,2) NOT NULL,
                          AdditionsFederation decimal(18,2) NOT NULL,
                          AdditionsCanton decimal(18,2) NOT NULL,
                          DeductionsFederation decimal(18,2) NOT NULL,
                          DeductionsCanton decimal(18,2) NOT NULL,
                          TaxedHiddenReserves decimal(18,2) NOT NULL,
                          OwnersEquityHidden decimal(18,2) NOT NULL,
                          ProfitAppropriation decimal(18,2) NOT NULL,
                          ProfitAppropriationCurrentYear decimal(18,2) NOT NULL,
                          BookedTaxesFederation decimal(18,2) NOT NULL,
                          BookedTaxesCanton decimal(18,2) NOT NULL,
                          TaxProvisionsFederation decimal(18,2) NULL,
                          TaxProvisionsCanton decimal(18,2) NULL,
                          LossCarriedForwardCantonTotal decimal(18,2) NULL,
                          LossCarriedForwardTotalFederation decimal(18,2) NULL,
                          ProfitCapitalDomicileId INTEGER NOT NULL,
                          FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id) ON DELETE CASCADE
                        );

                    -- Migrate data
                    INSERT INTO ProfitCapitalDetails 
                        ( 
                          Id,
                          ProfitFederation,
                          ProfitCanton,
                          Capital,
                          ProfitRealestatesFederation,
                          ProfitRealestatesCanton,
                          CapitalRealestates,
                          NetParticipationFederation,
                          NetParticipationCanton,
                          NetParticipationCapital,
                          CapitalPaidIn,
                          AdditionsFederation,
                          AdditionsCanton,
                          DeductionsFederation,
                          DeductionsCanton,
                          TaxedHiddenReserves,
                          OwnersEquityHidden,
                          ProfitAppropriation,
                          ProfitAppropriationCurrentYear,
                          BookedTaxesFederation,
                          BookedTaxesCanton,
                          TaxProvisionsFederation,
                          TaxProvisionsCanton,
                          LossCarriedForwardCantonTotal,
                          LossCarriedForwardTotalFederation,
                          ProfitCapitalDomicileId
                        )
                    SELECT 
                          Id,
                          ProfitFederation,
                          ProfitCanton,
                          Capital,
                          0,
                          ProfitCantonRegular,
                          0,
                          NetParticipationFederation,
                          NetParticipationCanton,
                          NetParticipationCapital,
                          CapitalPaidIn,
                          AdditionsFederation,
                          AdditionsCanton,
                          DeductionsFederation,
                          DeductionsCanton,
                          TaxedHiddenReserves,
                          OwnersEquityHidden,
                          ProfitAppropriation,
                          ProfitAppropriationCurrentYear,
                          BookedTaxesFederation,
                          BookedTaxesCanton,
                          TaxProvisionsFederation,
                          TaxProvisionsCanton,
                          LossCarriedForwardCantonTotal,
                          LossCarriedForwardTotalFederation,
                          ProfitCapitalDomicileId
                    FROM ProfitCapitalDetailsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProfitCapitalDetailsOld;";

                // All statements in the text run in this single call. The SELECT needs the old
                // table to still have the ProfitCantonRegular column, which means the schema must
                // be exactly as the previous migration left it.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downgrading the sqlite database is not supported
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Down(ICommandFactory commandFactory)
        {
            // Any request to go back below version 128 ends here with this exception, and the
            // schema is left untouched.
            throw new NotSupportedException();
        }
    }
}
