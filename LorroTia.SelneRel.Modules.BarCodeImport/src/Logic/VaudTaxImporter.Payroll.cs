/*
 * Builds an IncomeDetailVarious from the named fields of a parsed form, converting each field's
 * text through DecimalConverter. Some properties sum several fields. A flag adds a second set of
 * fields whose names end in "2", which fill the matching Second properties.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Lohnausweis in SelneRel:
    /// - IncomeDetailVarious
    /// - IncomeDetailReligion
    /// - PropertyV
    /// - Source
    /// - Holder
    /// - Expenses
    /// - PrintData2Soul
    /// </summary>
    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        /// <summary>
        /// Returns null when no form is given. Each field is found by exact name with
        /// FirstOrDefault, so if a name appears twice only the first occurrence counts. A missing
        /// field passes null into GetDecimalValue.
        /// </summary>
        private IncomeDetailVarious ConvertPayroll(fileForm fileForm, bool includeTaxAndSocialSecurity)
        {
            if (fileForm == null)
            {
                return null;
            }

            var incomeDetailVarious = new IncomeDetailVarious
            {
                HealthInsurancePrimes = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_health_cost")?.Value)
                , Payment3ALeading = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_life_cost")?.Value)
                , PaymentLobLeading = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "funeral_insurance")?.Value)
            };
            // PaymentLobLeading is the sum of funeral_insurance, own_accident_cost and
            // own_loss_cost. For example, 100, 50 and 25 give 175.
            incomeDetailVarious.PaymentLobLeading += DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_accident_cost")?.Value);
            incomeDetailVarious.PaymentLobLeading += DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_loss_cost")?.Value);
            incomeDetailVarious.TrainingCostsLeading = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "training_cost_self")?.Value);
            incomeDetailVarious.AlimoniesReceived = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "alimony_received")?.Value);
            // When the flag is false, none of the "2" fields are read. The Second properties then
            // keep the defaults of the new object, and AlimoniesReceived holds only
            // alimony_received.
            if (includeTaxAndSocialSecurity)
            {
                incomeDetailVarious.Payment3ASecond = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_life_cost2")?.Value);
                incomeDetailVarious.PaymentLobSecond = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "funeral_insurance2")?.Value);
                // PaymentLobSecond adds up the "2" counterparts of the three fields that make up
                // PaymentLobLeading.
                incomeDetailVarious.PaymentLobSecond += DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_accident_cost2")?.Value);
                incomeDetailVarious.PaymentLobSecond += DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "own_loss_cost2")?.Value);
                incomeDetailVarious.TrainingCostsSecond = DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "training_cost_self2")?.Value);
                // AlimoniesReceived has no Second property, so the second alimony value is added
                // onto the first in the same property. For example, 300 and 200 give 500.
                incomeDetailVarious.AlimoniesReceived += DecimalConverter.Instance.GetDecimalValue(fileForm.field.FirstOrDefault(a => a.name == "alimony_received2")?.Value);
            }
            return incomeDetailVarious;
        }
    }
}
