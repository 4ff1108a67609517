/*
 * Adds the nullable column NetIncomeDeducted to IncomeDomicileTaxableValues. The script renames
 * the table, creates it anew with the extra column last, copies all rows and drops the renamed
 * table. One command carries the whole script and one ExecuteNonQuery runs it, so the copy reads
 * the old table before it is dropped. Copied rows get NULL in NetIncomeDeducted.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	[MigrationVersion(197)]
	internal class Migration197 : IDbMigration
	{
		public void Up(ICommandFactory commandFactory)
		{
			using (DbCommand command = commandFactory.CreateCommand())
			{
				// The SELECT list matches the INSERT list position by position, and the final NULL
				// fills NetIncomeDeducted. Id and IncomeDomicileId are copied unchanged, so each
				// row keeps its key and its parent. DiffAmountIncome and DiffAmountAssets are NOT
				// NULL, so an old row with NULL in either one stops the INSERT. Where foreign keys
				// are enforced, deleting an IncomeDomiciles row deletes its taxable values through
				// the cascade. PrivilegedDividend keeps a bare decimal type, which in SQLite
				// carries NUMERIC affinity just like decimal(18,2).
				command.CommandText = @"
					--------------------------------------------------------------------------------------------------------
					-- Add New field Special value netincome deducted
					--------------------------------------------------------------------------------------------------------
				   
					-- Income asset

					ALTER TABLE IncomeDomicileTaxableValues  RENAME TO IncomeDomicileTaxableValuesOld;

					CREATE TABLE IncomeDomicileTaxableValues ( 
					  Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
					  PrivilegedAssets decimal(18,2) NULL,
					  PrivilegedIncomeCanton decimal(18,2) NULL,
					  PrivilegedIncomeFederation decimal(18,2) NULL,
					  RatedefAssets decimal(18,2) NULL,
					  RatedefIncomeCanton decimal(18,2) NULL,
					  RatedefIncomeFederation decimal(18,2) NULL,
					  TaxableIncomeCanton decimal(18,2) NULL,
					  TaxableIncomeFederation decimal(18,2) NULL,
					  TaxableAssets decimal(18,2) NULL,
					  DiffAmountIncome decimal(18,2) NOT NULL,
					  DiffAmountAssets decimal(18,2) NOT NULL,
					  InvestmentIncome decimal(18,2) NULL,
					  TotalSocialDeductions decimal(18,2) NULL,
					  NetIncome decimal(18,2) NULL,
					  RebateGe decimal(18,2) NULL,
					  MovablePropertyIncome decimal(18,2) NULL,
					  SecondIncome decimal(18,2) NULL,
					  IncomeDomicileId INTEGER NOT NULL,
					  PrivilegedDividend decimal NULL,
					  NetIncomeDeducted decimal(18,2) NULL,
					  FOREIGN KEY (IncomeDomicileId) REFERENCES IncomeDomiciles (Id) ON DELETE CASCADE
					);

					INSERT INTO IncomeDomicileTaxableValues 
						( 
						  Id,
						  PrivilegedAssets,
						  PrivilegedIncomeCanton,
						  PrivilegedIncomeFederation,
						  RatedefAssets,
						  RatedefIncomeCanton,
						  RatedefIncomeFederation,
						  TaxableIncomeCanton,
						  TaxableIncomeFederation,
						  TaxableAssets,
						  DiffAmountIncome,
						  DiffAmountAssets,
						  InvestmentIncome,
						  TotalSocialDeductions,
						  NetIncome,
						  RebateGe,
						  MovablePropertyIncome,
						  SecondIncome,
						  IncomeDomicileId,
						  PrivilegedDividend,
						  NetIncomeDeducted
						)
					SELECT 
						 Id,
						  PrivilegedAssets,
						  PrivilegedIncomeCanton,
						  PrivilegedIncomeFederation,
						  RatedefAssets,
						  RatedefIncomeCanton,
						  RatedefIncomeFederation,
						  TaxableIncomeCanton,
						  TaxableIncomeFederation,
						  TaxableAssets,
						  DiffAmountIncome,
						  DiffAmountAssets,
						  InvestmentIncome,
						  TotalSocialDeductions,
						  NetIncome,
						  RebateGe,
						  MovablePropertyIncome,
						  SecondIncome,
						  IncomeDomicileId,
						  PrivilegedDividend,
						  NULL
					FROM IncomeDomicileTaxableValuesOld;

					DROP TABLE IF EXISTS IncomeDomicileTaxableValuesOld;              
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
