/*
 * For tax years from 2016, moves each domicile's Various training costs into the Various leading
 * training costs field and sets the old field to 0, for both taxpayers; earlier years stay
 * unchanged. As step 103 it runs after step 102 has summed both partners' training costs into that
 * field, so the whole sum lands on the leading part.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration.Versions
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// This migration moves the training costs in "Various" to
    /// the field of the leading part, but only from tax year 2016 onwards.
    /// </summary>
    [MigrationStep(103)]
    internal class Version103 : IMigrationStep
    {
        public void Migrate(Dossier dossier)
        {
            if (dossier?.IncomeVariant == null)
                return;

            if (dossier.IncomeVariant.TaxPayerLeading != null)
            {
                foreach (var incomeDomicile in dossier.IncomeVariant.TaxPayerLeading.Domiciles)
                {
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

        private static void CalculateOccupationalExpenses(int taxYear, IncomeDomicile incomeDomicile)
        {
            var incomeDetails = incomeDomicile.IncomeDetails;

            if (incomeDetails?.Various != null && incomeDetails.Various != null)
            {
                // E.g. a 2016 dossier with 300 training costs ends with 300 in the leading field,
                // replacing its previous value, and 0 in training costs; a 2015 dossier keeps both
                // values.
                if (taxYear >= 2016)
                {
                    incomeDetails.Various.TrainingCostsLeading = incomeDetails.Various.TrainingCosts;
                    incomeDetails.Various.TrainingCosts = 0;
                }
            }
        }
    }
}
