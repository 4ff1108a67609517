/*
 * Rebuilds VestedBenefitsAccount to add two required flags, HasDisabilityPayoutAccident and
 * HasDisabilityPayoutIllness. Up renames the table, creates the new layout, copies every row with
 * its Id and LobDetailsId unchanged and drops the renamed copy, all in one script. Down always
 * throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(191)]
    class Migration191 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Both flags are declared boolean NOT NULL, which SQLite's ADD COLUMN rejects
                // without a non-null default, so the table is recreated instead. Each existing
                // account is written with 0 in both flags, meaning false: an account with Balance
                // 12000.00 before the run keeps that balance and reads as having neither
                // disability payout.
                command.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- Add field HasDisabilityPayoutAccident to VestedBenefitsAccount Table
                -- Add field HasDisabilityPayoutIllness to VestedBenefitsAccount Table
                --------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE VestedBenefitsAccount RENAME TO VestedBenefitsAccountOld;

                CREATE TABLE VestedBenefitsAccount ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    AccountNumber text NULL,
                    ReportingDate datetime NULL,
                    Balance decimal(18,2) NULL,
                    ClosureDate datetime NULL,
                    InterestRate decimal(18,2) NULL,
                    HasDisabilityPayoutAccident boolean NOT NULL,
                    HasDisabilityPayoutIllness boolean NOT NULL,
                    LobDetailsId INTEGER NOT NULL,
                    FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                );

                -- Migrate data
                INSERT INTO VestedBenefitsAccount (
                    Id,
                    Description,
                    AccountNumber,
                    ReportingDate,
                    Balance,
                    ClosureDate,
                    InterestRate,
                    HasDisabilityPayoutAccident,
                    HasDisabilityPayoutIllness,
                    LobDetailsId
                )
                SELECT
                    Id,
                    Description,
                    AccountNumber,
                    ReportingDate,
                    Balance,
                    ClosureDate,
                    InterestRate,
                    0,
                    0,
                    LobDetailsId
                FROM VestedBenefitsAccountOld;

                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS VestedBenefitsAccountOld;
                ";
                // The whole script runs in this call. If a statement fails, those already run are
                // not undone here, because this method opens no transaction.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down always throws NotSupportedException; the two flags cannot be removed through
            // this class.
            throw new System.NotSupportedException();
        }
    }
}
