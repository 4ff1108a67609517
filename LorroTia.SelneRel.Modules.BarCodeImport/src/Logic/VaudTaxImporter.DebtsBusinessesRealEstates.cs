/*
 * Turns the forms, tables, lines and fields of a parsed file into debt, business and real-estate
 * detail collections for the importer, reading every value by its field export name. Debts come
 * from line tables in the main form plus one form-level field. Business entries come from single
 * fields of one form, with extra entries only when a transfer flag is set. Real-estate entries
 * come only from forms whose municipality field matches the domicile's municipality.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic {
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    
    
    internal partial class VaudTaxImporter : BaseImporter<File> {
        
        /// <summary>
        /// Returns null when no form has mainform "1". Otherwise it returns a collection, which is
        /// empty when neither debt lines nor the C8 field exist.
        /// </summary>
        private Collection<IncomeDetailDebt> ConvertIncomeDebts(File file) {
            Line[] liste;
            int i;
            Collection<IncomeDetailDebt> debts = new Collection<IncomeDetailDebt>();
            var form = file.form.FirstOrDefault(p => p.mainform == "1");
            if (form is null) {
                return null;
            }
            // Only tables with layout "2" hold debt lines. Each of their lines yields exactly one
            // debt, even when some of its fields are missing, because field?.Value then just gives
            // a null string.
            var table = form.table.Where(p => p.tableLayout == "2");
            foreach (var item in table) {
                liste = item.lines;
                for (i = 0; i < liste.Length; i++) {
                    var line = liste[i];
                    IncomeDetailDebt debt = new IncomeDetailDebt();
                    var field = line.fields.FirstOrDefault(p => p.ExportName == "Y1");
                    string yearString = field?.Value;
                    field = line.fields.FirstOrDefault(p => p.ExportName == "C1");
                    string amountString = field?.Value;
                    field = line.fields.FirstOrDefault(p => p.ExportName == "C4");
                    string debtString = field?.Value;
                    debt.Amount = yearString.ToDecimal();
                    // The table type is compared case-insensitively. Types "1" and "3" become
                    // mortgages whose description is the mortgage resource text, a space and the
                    // C4 value. Any other type becomes a miscellaneous debt described by the raw
                    // C4 value.
                    if (string.Equals(item.type, "1", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(item.type, "3", StringComparison.OrdinalIgnoreCase)) {
                        debt.DebtType = DebtType.Mortgage;
                        debt.Description = Resources.MortagageYear + " " + debtString;
                    }
                    else {
                        debt.DebtType = DebtType.Misc;
                        debt.Description = debtString;
                    }
                    debt.Interests = amountString.ToDecimal();
                    debts.Add(debt);
                }
            }

            // The form-level C8 field adds one more debt after all table lines, with DebtType left
            // at its default.
            var debt1 = form.field.FirstOrDefault(p => p.ExportName == "C8");
            if (debt1 != null) {
                IncomeDetailDebt debt = new IncomeDetailDebt { Amount = debt1.Value.ToDecimal(), Description = Resources.Anmerkungen };
                debts.Add(debt);
            }
            return debts;
        }

        /// <summary>
        /// Returns null for a null form. Otherwise entries are appended in a fixed order: B7, B8
        /// minus B9, B4, B6, then the transfer-only entries.
        /// </summary>
        private Collection<IncomeDetailBusiness> ConvertIncomeDetailBusinesses(fileForm form, bool transferBalance) {
            Collection<IncomeDetailBusiness> listResult = new Collection<IncomeDetailBusiness>();
            if (form is null) {
                return null;
            }

            var assetsField = form.field.FirstOrDefault(p => p.ExportName == "B7");
            var data = assetsField?.Value;
            if (!string.IsNullOrWhiteSpace(data)) {
                listResult.Add(NewIncomeDetailBusiness(data.ToDecimal(), BusinessType.Assets, Resources.Aktiven));
            }

            var assetsField2 = form.field.FirstOrDefault(p => p.ExportName == "B8");
            string data2 = assetsField2?.Value;
            var assetsField3 = form.field.FirstOrDefault(p => p.ExportName == "B9");
            var data3 = assetsField3?.Value;
            // One entry is added when at least one of B8 or B9 is non-blank. For example, if the
            // values convert to 5000 and 1200, it holds 3800.
            if (!string.IsNullOrWhiteSpace(data2) || !string.IsNullOrWhiteSpace(data3)) {
                listResult.Add(NewIncomeDetailBusiness(data2.ToDecimal() - data3.ToDecimal(), BusinessType.Assets, Resources.FremdkapitalUnbesteuert));
            }

            var profit = form.field.FirstOrDefault(p => p.ExportName == "B4");
            data = profit?.Value;
            if (!string.IsNullOrWhiteSpace(data)) {
                listResult.Add(NewIncomeDetailBusiness(data.ToDecimal(), BusinessType.Profit, string.Empty));
            }

            var assetsField5 = form.field.FirstOrDefault(p => p.ExportName == "B6");
            data = assetsField5?.Value;
            if (!string.IsNullOrWhiteSpace(data)) {
                // Passing true stores the B6 value in Assets, although the entry's type is Profit.
                listResult.Add(NewIncomeDetailBusiness(data.ToDecimal(), BusinessType.Profit, string.Empty, true));
            }

            // The entries below are appended only when transferBalance is true, after the entries
            // above.
            if (transferBalance != false) {
                var assetsField4 = form.field.FirstOrDefault(p => p.ExportName == "B5");
                data = assetsField4?.Value;
                if (!string.IsNullOrWhiteSpace(data)) {
                    listResult.Add(NewIncomeDetailBusiness(data.ToDecimal(), BusinessType.Assets, Resources.Aktiven));
                }

                var assetsField8 = form.field.FirstOrDefault(p => p.ExportName == "B7");
                var assetsField9 = form.field.FirstOrDefault(p => p.ExportName == "B9");
                data2 = assetsField8?.Value;
                data3 = assetsField9?.Value;
                if (!string.IsNullOrWhiteSpace(data2) || !string.IsNullOrWhiteSpace(data3)) {
                    listResult.Add(NewIncomeDetailBusiness(data2.ToDecimal() - data3.ToDecimal(), BusinessType.Assets, Resources.FremdkapitalUnbesteuert));
                }

                var assetsField6 = form.field.FirstOrDefault(p => p.ExportName == "B7");
                data = assetsField6?.Value;
                if (!string.IsNullOrWhiteSpace(data)) {
                    listResult.Add(NewIncomeDetailBusiness(data.ToDecimal(), BusinessType.Profit, string.Empty));
                }
            }
            return listResult;
        }

        /// <summary>
        /// Returns null instead of an object when data is null. Otherwise it sets exactly one of
        /// Assets or Profit, chosen by useAssets alone and independent of businessType.
        /// </summary>
        private IncomeDetailBusiness NewIncomeDetailBusiness(decimal? data, BusinessType businessType, string description, bool useAssets = false) {
            IncomeDetailBusiness value = new IncomeDetailBusiness();
            if (data is null) {
                return null;
            }

            if (useAssets) {
                value.Assets = (decimal)data;
            }
            else {
                value.Profit = (decimal)data;
            }
            value.Description = description;
            value.BusinessType = businessType;

            return value;
        }

        /// <summary>
        /// Keeps a form only when its A3 value equals the domicile municipality by ordinal,
        /// case-sensitive string equality. A form without an A3 field matches only a null
        /// municipality.
        /// </summary>
        private Collection<IncomeDetailRealEstate> ConvertIncomeDetailRealEstates(IEnumerable<fileForm> listform, IncomeDomicile domicile) {
            Collection<IncomeDetailRealEstate> list = new Collection<IncomeDetailRealEstate>();
            foreach (var form in listform) {
                string municipality = domicile.DomicileData.Municipality;
                var field = form.field.FirstOrDefault(p => p.ExportName == "A3");
                string municipalityData = field?.Value;
                if (municipality == municipalityData) {
                    list.Add(NewRealEstateData(form));
                }
            }
            return list;
        }
    }
}
