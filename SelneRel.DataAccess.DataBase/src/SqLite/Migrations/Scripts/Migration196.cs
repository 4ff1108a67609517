/*
 * Adds two nullable integer columns, CantonLeading and CantonSecond, to OasiNonGainfulCalculators
 * by rebuilding the table. The script renames the existing table, creates a new one with the full
 * column list, copies every row across, then drops the renamed copy. Up sends all of these
 * statements as one command text through a single ExecuteNonQuery call, so they run in the order
 * written. Existing rows get NULL in both new columns.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	[MigrationVersion(196)]
	internal class Migration196 : IDbMigration
	{
		public void Up(ICommandFactory commandFactory)
		{
			// The command comes from the factory, and the using block disposes it after
			// ExecuteNonQuery returns or throws.
			using (DbCommand command = commandFactory.CreateCommand())
			{
				// The rename must come first so the name is free for CREATE TABLE, and the old
				// table can only be dropped after the INSERT ... SELECT has read it. The DROP
				// TABLE IF EXISTS before CREATE has nothing to remove once the rename has
				// succeeded. The INSERT pairs columns by their position in the two lists, so the
				// two trailing NULLs land in CantonLeading and CantonSecond. Copying Id keeps each
				// row's key. An old row holding NULL in a NOT NULL column such as Year or
				// DossierId would make the INSERT fail.
				command.CommandText = @"

				------------------------------------------------------------------------------------------------------------
				 -- add fields to OasiNonGainfulCalculators:
					-- CantonLeading
					-- CantonSecond
				------------------------------------------------------------------------------------------------------------
				-- Rename current table
				ALTER TABLE OasiNonGainfulCalculators  RENAME TO OasiNonGainfulCalculatorsOld;

				-- Create table
				DROP TABLE IF EXISTS OasiNonGainfulCalculators;
				CREATE TABLE OasiNonGainfulCalculators(
					Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
					Description text NULL,
					Year INTEGER NOT NULL,
					IsFullyEmployedLeading boolean NOT NULL,
					IsFullyEmployedSecond boolean NOT NULL,
					HasDomicileOutsideChLeading boolean NOT NULL,
					HasDomicileOutsideChSecond boolean NOT NULL,
					GrossIncomeLeading decimal(18, 2) NOT NULL,
					GrossIncomeSecond decimal(18, 2) NOT NULL,
					ArrivalChLeading datetime NULL,
					ArrivalChSecond datetime NULL,
					DepartureChLeading datetime NULL,
					DepartureChSecond datetime NULL,
					DeceaseDateLeading datetime NULL,
					DeceaseDateSecond datetime NULL,
					AdministrationCostRateLeading decimal(18, 2) NULL,
					AdministrationCostRateSecond decimal(18, 2) NULL,
					Partnership INTEGER NULL,
					NameLeading text NULL,
					NameSecond text NULL,
					GenderLeading INTEGER NULL,
					GenderSecond INTEGER NULL,
					DateOfBirthLeading datetime NULL,
					DateOfBirthSecond datetime NULL,
					DossierId INTEGER NOT NULL,
					FamilyId INTEGER NULL,
					IsAllowanceRetirementDesiredLeading boolean NULL,
					IsAllowanceRetirementDesiredSecond boolean NULL,
					CantonLeading INTEGER NULL,
					CantonSecond INTEGER NULL,
					FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE,
					FOREIGN KEY(FamilyId) REFERENCES Families(Id) ON DELETE NO ACTION
					);

				 -- Migrate data
				INSERT INTO OasiNonGainfulCalculators 
				(
					Id,
					Description,
					Year,
					IsFullyEmployedLeading,
					IsFullyEmployedSecond,
					HasDomicileOutsideChLeading,
					HasDomicileOutsideChSecond,
					GrossIncomeLeading,
					GrossIncomeSecond,
					ArrivalChLeading,
					ArrivalChSecond,
					DepartureChLeading,
					DepartureChSecond,
					DeceaseDateLeading,
					DeceaseDateSecond,
					AdministrationCostRateLeading,
					AdministrationCostRateSecond,
					Partnership,
					NameLeading,
					NameSecond,
					GenderLeading,
					GenderSecond,
					DateOfBirthLeading,
					DateOfBirthSecond,
					DossierId,
					FamilyId,
					IsAllowanceRetirementDesiredLeading,
					IsAllowanceRetirementDesiredSecond,
					CantonLeading,
					CantonSecond
				)
				SELECT
					Id,
					Description,
					Year,
					IsFullyEmployedLeading,
					IsFullyEmployedSecond,
					HasDomicileOutsideChLeading,
					HasDomicileOutsideChSecond,
					GrossIncomeLeading,
					GrossIncomeSecond,
					ArrivalChLeading,
					ArrivalChSecond,
					DepartureChLeading,
					DepartureChSecond,
					DeceaseDateLeading,
					DeceaseDateSecond,
					AdministrationCostRateLeading,
					AdministrationCostRateSecond,
					Partnership,
					NameLeading,
					NameSecond,
					GenderLeading,
					GenderSecond,
					DateOfBirthLeading,
					DateOfBirthSecond,
					DossierId,
					FamilyId,
					IsAllowanceRetirementDesiredLeading,
					IsAllowanceRetirementDesiredSecond,
					NULL,
					NULL
				FROM OasiNonGainfulCalculatorsOld;

				-- Remove old table
				DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;   
				";
				command.ExecuteNonQuery();
			}
		}

		public void Down(ICommandFactory commandFactory)
		{
			throw new NotImplementedException();
		}
	}
}
