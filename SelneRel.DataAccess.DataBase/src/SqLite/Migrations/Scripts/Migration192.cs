/*
 * Rebuilds the VestedBenefitsPolicy table so that it gains two nullable amount columns,
 * DisabilityCapitalIllness and DisabilityCapitalAccident. Up renames the live table to
 * VestedBenefitsPolicyOld, recreates VestedBenefitsPolicy with the wider layout, copies every row
 * and drops the old copy, all in one script. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(192)]
    class Migration192 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The INSERT lists its target columns by name, so the positional SELECT has to
                // follow that list rather than any other order. Here the two new columns get the
                // literal null, which their NULL declaration allows. All other columns, Id and
                // LobDetailsId among them, are copied as they are, so each policy stays attached
                // to its LobDetails row.
                command.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- Add field DisabilityCapitalAccident to VestedBenefitsAccount Table
                -- Add field DisabilityCapitalIllness to VestedBenefitsAccount Table
                --------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE VestedBenefitsPolicy RENAME TO VestedBenefitsPolicyOld;

                CREATE TABLE VestedBenefitsPolicy ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    ContractNumber text NULL,
                    RetirementCapital decimal(18,2) NULL,
                    ExpirationDateRetirement datetime NULL,
                    ExpirationDateDisability datetime NULL,
                    ExpirationDateDeath datetime NULL,
                    DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                    DisabilityPensionAccident decimal(18,2) NULL,
                    DisabilityPensionIllness decimal(18,2) NULL,
                    DeathCapitalAccident decimal(18,2) NULL,
                    DeathCapitalIllness decimal(18,2) NULL,
                    DisabilityCapitalIllness decimal(18,2) NULL,
                    DisabilityCapitalAccident decimal(18,2) NULL,
                    LobDetailsId INTEGER NOT NULL,
                    FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                );

                -- Migrate data
                INSERT INTO VestedBenefitsPolicy (
                    Id,
                    Description,
                    ContractNumber,
                    RetirementCapital,
                    ExpirationDateRetirement,
                    ExpirationDateDisability,
                    ExpirationDateDeath,
                    DisabilityPensionWaitingPeriodInDays,
                    DisabilityPensionAccident,
                    DisabilityPensionIllness,
                    DeathCapitalAccident,
                    DeathCapitalIllness,
                    DisabilityCapitalIllness,
                    DisabilityCapitalAccident,
                    LobDetailsId
                )
                SELECT
                    Id,
                    Description,
                    ContractNumber,
                    RetirementCapital,
                    ExpirationDateRetirement,
                    ExpirationDateDisability,
                    ExpirationDateDeath,
                    DisabilityPensionWaitingPeriodInDays,
                    DisabilityPensionAccident,
                    DisabilityPensionIllness,
                    DeathCapitalAccident,
                    DeathCapitalIllness,
                    null,
                    null,
                    LobDetailsId
                FROM VestedBenefitsPolicyOld;

                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS VestedBenefitsPolicyOld;
                ";
                // Worked case: a policy with DeathCapitalIllness 100000.00 before the run still
                // has 100000.00 after it, and both disability capital columns read NULL. Nothing
                // in this method opens a transaction, so if the script fails partway, the
                // statements already run stay applied.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // No reverse rebuild exists; Down always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
