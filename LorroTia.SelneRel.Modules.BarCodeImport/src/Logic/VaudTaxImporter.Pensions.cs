/*
 * Reads pension amounts from a parsed tax form into an IncomeDetailPension by looking up form
 * fields by their number string. Fields 179 and 182 fill the leading OASI and LOB pensions, and
 * fields 184 to 188 are added into one leading other-pension total. When the form is not marked
 * private, fields 189, 192 and 194 to 198 fill the second set in the same way.
 */
using System.Linq;
using System.Security.Cryptography;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        #region Private Methods

        /// <summary>
        /// Only the first field with a given number is read, so later repeats of that number are
        /// ignored. Numbers are compared as exact strings, so "0179" would not match "179".
        /// </summary>
        IncomeDetailPension GetIncomeDetailPension(fileForm formular, bool isPrivat)
        {
            var ret = new IncomeDetailPension();
            // An absent field gives zero.
            ret.OasiPensionLeading = formular.field.FirstOrDefault(o => o.number == "179")?.Value.ToDecimal() ?? 0;
            ret.LobPensionLeading = formular.field.FirstOrDefault(o => o.number == "182")?.Value.ToDecimal() ?? 0;
            var pensionLeadingOther_1 = formular.field.FirstOrDefault(o => o.number == "184")?.Value;
            var pensionLeadingOther_2 = formular.field.FirstOrDefault(o => o.number == "185")?.Value;
            var pensionLeadingOther_3 = formular.field.FirstOrDefault(o => o.number == "186")?.Value;
            var pensionLeadingOther_4 = formular.field.FirstOrDefault(o => o.number == "187")?.Value;
            var pensionLeadingOther_5 = formular.field.FirstOrDefault(o => o.number == "188")?.Value;

            // Each of the five slots from 184 to 188 holds one other pension, and only their sum
            // is kept, not the single values.
            ret.OtherPensionLeading = pensionLeadingOther_1.ToDecimal() + pensionLeadingOther_2.ToDecimal() +
                                      pensionLeadingOther_3.ToDecimal() + pensionLeadingOther_4.ToDecimal() +
                                      pensionLeadingOther_5.ToDecimal();

            // When isPrivat is true, the second-set properties are never assigned and keep
            // whatever values IncomeDetailPension's constructor gives them.
            if (isPrivat != true)
            {
                ret.OasiPensionSecond = formular.field.FirstOrDefault(o => o.number == "189")?.Value.ToDecimal() ?? 0;
                ret.LobPensionSecond = formular.field.FirstOrDefault(o => o.number == "192")?.Value.ToDecimal() ?? 0;
                var sosh1 = formular.field.FirstOrDefault(o => o.number == "194")?.Value;
                var sosh2 = formular.field.FirstOrDefault(o => o.number == "195")?.Value;
                var sosh3 = formular.field.FirstOrDefault(o => o.number == "196")?.Value;
                var sosh4 = formular.field.FirstOrDefault(o => o.number == "197")?.Value;
                var sosh5 = formular.field.FirstOrDefault(o => o.number == "198")?.Value;


                ret.OtherPensionSecond = sosh1.ToDecimal() + sosh2.ToDecimal() +
                                         sosh3.ToDecimal() + sosh4.ToDecimal() +
                                         sosh5.ToDecimal();
            }
            return ret;
        }


        #endregion
    }
}
