namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Where a value stands on a scanned tax return (the barcode file or ScanTax XML of BE, LU and SO).
    /// </summary>
    internal static class Definition
    {
        /// <summary>
        /// A value of a form: content part (page), area index (repeated pages), sub index (repeated
        /// rows, 0 for the single entry), field number and sub field number.
        /// </summary>
        internal sealed class ValueReference
        {
            public ValueReference(int contentPartNumber, int areaIndex, int subIndex, int fieldNumber, int subFieldNumber)
            {
                this.ContentPartNumber = contentPartNumber;
                this.AreaIndex = areaIndex;
                this.SubIndex = subIndex;
                this.FieldNumber = fieldNumber;
                this.SubFieldNumber = subFieldNumber;
            }

            public int ContentPartNumber { get; }

            public int AreaIndex { get; }

            public int SubIndex { get; }

            public int FieldNumber { get; }

            public int SubFieldNumber { get; }
        }

        /// <summary>
        /// The values of the return's subject.
        /// </summary>
        internal static class Field
        {
            /// <summary>
            /// The subject on page 1: tax year, name, municipality and zip code.
            /// </summary>
            internal enum Page1
            {
                Year,
                Name,
                Municipality,
                Zip
            }
        }
    }

    /// <summary>
    /// Reads the values of a scanned tax return; a value the return doesn't hold reads as the type's default.
    /// </summary>
    internal interface IScanTaxReader
    {
        T ReadValue<T>(Definition.ValueReference reference);

        T ReadValue<T>(Definition.Field.Page1 field);

        /// <summary>
        /// The first and last area index of a content part; start greater than end when it has none.
        /// </summary>
        (int StartIndex, int EndIndex) ReadRange(int contentPartNumber);

        /// <summary>
        /// The first and last sub index of an area; start greater than end when it has none.
        /// </summary>
        (int StartIndex, int EndIndex) ReadSubRange(int contentPartNumber, int areaIndex);
    }
}
