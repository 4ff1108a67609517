/*
 * Holds the address of one form field, meaning form key, optional form id, file number and two
 * field numbers, which DataAccessHelper.GetValue compares against the entries of the tax return.
 */
namespace SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    internal class FormFieldDefinition
    {
        public int FormKey { get; set; }
        public int? FormId { get; set; }
        public int FieldFileNumber { get; set; }
        public int FieldNumber { get; set; }
        public int FieldNumber2 { get; set; }

        /// <summary>
        /// Always sets FormId, so the document item must also match by attachmentId (or by
        /// documentNumber for key 114).
        /// </summary>
        public FormFieldDefinition(int formKey, int formId, int fieldFileNumber, int fieldNumber, int fieldNumber2)
        {
            FormKey = formKey;
            FormId = formId;
            FieldFileNumber = fieldFileNumber;
            FieldNumber = fieldNumber;
            FieldNumber2 = fieldNumber2;
        }

        /// <summary>
        /// Leaves FormId null, so for keys other than 114 the item is found by form key alone.
        /// </summary>
        public FormFieldDefinition(int formKey, int fieldFileNumber, int fieldNumber, int fieldNumber2)
        {
            FormKey = formKey;
            FormId = null;
            FieldFileNumber = fieldFileNumber;
            FieldNumber = fieldNumber;
            FieldNumber2 = fieldNumber2;
        }
    }
}
