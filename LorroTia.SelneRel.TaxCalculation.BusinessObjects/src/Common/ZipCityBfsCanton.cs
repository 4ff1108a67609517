using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// A postcode and place with the municipality number (BFS) and canton it belongs to.
    /// </summary>
    [Serializable]
    public class ZipCityBfsCanton
    {
        public int Zip { get; set; }

        public string City { get; set; }

        public int Bfs { get; set; }

        public CantonType Canton { get; set; }
    }
}
