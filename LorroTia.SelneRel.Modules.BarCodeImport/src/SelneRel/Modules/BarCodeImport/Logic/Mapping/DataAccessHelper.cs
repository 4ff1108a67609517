/*
 * Reads values from one wrapped tax return. GetValue locates a document item in the content list
 * by form key and form id, then a field by file number and two field numbers, and parses its text;
 * a second overload returns totals stored directly in the eCH0119 and eCH0196 sections. The
 * GetMinMaxFiledNumbers overloads report the number ranges present at each level, so callers can
 * loop over attachments, files or repeated fields. Missing data never throws there: values fall
 * back to default and ranges come back as (1, 0), which makes a min-to-max loop run zero times.
 */
using System;
using System.Linq;
using eCH = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH;

namespace SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    internal class DataAccessHelper : IDataAccessHelper
    {
        /// <summary>
        /// Checked for null on each field read rather than in the constructor.
        /// </summary>
        private readonly eCH._2015_3.taxReturn _taxReturn;

        public DataAccessHelper(eCH._2015_3.taxReturn taxReturn)
        {
            _taxReturn = taxReturn;
        }

        public ValueType GetValue<ValueType>(FormFieldDefinition fieldToRead)
            where ValueType : struct
        {
            if (fieldToRead == null) throw new ArgumentNullException("fieldToRead");
            if (_taxReturn == null) throw new ArgumentNullException("taxReturn");

            eCH._2015_3.taxReturnContent.documentItem item;

            // For form key 114 a document can be addressed by attachmentId or by documentNumber;
            // attachmentId wins only when exactly one item matches it, otherwise (none or several)
            // documentNumber is tried.
            if (fieldToRead.FormKey == 114)
            {
                var items = _taxReturn.content.Where(c => c.formId == fieldToRead.FormKey && c.attachmentId == fieldToRead.FormId);
                item = items.Count() == 1 ? items.SingleOrDefault() : _taxReturn.content.SingleOrDefault(c => c.formId == fieldToRead.FormKey && c.documentNumber == fieldToRead.FormId);
            }
            else
                item = fieldToRead.FormId.HasValue ? _taxReturn.content.SingleOrDefault(c => c.formId == fieldToRead.FormKey && c.attachmentId == fieldToRead.FormId.Value) : _taxReturn.content.SingleOrDefault(c => c.formId == fieldToRead.FormKey);

            // A missing form yields default, e.g. 0 for int, not an exception; SingleOrDefault
            // above still throws if several items match.
            if (item == null) return default(ValueType);

            eCH._2015_3.attributsType fieldValue = null;
            // Collects every entry with this address, since the same field can appear more than
            // once in one item.
            var field = item.items.Where(f => f.fileNumber == fieldToRead.FieldFileNumber && f.fieldNumber == fieldToRead.FieldNumber && f.fieldNumber2 == fieldToRead.FieldNumber2).ToList();

            if (!field.Any()) return default(ValueType);

            if (field.Count == 1)
                fieldValue = field.Single();
            else
            {
                // Conflicting duplicates: entries that are null, empty or "0" are discarded as
                // placeholders. For values "0", "150", "150" the "0" goes and "150" is returned;
                // for "" and "0" only, default is returned; "150" and "200" still differ and
                // throw.
                if (field.Select(f => f.Value).Distinct(StringComparer.Ordinal).Count() > 1)
                {
                    var emptyvalues = field.Where(f => string.IsNullOrEmpty(f.Value) || f.Value == "0").ToList();

                    if (emptyvalues.Count == field.Count) return default(ValueType);

                    if (emptyvalues.Count > 0)
                        field = field.Except(emptyvalues).ToList();

                    if (field.Select(f => f.Value).Distinct(StringComparer.Ordinal).Count() > 1)
                        throw new InvalidOperationException(string.Format("Multiple values in form {0}", fieldToRead.FormKey));
                }

                // All remaining entries carry the same text here, so the first is representative.
                fieldValue = field.First();
            }

            // Empty text maps to default before ParseFieldValue is called.
            return string.IsNullOrEmpty(fieldValue?.Value) ? default(ValueType) : (ValueType)fieldValue.Value.ParseFieldValue<ValueType>();
        }

        public ValueType GetValue<ValueType>(FieldType fieldTypeToRead)
            where ValueType : struct
        {
            object fieldValue;

            // These totals bypass the form and field lookup and are read straight from the summary
            // sections.
            switch (fieldTypeToRead)
            {
                case FieldType.GrossIncome:
                    fieldValue = _taxReturn.eCH0119.totalTaxableIncome;
                    break;
                case FieldType.NetIncome:
                    fieldValue = _taxReturn.eCH0196.totalNetIncome;
                    break;
                case FieldType.GrossWealth:
                    fieldValue = _taxReturn.eCH0196.totalTaxableValue;
                    break;
                case FieldType.NetWealth:
                    fieldValue = _taxReturn.eCH0196.totalNetValue;
                    break;
                case FieldType.ReferenceDate:
                    fieldValue = _taxReturn.eCH0196.referenceDate;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("fieldTypeToRead", fieldTypeToRead, null);
            }

            if (fieldValue == null)
                return default(ValueType);

            // Unboxing requires ValueType to be exactly the stored type; any other struct type
            // raises InvalidCastException.
            return (ValueType)fieldValue;
        }

        public (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey, int? formId, int fieldFileNumber)
        {
            eCH._2015_3.taxReturnContent.documentItem taxCalcData =
                formId.HasValue ?
                    _taxReturn.content.SingleOrDefault(c => c.formId == formKey && c.attachmentId == formId.Value) :
                    _taxReturn.content.SingleOrDefault(c => c.formId == formKey);

            if (taxCalcData == null)
                return (1, 0);

            var fields = taxCalcData.items.Where(i => i.fileNumber == fieldFileNumber).ToList();

            if (!fields.Any())
                return (1, 0);

            // Range of fieldNumber2 for rows inside one file number.
            var minFileNumber = fields.Min(i => i.fieldNumber2);
            var maxFileNumber = fields.Max(i => i.fieldNumber2);

            return (minFileNumber, maxFileNumber);
        }

        public (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey, int? formId)
        {
            eCH._2015_3.taxReturnContent.documentItem taxCalcData;

            taxCalcData =
            formId.HasValue ?
                _taxReturn.content.SingleOrDefault(c => c.formId == formKey && c.attachmentId == formId.Value) :
                _taxReturn.content.SingleOrDefault(c => c.formId == formKey);

            if (taxCalcData == null || !taxCalcData.items.Any())
                return (1, 0);

            // Range of file numbers used in the whole document item.
            var minFileNumber = taxCalcData.items.Min(i => i.fileNumber);
            var maxFileNumber = taxCalcData.items.Max(i => i.fileNumber);

            return (minFileNumber, maxFileNumber);
        }

        public (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey)
        {
            var taxCalcData = _taxReturn.content.Where(c => c.formId == formKey).ToList();

            if (!taxCalcData.Any())
                return (1, 0);

            // Range of attachments for a form key.
            var minFileNumber = taxCalcData.Min(i => i.attachmentId);
            var maxFileNumber = taxCalcData.Max(i => i.attachmentId);

            // Extends the range because GetValue can also match key 114 by documentNumber;
            // attachmentIds 1 and 2 with documentNumbers up to 4 give (1, 4).
            if (formKey == 114)
            {
                var maxDocumentNumber = taxCalcData.Max(i => i.documentNumber);

                if (maxDocumentNumber > maxFileNumber)
                    maxFileNumber = maxDocumentNumber;
            }

            return (minFileNumber, maxFileNumber);
        }
    }
}
