using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// Canton short name and municipality name found for a municipality number.
    /// </summary>
    [Serializable]
    public class CantonMunicipality
    {
        public string Canton { get; set; }

        public string Municipality { get; set; }
    }
}
