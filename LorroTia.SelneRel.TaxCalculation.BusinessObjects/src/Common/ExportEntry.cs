using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// One exported value under its key.
    /// </summary>
    [Serializable]
    public class ExportEntry
    {
        /// <summary>
        /// Key and Value are set only here, and neither is checked for null.
        /// </summary>
        public ExportEntry(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; private set; }

        public object Value { get; private set; }
    }
}
