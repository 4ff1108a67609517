namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Excel value.
    /// </summary>
    [System.Serializable]
    public class ExcelValue : IBusinessObject
    {
        /// <summary>
        /// Unique identification number (primary key).
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the <see cref="ExcelScenario"/>.
        /// </summary>
        public int ExcelScenarioId { get; set; }

        /// <summary>
        /// Scope.
        /// </summary>
        public string Scope { get; set; }

        /// <summary>
        /// Name of the value.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value equal or less 4000 chars.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The value data type in string representation.
        /// </summary>
        public string ValueDataType { get; set; }

        /// <summary>
        /// Row index.
        /// </summary>
        public int? RowIndex { get; set; }

        /// <summary>
        /// Column index.
        /// </summary>
        public int? ColumnIndex { get; set; }
    }
}
