/*
 * Migration step 101 rebuilds two tables in place, because SQLite cannot change an existing
 * column's constraints. OasiNonGainfulCalculators is recreated with RetiredDateLeading allowed to
 * be NULL. Versions is recreated with Version as its primary key and only Version and UpdateDate
 * as columns. MigrationManager finds the class through its attribute and calls Up inside its
 * update transaction whenever the stored maximum version is below 101. Once Up returns, it inserts
 * 101 into the freshly built Versions table.
 */
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  /// <summary>
  /// The manager runs migrations in ascending order of this number, and only those above the stored
  /// database version. So 101 places this step right after Initial100, and databases already at 101
  /// or later skip it.
  /// </summary>
  [MigrationVersion(101)]
  internal class Migration101 : IDbMigration
  {
    /// <summary>
    /// Works through the factory's connection and transaction, so the rebuild commits or rolls back
    /// together with the version row the manager writes afterwards. An exception from here is
    /// logged by the manager and rethrown, and Update then rolls back.
    /// </summary>
    public void Up(ICommandFactory commandFactory)
    {
      using (var cmd = commandFactory.CreateCommand()) {
        // The statements depend on their order: the rename frees the name for CREATE TABLE, the
        // copy reads from the renamed table, and only then is it dropped. Id is copied explicitly
        // so rows keep their keys and the DossierId and FamilyId references still match. A column
        // added to a new table must go into both the INSERT and the SELECT list, since INSERT ...
        // SELECT matches values by position.
        cmd.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Change column type of OasiNonGainfulCalculators.RetiredDateLeading to Nullable
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE OasiNonGainfulCalculators RENAME TO OasiNonGainfulCalculatorsOld;

                    -- Create new table with correct structure
                    CREATE TABLE OasiNonGainfulCalculators ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Year INTEGER NOT NULL,
                      IsFullyEmployedLeading boolean NOT NULL,
                      IsFullyEmployedSecond boolean NOT NULL,
                      HasDomicileOutsideChLeading boolean NOT NULL,
                      HasDomicileOutsideChSecond boolean NOT NULL,
                      GrossIncomeLeading decimal(18,2) NOT NULL,
                      GrossIncomeSecond decimal(18,2) NOT NULL,
                      AllowanceRetiredLeading decimal(18,2) NOT NULL,
                      AllowanceRetiredSecond decimal(18,2) NOT NULL,
                      OasiContributionEmploymentLeading decimal(18,2) NOT NULL,
                      OasiContributionEmploymentSecond decimal(18,2) NOT NULL,
                      ArrivalChLeading datetime NULL,
                      ArrivalChSecond datetime NULL,
                      DepartureChLeading datetime NULL,
                      DepartureChSecond datetime NULL,
                      DeceaseDateLeading datetime NULL,
                      DeceaseDateSecond datetime NULL,
                      RetiredDateLeading datetime NULL,
                      RetiredDateSecond datetime NULL,
                      DossierId INTEGER NOT NULL,
                      FamilyId INTEGER NULL,
                      FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE,
                      FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE NO ACTION
                    );

                    -- Migrate data
                    INSERT INTO OasiNonGainfulCalculators(
                      Id,
                      Year,
                      IsFullyEmployedLeading,
                      IsFullyEmployedSecond,
                      HasDomicileOutsideChLeading,
                      HasDomicileOutsideChSecond,
                      GrossIncomeLeading,
                      GrossIncomeSecond,
                      AllowanceRetiredLeading,
                      AllowanceRetiredSecond,
                      OasiContributionEmploymentLeading,
                      OasiContributionEmploymentSecond,
                      ArrivalChLeading,
                      ArrivalChSecond,
                      DepartureChLeading,
                      DepartureChSecond,
                      DeceaseDateLeading,
                      DeceaseDateSecond,
                      RetiredDateLeading,
                      RetiredDateSecond,
                      DossierId,
                      FamilyId
                    )
                    SELECT 
                      Id,
                      Year,
                      IsFullyEmployedLeading,
                      IsFullyEmployedSecond,
                      HasDomicileOutsideChLeading,
                      HasDomicileOutsideChSecond,
                      GrossIncomeLeading,
                      GrossIncomeSecond,
                      AllowanceRetiredLeading,
                      AllowanceRetiredSecond,
                      OasiContributionEmploymentLeading,
                      OasiContributionEmploymentSecond,
                      ArrivalChLeading,
                      ArrivalChSecond,
                      DepartureChLeading,
                      DepartureChSecond,
                      DeceaseDateLeading,
                      DeceaseDateSecond,
                      RetiredDateLeading,
                      RetiredDateSecond,
                      DossierId,
                      FamilyId
                    FROM OasiNonGainfulCalculatorsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;


                    --------------------------------------------------------------------------------------------------------
                    -- Correct Versions table (Remove id column)
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE Versions RENAME TO VersionsOld;

                    CREATE TABLE Versions ( 
                      Version INTEGER NOT NULL,
                      UpdateDate datetime NOT NULL,
                      PRIMARY KEY (Version)
                    );

                    -- Migrate data
                    INSERT INTO Versions(
                      Version,
                      UpdateDate
                    )
                    SELECT 
                      Version,
                      UpdateDate
                    FROM VersionsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS VersionsOld;";
        // The whole script is sent as one command text and its scalar result is ignored. The
        // Versions rebuild works with SetCurrentDbVersion because the new table keeps the Version
        // and UpdateDate columns that the later insert names.
        cmd.ExecuteScalar();
      }
    }

    /// <summary>
    /// Left empty; MigrationManager never calls Down, so this step has no downgrade path.
    /// </summary>
    public void Down(ICommandFactory commandFactory)
    {
      // not required
    }
  }
}
