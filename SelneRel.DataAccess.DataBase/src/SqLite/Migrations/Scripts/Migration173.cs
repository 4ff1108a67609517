/*
 * Creates four new SQLite tables in a chain. IxsaNiaVariants belongs to a Dossier, each
 * ProvidencecapitalPersons row belongs to a variant, and IxsaNiaCapitalPayments and
 * IxsaNiaContracts rows each belong to a person. Each link is a NOT NULL foreign key declared ON
 * DELETE CASCADE, so when SQLite enforces foreign keys, deleting a dossier removes its variants,
 * their persons, and those persons' payments and contracts. Every CREATE uses IF NOT EXISTS, so
 * tables that already exist are left as they are. Up runs the script in one command, and Down
 * throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

/// <summary>
/// Version number 173 for this migration, next after 172.
/// </summary>
[MigrationVersion(173)]
internal class Migration173 : IDbMigration
{
    public void Up(ICommandFactory commandFactory)
    {
        // The foreign-key columns are named Providence3ARoi...Id, while the tables they point at
        // are named IxsaNiaVariants and ProvidencecapitalPersons. Mappings must use
        // the exact names written here.
        using var command = commandFactory.CreateCommand();
        // The tables are created parent first, so the order of the statements follows the order of
        // the cascade chain. Because of IF NOT EXISTS, a table that already exists keeps its
        // current columns even if they differ from the ones written here. IncomeTaxPayerId and
        // IncomeVariantId are plain nullable integers with no foreign key, so SQLite neither
        // checks them nor cascades through them. Sequence is NOT NULL in three of the tables, so
        // inserts must always supply it.
        command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- create datastructure for providence capital roi module
                    --------------------------------------------------------------------------------------------------------

                    -- Create new table
                    CREATE TABLE IF NOT EXISTS IxsaNiaVariants
                    (
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      Sequence INTEGER NOT NULL,
                      IncomeTaxPayerId INTEGER NULL,
                      IncomeVariantId INTEGER NULL,
                      DossierId INTEGER NOT NULL,
                      FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE
                    );

                    -- create new table
                    CREATE TABLE IF NOT EXISTS ProvidencecapitalPersons 
                    (
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      PersonDescription text NULL,
                      DateOfBirth datetime NULL,
                      Gender INTEGER NULL,
                      Providence3ARoiVariantId INTEGER NOT NULL,
                      FOREIGN KEY (Providence3ARoiVariantId) REFERENCES IxsaNiaVariants (Id) ON DELETE CASCADE
                    );

                    -- create new table
                    CREATE TABLE IF NOT EXISTS IxsaNiaCapitalPayments 
                    (
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Year INTEGER NOT NULL,
                      Capital decimal(18,2) NOT NULL,
                      Sequence INTEGER NOT NULL,
                      Providence3ARoiPersonId INTEGER NOT NULL,
                      FOREIGN KEY (Providence3ARoiPersonId) REFERENCES ProvidencecapitalPersons (Id) ON DELETE CASCADE
                    );

                    -- create new table
                    CREATE TABLE IF NOT EXISTS IxsaNiaContracts 
                    (
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      ProductAId text NULL,
                      ProductBId text NULL,
                      ExpectedYieldRateA decimal(18,2) NULL,
                      ExpectedYieldRateB decimal(18,2) NULL,
                      ExpirationAge INTEGER NULL,
                      YearlyPayment decimal(18,2) NOT NULL,
                      StartingCapital decimal(18,2) NOT NULL,
                      GuaranteedMaturityCapital decimal(18,2) NULL,
                      SurplusMaturityCapital decimal(18,2) NULL,
                      Description text NULL,
                      Sequence INTEGER NOT NULL,
                      IsExpectedYieldRateCalculated INTEGER NOT NULL,
                      GuaranteedMaturityCapital3B decimal(18,2) NULL,
                      IncludingReinvestment boolean NOT NULL,
                      Providence3ARoiPersonId INTEGER NOT NULL,
                      FOREIGN KEY (Providence3ARoiPersonId) REFERENCES ProvidencecapitalPersons (Id) ON DELETE CASCADE
                    );
                ";
        // Runs the four CREATE statements in one call; no data is copied, because every table
        // starts empty or keeps its existing rows.
        command.ExecuteNonQuery();
    }

    public void Down(ICommandFactory commandFactory)
    {
        // Always throws NotSupportedException; the new tables are not removed on rollback.
        throw new System.NotSupportedException();
    }
}
