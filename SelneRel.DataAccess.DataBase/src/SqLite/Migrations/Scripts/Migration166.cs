/*
 * Rebuilds six SQLite tables so that each carries its foreign key column and constraint under the
 * intended name, then replaces the foreign-key indexes to match. Up sends one multi-statement
 * script through a single command from the command factory, and Down refuses to run. For each
 * table the script renames the live table to a name ending in Old, creates a fresh table with the
 * target columns and an ON DELETE CASCADE foreign key, copies every row including its Id, and
 * drops the Old copy. Only RealestateSaleDomicileDatas changes a column name, reading DomicileId
 * and writing RealestateSaleDomicileId; the other five tables copy their columns one to one.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

[MigrationVersion(166)]
internal class Migration166 : IDbMigration
{
	/// <summary>
	/// Runs the whole rebuild in one ExecuteNonQuery call, so the order inside the script matters.
	/// Each table is renamed before its replacement is created, because the new table takes the old
	/// name. Rows are copied before the Old table is dropped. ProvidencecapitalDomiciles and
	/// RealestateSaleDomiciles are rebuilt before the tables whose foreign keys point at them.
	/// Copying Id explicitly keeps the keys that child rows refer to: a payment with
	/// ProvidencecapitalDomicileId 7 still points at the domicile whose Id is 7 after both tables
	/// are rebuilt.
	/// </summary>
	public void Up(ICommandFactory commandFactory)
	{
		// The using declaration disposes the command when Up returns or throws, so the command
		// does not outlive this call. The factory decides which connection and transaction, if
		// any, the command is bound to. Nothing in this class opens, commits or rolls back
		// anything itself.
		using var command = commandFactory.CreateCommand();
		// Every Old table must have each column listed in its SELECT, and
		// RealestateSaleDomicileDatasOld must still have DomicileId, or the statement fails.
		// Columns declared NOT NULL in the new tables, such as Sequence, or Canton in
		// RealestateSaleDomicileDatas, reject any row whose old value is NULL. The new tables use
		// AUTOINCREMENT and receive explicit Ids, so SQLite records the largest copied Id: if the
		// highest copied Id is 40, the next inserted row gets at least 41. Each new index name is
		// dropped before its CREATE INDEX, because that statement has no IF NOT EXISTS and would
		// otherwise fail on a name that already exists.
		command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- InheritanceGiftDomiciles: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE InheritanceGiftDomiciles RENAME TO InheritanceGiftDomicilesOld;

                    -- Create new table with correct structure
			            CREATE TABLE InheritanceGiftDomiciles(
			                Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
			                Description text NULL,
			                Sequence INTEGER NOT NULL,
			                IsRealEstate boolean NOT NULL,
			                Canton INTEGER NULL,
			                Municipality text NULL,
			                RealestateTransferTaxType INTEGER NOT NULL,
			                IsSelfHabitated boolean NOT NULL,
			                InheritanceGiftTaxPayerId INTEGER NOT NULL,
			                FOREIGN KEY(InheritanceGiftTaxPayerId) REFERENCES InheritanceGiftTaxPayers(Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO InheritanceGiftDomiciles ( 
                            Id,
			                Description,
			                Sequence,
			                IsRealEstate,
			                Canton,
			                Municipality,
			                RealestateTransferTaxType,
			                IsSelfHabitated,
			                InheritanceGiftTaxPayerId
                    )
                    SELECT 
                            Id,
			                Description,
			                Sequence,
			                IsRealEstate,
			                Canton,
			                Municipality,
			                RealestateTransferTaxType,
			                IsSelfHabitated,
			                InheritanceGiftTaxPayerId
                    FROM InheritanceGiftDomicilesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS InheritanceGiftDomicilesOld;


                    --------------------------------------------------------------------------------------------------------
                    -- ProvidencecapitalDomiciles: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvidencecapitalDomiciles RENAME TO ProvidencecapitalDomicilesOld;

                    -- Create new table with correct structure
			            CREATE TABLE ProvidencecapitalDomiciles(
			                Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                            TaxAtSource boolean NOT NULL,
                            TaxAtSourceCanton INTEGER NULL,
                            Year INTEGER NOT NULL,
                            TariffValue INTEGER NULL,
                            TariffFederationValue INTEGER NULL,
                            ChildrenCount INTEGER NULL,
                            ChildrenResponsibilityValue INTEGER NULL,
                            AgeLeading INTEGER NULL,
                            AgeSecond INTEGER NULL,
                            Sequence INTEGER NOT NULL,
                            ProvidencecapitalTaxPayerId INTEGER NOT NULL,
                            FOREIGN KEY (ProvidencecapitalTaxPayerId) REFERENCES ProvidencecapitalTaxPayers (Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO ProvidencecapitalDomiciles ( 
                            Id,
                            TaxAtSource,
                            TaxAtSourceCanton,
                            Year,
                            TariffValue,
                            TariffFederationValue,
                            ChildrenCount,
                            ChildrenResponsibilityValue,
                            AgeLeading,
                            AgeSecond,
                            Sequence,
                            ProvidencecapitalTaxPayerId
                    )
                    SELECT 
                            Id,
                            TaxAtSource,
                            TaxAtSourceCanton,
                            Year,
                            TariffValue,
                            TariffFederationValue,
                            ChildrenCount,
                            ChildrenResponsibilityValue,
                            AgeLeading,
                            AgeSecond,
                            Sequence,
                            ProvidencecapitalTaxPayerId
                    FROM ProvidencecapitalDomicilesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProvidencecapitalDomicilesOld;

                    --------------------------------------------------------------------------------------------------------
                    -- ProvidencecapitalPayments: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvidencecapitalPayments RENAME TO ProvidencecapitalPaymentsOld;

                    -- Create new table with correct structure
			        CREATE TABLE ProvidencecapitalPayments(
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        Amount decimal(18,2) NOT NULL,
                        ForLeading boolean NOT NULL,
                        OnlyRatedefining boolean NOT NULL,
                        ProvidencecapitalTypeValue INTEGER NOT NULL,
                        ProvidencecapitalDomicileId INTEGER NOT NULL,
                        FOREIGN KEY (ProvidencecapitalDomicileId) REFERENCES ProvidencecapitalDomiciles (Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO ProvidencecapitalPayments ( 
                        Id,
                        Amount,
                        ForLeading,
                        OnlyRatedefining,
                        ProvidencecapitalTypeValue,
                        ProvidencecapitalDomicileId
                    )
                    SELECT 
                        Id,
                        Amount,
                        ForLeading,
                        OnlyRatedefining,
                        ProvidencecapitalTypeValue,
                        ProvidencecapitalDomicileId
                    FROM ProvidencecapitalPaymentsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProvidencecapitalPaymentsOld;

                    --------------------------------------------------------------------------------------------------------
                    -- RealestateInvestments: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateInvestments RENAME TO RealestateInvestmentsOld;

                    -- Create new table with correct structure
			        CREATE TABLE RealestateInvestments ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Date datetime NULL,
                      Amount decimal(18,2) NOT NULL,
                      RealestateSaleTaxableValueId INTEGER NOT NULL,
                      FOREIGN KEY (RealestateSaleTaxableValueId) REFERENCES RealestateSaleTaxableValues (Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO RealestateInvestments ( 
                        Id,
                        Date,
                        Amount,
                        RealestateSaleTaxableValueId
                    )
                    SELECT 
                        Id,
                        Date,
                        Amount,
                        RealestateSaleTaxableValueId
                    FROM RealestateInvestmentsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateInvestmentsOld;

                    --------------------------------------------------------------------------------------------------------
                    -- RealestateSaleDomiciles: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateSaleDomiciles RENAME TO RealestateSaleDomicilesOld;

                    -- Create new table with correct structure
			        CREATE TABLE RealestateSaleDomiciles ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      SaleDate datetime NOT NULL,
                      Sequence INTEGER NOT NULL,
                      IsSelfHabitated boolean NOT NULL,
                      RealestateSaleTaxPayerId INTEGER NOT NULL,
                      FOREIGN KEY (RealestateSaleTaxPayerId) REFERENCES RealestateSaleTaxPayers (Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO RealestateSaleDomiciles ( 
                      Id,
                      SaleDate,
                      Sequence,
                      IsSelfHabitated,
                      RealestateSaleTaxPayerId
                    )
                    SELECT 
                      Id,
                      SaleDate,
                      Sequence,
                      IsSelfHabitated,
                      RealestateSaleTaxPayerId
                    FROM RealestateSaleDomicilesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleDomicilesOld;


                    --------------------------------------------------------------------------------------------------------
                    -- RealestateSaleDomicileDatas: Correct Foreignkey name
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateSaleDomicileDatas RENAME TO RealestateSaleDomicileDatasOld;

                    -- Create new table with correct structure
                    CREATE TABLE RealestateSaleDomicileDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      CountryTypeValue INTEGER NULL,
                      Canton INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParishSecond text NULL,
                      RealestateSaleDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (RealestateSaleDomicileId) REFERENCES RealestateSaleDomiciles (Id) ON DELETE CASCADE);

                    -- Migrate data
                    INSERT INTO RealestateSaleDomicileDatas ( 
                      Id,
                      CountryTypeValue,
                      Canton,
                      Municipality,
                      ZipCode,
                      City,
                      ParishLeading,
                      ParishSecond,
                      RealestateSaleDomicileId
                    )
                    SELECT 
                      Id,
                      CountryTypeValue,
                      Canton,
                      Municipality,
                      ZipCode,
                      City,
                      ParishLeading,
                      ParishSecond,
                      DomicileId
                    FROM RealestateSaleDomicileDatasOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleDomicileDatasOld;


                    --------------------------------------------------------------------------------------------------------
                    -- Delete old indexes
                    --------------------------------------------------------------------------------------------------------
                    DROP INDEX IF EXISTS IX_FK_InheritanceGiftDomicileEntity_TaxPayer;
                    DROP INDEX IF EXISTS IX_FK_ProvidenceCapitalDomicileEntity_TaxPayer;
                    DROP INDEX IF EXISTS IX_FK_ProvidenceCapitalPaymentEntity_Domicile;
                    DROP INDEX IF EXISTS IX_FK_RealestateInvestmentEntity_TaxableValue;
                    DROP INDEX IF EXISTS IX_FK_RealestateSaleDomicileEntity_TaxPayer;
                    DROP INDEX IF EXISTS IX_FK_RealestateSaleDomicileDataEntity_RealestateSaleDomicile;



                    --------------------------------------------------------------------------------------------------------
                    -- Add new indexes
                    --------------------------------------------------------------------------------------------------------

                    DROP INDEX IF EXISTS IX_FK_InheritanceGiftDomicileEntity_InheritanceGiftTaxPayer;
                    CREATE INDEX IX_FK_InheritanceGiftDomicileEntity_InheritanceGiftTaxPayer ON InheritanceGiftDomiciles(InheritanceGiftTaxPayerId);

                    DROP INDEX IF EXISTS IX_FK_ProvidenceCapitalDomicileEntity_ProvidencecapitalTaxPayer;
                    CREATE INDEX IX_FK_ProvidenceCapitalDomicileEntity_ProvidencecapitalTaxPayer ON ProvidencecapitalDomiciles(ProvidencecapitalTaxPayerId);

                    DROP INDEX IF EXISTS IX_FK_ProvidenceCapitalPaymentEntity_ProvidencecapitalDomicile;
                    CREATE INDEX IX_FK_ProvidenceCapitalPaymentEntity_ProvidencecapitalDomicile ON ProvidencecapitalPayments(ProvidencecapitalDomicileId);

                    DROP INDEX IF EXISTS IX_FK_RealestateInvestmentEntity_RealestateSaleTaxableValue;
                    CREATE INDEX IX_FK_RealestateInvestmentEntity_RealestateSaleTaxableValue ON RealestateInvestments(RealestateSaleTaxableValueId);

                    DROP INDEX IF EXISTS IX_FK_RealestateSaleDomicileEntity_RealestateSaleTaxPayer;
                    CREATE INDEX IX_FK_RealestateSaleDomicileEntity_RealestateSaleTaxPayer ON RealestateSaleDomiciles(RealestateSaleTaxPayerId);

                    DROP INDEX IF EXISTS IX_FK_RealestateSaleDomicileDataEntity_RealestateSaleDomicile;
                    CREATE INDEX IX_FK_RealestateSaleDomicileDataEntity_RealestateSaleDomicile ON RealestateSaleDomicileDatas(RealestateSaleDomicileId);

                ";

		// ExecuteNonQuery runs the script's statements in order, and its returned row count is
		// discarded because no value from it is needed. If any statement throws, the exception
		// leaves Up and the statements before it are not undone here. Whether those earlier
		// statements persist depends on the transaction, if any, that the command factory
		// attaches.
		_ = command.ExecuteNonQuery();
	}

	/// <summary>
	/// Down has no reverse script, so the old table layouts and index names are never recreated and
	/// this migration can only be applied forward.
	/// </summary>
	public void Down(ICommandFactory commandFactory)
	{
		// Any caller that tries to revert version 166 receives NotSupportedException rather than a
		// partial rollback.
		throw new NotSupportedException();
	}
}
