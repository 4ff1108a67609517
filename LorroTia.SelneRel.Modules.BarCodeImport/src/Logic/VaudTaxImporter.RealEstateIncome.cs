/*
 * Builds one real-estate income record from a Vaud tax form by looking up form fields by their
 * unique ID and converting the text with the importer's FormatTo helpers. Rental income and
 * expenses are each summed from several fields, and every table line also adds its F30 amount to
 * the expenses.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using System.Linq;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<DataStructure.VaudTax.File>
    {
       
        private IncomeDetailRealEstate GetIncome(fileForm form)
        {
            var result = new IncomeDetailRealEstate();

            var buyDate = form.field?.FirstOrDefault(x => x.uniqueID == "72")?.Value;

            // The buy date is only set when the field exists, so a missing field leaves BuyDate at
            // its default.
            if (buyDate != null)
                result.BuyDate = FormatToDate(buyDate);

            result.ConstructionYear = FormatToInt(form.field?.FirstOrDefault(x => x.uniqueID == "3")?.Value);
            result.TaxablePropertyValue = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "221")?.Value);
            // Only the exact value "01" marks a business property; a missing field or any other
            // code gives false.
            result.IsBusiness = form.field?.FirstOrDefault(x => x.uniqueID == "x33")?.Value == "01";

            string cantonValue = form.field?.FirstOrDefault(x => x.uniqueID == "45")?.Value;
            string federalValue = form.field?.FirstOrDefault(x => x.uniqueID == "46")?.Value;
            result.NotionalRentalValueCanton = FormatToDecimal(cantonValue);
            // A blank federal value falls back to the canton value, so canton "12000" with federal
            // "" sets both rental values from 12000.
            result.NotionalRentalValueFederal = FormatToDecimal(string.IsNullOrWhiteSpace(federalValue) == false ? federalValue : cantonValue);

            var income21 = form.field?.FirstOrDefault(x => x.uniqueID == "21")?.Value;
            var income22 = form.field?.FirstOrDefault(x => x.uniqueID == "22")?.Value;
            var income23 = form.field?.FirstOrDefault(x => x.uniqueID == "23")?.Value;
            var income24 = form.field?.FirstOrDefault(x => x.uniqueID == "24")?.Value;

            // Rental income is the sum of fields 21 to 24.
            result.RentalIncome = FormatToDecimal(income21) + FormatToDecimal(income22) + FormatToDecimal(income23) + FormatToDecimal(income24);
            result.ShareOfPropertyOccupiedByOwner = Convert.ToInt32(result.RentalIncome);

            result.Description = form.field?.FirstOrDefault(x => x.uniqueID == "03")?.Value;


            decimal expenses = 0;
            // Null tables, and tables whose lines are null, are skipped, so a form without tables
            // adds nothing to the expenses.
            if (form.table != null)
            {
                foreach (var item in form.table)
                {
                    if (item.lines != null)
                    {
                        foreach (var line in item.lines)
                        {
                            expenses += FormatToDecimal(line.fields.FirstOrDefault(x => x.Name == "F30")?.Value);
                        }
                    }
                }
            }

            var cost7a = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72a")?.Value);
            var cost7b = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72b")?.Value);
            var cost7c = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72c")?.Value);
            var cost7d = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72d")?.Value);
            var cost7e = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72e")?.Value);
            var cost7f = FormatToDecimal(form.field?.FirstOrDefault(x => x.uniqueID == "72f")?.Value);

            // The table expenses plus the six 72a–72f costs give one total, which is written to
            // both the federal and the canton expenses.
            var expenses7 = cost7a + cost7b + cost7c + cost7d + cost7e + cost7f;
            result.ExpensesFederal = expenses + expenses7;
            result.ExpensesCanton = expenses + expenses7;
            return result;
        }
    }
}
