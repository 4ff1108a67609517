namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml
{
    /// <summary>
    /// A value of a ScanTax form: form (identification), area (group), field number, sub field (idx)
    /// and row (sequence).
    /// </summary>
    internal sealed class ETaxFormField
    {
        public ETaxFormField(int identification, int? group, int fieldNumber, int idx, int sequence)
        {
            this.Identification = identification;
            this.Group = group;
            this.FieldNumber = fieldNumber;
            this.Idx = idx;
            this.Sequence = sequence;
        }

        public int Identification { get; }

        public int? Group { get; }

        public int FieldNumber { get; }

        public int Idx { get; }

        public int Sequence { get; }
    }

    /// <summary>
    /// The subject's values of a ScanTax document.
    /// </summary>
    internal enum ETaxFormSubjectField
    {
        Year,
        Name,
        City,
        ZipCode,
        DateOfBirth
    }

    /// <summary>
    /// Reads the values of a ScanTax document.
    /// </summary>
    internal interface IETaxContentLoader
    {
        T ReadField<T>(ETaxFormField fieldToRead);

        T ReadField<T>(ETaxFormSubjectField fieldTypeToRead);

        (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax, int fieldNumber);

        (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax);

        (int, int) CheckFieldListIndex(int itemIndex);
    }
}
