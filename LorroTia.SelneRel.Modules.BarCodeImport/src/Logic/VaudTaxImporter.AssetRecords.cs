/*
 * Builds a collection of asset records from an imported form file by reading several pages picked
 * out by code strings. GetRecords visits the pages in a fixed order and appends records as it
 * goes, so the result keeps that order. First comes a table page with one record per line, then a
 * flat page whose individual fields each become a record. Next it hands the "e0" and "e1" tables
 * of forms whose num starts with "355469X" to ParseTableRecords, and last it reads every table
 * line on forms whose code starts with "35468". Amounts go through FormatToDecimal and the records
 * built here go through CreateInsuranceAsset.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        /// <summary>
        /// Pages absent from the file add nothing, so a file matching none of the codes gives an
        /// empty collection.
        /// </summary>
        private Collection<IncomeDetailAsset> GetRecords(File file)
        {
            Collection<IncomeDetailAsset> ret = new Collection<IncomeDetailAsset>();

            int counter;
            Line line;

            // this is form 1094 page code 355468
            fileForm page = file.form.FirstOrDefault(w => string.Equals(w.code, "355468"));
            // Only the first table of the page is read; the null-conditional lets a missing page
            // fall through to the null check below.
            fileFormTable table = page?.table.FirstOrDefault();
            if (table != null)
            {
                Line[] lines = table.lines;

                // counters
                counter = 0;

                // Each line yields exactly one record, even when some of its fields are absent.
                while (counter < lines.Length)
                {
                    line = lines[counter];

                    // The spousal flag is true only when the rule "7" value is exactly "1"; a
                    // missing field gives null and so false.
                    bool ck = string.Equals(line.fields.FirstOrDefault(w => string.Equals(w.rule, "7"))?.Value, "1");
                    decimal fairMarketValue = this.FormatToDecimal(line.fields.FirstOrDefault(w => string.Equals(w.rule, "11"))?.Value);
                    // The balance adds two fields: if FormatToDecimal turns rules "12" and "13"
                    // into 1000 and 250, the balance is 1250.
                    decimal balance = this.FormatToDecimal(line.fields.FirstOrDefault(w => string.Equals(w.rule, "12"))?.Value) + this.FormatToDecimal(line.fields.FirstOrDefault(w => string.Equals(w.rule, "13"))?.Value);
                    var desc = line.fields.FirstOrDefault(w => string.Equals(w.rule, "18"))?.Value;
                    // The combined balance is passed as rrspLif, and the rule "11" value becomes
                    // the fair market value.
                    ret.Add(this.CreateInsuranceAsset(fairMarketValue, desc, AssetType.LifeInsurance, incomeAmount: null, isSpousal: ck, distributionPercentage: null, rrspLif: balance));

                    counter++;
                }
            }

            // this is form 1094 page code 355471
            page = file.form.FirstOrDefault(w => string.Equals(w.code, "355471"));
            // Each field read by rule number becomes its own record, so this page always adds nine
            // records, whatever its fields contain.
            if (page != null)
            {
                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "1"))?.Value), Resources.bcb,
                    AssetType.LifeInsurance));

                // Rule "4" gives the amount and rule "6" the fair market value of a Savings
                // record.
                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "4"))?.Value), string.Empty,
                                                  AssetType.Savings, null, null, null, fairMarketValue: this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "6"))?.Value)));

                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "5"))?.Value), string.Empty,
                                                  AssetType.Securities));

                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "7"))?.Value), string.Empty,
                                                  AssetType.Account));

                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "9"))?.Value), Resources.bch,
                    AssetType.LifeInsurance));

                // Like the Savings record above, this one takes a second field, rule "16", as its
                // fair market value.
                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "14"))?.Value), Resources.bcg,
                                                  AssetType.LifeInsurance, null, null, null, fairMarketValue: this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "16"))?.Value)));
                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "19"))?.Value), Resources.bcf,
                    AssetType.LifeInsurance));
                // This is the only record from this page marked as spousal.
                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "10"))?.Value), Resources.bbx,
                                                  AssetType.LifeInsurance, null, isSpousal: true));

                // The amount is fixed at zero and the rule "2" value goes to incomeAmount instead.
                ret.Add(this.CreateInsuranceAsset(decimal.Zero, Resources.bbw,
                    AssetType.LifeInsurance, incomeAmount: this.FormatToDecimal(page.field.FirstOrDefault(w => string.Equals(w.rule, "2"))?.Value), isSpousal: false));
            }

            // this is form 1094 PAGE CODE 357869/357870/357877/357878/357931
            foreach (fileForm form in file.form.Where(w => w.num.StartsWith("355469X")))
            {
                // A form without a table of the given code passes null to ParseTableRecords.
                this.ParseTableRecords(ret, form.table.FirstOrDefault(w => string.Equals(w.code, "e0")));
                this.ParseTableRecords(ret, form.table.FirstOrDefault(w => string.Equals(w.code, "e1")));
            }

            // These forms are matched on code rather than num, unlike the loop above.
            foreach (fileForm form in file.form.Where(w => w.code.StartsWith("35468")))
            {
                // The null checks let forms without tables, or tables without lines, add nothing.
                if (form.table != null)
                {
                    foreach (fileFormTable table1 in form.table)
                    {
                        if (table1.lines != null)
                        {
                            foreach (Line line1 in table1.lines)
                            {
                                string fairMarketValue = line1.fields.FirstOrDefault(w => w.rule == "1")?.Value;
                                string desc = line1.fields.FirstOrDefault(w => w.rule == "2")?.Value;
                                // The two values are joined as text before conversion, not added:
                                // "12" and "34" give "1234", and a missing field counts as empty.
                                string rrspLif = string.Concat(line1.fields.FirstOrDefault(w => w.rule == "8")?.Value, line1.fields.FirstOrDefault(w => w.rule == "9")?.Value);
                                bool isSpousal = string.Equals(line1.fields.FirstOrDefault(w => w.rule == "17")?.Value, "1");
                                // The percentage is stored as a fraction, so 25 becomes 0.25.
                                decimal incomePercent = this.FormatToDecimal(line1.fields.FirstOrDefault(w => w.rule == "13")?.Value) / 100;
                                ret.Add(this.CreateInsuranceAsset(this.FormatToDecimal(fairMarketValue), desc,
                                                                  AssetType.Savings, null,
                                                                  isSpousal: isSpousal,
                                                                  distributionPercentage: incomePercent,
                                                                  rrspLif: this.FormatToDecimal(rrspLif)));
                            }
                        }
                    }
                }
            }


            return ret;
        }
    }
}
