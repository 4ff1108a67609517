/*
 * An immutable pair of a municipality name and a canton, used as a ranking reference.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    public class ReferenceCantonMunicipality
    {
        /// <summary>
        /// Copies Municipality and Canton from the given domicile data. A null argument throws
        /// NullReferenceException when it is dereferenced.
        /// </summary>
        public static ReferenceCantonMunicipality FromDomicileData(DomicileData domicileData)
        {
            return new ReferenceCantonMunicipality(domicileData.Municipality, domicileData.Canton);
        }

        public ReferenceCantonMunicipality(string municipality, CantonType canton)
        {
            this.Municipality = municipality;
            this.Canton = canton;
        }

        public string Municipality { get; private set; }
        public CantonType Canton { get; private set; }
    }
}
