using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// An inclusive range of whole numbers, for example the ages at which a contract may expire.
    /// </summary>
    [Serializable]
    public class MinMaxValue
    {
        public int MinValue { get; set; }

        public int MaxValue { get; set; }
    }
}
