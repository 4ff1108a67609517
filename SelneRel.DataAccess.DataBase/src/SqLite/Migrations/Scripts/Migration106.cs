/*
 * Rebuilds the SQLite table ProfitCapitalDetails so that it keeps only the columns its new
 * definition lists. Older SQLite releases cannot drop a column with ALTER TABLE, so Up works
 * around that. It renames the table aside, creates the new shape under the original name, copies
 * every row across column by column and then drops the renamed table. The whole rebuild is one SQL
 * script run through a single command taken from the supplied factory. Down is not implemented, so
 * the step is one-way.
 */
using System.Data.Common;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Marks this class as migration step 106. The class holds no state, only the Up and Down
    /// scripts.
    /// </summary>
    [MigrationVersion(106)]
    class Migration106 : IDbMigration
    {
        /// <summary>
        /// Runs the rebuild script once. Any old column that the new CREATE TABLE does not name is
        /// not copied, so its values do not survive the drop.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command when the script has run, and also when
            // execution throws.
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // The statement order is required: the rename frees the name before CREATE TABLE
                // reuses it, and the copy must finish before the old table is dropped. Id is
                // copied explicitly so existing rows keep their keys, and SQLite then moves the
                // AUTOINCREMENT counter past the largest copied Id, so new rows continue after
                // them. An old row holding NULL in a column the new table declares NOT NULL makes
                // the INSERT fail. Deleting a ProfitCapitalDomicile row removes its details only
                // while SQLite foreign-key enforcement is on.
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Remove BookedTaxesCapital and TaxProvisionsCapital from ProfitCapitalDetails
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProfitCapitalDetails RENAME TO ProfitCapitalDetailsOld;

                    -- Create new table with correct structure
                    CREATE TABLE ProfitCapitalDetails ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      ProfitFederation decimal(18,2) NOT NULL,
                      ProfitCanton decimal(18,2) NOT NULL,
                      Capital decimal(18,2) NOT NULL,
                      ProfitCantonRegular decimal(18,2) NOT NULL,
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
                    INSERT INTO ProfitCapitalDetails ( 
                      Id,
                      ProfitFederation,
                      ProfitCanton,
                      Capital,
                      ProfitCantonRegular,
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
                      ProfitCantonRegular,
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

                // The scalar result is discarded; the call is made only to execute the script.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Throws on every call, so the dropped columns and their values cannot be restored
            // through this class.
            throw new System.NotSupportedException();
        }
    }
}
