/*
 * Rewrites OasiCalculationMethodType on ProvisionVariants from values held on the variant itself,
 * on its Provision rows, and on OasiSimplified rows reached through FirstPillarDetails. The UPDATE
 * statements run in sequence in one command. After the first step, each step only touches variants
 * still at 0, so statement order decides which value wins. Down refuses to run.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(151)]
    internal class Migration151 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // The first UPDATE moves every variant at 1 to 3 before any later step writes 1,
                // so variants set to 1 further down are not caught by it. The steps writing 2 run
                // before those writing 1, and a variant no longer at 0 is skipped from then on.
                // Example: a variant at 0 where one provision's OasiSimplified row holds 1 and
                // another Provision row holds 2 becomes 2 in the second UPDATE and keeps 2. Rows
                // are joined through Provision.ProvisionVariantId, FirstPillarDetails.ProvisionId
                // and OasiSimplified.FirstPillarId.
                command.CommandText = @"

            -- spezialfall IK(hat kein subtyp)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 3
            WHERE   ProvisionVariants.OasiCalculationMethodType = 1;



            -- max(ab details)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 2
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                         INNER JOIN FirstPillarDetails fpd 
                            ON fpd.ProvisionId = Provision.Id 
                        INNER JOIN OasiSimplified os 
                            ON os.FirstPillarId = fpd.Id 
                        WHERE os.OasiCalculationMethodType = 1
                        AND ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                    );    


            -- max(auf übersicht überschieben)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 2
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                        WHERE ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                        AND Provision.OasiCalculationMethodType = 1
                    );




           -- min(ab details)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 1 
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                         INNER JOIN FirstPillarDetails fpd 
                            ON fpd.ProvisionId = Provision.Id 
                        INNER JOIN OasiSimplified os 
                            ON os.FirstPillarId = fpd.Id 
                        WHERE os.OasiCalculationMethodType = 2
                        AND ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                    );    

            -- min(auf übersicht überschieben)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 1
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                        WHERE ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                        AND Provision.OasiCalculationMethodType = 2
                    );







            -- average(ab details)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 0 
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                         INNER JOIN FirstPillarDetails fpd 
                            ON fpd.ProvisionId = Provision.Id 
                        INNER JOIN OasiSimplified os 
                            ON os.FirstPillarId = fpd.Id 
                        WHERE os.OasiCalculationMethodType = 0
                        AND ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                    );

             -- average(auf übersicht überschieben)
            UPDATE  ProvisionVariants 
            SET     OasiCalculationMethodType = 0 
            WHERE   EXISTS 
                    (   SELECT 1
                        FROM Provision 
                        WHERE ProvisionVariants.Id = Provision.ProvisionVariantId 
                        AND ProvisionVariants.OasiCalculationMethodType = 0
                        AND Provision.OasiCalculationMethodType = 0
                    );
            ";
                // ExecuteNonQuery runs the statements top to bottom, and reordering them would
                // change the value a variant with mixed sources ends up with.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // The earlier variant values are overwritten in place, and this method always throws
            // rather than restoring them.
            throw new NotSupportedException();
        }
    }
}
