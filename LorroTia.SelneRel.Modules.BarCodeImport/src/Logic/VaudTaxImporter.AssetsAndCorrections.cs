/*
 * Turns parsed tax form data into income detail records. Asset lines from a form table are added
 * as IncomeDetailAsset entries to a collection the caller supplies. Single form fields become
 * IncomeDetailCorrection entries. Both loaders find values by field id with FirstOrDefault, so a
 * missing field gives null rather than an exception, and both return early on null input.
 * CreateAsset and CreateCorrection are the shared factories that fill in defaults and copy values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    // ReSharper disable once InconsistentNaming
    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        #region Methods

        /// <summary>
        /// Optional arguments left null become 0 or false, so the asset never carries a null amount
        /// or flag.
        /// </summary>
        private IncomeDetailAsset CreateAsset(decimal value, string description, AssetType type, decimal? costs = null
            , bool? businessAsset = null, decimal? participationPart = null, decimal? income = null)
        {
            return new IncomeDetailAsset
            {
                AssetType = type,
                Description = description,
                Value = value,
                Costs = costs ?? 0,
                IsBusinessAsset = businessAsset ?? false,
                ParticipationPart = participationPart ?? 0,
                Income = income ?? 0
            };
        }

        /// <summary>
        /// Adds to the caller's collection instead of returning a new one. A null table leaves that
        /// collection untouched.
        /// </summary>
        private void LoadAssetsCollection(Collection<IncomeDetailAsset> assets, fileFormTable table)
        {
            if (table is null)
                return;

            int count = 0;

            foreach (Line line in table.lines)
            {
                // count is 0 only for the first line, so that line is skipped and only the lines
                // after it become assets. With one line or none, nothing is added.
                if (count > 0)
                {
                    string individualAsset = line.fields.FirstOrDefault(v => v.id == "CF70")?.Value;
                    string joinedAsset = line.fields.FirstOrDefault(v => v.id == "CF140")?.Value;
                    AssetType type = AssetType.Total;
                    string description = line.fields.FirstOrDefault(v => v.id == "CF30")?.Value + line.fields.FirstOrDefault(v => v.id == "CF40")?.Value;
                    // Only the exact string "1" marks a business asset. A missing field gives null
                    // and therefore false.
                    bool business = string.Equals(line.fields.FirstOrDefault(v => v.id == "CF420")?.Value, "1");

                    assets.Add(this.CreateAsset(
                        income: description.ToDecimal()
                        , description: joinedAsset
                        , type: type
                        , businessAsset: business
                        , value: individualAsset.ToDecimal()
                    ));
                }

                count++;

                // Stops once count reaches the number of lines. For example, with 3 lines the loop
                // ends after handling the third.
                if (count >= table.lines.Length)
                    break;
            }
        }

        /// <summary>
        /// Returns null for a null form, but an empty collection when no field has content, so
        /// callers must handle both cases.
        /// </summary>
        private Collection<IncomeDetailCorrection> LoadCorrections(fileForm form)
        {
            if (form is null)
                return null;

            Collection<IncomeDetailCorrection> corrections = new Collection<IncomeDetailCorrection>();

            string repayment = form.@field.FirstOrDefault(v => v.id == "CF200")?.Value;
            // A field that is missing, empty or whitespace produces no correction. Corrections are
            // added in the order of these checks.
            if (!string.IsNullOrWhiteSpace(repayment))
                corrections.Add(this.CreateCorrection((repayment.ToDecimal()), Resources.FieldValueRepayment));

            string lease = form.@field.FirstOrDefault(v => v.id == "CF210")?.Value;
            if (!string.IsNullOrWhiteSpace(lease))
                corrections.Add(this.CreateCorrection((lease.ToDecimal()), Resources.FieldValueRepayment));

            string participation220 = form.@field.FirstOrDefault(v => v.id == "CF230")?.Value;
            if (!string.IsNullOrWhiteSpace(participation220))
                corrections.Add(this.CreateCorrection((participation220.ToDecimal()), Resources.FieldValueParticipation));

            string participation230 = form.@field.FirstOrDefault(v => v.id == "CF240")?.Value;
            if (!string.IsNullOrWhiteSpace(participation230))
                corrections.Add(this.CreateCorrection((participation230.ToDecimal()), Resources.FieldValueParticipation));

            string participationExpanses = form.@field.FirstOrDefault(v => v.id == "CF320")?.Value;
            // This amount is negated. For example, a field value of 150 becomes a correction of
            // -150.
            if (!string.IsNullOrWhiteSpace(participationExpanses))
                corrections.Add(this.CreateCorrection(decimal.MinusOne * participationExpanses.ToDecimal(), Resources.FieldValueParticipationExpenses));

            string pension = form.@field.FirstOrDefault(v => v.id == "CF320.1")?.Value;
            // Here the description comes from the CF310 field value rather than a resource string,
            // and it is null when that field is absent.
            if (!string.IsNullOrWhiteSpace(pension))
                corrections.Add(this.CreateCorrection((pension.ToDecimal()), form.@field.FirstOrDefault(v => v.id == "CF310")?.Value));

            string insurancePayment = form.@field.FirstOrDefault(v => v.id == "CF510")?.Value;
            if (!string.IsNullOrWhiteSpace(insurancePayment))
                corrections.Add(this.CreateCorrection((insurancePayment.ToDecimal()), Resources.FieldValueOrdinaryPension));

            return corrections;
        }

        /// <summary>
        /// The same value goes to both canton and federal income, so each correction affects the
        /// two totals equally.
        /// </summary>
        private IncomeDetailCorrection CreateCorrection(decimal value, string description)
        {
            return new IncomeDetailCorrection
            {
                Description = description,
                ValueIncomeCanton = value,
                ValueIncomeFederal = value
            };
        }
        #endregion
    }
}
