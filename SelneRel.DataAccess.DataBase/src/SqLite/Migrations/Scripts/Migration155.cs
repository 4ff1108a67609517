/*
 * Replaces the three OasiSelfEmployed tables with fresh, empty ones. Each table is dropped if
 * present and then created again, and no rows are copied, so any self-employed data stored before
 * this migration is discarded. OasiSelfEmployed rows belong to Dossiers.
 * OasiSelfEmployedEquityCapital and OasiSelfEmployedRelevantIncome rows each belong to
 * OasiSelfEmployed, and all three links delete in cascade. Down is not supported.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(155)]
    internal class Migration155 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // OasiSelfEmployedEquityCapital is created before the OasiSelfEmployed table it
                // references. SQLite accepts this because a foreign key names its parent table and
                // is only checked when rows change. The IF EXISTS guards let the script run
                // whether or not each table was present. With enforcement on, deleting a dossier
                // removes its OasiSelfEmployed rows and, through them, their equity capital and
                // relevant income rows.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Recreate oasi self employed data structure => DATA WILL NOT BE MERGED
                    --------------------------------------------------------------------------------------------------------

                    DROP TABLE IF EXISTS OasiSelfEmployedEquityCapital;
                    CREATE TABLE OasiSelfEmployedEquityCapital(
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        EquityCapitalBalance decimal(18, 2) NOT NULL,
                        BookValueRealEstates decimal(18, 2) NOT NULL,
                        TaxValueRealEstates decimal(18, 2) NOT NULL,
                        MortgageAmount decimal(18, 2) NOT NULL,
                        OasiSelfEmployedId INTEGER NOT NULL,
                        FOREIGN KEY(OasiSelfEmployedId) REFERENCES OasiSelfEmployed(Id) ON DELETE CASCADE
                        );

                    DROP TABLE IF EXISTS OasiSelfEmployed;
                    CREATE TABLE OasiSelfEmployed(
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        Year INTEGER NOT NULL,
                        Name text NULL,
                        Gender INTEGER NULL,
                        DateOfBirth datetime NULL,
                        NetIncomeRelevant decimal(18, 2) NULL,
                    AdministrationCostsRate decimal(18, 2) NULL,
                    FamilyCompensationFundRate decimal(18, 2) NULL,
                    ContributionsRegistered decimal(18, 2) NOT NULL,
                        DossierId INTEGER NOT NULL,
                        FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE
                        );

                    DROP TABLE IF EXISTS OasiSelfEmployedRelevantIncome;
                    CREATE TABLE OasiSelfEmployedRelevantIncome(
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        NetProfit decimal(18, 2) NOT NULL,
                        OwnersWage decimal(18, 2) NOT NULL,
                        PrivateShared decimal(18, 2) NOT NULL,
                        FamilyAllowances decimal(18, 2) NOT NULL,
                        OtherWages decimal(18, 2) NOT NULL,
                        MortgageInterests decimal(18, 2) NOT NULL,
                        LobPurchases decimal(18, 2) NOT NULL,
                        OasiSelfEmployedId INTEGER NOT NULL,
                        FOREIGN KEY(OasiSelfEmployedId) REFERENCES OasiSelfEmployed(Id) ON DELETE CASCADE
                        );
                ";
                // Runs the whole script at once. It reads no existing rows, so it ends in the same
                // empty state whether or not self-employed data existed.
                cmd.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Throws NotSupportedException on every call; this migration has no reverse step.
            throw new System.NotSupportedException();
        }
    }
}
