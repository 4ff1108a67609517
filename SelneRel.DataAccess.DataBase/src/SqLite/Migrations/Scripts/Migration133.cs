/*
 * Adds a nullable CountryTypeValue column to three domicile data tables by rebuilding each one.
 * Each table is renamed to an Old name, the new layout is created under the original name, the
 * rows are copied with explicit column lists, and the Old table is dropped. Up runs all three
 * rebuilds as one script through a single command from the factory, in the order profit capital,
 * providence capital, real estate sale.
 */
using System.Data.Common;
using SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// New version for new database \SelneRel\2026\QuaveViaDb.sqlite
    /// - new field add CountryType
    /// </summary>
    [MigrationVersion(133)]
    internal class Migration133 : IDbMigration
    {
        /// <summary>
        /// Up expects each table to already hold every column its SELECT names, since the old
        /// columns are read by name. That includes ParisSecond in the first two tables and Canton
        /// and ParishSecond in the third, and the new tables keep those exact names. A row whose
        /// ZipCode, or whose CantonTypeValue or Canton, is NULL cannot be copied, because those
        /// columns are NOT NULL in the new layout. No transaction is opened here.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command after the script has run or thrown.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Every copied row gets NULL in CountryTypeValue, which sits second in both lists
                // so the positional pairing holds. For example, an old row (Id 5, CantonTypeValue
                // 3, ...) becomes (Id 5, NULL, 3, ...). The third table is laid out differently
                // from the first two. Its link column RealestateSaleDomicile_Id is nullable and
                // uses ON DELETE NO ACTION rather than CASCADE, and DomicileId is copied as a
                // plain NOT NULL integer with no foreign key.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field CountryType
                    --------------------------------------------------------------------------------------------------------



                    -- Profit capital

                    ALTER TABLE ProfitCapitalDomicileData  RENAME TO ProfitCapitalDomicileDataOld;

                    CREATE TABLE ProfitCapitalDomicileData ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      CountryTypeValue INTEGER NULL,
                      CantonTypeValue INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParisSecond text NULL,
                      ProfitCapitalDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id) ON DELETE CASCADE
                    );

                    INSERT INTO ProfitCapitalDomicileData 
                        ( 
                          Id,
                          CountryTypeValue,
                          CantonTypeValue,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParisSecond,
                          ProfitCapitalDomicileId
                        )
                    SELECT 
                          Id,
                          Null,
                          CantonTypeValue,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParisSecond,
                          ProfitCapitalDomicileId
                    FROM ProfitCapitalDomicileDataOld;

                    DROP TABLE IF EXISTS ProfitCapitalDomicileDataOld;




                    -- providence capital

                    ALTER TABLE ProvidencecapitalDomicileDatas  RENAME TO ProvidencecapitalDomicileDatasOld;

                    CREATE TABLE ProvidencecapitalDomicileDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      CountryTypeValue INTEGER NULL,
                      CantonTypeValue INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParisSecond text NULL,
                      ProvidencecapitalDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (ProvidencecapitalDomicileId) REFERENCES ProvidencecapitalDomiciles (Id) ON DELETE CASCADE
                    );

                    INSERT INTO ProvidencecapitalDomicileDatas 
                        ( 
                          Id,
                          CountryTypeValue,
                          CantonTypeValue,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParisSecond,
                          ProvidencecapitalDomicileId
                        )
                    SELECT 
                          Id,
                          Null,
                          CantonTypeValue,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParisSecond,
                          ProvidencecapitalDomicileId
                    FROM ProvidencecapitalDomicileDatasOld;

                    DROP TABLE IF EXISTS ProvidencecapitalDomicileDatasOld;




                    -- Realestate sale

                    ALTER TABLE RealestateSaleDomicileDatas  RENAME TO RealestateSaleDomicileDatasOld;

                    CREATE TABLE RealestateSaleDomicileDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      CountryTypeValue INTEGER NULL,
                      Canton INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParishSecond text NULL,
                      DomicileId INTEGER NOT NULL,
                      RealestateSaleDomicile_Id INTEGER NULL,
                      FOREIGN KEY (RealestateSaleDomicile_Id) REFERENCES RealestateSaleDomiciles (Id) ON DELETE NO ACTION
                    );

                    INSERT INTO RealestateSaleDomicileDatas 
                        ( 
                          Id,
                          CountryTypeValue,
                          Canton,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParishSecond,
                          DomicileId,
                          RealestateSaleDomicile_Id
                        )
                    SELECT 
                          Id,
                          Null,
                          Canton,
                          Municipality,
                          ZipCode,
                          City,
                          ParishLeading,
                          ParishSecond,
                          DomicileId,
                          RealestateSaleDomicile_Id
                    FROM RealestateSaleDomicileDatasOld;

                    DROP TABLE IF EXISTS RealestateSaleDomicileDatasOld;
                ";

                // This one call runs all three rebuilds in sequence, and the affected-row count it
                // returns is ignored.
                command.ExecuteNonQuery();
            }
        }
    }
}
