/*
 * Moves each domicile's training costs, held under the purchase part's occupational expenses, into
 * other fields chosen by tax year, then sets them to 0, for both taxpayers. From 2016 the leading
 * and second amounts are summed into the Various training costs; before 2016 each is added onto
 * the matching occupational expenses field. Step 103 later moves the 2016-onward sum again.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration.Versions
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// This migration calculates the occupational expenses.
    /// </summary>
    [MigrationStep(102)]
    internal class Version102 : IMigrationStep
    {
        public void Migrate(Dossier dossier)
        {
            if (dossier?.IncomeVariant == null)
                return;

            if (dossier.IncomeVariant.TaxPayerLeading != null)
            {
                foreach (var incomeDomicile in dossier.IncomeVariant.TaxPayerLeading.Domiciles)
                {
                    // The variant's year is passed for every domicile, so all domiciles of a
                    // dossier take the same branch below.
                    CalculateOccupationalExpenses(dossier.IncomeVariant.Year, incomeDomicile);
                }
            }

            if (dossier.IncomeVariant.TaxPayerSecond != null)
            {
                foreach (var incomeDomicile in dossier.IncomeVariant.TaxPayerSecond.Domiciles)
                {
                    CalculateOccupationalExpenses(dossier.IncomeVariant.Year, incomeDomicile);
                }
            }
        }

        /// <summary>
        /// Calculates the occupational expense values.
        /// </summary>
        /// <param name="taxYear">Tax year of the dossier.</param>
        /// <param name="incomeDomicile">Specific domicile in the variant.</param>
        private static void CalculateOccupationalExpenses(int taxYear, IncomeDomicile incomeDomicile)
        {
            var incomeDetails = incomeDomicile.IncomeDetails;
            var occupationalExpenses = incomeDetails?.Purchase?.OccupationalExpenses;

            if (occupationalExpenses != null)
            {
                if (incomeDetails.Various != null)
                {
                    if (taxYear >= 2016)
                    {
                        // Replaces whatever the Various training costs held, e.g. 200 leading plus
                        // 100 second gives 300.
                        incomeDetails.Various.TrainingCosts = occupationalExpenses.TrainingCostsLeading + occupationalExpenses.TrainingCostsSecond;
                    }
                    else
                    {
                        // A null existing value counts as 0, e.g. null plus 300 training costs
                        // gives 300.
                        incomeDetails.Purchase.OccupationalExpensesLeading = (incomeDetails.Purchase.OccupationalExpensesLeading ?? 0) + occupationalExpenses.TrainingCostsLeading;
                        incomeDetails.Purchase.OccupationalExpensesSecond = (incomeDetails.Purchase.OccupationalExpensesSecond ?? 0) + occupationalExpenses.TrainingCostsSecond;
                    }
                }

                // This runs whenever occupational expenses exist, also when Various is null and
                // nothing was moved, so those amounts are then cleared.
                occupationalExpenses.TrainingCostsLeading = 0;
                occupationalExpenses.TrainingCostsSecond = 0;
            }
        }
    }
}
