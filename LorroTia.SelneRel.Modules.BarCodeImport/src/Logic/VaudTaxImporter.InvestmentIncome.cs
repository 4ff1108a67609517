/*
 * Fills an IncomeDetailVarious from a parsed tax document by looking up forms and fields by their
 * code strings and converting field text with DecimalConverter.Instance. One form sets
 * AssistancePayed, a second adds to it and totals donations and handicap expenses, and a third
 * sets further amounts. The order matters: AssistancePayed is first set and then added to, and
 * HealthExpenses subtracts the handicap total gathered earlier.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using System.Linq;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using File = DataStructure.VaudTax.File;

    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        /// <summary>
        /// Returns the object it was given, changed in place, or a new one when null was passed.
        /// </summary>
        private IncomeDetailVarious ParseInvestmentIncome(IncomeDetailVarious income, File document)
        {
            decimal donationsPoliticalParties = 0;
            decimal assistancePayed = 0;
            decimal handicapExpenses = 0;

            if (income is null)
            {
                income = new IncomeDetailVarious();
            }

            // FirstOrDefault takes only the first form with this code, so any later duplicates are
            // ignored.
            var form = document.form.FirstOrDefault(t => t.code == "10350007");

            // Unterhaltsbeiträge
            if (form != null)
            {
                decimal maintenancePayed = 0;

                for (var i = 0; i < form.table.Length; i++)
                {
                    var table = form.table[i];

                    for (var j = 0; j < table.lines.Length; j++)
                    {
                        var line = table.lines[j];
                        var value = line.fields.FirstOrDefault(t => t.code == "1003")?.Value;
                        if (value != null)
                        {
                            maintenancePayed += DecimalConverter.Instance.GetDecimalValue(value);
                        }
                    }
                }

                // Replaces any earlier AssistancePayed; when this form is missing, the caller's
                // value is kept and only gets the later addition.
                income.AssistancePayed = maintenancePayed;
            }

            // Mittel politische Parteien
            form = document.form.FirstOrDefault(t => t.code == "10350002");
            if (form != null && form.table != null)
            {
                for (var i = 0; i < form.table.Length; i++)
                {
                    var table = form.table[i];

                    if (table.lines == null)
                    {
                        continue;
                    }

                    for (var j = 0; j < table.lines.Length; j++)
                    {
                        var line = table.lines[j];
                        if (!string.IsNullOrWhiteSpace(line.fields.FirstOrDefault(t => t.code == "1003")?.Value))
                        {
                            // An exact string match, so a value such as "010" or " 10" does not
                            // count.
                            if (string.Equals((line.fields.FirstOrDefault(t => t.code == "100201")?.Value), "10"))
                            {
                                assistancePayed = assistancePayed + DecimalConverter.Instance.GetDecimalValue(line.fields.FirstOrDefault(t => t.code == "1003")?.Value);
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(line.fields.FirstOrDefault(t => t.code == "1031")?.Value))
                        {
                            if (string.Equals(line.fields.FirstOrDefault(t => t.code == "129401")?.Value, "01"))
                            {
                                donationsPoliticalParties = donationsPoliticalParties + DecimalConverter.Instance.GetDecimalValue(line.fields.FirstOrDefault(t => t.code == "1031")?.Value);
                            }
                        }

                        // The test passes if either field has text, but only field "3031" is
                        // added.
                        if (!string.IsNullOrWhiteSpace(line.fields.FirstOrDefault(t => t.code == "3031")?.Value) || !string.IsNullOrWhiteSpace(line.fields.FirstOrDefault(t => t.code == "300101")?.Value))
                        {
                            handicapExpenses = handicapExpenses + DecimalConverter.Instance.GetDecimalValue(line.fields.FirstOrDefault(t => t.code == "3031")?.Value);
                        }
                    }
                }
            }

            // Adds to AssistancePayed rather than replacing it, so it must come after the
            // assignment above to keep both sums.
            income.AssistancePayed += assistancePayed;
            // These two are assigned even when the form above is absent, which resets them to 0.
            income.HandicapExpenses = handicapExpenses;
            income.DonationsPoliticalParties = donationsPoliticalParties;

            // m FormCode 10350010 Mild gemeinnützige Zwecke
            var TaxDeductionPosition21 = document.form.FirstOrDefault(t => t.code == "10350010");
            if (TaxDeductionPosition21 != null)
            {
                // Subtracts the handicap total found above. For example, 5000 in field "4003" and
                // 1200 of handicap expenses give 3800.
                income.HealthExpenses = DecimalConverter.Instance.GetDecimalValue(TaxDeductionPosition21.@field.FirstOrDefault(t => t.code == "4003")?.Value) - handicapExpenses;
                income.DonationsCharity = DecimalConverter.Instance.GetDecimalValue(TaxDeductionPosition21.@field.FirstOrDefault(t => t.code == "1077")?.Value);
                income.AlimoniesPayed = DecimalConverter.Instance.GetDecimalValue(TaxDeductionPosition21.@field.FirstOrDefault(t => t.code == "1004")?.Value);
                // The stored value has the opposite sign to the field. For example, 2000 in the
                // field becomes -2000, and the next line does the same.
                income.CareOfInfantsFederal = -1 * DecimalConverter.Instance.GetDecimalValue(TaxDeductionPosition21.@field.FirstOrDefault(t => t.code == "1008")?.Value);
                income.CareOfInfantsCanton = -1 * DecimalConverter.Instance.GetDecimalValue(TaxDeductionPosition21.@field.FirstOrDefault(t => t.code == "1015")?.Value);
            }

            return income;
        }
    }
}
