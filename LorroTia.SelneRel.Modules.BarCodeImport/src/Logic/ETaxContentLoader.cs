using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal class ETaxContentLoader : IETaxContentLoader
    {
        private readonly ScanTax content;

        public ETaxContentLoader(ScanTax content)
        {
            this.content = content;
        }

        /// <summary>
        ///     Reads the value of the given form field from the scanned tax content.
        /// </summary>
        /// <param name="fieldToRead">Field with its identification, group and position.</param>
        /// <returns>The converted field value or the default value if the field is not found.</returns>
        public T ReadField<T>(ETaxFormField fieldToRead)
        {
            if (fieldToRead == null)
                throw new ArgumentNullException(nameof(fieldToRead));

            if (content == null)
                throw new ArgumentNullException(nameof(content));

            // SingleOrDefault throws if two form infos share the same identification and group.
            // Duplicates are not allowed.
            ScanTaxFormInfo formInfo = content.FormInfo.SingleOrDefault(info =>
                info.identification == fieldToRead.Identification && info.group == fieldToRead.Group);

            if (formInfo?.Items == null)
                return default(T);

            object fieldValue;

            // Items hold entries of differing runtime types, so bref, fref, seq and Value are
            // bound at runtime. Any failure inside this block, including a duplicate match from
            // SingleOrDefault, surfaces as InvalidCastException.
            try
            {
                dynamic fieldObject = new List<dynamic>(formInfo.Items).SingleOrDefault(item =>
                    item.bref == fieldToRead.FieldNumber && item.fref == fieldToRead.Idx && item.seq == fieldToRead.Sequence);

                fieldValue = fieldObject?.Value;
            }
            catch
            {
                throw new InvalidCastException(
                    "Dear developer: Accessing properties on a dynamic object caused an error, please check that all objects in the list have properties with the same name.");
            }

            // Conversion of raw scanned text, including trailing zeros, is left to the converter.
            // A null fieldValue from a missing item is passed to it as well.
            return ValueConverter.ConvertTo<T>(fieldValue);
        }

        public T ReadField<T>(ETaxFormSubjectField fieldTypeToRead)
        {
            object value;

            switch (fieldTypeToRead)
            {
                case ETaxFormSubjectField.Year:
                    // Subject may be absent, but Interface is dereferenced without a null check.
                    value = (int)content.Interface.taxYear;
                    break;
                case ETaxFormSubjectField.Name:
                    value = content.Subject?.name;
                    break;
                case ETaxFormSubjectField.City:
                    value = content.Subject?.city;
                    break;
                case ETaxFormSubjectField.ZipCode:
                    ushort? zipCode = content.Subject?.zipCode;

                    // Widened so callers read the zip code as int, the same as Year. A missing
                    // subject gives null, which yields default(T), so a non-nullable T gets 0.
                    value = (int?)zipCode;

                    break;
                case ETaxFormSubjectField.DateOfBirth:
                    value = content.Subject?.dateOfBirth;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldTypeToRead), fieldTypeToRead, null);
            }

            // A missing value gives default(T) rather than an exception. Callers cannot tell a
            // missing value from a real 0 or null.
            if (value == null)
                return default(T);

            // The value is a boxed int, int? or string, so T must match that type exactly. For
            // example, ReadField<int>(ZipCode) succeeds, while ReadField<long>(ZipCode) throws
            // InvalidCastException on unboxing.
            return (T)value;
        }

        /// <summary>
        ///     Gets the first and last sequence number of the entries in the field with the given number.
        /// </summary>
        /// <param name="itemIndex">Identification of the form info.</param>
        /// <param name="periodOfTax">Group of the form info.</param>
        /// <param name="fieldNumber">Number of the field holding the entries.</param>
        /// <returns>The start and end index in the tuple where the field is found.</returns>
        public (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax, int fieldNumber)
        {
            ScanTaxFormInfo formInfo = content.FormInfo.SingleOrDefault(info => info.identification == itemIndex && info.group == periodOfTax);

            // (1, 0) is an empty range: start is greater than end, so a loop from start to end
            // runs zero times. Every overload returns it when nothing is found.
            if (formInfo?.Items == null)
                return (1, 0);

            dynamic container = new List<dynamic>(formInfo.Items).Where(item => item.bref == fieldNumber).ToList();

            // The matching items are the entries of the field, which differ only in sequence.
            if (container == null || !((List<dynamic>)container).Any())
                return (1, 0);

            int startIndex = ((List<dynamic>)container).Min(_ => _.seq);
            int endIndex = ((List<dynamic>)container).Max(_ => _.seq);

            return (startIndex, endIndex);
        }

        /// <summary>
        ///     Gets the first and last field number of the given form info.
        /// </summary>
        /// <param name="itemIndex">Identification of the form info.</param>
        /// <param name="periodOfTax">Group of the form info.</param>
        /// <returns>The index of the first and last element found.</returns>
        public (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax)
        {
            // Group is a byte, so a null periodOfTax matches no form info and yields the empty
            // range.
            ScanTaxFormInfo formInfo = content.FormInfo.SingleOrDefault(info =>
                info.identification == itemIndex && info.group == periodOfTax);

            if (formInfo?.Items == null)
                return (1, 0);

            List<dynamic> tempContainerList = new List<dynamic>(formInfo.Items);

            if (!tempContainerList.Any())
                return (1, 0);

            // These are the smallest and largest field numbers present. Gaps between them are not
            // detected.
            int startIndex = tempContainerList.Min(_ => _.bref);
            int endIndex = tempContainerList.Max(_ => _.bref);

            return (startIndex, endIndex);
        }

        /// <summary>
        ///     Gets the index of the first and last group occurrence
        /// </summary>
        /// <param name="itemIndex">Identification of the form info.</param>
        /// <returns>The int value for the minimum and maximum index found.</returns>
        public (int, int) CheckFieldListIndex(int itemIndex)
        {
            List<ScanTaxFormInfo> valueList = content.FormInfo.Where(info => info.identification == itemIndex).ToList();
            if (!valueList.Any())
                return (1, 0);

            // Group is a byte widened to int in the tuple, so indexes lie within 0 to 255.
            byte startIndex = valueList.Min(_ => _.group);
            byte endIndex = valueList.Max(_ => _.group);

            return (startIndex, endIndex);
        }
    }
}
