/*
 * Copies each domicile's canton and federal occupational expenses correction values into the
 * fields whose names end in Leading, for the domiciles of both taxpayers of the income variant.
 * MigrationLogic runs it as step 101 and then sets the dossier version to 101. Nothing is cleared,
 * so the original correction fields keep their values.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration.Versions
{
    using System.Linq;

    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// This migration copies the occupational expenses correction values to
    /// the fields of the leading part.
    /// </summary>
    [MigrationStep(101)]
    internal class Version101 : IMigrationStep
    {
        public void Migrate(Dossier dossier)
        {
            // A dossier without an income variant is left untouched, yet still counts as migrated,
            // because MigrationLogic sets the version after every step that returns normally.
            if (dossier == null || dossier.IncomeVariant == null)
                return;

            if (dossier.IncomeVariant.TaxPayerLeading != null)
            {
                // The filter skips domiciles whose details or purchase part are null, so the
                // assignments below never read through a null.
                foreach (var incomeDomicile in dossier.IncomeVariant.TaxPayerLeading.Domiciles.Where(incomeDomicile => incomeDomicile.IncomeDetails != null && incomeDomicile.IncomeDetails.Purchase != null))
                {
                    incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCanton;
                    incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederal;
                }
            }

            if (dossier.IncomeVariant.TaxPayerSecond != null)
            {
                foreach (var incomeDomicile in dossier.IncomeVariant.TaxPayerSecond.Domiciles.Where(incomeDomicile => incomeDomicile.IncomeDetails != null && incomeDomicile.IncomeDetails.Purchase != null))
                {
                    // The second taxpayer's values are written to the same Leading-named fields of
                    // that taxpayer's own domiciles.
                    incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCanton;
                    incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederal;
                }
            }
        }
    }
}
