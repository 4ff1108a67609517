/*
 * Backfills default repartition rows so that income details and income tax payers get entries in
 * the tables the version 113 migration created. Four INSERT ... SELECT statements run as one
 * batch. Each one picks parent rows that have no child row yet through NOT EXISTS, so running it
 * again adds nothing for parents already covered. Detail rows and the tax payer income row get
 * zeros in every allocation column, while the tax payer assets row takes its PerspectiveOfCanton
 * from the CantonTypeValue of the payer's main tax domicile data.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Add missing repartition data to income details and tax payers
    /// </summary>
    [MigrationVersion(116)]
    internal class Migration116 : IDbMigration
    {

        #region Methods

        /// <inheritdoc />
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Example: detail 7 with no IncomeDetailRepartitionAssets row gets (0, 0, 0, 7),
                // while detail 8, which already has one, is skipped. The last statement uses inner
                // joins, so a tax payer without an IncomeDomiciles row flagged IsMainTaxDomicile =
                // 1, or whose main domicile has no IncomeDomicileDatas row, gets no
                // IncomeTaxPayerRepartitionAssets row at all. The four target tables and
                // IncomeDomicileDatas must already exist, which holds once migration 113 has run.
                cmd.CommandText = $@"
                    ---------------------------------------------------------------------------------------------------------
                    -- Because of the new repartition it is necessary that the details are added with repartition data
                    -- Because of the new repartition it is necessary that the taxpayer are added with a perspective canton witch is contained in a domicile of the taxpayer
                    --------------------------------------------------------------------------------------------------------

                    -- Insert Record when not exists
                    INSERT INTO IncomeDetailRepartitionAssets (ManualAllocationAssetsTotal, 
                                                               ManualAllocationNetAssets, 
                                                               ManualAllocationTaxableAssets, 
                                                               IncomeDetailId) 
                                                        SELECT 0,
                                                               0,
                                                               0,
                                                               detail.Id 
                    FROM IncomeDetails detail 
                    WHERE NOT EXISTS (SELECT 1 FROM IncomeDetailRepartitionAssets WHERE IncomeDetailId = detail.Id);
                    

                    -- Insert Record when not exists
                    INSERT INTO IncomeDetailRepartitionIncome (ManualAllocationNetYieldAssetsOne, 
                                                               ManualAllocationFirstRepartitionInterestsOnDebt, 
                                                               ManualAllocationNetYieldAssetsTwo, 
                                                               ManualAllocationEarnedIncome, 
                                                               ManualAllocationPureIncome,
                                                               ManualAllocationPureIncomeBusiness, 
                                                               ManualAllocationPureIncomeRealestate, 
                                                               ManualAllocationSocialDeductions, 
                                                               IncomeDetailId) 
                                                        SELECT 0,
                                                               0,
                                                               0,
                                                               0,
                                                               0,
                                                               0,
                                                               0,
                                                               0,
                                                               detail.Id 
                    FROM IncomeDetails detail 
                    WHERE NOT EXISTS (SELECT 1 FROM IncomeDetailRepartitionIncome WHERE IncomeDetailId = detail.Id);


                    -- Insert Record when not exists
                    INSERT INTO IncomeTaxPayerRepartitionIncome (ManualAllocationNetYieldAssetsOne,
                                                                 ManualAllocationEarnedIncome, 
                                                                 ManualAllocationSocialDeductions, 
                                                                 IncomeTaxPayerId) 
                                                          SELECT 0,
                                                                 0,
                                                                 0,
                                                                 taxpayer.Id
                    FROM IncomeTaxPayers taxpayer 
                    WHERE NOT EXISTS (SELECT 1 FROM IncomeTaxPayerRepartitionIncome WHERE IncomeTaxPayerId = taxpayer.Id);


                    -- Insert Record when not exists
                    INSERT INTO IncomeTaxPayerRepartitionAssets (PerspectiveOfCanton, 
                                                                 IncomeTaxPayerId) 
                                                          SELECT domdata.CantonTypeValue, 
                                                                 taxpayer.Id
                        FROM IncomeTaxPayers taxpayer
                        INNER JOIN IncomeDomiciles dom 
                            ON dom.IncomeTaxPayerId = taxpayer.Id 
                            AND dom.IsMainTaxDomicile = 1
                        INNER JOIN IncomeDomicileDatas domdata 
                            ON domdata.IncomeDomicileId = dom.Id 

                    WHERE NOT EXISTS (SELECT 1 FROM IncomeTaxPayerRepartitionAssets WHERE IncomeTaxPayerId = taxpayer.Id);";
                // The whole batch runs in one ExecuteNonQuery call, and the row count it returns
                // is not used.
                cmd.ExecuteNonQuery();
            }
        }

        /// <inheritdoc />
        public void Down(ICommandFactory commandFactory)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
