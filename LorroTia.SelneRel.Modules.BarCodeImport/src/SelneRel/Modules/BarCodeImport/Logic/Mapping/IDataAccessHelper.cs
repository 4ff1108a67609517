using System;
using System.Globalization;

namespace SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// Reads the values of an imported tax return by form field or by summary total. Written from its one
    /// implementation, DataAccessHelper.
    /// </summary>
    internal interface IDataAccessHelper
    {
        ValueType GetValue<ValueType>(FormFieldDefinition fieldToRead) where ValueType : struct;

        ValueType GetValue<ValueType>(FieldType fieldTypeToRead) where ValueType : struct;

        (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey, int? formId, int fieldFileNumber);

        (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey, int? formId);

        (int MinFileNumber, int MaxFileNumber) GetMinMaxFiledNumbers(int formKey);
    }

    /// <summary>
    /// The summary values of a tax return that DataAccessHelper reads.
    /// </summary>
    internal enum FieldType
    {
        GrossIncome,
        NetIncome,
        GrossWealth,
        NetWealth,
        ReferenceDate
    }

    internal static class FieldValueExtensions
    {
        /// <summary>
        /// The value of a field's text as <typeparamref name="T"/> (invariant culture), boxed.
        /// </summary>
        public static object ParseFieldValue<T>(this string value) where T : struct
        {
            return Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
